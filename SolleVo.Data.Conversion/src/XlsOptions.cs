using SolleVo.Data.Xls;
using SolleVo.Data.Expressions;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// The XlsOptions object provides the user with the ability to control
    /// the process of reading Excel .XLS files.
    /// </summary>
    /// <remarks>
    /// You may want to use this class to retrieve information about Excel files.
    /// If so, you will instantiate this class as follows:
    /// <code>XlsOptions Option = new XlsOptions();</code>
    /// 
    /// This class cannot be inherited.
    /// </remarks>
    public class XlsOptions
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value that indicates whether
        /// to read all of the worksheets in an Excel file.
        /// </summary>
        /// <value>True if all the worksheets in an Excel file are to be read, false otherwise.</value>
        public bool SheetsAll { get; set; } = false;

        internal int _sheetIndex = -1;
        /// <summary>
        /// Gets or sets the worksheeet that is to be parsed in an Excel file.
        /// </summary>
        /// <remarks>A negative value in this propery indicates that all the worksheets
        /// are to be parsed directly or into their own output files if multiple files
        /// are being generated.
        /// If this property is positive, then only the worksheet given by the property
        /// is read and this value directly indexes the Sheets collection of the Workbook
        /// being read.
        /// </remarks>
        /// <value>An integer representing the index of the worksheet to read.</value>
        public int SheetIndex
        {
            get => _sheetIndex;
            set
            {
                _sheetIndex = value;
                // Setting SheetIndex also records it in SheetOrig, so the stats report can show
                // the value the user asked for even if _sheetIndex is changed later inside the
                // assembly.
                SheetOrig = value;
            }
        }

        internal int SheetOrig { get; private set; } = -1;

        private string _findVal = "\r\n";
        /// <summary>
        /// Gets or sets a character or characters to be replaced by another
        /// character or set of characters of different length during conversion.
        /// </summary>
        /// <value>A string of characters to be removed from any input location equaling
        /// the string given by this property in an Excel file.</value>
        /// <remarks>
        /// Values of CR, LF, and CRLF are converted as above to the string values 
        /// specified in the ReplaceVal property.
        /// </remarks>
        public string FindVal
        {
            get { return _findVal; }
            set
            {
                _findVal = value;
                // The names CRLF, CR and LF are turned into the actual control characters. Any
                // other value is stored as given.
                if (_findVal == "CRLF")
                    _findVal = "\r\n";
                if (_findVal == "CR")
                    _findVal = "\r";
                if (_findVal == "LF")
                    _findVal = "\n";
            }
        }

        /// <summary>
        /// Gets or sets a character or characters to replace FindVal.
        /// </summary>
        /// <value>A string of characters that will replace the FindVal string in an
        /// Excel file prior to conversion.</value>
        /// <remarks>
        /// If FindVal contains CR, LF, or CRLF, the ReplaceVal characters will be inserted into
        /// the input prior to processing.
        /// </remarks>
        public string ReplaceVal { get; set; } = "~";

        /// <summary>
        /// Gets or sets a value that indicates whether
        /// a user wants text in an Excel file to be
        /// replaced by some other string.
        /// </summary>
        /// <value>True if a user wants to replace text in an Excel file, false otherwise.</value>   
        public bool ReplaceValue { get; set; }

        /// <summary>
        /// Gets or sets the Excel format of the output file
        /// when not using this class as a provider (that is,
        /// when the class is to be inherited).
        /// </summary>
        public XlsVersion WriteVersion { get; set; } = XlsVersion.Excel97to2003;

        /// <summary>
        /// Gets or sets the Excel file format to be read.
        /// </summary>
        /// <value>An XlsVersion value that indicates the file is of Microsoft
        /// Excel 97 format, or Microsoft Excel 2007 format.</value>
        public XlsVersion ReadVersion { get; set; } = XlsVersion.Excel97to2003;

        #endregion
    }
}
