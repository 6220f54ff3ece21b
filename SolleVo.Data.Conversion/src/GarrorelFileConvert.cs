using System;
using System.IO;
using System.Runtime.InteropServices;
using SolleVo.Data.Expressions;
using SolleVo.Data.Fixed;
using SolleVo.Data.Jet;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// Interface class GarrorelFileConvert
    /// </summary>
    [Guid("AD91E75C-3E55-4df1-A6F5-995F3BF1F098")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGarrorelFileConvert
    {
        /// <summary>
        /// Gets or sets the error number.
        /// </summary>
        int ErrNo       { get; set; }

        /// <summary>
        /// Gets or sets the error message, or returns null.
        /// </summary>
        string ErrMsg   { get; set; }

        /// <summary>
        /// Get conversion report if created.
        /// </summary>
        string Report   { get; }

        /// <summary>
        /// Optional fields to append to output records.
        /// </summary>
        string AppendFields { get; set; }

        /// <summary>
        /// Gets or sets the value of the field delimiter character to use
        /// for converting input data read from a delimited file.
        /// </summary>
        byte FieldDelimiter  { get; set; }

        /// <summary>
        /// Gets or sets the value of the record end of record delimiter character
        /// to use for converting input data written to a delimited file.
        /// </summary>
        byte[]  RecordDelimiter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input text file uses normal '""'
        /// double quotes or single quote escaping for an embedded double quote.
        /// </summary>
        bool QuotesNormal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input text file uses normal '\' 
        /// backslash or doubled quote escaping for embedded control characters.
        /// </summary>
        bool ControlNormal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input text file is a Xbase dbf file.
        /// </summary>
        bool IsDBF { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input text file has a header row.
        /// </summary>
        bool HasHeaderRow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input text file has blank columns to skip in the input and generated output.
        /// </summary>
        bool OmitBlankColumns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether data will be truncated if the record length does not fit in the length defined by the record analyze pass.
        /// </summary>
        bool TruncateData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether extra reporting is required during
        /// the delimited to fixed record processing pass.
        /// </summary>
        bool Verbose { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether an error is raised during the delimited
        /// to fixed record processing if field counts (number of columns) in records are unequal.
        /// </summary>
        bool ErrOnFieldCntNotEqual { get; set; }

        /// <summary>
        /// Gets or sets number of delimited columns in a record to override if file
        /// does not have header row.
        /// </summary>
        int NumColsOverride { get; set; }

        /// <summary>
        /// Gets or sets the record statistics object stored 
        /// during the analyze record pass of the delimited file.
        /// </summary>
        RecordStats RecStats { get; set; }

        /// <summary>
        /// Analyzes a delimited file for record column width and for create definition.
        /// </summary>
        /// <param name="byDelimiter">Byte-size field delimiter to analyze.</param>
        /// <param name="byEndRecord">End-of-record delimiter to analyze for.</param>
        /// <param name="sInFile">Path and name of input file.</param>
        /// <param name="sOutFile">Path and name of output file.</param>
        /// <param name="sReportFile">Path and name of report file.</param>
        /// <param name="sStatsFile">Path and name of statistics file.</param>
        /// <param name="bHeader">Output file has header row or did we supply it?</param>
        /// <param name="bDBF">true if input file is DBF format (no delimiters used).</param>
        /// <param name="bQuotesNormal">true if input uses doubled quotes or normal embedded quote delimiter for embedded quotes.</param>
        /// <param name="bControlNormal">true if input uses '\' backslash or doubled control character for embedded controls.</param>
        /// <param name="iNumColsOverride">Number of delimited columns in a record to override if file does not have header row.</param>
        /// <param name="bOmitBlank">Omit all-blank columns from input when converting to fixed?</param>
        /// <param name="bTruncate">Truncate left side of longer data lengths in new fixed length output records?</param>
        /// <param name="sAppendFields">Optional trailing field expressions to be appended to each generated output records.</param>
        /// <param name="bVerbose">Report extra information about process.</param>
        /// <returns>non-zero if error, 0 = success.</returns>
        /// <remarks>
        /// The report is in format: sInFile FieldCount Records sHeader
        /// </remarks>
        int AnalyzeDelim(byte byDelimiter, byte[] byEndRecord, string sInFile, string sOutFile
            , string sReportFile, string sStatsFile, bool bHeader, bool bDBF, bool bQuotesNormal, bool bControlNormal
            , int iNumColsOverride, bool bOmitBlank, bool bTruncate, string sAppendFields, bool bVerbose);

        /// <summary>
        /// Analyzes a delimited file to create the outbound record definition and statistics to a report
        /// file with a known delimiter.
        /// </summary>
        /// These settings must be populated before calling this method:
        /// Class       Property        Description
        /// StatsFile   Path            The path and name to gather the column statistics during the analysis pass.
        /// ReportFile  Path            The path and name to gather the results of the analysis if a report is asked for.
        /// OutFile     Path            The path and name to be substituted as the output file if sOutFile is a path instead of a filename.
        /// FileConvert NumColsOverride Number of delimited columns in a record to override if file does not have header row.
        /// FileConvert OmitBlankColumns    Omit all-blank columns from input? 
        /// FileConvert TruncateData        Truncate left side of longer data lengths in new fixed length output records?
        /// FileConvert Verbose true/PlusError/false    For normal operation true should rarely be needed.
        /// During troubleshooting use FileConvert.Verbose to report extra information about process.
        /// If PlusError then also report FieldDelimiter and HasHeaderRow settings used for processing the input file.
        /// 
        /// <returns>non-zero if error, 0 = success</returns>
        int AnalyzeDelim();

        /// <summary>
        /// Convert a delimited input file to a fixed-length-record output file. Only single-byte-per-character character sets allowed.
        /// </summary>
        /// <param name="sInFile">Path and name of input file.</param>
        /// <param name="sOutFile">Path and name of output file.</param>
        /// These settings about the input and output file type and pathnames must be populated before calling this method:
        /// Class       Property        Description
        /// StatsFile   Path            The path and name to store the column statistics created during the analysis pass.
        /// ReportFile  Path            The path and name to store the results of the analysis if a report is asked for.
        /// OutFile     Path            The path and name to be substituted as the output file if sOutFile is just a filename instead of a path.
        /// FileConvert NumColsOverride Number of delimited columns in a record to override if file does not have header row.
        /// FileConvert OmitBlankColumns    Omit all-blank columns from input? 
        /// FileConvert TruncateData        Truncate left side of longer data lengths in new fixed length output records?
        /// FileConvert Verbose true/PlusError/false    For normal operation true should rarely be needed.
        /// During troubleshooting use FileConvert.Verbose to report extra information about process.
        /// If PlusError then also report FieldDelimiter and HasHeaderRow settings used for processing the input file.
        /// 
        /// <returns>non-zero if error, 0 = success</returns>
        int Delim2Fixed(string sInFile, string sOutFile);
    }


    /// <summary>
    /// Interface class IRecordColumnStats
    /// </summary>
    [Guid("09FB7DA7-FAB2-450e-B16C-AC7462390257")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRecordColumnStats
    {
        /// <summary>
        /// Maximum column width.
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Input data width.
        /// </summary>
        int InputWidth { get; set; }

        /// <summary>
        /// The number of record that have data for this column.
        /// </summary>
        int RecordCount { get; set; }

        /// <summary>
        /// Output column name.
        /// </summary>
        string ColumnName { get; set; }

        /// <summary>
        /// Is this a column appended by us or was it in the original input?
        /// </summary>
        bool Appended {get;  set;}

        /// <summary>
        /// Default value to be used when writing the fixed length record.
        /// </summary>
        string DefaultValue { get; set;}

        /// <summary>
        /// Whether the column is numbered.
        /// </summary>
        bool Numbered { get; set; }

        /// <summary>
        /// Keep a count of total non-blank bytes in this column.
        /// </summary>
        long ByteCount { get; set; }

        /// <summary>
        /// Keep a count of non-blank bytes on the Row1 value.
        /// </summary>
        int Row1ByteCount { get; set; }

        /// <summary>
        /// The number of times the column had a fill value applied to it.
        /// </summary>
        int FillCount { get; set; }

        /// <summary>
        /// The value on the input row 1 used to determine length on intermediate output pass on the second analyze pass.
        /// </summary>
        string Row1Value { get; set; }

        /// <summary>
        /// The squared sum of the values in the column.
        /// </summary>
        double SquaredSum { get; set; }

        /// <summary>
        /// The number of times this column is a planned formula (formula not actually calculated).
        /// </summary>
        int FormulaCount { get; set; }

        /// <summary>
        /// The position in the input stream record.
        /// </summary>
        int InputPosition { get; set; }

        /// <summary>
        /// The name of the column in the original input file.
        /// </summary>
        string OrigColumnName { get; set; }

    }

    /// <summary>
    /// Interface class IRecordColumnStatsCollection
    /// </summary>
    [Guid("BF23116E-E5F4-46ee-8ABE-222B434A664A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRecordColumnStatsCollection
    {
        /// <summary>
        /// Gets the count of columns in the original input, including appended or omitted.
        /// </summary>
        int OriginalColumnCount();
        /// <summary>
        /// Gets the count of columns in the original input that were not appended or omitted.
        /// </summary>
        int OriginalNonemptyColumns();
        /// <summary>
        /// Longest length of record found from columns in the original input that were not appended or omitted.
        /// </summary>
        int OriginalRecordLengthFound();
    }

    /// <summary>
    /// Interface class IRecordStats
    /// </summary>
    [Guid("55B9CF2B-6D00-4767-B2B3-87FB825A7BDD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRecordStats
    {
        /// <summary>
        /// Record length desired in the throughput (fixed length output) record.
        /// </summary>
        int RecordLength { get; set; }

        /// <summary>
        /// Record length after data was truncated on the right side.
        /// </summary>
        int RecordLengthTruncated { get; set; }

        /// <summary>
        /// Actual record length found in the input file after reading all records.
        /// </summary>
        int RecordLengthFound { get; set; }

        /// <summary>
        /// How many nonempty column statistics exist.
        /// </summary>
        int NonemptyColumns { get; set; }

        /// <summary>
        /// Output column statistics.
        /// </summary>
        RecordColumnStatsCollection OutputColumnStats { get ; set; }

        /// <summary>
        /// Input column statistics.
        /// </summary>
        RecordColumnStatsCollection InputColumnStats { get; set; }

        /// <summary>
        /// Column statistics for columns that are ignored in the output.
        /// </summary>
        RecordColumnStatsCollection IgnoreColumnStats { get; set; }

        /// <summary>
        /// Adds a new blank column statistics class to output and input column collections.
        /// </summary>
        void AddColumn();

        /// <summary>
        /// Adds a new column statistics class to output and optionally to input column collections.
        /// </summary>
        /// <param name="oColumnStats">Column statistics class to add or null.</param>
        /// <param name="bAddToInputColumnStats">True if added column also becomes an input column (as opposed to an added column).</param>
        void AddColumn(RecordColumnStats oColumnStats, bool bAddToInputColumnStats);

        /// <summary>
        /// Ignore an input column by preventing from adding to output.
        /// </summary>
        /// <param name="iInputPosition">Input column position to ignore.</param>
        void IgnoreColumn(int iInputPosition);

        /// <summary>
        /// Inserts a column at a specific location in output or input column statistics.
        /// </summary>
        /// <param name="iColumnPosition">Column position to insert.</param>
        /// <param name="oColumnStats">Column statistics.</param>
        void InsertColumn(int iColumnPosition, RecordColumnStats oColumnStats);
    }
}
