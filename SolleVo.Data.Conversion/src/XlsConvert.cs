/*
 * Turns one spreadsheet worksheet into a FoxPro DBF table, a fixed-length text file plus a .fmt
 * layout file, or an SQLite table, or appends it to an existing SQLite table. DetermineParameters
 * picks the worksheet and guesses whether row 1 is a header by running the analysis in sample
 * mode; AnalyzeContents scans every cell to fill Stats.RecStats with widths, counts, names and
 * appended columns. The writers read the sheet again and shape each output row from those stats,
 * so analysis must run first. State is shared through the base class's Options and Stats, and most
 * failures return numeric codes with Stats.ErrNo and Stats.ErrMsg set.
 */
using SolleVo.Data;
using SolleVo.Data.Dbf;
using SolleVo.Data.Delim;
using SolleVo.Data.Expressions;
using SolleVo.Data.Fixed;
using SolleVo.Data.Xls;
using SolleVo.Math;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using System.Data.SQLite;
namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// Class to convert Excel files to various file formats.
    /// </summary>
    public class XlsConvert : ConvertBase, IFileConverter
    {
        /// <summary>
        /// Hands the shared options and statistics to the base class; every method here reads and
        /// updates those two objects instead of keeping its own state, so one instance carries
        /// results from analysis into conversion.
        /// </summary>
        public XlsConvert(ConvertOptions options, OutputStats stats) : base(options, stats)
        {
        }

        /// <summary>
        /// Events for progress based on record counts.
        /// </summary>
        public new event ProgressHandler? AnalyzeProgress;
        /// <summary>
        /// Hides the base class events of the same names. The DBF and fixed-text writers raise
        /// WriteProgress with the running count of written rows after every 1000th row, and only
        /// when Options.Verbose is set and a handler is attached.
        /// </summary>
        public new event ProgressHandler? WriteProgress;
        /// <summary>
        /// Function to determine whether input file has a header row based on whether the column widths match contents of a header.
        /// If there are exactly some of the characters - with sum and squared sum user-defined magnitudes - that are not letters (meaning numbers or symbols)
        /// then there is no header.  -- if there are more than headerVal user-given number of numerals, symbols, or letters per the headerType
        /// @param sInFile Name of input file
        /// @param sKnownFlds Comma-separated, slash-delimited string of known header fields to match against header
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int DetermineXLSHeader(string sInFile, string sKnownFlds)
        {
            int iResult = 0;
            // Number of columns whose row 1 value matches one of the known header field names.
            int exactheads = 0;
            // A row 1 value counts as an outlier only when its length lies more than three
            // standard deviations of the data lengths away from their mean.
            double multiplier = 3;
            // Number of columns whose row 1 value has letters and a length far outside the spread
            // of the data below it.
            int tocheck = 0;
            // Saved so the caller's Verbose setting can be put back after the quiet sample pass.
            bool bVerbose = Options.Verbose;
            try
            {
                // Sample mode makes AnalyzeXLS keep row 1 values and squared lengths. HasHeaderRow
                // false makes row 1 count as data in widths and counts, which the arithmetic below
                // subtracts again. HasHeaderRow stays on Options for later steps; Verbose is forced
                // off for the sample pass and restored after it.
                Options.AnalysisOptions.SampleOnly = true;
                Options.HasHeaderRow = false;
                Options.Verbose = false;
                Options.InputFile = sInFile;
                // Runs worksheet selection and the full cell scan; on success Stats.RecStats holds
                // per-column totals that still include row 1, plus row 1's own text, its length
                // and the sum of squared lengths.
                iResult = AnalyzeXLS();
                if (iResult == 0)
                {
                    // AnalyzeXLS refills InputColumnStats with clones of the column stats after
                    // trailing empty columns are dropped and before appended columns are added, so
                    // each entry here is one sheet column with its row 1 figures.
                    foreach (RecordColumnStats recordColumnStats in Stats.RecStats.InputColumnStats)
                    {
                        // A missing row 1 value is treated as empty text so the match and letter
                        // checks below need no null test.
                        string? cV = recordColumnStats.Row1Value ?? "";
                        // A column counts as a known header when its row 1 cell is non-empty and
                        // its upper-cased text, wrapped in slashes, occurs in sKnownFlds. The
                        // search is case-sensitive on the list side, so the list must hold
                        // upper-case names, and a hit at index 0 is not counted.
                        if (recordColumnStats.Row1ByteCount > 0 && sKnownFlds.IndexOf("/" + cV.ToUpper() + "/") > 0)
                        {
                            exactheads += 1;
                        }

                        // Strips row 1 out of the totals so the spread describes only the rows
                        // below it. For example, a column with five counted rows, 40 bytes in all,
                        // a 4-byte row 1 and a squared sum of 360 gives Sum 36, DataPoints 4 and
                        // SquaredSum 344.
                        Statistics statsobj = new()
                        {
                            Sum = recordColumnStats.ByteCount - recordColumnStats.Row1ByteCount,
                            DataPoints = recordColumnStats.RecordCount - 1,
                            SquaredSum = recordColumnStats.SquaredSum - recordColumnStats.Row1ByteCount * recordColumnStats.Row1ByteCount
                        };
                        // if lengths were not constant, and reported length outside of multiplier times stddev AND reported length not zero
                        // That is, we know that there are fields of different lengths - which would presumably produce non-constant lengths - and the word (row 1 value) is
                        // far from the average...
                        if (statsobj.DataPoints > 0
                                && statsobj.StdDev() * multiplier < System.Math.Abs(recordColumnStats.Row1ByteCount - statsobj.Mean())
                                && recordColumnStats.Row1ByteCount != 0)
                        {
                            // Next: check whether the cols contents are NOT all either symbols or blank
                            if (!(cV.All(c => !char.IsLetter(c))))
                            {
                                // Next: check whether we really don't have a header (although if the lengths were the same, we really don't.
                                if (recordColumnStats.Row1ByteCount != statsobj.Mean() || statsobj.StdDev() != 0)
                                {
                                    // Reached when row 1 is far from the data lengths, holds at
                                    // least one letter, and is not the case where row 1's length
                                    // equals the mean with zero spread.
                                    tocheck += 1;
                                }
                            }
                        }
                    }
                    // Check whether header length are right on
                    if ((double)exactheads / Stats.RecStats.OutputColumnStats.Count > Options.AnalysisOptions.HeaderNVal)
                    {
                        // Four rules are tried in order, each as a share of all output columns.
                        // For example, 6 known names in 8 columns gives 0.75, which is compared
                        // with HeaderNVal; the second rule accepts a share above HeaderLVal when
                        // at least HeaderMVal names matched. The last two apply the same pattern
                        // to the outlier count with HeaderXVal, HeaderYVal and HeaderM2Val. With
                        // no columns, 0.0/0 is NaN, every comparison is false and HasHeaderRow
                        // stays false.
                        Options.HasHeaderRow = true;
                    }
                    else if ((double)exactheads / Stats.RecStats.OutputColumnStats.Count > Options.AnalysisOptions.HeaderLVal
                                        && exactheads >= Options.AnalysisOptions.HeaderMVal)
                    {
                        // Partial name match backed by a minimum count of exact matches.
                        Options.HasHeaderRow = true;
                    }
                    else if ((double)tocheck / Stats.RecStats.OutputColumnStats.Count > Options.AnalysisOptions.HeaderXVal)
                    {
                        // Enough columns have a row 1 value whose length stands far apart from the
                        // data below it.
                        Options.HasHeaderRow = true;
                    }
                    else if ((double)tocheck / Stats.RecStats.OutputColumnStats.Count > Options.AnalysisOptions.HeaderYVal
                                        && exactheads >= Options.AnalysisOptions.HeaderM2Val)
                    {
                        // A weaker outlier share is accepted when enough known names also matched.
                        Options.HasHeaderRow = true;
                    }
                }
            }
            catch (System.Exception err)
            {
                // Any exception during the sample pass ends detection with code 1; Verbose here is
                // the forced-off value set above.
                Stats.ErrMsg = err.Message;
                if (Options.Verbose)
                {
                    Stats.ErrMsg += "\r\n" + err.StackTrace;
                }

                Stats.ErrNo = 1;
                return 1;
            }

            // Sample mode and the caller's Verbose flag are reset on this path; HasHeaderRow keeps
            // whatever the rules above decided, false if none matched.
            Options.AnalysisOptions.SampleOnly = false;
            Options.Verbose = bVerbose;
            return iResult;
        }

        /// <summary>
        /// Simple method which wraps the other version when the input and output file names are already set up in iOptions Struct
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int XLS2Fixed()
        {
            // Routes to the DBF writer when the output type is DBF and to the fixed-length text
            // writer for every other type.
            if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
            {
                return XlsToDbf();
            }
            else
            {
                return XlsToFixedText();
            }
        }

        /// <summary>
        /// Simple entry method to convert a standard Excel file to a Xbase DBF file.
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int XlsToDbf()
        {
            // Counts records read from the sheet; it feeds the numbered appended columns and the
            // "Near record number" error text.
            int iRecNumber = 0;
            bool blTrunc = false;
            // Truncation applies only when the option is on and the analysis found records longer
            // than the truncated length.
            if (Options.DbfOptions.TruncateData && Stats.RecStats.RecordLengthTruncated < Stats.RecStats.RecordLengthFound)
            {
                blTrunc = true;
            }

            int i = 1;
            if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
            {
                // The record count of the first output column stands for the whole table; more
                // than one billion rows, or the TooManyRecs flag from analysis, stops with 103
                // before any file is opened.
                if (Stats.RecStats.OutputColumnStats[0].RecordCount > 1000000000 || Stats.TooManyRecs)
                {
                    Stats.ErrMsg += "Too many records for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                    Stats.ErrNo = 103;
                    return 103;
                }
            }

            if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
            {
                // Each DBF record carries one extra byte for its deletion flag, so a record length
                // of 64771 already fails with 104 while 64770 passes.
                if (Stats.RecStats.RecordLength + 1 > 64771)
                {
                    Stats.ErrMsg += "Record too long for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                    Stats.ErrNo = 104;
                    return 104;
                }
            }

            if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
            {
                // Estimates the finished file size: record length plus the flag byte times the row
                // count, plus 32 bytes per field descriptor and for the file header, plus one
                // terminator byte. For example, 100-byte records, 1,000,000 rows and 10 columns
                // give 101*1,000,000 + 11*32 + 1 = 101,000,353 bytes; anything above
                // Int32.MaxValue returns 105. The long literals keep the product from overflowing
                // int.
                if ((Stats.RecStats.RecordLength + 1L) * Stats.RecStats.OutputColumnStats[0].RecordCount + (Stats.NumberOfColumns + 1L) * 32L + 1L > 2147483647L)
                {
                    Stats.ErrMsg += "File too big for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                    Stats.ErrNo = 105;
                    return 105;
                }
            }

            if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
            {
                // More than 254 fields fails with 101. The count is all columns unless blank
                // columns are omitted, in which case only non-empty ones count; the message
                // suggests omitting blank columns when that alone would bring the count under the
                // limit.
                if ((!Options.OmitBlankColumns && Stats.NumberOfColumns > 254) || (Options.OmitBlankColumns && Stats.RecStats.NonemptyColumns > 254))
                {
                    Stats.ErrMsg += "Too many fields for a FoxPro Table --";
                    if (Stats.RecStats.NonemptyColumns <= 254)
                    {
                        Stats.ErrMsg += " Consider changing parameters to Ignore fields with zero width.\n";
                        Stats.ErrNo = 101;
                        return 101;
                    }
                    else if (!Options.OmitBlankColumns || Stats.RecStats.NonemptyColumns > 254)
                    {
                        Stats.ErrMsg += " Consider changing parameters to Make Fixed Length text file instead.\n";
                        Stats.ErrNo = 101;
                        return 101;
                    }
                }
            }

            // The loop condition re-tests the output type, so the field length check runs only for
            // DBF. A column wider than 254 characters, or the TooLongFields flag, returns 106
            // unless TruncateData is on; with TooLongFields set and truncation off it fails on the
            // first column.
            for (i = 1; Options.OutputFileType == FileType.FileTypeCodes.DBF && i <= Stats.NumberOfColumns; i++)
            {
                if (Stats.RecStats.OutputColumnStats[i - 1].Width > 254 || Stats.TooLongFields)
                    if (!(Options.DbfOptions.TruncateData))
                    {
                        Stats.ErrMsg += "Fields too long for a FoxPro Table -- Consider changing parameters to Truncate long fields.";
                        Stats.ErrNo = 106;
                        return 106;
                    }
            }

            Stats.RecordsConverted = 0;
            try
            {
                // The reader's field layout comes from InputColumnStats, the raw sheet columns
                // saved by AnalyzeXLS, and uses the format version that DetermineXLSSheets read
                // from the file.
                XlsHeader hdr = new(Options.XlsOptions.ReadVersion);
                foreach (RecordColumnStats recordColumnStats in Stats.RecStats.InputColumnStats)
                {
                    hdr.AddField(new XlsField(recordColumnStats.ColumnName, recordColumnStats.FieldDataType,
                        recordColumnStats.Width));
                }

                // The using block disposes the reader even on an early return or exception; the
                // explicit Close and Dispose at the end run only on the success path.
                using (XlsReader inp = new(Options.InputFile, hdr))
                {
                    // Selects the worksheet before any row is read, so NextRecord returns rows of
                    // the sheet chosen during analysis; a reader error is then copied into Stats
                    // and returned.
                    inp.setWorksheet(Options.XlsOptions.SheetIndex);
                    if (inp is null)
                    {
                        Stats.ErrMsg = "Could not create XLS Reader";
                        Stats.ErrNo = 1;
                        return 1;
                    }
                    else if (inp.ErrNo != 0)
                    {
                        Stats.ErrNo = inp.ErrNo;
                        Stats.ErrMsg = inp.ErrMsg;
                        return Stats.ErrNo;
                    }

                    // Opens the DBF output for FoxPro 2.x; a non-zero ErrNo from the writer is
                    // passed straight back as this method's result.
                    using (DbfWriter wrt = new(Options.OutputFile, true, DbfVersion.Fox2x))
                    {
                        if (wrt is null)
                        {
                            Stats.ErrMsg = "Could not create DBF Writer";
                            Stats.ErrNo = 1;
                            return 1;
                        }
                        else if (wrt.ErrNo != 0)
                        {
                            Stats.ErrMsg = wrt.ErrMsg;
                            Stats.ErrNo = wrt.ErrNo;
                            return Stats.ErrNo;
                        }

                        // Declares one Character field per output column that has width, so the
                        // DBF stores every value as text regardless of the analysed data type.
                        // Columns left at width zero when blank columns are omitted get no field
                        // at all.
                        for (i = 0; i < Stats.RecStats.OutputColumnStats.Count; i++)
                        {
                            string fieldname = ApplyFieldNameMode(Stats.RecStats.OutputColumnStats[i].ColumnName, Options.FieldnameMode);
                            if (Stats.RecStats.OutputColumnStats[i].Width < 1 && !(Options.OmitBlankColumns))
                            {
                                // A blank column kept in the output is widened to one character,
                                // and the record length and non-empty count are raised to match,
                                // so the DBF layout and Stats stay in step.
                                Stats.RecStats.OutputColumnStats[i].Width = 1;
                                Stats.RecStats.RecordLengthFound += 1;
                                Stats.RecStats.NonemptyColumns += 1;
                                wrt.Header.AddField(fieldname, FieldType.Character, Stats.RecStats.OutputColumnStats[i].Width, 0);
                            }
                            else if (Stats.RecStats.OutputColumnStats[i].Width > 0)
                            {
                                // With truncation on, a field wider than 254 is declared at
                                // exactly 254; otherwise the declared width is the analysed width,
                                // which the earlier check has already held to 254 when truncation
                                // is off.
                                if (Stats.RecStats.OutputColumnStats[i].Width > 254 && Options.DbfOptions.TruncateData)
                                {
                                    wrt.Header.AddField(fieldname, FieldType.Character, 254, 0);
                                }
                                else
                                {
                                    wrt.Header.AddField(fieldname, FieldType.Character,
                                        Stats.RecStats.OutputColumnStats[i].Width, 0);
                                }
                            }
                        }

                        // The header must be written after all fields are added and before the
                        // first record.
                        wrt.WriteHeader();
                        // The first read is always counted in iRecNumber. With a header row the
                        // second read replaces it without counting, so in both cases the first
                        // data row is record 1 and the next is record 2.
                        XlsRecord? XlsRec = inp.NextRecord(); iRecNumber++;
                        if (Options.HasHeaderRow)
                        {
                            XlsRec = inp.NextRecord();
                        }
                        int i2 = 0;
                        int j = 0;
                        while (!(XlsRec is null))
                        {
                            // Each record is sized from the DBF header. i walks every stats column
                            // while j counts only the columns that received a DBF field, so j is
                            // the field index passed to SetValue.
                            DbfRecord rec = new(wrt.Header.Fields, wrt.Header.RecordLength);
                            j = 0;
                            for (i = 0; i < Stats.RecStats.OutputColumnStats.Count; i++)
                            {
                                if (Stats.RecStats.OutputColumnStats[i].Width > 0)
                                {
                                    // Appended columns that are numbered or carry a non-empty
                                    // default take a generated value instead of a cell; all other
                                    // columns read the cell at stats index i.
                                    if (Stats.RecStats.OutputColumnStats[i].Appended && (Stats.RecStats.OutputColumnStats[i].Numbered || (Stats.RecStats.OutputColumnStats[i].DefaultValue is not null && Stats.RecStats.OutputColumnStats[i].DefaultValue.Length > 0)))
                                    {
                                        string? newval;
                                        // When a column is both numbered and has a default, the
                                        // number wins; it is the current iRecNumber as text.
                                        if (Stats.RecStats.OutputColumnStats[i].Numbered)
                                            newval = iRecNumber.ToString();
                                        else
                                        {
                                            newval = Stats.RecStats.OutputColumnStats[i].DefaultValue;
                                            // Defaults longer than the column are cut to its
                                            // width; for example a default of "REGIONAL" in a
                                            // width-6 column is written as "REGION".
                                            if (newval.Length > Stats.RecStats.OutputColumnStats[i].Width)
                                                newval = newval.Substring(0, Stats.RecStats.OutputColumnStats[i].Width);
                                        }
                                        rec.SetValue(j, newval);
                                    }
                                    else if (!blTrunc)
                                        rec.SetValue(j, XlsRec.StringValue(i));
                                    else if (Stats.RecStats.OutputColumnStats[i].Width > 254)
                                    {
                                        // With truncation on, only columns wider than 254 are cut,
                                        // to their first 254 characters, to fit the 254-wide field
                                        // declared above; narrower columns pass through unchanged.
                                        string tmpval = XlsRec.StringValue(i);
                                        if (tmpval.Length > 254)
                                            tmpval = tmpval.Substring(0, 254);
                                        rec.SetValue(j, tmpval);
                                    }
                                    else
                                        rec.SetValue(j, XlsRec.StringValue(i));
                                    // Advances only for columns that have a DBF field, keeping j
                                    // aligned with the field list.
                                    j++;
                                }
                            }
                            wrt.AddRecord(rec);
                            i2++;
                            // i2 % 1000 < 1 is true at 1000, 2000 and so on, so progress is
                            // reported once per thousand written rows.
                            if (Options.Verbose && i2 % 1000 < 1 && WriteProgress is not null)
                            {
                                WriteProgress(i2);
                            }

                            XlsRec = inp.NextRecord(); iRecNumber++;
                        }
                        // Flushes and closes the writer inside its using block so the file is
                        // complete before the reader is released.
                        wrt.Flush();
                        wrt.Close();
                        wrt.Dispose();
                    }
                    inp.Close();
                    inp.Dispose();

                }
            }
            catch (XlsMaxFieldsException e)
            {
                // XLS field-limit and DBF field-length failures get their own codes, 114 and 115,
                // and every failure records the record number reached so the caller can point at
                // the row.
                Stats.ErrMsg = e.Message + "\r\nNear record number " + iRecNumber.ToString() + ".";
                Stats.ErrNo = 114;
                Stats.ErrRecNo = iRecNumber;
                return 114;
            }
            catch (DbfFieldLengthException e)
            {
                Stats.ErrMsg = e.Message + "\r\nNear record number " + iRecNumber.ToString() + ".";
                Stats.ErrNo = 115;
                Stats.ErrRecNo = iRecNumber;
                return 115;
            }
            catch (System.Exception err)
            {
                Stats.ErrMsg = err.Message + "\r\nNear record number " + iRecNumber.ToString() + ".";
                if (Options.Verbose)
                {
                    Stats.ErrMsg += "\r\n" + err.StackTrace;
                }

                Stats.ErrNo = 1;
                Stats.ErrRecNo = iRecNumber;
                return 1;
            }

            Stats.ErrRecNo = 0;
            return 0;
        }

        /// <summary>
        /// Simple entry method to convert a standard Excel file to a Fixed Length text file.
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int XlsToFixedText()
        {
            // Follows the same steps as XlsToDbf but writes fixed-width text and has no size,
            // field-count or length limits; fields keep the analysed width, type and precision,
            // and this method does no truncation of its own.
            int iRecNumber = 0;
            Stats.RecordsConverted = 0;
            try
            {
                XlsHeader hdr = new(Options.XlsOptions.ReadVersion);
                foreach (RecordColumnStats recordColumnStats in Stats.RecStats.InputColumnStats)
                {
                    hdr.AddField(new XlsField(recordColumnStats.ColumnName, recordColumnStats.FieldDataType,
                        recordColumnStats.Width));
                }

                using (XlsReader inp = new(Options.InputFile, hdr))
                {
                    inp.setWorksheet(Options.XlsOptions.SheetIndex);
                    if (inp is null)
                    {
                        Stats.ErrMsg = "Could not create XLS Reader";
                        Stats.ErrNo = 1;
                        return 1;
                    }
                    if (inp.ErrNo != 0)
                    {
                        Stats.ErrNo = inp.ErrNo;
                        Stats.ErrMsg = inp.ErrMsg;
                        return Stats.ErrNo;
                    }

                    // Opens the fixed-length text writer; a non-zero ErrNo from it is returned as
                    // this method's result.
                    using (FixedWriter wrt = new(Options.OutputFile, true))
                    {
                        if (wrt is null)
                        {
                            Stats.ErrMsg = "Could not create Fixed Writer";
                            Stats.ErrNo = 1;
                            return 1;
                        }
                        else if (wrt.ErrNo != 0)
                        {
                            Stats.ErrMsg = wrt.ErrMsg;
                            Stats.ErrNo = wrt.ErrNo;
                            return Stats.ErrNo;
                        }

                        int i = 0;
                        for (i = 0; i < Stats.RecStats.OutputColumnStats.Count; i++)
                        {
                            string fieldname = ApplyFieldNameMode(Stats.RecStats.OutputColumnStats[i].ColumnName, Options.FieldnameMode);
                            // A blank column kept in the output is widened to one character; like
                            // every other field it keeps the column's analysed data type and
                            // precision.
                            if (Stats.RecStats.OutputColumnStats[i].Width < 1 && !(Options.OmitBlankColumns))
                            {
                                Stats.RecStats.OutputColumnStats[i].Width = 1;
                                Stats.RecStats.RecordLengthFound += 1; // Blank columns don't normally get tallied in Record Length found and therefore won't output...
                                Stats.RecStats.NonemptyColumns += 1;
                                wrt.Header.AddField(fieldname,
                                        (Stats.RecStats.OutputColumnStats[i].FieldDataType != FieldType.Character) ? (Stats.RecStats.OutputColumnStats[i].FieldDataType) : FieldType.Character,
                                        Stats.RecStats.OutputColumnStats[i].Width, Stats.RecStats.OutputColumnStats[i].FieldPrecision);
                            }
                            else if (Stats.RecStats.OutputColumnStats[i].Width > 0)
                            {
                                wrt.Header.AddField(fieldname,
                                        (Stats.RecStats.OutputColumnStats[i].FieldDataType != FieldType.Character) ? (Stats.RecStats.OutputColumnStats[i].FieldDataType) : FieldType.Character,
                                        Stats.RecStats.OutputColumnStats[i].Width, Stats.RecStats.OutputColumnStats[i].FieldPrecision);
                            }
                        }
                        // AddEorIfNeeded may still adjust the header, so it runs before the
                        // structure is locked and before the layout file is written from it.
                        AddEorIfNeeded(wrt.Header);
                        wrt.Header.StructureLocked = true;
                        // Path.ChangeExtension swaps the extension, so an output file named
                        // out.txt gets its layout in out.fmt beside it.
                        wrt.Header.WriteFmtToFile(System.IO.Path.ChangeExtension(Options.OutputFile, ".fmt"));

                        // Same header handling as the DBF path: the first data row is counted as
                        // record 1 whether or not a header row is skipped.
                        XlsRecord? xlsrec = inp.NextRecord(); iRecNumber++;
                        if (Options.HasHeaderRow)
                        {
                            xlsrec = inp.NextRecord();
                        }
                        int i2 = 0;
                        int j = 0;
                        while (!(xlsrec is null))
                        {

                            FixedRecord rec = new(wrt.Header.Fields, wrt.Header.RecordLength);
                            j = 0;
                            for (i = 0; i < Stats.RecStats.OutputColumnStats.Count; i++)
                            {
                                if (Stats.RecStats.OutputColumnStats[i].Width > 0)
                                {
                                    // Numbered appended columns take iRecNumber as text; appended
                                    // columns with a default take the default cut to the column
                                    // width; every other column takes the cell value at stats
                                    // index i.
                                    if (Stats.RecStats.OutputColumnStats[i].Appended && (Stats.RecStats.OutputColumnStats[i].Numbered || (Stats.RecStats.OutputColumnStats[i].DefaultValue is not null && Stats.RecStats.OutputColumnStats[i].DefaultValue.Length > 0)))
                                    {
                                        string? newval;
                                        if (Stats.RecStats.OutputColumnStats[i].Numbered)
                                            newval = iRecNumber.ToString();
                                        else
                                        {
                                            newval = Stats.RecStats.OutputColumnStats[i].DefaultValue;
                                            if (newval.Length > Stats.RecStats.OutputColumnStats[i].Width)
                                                newval = newval.Substring(0, Stats.RecStats.OutputColumnStats[i].Width);
                                        }
                                        rec.SetValue(j, newval);
                                    }
                                    else
                                        rec.SetValue(j, xlsrec.Value(i));
                                    // j advances only for columns that received a field, matching
                                    // the order in which fields were added to the header.
                                    j++;
                                }
                            }
                            wrt.AddRecord(rec);
                            i2++;
                            if (Options.Verbose && i2 % 1000 < 1 && WriteProgress is not null)
                            {
                                WriteProgress(i2);
                            }

                            xlsrec = inp.NextRecord(); iRecNumber++;
                        }
                        wrt.Flush();
                        wrt.Close();
                        wrt.Dispose();
                    }
                    inp.Close();
                    inp.Dispose();
                }
            }
            catch (XlsMaxFieldsException e)
            {
                // A field-limit error from the reader returns 114 and anything else returns 1,
                // each with the record number reached.
                Stats.ErrMsg = e.Message + "\r\nNear record number " + iRecNumber.ToString() + ".";
                Stats.ErrNo = 114;
                Stats.ErrRecNo = iRecNumber;
                return 114;
            }
            catch (System.Exception err)
            {
                Stats.ErrMsg = err.Message + "\r\nNear record number " + iRecNumber.ToString() + ".";
                if (Options.Verbose)
                {
                    Stats.ErrMsg += "\r\n" + err.StackTrace;
                }

                Stats.ErrNo = 1;
                Stats.ErrRecNo = iRecNumber;
                return 1;
            }

            Stats.ErrRecNo = 0;
            return 0;
        }

        /// <summary>
        /// Method to read the Excel Worksheet structures and worksheet names.
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int DetermineXLSSheets()
        {
            // Opens the file only to read its worksheet list, flags and format version; no rows
            // are read here.
            XlsReader inp = new(Options.InputFile);
            if (inp is null)
            {
                Stats.ErrMsg = "Could not create XLS Reader";
                Stats.ErrNo = 1;
                return 1;
            }
            else if (inp.ErrNo != 0)
            {
                Stats.ErrNo = inp.ErrNo;
                Stats.ErrMsg = inp.ErrMsg;
                return Stats.ErrNo;
            }

            // Copies the workbook facts into Stats.XlsStats so later steps and the report can use
            // them without reopening the file.
            Stats.XlsStats.WorksheetInfo = inp.WorksheetInfo;
            Stats.XlsStats.HasCellErrors = inp.HasCellErrors;
            Stats.XlsStats.HasMacros = inp.HasMacros;
            Stats.XlsStats.HasMergedCells = inp.HasMergedCells;
            // A negative sheet index means none was chosen. Exactly one non-blank worksheet is
            // picked automatically; none or several return 112 with a message.
            if (Options.XlsOptions.SheetIndex < 0)
            {
                if (Stats.XlsStats.WorksheetInfo.ValidSheets.Count > 1)
                {
                    Stats.ErrMsg = "More than one non-blank worksheet, please specify the worksheet to process.";
                    Stats.ErrNo = 112;
                    return 112;
                }
                else if (Stats.XlsStats.WorksheetInfo.ValidSheets.Count == 1)
                {
                    Options.XlsOptions._sheetIndex = inp.WorksheetInfo.ValidSheets[0].Index;
                }
                else
                {
                    Stats.ErrMsg = "Unable to find one non-blank worksheet.";
                    Stats.ErrNo = 112;
                    return 112;
                }
            }
            // Kept so the DBF and fixed-text paths can build reader headers with the same format
            // version.
            Options.XlsOptions.ReadVersion = inp.Header.Version;
            inp.Close();
            inp.Dispose();
            return 0;
        }

        /// <summary>
        /// Method for Analyze mode for Excel files, which returns statistics about the file contents
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int AnalyzeXLS()
        {
            int iFunctionResult;
            int i = 0;
            int i2 = 0;
            XlsRecord? xlsrec;
            string xlsrecrow;
            int iBlankRowCount = 0;
            int iLastCol = 0;

            // Worksheet selection runs first, so the sheet index and format version are in place
            // before the cells are scanned; any failure code from it is returned unchanged.
            iFunctionResult = DetermineXLSSheets();
            if (iFunctionResult != 0) return iFunctionResult;
            // A second reader is opened for the scan and is closed in the finally block below.
            XlsReader inp = new(Options.InputFile);
            if (inp is null)
            {
                Stats.ErrMsg = "Could not create XLS Reader";
                Stats.ErrNo = 1;
                return 1;
            }
            else if (inp.ErrNo != 0)
            {
                Stats.ErrNo = inp.ErrNo;
                Stats.ErrMsg = inp.ErrMsg;
                return Stats.ErrNo;
            }

            XlsWorksheetInfo activeSheet;
            // Counts every entry in the worksheet list, not just the valid sheets.
            Stats.XlsStats.SheetCount = Stats.XlsStats.WorksheetInfo.Count;

            // An explicit index picks the matching worksheet entry; an index of -1 falls back to
            // the first entry of the list.
            if (Options.XlsOptions.SheetIndex != -1)
            {
                activeSheet = Stats.XlsStats.WorksheetInfo.Where(x => x.Index == Options.XlsOptions.SheetIndex).First();
            }
            else
            {
                activeSheet = Stats.XlsStats.WorksheetInfo.First();
            }

            try
            {

                // FirstMaxRow records, per column, the zero-based row where the widest value was
                // first seen; column i is stored at slot i + 1, leaving slot 0 unused.
                Stats.FirstMaxRow = new int[1024];
                Stats.RecStats = new RecordStats(activeSheet.UsedCols);
                inp.setWorksheet(activeSheet.Index);

                // Reads exactly UsedRows rows of the active sheet in order; i2 is the zero-based
                // row number.
                for (i2 = 0; i2 < activeSheet.UsedRows; i2++)
                {
                    xlsrec = inp.NextRecord();
                    xlsrecrow = "";
                    // On the first row, when there is no header row but a header structure was
                    // given, the structure's names, widths, types and precisions are copied onto
                    // the columns, adding columns when it has more fields than the sheet.
                    if (i2 == 0 && !(Options.HasHeaderRow) && !string.IsNullOrWhiteSpace(Options.HeaderStructure))
                    {
                        int i3 = 1;
                        foreach (IField oField in Options.HeaderFieldsCollection)
                        {

                            if (i3 > Stats.RecStats.OutputColumnStats.Count)
                            {
                                Stats.RecStats.AddColumn();
                            }

                            Stats.RecStats.OutputColumnStats[i3 - 1].ColumnName = oField.FieldName;
                            Stats.RecStats.OutputColumnStats[i3 - 1].InputWidth = oField.FieldLength;
                            Stats.RecStats.OutputColumnStats[i3 - 1].Width = oField.FieldLength;
                            Stats.RecStats.OutputColumnStats[i3 - 1].FieldDataType = oField.FieldType;
                            Stats.RecStats.OutputColumnStats[i3 - 1].FieldPrecision = oField.FieldPrecision;
                            i3++;

                            // i3 has already moved past the field just copied, so the check trips
                            // as soon as the 1024th field is applied, returning 101.
                            if (i3 > 1024)
                            {
                                Stats.ErrMsg = "Warning!  Too many fields! (missing eoln markers?)";
                                Stats.ErrNo = 101;
                                return 101;
                            }
                        }

                        i3 = 1;
                    }

                    for (i = 0; i < activeSheet.UsedCols; i++)
                    {
                        // Every cell is turned into text; its length is what the width, byte and
                        // squared-length figures measure.
                        string? tempdata = xlsrec.GetValue(i).ToString();
                        xlsrecrow += tempdata;
                        int iTempLength = tempdata.Length;
                        // Row 0 is left out of the data figures only when it is a header row;
                        // otherwise, as in the header-detection sample pass, it counts like any
                        // other row.
                        if (i2 != 0 || !Options.HasHeaderRow)
                        {
                            // The column width is the longest text seen, starting from any preset
                            // width; for example lengths 3, 7 and 5 leave a width of 7 with
                            // FirstMaxRow pointing at the row holding 7.
                            if (iTempLength > Stats.RecStats.OutputColumnStats[i].Width)
                            {
                                Stats.RecStats.OutputColumnStats[i].Width = iTempLength;
                                Stats.RecStats.OutputColumnStats[i].InputWidth = iTempLength;
                                Stats.FirstMaxRow[i + 1] = i2;
                            }
                            // RecordCount counts every scanned row, blank or not, while FillCount
                            // counts only non-empty cells.
                            Stats.RecStats.OutputColumnStats[i].RecordCount += 1;
                            if (iTempLength > 0)
                            {
                                Stats.RecStats.OutputColumnStats[i].FillCount += 1;
                            }

                            if (xlsrec.HasFormula(i))
                            {
                                Stats.RecStats.OutputColumnStats[i].FormulaCount += 1;
                            }

                            Stats.RecStats.OutputColumnStats[i].ByteCount += iTempLength;
                        }

                        if (i2 == 0)
                        {
                            // Row 1's length and text are kept in sample mode for header
                            // detection, and whenever the sheet has a header row.
                            if (Options.AnalysisOptions.SampleOnly || Options.HasHeaderRow)
                            {
                                Stats.RecStats.OutputColumnStats[i].Row1ByteCount += iTempLength;
                                Stats.RecStats.OutputColumnStats[i].Row1Value += tempdata;
                            }

                            // Outside sample mode, a non-blank header cell becomes the column
                            // name; a blank header cell leaves any earlier name in place.
                            if (Options.HasHeaderRow && !(Options.AnalysisOptions.SampleOnly) && !(string.IsNullOrWhiteSpace(tempdata)))
                            {
                                Stats.RecStats.OutputColumnStats[i].ColumnName = tempdata;
                            }
                        }

                        if (Options.AnalysisOptions.SampleOnly)
                        {
                            // Squared lengths are needed only by header detection's spread
                            // figures, so they are summed only in sample mode; unlike the data
                            // figures they include row 1, which the detector subtracts.
                            Stats.RecStats.OutputColumnStats[i].SquaredSum += iTempLength * iTempLength;
                        }
                    }
                    // The counter is cleared by every row with visible text, so after the loop it
                    // holds the number of trailing blank rows.
                    if (xlsrecrow.TrimEnd().Length > 0)
                    {
                        iBlankRowCount = 0;
                    }
                    else
                    {
                        iBlankRowCount += 1;
                    }
                }
                if (iBlankRowCount > 0)
                {
                    // Trailing blank rows were counted as records, so they are taken back from
                    // every column whose count matches the first column's. For example, 100
                    // scanned rows ending in 3 blank ones leave a RecordCount of 97.
                    int iColToCheck = Stats.RecStats.OutputColumnStats[0].RecordCount;
                    for (i = 0; i < activeSheet.UsedCols; i++)
                    {
                        if (Stats.RecStats.OutputColumnStats[i].RecordCount == iColToCheck)
                        {
                            Stats.RecStats.OutputColumnStats[i].RecordCount -= iBlankRowCount;
                        }
                    }
                }

                // Next: Remove extra columns on end which have no data
                // Unfortunately, unlike delimited text and fixed length text, _all_ the columns exist
                // and if they have width zero, then they're empty
                // We need to remove them because otherwise it will finish the columns as if they are ordinary columns
                // up to sheet.UsedCols, which would presumably be thousands of columns by thousands of empty fields,
                // when instead the empties should really be entire columns and entire fields removed.
                iLastCol = 0;
                // iLastCol ends as the 1-based position of the last column with any width, or with
                // a name when the sheet has a header row; columns past it are empty.
                for (i = 1; i <= activeSheet.UsedCols; i++)
                {
                    if (Stats.RecStats.OutputColumnStats[i - 1].Width > 0 || (!(Stats.RecStats.OutputColumnStats[i - 1].ColumnName is null) && Options.HasHeaderRow))
                        iLastCol = i;
                }
                // Removing from the end backwards keeps the positions of the columns still to be
                // removed valid.
                for (i = activeSheet.UsedCols; i > iLastCol; i--)
                {
                    if (i > iLastCol)
                    {
                        Stats.RecStats.RemoveColumn(Stats.RecStats.OutputColumnStats[i - 1]);
                    }
                }

                // The reader's own header fields then overwrite width, name, data type and
                // precision for the leading columns, so these come from the reader rather than
                // from the cell scan above.
                for (i = 0; i < inp.Header.Fields.ToArray().Count(); i++)
                {
                    Stats.RecStats.OutputColumnStats[i].Width = inp.Header.Fields[i].FieldLength;
                    Stats.RecStats.OutputColumnStats[i].ColumnName = inp.Header.Fields[i].FieldName;
                    Stats.RecStats.OutputColumnStats[i].FieldDataType = inp.Header.Fields[i].FieldType.toFieldType();
                    Stats.RecStats.OutputColumnStats[i].FieldPrecision = inp.Header.Fields[i].FieldPrecision;
                }

                // InputColumnStats is rebuilt as clones of the final columns. The clone is taken
                // after OrigColumnName is set but before the name is made valid, so input stats
                // keep the sheet's raw names while the output columns get cleaned ones.
                Stats.RecStats.InputColumnStats.Clear();
                foreach (RecordColumnStats recordColumnStats in Stats.RecStats.OutputColumnStats)
                {
                    recordColumnStats.OrigColumnName = recordColumnStats.ColumnName;
                    Stats.RecStats.InputColumnStats.Add(recordColumnStats.Clone());
                    if (!(recordColumnStats.ColumnName is null))
                    {
                        recordColumnStats.ColumnName = CreateValidFieldName(recordColumnStats.ColumnName, Options);
                    }
                }
                // Add appended columns
                if (Options.AppendFields.Length > 0)
                {
                    // Each comma-separated entry describes one extra output column as
                    // name:typewidth[.precision]:flags:default; entries with fewer than two parts
                    // are skipped silently.
                    foreach (string oEntry in Options.AppendFields.Split(",".ToCharArray(), 1024))
                    {
                        // At most four parts are split off, so any further colons stay in the
                        // default; for example "NOTE:C20::a:b" gives the default "a:b".
                        string[] oArr = oEntry.Split(":".ToCharArray(), 4);
                        if (oArr is not null && oArr.Length >= 2)
                        {
                            RecordColumnStats cs = new()
                            {
                                Appended = true
                            };
                            for (i = 0; i < oArr.Length; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        cs.ColumnName = oArr[i].Trim();
                                        break;
                                    case 1:
                                        {
                                            string? tmpenum = "";
                                            if (!(oArr[i] is null) && oArr[i].Trim().Length > 0)
                                            {
                                                oArr[i] = oArr[i].Trim();
                                                // Leading non-digit characters form the type letters
                                                // and the rest is the size. For example "N10.2"
                                                // gives type letters "N", width 10 and precision 2;
                                                // "12" alone has no letters and is read as type "C"
                                                // with width 12.
                                                while (oArr[i].Length > 0 && !char.IsDigit(oArr[i], 0))
                                                {
                                                    tmpenum += oArr[i].Substring(0, 1);
                                                    oArr[i] = oArr[i].Remove(0, 1);
                                                }
                                                if (tmpenum.Length < 1)
                                                    tmpenum = "C";
                                                cs.FieldDataType = tmpenum.ToFieldType();
                                                if (oArr[i].Length > 0)
                                                {
                                                    string[] oArr2 = oArr[i].Split(".".ToCharArray(), 2);
                                                    if (!(oArr2 is null))
                                                    {
                                                        if (oArr2.Length >= 1)
                                                        {
                                                            // Convert.ToInt32 throws on a size that is not a
                                                            // whole number, which ends the analysis through the
                                                            // catch below with code 1.
                                                            cs.Width = Convert.ToInt32(oArr2[0]);
                                                            if (oArr2.Length > 1)
                                                            {
                                                                cs.FieldPrecision = Convert.ToInt32(oArr2[1]);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    case 2:
                                        {
                                            // Any "N" in the third part, in either case, makes the
                                            // column numbered; an empty third part leaves it
                                            // unnumbered.
                                            if (oArr[i].ToUpper().IndexOf("N") >= 0)
                                            {
                                                cs.Numbered = true;
                                            }

                                            break;
                                        }
                                    case 3:
                                        // The default is taken as written, without trimming.
                                        cs.DefaultValue = oArr[i];
                                        break;
                                }
                            }
                            // An appended column needs a name and a positive width; otherwise it
                            // is dropped, a message is appended and ErrNo is set to -1 while the
                            // analysis still returns 0.
                            if (cs.ColumnName.Length > 0 && cs.Width > 0)
                            {
                                Stats.RecStats.AddColumn(cs, false);
                            }
                            else
                            {
                                Stats.ErrMsg += "Appended column does not meet minimum requirements";
                                Stats.ErrNo = (-1);
                            }
                        }
                    }
                }

                // Calculate record lengths & truncated fields
                Stats.CalculateStatistics(Options);
                // Default names are filled in after the statistics step; the report is skipped in
                // sample mode because header detection needs only the figures.
                DefaultFieldnames(Stats);
                if (!Options.AnalysisOptions.SampleOnly)
                {
                    Stats.GenerateReport(Options);
                }

                return 0;
            }
            catch (System.Exception err)
            {
                // Failures after the reader is open return 1; the finally block closes the reader
                // on both this path and the success path.
                Stats.ErrMsg = err.Message;
                if (Options.Verbose)
                {
                    Stats.ErrMsg += "\r\n" + err.StackTrace;
                }
                Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                inp.Close();
                inp.Dispose();
            }
        }

        /// <summary>
        /// Public method for Conversion from Excel XLS files to SQLite
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int XLS2SQLite(string sTableName)
        {
            // Creates the SQLite table from the analysed columns and then fills it. Nothing is
            // written when OutputFile is empty, and the method still returns 0.
            Stats.RecordsConverted = 0;
            // The reader's field list comes from InputColumnStats, the raw sheet columns.
            XlsFieldsCollection hdrn = new();
            {
                for (int i = 0; i < Stats.RecStats.InputColumnStats.Count; i++)
                {
                    hdrn.Add(new XlsField(Stats.RecStats.InputColumnStats[i].ColumnName, Stats.RecStats.InputColumnStats[i].FieldDataType, Stats.RecStats.InputColumnStats[i].Width));
                }
            }
            XlsReader inp = new(Options.InputFile, hdrn);
            if (inp is null)
            {
                Stats.ErrMsg = "Could not create XLS Reader";
                Stats.ErrNo = 1;
                return 1;
            }
            else if (inp.ErrNo != 0)
            {
                Stats.ErrNo = inp.ErrNo;
                Stats.ErrMsg = inp.ErrMsg;
                return Stats.ErrNo;
            }

            try
            {

                int iNumOutputCols = Stats.RecStats.OutputColumnStats.Count;
                if (Options.OutputFile.Length > 0)
                {
                    if (!Options.OmitBlankColumns)
                    {
                        // Unless blank columns are omitted, each zero-width column is widened to
                        // one so it gets a table column and a parameter in the insert.
                        for (int i3 = 1; i3 <= iNumOutputCols; i3++)
                        {
                            if (Stats.RecStats.OutputColumnStats[i3 - 1].Width < 1)
                            {
                                Stats.RecStats.OutputColumnStats[i3 - 1].Width = 1; Stats.RecStats.RecordLengthFound += 1; Stats.RecStats.NonemptyColumns += 1; // Blank columns don't normally get tallied in Record Length found and therefore won't output...
                            }
                        }
                    }
                    // This connection only builds the schema; it is closed at the end of the using
                    // block, before XlsToSQLiteWrite opens its own connection for the data.
                    using (SQLiteConnection sqlcon = OpenConnection(Options.OutputFile))
                    {
                        int i4 = 1;
                        {
                            using (SQLiteCommand sqlcmd = new(sqlcon))
                            {
                                // Asks SQLite for 32 KiB pages; SQLite applies a new page size
                                // only to a database with no content yet or on a later VACUUM.
                                sqlcmd.CommandText = "PRAGMA page_size = 32768";
                                sqlcmd.ExecuteNonQuery();
                                // An existing table of the same name is dropped, so a conversion
                                // replaces earlier data in that table.
                                sqlcmd.CommandText = "DROP TABLE IF EXISTS \"" + EscapeIdentifier(sTableName) + "\"";
                                sqlcmd.ExecuteNonQuery();
                                if (Options.SQLiteOptions.CreateSQLiteStructureTable)
                                {
                                    // The optional structure table is named after the data table
                                    // with ".s" added inside the quotes, so for a table people it
                                    // is "people.s"; it gets one row per output column that has
                                    // width.
                                    sqlcmd.CommandText = "DROP TABLE IF EXISTS \"" + EscapeIdentifier(sTableName) + ".s\"";
                                    sqlcmd.ExecuteNonQuery();
                                    sqlcmd.CommandText = "CREATE TABLE \"" + EscapeIdentifier(sTableName) + ".s\" (columnpos INTEGER, columnname TEXT, origname TEXT, columntype TEXT, xbasetype TEXT, length INTEGER, precision INTEGER, fillcnt INTEGER, recordcnt INTEGER)";
                                    sqlcmd.ExecuteNonQuery();
                                }
                                int i = 0;
                                // Column definitions are appended as the loop runs; the first goes
                                // straight after the opening parenthesis, later ones after a
                                // comma.
                                string strSQL = "CREATE TABLE \"" + EscapeIdentifier(sTableName) + "\" (";
                                using (SQLiteCommand sqlcmdi = new(sqlcon))
                                {
                                    // The structure-table insert is always prepared with nine
                                    // positional parameters, but it is executed only when the
                                    // structure table was created.
                                    string strSQLi = "INSERT INTO \"" + EscapeIdentifier(sTableName) + ".s\" (columnpos, columnname, origname, columntype, xbasetype, length, precision, fillcnt, recordcnt) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";
                                    sqlcmdi.CommandText = strSQLi;
                                    SQLiteParameter p1i = sqlcmdi.CreateParameter();
                                    SQLiteParameter p2i = sqlcmdi.CreateParameter();
                                    SQLiteParameter p3i = sqlcmdi.CreateParameter();
                                    SQLiteParameter p4i = sqlcmdi.CreateParameter();
                                    SQLiteParameter p5i = sqlcmdi.CreateParameter();
                                    SQLiteParameter p6i = sqlcmdi.CreateParameter();
                                    SQLiteParameter p7i = sqlcmdi.CreateParameter();
                                    SQLiteParameter p8i = sqlcmdi.CreateParameter();
                                    SQLiteParameter p9i = sqlcmdi.CreateParameter();
                                    sqlcmdi.Parameters.Add(p1i);
                                    sqlcmdi.Parameters.Add(p2i);
                                    sqlcmdi.Parameters.Add(p3i);
                                    sqlcmdi.Parameters.Add(p4i);
                                    sqlcmdi.Parameters.Add(p5i);
                                    sqlcmdi.Parameters.Add(p6i);
                                    sqlcmdi.Parameters.Add(p7i);
                                    sqlcmdi.Parameters.Add(p8i);
                                    sqlcmdi.Parameters.Add(p9i);
                                    i4 = 1;
                                    i = 1;
                                    while (i4 <= iNumOutputCols)
                                    {
                                        if (Stats.RecStats.OutputColumnStats[i4 - 1].Width > 0)
                                        {
                                            if (!strSQL.EndsWith("("))
                                                strSQL += ", ";
                                            // Integer maps to INTEGER, optionally as the primary
                                            // key; Logical is stored as INTEGER; Currency, Numeric
                                            // and Float as REAL; Character and every other type as
                                            // TEXT.
                                            switch (Stats.RecStats.OutputColumnStats[i4 - 1].FieldDataType)
                                            {
                                                case FieldType.Integer:
                                                    {
                                                        // An integer primary key column becomes INTEGER
                                                        // PRIMARY KEY, with AUTOINCREMENT when that option
                                                        // is set.
                                                        if (Stats.RecStats.OutputColumnStats[i4 - 1].IntegerPrimaryKey)
                                                        {
                                                            if (Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey)
                                                            {
                                                                strSQL += "\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName) + "\" INTEGER PRIMARY KEY AUTOINCREMENT";
                                                            }
                                                            else
                                                            {
                                                                strSQL += "\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName) + "\" INTEGER PRIMARY KEY";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            strSQL += "\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName) + "\" INTEGER";
                                                        }
                                                        break;
                                                    }
                                                case FieldType.Logical:
                                                    strSQL += "\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName) + "\" INTEGER";
                                                    break;
                                                case FieldType.Currency:
                                                case FieldType.Numeric:
                                                case FieldType.Float:
                                                    strSQL += "\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName) + "\" REAL";
                                                    break;
                                                case FieldType.Character:
                                                    {
                                                        strSQL += "\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName) + "\" TEXT";
                                                        break;
                                                    }
                                                default:
                                                    {
                                                        strSQL += "\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName) + "\" TEXT";
                                                        break;
                                                    }
                                            }
                                            // Position is the 1-based column number among all
                                            // output columns, zero-width ones included; both name
                                            // columns receive the output column name.
                                            p1i.Value = i4.ToString();
                                            p2i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName;
                                            p3i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName;
                                            if (Stats.RecStats.OutputColumnStats[i4 - 1].InputPosition >= 0)
                                            {
                                                p4i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].FieldDataType.SqlTypeName();
                                                p5i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].FieldDataType.ToChar().ToString();
                                                p7i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].FieldPrecision;
                                            }
                                            else
                                            {
                                                p4i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].FieldDataType.SqlTypeName();
                                                p5i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].FieldDataType.ToChar().ToString();
                                                p7i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].FieldPrecision;
                                            }

                                            p6i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].Width.ToString();
                                            p8i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].FillCount.ToString();
                                            p9i.Value = Stats.RecStats.OutputColumnStats[i4 - 1].RecordCount.ToString();
                                            if (Options.SQLiteOptions.CreateSQLiteStructureTable)
                                            {
                                                sqlcmdi.ExecuteNonQuery();
                                            }
                                        }
                                        // The post-increment inside this statement is the loop's
                                        // only advance of i4, so it runs for zero-width columns
                                        // too.
                                        i += Stats.RecStats.OutputColumnStats[i4++ - 1].Width;
                                    }
                                }
                                // Closes the column list and creates the table. If no column has
                                // width the list is empty, SQLite rejects the statement, and the
                                // catch below returns 1.
                                sqlcmd.CommandText = strSQL + ")";
                                sqlcmd.ExecuteNonQuery();
                            }
                        }
                    }
                    // Database created; add values
                    XlsToSQLiteWrite(ref inp, sTableName, iNumOutputCols);
                }

                return 0;
            }
            catch (System.Exception err)
            {
                Stats.ErrMsg = err.Message;
                if (Options.Verbose)
                {
                    Stats.ErrMsg += "\r\n" + err.StackTrace;
                }

                Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                inp.Close();
                inp.Dispose();
            }
        }

        /// <summary>
        /// Public method to append an excel file to an SQLite file
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int XlsAppendToSQlite(string sTableName)
        {
            // Appends the worksheet to an existing table instead of recreating it: the structure
            // must match, and numbered columns continue from the highest value already stored.
            Stats.RecordsConverted = 0;
            // This header is built with the write format version, unlike the DBF and fixed-text
            // paths, which use the version read from the file.
            XlsHeader hdrn = new(Options.XlsOptions.WriteVersion);
            {
                foreach (RecordColumnStats recordColumnStats in Stats.RecStats.InputColumnStats)
                {
                    hdrn.AddField(new XlsField(recordColumnStats.ColumnName, recordColumnStats.FieldDataType, recordColumnStats.Width));
                }
            }
            XlsReader inp = new(Options.InputFile, hdrn);
            if (inp is null)
            {
                Stats.ErrMsg = "Could not create XLS Reader";
                Stats.ErrNo = 1;
                return 1;
            }
            else if (inp.ErrNo != 0)
            {
                Stats.ErrNo = inp.ErrNo;
                Stats.ErrMsg = inp.ErrMsg;
                return Stats.ErrNo;
            }

            try
            {
                int iNumOutputCols = Stats.RecStats.OutputColumnStats.Count;
                if (Options.OutputFile.Length > 0)
                {
                    if (!Options.OmitBlankColumns)
                    {
                        for (int i3 = 1; i3 <= iNumOutputCols; i3++)
                        {
                            if (Stats.RecStats.OutputColumnStats[i3 - 1].Width < 1)
                            {
                                Stats.RecStats.OutputColumnStats[i3 - 1].Width = 1; Stats.RecStats.RecordLengthFound += 1; Stats.RecStats.NonemptyColumns += 1; // Blank columns don't normally get tallied in Record Length found and therefore won't output...
                            }
                        }
                    }

                    int i4 = 1;
                    // Check and retrieve last numbered val
                    // Also validate output structure
                    using (SQLiteConnection sqlcon = OpenConnection(Options.OutputFile))
                    {
                        int iLastNumberedVal = 1;
                        // A structure mismatch throws, and the catch below turns it into code 1
                        // with this message in Stats.ErrMsg.
                        if (!(ValidateSQLiteAppendStructure(Options, Stats, sTableName, iNumOutputCols)))
                        {
                            throw new System.Exception("Input file structure does not match existing database structure.");
                        }
                        // Get last numbered val
                        for (i4 = 1; i4 <= iNumOutputCols; i4++)
                        {
                            if (Stats.RecStats.OutputColumnStats[i4 - 1].Width > 0)
                            {
                                // Only an auto-increment integer primary key, or a numbered column
                                // that is not the primary key, needs the current maximum.
                                if ((Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey && Stats.RecStats.OutputColumnStats[i4 - 1].IntegerPrimaryKey) || (!Stats.RecStats.OutputColumnStats[i4 - 1].IntegerPrimaryKey && Stats.RecStats.OutputColumnStats[i4 - 1].Numbered))
                                {
                                    // ifnull turns the maximum of an empty table into 0. For
                                    // example a stored maximum of 250 makes the new rows 251, 252
                                    // and so on, because XlsToSQLiteWrite adds LastNumberedVal to
                                    // its running row number.
                                    using (SQLiteCommand sqlcmd = new("SELECT ifnull(max(\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[i4 - 1].ColumnName) + "\"), 0) FROM \"" + EscapeIdentifier(sTableName) + "\"", sqlcon))
                                    {
                                        int iTmpNumId = Convert.ToInt32(sqlcmd.ExecuteScalar());
                                        // iLastNumberedVal stays at 1, so only a stored maximum of
                                        // at least 1 is copied; for an empty table LastNumberedVal
                                        // keeps its earlier value.
                                        if (iTmpNumId >= iLastNumberedVal)
                                        {
                                            Stats.RecStats.OutputColumnStats[i4 - 1].LastNumberedVal = iTmpNumId;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The connection above is already closed when the write opens its own.
                    XlsToSQLiteWrite(ref inp, sTableName, iNumOutputCols);
                }
                return 0;
            }
            catch (System.Exception err)
            {
                Stats.ErrMsg = err.Message;
                if (Options.Verbose)
                {
                    Stats.ErrMsg += "\r\n" + err.StackTrace;
                }

                Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                inp.Close();
                inp.Dispose();
            }
        }

        /// <summary>
        /// Doubles the double quotes of a name so it can be used as a quoted SQL identifier.
        /// </summary>
        private static string EscapeIdentifier(string? name)
        {
            // For example a name a"b becomes a""b, which inside double quotes reads back as a"b; a
            // null name gives an empty string.
            return (name ?? "").Replace("\"", "\"\"");
        }

        /// <summary>
        /// Method to read the file records and apply them to an SQLite file
        /// @return 0=Continue, 1=Problem
        /// </summary>
        int XlsToSQLiteWrite(ref XlsReader oXls, string sTableName, int iNumOutputCols)
        {
            // Inserts every non-empty sheet row into sTableName through one prepared statement.
            // Only columns with width above zero appear in the column list, the placeholders and
            // the parameter array, in the same order. Values are read by each column's input data
            // type and converted to its output type; appended columns get numbers or defaults.
            // Exceptions are not caught here and reach the caller's catch.
            int iVCount = 0;
            int iInputPosition = 0;
            int ip = 0;
            using (SQLiteConnection sqlcon = OpenConnection(Options.OutputFile))
            {
                // All inserts share one transaction, committed only after the last row; if an
                // exception leaves the block first, disposing the uncommitted transaction rolls
                // the inserts back.
                using (SQLiteTransaction sqltrans = sqlcon.BeginTransaction())
                {
                    using (SQLiteCommand sqlcmd = new(sqlcon))
                    {
                        string strSQL = "INSERT INTO \"" + EscapeIdentifier(sTableName) + "\" (";
                        string strSQL2 = "";
                        iVCount = 1;
                        int iCount = 0;

                        while (iVCount <= iNumOutputCols)
                        {
                            if (Stats.RecStats.OutputColumnStats[iVCount - 1].Width > 0)
                            {
                                if (!strSQL.EndsWith("("))
                                {
                                    strSQL += ", ";
                                    strSQL2 += ", ";
                                }

                                strSQL += "\"" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[iVCount - 1].ColumnName) + "\"";
                                // A Character column whose output width is below its input width
                                // is cut by SQLite itself; for example width 10 with input width
                                // 25 gives the placeholder substr(?, 1, 10).
                                if (Stats.RecStats.OutputColumnStats[iVCount - 1].Width < Stats.RecStats.OutputColumnStats[iVCount - 1].InputWidth && Stats.RecStats.OutputColumnStats[iVCount - 1].FieldDataType == FieldType.Character)
                                {
                                    strSQL2 += "substr(?, 1, " + Stats.RecStats.OutputColumnStats[iVCount - 1].Width.ToString() + ")";
                                }
                                else
                                {
                                    strSQL2 += "?";
                                }
                            }

                            iVCount++;
                        }
                        strSQL += ") VALUES (" + strSQL2 + ")";

                        sqlcmd.CommandText = strSQL;
                        iCount = 0;
                        iVCount = 1;

                        // Counts the columns with width above zero; this is the number of
                        // placeholders and therefore of parameters.
                        while (iVCount <= iNumOutputCols)
                        {

                            if (Stats.RecStats.OutputColumnStats[iVCount - 1].Width > 0)
                            {
                                iCount += 1;
                            }

                            iVCount++;
                        }

                        SQLiteParameter[] oParams = new SQLiteParameter[iCount];
                        iVCount = 0;
                        while (iVCount < iCount)
                        {
                            oParams[iVCount] = new SQLiteParameter();
                            iVCount++;
                        }

                        sqlcmd.Parameters.AddRange(oParams);

                        iVCount = 1;
                        int iSkippedRows = 0;
                        int iAutoNumber1 = 0;

                        // The sheet index from Options selects both the sheet to read and, below,
                        // the worksheet entry whose UsedRows bounds the loop.
                        oXls.setWorksheet(Options.XlsOptions.SheetIndex);
                        // The epoch is 1 January 1900, or 1 January 1904 for workbooks using the
                        // 1904 date system, and is handed to ToSQLiteFieldType with every value.
                        long dateepoch = new System.DateTime(1900, 1, 1).Ticks;
                        if (oXls.Header.Date1904)
                            dateepoch = new System.DateTime(1904, 1, 1).Ticks;

                        for (int i2 = 0; i2 < oXls.WorksheetInfo[Options.XlsOptions.SheetIndex].UsedRows; i2++)
                        {
                            bool isempty = true;
                            // iAutoNumber1 rises for every row read, including rows later skipped
                            // as empty, so numbers can jump; data, blank, data gives 1 and 3.
                            iAutoNumber1 += 1;
                            XlsRecord? xlsrec = oXls.NextRecord();
                            // With a header row the first pass reads two records and advances i2,
                            // so exactly UsedRows records are read in all; for UsedRows 5 the
                            // header is record 1 and records 2 to 5 are inserted. iAutoNumber1
                            // drops back to 0 so the numbered branch below bumps it to 1.
                            if (i2 == 0 && Options.HasHeaderRow)
                            {
                                xlsrec = oXls.NextRecord();
                                i2++;
                                iAutoNumber1 -= 1;
                            }

                            ip = 0;

                            for (int i = 0; i < iNumOutputCols; i++)
                            {
                                // Columns with a negative InputPosition take no cell; of those,
                                // only appended ones receive a value.
                                iInputPosition = Stats.RecStats.OutputColumnStats[i].InputPosition;
                                object? thisvalue = null;
                                if (Stats.RecStats.OutputColumnStats[i].Width > 0)
                                {
                                    if (iInputPosition >= 0)
                                    {
                                        try
                                        {
                                            // The accessor is chosen by the input column's data
                                            // type; any exception while reading turns the value
                                            // into null instead of failing the row.
                                            switch (Stats.RecStats.InputColumnStats[iInputPosition].FieldDataType)
                                            {
                                                case FieldType.Integer:
                                                    thisvalue = xlsrec.IntegerValue(iInputPosition);
                                                    break;
                                                case FieldType.Logical:
                                                    thisvalue = xlsrec.BooleanValue(iInputPosition);
                                                    break;
                                                case FieldType.Currency:
                                                case FieldType.Numeric:
                                                case FieldType.Float:
                                                    thisvalue = xlsrec.NumberValue(iInputPosition);
                                                    break;
                                                case FieldType.Date:
                                                case FieldType.DateTime:
                                                    thisvalue = xlsrec.DateValue(iInputPosition);
                                                    break;
                                                case FieldType.Character:
                                                {
                                                    thisvalue = xlsrec.Value(iInputPosition);
                                                    break;
                                                }
                                                default:
                                                {
                                                    thisvalue = xlsrec.Value(iInputPosition);
                                                    break;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            thisvalue = null;
                                        }
                                        // Converts to the output column's type, which can differ
                                        // from the input type read above.
                                        thisvalue = ToSQLiteFieldType(thisvalue, Stats.RecStats.OutputColumnStats[i].FieldDataType, dateepoch);
                                        // A row counts as non-empty once any sheet column has
                                        // non-empty text; appended values never make a row
                                        // non-empty.
                                        if (isempty && !(thisvalue is null) && thisvalue.ToString().Length > 0)
                                        {
                                            isempty = false;
                                        }
                                    }
                                    else if (Stats.RecStats.OutputColumnStats[i].Appended)
                                    {
                                        if ((Stats.RecStats.OutputColumnStats[i].Numbered || (Stats.RecStats.OutputColumnStats[i].DefaultValue is not null && Stats.RecStats.OutputColumnStats[i].DefaultValue.Length > 0)))
                                        {
                                            if (Stats.RecStats.OutputColumnStats[i].Numbered)
                                            {
                                                // Guards the header case, where the counter was set
                                                // back to 0, so numbering still starts at 1.
                                                if (iAutoNumber1 == 0)
                                                    iAutoNumber1++;
                                                switch (Stats.RecStats.OutputColumnStats[i].FieldDataType)
                                                {
                                                    case FieldType.Integer:
                                                        // The number is the row counter plus
                                                        // LastNumberedVal, which the append path sets from
                                                        // the table; it is an int for Integer columns, a
                                                        // double for numeric types and text otherwise.
                                                        thisvalue = iAutoNumber1 + Stats.RecStats.OutputColumnStats[i].LastNumberedVal;
                                                        break;
                                                    case FieldType.Currency:
                                                    case FieldType.Numeric:
                                                    case FieldType.Float:
                                                        thisvalue = (double)(iAutoNumber1 + Stats.RecStats.OutputColumnStats[i].LastNumberedVal);
                                                        break;
                                                    default:
                                                        thisvalue = (iAutoNumber1 + Stats.RecStats.OutputColumnStats[i].LastNumberedVal).ToString();
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                thisvalue = Stats.RecStats.OutputColumnStats[i].DefaultValue;
                                                if (Stats.RecStats.OutputColumnStats[i].DefaultValue.Length > Stats.RecStats.OutputColumnStats[i].Width)
                                                    thisvalue = Stats.RecStats.OutputColumnStats[i].DefaultValue.Substring(0, Stats.RecStats.OutputColumnStats[i].Width);
                                            }
                                        }
                                    }
                                    // ip advances only for columns with width above zero. That
                                    // matches the placeholders built above, so oParams[ip] lines
                                    // up with the column list. An appended column with neither a
                                    // number nor a default binds null.
                                    oParams[ip].Value = thisvalue;
                                    ip++;
                                }
                            }

                            // Rows with only empty sheet cells are not inserted and not counted in
                            // RecordsConverted.
                            if (!isempty)
                            {
                                if (Options.LastLineOptions.ParseCSZFields)
                                {
                                    // The city-state-zip and zip steps receive the parameter array
                                    // and can rewrite bound values before the insert runs.
                                    ParseCSZField(Options, ref oParams);
                                }

                                if (Options.LastLineOptions.ParseZipFields)
                                {
                                    ParseZipField(Options, ref oParams);
                                }

                                sqlcmd.ExecuteNonQuery();

                                Stats.RecordsConverted++;
                                iVCount = 1;
                                while (iVCount <= iCount)
                                {
                                    // Every bound value is set back to an empty string after the
                                    // insert; the next row assigns every slot again through ip.
                                    oParams[iVCount - 1].Value = "";
                                    iVCount++;
                                }
                            }
                            else
                            {
                                iSkippedRows += 1;
                            }
                        }
                    }


                    sqltrans.Commit();
                }
            }
            return 0;
        }

        /// <summary>
        /// Implementing Interface for simple method of determining whether the basic file structure (file type) is valid
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int ValidateBasicStructure()
        {
            int iResult;
            // Only checks that the input path exists; a missing file returns 100, and the content
            // is not opened.
            if (File.Exists(Options.InputFile))
            {
                iResult = 0;
            }
            else
            {
                iResult = 100;
            }

            return iResult;
        }

        /// <summary>
        /// Implementing Interface for simple method of determining parameters from the input file
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int DetermineParameters()
        {
            // Worksheet selection must succeed before header detection, which scans the chosen
            // sheet.
            int iResult = DetermineXLSSheets();
            if (iResult == 0)
            {
                iResult = DetermineXLSHeader(Options.InputFile, Options.KnownFields);
            }

            return iResult;
        }

        /// <summary>
        /// Implementing Interface for simple method of generating input statistics from the input file
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int AnalyzeContents()
        {
            // Full scan with the current options; when DetermineParameters ran first, HasHeaderRow
            // holds its guess.
            return AnalyzeXLS();
        }

        /// <summary>
        /// Implementing Interface for simple method of converting from the input file structure to the output file
        /// @return 0=Continue, 1=Problem
        /// </summary>
        public int ConvertFile()
        {
            int iResult;
            // DBF and fixed text use their own writers and SQLite recreates the table named in the
            // options; any other output type throws NotSupportedException.
            switch (Options.OutputFileType)
            {
                case FileType.FileTypeCodes.DBF:
                    iResult = XlsToDbf();
                    break;
                case FileType.FileTypeCodes.Fixed:
                    iResult = XlsToFixedText();
                    break;
                case FileType.FileTypeCodes.SQLite:
                    iResult = XLS2SQLite(Options.SQLiteOptions.TableName);
                    break;
                default:
                    throw new NotSupportedException();
            }
            return iResult;
        }

        public int AppendData()
        {
            // Appending is supported only for SQLite output; every other type throws
            // NotSupportedException.
            if (Options.OutputFileType == FileType.FileTypeCodes.SQLite)
            {
                return XlsAppendToSQlite(Options.SQLiteOptions.TableName);
            }
            else
            {
                throw new NotSupportedException();
            }
        }
    }
}
