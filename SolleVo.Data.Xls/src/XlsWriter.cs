using Syncfusion.XlsIO;
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace SolleVo.Data.Xls
{
    /// <summary>
    /// Writes records to a single workbook file. Always call Close to save and size the columns,
    /// because Dispose does not save.
    /// </summary>
    public class XlsWriter : IDisposable
    {
        // using this excel engine doesn't seem to have any problem with the @ in the field 
        // labels.
        private ExcelEngine mExcelEngine = null;
        private IWorkbook mWorkbook = null;
        private IWorksheet mWorksheet = null;
        private bool mbAllowSpanning = false;
        private int miMaxCol = 0;

        private int miErrNo = 0;
        private string msErrMsg = "";
        private string mFileName = "";
        private XlsHeader mHeader = null;

        #region Properties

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
        /// Returns/Sets the header of the workbook
        /// </summary>
        public XlsHeader Header
        {
            get { return mHeader; }
            set { mHeader = value; }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Renames the current worksheet
        /// </summary>
        /// <param name="Name"></param>
        public string renameSheet(string Name)
        {
            // Renames without adding a number, so a name already used by another sheet leaves this
            // sheet unchanged.
            return this.renameSheet(Name, mHeader.Worksheet, false);
        }

        /// <summary>
        /// Renames the specified worksheet (zero based index)
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="WorksheetIndex"></param>
        public string renameSheet(string Name, int WorksheetIndex, bool IncrementName)
        {
            // Returns an empty string when the index is past the end or the name is blank. A
            // negative index is not checked here.
            if (WorksheetIndex >= mWorkbook.Worksheets.Count || string.IsNullOrWhiteSpace(Name))
            {
                return string.Empty;
            }
            Name = Name.Trim();
            
            // check to see if already has the desired name
            if (mWorkbook.Worksheets[WorksheetIndex].Name.Trim() == Name) return mWorkbook.Worksheets[WorksheetIndex].Name;
            
            // check to see if the desired name exists in another sheet.
            if (mWorkbook.Worksheets[Name] != null)
            {
                // if we cannot increment then we can't rename.
                if (!IncrementName)
                {
                    return string.Empty;
                }
                else
                {
                    // incrememnt to see if we can name this with a proper name.
                    for (int i = 0; i < mWorkbook.Worksheets.Count + 1 ; i++)
                    {
                        if (mWorkbook.Worksheets[Name + i.ToString()] == null)
                        {
                            Name = Name + i.ToString();
                            break;
                        }
                    }
                }
            }

            mWorkbook.Worksheets[WorksheetIndex].Name = Name;
            return mWorkbook.Worksheets[WorksheetIndex].Name;
        }

        public void AddRecord(XlsRecord record)
        {
            // check to see if we've reached the maximum row count.
            // if we have, save the workbook to disk and, when spanning
            // is allowed, continue on a new work sheet

            if (mHeader.OffsetRow + mHeader.Row >= mHeader.Version.MaxRows())
            {
                if (!mbAllowSpanning)
                {
                    // need to raise a spanning error/exception.
                    throw new XlsException("Maximum rows reached");
                }
                else
                {
                    // should not encounter this case for version of the XLS file format greater than Excel 2007

                    // flush rows to file
                    mExcelEngine.Excel.Save(mFileName);
                    mWorksheet.UsedRange.AutofitColumns();

                    // update column widths
                    double fieldFontSize = mWorksheet.Range[mHeader.OffsetRow + 1, mHeader.OffsetCol + 1].CellStyle.Font.GenerateNativeFont().SizeInPoints;
                    for (int i = 0; i < mHeader.Fields.Count; i++)
                    {
                        // Width estimate from the field length and font size. For example, length
                        // 10 at 11pt gives (110 + 5) / 7, about 16.4.
                        double width = ((mHeader.Fields[i].FieldLength * fieldFontSize) + 5) / 7;
                        // Columns are only widened, never narrowed below the autofit width.
                        if (mWorksheet.Columns[mHeader.OffsetCol + i].ColumnWidth < width)
                        {
                            mWorksheet.Columns[mHeader.OffsetCol + i].ColumnWidth = width;
                        }
                    }

                    // create new sheet
                    mWorksheet = mWorkbook.Worksheets.Create();
                    mHeader.Worksheet++;
                    // After spanning, the new sheet starts at row 0, so the header is written
                    // again if OutputHeaderLine is set.
                    miMaxCol = 0;
                    mHeader.Row = 0;
                }
            }

            // WriteHeader increments Row, so it must run before the record's own increment.
            // Otherwise the header and the data would share a row.
            if (mHeader.Row == 0 && mHeader.OutputHeaderLine)
            {
                WriteHeader();
            }

            IMigrantRange migRange = mWorksheet.MigrantRange;
            
            mHeader.Row++;

            for (int iColIndex = 0; iColIndex < record.ColumnCount; iColIndex++)
            {
                // Columns are 1-based, so the offset plus the index plus 1. The row already
                // includes this record's increment.
                migRange.ResetRowColumn(mHeader.OffsetRow + mHeader.Row, mHeader.OffsetCol + iColIndex + 1);
                switch (record.XlsType(iColIndex))
                {
                    case XlsFieldType.Undefined:
                        break;
                    case XlsFieldType.Character:
                        migRange.Text = record.GetValue(iColIndex).ToString();
                        migRange.NumberFormat = "@";
                        break;
                    case XlsFieldType.Numeric:
                        migRange.Number = Convert.ToDouble(record.GetValue(iColIndex));

                        // Records can have more columns than the header defines. Those columns
                        // fall back to General.
                        if (iColIndex >= mHeader.Fields.Count)
                        {
                            migRange.NumberFormat = "General";
                        }
                        else
                        {
                            migRange.NumberFormat = mHeader.Fields[iColIndex].NumberFormat;
                        }
                        break;
                    case XlsFieldType.Boolean:
                        migRange.Boolean = Convert.ToBoolean(record.GetValue(iColIndex));
                        migRange.NumberFormat = "General";
                        break;
                    case XlsFieldType.Date:
                        migRange.DateTime = Convert.ToDateTime(record.GetValue(iColIndex));
                        // Date columns always use this fixed format and ignore the field's
                        // NumberFormat.
                        migRange.NumberFormat = "MM/dd/yyyy";
                        break;
                    case XlsFieldType.DateTime:
                        migRange.DateTime = Convert.ToDateTime(record.GetValue(iColIndex));
                        if (iColIndex >= mHeader.Fields.Count)
                        {
                            migRange.NumberFormat = "MM/dd/yyyy\\ hh:mm:ss";
                        }
                        else
                        {
                            migRange.NumberFormat = mHeader.Fields[iColIndex].NumberFormat;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public void WriteHeader()
        {
            WriteHeader(false);
        }

        public void WriteHeader(bool bnPreserveCasing)
        {
            if (mHeader.Fields.Count < 1)
            {
                throw new XlsException("Header contains no fields, cannot write.");
            }
            
            // here we want to explicitly state that we are writing these elements out as text fields so they are not 
            // formatted according to the column format.

            IMigrantRange migRange = mWorksheet.MigrantRange;

            // The header cells honour OffsetRow and OffsetCol, like the data cells. Any
            // failure on a single cell is swallowed, so the remaining names are still written.
            mHeader.Row++;
            for (int i = 0; i < mHeader.Fields.Count; i++)
            {
                try
                {
                    if (bnPreserveCasing)
                    {
                        migRange[mHeader.OffsetRow + mHeader.Row, mHeader.OffsetCol + i + 1].Text = mHeader.Fields[i].FieldName;
                    }
                    else
                    {
                        // Names are lowercased unless casing is preserved.
                        migRange[mHeader.OffsetRow + mHeader.Row, mHeader.OffsetCol + i + 1].Text = mHeader.Fields[i].FieldName.ToLower();
                    }
                    migRange[mHeader.OffsetRow + mHeader.Row, mHeader.OffsetCol + i + 1].NumberFormat = "@";
                }
                catch (Exception) { }
            }
        }
        
        /// <summary>
        /// Closes the workbook file.
        /// </summary>
        public void Close()
        {
            // Only saves when the constructor managed to set up an engine and a file name. The
            // autofit runs only on the current sheet, since it is slow.
            if (mExcelEngine != null && mFileName != null && mFileName.Length > 0)
            {
                // we only gain anything valuable in using autofit columns now - further enhancements can be 
                // made later to decrease the amount of time it takes to output as performing autofit is 
                // pretty slow, so let's only do it on the one time action of closing and saving the file

                mExcelEngine.Excel.Save(mFileName);
                mWorkbook.Worksheets[mHeader.Worksheet].UsedRange.AutofitColumns();

                // workaround: update column widths
                double fieldFontSize = mWorkbook.Worksheets[mHeader.Worksheet].Range[mHeader.OffsetRow + 1, mHeader.OffsetCol + 1].CellStyle.Font.GenerateNativeFont().SizeInPoints;
                for (int i = 0; i < mHeader.Fields.Count; i++)
                {
                    double width = ((mHeader.Fields[i].FieldLength * fieldFontSize) + 5) / 7;
                    // Caps the estimate at 250 so that very long fields do not produce huge
                    // columns.
                    if (width > 250)
                    {
                        width = 250;
                    }
                    if (mWorkbook.Worksheets[mHeader.Worksheet].Columns[mHeader.OffsetCol + i].ColumnWidth < width)
                    {
                        mWorkbook.Worksheets[mHeader.Worksheet].Columns[mHeader.OffsetCol + i].ColumnWidth = width;
                    }
                }
                // A second save is needed because the autofit and the widths were applied after
                // the first one.
                mExcelEngine.Excel.Save(mFileName);
            }
            // Throws if construction failed before the engine was created.
            mExcelEngine.Dispose();
        }

        public void Dispose()
        {
            mExcelEngine.Dispose();
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes an instance of XlsWriter and creates or opens the XLS file.
        /// </summary>
        /// <param name="XlsPath">Path to the *.xls file.</param>
        /// <param name="OverwriteExistingFile">Set to True to overwrite existing file</param>
        /// <param name="Version">The version of the XLS file to output</param>
        public XlsWriter(string XlsPath, bool OverwriteExistingFile, XlsVersion Version)
            : this(XlsPath, OverwriteExistingFile, Version, string.Empty)
        {
        }

        /// <summary>
        /// Initializes an instance of XlsWriter and creates or opens the XLS file.
        /// </summary>
        /// <param name="XlsPath">Path to the *.xls file.</param>
        /// <param name="OverwriteExistingFile">Set to True to overwrite existing file</param>
        /// <param name="Version">The version of the XLS file to output</param>
        /// <param name="SheetName">The label of the worksheet to write to.</param>
        public XlsWriter(string XlsPath, bool OverwriteExistingFile, XlsVersion Version, string SheetName)
        {
            msErrMsg = "";
            mFileName = "";

            try
            {
                mExcelEngine = new ExcelEngine();
                // Stops the engine from raising an error when it is disposed with unsaved changes.
                mExcelEngine.ThrowNotSavedOnDestroy = false;
                mFileName = XlsPath.Trim();
                
                // A new workbook is created when overwrite is requested or no file exists.
                // Otherwise a new sheet is appended to the existing file.
                if (OverwriteExistingFile || !File.Exists(mFileName))
                {
                    // Create a new file, delete the old one if it's already here
                    mExcelEngine.Excel.Workbooks.Create(1);
                    mWorkbook = mExcelEngine.Excel.Workbooks[0];
                    mWorksheet = mWorkbook.Worksheets[0];
                    this.renameSheet(SheetName, 0, false);

                    mWorkbook.Version = Version.ToExcelVersion();
                    if (File.Exists(mFileName))
                    {
                        // The old file is removed before the first save at the end of this block
                        // writes the new workbook.
                        File.Delete(mFileName);
                    }
                    Header = new XlsHeader(Version);
                    
                }
                else
                {
                    // open the existing file
                    mExcelEngine.Excel.Workbooks.Open(XlsPath, ExcelOpenType.UserResolution);
                    mWorkbook = mExcelEngine.Excel.Workbooks[0];
                    mWorkbook.Activate();
                    mWorksheet = mWorkbook.Worksheets.Create();
                    // The name is numbered if it clashes with an existing sheet. An empty
                    // SheetName leaves the default name.
                    this.renameSheet(SheetName, mWorkbook.Worksheets.Count - 1, true);
                    // The header takes the workbook's version and date base, so the row and column
                    // limits match the opened file.
                    Header = new XlsHeader(XlsVersionExtensions.ToXlsVersion(mWorkbook.Version));
                    Header.Date1904 = mWorkbook.Date1904;
                    Header.Worksheet = mWorkbook.Worksheets.Count - 1;
                }
                mExcelEngine.Excel.Save(mFileName);
            }
            catch (Exception ex)
            {
                // Errors are not thrown here. Callers must check ErrNo, which is -1 on failure,
                // and the workbook fields may be null.
                ErrMsg = ex.Message;
                ErrNo = -1;
            }
        }
        #endregion
    }
}
