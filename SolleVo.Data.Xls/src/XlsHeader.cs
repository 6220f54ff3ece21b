using System;

namespace SolleVo.Data.Xls
{
    /// <summary>
    /// Describes the column layout and the write position for one workbook. XlsWriter advances Row
    /// and Worksheet as it writes.
    /// </summary>
    public class XlsHeader
    {
        private int miErrNo = 0;
        private string msErrMsg = "";
        /// <summary>
        /// Unsupported is the start value until a constructor sets the version used for the column
        /// limit.
        /// </summary>
        private XlsVersion miVersion = XlsVersion.Unsupported;
        /// <summary>
        /// Whether to output the header line when file is first created and when first sheet is populated.
        /// </summary>
        private bool mbOutputHeaderLine = false;
        /// <summary>
        /// Zero-based index into the workbook's worksheets.
        /// </summary>
        private int miWorksheet = 0;
        /// <summary>
        /// Counts rows written on the current sheet, including the header line. Zero means nothing
        /// has been written yet.
        /// </summary>
        private int miRow = 0;
        /// <summary>
        /// Added to Row to get the sheet row, so the offset plus Row must stay below the version's
        /// row limit.
        /// </summary>
        private int miOffsetRow = 0;
        private int miOffsetCol = 0;
        private int miRecordCount = 0;
        private bool mbDate1904 = false;
        private XlsFieldsCollection mFields;
        private bool mbStructureLocked = false;

        /// <summary>
        /// Returns the error number of the last operation
        /// </summary>
        public int ErrNo
        {
            get { return miErrNo; }
            set { miErrNo = value; }
        }

        /// <summary>
        /// Returns the error message of the last operation
        /// </summary>
        public string ErrMsg
        {
            get { return msErrMsg; }
            set { msErrMsg = value; }
        }

        /// <summary>
        /// Returns the version of XLS this header resides in
        /// </summary>
        public XlsVersion Version
        {
            get { return miVersion; }
        }

        /// <summary>
        /// Returns/Sets whether to output the header line when file is first created
        /// </summary>
        public bool OutputHeaderLine
        {
            get { return mbOutputHeaderLine; }
            set { mbOutputHeaderLine = value; }
        }

        /// <summary>
        /// Returns/Sets the current worksheet
        /// </summary>
        public int Worksheet
        {
            get { return miWorksheet; }
            set { miWorksheet = value; }
        }

        /// <summary>
        /// Returns/Sets the current row
        /// </summary>
        public int Row
        {
            get { return miRow; }
            set { miRow = value; }
        }

        /// <summary>
        /// Returns/Sets the minimum row that we will write out to
        /// </summary>
        public int OffsetRow
        {
            get { return miOffsetRow; }
            set { miOffsetRow = value; }
        }

        /// <summary>
        /// Returns/Sets the starting column that we will write out to
        /// </summary>
        public int OffsetCol
        {
            get { return miOffsetCol; }
            set { miOffsetCol = value; }
        }

        /// <summary>
        /// Returns/Sets the number of records (data rows) that will/have been written out to the XLS file
        /// </summary>
        public int RecordCount
        {
            get { return miRecordCount; }
            set { miRecordCount = value; }
        }

        /// <summary>
        /// Returns/Sets whether the date base of the workbook file is 1904 instead of the default 1900
        /// </summary>
        public bool Date1904
        {
            get { return mbDate1904; }
            set { mbDate1904 = value; }
        }

        /// <summary>
        /// May be shared with another header through the copy constructor, so adding to one
        /// header's fields affects both.
        /// </summary>
        public XlsFieldsCollection Fields
        {
            get { return mFields; }
            set { mFields = value; }
        }

        public bool StructureLocked
        {
            get { return mbStructureLocked; }
            set { mbStructureLocked = value; }
        }


        /// <summary>
        /// Add a field to this XLS file
        /// </summary>
        /// <param name="item"></param>
        public void AddField(XlsField item)
        {
            // Once the structure is locked, the column set cannot grow.
            if (StructureLocked)
            {
                throw new XlsException("Header structure is locked, cannot add a new field.");
            }

            // The limit comes from the version, so a header left as Unsupported gets whatever
            // MaxCols returns for it.
            if (mFields.Count >= XlsVersionExtensions.MaxCols(Version))
            {
                throw new XlsMaxFieldsException();
            }

            mFields.Add(item);
        }
        /// <summary>
        /// Add a field to this XLS file
        /// </summary>
        /// <param name="fieldName"></param>
        public void AddField(string fieldName)
        {
            // An untyped column with length 1 and no precision.
            this.AddField(fieldName, XlsFieldType.Undefined, 1, 0);
        }

        /// <summary>
        /// Add a field to this XLS file
        /// </summary>
        public void AddField(string fieldName, FieldType fieldType, int fieldLength)
        {
            this.AddField(fieldName, fieldType.toXlsFieldType(), fieldLength, 0);
        }

        /// <summary>
        /// Add a field to this XLS file
        /// </summary>
        public void AddField(string fieldName, XlsFieldType fieldType, int fieldLength)
        {
            this.AddField(fieldName, fieldType, fieldLength, 0);
        }


        /// <summary>
        /// Add a field to this XLS file
        /// </summary>
        public void AddField(string fieldName, FieldType fieldType, int fieldLength, int fieldPrecision)
        {
            this.AddField(fieldName, fieldType.toXlsFieldType(), fieldLength, fieldPrecision);
        }
        
        /// <summary>
        /// Add a field to this XLS file
        /// </summary>
        public void AddField(string fieldName, XlsFieldType fieldType, int fieldLength, int fieldPrecision)
        {
            if (StructureLocked)
            {
                throw new XlsException("Header structure is locked, cannot add a new field.");
            }
            
            if (mFields.Count >= XlsVersionExtensions.MaxCols(Version))
            {
                throw new XlsMaxFieldsException();
            }

            // This repeats the same checks as AddField(XlsField), so the lock and the column limit
            // apply to every overload.
            mFields.Add(new XlsField(fieldName, fieldType, fieldLength, fieldPrecision));
        }


        
        public XlsHeader(XlsVersion version)
        {
            miVersion = version;
            mFields = new XlsFieldsCollection();
        }

        public XlsHeader(XlsVersion version, XlsFieldsCollection fields)
        {
            miVersion = version;
            mFields = fields;
        }

        /// <summary>
        /// Copies the layout and options but not the position, so Row, Worksheet, offsets and
        /// RecordCount start at zero. Fields is the same collection, not a copy.
        /// </summary>
        public XlsHeader(XlsHeader header)
        {
            miVersion = header.Version;
            mFields = header.Fields;
            mbOutputHeaderLine = header.OutputHeaderLine;
            mbDate1904 = header.Date1904;
        }
    }
}
