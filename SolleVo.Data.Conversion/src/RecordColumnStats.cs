using SolleVo.Data;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// The RecordColumnStats class provides the statistics collected
    /// about a column or field from an input file. The basic contents of this
    /// object is the width, "RecordCount", and column name of the column.
    /// 
    /// The width of a column is the maximum width of any field in that
    /// column of an input record.
    /// 
    /// The "RecordCount" value indicates the number of records with a colum 
    /// value up to that value before a blank column terminates the record.
    /// That is, suppose the first two records of an input file of five
    /// columns and one row of column names are:
    /// 
    /// Number,First,Second,Third,Fourth
    /// 1,Hi,Ho,,Folly
    /// 2,On,To,AAAmerica,
    /// 3,,,Canada,
    /// 
    /// The empty file will have column count values as follows:
    /// 
    /// Number	5	4
    /// First	2	3
    /// Second	2	3
    /// Third	1	3
    /// Fourth	1	2
    /// 
    /// Note that we don't just have to be sure that we escape when we
    /// reach an empty field. Records that ares short columns or missing
    /// entirely or contain a deliminting character within a field also
    /// are handled in the same manner.
    /// 
    /// This counting mechanism allows us to construct a record width that
    /// terminates a record at the first blank column. That is, it will
    /// be simple to implement an option to pick up a value just
    /// to the right of the "RecordCount" boundry. In this example,
    /// the first column widths will then be 1, 2, 3, 3, 2 rather than
    /// 1, 2, 2, 1, 1.
    /// </summary>
    public class RecordColumnStats : IRecordColumnStats
    {
        #region Fields 
        /// <summary>
        /// Width is the output width and can differ from InputWidth. CalculateStatistics and both
        /// reports read Width.
        /// </summary>
        private int iWidth; // Maximum field width of a column
        private int iInputWidth; //Maximum field width of the column in the input file
        /// <summary>
        /// The RecordCount values of neighbouring columns are subtracted in the reports to get
        /// per-column end counts, so they are expected not to increase from left to right.
        /// </summary>
        private int iRecordCount; // Record terminator count
        private string sColumnName; // Header from input file
        private string sOrigColumnName; // Header from input file
        private bool bAppended; //Column was added by convert to output file
        private string sDefaultValue = "";  //Value passed to output file
        private bool bNumbered;  // Column is a sequential number
        private bool bIntegerPrimaryKey; // Numbered column is integer primary key
        private int iLastNumberedVal; // Last value encountered
        private long iByteCount; // Number of bytes encountered for stats
        private int iRow1ByteCount; // Number of bytes encountered for stats
        /// <summary>
        /// The reports divide FillCount and FormulaCount by the row count to get percentages.
        /// </summary>
        private int iFillCount;
        private string sRow1Value;
        private double dSquaredSum = 0;
        private int iFormulaCount;
        private FieldType ftFieldType;
        private int iFieldPrecision = 0;

        /// <summary>
        /// The maximum field width of a column. 
        /// </summary>
        public int Width
        {
            get { return this.iWidth; }
            set { this.iWidth = value; }
        }

        /// <summary>
        /// The maximum field width of the column in the input file
        /// </summary>
        public int InputWidth
        {
            get { return this.iInputWidth; }
            set { this.iInputWidth = value;}
        }

        /// <summary>
        /// The positionn of the column in the input file
        /// </summary>
        public int InputPosition
        {
            get { return this.iInputPosition; }
            set { this.iInputPosition = value; }
        }

        /// <summary>
        /// The record terminator count.
        /// </summary>
        public int RecordCount
        {
            get { return this.iRecordCount; }
            set { this.iRecordCount = value; }
        }

        /// <summary>
        /// The column name in the output file (i.e., from an imput header record).
        /// </summary>
        public string ColumnName
        {
            get { return this.sColumnName; }
            set { this.sColumnName = value; }
        }

        /// <summary>
        /// The original column name from the input file.
        /// </summary>
        public string OrigColumnName
        {
            get { return this.sOrigColumnName; }
            set { this.sOrigColumnName = value; }
        }

        /// <summary>
        /// True if the column is added by convert to the output file, false otherwise.
        /// </summary>
        public bool Appended
        {
            get { return this.bAppended; }
            set { this.bAppended = value; }
        }

        /// <summary>
        /// A value to be placed in the output file.
        /// </summary>
        public string DefaultValue
        {
            get { return this.sDefaultValue; } 
            set { this.sDefaultValue = value; }
        }

        /// <summary>
        /// True if the column is a sequential number, false otherwise.
        /// </summary>
        public bool Numbered
        {
            get { return this.bNumbered; }
            set { this.bNumbered = value; }
        }

        /// <summary>
        /// True if the numbered column is an integer primary key, false otherwise.
        /// </summary>
        public bool IntegerPrimaryKey
        {
            get { return this.bIntegerPrimaryKey; }
            set { this.bIntegerPrimaryKey = value; }
        }

        /// <summary>
        /// The las sequential number encountered in the column.
        /// </summary>
        public int LastNumberedVal
        {
            get { return this.iLastNumberedVal; }
            set { this.iLastNumberedVal = value; }
        }

        /// <summary>
        /// The cumulative number of bytes encountered in the column.
        /// </summary>
        public long ByteCount
        {
            get { return this.iByteCount; }
            set { this.iByteCount = value; }
        }

        /// <summary>
        /// The number of bytes in the column of the first (heade) record.
        /// </summary>
        public int Row1ByteCount
        {
            get { return this.iRow1ByteCount; }
            set { this.iRow1ByteCount = value; }
        }

        /// <summary>
        /// The number of times the column aas filled (nonempty).
        /// </summary>
        public int FillCount
        {
            get { return this.iFillCount; }
            set { this.iFillCount = value; }
        }

        /// <summary>
        /// The contents of the first (heade) record in the column.
        /// </summary>
        public string Row1Value
        {
            get { return this.sRow1Value; }
            set { this.sRow1Value = value; }
        }

        /// <summary>
        /// The running sum of the squares of the numerical values encounterd in the column.
        /// </summary>
        public double SquaredSum
        {
            get { return this.dSquaredSum; }
            set { this.dSquaredSum = value; }
        }

        /// <summary>
        /// The number of formulas encountered in the column in an Excel spreadsheet.
        /// </summary>
        public int FormulaCount
        {
            get { return this.iFormulaCount; }
            set { this.iFormulaCount = value; }
        }

        /// <summary>
        /// The data type of the column.
        /// </summary>
        public FieldType FieldDataType
        {
            get { return this.ftFieldType; }
            set { this.ftFieldType = value; }
        }

        public int FieldPrecision
        {
            get { return this.iFieldPrecision; }
            set { this.iFieldPrecision = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates a copy of the instance of the object.
        /// </summary>
        /// <returns></returns>
        public RecordColumnStats Clone()
        {
            // The copy is shallow, but every field is a value type, a string or an enum, so
            // nothing is shared in a way that can be changed through the other copy.
            return (RecordColumnStats)this.MemberwiseClone();
        }

        /// <summary>
        /// The position of the column in the input file.
        /// </summary>
        private int iInputPosition =  -1;

        #endregion

        public RecordColumnStats()
        {
            this.Appended = false;
            this.Numbered = false;
            this.FieldDataType = FieldType.Character;
            this.FieldPrecision = 0;
        }
    }
}
