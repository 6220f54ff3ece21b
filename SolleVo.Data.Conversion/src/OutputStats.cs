using System;
using System.Text;
using System.IO;


namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// Provides several useful statistics describing the contents of
    /// a file or collection of records as they would be transferred
    /// from an input file to an output file. 
    /// 
    /// By virtue of its setting via the Convert class, it maintains:
    /// 
    /// Statistics describing the contents of each column as well
    /// as the overall input and output records.
    /// 
    /// Any error messages and/or return codes of the conversion.
    /// 
    /// The total number of records converted thus far by the conversion.
    /// 
    /// A text "Report" that formally displays relevant statistics.
    /// 
    /// Specifically, the Report is a "report" of:
    /// 
    /// The number of records in a collection or file.
    /// The names of each column in the collection or file.
    /// The maximum length of the contents of each column.
    /// For each such length, the line in the file where the
    ///  length was first encountered, 
    /// and the number of lines where the length was encountered
    ///  but the length of the column immediately
    /// to the right was less than one and thus was
    /// determined to be the end of the record.
    /// </summary>
    public class OutputStats
    {
        #region Automatic Properties 
        /// <summary>
        /// A return code that indicates the success or failure
        /// of the most recent conversion operation.
        /// </summary> 
        public int ErrNo
        {
            get;
            set;
        }

        /// <summary>
        /// An English language message that describes a
        /// nonzero return code. Empty if the return code is zero.
        /// </summary>
        public string ErrMsg
        {
            get;
            set;
        }

        /// <summary>
        /// The record number where the finalconversion error occurred.
        /// If the final error was not associateds with any input,
        /// such as an invalid output directory, a negative integer
        /// is stored.
        /// </summary>
        public int ErrRecNo
        {
            get;
            set;
        }

        /// <summary>
        /// The number of records converted by
        /// the most recent conversion.
        /// </summary>
        public int RecordsConverted
        {
            get;
            internal set;
        } = -1;

        /// <summary>
        /// A RecordStats object that describes the output
        /// result of the most recent conversion.
        /// </summary>
        public RecordStats RecStats
        {
            get;
            internal set;
        } = new RecordStats();

        /// <summary>
        /// An object that contains statistics on the various
        /// components of a delimited record read, including the
        /// completeness of each record.
        /// </summary>
        public DelimStats DelimStats
        {
            get;
            internal set;
        } = new DelimStats();

        /// <summary>
        /// An object that contains statistics on the various
        /// components of an Excel sheet read, including formulas and
        /// the completeness of each record.
        /// </summary>
        public XlsStats XlsStats
        {
            get;
            internal set;
        } = new XlsStats();

        /// <summary>
        /// The number of columns that will be output during the
        /// most recent conversion.
        /// </summary>
        public int NumberOfColumns
        {
            get;
            internal set;
        }

        /// <summary>
        /// A flag to indicate that the most recent input
        /// file for conversion contains more than the maximum
        /// number of records supported by the class per conversion.
        /// </summary>
        public bool TooManyRecs
        {
            get;
            internal set;
        }

        /// <summary>
        /// A flag to indicate that the most recent input
        /// file for conversion contains fields whose lengths
        /// exceed the maximum number of bytes supported by the
        /// class for any field.
        /// </summary>
        public bool TooLongFields
        {
            get;
            internal set;
        }

        /// <summary>
        /// The row where the longest field of each column first occurs.
        /// </summary>
        public int[] FirstMaxRow
        {
            get;
            internal set;
        }

        /// <summary>
        /// A string containing a text table that formally displays
        /// relevant statistics.
        /// </summary>
        public string Report
        {
            get;
            internal set;
        }
        #endregion

        /// <summary>
        /// Processes the statistics collected by the Convert class to determine:
        /// 
        /// The number of nonempty column.
        /// The maximum width of any field in a record.
        /// The record width when longfields are truncated.
        /// The actual record width.
        /// </summary>
        /// <param name="Options">Output formatting options.</param>
        public void CalculateStatistics(ConvertOptions Options)
        {
            // Every total is zeroed first, because this method may run again after more columns
            // have been read and the sums would otherwise carry over from the last call.
            RecStats.NonemptyColumns = 0;
            RecStats.RecordLengthTruncated = 0;
            RecStats.RecordLengthFound = 0;

            // The loop counts from 1 but indexes with iCount - 1, so it covers every column of
            // OutputColumnStats, appended ones included.
            for (int iCount = 1; iCount <= RecStats.OutputColumnStats.Count; iCount++)
            {
                RecStats.NonemptyColumns += (RecStats.OutputColumnStats[iCount - 1].Width > 0 ? 1 : 0);
                // Each column adds at most 254 to the truncated length, so a column of width 300
                // adds 254 here but 300 to RecordLengthFound.
                RecStats.RecordLengthTruncated += (RecStats.OutputColumnStats[iCount - 1].Width <= 254 ? RecStats.OutputColumnStats[iCount - 1].Width : 254);
                RecStats.RecordLengthFound += RecStats.OutputColumnStats[iCount - 1].Width;
            }

            // NumberOfColumns is set only here, so GenerateReport prints no column rows until this
            // method has run.
            NumberOfColumns = RecStats.OutputColumnStats.Count;
            // Truncated widths are used only for DBF output with TruncateData set. When blank
            // columns are kept, each empty input column adds one character. For example, a found
            // length of 80 with 2 empty columns out of 10 gives 82.
            RecStats.RecordLength = (Options.OutputFileType == FileType.FileTypeCodes.DBF && Options.DbfOptions.TruncateData ? RecStats.RecordLengthTruncated : RecStats.RecordLengthFound) +
                (Options.OmitBlankColumns ? 0 : (RecStats.OutputColumnStats.OriginalColumnCount() - RecStats.OutputColumnStats.OriginalNonemptyColumns()));
        }

        /// <summary>
        /// A delegate method to call when this OutputStats object
        /// triggers its onReportCreated event.
        /// </summary>
        /// <param name="sReport">The report that triggers the event.</param>
        public delegate void ReportCreatedHandler(string sReport);

        /// <summary>
        /// Invoke this method/event each time the OutputStats object comoletes
        /// a report.
        /// </summary>
        /// <remarks>To handle the event, write this sort of code:
        /// "OutputStatsObjectName.ReportCreated += ReportCreatedHandlerObjectName;"
        /// and
        /// "OutputStatsObjectName.ReportCreated -= ReportCreatedHandlerObjectName;"
        /// where the ReportCreatedHandlerObjectName is defined as:
        /// 
        /// "OutputStats.ReportCreatedHandler ReportCreatedHandlerObjectName = new OutputStats.ReportCreatedHandler(ReportCreated);"
        /// 
        /// The delegate method in the class for this to call is as follows:
        /// 
        /// <code>
        /// private void ReportCreated(string sReport)
        ///{
        ///    //  the parameter contains the results, but we also have property access when the event is raised
        ///}
        ///
        /// </code>
        /// </remarks>
        public event ReportCreatedHandler ReportCreated;

        /// <summary>
        /// Generate a report of conversion statistics for the most
        /// recent conversion as well as the class state and store it in this class.
        /// </summary>
        /// <param name="Options">Output formatting options.</param>
        /// <remarks> Generate a report to update statistics on any change of
        /// the class state of this object, but only to write the report to disk
        /// at the end of a conversion.
        /// </remarks>
        public void GenerateReport(ConvertOptions Options)
        {
            int iCount = 0;
            // Report is cleared before the early return, so a caller never sees a report left over
            // from an earlier run.
            Report = "";

            // The text is built only when there is a listener (Verbose) or a report file to
            // receive it.
            if (!Options.Verbose && (Options.ReportFile == null || Options.ReportFile.Length == 0))
                return;

            StringBuilder sb = new StringBuilder();

            if (TooManyRecs)
                sb.Append("\r\nOverflow in record count -- numbers will be wrong\r\n");
            if (TooLongFields)
                sb.Append("\r\nOverflow in field lengths -- numbers will be wrong\r\n");

            sb.Append("\r\n");
            sb.Append("Field\t\tMax Length\tField len\t1st occurrence\t# of recs end\r\n");
            sb.Append("Name \t\tof field  \tin output\tof this length\twith this field\r\n");

            for (iCount = 1; iCount <= NumberOfColumns; iCount++)
            {
                // Names are padded to 11 characters so the tab stops that follow line up for short
                // names. Longer names are printed in full and push the row out of line.
                sb.Append(RecStats.OutputColumnStats[iCount - 1].ColumnName.PadRight(11, System.Convert.ToChar(" ")));
                if (RecStats.OutputColumnStats[iCount - 1].Appended)
                    sb.AppendFormat("\tAppended");
                else
                    sb.AppendFormat("\t{0}\t", RecStats.OutputColumnStats[iCount - 1].Width);

                // This output width follows the same rules as CalculateStatistics: an empty column
                // counts as 1 unless blank columns are omitted, and widths over 254 are capped
                // only for DBF output with truncation.
                if (RecStats.OutputColumnStats[iCount - 1].Width < 1)
                    sb.AppendFormat("\t{0}\t", (Options.OmitBlankColumns ? 0 : 1));
                else if (RecStats.OutputColumnStats[iCount - 1].Width > 254)
                    sb.AppendFormat("\t{0}\t", (Options.OutputFileType == FileType.FileTypeCodes.DBF && Options.DbfOptions.TruncateData ? 254 : RecStats.OutputColumnStats[iCount - 1].Width));
                else
                    sb.AppendFormat("\t{0}\t", RecStats.OutputColumnStats[iCount - 1].Width);

                // FirstMaxRow is indexed from 1 here and in the XML report, so it must hold at
                // least NumberOfColumns + 1 entries.
                sb.AppendFormat("\t{0}\t", FirstMaxRow[iCount]);
                // A column's "end" count is its RecordCount minus the next column's, which gives
                // the number of records that stop at this column. The last column has no
                // neighbour, so its full count is used. For example, with counts 5 and 3, 2
                // records end at the first column.
                if (iCount == NumberOfColumns)
                    sb.AppendFormat("\t{0}\r\n", RecStats.OutputColumnStats[iCount - 1].RecordCount);
                else
                    sb.AppendFormat("\t{0}\r\n", RecStats.OutputColumnStats[iCount - 1].RecordCount - RecStats.OutputColumnStats[iCount].RecordCount);
            }

            sb.Append("".PadRight(11, System.Convert.ToChar("-")));
            sb.Append("\t-------\t\t-------\t\t\t\t-------\r\n");

            // Column 0 supplies the record count, so this line throws when OutputColumnStats is
            // empty.
            sb.AppendFormat("Total={0}   \t{1}\t\t{2}\t\t\t\t{3}\r\n", NumberOfColumns, RecStats.RecordLengthFound,
                RecStats.RecordLength, RecStats.OutputColumnStats[0].RecordCount);

            sb.AppendFormat(" Input totals = {0} fields\t({1} nonempty fields)\t{2} chars per rec\r\n", RecStats.OutputColumnStats.OriginalColumnCount(),
                RecStats.OutputColumnStats.OriginalNonemptyColumns(), RecStats.OutputColumnStats.OriginalRecordLengthFound());
            // The truncated length is shown only when some column was wider than 254.
            if (RecStats.RecordLengthFound != RecStats.RecordLengthTruncated)
                sb.AppendFormat("                                   \t\t\t\t\t{0} Length of input record with long fields truncated\r\n", RecStats.RecordLengthTruncated);

            sb.AppendFormat("Output totals = {0} fields\t\t\t\t{1} chars per rec\r\n",
                (Options.OmitBlankColumns ? RecStats.NonemptyColumns : NumberOfColumns), RecStats.RecordLength);
            sb.AppendFormat("                {0} records\r\n", RecStats.OutputColumnStats[0].RecordCount);

            Report = sb.ToString();

            // The event is raised before the file is written, so handlers get the text even if
            // writing the file then fails.
            if (Options.Verbose && ReportCreated != null)
                ReportCreated(Report);

            if (Options.ReportFile != null && Options.ReportFile.Length > 0)
            {
                try
                {
                    // The writer replaces any existing file. If Write throws, the writer is not
                    // closed and the file handle stays open until the writer is collected.
                    StreamWriter sw = new StreamWriter(Options.ReportFile);
                    sw.Write(Report);
                    sw.Flush();
                    sw.Close();
                }
                catch (Exception ex)
                {
                    // A write failure is not thrown. The message is appended to ErrMsg so earlier
                    // messages are kept, and ErrNo becomes -1.
                    ErrMsg += ex.Message + "\r\n";
                    ErrNo = -1;
                }
            }
        }

        /// <summary>
        /// Generate an XML-formatted report of conversion statistics for the most
        /// recent conversion as well as the class state and store it in this class.
        /// </summary>
        /// <param name="Options">Output formatting options.</param>
        /// <remarks> Generate a report to update statistics on any change of
        /// the class state of this object, but only to write the report to disk
        /// at the end of a conversion.
        /// </remarks>
        public void GenerateStatsReport(ConvertOptions Options)
        {
            int iCount = 0;
            System.Xml.XmlTextWriter objWriter;

            if (RecStats != null)
            {
                // The row count is taken from the first column that was not appended. If every
                // column is appended, or there are none, iCount stays 0 and the averages and
                // percentages below divide by zero, which gives NaN or Infinity for a double.
                foreach (RecordColumnStats oRecStats in RecStats.OutputColumnStats)
                {
                    if (!oRecStats.Appended)
                    {
                        iCount = oRecStats.RecordCount;
                        break;
                    }
                }
            }

            // The row count is worked out before this check, but it is used only if a stats file
            // is named.
            if (Options.StatsFile == null || Options.StatsFile.Length == 0)
                return;

            // ASCII encoding means any character outside ASCII in names or values is written as
            // '?'.
            objWriter = new System.Xml.XmlTextWriter(Options.StatsFile, System.Text.Encoding.ASCII);
            objWriter.Formatting = System.Xml.Formatting.Indented;
            objWriter.Indentation = 2;
            objWriter.IndentChar = ' ';

            objWriter.WriteStartDocument();
            objWriter.WriteStartElement("FileConvert", "http://namespace.example/FileConvert/");
            // The version attribute uses the same namespace URI as the root element so it shares
            // its prefix.
            objWriter.WriteAttributeString("fc", "version", "http://namespace.example/FileConvert/", "1.2");

            objWriter.WriteStartElement("Convert");
            objWriter.WriteElementString("return_code", ErrNo.ToString());
            if (ErrMsg != null && ErrMsg.Length > 0)
                objWriter.WriteElementString("error_message", ErrMsg);
            objWriter.WriteElementString("input_filename", Options.InputFile);
            string sInputType = "Delimited";
            bool bHasDelimStats = false;
            bool bHasExcelStats = false;
            bool bHasJetStats = false;

            // Only delimited, Excel and Jet inputs get a detail section. DBF, VFP, fixed and
            // SQLite inputs get only the Convert block.
            switch (Options.InputFileType)
            {
                case FileType.FileTypeCodes.Delimited:
                    sInputType = "Delimited";
                    bHasDelimStats = true;
                    break;
                case FileType.FileTypeCodes.DBF:
                case FileType.FileTypeCodes.VFP:
                    sInputType = "DBF";
                    break;
                case FileType.FileTypeCodes.Excel:
                    sInputType = "Excel";
                    bHasExcelStats = true;
                    break;
                case FileType.FileTypeCodes.Jet:
                    sInputType = "Jet/Access";
                    bHasJetStats = true;
                    break;
                case FileType.FileTypeCodes.Fixed:
                    sInputType = "Fixed";
                    break;
                case FileType.FileTypeCodes.SQLite:
                    sInputType = "SQLite";
                    break;
                case FileType.FileTypeCodes.Undetermined:
                default:
                    sInputType = "Undetermined";
                    break;
            }
            objWriter.WriteElementString("input_file_type", sInputType);

            if (Options.OutputFile != null && Options.OutputFile.Length > 0)
                objWriter.WriteElementString("output_filename", Options.OutputFile);

            // The overflow flags are written for every output type except DBF.
            if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
                objWriter.WriteElementString("output_file_type", "DBF");
            else
            {
                objWriter.WriteElementString("output_file_type", Options.OutputFileType.ToString());
                objWriter.WriteElementString("too_many_records",  TooManyRecs.ToString() );
                objWriter.WriteElementString("too_long_fields",  TooLongFields.ToString() );
            }
            objWriter.WriteEndElement(); //Convert

            if (bHasDelimStats)
            {
                objWriter.WriteStartElement("DelimStats");

                objWriter.WriteStartElement("Parameters");
                objWriter.WriteElementString("field_delim", Options.DelimOptions.FieldDelimiterString);
                objWriter.WriteElementString("record_delim", Options.DelimOptions.RecordDelimiterString);
                objWriter.WriteElementString("header_row", Options.HasHeaderRow.ToString());
                objWriter.WriteElementString("quotes_normal", Options.DelimOptions.QuotesNormal.ToString());
                objWriter.WriteElementString("control_normal", Options.DelimOptions.ControlNormal.ToString());
                objWriter.WriteElementString("ignore_blank_fields", Options.OmitBlankColumns.ToString());
                objWriter.WriteElementString("field_count", Options.DelimOptions.NumColsOverride.ToString());
                objWriter.WriteElementString("truncate_long_fields", Options.DbfOptions.TruncateData.ToString());
                if (Options.AppendFields != null && Options.AppendFields.Length > 0)
                    objWriter.WriteElementString("append_fields", Options.AppendFields);
                objWriter.WriteEndElement(); //Parameters

                objWriter.WriteStartElement("Rows");
                objWriter.WriteAttributeString("fc", "count", "http://namespace.example/FileConvert/", iCount.ToString());
                long iBytes = 0;
                foreach (RecordColumnStats oRecStats in RecStats.OutputColumnStats)
                {
                    iBytes += oRecStats.ByteCount;
                }
                // The average is the total bytes across all output columns divided by the row
                // count. For example, 5,000 bytes over 100 rows gives 50.
                objWriter.WriteElementString("input_avg_size", ((double)iBytes / iCount).ToString());
                objWriter.WriteElementString("input_max_size", RecStats.RecordLengthFound.ToString());
                objWriter.WriteElementString("output_max_size", RecStats.RecordLength.ToString());
                objWriter.WriteEndElement(); //Rows

                objWriter.WriteStartElement("Columns");
                objWriter.WriteAttributeString("fc", "count", "http://namespace.example/FileConvert/", RecStats.OutputColumnStats.Count.ToString());
                for (int iColumn = 0; iColumn < RecStats.OutputColumnStats.Count; iColumn++)
                {
                    objWriter.WriteStartElement("Column");
                    objWriter.WriteElementString("column_index", (iColumn + 1).ToString());
                    objWriter.WriteElementString("column_name", RecStats.OutputColumnStats[iColumn].ColumnName);
                    if (Options.HasHeaderRow)
                        objWriter.WriteElementString("original_name", RecStats.OutputColumnStats[iColumn].Row1Value);
                    // The same width rules as the text report are repeated in each section, so a
                    // change to one must be made in all of them.
                    objWriter.WriteElementString("input_max_size", RecStats.OutputColumnStats[iColumn].InputWidth.ToString());
                    if (RecStats.OutputColumnStats[iColumn].Width < 1)
                        objWriter.WriteElementString("output_max_size", (Options.OmitBlankColumns ? "0" : "1"));
                    else if (RecStats.OutputColumnStats[iColumn].Width > 254)
                        objWriter.WriteElementString("output_max_size", (Options.OutputFileType == FileType.FileTypeCodes.DBF && Options.DbfOptions.TruncateData ? 254.ToString() : RecStats.OutputColumnStats[iColumn].Width.ToString()));
                    else
                        objWriter.WriteElementString("output_max_size", RecStats.OutputColumnStats[iColumn].Width.ToString());
                    // FirstMaxRow[iColumn + 1] keeps the 1-based indexing used in GenerateReport.
                    objWriter.WriteElementString("first_occurance_length", FirstMaxRow[iColumn + 1].ToString());
                    if (iColumn + 1 == NumberOfColumns)
                        objWriter.WriteElementString("end_column_count", RecStats.OutputColumnStats[iColumn].RecordCount.ToString());
                    else
                        objWriter.WriteElementString("end_column_count", (RecStats.OutputColumnStats[iColumn].RecordCount - RecStats.OutputColumnStats[iColumn + 1].RecordCount).ToString());
                    objWriter.WriteElementString("fill_count", RecStats.OutputColumnStats[iColumn].FillCount.ToString());
                    objWriter.WriteElementString("fill_percentage", ((double)RecStats.OutputColumnStats[iColumn].FillCount / iCount * 100).ToString());
                    objWriter.WriteElementString("appended", RecStats.OutputColumnStats[iColumn].Appended.ToString());
                    objWriter.WriteEndElement(); //Column
                }
                objWriter.WriteEndElement(); //Columns

                objWriter.WriteStartElement("EqualCount");
                objWriter.WriteElementString("equal_count", (!DelimStats.FieldCntNotEqual).ToString());
                objWriter.WriteElementString("probable_count", DelimStats.ProbableColCnt.ToString());
                objWriter.WriteElementString("probable_count_nonmatches", DelimStats.ECFail.Count.ToString());
                if (DelimStats.ECFail.Count > 0)
                {
                    objWriter.WriteStartElement("FailedRows");
                    // This loop runs to FailedRowsLimit, not to ECFail.Count, so ECFail must hold
                    // at least that many entries. Each entry is an int array of {row number,
                    // column count}.
                    for (int iRows = 0; iRows < DelimStats.FailedRowsLimit; iRows++)
                    {
                        objWriter.WriteStartElement("FailedRow");
                        objWriter.WriteElementString("row_no", (((int[])DelimStats.ECFail[iRows])[0]).ToString());
                        objWriter.WriteElementString("column_cnt", (((int[])DelimStats.ECFail[iRows])[1]).ToString());
                        objWriter.WriteEndElement();
                    }

                    objWriter.WriteEndElement();
                }
                objWriter.WriteEndElement(); //EqualCount

                objWriter.WriteEndElement(); //DelimStats
            }

            if (bHasExcelStats && RecStats != null)
            {
                objWriter.WriteStartElement("ExcelStats");

                objWriter.WriteStartElement("Parameters");
                objWriter.WriteElementString("header_row", Options.HasHeaderRow.ToString());
                objWriter.WriteElementString("ignore_blank_fields", Options.OmitBlankColumns.ToString());
                objWriter.WriteElementString("truncate_long_fields", Options.DbfOptions.TruncateData.ToString());
                if (Options.AppendFields != null && Options.AppendFields.Length > 0)
                    objWriter.WriteElementString("append_fields", Options.AppendFields);
                objWriter.WriteElementString("extract_all", Options.XlsOptions.SheetsAll.ToString());
                if (!Options.XlsOptions.SheetsAll)
                {
                    // Only a non-negative sheet index is written 1-based. A negative value,
                    // meaning all sheets, is written unchanged.
                    if (Options.XlsOptions.SheetOrig >= 0)
                        objWriter.WriteElementString("sheet_index", (Options.XlsOptions.SheetOrig + 1).ToString());
                    else
                        objWriter.WriteElementString("sheet_index", Options.XlsOptions.SheetOrig.ToString());
                }
                objWriter.WriteElementString("replace", Options.XlsOptions.ReplaceValue.ToString());

                if (Options.XlsOptions.ReplaceValue)
                {
                    // CR and LF are spelled out by name so the find value stays readable in the
                    // XML. This assumes FindVal is not null.
                    string sFindVal = Options.XlsOptions.FindVal;
                    sFindVal = sFindVal.Replace("\r", "CR");
                    sFindVal = sFindVal.Replace("\n", "LF");
                    objWriter.WriteElementString("find_value", sFindVal);
                    objWriter.WriteElementString("replace_value", Options.XlsOptions.ReplaceVal);
                }
                objWriter.WriteEndElement(); //Parameters

                objWriter.WriteStartElement("Rows");
                objWriter.WriteAttributeString("fc", "count", "http://namespace.example/FileConvert/", iCount.ToString());
                long iBytes = 0;
                foreach (RecordColumnStats oRecStats in RecStats.OutputColumnStats)
                {
                    iBytes += oRecStats.ByteCount;
                }
                objWriter.WriteElementString("input_avg_size", ((double)iBytes / iCount).ToString());
                objWriter.WriteElementString("input_max_size", RecStats.RecordLengthFound.ToString());
                objWriter.WriteElementString("output_max_size", RecStats.RecordLength.ToString());
                objWriter.WriteEndElement(); //Rows

                objWriter.WriteStartElement("Columns");
                objWriter.WriteAttributeString("fc", "count", "http://namespace.example/FileConvert/", RecStats.OutputColumnStats.Count.ToString());
                for (int iColumn = 0; iColumn < RecStats.OutputColumnStats.Count; iColumn++)
                {
                    objWriter.WriteStartElement("Column");
                    objWriter.WriteElementString("column_index", (iColumn + 1).ToString());
                    objWriter.WriteElementString("column_name", RecStats.OutputColumnStats[iColumn].ColumnName);
                    if (Options.HasHeaderRow)
                        objWriter.WriteElementString("original_name", RecStats.OutputColumnStats[iColumn].Row1Value);
                    objWriter.WriteElementString("input_max_size", RecStats.OutputColumnStats[iColumn].InputWidth.ToString());
                    if (RecStats.OutputColumnStats[iColumn].Width < 1)
                        objWriter.WriteElementString("output_max_size", (Options.OmitBlankColumns ? "0" : "1"));
                    else if (RecStats.OutputColumnStats[iColumn].Width > 254)
                        objWriter.WriteElementString("output_max_size", (Options.OutputFileType == FileType.FileTypeCodes.DBF && Options.DbfOptions.TruncateData ? 254.ToString() : RecStats.OutputColumnStats[iColumn].Width.ToString()));
                    else
                        objWriter.WriteElementString("output_max_size", RecStats.OutputColumnStats[iColumn].Width.ToString());
                    objWriter.WriteElementString("first_occurance_length", FirstMaxRow[iColumn + 1].ToString());
                    if (iColumn + 1 == NumberOfColumns)
                        objWriter.WriteElementString("end_column_count", RecStats.OutputColumnStats[iColumn].RecordCount.ToString());
                    else
                        objWriter.WriteElementString("end_column_count", (RecStats.OutputColumnStats[iColumn].RecordCount - RecStats.OutputColumnStats[iColumn + 1].RecordCount).ToString());
                    objWriter.WriteElementString("fill_count", RecStats.OutputColumnStats[iColumn].FillCount.ToString());
                    objWriter.WriteElementString("fill_percentage", ((double)RecStats.OutputColumnStats[iColumn].FillCount / iCount * 100).ToString());
                    objWriter.WriteElementString("appended", RecStats.OutputColumnStats[iColumn].Appended.ToString());
                    objWriter.WriteElementString("formula_count", RecStats.OutputColumnStats[iColumn].FormulaCount.ToString());
                    objWriter.WriteElementString("formula_percentage", ((double)RecStats.OutputColumnStats[iColumn].FormulaCount / iCount * 100).ToString());
                    objWriter.WriteEndElement(); //Column
                }
                objWriter.WriteEndElement(); //Columns

                objWriter.WriteStartElement("WorkSheet");
                // The sheet is looked up by the current SheetIndex, which has to be a valid index
                // into WorksheetInfo.
                objWriter.WriteElementString("sheet_index", (XlsStats.WorksheetInfo[Options.XlsOptions.SheetIndex].Index + 1).ToString());
                objWriter.WriteElementString("sheet_name", XlsStats.WorksheetInfo[Options.XlsOptions.SheetIndex].Name);
                objWriter.WriteElementString("sheet_count", XlsStats.SheetCount.ToString());
                objWriter.WriteElementString("used_count", XlsStats.WorksheetInfo.ValidSheets.Count.ToString());
                objWriter.WriteElementString("macros", XlsStats.HasMacros.ToString());
                objWriter.WriteElementString("merged", XlsStats.HasMergedCells.ToString());
                objWriter.WriteElementString("errors", XlsStats.HasCellErrors.ToString());
                objWriter.WriteEndElement(); //WorkSheet

                objWriter.WriteEndElement();
            }

            if (bHasJetStats)
            {
                objWriter.WriteStartElement("JetStats");

                objWriter.WriteStartElement("Columns");
                objWriter.WriteAttributeString("fc", "count", "http://namespace.example/FileConvert/", RecStats.OutputColumnStats.Count.ToString());
                for (int iColumn = 0; iColumn < RecStats.OutputColumnStats.Count; iColumn++)
                {
                    objWriter.WriteStartElement("Column");
                    objWriter.WriteElementString("column_index", (iColumn + 1).ToString());
                    objWriter.WriteElementString("column_name", RecStats.OutputColumnStats[iColumn].ColumnName);
                    if (Options.HasHeaderRow)
                        objWriter.WriteElementString("original_name", RecStats.OutputColumnStats[iColumn].Row1Value);
                    if (RecStats.OutputColumnStats[iColumn].Width < 1)
                        objWriter.WriteElementString("output_max_size", (Options.OmitBlankColumns ? "0" : "1"));
                    else if (RecStats.OutputColumnStats[iColumn].Width > 254)
                        objWriter.WriteElementString("output_max_size", (Options.OutputFileType == FileType.FileTypeCodes.DBF && Options.DbfOptions.TruncateData ? 254.ToString() : RecStats.OutputColumnStats[iColumn].Width.ToString()));
                    else
                        objWriter.WriteElementString("output_max_size", RecStats.OutputColumnStats[iColumn].Width.ToString());
                    objWriter.WriteElementString("fill_count", RecStats.OutputColumnStats[iColumn].FillCount.ToString());
                    // Jet stats have no Rows block, but the fill percentage still divides by the
                    // row count found above.
                    objWriter.WriteElementString("fill_percentage", ((double)RecStats.OutputColumnStats[iColumn].FillCount / iCount * 100).ToString());
                    objWriter.WriteElementString("appended", RecStats.OutputColumnStats[iColumn].Appended.ToString());
                    objWriter.WriteEndElement(); //Column
                }
                objWriter.WriteEndElement(); //Columns

                objWriter.WriteEndElement();
            }

            // This closes the FileConvert root element. The writer is not closed if an exception
            // is thrown before this point.
            objWriter.WriteEndElement();
            objWriter.Flush();
            objWriter.Close();
        }
    }
}
