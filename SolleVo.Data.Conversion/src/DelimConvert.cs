/*
 * Detects the delimiters and header row of a delimited text file, measures its columns, and
 * converts it to a DBF table, a fixed-length text file with a .fmt layout, or a SQLite table.
 * DetermineParameters runs the static DetermineDelim on the first 131072 bytes and then
 * DetermineDelimHeader, which runs AnalyzeDelim in sample mode and scores row 1 to set
 * HasHeaderRow. A full AnalyzeDelim pass then fills Stats.RecStats with per-column widths, counts
 * and names. Every converter reads those results, so analysis must run before conversion. The
 * byte-level paths read through GetNextChar and ReBuf, which share the instance's buffer and
 * quote-state fields, while the reader-based paths use DelimReader with a header built from the
 * column statistics. Results come back as integer codes, and the code and message are also left in
 * Stats.
 */
namespace SolleVo.Data.Conversion
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;

    using SolleVo.Data;
    using SolleVo.Data.Delim;
    using SolleVo.Data.Dbf;
    using SolleVo.Data.Fixed;
    using SolleVo.Math;

    /// <summary>
    /// COM clients receive this class's events through the IFileConvertEvents source interface
    /// named here. The converter's options and statistics come from the ConvertBase constructor,
    /// and all methods below read and change those two shared objects.
    /// </summary>
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(IFileConvertEvents))]
    public class DelimConvert : ConvertBase, IFileConverter, IGarrorelFileConvert
    {
        /// <summary>
        /// Bytes still unread in inputBuf. GetNextChar takes one byte per call and lowers it, and
        /// ReBuf refills only when it has reached 0 or below. Both methods treat a value of 0 or
        /// less after a refill attempt as end of input.
        /// </summary>
        private int iBufRemain;

        /// <summary>
        /// Position in inputBuf of the next byte to return. ReBuf moves it past a byte order mark,
        /// and GetNextChar moves it past the second byte of a two-byte record delimiter. In sample
        /// mode, a value above 0 when the buffer runs out tells ReBuf that the single sample block
        /// has already been read.
        /// </summary>
        private int iBufIndex;
        /// <summary>
        /// True while GetNextChar is inside a quoted field, where the field delimiter counts as
        /// data. Only a quote at the start of a field sets it. A closing quote, a record delimiter
        /// or end of input clears it. The value carries from call to call, and from one pass to the
        /// next on the same instance.
        /// </summary>
        private bool mbInQuote;
        /// <summary>
        /// True at the start of a field, the only place a quote can open quoting. It starts true so
        /// that the very first byte of the input can open a quoted field.
        /// </summary>
        private bool mbFirstChar = true;

        /// <summary>
        /// Read buffer for the byte-level scanner. Full mode fills 32768 bytes at a time. Sample
        /// mode replaces it with a 131072-byte array for its single read. ReBuf swaps in zeroed
        /// arrays at end of input, so no other code should keep a reference to an earlier array.
        /// </summary>
        private byte[] inputBuf = new byte[32768];

        ///---------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        ///
        /// <param name="options">Options object</param>
        /// <param name="stats">OutputStats object</param>
        ///---------------------------------------------------------------------
        public DelimConvert(ConvertOptions options, OutputStats stats)
          : base(options, stats)
        {
        }

        /// <summary>
        /// Raised by AnalyzeDelim in verbose mode once per 1000 records, with the running record
        /// count. The null-conditional invoke means the event works with no handler attached.
        /// </summary>
        public event ProgressHandler AnalyzeProgress;
        /// <summary>
        /// Raised by the converters in verbose mode once per 1000 records, with the count written
        /// so far. The byte-level paths pass ixStart, Delim2Dbf passes iMsgCnt and the reader-based
        /// paths pass their own counters.
        /// </summary>
        public event ProgressHandler WriteProgress;

        ///---------------------------------------------------------------------
        /// <summary>
        /// Determines Delimiters
        /// </summary>
        ///
        /// <param name="options">Conversion Options object</param>
        /// <param name="stats">OutputStats object</param>
        /// <param name="inputFile">Input file path (or options.InputFile)</param>
        ///
        /// <returns>Compatibility form of error code; 0 = success</returns>
        ///---------------------------------------------------------------------
        public static int DetermineDelim(ConvertOptions options, OutputStats stats, string inputFile = "")
        {
            // Receives the number of bytes actually read. It is the byte total in the per-record
            // and per-delimiter ratio tests after the scan, so a short file is judged on its true
            // length rather than on 131072.
            int iLn = 0;
            // Size of the one sample read. It matches the block ReBuf reads in sample mode, so
            // detection and the header sample look at the same opening bytes.
            int iReadBytes = 131072;
            byte[] bytBuffer = new byte[iReadBytes];
            // Longest run of consecutive asterisks seen. It separates lines of stars used as
            // separators from an asterisk used as a field delimiter.
            int iMaxRecSep = 0;

            // An empty or whitespace-only argument falls back to options.InputFile. That lets
            // DetermineParameters call this method without a path.
            if (string.IsNullOrWhiteSpace(inputFile))
            {
                inputFile = options.InputFile;
            }

            // Declared outside the try so that the finally block can see it and close it on every
            // path.
            FileStream fsInput = null;
            int cBufLen;

            // One counter per record-ending kind: CR LF pairs, lone CR, lone LF, record separator
            // 0x1E and form feed 0x0C. After the scan these become the rows of aiEoln.
            int iCrLf = 0;
            int iCrOnly = 0;
            int iLfOnly = 0;
            int iRsOnly = 0;
            int iFfOnly = 0;

            // One counter per field-delimiter candidate. iOtherSep counts the group separator
            // 0x1D. The asterisk has two extra counters because its runs are judged separately.
            int iComma = 0;
            int iTab = 0;
            int iVertBar = 0;
            int iSemiColon = 0;
            int iAsterisk = 0;
            int iAsteriskRuns = 0;
            int iAsteriskRunLen = 0;
            int iOtherSep = 0;
            // Counts control bytes that are not candidates of any kind. Any count above 0 ends
            // detection with 108, but only after the checks for no line ending or no delimiter.
            int iNotAnAsciiChar = 0;

            try
            {
                try
                {
                    // A missing file, a bad path or a sharing conflict each makes this throw. That
                    // gives code 100 with the exception message, and nothing else in stats
                    // changes.
                    fsInput = new FileStream(inputFile, FileMode.Open, FileAccess.Read);
                }
                catch (Exception ex)
                {
                    stats.ErrMsg = ex.Message;
                    stats.ErrNo = 100;

                    return 100;
                }

                // Only one Read is made, so detection never looks past the first 131072 bytes. iLn
                // keeps the byte count for the ratio checks below.
                cBufLen = fsInput.Read(bytBuffer, 0, iReadBytes);
                iLn = cBufLen;
                // The stream is closed straight after the single read. The finally block closes it
                // again, and closing a FileStream twice has no further effect.
                fsInput.Close();

                // A UTF-16 file has a zero in most second bytes and cannot be classified byte by
                // byte, so it is rejected here. On an empty file the new buffer is all zeros, so
                // these checks do not match.
                if ((bytBuffer[0] == 255 && bytBuffer[1] == 254) || (bytBuffer[0] == 254 && bytBuffer[1] == 255))
                {
                    // Code 116 reports a UTF-16 file. Here and at every other error exit in this
                    // method, stats.ErrNo holds the same number that is returned.
                    stats.ErrMsg = "Unicode Byte Order Mark (BOM) encountered.";
                    stats.ErrNo = 116;
                    return 116;
                }

                // A UTF-8 mark is accepted and only recorded. Its three bytes 0xEF, 0xBB and 0xBF
                // fall to the default case below, so they count toward no kind. A file shorter
                // than three bytes reads zeros here from the new buffer, so this test does not
                // match.
                if (bytBuffer[0] == 239 && bytBuffer[1] == 187 && bytBuffer[2] == 191)
                {
                    // From here on DelimStats.Encoding is UTF-8. AnalyzeDelim uses it to decode
                    // header names, and ReBuf also sets it when it sees the mark.
                    stats.DelimStats.Encoding = System.Text.Encoding.UTF8;
                }

                // Index into the buffer. cBufLen counts down the bytes left, so the loop stops
                // after exactly the bytes that were read even when fewer than 131072 arrived.
                int ix = 0;

                // Common printable bytes and digits fall through without counting. Only candidate
                // delimiters and control bytes are tallied.
                while (cBufLen > 0)
                {
                    // Each byte is classified once, except an LF that directly follows a CR, which
                    // the CR case consumes.
                    switch (bytBuffer[ix])
                    {
                        case 0x1a: break;
                        case 0x1b: break;
                        case 0x1c: break;
                        case 0x1f: break;
                        case 0x20: break;
                        case 0x21: break;
                        case 0x22: break;
                        case 0x23: break;
                        case 0x24: break;
                        case 0x25: break;
                        case 0x26: break;
                        case 0x27: break;
                        case 0x28: break;
                        case 0x29: break;
                        case 0x2B: break;
                        case 0x2D: break;
                        case 0x2E: break;
                        case 0x2F: break;
                        case 0x30: break;
                        case 0x31: break;
                        case 0x32: break;
                        case 0x33: break;
                        case 0x34: break;
                        case 0x35: break;
                        case 0x36: break;
                        case 0x37: break;
                        case 0x38: break;
                        case 0x39: break;
                        case 0x3A: break;
                        // A CR followed by LF counts once as CRLF. The LF is consumed here so it
                        // is not also counted as a lone LF.
                        case 0x0d:
                            // cBufLen > 1 ensures that ix + 1 is a byte that was actually read. A
                            // CR in the last byte of the sample is therefore counted as a lone CR.
                            if (cBufLen > 1)
                            {
                                if (bytBuffer[ix + 1] == 0x0a)
                                {
                                    // For example, the bytes 0D 0A 0D 0A give iCrLf = 2 and leave
                                    // iLfOnly at 0, because each LF is stepped over together with
                                    // its CR.
                                    iCrLf++;
                                    ix++;
                                    cBufLen--;
                                }
                                else
                                {
                                    iCrOnly++;
                                }
                            }
                            else
                            {
                                iCrOnly++;
                            }

                            break;
                        // Only an LF that does not follow a CR reaches this case. A file of
                        // LF-only lines therefore adds nothing to iCrLf.
                        case 0x0a: iLfOnly++; break;
                        case 0x1e: iRsOnly++; break;
                        case 0x0c: iFfOnly++; break;
                        case 0x2c: iComma++; break;
                        case 0x09: iTab++; break;
                        case 0x7c: iVertBar++; break;
                        case 0x3b: iSemiColon++; break;
                        // Counts asterisks. iAsteriskRuns counts runs of asterisks, and
                        // iMaxRecSep keeps the longest run. Long runs look like separator lines
                        // made of stars rather than a field delimiter.
                        case 0x2a:
                            iAsterisk++;
                            // ix != 0 keeps the look-back inside the buffer when the first byte is
                            // an asterisk. For example, "**,***" gives iAsterisk 5, iAsteriskRuns
                            // 2 and iMaxRecSep 3.
                            if (ix != 0 && bytBuffer[(ix - 1)] == 0x2a)
                            {
                                iAsteriskRunLen++;
                            }
                            else
                            {
                                iAsteriskRunLen = 1;
                                iAsteriskRuns++;
                            }

                            if (iMaxRecSep < iAsteriskRunLen)
                            {
                                iMaxRecSep = iAsteriskRunLen;
                            }

                            break;

                        // The group separator 0x1D is a field-delimiter candidate alongside the
                        // printable ones.
                        case 0x1d: iOtherSep++; break;
                        // Control bytes that are never delimiters suggest a binary file. A single
                        // one makes detection fail with 108.
                        case 0x00:
                        case 0x01:
                        case 0x02:
                        case 0x03:
                        case 0x04:
                        case 0x05:
                        case 0x06:
                        case 0x07:
                        case 0x08:
                        case 0x0b:
                        case 0x0e:
                        case 0x0f:
                        case 0x10:
                        case 0x11:
                        case 0x12:
                        case 0x13:
                        case 0x14:
                        case 0x15:
                        case 0x16:
                        case 0x17:
                        case 0x18:
                        case 0x19:
                            iNotAnAsciiChar++;
                            break;
                        // Letters, the remaining punctuation, DEL and bytes 0x80 and above land
                        // here and are not counted, so they affect only the byte total iLn.
                        default: break;
                    }

                    // Index and remaining count move together. The extra step in the CR LF branch
                    // keeps them in step when the LF is consumed.
                    ix++;
                    cBufLen--;
                }
            }
            catch (Exception ex)
            {
                // Any failure after the open, such as a read error, gives code 1. Verbose adds the
                // stack trace to the message.
                stats.ErrMsg = ex.Message;

                if (options.Verbose)
                {
                    stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                stats.ErrNo = 1;

                return 1;
            }
            finally
            {
                // fsInput is still null when the open failed. The early return 100 inside the try
                // also passes through this block.
                if (fsInput != null)
                {
                    fsInput.Close();
                }
            }

            // Each row pairs a delimiter code with its count. After sorting on the count the code
            // takes the last row as the most frequent kind and the one before it as the runner-up.
            int[][] aiEoln = new int[][]
                    {
                        new int[] { 0, iCrLf },
                        new int[] { 1, iCrOnly },
                        new int[] { 2, iLfOnly },
                        new int[] { 3, iRsOnly },
                        new int[] { 4, iFfOnly }
                    };

            Array.Sort(aiEoln, new ArrayComparer(1));

            // Kind codes 0 to 4 map to CR LF, CR, LF, 0x1E and 0x0C. A delimiter is assigned here
            // even when no line ending exists at all. In that case iCount is 0 and the check below
            // returns 107.
            switch (aiEoln[4][0])
            {
                case 0:
                    options.DelimOptions.RecordDelimiter = new byte[] { 0x0d, 0x0a };
                    break;
                case 1:
                    options.DelimOptions.RecordDelimiter = new byte[] { 0x0d };
                    break;
                case 2:
                    options.DelimOptions.RecordDelimiter = new byte[] { 0x0a };
                    break;
                case 3:
                    options.DelimOptions.RecordDelimiter = new byte[] { 0x1e };
                    break;
                case 4:
                    options.DelimOptions.RecordDelimiter = new byte[] { 0x0c };
                    break;
            }

            // iCount is the number of records under the chosen delimiter, and iMax is the count of
            // the next most common kind. Both feed the ratio checks below.
            int iCount = aiEoln[4][1];

            int iMax = aiEoln[3][1];

            // When asterisks occur in runs longer than 5 and there are fewer runs than 3.5 times
            // the record count, they are taken as decoration and dropped as a field candidate. For
            // example, 100 records with 120 runs and a longest run of 20 zero the asterisk count.
            if (iAsterisk > 0 && iMaxRecSep > 5
                               && 0 < iAsteriskRuns
                               && iAsteriskRuns < iCount * 3.5)
            {
                // With its count at 0, the asterisk row sorts among the empty candidates. It can
                // win only if every candidate is 0, and then the iMaxFld check rejects the file.
                iAsterisk = 0;
            }

            // Each row code is the candidate's byte value: 44 comma, 9 tab, 124 vertical bar, 59
            // semicolon, 42 asterisk and 29 group separator. The winning code can therefore be
            // cast straight to the delimiter byte.
            int[][] aiDel = new int[][]
                    {
                        new int[] { 44, iComma },
                        new int[] { 9, iTab },
                        new int[] { 124, iVertBar },
                        new int[] { 59, iSemiColon },
                        new int[] { 42, iAsterisk },
                        new int[] { 29, iOtherSep }
                    };

            // As with line endings, the last row after sorting is the chosen field delimiter and
            // the row before it is the runner-up.
            Array.Sort(aiDel, new ArrayComparer(1));

            // The field delimiter, like the record delimiter above, is stored before any rejection
            // check. Options keep both detected values even when the method then returns 107 or
            // 108.
            options.DelimOptions.FieldDelimiter = (byte)aiDel[5][0];

            // The counts of the winning delimiter and the runner-up. Their ratio decides the 40%
            // ambiguity test at the end.
            int iMaxFld = aiDel[5][1];

            int iMinFld = aiDel[4][1];

            // No line ending or no candidate delimiter was found in the sample. For example, an
            // empty file reads 0 bytes, every count is 0, and this returns 107. Passing this test
            // also ensures that the divisors in the ratio tests below are not 0.
            if (iCount == 0 || iMaxFld == 0)
            {
                stats.ErrNo = 107;
                stats.ErrMsg = "Unable to determine delimiter";

                return 107;
            }

            // This test comes after the emptiness checks. A binary file with no line endings
            // therefore reports 107 rather than 108.
            if (iNotAnAsciiChar > 0)
            {
                stats.ErrNo = 108;
                stats.ErrMsg = "Unable to determine delimiter; might be a binary file.";

                return 108;
            }

            // An average record longer than 2000 bytes means no real line ending was found. For
            // example, 131072 bytes in 50 records gives 2621, which is rejected.
            if (iLn / iCount > 2000)
            {
                stats.ErrNo = 107;
                stats.ErrMsg = "Unable to determine delimiter";

                return 107;
            }

            // Rejects when there is fewer than one field delimiter per 65 bytes. For example,
            // 131072 bytes with 1500 commas gives 87, which fails.
            if (iLn / aiDel[5][1] > 65)
            {
                stats.ErrNo = 107;
                stats.ErrMsg = "Unable to determine delimiter";

                return 107;
            }

            // If the second most common line ending is more than 40% as frequent as the first, the
            // choice is ambiguous. For example, 1000 CRLF with 500 lone CR gives 0.5, which fails.
            if ((1.0m * iMax / iCount) > 0.4m)
            {
                stats.ErrNo = 107;
                stats.ErrMsg = "Unable to determine delimiter";

                return 107;
            }

            // The same 40% rule applies to the two most frequent field delimiters. For example,
            // 800 commas and 400 tabs gives 0.5, which fails.
            if ((1.0m * iMinFld / iMaxFld) > 0.4m)
            {
                stats.ErrNo = 107;
                stats.ErrMsg = "Unable to determine delimiter";

                return 107;
            }

            // 0 means both delimiters were chosen and every ratio test passed. Whether a header
            // row exists is decided separately by DetermineDelimHeader.
            return 0;
        }

        ///---------------------------------------------------------------------
        /// <summary>
        /// Determines field names exist
        /// </summary>
        ///
        /// <returns>Compatibility form of error code; 0 = success</returns>
        ///---------------------------------------------------------------------
        public int DetermineDelimHeader(string sInFile, string sKnownFlds)
        {
            // Starts as AnalyzeDelim's result, with 102 turned into 0. The header rules below only
            // set HasHeaderRow, so this value is what the method returns.
            int iRet = 0;
            // Number of columns whose row-1 value appears, upper-cased and wrapped in slashes, in
            // sKnownFlds.
            int iFound = 0;
            // Row 1's length must lie more than this many standard deviations from the mean length
            // of the other rows to count as name-like.
            double dStdDevFactor = 3.0;
            // Number of columns whose row-1 value looks like a name by its length and by
            // containing a letter.
            int iLikeNames = 0;
            // Saved so that Verbose can be restored after the sample pass forces it off.
            bool bVerbose = this.Options.Verbose;

            try
            {
                // The flags must be set before AnalyzeDelim runs. HasHeaderRow false makes row 1
                // count as data, so Row1Value and Row1ByteCount get filled. Verbose is forced off
                // for the sample pass.
                this.Options.AnalysisOptions.SampleOnly = true;
                this.Options.HasHeaderRow = false;
                this.Options.Verbose = false;
                // AnalyzeDelim reads the path from Options.InputFile, so the file under test is
                // put there. The change is not undone afterwards, so later steps use this path
                // too.
                this.Options.InputFile = sInFile;
                // Uses the delimiters already in Options, normally set by DetermineDelim. In
                // sample mode it fills RecStats with each column's row-1 text and byte count and
                // with length sums and squared sums from the first 131072 bytes.
                iRet = this.AnalyzeDelim();
                // Uneven field counts (102) are expected in a cut-off sample and are not treated
                // as a failure here.
                if (iRet == 102)
                {
                    iRet = 0;
                    this.Stats.ErrMsg = "";
                }

                // Any other non-zero result skips the scoring, so iFound and iLikeNames stay 0 and
                // only the rule checks below follow.
                if (iRet == 0)
                {
                    foreach (RecordColumnStats colstat in this.Stats.RecStats.OutputColumnStats)
                    {
                        // Row1Value is null when a column got no row-1 bytes. The empty string
                        // takes its place so that ToUpper below cannot fail.
                        string fld = colstat.Row1Value ?? "";

                        // sKnownFlds is matched as upper-case names wrapped in slashes, such as
                        // "/NAME/", so the first name in the list counts too.
                        if (colstat.Row1ByteCount > 0 && sKnownFlds.IndexOf("/" + fld.ToUpper() + "/") >= 0)
                        {
                            iFound++;
                        }

                        // The statistics exclude row 1, so the first value is measured against the
                        // rest. Sum, count and sum of squares each have row 1's share removed.
                        Statistics stat = new Statistics();
                        stat.Sum = colstat.ByteCount - colstat.Row1ByteCount;
                        stat.DataPoints = colstat.RecordCount - 1;
                        stat.SquaredSum = colstat.SquaredSum - (colstat.Row1ByteCount * colstat.Row1ByteCount);

                        // Row 1 looks like a name when its length lies more than 3 standard
                        // deviations from the mean of the other rows and it contains a letter. For
                        // example, with other rows at a mean of 10 and a deviation of 1, a 3-byte
                        // first value (|3 - 10| = 7 > 3) counts.
                        if (stat.DataPoints > 0
                               && (stat.StdDev() * dStdDevFactor < System.Math.Abs(colstat.Row1ByteCount - stat.Mean()))
                               && colstat.Row1ByteCount != 0)
                        {
                            // A value made only of digits, spaces or punctuation is not name-like,
                            // however unusual its length. For example, "2023" in a column of long
                            // text does not count.
                            if (fld.Any(c => char.IsLetter(c)))
                            {
                                if ((colstat.Row1ByteCount != stat.Mean() || stat.StdDev() != 0))
                                {
                                    iLikeNames++;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Stats.ErrMsg = ex.Message;

                if (this.Options.Verbose)
                {
                    this.Stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                this.Stats.ErrNo = 1;
                return 1;
            }

            // Sample mode is switched off again, and Verbose restored, on success only. The
            // exception path returns before this line.
            this.Options.AnalysisOptions.SampleOnly = false;
            this.Options.Verbose = bVerbose;

            // The rules are tried in order and any one marks a header. They are: the share of
            // known names above HeaderNVal, or above HeaderLVal with at least HeaderMVal found; or
            // the share of name-like values above HeaderXVal, or above HeaderYVal with at least
            // HeaderM2Val found.
            if ((1.0 * iFound / this.Stats.RecStats.OutputColumnStats.Count) > this.Options.AnalysisOptions.HeaderNVal)
            {
                // For example, 3 known names among 4 columns give 0.75, which sets the header when
                // HeaderNVal is below 0.75.
                this.Options.HasHeaderRow = true;
            }
            else if ((1.0 * iFound / this.Stats.RecStats.OutputColumnStats.Count) > this.Options.AnalysisOptions.HeaderLVal
                && iFound >= this.Options.AnalysisOptions.HeaderMVal)
            {
                this.Options.HasHeaderRow = true;
            }
            else if ((1.0 * iLikeNames / this.Stats.RecStats.OutputColumnStats.Count) > this.Options.AnalysisOptions.HeaderXVal)
            {
                this.Options.HasHeaderRow = true;
            }
            else if ((1.0 * iLikeNames / this.Stats.RecStats.OutputColumnStats.Count) > this.Options.AnalysisOptions.HeaderYVal
                && iFound >= this.Options.AnalysisOptions.HeaderM2Val)
            {
                this.Options.HasHeaderRow = true;
            }

            // When no rule matches, HasHeaderRow keeps the false value forced before the sample
            // pass. The caller therefore finds an explicit true or false in Options after a
            // successful run.
            return iRet;
        }

        ///---------------------------------------------------------------------
        /// <summary>
        /// Legacy method to analyze a delimited file and to return field names
        /// </summary>
        ///
        /// <returns>Compatibility form of error code; 0 = success</returns>
        ///---------------------------------------------------------------------
        public int AnalyzeDelim(byte byDelimiter, byte[] byEndRecord, string sInFile, string sOutFile, string sReportFile, string sStatsFile,
            bool bHeader, bool bDBF, bool bQuotesNormal, bool bControlNormal,
            int iNumColsOverride, bool bOmitBlank, bool bTruncate, string sAppendFields, bool bVerbose)
        {
            // Copies every argument into Options and then runs the parameterless analysis. The
            // settings stay in Options for the conversion that follows.
            this.Options.InputFile = sInFile;
            this.Options.OutputFile = sOutFile;
            this.Options.ReportFile = sReportFile;
            this.Options.StatsFile = sStatsFile;
            this.Options.DelimOptions.FieldDelimiter = byDelimiter;
            this.Options.DelimOptions.RecordDelimiter = byEndRecord;
            this.Options.HasHeaderRow = bHeader;

            // bDBF chooses DBF output, and otherwise fixed-length text. SQLite output cannot be
            // chosen through this overload.
            if (bDBF)
            {
                this.Options.OutputFileType = FileType.FileTypeCodes.DBF;
            }
            else
            {
                this.Options.OutputFileType = FileType.FileTypeCodes.Fixed;
            }

            this.Options.DelimOptions.QuotesNormal = bQuotesNormal;
            this.Options.DelimOptions.ControlNormal = bControlNormal;
            this.Options.DelimOptions.NumColsOverride = iNumColsOverride;
            this.Options.OmitBlankColumns = bOmitBlank;
            this.Options.DbfOptions.TruncateData = bTruncate;
            this.Options.AppendFields = sAppendFields;
            this.Options.Verbose = bVerbose;

            return this.AnalyzeDelim();
        }

        ///---------------------------------------------------------------------
        /// <summary>
        /// Analyzes record contents
        /// </summary>
        ///
        /// <returns>Compatibility form of error code; 0 = success</returns>
        ///---------------------------------------------------------------------
        public int AnalyzeDelim()
        {
            // Clears error state from an earlier call, since the same Stats object is shared by
            // detection, analysis and conversion.
            this.Stats.ErrNo = 0;
            this.Stats.ErrMsg = "";
            this.Stats.DelimStats.FieldCntNotEqual = false;

            FileStream fsInput = null;
            byte ch;
            int iNextChar;
            int ixField;
            int iFldLen;
            bool bNotNull;
            bool bQuotesOpen;
            bool bEndOfRecord;
            int ixy;

            try
            {
                // A fresh RecordStats replaces any earlier results, so columns, widths and counts
                // start from nothing on every call. NumColsOverride is handed to its constructor.
                this.Stats.RecStats = new RecordStats(this.Options.DelimOptions.NumColsOverride);
                ch = 0;
                // FirstMaxRow is indexed by the 1-based field number, so the 1024-field limit
                // below keeps it in range.
                this.Stats.FirstMaxRow = new int[1024];
                // 1-based number of the field being read, always one more than the column index.
                // GetNextChar also receives it for the NumColsOverride test.
                ixField = 1;
                // Bytes counted in the current field. Skipped control bytes and quote marks do not
                // add to it.
                iFldLen = 0;
                // Set once the current field holds a byte above space. When the field ends it
                // decides whether FillCount goes up.
                bNotNull = false;
                bQuotesOpen = false;
                // Ends the header loop first and then the data loop. It is reset to false between
                // the two.
                bEndOfRecord = false;

                for (ixy = 0; ixy < 1024; ixy++)
                {
                    this.Stats.FirstMaxRow[ixy] = 0;
                }

                ixField = 1;

                try
                {
                    // The stream is passed to GetNextChar by ref and read through the shared
                    // inputBuf fields, not directly.
                    fsInput = new FileStream(
                        this.Options.InputFile,
                        FileMode.Open,
                        FileAccess.Read);
                }
                catch (Exception ex)
                {
                    this.Stats.ErrMsg = ex.Message;
                    this.Stats.ErrNo = 100;

                    return 100;
                }

                // With a header row, the first record is read only for names. Its bytes are
                // gathered raw and decoded at the end with the encoding found from the byte order
                // mark.
                if (this.Options.HasHeaderRow)
                {
                    List<List<byte>> aHeaderList = new List<List<byte>>();
                    // One byte list per column RecordStats already holds, so header bytes can be
                    // gathered before any name is decoded.
                    aHeaderList.AddRange(this.Stats.RecStats.OutputColumnStats.Select(o => new List<byte>()));

                    while (!bEndOfRecord)
                    {
                        iNextChar = this.GetNextChar(ref ch, ref fsInput, ixField);

                        // Skipped control bytes and quote marks add nothing to a header name.
                        if (iNextChar <= -8)
                        {
                            if (iNextChar == -16
                                 || iNextChar == -8
                                 )
                            {
                                continue;
                            }
                        }
                        else if (iNextChar == -4)
                        {
                            // A header wider than the known columns adds a column and a byte list
                            // together, which keeps the two lists the same length.
                            if (ixField > this.Stats.RecStats.OutputColumnStats.Count)
                            {
                                this.Stats.RecStats.AddColumn();
                                aHeaderList.Add(new List<byte>());
                            }

                            ixField++;

                            if (ixField > 1024)
                            {
                                this.Stats.ErrMsg = "Warning!  Too many fields! (missing eoln markers?)";
                                this.Stats.ErrNo = 101;

                                return 101;
                            }

                            continue;
                        }
                        else if (iNextChar == -2 || iNextChar == -1)
                        {
                            // -1 ends the header as well as -2. A file that holds only a header
                            // line still yields column names and an empty data pass.
                            if (ixField > this.Stats.RecStats.OutputColumnStats.Count)
                            {
                                this.Stats.RecStats.AddColumn();
                                aHeaderList.Add(new List<byte>());
                            }

                            ixField = 1;
                            bEndOfRecord = true;

                            continue;
                        }

                        // A data byte for a field beyond the known columns first adds that column
                        // and its byte list.
                        if (ixField > this.Stats.RecStats.OutputColumnStats.Count)
                        {
                            this.Stats.RecStats.AddColumn();
                            aHeaderList.Add(new List<byte>());
                        }

                        aHeaderList[ixField - 1].Add(ch);

                        // In full mode the raw header text is also kept as Row1Value, and the
                        // structure table uses it as the original name.
                        if (!Options.AnalysisOptions.SampleOnly)
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].Row1Value += Convert.ToChar(ch).ToString();
                        }
                    }

                    // Names are decoded only after the whole header has been read. With a UTF-8
                    // mark, a character spread over several bytes is decoded as one.
                    for (ixy = 0; ixy < this.Stats.RecStats.OutputColumnStats.Count; ixy++)
                    {
                        this.Stats.RecStats.OutputColumnStats[ixy].ColumnName = this.Stats.DelimStats.Encoding.GetString(aHeaderList[ixy].ToArray());
                    }
                }
                else if (!string.IsNullOrWhiteSpace(this.Options.HeaderStructure))
                {
                    // Without a header row, a configured structure supplies names, widths, types
                    // and precisions for the leading columns. The data scan below can still widen
                    // any of them when a longer value appears.
                    foreach (IField field in this.Options.HeaderFieldsCollection)
                    {
                        if (ixField > this.Stats.RecStats.OutputColumnStats.Count)
                        {
                            this.Stats.RecStats.AddColumn();
                        }

                        this.Stats.RecStats.OutputColumnStats[ixField - 1].ColumnName = field.FieldName;
                        this.Stats.RecStats.OutputColumnStats[ixField - 1].InputWidth = field.FieldLength;
                        this.Stats.RecStats.OutputColumnStats[ixField - 1].Width = field.FieldLength;
                        this.Stats.RecStats.OutputColumnStats[ixField - 1].FieldDataType = field.FieldType;
                        this.Stats.RecStats.OutputColumnStats[ixField - 1].FieldPrecision = field.FieldPrecision;

                        ixField++;

                        if (ixField > 1024)
                        {
                            this.Stats.ErrMsg = "Warning!  Too many fields! (missing eoln markers?)";
                            this.Stats.ErrNo = 101;

                            return 101;
                        }
                    }

                    // Back to field 1 so that the data scan starts filling the first column.
                    ixField = 1;
                }

                // Reset so that the data loop runs even after the header loop set it on reaching
                // the end of the header.
                bEndOfRecord = false;

                // Each pass reads one classified byte. -4, -2 and -1 close the current field, and
                // a data byte adds to it.
                while (!bEndOfRecord)
                {
                    iNextChar = this.GetNextChar(ref ch, ref fsInput, ixField);

                    // Quote marks and skipped control bytes are part of no field's length or
                    // content, so widths measure the unquoted text.
                    if (iNextChar == -16
                        || iNextChar == -8
                        )
                    {
                        continue;
                    }

                    // A field beyond the columns seen so far adds a column. The column count
                    // therefore ends as the largest field count of any record.
                    if (ixField > this.Stats.RecStats.OutputColumnStats.Count)
                    {
                        this.Stats.RecStats.AddColumn();
                    }

                    // End of field. RecordCount is per column, so a short record leaves the later
                    // columns with lower counts. That difference later gives ProbableColCnt and
                    // FieldCntNotEqual.
                    if (iNextChar == -4)
                    {
                        RecordColumnStats orcs = this.Stats.RecStats.OutputColumnStats[ixField - 1];

                        // Post-increment compares the old value. Reaching int.MaxValue marks the
                        // totals as unreliable rather than failing here.
                        if (orcs.RecordCount++ == int.MaxValue)
                        {
                            this.Stats.TooManyRecs = true;
                        }

                        if (iFldLen > this.Stats.RecStats.OutputColumnStats[ixField - 1].Width)
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].Width = iFldLen;
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].InputWidth = iFldLen;
                            // FirstMaxRow holds the record number, taken from column 0's count, at
                            // which this column first reached its current maximum width.
                            this.Stats.FirstMaxRow[ixField] = this.Stats.RecStats.OutputColumnStats[0].RecordCount;
                        }

                        // ByteCount sums the field lengths. With RecordCount it gives the mean
                        // length, which the header test compares row 1 against.
                        this.Stats.RecStats.OutputColumnStats[ixField - 1].ByteCount += iFldLen;

                        // Column 0 has already been counted for the first record by the time any
                        // field of that record ends, so a count of 1 means this field belongs to
                        // row 1.
                        if (this.Stats.RecStats.OutputColumnStats[0].RecordCount == 1)
                        {
                            // When a header row was read earlier, "row 1" here is the first data
                            // record, since the header loop does not touch RecordCount.
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].Row1ByteCount = iFldLen;
                        }

                        // The sum of squares is only needed for the header test, so it is only
                        // kept in sample mode.
                        if (this.Options.AnalysisOptions.SampleOnly)
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].SquaredSum += iFldLen * iFldLen;
                        }

                        if (bNotNull)
                        {
                            orcs.FillCount++;
                            bNotNull = false;
                        }

                        iFldLen = 0;

                        ixField++;

                        if (ixField > 1024)
                        {
                            this.Stats.ErrMsg = "Warning!  Too many fields! (missing eoln markers?)";
                            this.Stats.ErrNo = 101;

                            return 101;
                        }

                        continue;
                    }
                    else if (iNextChar == -2)
                    {
                        // A record delimiter closes the last field in the same way as -4, then
                        // returns to field 1 for the next record.
                        RecordColumnStats orcs = this.Stats.RecStats.OutputColumnStats[ixField - 1];

                        if (orcs.RecordCount++ == int.MaxValue)
                        {
                            this.Stats.TooManyRecs = true;
                        }

                        if (iFldLen > this.Stats.RecStats.OutputColumnStats[ixField - 1].Width)
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].Width = iFldLen;
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].InputWidth = iFldLen;
                            this.Stats.FirstMaxRow[ixField] = this.Stats.RecStats.OutputColumnStats[0].RecordCount;
                        }

                        this.Stats.RecStats.OutputColumnStats[ixField - 1].ByteCount += iFldLen;

                        if (this.Stats.RecStats.OutputColumnStats[0].RecordCount == 1)
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].Row1ByteCount = iFldLen;
                        }

                        if (this.Options.AnalysisOptions.SampleOnly)
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].SquaredSum += iFldLen * iFldLen;
                        }

                        if (bNotNull)
                        {
                            orcs.FillCount++;
                            bNotNull = false;
                        }

                        iFldLen = 0;
                        ixField = 1;

                        // ixField is already 1, so this reads column 0's count, which equals the
                        // number of records so far. Counts of 1000, 2000 and so on raise the
                        // event.
                        if (this.Options.Verbose && this.Stats.RecStats.OutputColumnStats[ixField - 1].RecordCount % 1000 < 1)
                        {
                            this.AnalyzeProgress?.Invoke(this.Stats.RecStats.OutputColumnStats[ixField - 1].RecordCount);
                        }

                        continue;
                    }
                    else if (iNextChar == -1)
                    {
                        // End of input. A trailing empty line, with nothing read and still on
                        // field 1, is not counted as a record.
                        bEndOfRecord = true;

                        if (iFldLen <= 0 && ixField == 1)
                        {
                            continue;
                        }

                        RecordColumnStats orcs = this.Stats.RecStats.OutputColumnStats[ixField - 1];

                        if (orcs.RecordCount++ == int.MaxValue)
                        {
                            this.Stats.TooManyRecs = true;
                        }

                        if (iFldLen > this.Stats.RecStats.OutputColumnStats[ixField - 1].Width)
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].Width = iFldLen;
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].InputWidth = iFldLen;
                            this.Stats.FirstMaxRow[ixField] = this.Stats.RecStats.OutputColumnStats[0].RecordCount;
                        }

                        this.Stats.RecStats.OutputColumnStats[ixField - 1].ByteCount += iFldLen;

                        if (this.Stats.RecStats.OutputColumnStats[0].RecordCount == 1)
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].Row1ByteCount = iFldLen;
                        }

                        // In sample mode the last record was probably cut off by the sample limit.
                        // Its count and bytes are taken back so a partial value does not skew the
                        // statistics.
                        if (this.Options.AnalysisOptions.SampleOnly)
                        {
                            // Only the last field's column is taken back. Earlier fields of the
                            // cut record stay counted, so their columns can show one more record.
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].RecordCount--;
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].ByteCount -= iFldLen;
                        }

                        if (bNotNull)
                        {
                            orcs.FillCount++;
                            bNotNull = false;
                        }

                        iFldLen = 0;
                        ixField = 1;

                        if (this.Options.Verbose && this.Stats.RecStats.OutputColumnStats[ixField - 1].RecordCount % 1000 < 1)
                        {
                            this.AnalyzeProgress?.Invoke(this.Stats.RecStats.OutputColumnStats[ixField - 1].RecordCount);
                        }

                        // bEndOfRecord is already true, so this continue leaves the loop.
                        continue;
                    }

                    // Post-increment again. Passing 32767 bytes in one field sets TooLongFields,
                    // which later blocks DBF output unless truncation is on.
                    if (iFldLen++ == 32767)
                    {
                        this.Stats.TooLongFields = true;
                    }

                    // A field is counted as filled only if it holds a byte above space. Blank or
                    // space-only fields do not add to FillCount.
                    if (!bNotNull && ch >= 33)
                    {
                        bNotNull = true;
                    }

                    // Captures row-1 text in sample mode. Field 1's bytes arrive while column 0's
                    // count is still 0. Later fields arrive after column 0 has been counted once.
                    if (Options.AnalysisOptions.SampleOnly)
                    {
                        // For example, for a first record "ab,cd", the bytes "a" and "b" arrive
                        // with count 0 at field 1. The comma raises column 0's count to 1, so "c"
                        // and "d" are taken for field 2.
                        if ((this.Stats.RecStats.OutputColumnStats[0].RecordCount == 0 && ixField == 1)
                            || (this.Stats.RecStats.OutputColumnStats[0].RecordCount == 1 && ixField > 1))
                        {
                            this.Stats.RecStats.OutputColumnStats[ixField - 1].Row1Value += Convert.ToChar(ch).ToString();
                        }
                    }
                }

                // InputColumnStats keeps a copy with the names as read, before they are made into
                // valid field names. The reader-based converters use it for input positions and
                // types.
                this.Stats.RecStats.InputColumnStats.Clear();

                foreach (RecordColumnStats colstat in Stats.RecStats.OutputColumnStats)
                {
                    colstat.OrigColumnName = colstat.ColumnName;
                    this.Stats.RecStats.InputColumnStats.Add(colstat.Clone());

                    // A null name, as when neither a header nor a structure supplied one, is left
                    // null here for FixBlankFieldnames below.
                    if (colstat.ColumnName != null)
                    {
                        colstat.ColumnName = ConvertBase.CreateValidFieldName(colstat.ColumnName, this.Options);
                    }
                }

                // Rewinds the stream so the same stream can be scanned again from the start.
                fsInput.Position = 0;

                // Each comma-separated entry has the form name:typeWidth.precision:N:default. For
                // example, "SEQ:N10:N" adds a numbered N column of width 10, and "SRC:C8::abc"
                // adds an 8-wide column whose default is "abc". At most 1024 entries are read.
                if (this.Options.AppendFields.Length > 0)
                {
                    // Split with a limit of 1024 leaves any further commas inside the last entry.
                    string[] asAppend = this.Options.AppendFields.Split(",".ToCharArray(), 1024);

                    foreach (string sAppend in asAppend)
                    {
                        // The limit of 4 keeps colons inside the default value. For example,
                        // "SRC:C8::a:b" gets the default "a:b".
                        string[] asParts = sAppend.Split(":".ToCharArray(), 4);

                        // An entry with only a name and no type part is skipped without any error
                        // or message.
                        if (asParts != null && asParts.Length >= 2)
                        {
                            RecordColumnStats cs = new RecordColumnStats();

                            cs.Appended = true;

                            for (int i = 0; i < asParts.Length; i++)
                            {
                                switch (i)
                                {
                                    // Column name
                                    case 0:
                                        cs.ColumnName = asParts[i].Trim();
                                        break;
                                    // Field type and dimensions
                                    case 1:
                                        string sType = "";

                                        // An empty type part leaves the type and width as the new
                                        // RecordColumnStats has them. The width check below then
                                        // decides whether the column is kept.
                                        if (asParts[i] != null && asParts[i].Trim().Length > 0)
                                        {
                                            asParts[i] = asParts[i].Trim();

                                            // Leading non-digits form the type code and the digits
                                            // that follow form the width. A missing type means
                                            // "C". A width that is not numeric throws and ends the
                                            // analysis with code 1.
                                            while (asParts[i].Length > 0 && !char.IsDigit(asParts[i], 0))
                                            {
                                                sType += asParts[i].Substring(0, 1);
                                                asParts[i] = asParts[i].Remove(0, 1);
                                            }

                                            if (sType.Length < 1)
                                            {
                                                sType = "C";
                                            }

                                            cs.FieldDataType = FieldTypeExtensions.ToFieldType(sType);

                                            if (asParts[i].Length > 0)
                                            {
                                                // "10.2" gives width 10 and precision 2. With a
                                                // second dot, as in "10.2.1", the precision text
                                                // keeps that dot and Convert.ToInt32 throws.
                                                string[] asWidthAndPrecision = asParts[i].Split(".".ToCharArray(), 2);

                                                if (asWidthAndPrecision != null && asWidthAndPrecision.Length >= 1)
                                                {
                                                    cs.Width = Convert.ToInt32(asWidthAndPrecision[0]);

                                                    if (asWidthAndPrecision.Length > 1)
                                                    {
                                                        cs.FieldPrecision = Convert.ToInt32(asWidthAndPrecision[1]);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // The N option indicates to add record number to the field
                                    case 2:
                                        // Any N in the third part, in either case, numbers the
                                        // column with the record number.
                                        if (asParts[i].ToUpper().IndexOf("N") >= 0)
                                        {
                                            cs.Numbered = true;
                                        }
                                        break;
                                    // Anything else is the default value
                                    case 3:
                                        cs.DefaultValue = asParts[i];
                                        break;
                                }
                            }

                            // An entry without a name or a positive width is skipped. ErrNo is set
                            // to -1 but the analysis still returns 0.
                            if (cs.ColumnName.Length > 0 && cs.Width > 0)
                            {
                                cs.OrigColumnName = cs.ColumnName;
                                this.Stats.RecStats.AddColumn(cs, false);
                            }
                            else
                            {
                                // Messages from several rejected entries are appended with no
                                // separator between them.
                                this.Stats.ErrMsg += "Appended column does not meet minimum requirements";
                                this.Stats.ErrNo = -1;
                            }
                        }
                    }
                }

                // These three calls run after the appended columns are added, so they see the full
                // column list. FixBlankFieldnames receives "CFIELD" as its text argument.
                this.Stats.CalculateStatistics(this.Options);
                ConvertBase.FixBlankFieldnames(this.Options, this.Stats.RecStats.OutputColumnStats, true, "CFIELD");
                ConvertBase.DefaultFieldnames(this.Stats);

                fsInput.Close();

                // ProbableColCnt stays 0 unless the full-mode stats-file branch below sets it. The
                // converters log ECFail pairs only when it is above 0.
                this.Stats.DelimStats.ProbableColCnt = 0;

                // Sample mode skips both the column-count estimate and the report.
                if (!this.Options.AnalysisOptions.SampleOnly)
                {
                    if (this.Options.StatsFile != null && this.Options.StatsFile.Length > 0)
                    {
                        // Finds the column count where most records stop. The bump for column ix
                        // is the number of records that have field ix but not field ix+1. For
                        // example, 1000 records with 960 stopping after field 3 give 0.96 ≥ 0.75,
                        // so ProbableColCnt is 3.
                        int dMax = 0;
                        int ixMax = 0;
                        int ix;
                        int iBump;

                        // For the last column, every record that reached it stops there, so its
                        // bump is its own record count.
                        for (ix = 0; ix < this.Stats.RecStats.OutputColumnStats.Count; ix++)
                        {
                            if (ix == this.Stats.RecStats.OutputColumnStats.Count - 1)
                            {
                                iBump = this.Stats.RecStats.OutputColumnStats[ix].RecordCount;
                            }
                            else
                            {
                                iBump = this.Stats.RecStats.OutputColumnStats[ix].RecordCount - this.Stats.RecStats.OutputColumnStats[ix + 1].RecordCount;
                            }

                            // >= gives a tie to the later column. For example, bumps of 400 at
                            // column 2 and 400 at column 5 choose column 5.
                            if (iBump >= dMax)
                            {
                                dMax = iBump;
                                ixMax = ix;
                            }
                        }

                        // With no records the division is 0.0 / 0, which is NaN in floating point.
                        // The test then fails and ProbableColCnt stays 0.
                        if (1.0 * dMax / this.Stats.RecStats.OutputColumnStats[0].RecordCount >= 0.75)
                        {
                            this.Stats.DelimStats.ProbableColCnt = ixMax + 1;
                        }
                    }

                    // The report is built only in full mode, after ProbableColCnt is known.
                    this.Stats.GenerateReport(this.Options);
                }

                // Compares the first and last original columns. Appended columns are left out of
                // the count. A difference means some records have fewer fields.
                if (this.Stats.RecStats.OutputColumnStats[0].RecordCount
                    != this.Stats.RecStats.OutputColumnStats[Stats.RecStats.OutputColumnStats.OriginalColumnCount() - 1].RecordCount)
                {
                    // The flag is set whether or not the option turns the mismatch into error 102.
                    this.Stats.DelimStats.FieldCntNotEqual = true;

                    if (Options.DelimOptions.ErrOnFieldCntNotEqual)
                    {
                        this.Stats.ErrMsg = "Field count is not equal across all records.";
                        this.Stats.ErrNo = 102;

                        return 102;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from reading the file or from parsing AppendFields, ends the
                // analysis with code 1. Verbose adds the stack trace.
                this.Stats.ErrMsg = ex.Message;

                if (this.Options.Verbose)
                {
                    this.Stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                this.Stats.ErrNo = 1;

                return 1;
            }

            return 0;
        }

        ///---------------------------------------------------------------------
        /// <summary>
        /// Converts delimited to fixed length for non RFC compliant delimited
        /// </summary>
        ///
        /// <returns>Compatibility form of error code; 0 = success</returns>
        ///---------------------------------------------------------------------
        public int Delim2FixedNonRfc(string sInFile, string sOutFile)
        {
            // This byte-level path never increments RecordsConverted, so it reads 0 after a run
            // here.
            this.Stats.RecordsConverted = 0;

            try
            {
                // Relies on the widths, counts and flags AnalyzeDelim left in Stats. The input is
                // read again from the start with GetNextChar.
                FileStream fsInput = null;

                try
                {
                    fsInput = new FileStream(
                        sInFile,
                        FileMode.Open,
                        FileAccess.Read);
                }
                catch (Exception ex)
                {
                    this.Stats.ErrMsg = ex.Message;
                    this.Stats.ErrNo = 100;

                    return 100;
                }

                // An empty output path skips all work and the method returns 0.
                if (sOutFile.Length > 0)
                {
                    int iF = 1;
                    int ixBytes = 0;
                    bool bEndOfRecord = false;
                    byte ch = 0;
                    // The fixed-output record ending comes from Options as a string. Its length
                    // also sizes the EOR field in the .fmt layout.
                    char[] cEoln = this.Options.RecordDelimiterFixedOutput.ToCharArray();

                    if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF)
                    {
                        // DBF stores the record count in 4 bytes. Counts over one billion, or an
                        // overflowed count, are refused.
                        if (this.Stats.RecStats.OutputColumnStats[0].RecordCount > 1000000000
                            || this.Stats.TooManyRecs)
                        {
                            this.Stats.ErrMsg += "Too many records for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                            this.Stats.ErrNo = 103;

                            return 103;
                        }
                    }

                    // The record length must fit the 2-byte header field. The +1 is the deletion
                    // flag byte at the start of each record.
                    if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF
                         && (this.Stats.RecStats.RecordLength + 1) > 0xFD03)
                    {
                        this.Stats.ErrMsg += "Record too long for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                        this.Stats.ErrNo = 104;

                        return 104;
                    }

                    // The whole table must stay under 2^31-1 bytes. That is the records, one
                    // 32-byte descriptor per field plus the 32-byte file header, and the
                    // terminator byte. For example, 10,000,000 records of 200 bytes come to
                    // 2,010,000,000 plus the header, which still fits.
                    if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF
                        && ((this.Stats.RecStats.RecordLength + 1L) *
                              this.Stats.RecStats.OutputColumnStats[0].RecordCount)
                              + ((this.Stats.NumberOfColumns + 1L) * 32L) + 1L > 0x7fffffffL)
                    {
                        this.Stats.ErrMsg += "File too big for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                        this.Stats.ErrNo = 105;

                        return 105;
                    }

                    if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF)
                    {
                        // DBF allows at most 254 fields. When omitting empty columns would bring
                        // the count within the limit, the message suggests that instead.
                        if ((!this.Options.OmitBlankColumns && this.Stats.NumberOfColumns > 254)
                            || (this.Options.OmitBlankColumns && this.Stats.RecStats.NonemptyColumns > 254))
                        {
                            this.Stats.ErrMsg += "Too many fields for a FoxPro Table --";

                            // For example, 300 columns of which 200 are non-empty, with
                            // OmitBlankColumns off, fail with the suggestion to ignore zero-width
                            // fields.
                            if (this.Stats.RecStats.NonemptyColumns <= 254)
                            {
                                this.Stats.ErrMsg += " Consider changing parameters to Ignore fields with zero width.\n";
                                this.Stats.ErrNo = 101;

                                return 101;
                            }
                            else if (!this.Options.OmitBlankColumns || this.Stats.RecStats.NonemptyColumns > 254)
                            {
                                this.Stats.ErrMsg += " Consider changing parameters to Make Fixed Length text file instead.\n";
                                this.Stats.ErrNo = 101;

                                return 101;
                            }
                        }
                    }

                    // Every column's width is checked before anything is written, so a field too
                    // wide for DBF fails with 106 before the output file is created.
                    iF = 1;

                    while (this.Options.OutputFileType == FileType.FileTypeCodes.DBF && iF <= this.Stats.NumberOfColumns)
                    {
                        // DBF character fields hold at most 254 bytes. Wider columns need
                        // TruncateData.
                        if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width > 254 || this.Stats.TooLongFields)
                        {
                            if (!this.Options.DbfOptions.TruncateData)
                            {
                                this.Stats.ErrMsg += "Fields too long for a FoxPro Table -- Consider changing parameters to Truncate long fields.";
                                this.Stats.ErrNo = 106;

                                return 106;
                            }
                        }

                        iF++;
                    }

                    // Rewinds to the start. The header row, if any, is then read past again below.
                    fsInput.Position = 0;

                    if (fsInput.Position != 0)
                    {
                        this.Stats.ErrMsg += ("Cannot reset source file " + sInFile
                                    + " for input\n");
                        this.Stats.ErrNo = 100;

                        return 100;
                    }

                    FileStream fsOut = null;
                    BinaryWriter bwOut = null;
                    int iNextChar;
                    bool bFirstCharWritten;
                    int ixStart = 0;

                    try
                    {
                        // FileMode.Create replaces an existing output file of the same name.
                        fsOut = new FileStream(
                                sOutFile,
                                FileMode.Create,
                                FileAccess.Write);

                        // BinaryWriter writes bytes unchanged and each char through its default
                        // UTF-8 encoding, which gives one byte for each ASCII char.
                        bwOut = new BinaryWriter(fsOut);
                    }
                    catch (Exception ex)
                    {
                        this.Stats.ErrMsg = ex.Message;
                        this.Stats.ErrNo = 100;

                        return 100;
                    }

                    ixBytes = 0;
                    iF = 1;

                    // Reads past the header row without writing it.
                    if (this.Options.HasHeaderRow)
                    {
                        // The header is read through GetNextChar rather than skipped by length, so
                        // the quote and buffer state carry correctly into the first data record.
                        while (!bEndOfRecord)
                        {
                            iNextChar = this.GetNextChar(ref ch, ref fsInput, iF);

                            if (iNextChar <= -8)
                            {
                                if (iNextChar == -16
                                    || iNextChar == -8
                                    )
                                {
                                    continue;
                                }
                            }
                            else if (iNextChar == -4)
                            {
                                iF++;

                                if (iF > 1024)
                                {
                                    this.Stats.ErrMsg = "Warning!  Too many fields! (missing eoln markers?)";
                                    this.Stats.ErrNo = 101;

                                    return 101;
                                }

                                continue;
                            }
                            else if (iNextChar == -2 || iNextChar == -1)
                            {
                                iF = 1;
                                bEndOfRecord = true;

                                continue;
                            }
                        }
                    }

                    // Zero-width columns are widened to 1 so every column keeps a slot in the
                    // output. The record length and non-empty counts are raised to match.
                    if (!this.Options.OmitBlankColumns)
                    {
                        // The change is made in Stats, so the header, layout and write loop below
                        // all see the widened widths.
                        iF = 1;

                        while (iF <= this.Stats.NumberOfColumns)
                        {
                            if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width < 1)
                            {
                                this.Stats.RecStats.OutputColumnStats[iF - 1].Width = 1;
                                this.Stats.RecStats.RecordLengthFound++;
                                this.Stats.RecStats.NonemptyColumns++;
                            }

                            iF++;
                        }
                    }

                    ixBytes = 0;
                    iF = 1;

                    if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF)
                    {
                        int ix = 0;

                        // Writes the 32-byte DBF file header. The fields are version 0x03, the
                        // year less 1900, month, day, a 4-byte record count, the 2-byte header
                        // length (32 per field plus 32 plus 1 terminator) and the 2-byte record
                        // length plus the flag byte. Bytes 12 to 31 are zero.
                        bwOut.Write((byte)0x03);
                        // The header date is the local time of writing.
                        DateTime dt = System.DateTime.Now;
                        bwOut.Write((byte)(Convert.ToInt32((dt.Year - 1900).ToString())));
                        bwOut.Write((byte)(dt.Month));
                        bwOut.Write((byte)(dt.Day));

                        // BinaryWriter writes this int as 4 little-endian bytes, which fills the
                        // record-count slot of the header.
                        bwOut.Write(this.Stats.RecStats.OutputColumnStats[0].RecordCount);
                        // For example, 10 non-empty columns give (10 + 1) * 32 + 1 = 353 header
                        // bytes.
                        bwOut.Write((short)((this.Stats.RecStats.NonemptyColumns + 1) * 32 + 1));
                        // Record length plus 1 for the deletion flag, written as a 2-byte value.
                        bwOut.Write((short)(this.Stats.RecStats.RecordLength + 1));

                        ix = 12;

                        while (ix <= 31)
                        {
                            // BinaryWriter writes char 0 as a single byte, so each call pads one
                            // byte.
                            bwOut.Write((char)0);
                            ix++;
                        }

                        iF = 1;
                        // ixStart is the 1-based offset of each field inside the record. Offset 0
                        // is the flag byte.
                        ixStart = 1;

                        while (iF <= this.Stats.NumberOfColumns)
                        {
                            // Each 32-byte field descriptor holds an 11-byte zero-padded name,
                            // type 'C', a 4-byte offset, a length byte and a decimals byte, then
                            // zeros up to 32. The counter resumes at 18 after the fixed part.
                            if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width > 0)
                            {
                                // The name is written as chars, and ix then holds its length so
                                // that padding fills the name slot up to 11 bytes.
                                bwOut.Write(this.Stats.RecStats.OutputColumnStats[iF - 1].ColumnName.ToCharArray());
                                ix = this.Stats.RecStats.OutputColumnStats[iF - 1].ColumnName.Length;

                                while (ix < 11)
                                {
                                    bwOut.Write((char)0);
                                    ix++;
                                }

                                bwOut.Write('C');
                                bwOut.Write(ixStart);

                                if (this.Options.DbfOptions.TruncateData
                                    && (this.Stats.RecStats.OutputColumnStats[iF - 1].Width > 254))
                                {
                                    // A truncated column declares 254 bytes, which matches how
                                    // many bytes the write loop keeps for it.
                                    bwOut.Write((byte)254);
                                }
                                else
                                {
                                    bwOut.Write((byte)(this.Stats.RecStats.OutputColumnStats[iF - 1].Width));
                                }

                                // char 0 gives the single zero decimals byte.
                                bwOut.Write((char)0);

                                ix = 18;

                                while (ix < 32)
                                {
                                    bwOut.Write((char)0);
                                    ix++;
                                }
                            }

                            // The offset advances for every column, including those skipped at
                            // width 0, so it stays 1-based after the flag byte.
                            ixStart += (this.Stats.RecStats.OutputColumnStats[iF++ - 1].Width);
                        }

                        // 0x0D ends the DBF field descriptor array.
                        bwOut.Write('\r');
                    }
                    else if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed)
                    {
                        // Fixed output writes a .fmt layout beside the data, with an EOR field
                        // sized to the record delimiter.
                        FixedHeader fh = new FixedHeader();

                        // Every column goes into the layout, including any left at width 0.
                        foreach (RecordColumnStats cs in this.Stats.RecStats.OutputColumnStats)
                        {
                            fh.AddField(cs.ColumnName, SolleVo.Data.FieldTypeExtensions.ToChar(cs.FieldDataType).ToFieldType(), cs.Width, cs.FieldPrecision);
                        }

                        // EOR is added only when no column already has that name.
                        if (!fh.Fields.ContainsField("EOR"))
                        {
                            fh.AddField("EOR", FieldType.EOR, cEoln.Length, 0);
                        }

                        // The layout file sits beside the output with the same name and a .fmt
                        // extension.
                        fh.WriteFmtToFile(Path.ChangeExtension(sOutFile, ".fmt"));
                    }

                    // The counters restart for the data pass: ixStart now counts records, ixBytes
                    // counts bytes in the current field and iF is the field number.
                    ixBytes = 0;
                    ixStart = 0;
                    iF = 1;
                    bEndOfRecord = false;
                    // True once the current record's DBF flag byte has been written. It is cleared
                    // at each record end so the next record writes its own.
                    bFirstCharWritten = false;

                    while (!bEndOfRecord)
                    {
                        iNextChar = this.GetNextChar(ref ch, ref fsInput, iF);

                        if (iNextChar <= -8)
                        {
                            if (iNextChar == -16
                                 || iNextChar == -8)
                            {
                                continue;
                            }
                        }
                        else if (iNextChar == -4)
                        {
                            // Every DBF record starts with a space as its not-deleted flag,
                            // written once before the first byte or delimiter of the record.
                            if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF
                                 && !bFirstCharWritten && iF == 1)
                            {
                                bwOut.Write(' ');
                                bFirstCharWritten = true;
                            }

                            // Pads the finished field with spaces to the column width. Under DBF
                            // truncation, bytes past 254 are neither written nor padded.
                            while (++ixBytes <=
                                this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                            {
                                if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                                    || !this.Options.DbfOptions.TruncateData
                                    || ixBytes <= 254)
                                {
                                    bwOut.Write(' ');
                                }
                            }

                            // For example, width 5 and a 2-byte field leave ixBytes at 2, so the
                            // loop above runs for 3, 4 and 5 and writes three spaces. ixBytes ends
                            // above the width and is reset here for the next field.
                            ixBytes = 0;

                            iF++;

                            if (iF > 1024)
                            {
                                this.Stats.ErrMsg = "Warning!  Too many fields! (missing eoln markers?)";
                                this.Stats.ErrNo = 101;

                                return 101;
                            }

                            continue;
                        }
                        else if (iNextChar == -2)
                        {
                            if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF
                                 && !bFirstCharWritten && iF == 1 && ixBytes == 0)
                            {
                                bwOut.Write(' ');
                                bFirstCharWritten = true;
                            }

                            while (++ixBytes <=
                                this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                            {
                                if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                                    || !this.Options.DbfOptions.TruncateData
                                    || ixBytes <= 254)
                                {
                                    bwOut.Write(' ');
                                }
                            }

                            // ixStart counts records from here on and gives the record number used
                            // in ECFail and in numbered columns.
                            ixStart++;

                            // Records whose field count differs from ProbableColCnt are logged as
                            // record number and field count.
                            if (this.Stats.DelimStats.ProbableColCnt > 0
                                 && iF != this.Stats.DelimStats.ProbableColCnt)
                            {
                                int[] aiPair = new int[] { ixStart, iF };
                                this.Stats.DelimStats.ECFail.Add(aiPair);
                            }

                            // A short record is finished by filling the remaining columns.
                            // Numbered appended columns get the record number, default-valued ones
                            // get their default cut to width, and all others get spaces.
                            while (++iF <= this.Stats.NumberOfColumns)
                            {
                                // Only appended columns can take a default or a number. An input
                                // column missing from a short record becomes spaces.
                                if (this.Stats.RecStats.OutputColumnStats[iF - 1].Appended)
                                {
                                    if (this.Stats.RecStats.OutputColumnStats[iF - 1].Numbered
                                        || (this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue != null
                                              && this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue.Length > 0))
                                    {
                                        ixBytes = 0;

                                        string sDefault;

                                        if (this.Stats.RecStats.OutputColumnStats[iF - 1].Numbered)
                                        {
                                            // The record number comes from ixStart, which was just
                                            // increased, so the first data record gets 1.
                                            sDefault = ixStart.ToString();
                                        }
                                        else
                                        {
                                            sDefault = this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue;

                                            if (sDefault.Length > this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                            {
                                                sDefault = sDefault.Substring(0,
                                                    this.Stats.RecStats.OutputColumnStats[iF - 1].Width);
                                            }
                                        }

                                        // The text goes out as chars, through the writer's
                                        // encoding, and ixBytes is then set to its length.
                                        bwOut.Write(sDefault.ToCharArray());
                                        ixBytes = sDefault.Length;
                                        // Post-increment here, unlike the field padding, because
                                        // ixBytes already equals the bytes written. For example,
                                        // width 5 and the default "ab" write three spaces.
                                        while (ixBytes++ < this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                        {
                                            if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                                                || !this.Options.DbfOptions.TruncateData
                                                || ixBytes <= 254)
                                            {
                                                bwOut.Write(' ');
                                            }
                                        }

                                        // continue skips the plain space fill below for this
                                        // column.
                                        continue;
                                    }
                                }

                                ixBytes = 0;

                                while (++ixBytes <=
                                    this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                {
                                    if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                                        || !this.Options.DbfOptions.TruncateData
                                        || ixBytes <= 254)
                                    {
                                        bwOut.Write(' ');
                                    }
                                }
                            }

                            if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed)
                            {
                                // Fixed output ends each record with the configured ending. DBF
                                // records have no ending and only clear the flag so the next
                                // record writes its own.
                                bwOut.Write(cEoln);
                            }
                            else
                            {
                                bFirstCharWritten = false;
                            }

                            ixBytes = 0;
                            iF = 1;

                            if (this.Options.Verbose && ixStart % 1000 < 1)
                            {
                                this.WriteProgress?.Invoke(ixStart);
                            }

                            continue;
                        }
                        else if (iNextChar == -1)
                        {
                            // End of input. A final record with no delimiter is closed the same
                            // way as one ended by -2, unless nothing was read.
                            bEndOfRecord = true;

                            // ixBytes > 0 or iF != 1 means part of a record was read before the
                            // end of input. Otherwise there is no open record to close.
                            if (ixBytes > 0 || iF != 1)
                            {
                                while (++ixBytes <=
                                    this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                {
                                    if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                                        || !this.Options.DbfOptions.TruncateData
                                        || ixBytes <= 254)
                                    {
                                        bwOut.Write(' ');
                                    }
                                }

                                ixStart++;

                                if (this.Stats.DelimStats.ProbableColCnt > 0
                                     && iF != this.Stats.DelimStats.ProbableColCnt)
                                {
                                    int[] aiPair = new int[] { ixStart, iF };
                                    this.Stats.DelimStats.ECFail.Add(aiPair);
                                }

                                while (++iF <= this.Stats.NumberOfColumns)
                                {
                                    if (this.Stats.RecStats.OutputColumnStats[iF - 1].Appended)
                                    {
                                        if ((this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue != null
                                                && this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue.Length > 0)
                                            || this.Stats.RecStats.OutputColumnStats[iF - 1].Numbered)
                                        {
                                            ixBytes = 0;

                                            string sDefault;

                                            if (this.Stats.RecStats.OutputColumnStats[iF - 1].Numbered)
                                            {
                                                sDefault = ixStart.ToString();
                                            }
                                            else
                                            {
                                                sDefault = this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue;

                                                if (sDefault.Length > this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                                {
                                                    sDefault = sDefault.Substring(0,
                                                        this.Stats.RecStats.OutputColumnStats[iF - 1].Width);
                                                }
                                            }

                                            bwOut.Write(sDefault.ToCharArray());
                                            ixBytes = sDefault.Length;

                                            while (ixBytes++ < this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                            {
                                                if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                                                    || !this.Options.DbfOptions.TruncateData
                                                    || ixBytes <= 254)
                                                {
                                                    bwOut.Write(' ');
                                                }
                                            }

                                            continue;
                                        }
                                    }

                                    ixBytes = 0;

                                    while (++ixBytes <= this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                    {
                                        if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                                            || !this.Options.DbfOptions.TruncateData
                                            || ixBytes <= 254)
                                        {
                                            bwOut.Write(' ');
                                        }
                                    }
                                }

                                if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed)
                                {
                                    // A final record that reached end of input without a delimiter
                                    // is ended with the bytes 0D 0A.
                                    bwOut.Write((byte)0x0d);
                                    bwOut.Write((byte)0x0a);
                                }
                                else
                                {
                                    bFirstCharWritten = false;
                                }

                                ixBytes = 0;
                                iF = 1;

                                if (this.Options.Verbose && ixStart % 1000 < 1)
                                {
                                    this.WriteProgress?.Invoke(ixStart);
                                }
                            }

                            // Written after the last DBF record whether or not a final record was
                            // closed here.
                            if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF)
                            {
                                // 0x1A marks the end of the DBF data.
                                bwOut.Write((byte)0x1a);
                            }

                            continue;
                        }

                        // Writes the DBF flag space before the first data byte of each record.
                        if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF
                            && !bFirstCharWritten && iF == 1 && ixBytes == 0)
                        {
                            bwOut.Write(' ');
                            bFirstCharWritten = true;
                        }

                        // The first 254 bytes of a field are always written. Later bytes are
                        // written only for Fixed output or when DBF truncation is off.
                        if (ixBytes++ < 254)
                        {
                            bwOut.Write(ch);
                        }
                        else if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                                  || !this.Options.DbfOptions.TruncateData)
                        {
                            bwOut.Write(ch);
                        }
                    }

                    fsOut.Flush();
                    fsOut.Close();
                    fsInput.Close();
                }
            }
            catch (Exception ex)
            {
                this.Stats.ErrMsg = ex.Message;

                if (this.Options.Verbose)
                {
                    this.Stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                this.Stats.ErrNo = 1;

                return 1;
            }

            return 0;
        }

        ///---------------------------------------------------------------------
        /// <summary>
        /// Converts delimited to fixed length
        /// </summary>
        ///
        /// <returns>Compatibility form of error code; 0 = success</returns>
        ///---------------------------------------------------------------------
        public int Delim2Fixed(string sInFile, string sOutFile)
        {
            // The reader-based converters handle DBF and fixed output unless NumColsOverride is
            // set or the input is marked non-compliant. Every other case goes to the byte-level
            // converter, including output types other than DBF and Fixed.
            if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF
                && this.Options.DelimOptions.NumColsOverride == 0
                && !this.Options.DelimOptions.NonRfcCompliantDelim)
            {
                return this.Delim2Dbf(sInFile, sOutFile);
            }
            else if (this.Options.OutputFileType == FileType.FileTypeCodes.Fixed
                && this.Options.DelimOptions.NumColsOverride == 0
                && !this.Options.DelimOptions.NonRfcCompliantDelim)
            {
                return this.Delim2FixedText(sInFile, sOutFile);
            }
            else
            {
                return this.Delim2FixedNonRfc(sInFile, sOutFile);
            }
        }

        ///---------------------------------------------------------------------
        /// <summary>
        /// Converts delimited source to a DBF table
        /// </summary>
        ///
        /// <returns>Compatibility form of error code; 0 = success</returns>
        ///---------------------------------------------------------------------
        public int Delim2Dbf(string sInFile, string sOutFile)
        {
            // Record number for numbered columns and for error reports. It counts the first read
            // as described below.
            int iCount = 0;
            this.Stats.RecordsConverted = 0;
            // True only when truncation is on and the truncated record length is shorter than the
            // found length, so at least one column is actually cut.
            bool bTruncated = false;
            int iF = 1;

            // Truncation is applied per value only when it actually shortens some column.
            if (this.Options.DbfOptions.TruncateData && this.Stats.RecStats.RecordLengthTruncated < this.Stats.RecStats.RecordLengthFound)
            {
                bTruncated = true;
            }

            // The same DBF limits as in the byte-level converter are checked before the reader or
            // writer is created, so a failure here leaves no output file.
            if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF)
            {
                if (this.Stats.RecStats.OutputColumnStats[0].RecordCount > 1000000000
                    || this.Stats.TooManyRecs)
                {
                    this.Stats.ErrMsg += "Too many records for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                    this.Stats.ErrNo = 103;

                    return 103;
                }
            }

            if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF
                 && (this.Stats.RecStats.RecordLength + 1) > 0xFD03)
            {
                this.Stats.ErrMsg += "Record too long for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                this.Stats.ErrNo = 104;

                return 104;
            }

            if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF
                && ((this.Stats.RecStats.RecordLength + 1L) *
                      this.Stats.RecStats.OutputColumnStats[0].RecordCount)
                      + ((this.Stats.NumberOfColumns + 1L) * 32L) + 1L > 0x7fffffffL)
            {
                this.Stats.ErrMsg += "File too big for a FoxPro Table -- Consider changing parameters to Make Fixed Length text file instead.\n";
                this.Stats.ErrNo = 105;

                return 105;
            }

            if (this.Options.OutputFileType == FileType.FileTypeCodes.DBF)
            {
                if ((!this.Options.OmitBlankColumns && this.Stats.NumberOfColumns > 254)
                    || (this.Options.OmitBlankColumns && this.Stats.RecStats.NonemptyColumns > 254))
                {
                    this.Stats.ErrMsg += "Too many fields for a FoxPro Table --";

                    if (this.Stats.RecStats.NonemptyColumns <= 254)
                    {
                        this.Stats.ErrMsg += " Consider changing parameters to Ignore fields with zero width.\n";
                        this.Stats.ErrNo = 101;

                        return 101;
                    }
                    else if (!this.Options.OmitBlankColumns || this.Stats.RecStats.NonemptyColumns > 254)
                    {
                        this.Stats.ErrMsg += " Consider changing parameters to Make Fixed Length text file instead.\n";
                        this.Stats.ErrNo = 101;

                        return 101;
                    }
                }
            }

            iF = 1;

            while (this.Options.OutputFileType == FileType.FileTypeCodes.DBF && iF <= this.Stats.NumberOfColumns)
            {
                if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width > 254 || this.Stats.TooLongFields)
                {
                    if (!this.Options.DbfOptions.TruncateData)
                    {
                        this.Stats.ErrMsg += "Fields too long for a FoxPro Table -- Consider changing parameters to Truncate long fields.";
                        this.Stats.ErrNo = 106;

                        return 106;
                    }
                }

                iF++;
            }

            try
            {
                // The delimiter byte is made into a one-character string with the system default
                // code page for the reader's header.
                string delim = System.Text.Encoding.Default.GetString(new byte[] { this.Options.DelimOptions.FieldDelimiter });
                string rs = this.Options.DelimOptions.RecordDelimiterStringVal;

                // Fields are double-quoted, and each column's width from the analysis sets the
                // reader field.
                DelimHeader hdr = new DelimHeader(delim, rs, '\"'.ToString(), DelimQuoteText.QuoteIfNeeded);

                foreach (RecordColumnStats cs in this.Stats.RecStats.OutputColumnStats)
                {
                    // One reader field per output column, in the same order, so StringValue(ix)
                    // below can use the column index directly.
                    hdr.AddField(new DelimField(cs.ColumnName, cs.Width));
                }

                // The using blocks dispose the reader and the writer even when an exception leaves
                // the loop.
                using (DelimReader dr = new DelimReader(sInFile, hdr))
                {
                    using (DbfWriter dw = new DbfWriter(sOutFile, true, DbfVersion.Fox2x))
                    {
                        if (dw == null)
                        {
                            this.Stats.ErrMsg = "Could not create DBF Writer";
                            this.Stats.ErrNo = 1;

                            return 1;
                        }

                        // The writer reports creation problems through its ErrNo and ErrMsg, which
                        // are copied into Stats and returned.
                        if (dw.ErrNo != 0)
                        {
                            this.Stats.ErrMsg = dw.ErrMsg;
                            this.Stats.ErrNo = dw.ErrNo;

                            return this.Stats.ErrNo;
                        }

                        // A DBF field exists only for a column that ends with a positive width, so
                        // iDbCol can fall behind ix.
                        for (int ix = 0; ix < this.Stats.RecStats.OutputColumnStats.Count; ix++)
                        {
                            // ApplyFieldNameMode adjusts the name according to FieldnameMode
                            // before it goes into the DBF header.
                            string sCleanName = ConvertBase.ApplyFieldNameMode(this.Stats.RecStats.OutputColumnStats[ix].ColumnName, this.Options.FieldnameMode);

                            // Zero-width columns are widened to 1 unless blank columns are
                            // omitted. Omitted columns get no DBF field, so iDbCol below advances
                            // only for columns that have one.
                            if (this.Stats.RecStats.OutputColumnStats[ix].Width < 1 && !this.Options.OmitBlankColumns)
                            {
                                this.Stats.RecStats.OutputColumnStats[ix].Width = 1;
                                this.Stats.RecStats.RecordLengthFound++;
                                this.Stats.RecStats.NonemptyColumns++;
                                dw.Header.AddField(sCleanName, FieldType.Character, this.Stats.RecStats.OutputColumnStats[ix].Width, 0);
                            }
                            else if (this.Stats.RecStats.OutputColumnStats[ix].Width > 0)
                            {
                                // A column over 254 bytes is declared as 254 when truncating.
                                // Without truncation the width check above has already returned
                                // 106.
                                if (this.Stats.RecStats.OutputColumnStats[ix].Width > 254
                                    && this.Options.DbfOptions.TruncateData)
                                {
                                    dw.Header.AddField(sCleanName, FieldType.Character, 254, 0);
                                }
                                else
                                {
                                    dw.Header.AddField(sCleanName, FieldType.Character, this.Stats.RecStats.OutputColumnStats[ix].Width, 0);
                                }
                            }
                        }

                        // The header must be written before the first AddRecord.
                        dw.WriteHeader();

                        // The first NextRecord counts as record 1. A header row is then read over
                        // without counting, so numbered columns start at 1 either way.
                        DelimRecord oDelimRec = dr.NextRecord();
                        iCount++;

                        if (this.Options.HasHeaderRow)
                        {
                            oDelimRec = dr.NextRecord();
                        }

                        int iDbCol = 0;
                        int iMsgCnt = 0;

                        // NextRecord returns null once the input is used up, which ends the loop.
                        while (oDelimRec != null)
                        {
                            // A new record object for each row, built from the writer header's
                            // fields and record length.
                            DbfRecord oDbfRec = new DbfRecord(dw.Header.Fields, dw.Header.RecordLength, null);
                            iDbCol = 0;
                            iMsgCnt++;

                            // iMsgCnt is the data record number logged with mismatched field
                            // counts.
                            if (this.Stats.DelimStats.ProbableColCnt > 0
                                && oDelimRec.FieldsAdded != this.Stats.DelimStats.ProbableColCnt)
                            {
                                int[] aiPair = new int[] { iMsgCnt, oDelimRec.FieldsAdded };
                                this.Stats.DelimStats.ECFail.Add(aiPair);
                            }

                            for (int ix = 0; ix < this.Stats.RecStats.OutputColumnStats.Count; ix++)
                            {
                                // Columns of width 0 have no DBF field and are passed over without
                                // moving iDbCol.
                                if (this.Stats.RecStats.OutputColumnStats[ix].Width > 0)
                                {
                                    if (this.Stats.RecStats.OutputColumnStats[ix].Appended)
                                    {
                                        if (this.Stats.RecStats.OutputColumnStats[ix].Numbered
                                                || (this.Stats.RecStats.OutputColumnStats[ix].DefaultValue != null
                                                    && this.Stats.RecStats.OutputColumnStats[ix].DefaultValue.Length > 0))
                                        {
                                            string sDefault;

                                            if (this.Stats.RecStats.OutputColumnStats[ix].Numbered)
                                            {
                                                // For example, with a header row the first data
                                                // record still gets 1, because skipping the header
                                                // did not add to iCount.
                                                sDefault = iCount.ToString();
                                            }
                                            else
                                            {
                                                sDefault = this.Stats.RecStats.OutputColumnStats[ix].DefaultValue;

                                                if (sDefault.Length > this.Stats.RecStats.OutputColumnStats[ix].Width)
                                                {
                                                    sDefault = sDefault.Substring(0,
                                                        this.Stats.RecStats.OutputColumnStats[ix].Width);
                                                }
                                            }

                                            oDbfRec.SetValue(iDbCol, sDefault);
                                            iDbCol++;

                                            continue;
                                        }
                                    }

                                    if (!bTruncated)
                                    {
                                        oDbfRec.SetValue(iDbCol, oDelimRec.StringValue(ix));
                                    }
                                    else
                                    {
                                        // Values in columns wider than 254 are cut to 254 to match
                                        // the truncated field definition.
                                        if (this.Stats.RecStats.OutputColumnStats[ix].Width > 254)
                                        {
                                            string sVal = oDelimRec.StringValue(ix);

                                            if (sVal.Length > 254)
                                            {
                                                sVal = sVal.Substring(0, 254);
                                            }

                                            oDbfRec.SetValue(iDbCol, sVal);
                                        }
                                        else
                                        {
                                            oDbfRec.SetValue(iDbCol, oDelimRec.StringValue(ix));
                                        }
                                    }

                                    iDbCol++;
                                }
                            }

                            dw.AddRecord(oDbfRec);
                            this.Stats.RecordsConverted++;

                            if (this.Options.Verbose)
                            {
                                if (iMsgCnt % 1000 < 1)
                                {
                                    this.WriteProgress?.Invoke(iMsgCnt);
                                }
                            }

                            oDelimRec = dr.NextRecord();
                            iCount++;
                        }

                        // Flush and Close run explicitly before the using block disposes the
                        // writer again.
                        dw.Flush();
                        dw.Close();
                        dw.Dispose();
                    }

                  dr.Close();
                  dr.Dispose();
                }
            }
            catch (DelimMaxFieldsException ex)
            {
                // Reader field overflow is reported as 114, with the approximate record number in
                // both the message and ErrRecNo.
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + iCount.ToString() + ".";
                this.Stats.ErrNo = 114;
                this.Stats.ErrRecNo = iCount;
                return 114;
            }
            catch (DbfFieldLengthException ex)
            {
                // A DbfFieldLengthException gives 115, again with the approximate record number.
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + iCount.ToString() + ".";
                this.Stats.ErrNo = 115;
                this.Stats.ErrRecNo = iCount;
                return 115;
            }
            catch (Exception ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + iCount.ToString() + ".";

                if (this.Options.Verbose)
                {
                    this.Stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                this.Stats.ErrNo = 1;
                this.Stats.ErrRecNo = iCount;

                return 1;
            }

            // ErrRecNo is cleared only on success. Each failure path above sets it.
            this.Stats.ErrRecNo = 0;

            return 0;
        }

        /// <summary>
        /// Writes fixed-length text with the record reader and a .fmt layout file. Numbering and
        /// the header skip work as in Delim2Dbf. It returns 114 for reader field overflow and 1 for
        /// other failures.
        /// </summary>
        public int Delim2FixedText(string sInFile, string sOutFile)
        {
            // Record number for numbered columns and error reports. It counts from the first
            // NextRecord, as in Delim2Dbf.
            int recordCount = 0;
            this.Stats.RecordsConverted = 0;

            try
            {
                string delim = System.Text.Encoding.Default.GetString(new byte[] { this.Options.DelimOptions.FieldDelimiter });
                string rs = this.Options.DelimOptions.RecordDelimiterStringVal;

                DelimHeader hdr = new DelimHeader(delim, rs, '\"'.ToString(), DelimQuoteText.QuoteIfNeeded);

                foreach (RecordColumnStats cs in this.Stats.RecStats.OutputColumnStats)
                {
                    hdr.AddField(new DelimField(cs.ColumnName, cs.Width));
                }

                using (DelimReader dr = new DelimReader(sInFile, hdr))
                {
                    using (FixedWriter fw = new FixedWriter(sOutFile, true))
                    {
                        if (fw == null)
                        {
                            this.Stats.ErrMsg = "Could not create Fixed Writer";
                            this.Stats.ErrNo = 1;

                            return 1;
                        }

                        // As with the DBF writer, creation problems arrive through ErrNo and
                        // ErrMsg and are returned unchanged.
                        if (fw.ErrNo != 0)
                        {
                            this.Stats.ErrMsg = fw.ErrMsg;
                            this.Stats.ErrNo = fw.ErrNo;

                            return this.Stats.ErrNo;
                        }

                        for (int ix = 0; ix < this.Stats.RecStats.OutputColumnStats.Count; ix++)
                        {
                            string sCleanName = ConvertBase.ApplyFieldNameMode(this.Stats.RecStats.OutputColumnStats[ix].ColumnName, this.Options.FieldnameMode);

                            // Zero-width columns are widened to 1 unless blank columns are
                            // omitted. Omitted columns get no layout field and so no slot in the
                            // record.
                            if (this.Stats.RecStats.OutputColumnStats[ix].Width < 1 && !this.Options.OmitBlankColumns)
                            {
                                this.Stats.RecStats.OutputColumnStats[ix].Width = 1;
                                this.Stats.RecStats.RecordLengthFound++;
                                this.Stats.RecStats.NonemptyColumns++;
                                fw.Header.AddField(sCleanName, FieldType.Character, this.Stats.RecStats.OutputColumnStats[ix].Width, 0);
                            }
                            else if (this.Stats.RecStats.OutputColumnStats[ix].Width > 0)
                            {
                                fw.Header.AddField(sCleanName, FieldType.Character, this.Stats.RecStats.OutputColumnStats[ix].Width, 0);
                            }
                        }

                        // The structure is locked after the EOR field is added and before the
                        // layout is written, so the .fmt matches the records.
                        this.AddEorIfNeeded(fw.Header);
                        fw.Header.StructureLocked = true;

                        fw.Header.WriteFmtToFile(Path.ChangeExtension(sOutFile, ".fmt"));

                        DelimRecord oDelimRec = dr.NextRecord();
                        recordCount++;

                        if (this.Options.HasHeaderRow)
                        {
                            oDelimRec = dr.NextRecord();
                        }

                        // iCount counts written records for progress only. recordCount drives the
                        // numbering.
                        int iCount = 0;
                        int iDbCol = 0;

                        while (oDelimRec != null)
                        {
                            FixedRecord oFixedRec = new FixedRecord(fw.Header.Fields, fw.Header.RecordLength, null);
                            iDbCol = 0;

                            for (int ix = 0; ix < this.Stats.RecStats.OutputColumnStats.Count; ix++)
                            {
                                if (this.Stats.RecStats.OutputColumnStats[ix].Width > 0)
                                {
                                    if (this.Stats.RecStats.OutputColumnStats[ix].Appended)
                                    {
                                        if (this.Stats.RecStats.OutputColumnStats[ix].Numbered
                                                || (this.Stats.RecStats.OutputColumnStats[ix].DefaultValue != null
                                                    && this.Stats.RecStats.OutputColumnStats[ix].DefaultValue.Length > 0))
                                        {
                                            string sDefault;

                                            if (this.Stats.RecStats.OutputColumnStats[ix].Numbered)
                                            {
                                                sDefault = recordCount.ToString();
                                            }
                                            else
                                            {
                                                sDefault = this.Stats.RecStats.OutputColumnStats[ix].DefaultValue;

                                                if (sDefault.Length > this.Stats.RecStats.OutputColumnStats[ix].Width)
                                                {
                                                    sDefault = sDefault.Substring(0,
                                                        this.Stats.RecStats.OutputColumnStats[ix].Width);
                                                }
                                            }

                                            oFixedRec.SetValue(iDbCol, sDefault);
                                            iDbCol++;

                                            continue;
                                        }
                                    }

                                    // Unlike the DBF path, no 254-byte cut is applied. The value
                                    // is passed as read.
                                    oFixedRec.SetValue(iDbCol, oDelimRec.StringValue(ix));

                                    iDbCol++;
                                }
                            }

                            fw.AddRecord(oFixedRec);
                            this.Stats.RecordsConverted++;

                            if (this.Options.Verbose)
                            {
                                if (++iCount % 1000 < 1)
                                {
                                    this.WriteProgress?.Invoke(iCount);
                                }
                            }

                            oDelimRec = dr.NextRecord();
                            recordCount++;
                        }

                        fw.Flush();
                        fw.Close();
                        fw.Dispose();
                    }

                  dr.Close();
                  dr.Dispose();
                }
            }
            catch (DelimMaxFieldsException ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + recordCount.ToString() + ".";
                this.Stats.ErrNo = 114;
                this.Stats.ErrRecNo = recordCount;
                return 114;
            }
            catch (Exception ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + recordCount.ToString() + ".";

                if (this.Options.Verbose)
                {
                    this.Stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                this.Stats.ErrNo = 1;
                this.Stats.ErrRecNo = recordCount;

                return 1;
            }

            this.Stats.ErrRecNo = 0;

            return 0;
        }

        /// <summary>
        /// Byte-level load into a SQLite table. The table is dropped and recreated with varchar
        /// columns, and a companion "&lt;table&gt;.s" table describes each column. All rows are
        /// inserted in one transaction.
        /// </summary>
        public int Delim2SQLiteNonRfc(string sInFile, string sOutFile, string sTableName)
        {
            // This path never increments RecordsConverted.
            this.Stats.RecordsConverted = 0;
            try
            {
                FileStream fsInput = null;

                try
                {
                    fsInput = new FileStream(
                        sInFile,
                        FileMode.Open,
                        FileAccess.Read);
                }
                catch (Exception ex)
                {
                    this.Stats.ErrMsg = ex.Message;
                    this.Stats.ErrNo = 100;

                    return 100;
                }

                // An empty output path skips the load and returns 0.
                if (sOutFile.Length > 0)
                {
                    // OpenConnection opens the database named by sOutFile, and the using block
                    // closes it when the load ends.
                    using (SQLiteConnection cnxn = ConvertBase.OpenConnection(sOutFile))
                    {
                        fsInput.Position = 0;

                        if (fsInput.Position != 0)
                        {
                            this.Stats.ErrMsg += "Cannot reset source file " + sInFile
                                + " for input\n";
                            this.Stats.ErrNo = 100;

                            return 100;
                        }

                        int iF = 1;
                        int ixBytes = 0;
                        bool bEndOfRecord = false;
                        byte ch = 0;
                        int iNextChar;
                        int ixStart = 0;

                        ixBytes = 0;
                        iF = 1;

                        // Header bytes are read and dropped here. The structure table's origname
                        // comes from the Row1Value saved during analysis.
                        if (this.Options.HasHeaderRow)
                        {
                            while (!bEndOfRecord)
                            {
                                iNextChar = this.GetNextChar(ref ch, ref fsInput, iF);

                                if (iNextChar <= -8)
                                {
                                    if (iNextChar == -16
                                        || iNextChar == -8
                                        )
                                    {
                                        continue;
                                    }
                                }
                                else if (iNextChar == -4)
                                {
                                    iF++;

                                    if (iF > 1024)
                                    {
                                        this.Stats.ErrMsg = "Warning!  Too many fields! (missing eoln markers?)";
                                        this.Stats.ErrNo = 101;

                                        return 101;
                                    }

                                    continue;
                                }
                                else if (iNextChar == -2 || iNextChar == -1)
                                {
                                    iF = 1;
                                    bEndOfRecord = true;

                                    continue;
                                }
                            }
                        }

                        // As in the fixed paths, zero-width columns are widened unless
                        // OmitBlankColumns is set, so they become varchar(1) columns.
                        if (!this.Options.OmitBlankColumns)
                        {
                            iF = 1;

                            while (iF <= this.Stats.NumberOfColumns)
                            {
                                if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width < 1)
                                {
                                    this.Stats.RecStats.OutputColumnStats[iF - 1].Width = 1;
                                    this.Stats.RecStats.RecordLengthFound++;
                                    this.Stats.RecStats.NonemptyColumns++;
                                }

                                iF++;
                            }
                        }

                        ixBytes = 0;
                        iF = 1;

                        using (SQLiteCommand cmd = new SQLiteCommand(cnxn))
                        {
                            // SQLite applies a page size change only before the database has
                            // content, so this takes effect only for a new file.
                            cmd.CommandText = "PRAGMA page_size = 32768";
                            cmd.ExecuteNonQuery();

                            // Existing tables of the same name are dropped, so each load replaces
                            // the earlier data and structure rows.
                            cmd.CommandText = "DROP TABLE IF EXISTS " + QuoteIdentifier(sTableName);
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "DROP TABLE IF EXISTS " + QuoteIdentifier(sTableName + ".s");
                            cmd.ExecuteNonQuery();

                            // The structure table is created first and filled inside the column
                            // loop. The data table's CREATE runs after that loop.
                            cmd.CommandText =
                            "CREATE TABLE " + QuoteIdentifier(sTableName + ".s") + " (columnpos INTEGER, columnname TEXT, origname TEXT, columntype TEXT, xbasetype TEXT, length INTEGER, precision INTEGER, fillcnt INTEGER, recordcnt INTEGER)";
                            cmd.ExecuteNonQuery();

                            // Only columns with a positive width appear in the CREATE statement
                            // and the structure table.
                            string sTableStmt = "CREATE TABLE " + QuoteIdentifier(sTableName) + " (";

                            using (SQLiteCommand cmd2 = new SQLiteCommand(cnxn))
                            {
                                string sIns = "INSERT INTO " + QuoteIdentifier(sTableName + ".s") + " (columnpos, columnname, origname, columntype, xbasetype, length, precision, fillcnt, recordcnt)"
                                    + " VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";

                                cmd2.CommandText = sIns;

                                // Nine positional parameters match the nine ? placeholders of the
                                // INSERT, in the same order.
                                SQLiteParameter p1Col = cmd2.CreateParameter();
                                SQLiteParameter p2Field = cmd2.CreateParameter();
                                SQLiteParameter p3OrigField = cmd2.CreateParameter();
                                SQLiteParameter p4SQLTypeName = cmd2.CreateParameter();
                                SQLiteParameter p5XbaseType = cmd2.CreateParameter();
                                SQLiteParameter p6Length = cmd2.CreateParameter();
                                SQLiteParameter p7Precision = cmd2.CreateParameter();
                                SQLiteParameter p8Fillcnt = cmd2.CreateParameter();
                                SQLiteParameter p9Recordcnt = cmd2.CreateParameter();

                                cmd2.Parameters.Add(p1Col);
                                cmd2.Parameters.Add(p2Field);
                                cmd2.Parameters.Add(p3OrigField);
                                cmd2.Parameters.Add(p4SQLTypeName);
                                cmd2.Parameters.Add(p5XbaseType);
                                cmd2.Parameters.Add(p6Length);
                                cmd2.Parameters.Add(p7Precision);
                                cmd2.Parameters.Add(p8Fillcnt);
                                cmd2.Parameters.Add(p9Recordcnt);

                                iF = 1;
                                ixStart = 1;

                                while (iF <= this.Stats.NumberOfColumns)
                                {
                                    if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width > 0)
                                    {
                                        // A comma goes before every column except the first, which
                                        // is found by checking whether the statement still ends
                                        // with the opening bracket.
                                        if (!sTableStmt.EndsWith("("))
                                        {
                                            sTableStmt += ", ";
                                        }

                                        // Each kept column is declared as varchar of its analysed
                                        // width.
                                        sTableStmt += (QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iF - 1].ColumnName)
                                            + " varchar(" + this.Stats.RecStats.OutputColumnStats[iF - 1].Width + ")");

                                        // columnpos is the 1-based position among all columns, so
                                        // omitted columns leave gaps in the numbering.
                                        p1Col.Value = iF.ToString();
                                        p2Field.Value = this.Stats.RecStats.OutputColumnStats[iF - 1].ColumnName;

                                        if (this.Options.HasHeaderRow)
                                        {
                                            // Row1Value holds raw header text only when the full
                                            // analysis ran with a header row.
                                            p3OrigField.Value = this.Stats.RecStats.OutputColumnStats[iF - 1].Row1Value;
                                        }
                                        else
                                        {
                                            p3OrigField.Value = "";
                                        }

                                        p4SQLTypeName.Value = "varchar";
                                        p5XbaseType.Value = "C";
                                        p6Length.Value = this.Stats.RecStats.OutputColumnStats[iF - 1].Width.ToString();
                                        p7Precision.Value = 0;
                                        p8Fillcnt.Value = this.Stats.RecStats.OutputColumnStats[iF - 1].FillCount.ToString();
                                        p9Recordcnt.Value = this.Stats.RecStats.OutputColumnStats[iF - 1].RecordCount.ToString();

                                        cmd2.ExecuteNonQuery();
                                    }

                                    ixStart += this.Stats.RecStats.OutputColumnStats[iF++ - 1].Width;
                                }
                            }

                            // For example, columns NAME of width 10 and CITY of width 20 give
                            // CREATE TABLE "t" ("NAME" varchar(10), "CITY" varchar(20)).
                            cmd.CommandText = sTableStmt + ")";
                            cmd.ExecuteNonQuery();
                        }

                        ixBytes = 0;
                        ixStart = 0;
                        iF = 1;

                        // All rows share one transaction, committed once after the last row. An
                        // exception before the commit leaves the transaction uncommitted when it
                        // is disposed.
                        using (SQLiteTransaction trans = cnxn.BeginTransaction())
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand(cnxn))
                            {
                                // For example, NAME at width 10 with input width 15 gives INSERT
                                // INTO "t" ("NAME") VALUES (substr(?, 1, 10)).
                                string sTableStmt = "INSERT INTO " + QuoteIdentifier(sTableName) + " (";
                                string sValGetStmt = "";

                                iF = 1;

                                for (; iF <= this.Stats.NumberOfColumns; iF++)
                                {
                                    // Columns of width 0 are not in the table, as CREATE TABLE
                                    // leaves them out.
                                    if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width < 1)
                                    {
                                        continue;
                                    }

                                    if (!sTableStmt.EndsWith("("))
                                    {
                                        sTableStmt += ", ";
                                        sValGetStmt += ", ";
                                    }

                                    sTableStmt += QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iF - 1].ColumnName);

                                    // When the output width is less than the input width for a
                                    // character column, the value is cut in SQL with substr.
                                    if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width < this.Stats.RecStats.OutputColumnStats[iF - 1].InputWidth
                                        && this.Stats.RecStats.OutputColumnStats[iF - 1].FieldDataType == FieldType.Character)
                                    {
                                        sValGetStmt += ("substr(?, 1, " + this.Stats.RecStats.OutputColumnStats[iF - 1].Width + ")");
                                    }
                                    else
                                    {
                                        sValGetStmt += "?";
                                    }
                                }

                                sTableStmt += (") VALUES (" + sValGetStmt + ")");

                                cmd.CommandText = sTableStmt;

                                // Parameters are positional, one per column, and filled byte by
                                // byte as fields are read. Only those of positive width are bound.
                                SQLiteParameter[] arParms = new SQLiteParameter[this.Stats.NumberOfColumns];

                                iF = 1;

                                for (; iF <= this.Stats.NumberOfColumns; iF++)
                                {
                                    // Every column gets a parameter object so that arParms can be
                                    // indexed by iF - 1, but only the bound ones reach the
                                    // statement.
                                    arParms[iF - 1] = new SQLiteParameter();

                                    if (this.Stats.RecStats.OutputColumnStats[iF - 1].Width > 0)
                                    {
                                        cmd.Parameters.Add(arParms[iF - 1]);
                                    }
                                }

                                iF = 1;

                                ixBytes = 0;
                                bEndOfRecord = false;

                                // The scan runs until GetNextChar reports end of input.
                                while (!bEndOfRecord)
                                {
                                    iNextChar = this.GetNextChar(ref ch, ref fsInput, iF);

                                    if (iNextChar <= -8)
                                    {
                                        if (iNextChar == -16
                                             || iNextChar == -8
                                             )
                                        {
                                            continue;
                                        }
                                    }
                                    else if (iNextChar == -4)
                                    {
                                        // Moving to the next field needs no other action, because
                                        // the bytes were already appended to that field's
                                        // parameter.
                                        ixBytes = 0;

                                        if (++iF > 1024)
                                        {
                                            this.Stats.ErrMsg = "Warning!  Too many fields! (missing eoln markers?)";
                                            this.Stats.ErrNo = 101;

                                            return 101;
                                        }
                                        continue;
                                    }
                                    else if (iNextChar == -2)
                                    {
                                        // ixStart counts records for ECFail and for numbering, so
                                        // the first data record is 1.
                                        ixStart++;

                                        if (this.Stats.DelimStats.ProbableColCnt > 0
                                            && iF != this.Stats.DelimStats.ProbableColCnt)
                                        {
                                            int[] aiPair = new int[] { ixStart, iF };
                                            this.Stats.DelimStats.ECFail.Add(aiPair);
                                        }

                                        // Appended columns past the last field read get the record
                                        // number or their default before the row is inserted.
                                        while (++iF <= this.Stats.NumberOfColumns)
                                        {
                                            if (this.Stats.RecStats.OutputColumnStats[iF - 1].Appended)
                                            {
                                                if (this.Stats.RecStats.OutputColumnStats[iF - 1].Numbered
                                                    || (this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue != null
                                                          && this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue.Length > 0))
                                                {
                                                    ixBytes = 0;

                                                    string sDefault;

                                                    if (this.Stats.RecStats.OutputColumnStats[iF - 1].Numbered)
                                                    {
                                                        sDefault = ixStart.ToString();
                                                    }
                                                    else
                                                    {
                                                        sDefault = this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue;

                                                        if (sDefault.Length > this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                                        {
                                                            sDefault = sDefault.Substring(0,
                                                                this.Stats.RecStats.OutputColumnStats[iF - 1].Width);
                                                        }
                                                    }

                                                    arParms[iF - 1].Value = sDefault;
                                                }
                                            }
                                        }

                                        cmd.ExecuteNonQuery();

                                        iF = 1;

                                        // Parameters are reset to "" so fields missing from the
                                        // next record are stored as empty strings, not as values
                                        // left from the previous row.
                                        for (; iF <= this.Stats.NumberOfColumns; iF++)
                                        {
                                            arParms[iF - 1].Value = "";
                                        }

                                        ixBytes = 0;
                                        iF = 1;

                                        if (this.Options.Verbose && ixStart % 1000 < 1)
                                        {
                                            this.WriteProgress?.Invoke(ixStart);
                                        }

                                        continue;
                                    }
                                    else if (iNextChar == -1)
                                    {
                                        bEndOfRecord = true;

                                        // A trailing empty line at end of input is not inserted.
                                        if (ixBytes <= 0 && iF == 1)
                                        {
                                            continue;
                                        }

                                        ixStart++;

                                        if (this.Stats.DelimStats.ProbableColCnt > 0
                                            && iF != this.Stats.DelimStats.ProbableColCnt)
                                        {
                                            int[] aiPair = new int[] { ixStart, iF };
                                            this.Stats.DelimStats.ECFail.Add(aiPair);
                                        }

                                        while (++iF <= this.Stats.NumberOfColumns)
                                        {
                                            if (this.Stats.RecStats.OutputColumnStats[iF - 1].Appended)
                                            {
                                                if ((this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue != null
                                                        && this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue.Length > 0)
                                                    || this.Stats.RecStats.OutputColumnStats[iF - 1].Numbered)
                                                {
                                                    ixBytes = 0;

                                                    string sDefault;

                                                    if (this.Stats.RecStats.OutputColumnStats[iF - 1].Numbered)
                                                    {
                                                        sDefault = ixStart.ToString();
                                                    }
                                                    else
                                                    {
                                                        sDefault = this.Stats.RecStats.OutputColumnStats[iF - 1].DefaultValue;

                                                        if (sDefault.Length > this.Stats.RecStats.OutputColumnStats[iF - 1].Width)
                                                        {
                                                            sDefault = sDefault.Substring(0,
                                                                this.Stats.RecStats.OutputColumnStats[iF - 1].Width);
                                                        }
                                                    }

                                                    arParms[iF - 1].Value = sDefault;
                                                }
                                            }
                                        }

                                        cmd.ExecuteNonQuery();

                                        iF = 1;

                                        for (; iF <= this.Stats.NumberOfColumns; iF++)
                                        {
                                            arParms[iF - 1].Value = "";
                                        }

                                        ixBytes = 0;
                                        iF = 1;

                                        if (this.Options.Verbose && ixStart % 1000 < 1)
                                        {
                                            this.WriteProgress?.Invoke(ixStart);
                                        }

                                        continue;
                                    }

                                    byte[] chVal = new byte[1];
                                    chVal[0] = ch;

                                    // Each byte is decoded on its own with the system default code
                                    // page. Multi-byte characters are therefore not kept together.
                                    arParms[iF - 1].Value += System.Text.Encoding.Default.GetString(chVal);
                                    // ixBytes marks that the current record holds data, which the
                                    // end-of-input test relies on.
                                    ixBytes++;
                                }
                            }

                            trans.Commit();
                        }

                        fsInput.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                this.Stats.ErrMsg = ex.Message;

                if (this.Options.Verbose)
                {
                    this.Stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                this.Stats.ErrNo = 1;
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Loads into a SQLite table with the record reader. It creates the typed table, plus the
        /// "&lt;table&gt;.s" structure table when that option is set, then DelimToSQLiteWrite
        /// inserts the rows. It returns 114, 115 or 1 on failure, with ErrRecNo set.
        /// </summary>
        public int Delim2SQLite(string sInFile, string sOutFile, string sTableName)
        {
            int recordCount = 0;
            this.Stats.RecordsConverted = 0;

            // NumberOfColumns is reset to the output column count, appended columns included.
            // Every loop below uses it.
            this.Stats.NumberOfColumns = this.Stats.RecStats.OutputColumnStats.Count;

            string delim = System.Text.Encoding.Default.GetString(new byte[] { this.Options.DelimOptions.FieldDelimiter });
            string rs = this.Options.DelimOptions.RecordDelimiterStringVal;

            DelimHeader hdr = new DelimHeader(delim, rs, '\"'.ToString(), DelimQuoteText.QuoteIfNeeded);

            // Only columns that have an input position are reader fields. Appended columns have a
            // negative position and are filled from options instead.
            foreach (RecordColumnStats cs in this.Stats.RecStats.InputColumnStats)
            {
                if (cs.InputPosition >= 0)
                {
                    hdr.AddField(new DelimField(cs.ColumnName, cs.Width));
                }
            }

            // The reader is created before the try, so an exception from its constructor reaches
            // the caller rather than becoming a return code. On every later path the finally block
            // closes it.
            DelimReader dr = new DelimReader(sInFile, hdr);

            try
            {
                // An empty output path skips the load, but the finally block still closes the
                // reader.
                if (sOutFile.Length > 0)
                {
                    // The first record is read and counted as 1 before any header is skipped, so
                    // record numbering starts at 1 for the first data row.
                    DelimRecord oDelimRec = dr.NextRecord();
                    recordCount++;

                    using (SQLiteConnection cnxn = ConvertBase.OpenConnection(sOutFile))
                    {
                        int iD = 1;

                        if (this.Options.HasHeaderRow)
                        {
                            oDelimRec = dr.NextRecord();
                        }
                        if (!this.Options.OmitBlankColumns)
                        {
                            iD = 1;

                            while (iD <= this.Stats.NumberOfColumns)
                            {
                                if (this.Stats.RecStats.OutputColumnStats[iD - 1].Width < 1)
                                {
                                    this.Stats.RecStats.OutputColumnStats[iD - 1].Width = 1;
                                    this.Stats.RecStats.RecordLengthFound++;
                                    this.Stats.RecStats.NonemptyColumns++;
                                }

                                iD++;
                            }
                        }

                        using (SQLiteCommand cmd = new SQLiteCommand(cnxn))
                        {
                            cmd.CommandText = "PRAGMA page_size = 32768";
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "DROP TABLE IF EXISTS " + QuoteIdentifier(sTableName);
                            cmd.ExecuteNonQuery();

                            // The structure table is dropped and rebuilt only when the option is
                            // set. Otherwise any existing one is left as it is.
                            if (this.Options.SQLiteOptions.CreateSQLiteStructureTable)
                            {
                                cmd.CommandText = "DROP TABLE IF EXISTS " + QuoteIdentifier(sTableName + ".s");
                                cmd.ExecuteNonQuery();

                                cmd.CommandText =
                                "CREATE TABLE " + QuoteIdentifier(sTableName + ".s") + " (columnpos INTEGER, columnname TEXT, origname TEXT, columntype TEXT, xbasetype TEXT, length INTEGER, precision INTEGER, fillcnt INTEGER, recordcnt INTEGER)";
                                cmd.ExecuteNonQuery();
                            }

                            int ixStart = 0;
                            string sTableStmt = "CREATE TABLE " + QuoteIdentifier(sTableName) + " (";

                            using (SQLiteCommand cmd2 = new SQLiteCommand(cnxn))
                            {
                                string sIns = "INSERT INTO " + QuoteIdentifier(sTableName + ".s") + " (columnpos, columnname, origname, columntype, xbasetype, length, precision, fillcnt, recordcnt)"
                                    + " VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";

                                cmd2.CommandText = sIns;

                                SQLiteParameter p1Col = cmd2.CreateParameter();
                                SQLiteParameter p2Field = cmd2.CreateParameter();
                                SQLiteParameter p3OrigField = cmd2.CreateParameter();
                                SQLiteParameter p4SQLTypeName = cmd2.CreateParameter();
                                SQLiteParameter p5XbaseType = cmd2.CreateParameter();
                                SQLiteParameter p6Length = cmd2.CreateParameter();
                                SQLiteParameter p7Precision = cmd2.CreateParameter();
                                SQLiteParameter p8Fillcnt = cmd2.CreateParameter();
                                SQLiteParameter p9Recordcnt = cmd2.CreateParameter();

                                cmd2.Parameters.Add(p1Col);
                                cmd2.Parameters.Add(p2Field);
                                cmd2.Parameters.Add(p3OrigField);
                                cmd2.Parameters.Add(p4SQLTypeName);
                                cmd2.Parameters.Add(p5XbaseType);
                                cmd2.Parameters.Add(p6Length);
                                cmd2.Parameters.Add(p7Precision);
                                cmd2.Parameters.Add(p8Fillcnt);
                                cmd2.Parameters.Add(p9Recordcnt);

                                iD = 1;
                                ixStart = 1;

                                while (iD <= this.Stats.NumberOfColumns)
                                {
                                    if (this.Stats.RecStats.OutputColumnStats[iD - 1].Width > 0)
                                    {
                                        if (!sTableStmt.EndsWith("("))
                                        {
                                            sTableStmt += ", ";
                                        }

                                        // Integer columns map to INTEGER (optionally the primary
                                        // key), logical columns to INTEGER, numeric types to REAL,
                                        // and everything else to TEXT.
                                        switch (this.Stats.RecStats.OutputColumnStats[iD - 1].FieldDataType)
                                        {
                                            case FieldType.Integer:
                                                // IntegerPrimaryKey makes this column the table's
                                                // INTEGER PRIMARY KEY, and
                                                // SQLiteAutoIncrementPrimaryKey adds AUTOINCREMENT
                                                // to it.
                                                if (this.Stats.RecStats.OutputColumnStats[iD - 1].IntegerPrimaryKey)
                                                {
                                                    if (this.Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey)
                                                    {
                                                        sTableStmt += (QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iD - 1].ColumnName)
                                                            + " INTEGER PRIMARY KEY AUTOINCREMENT");
                                                    }
                                                    else
                                                    {
                                                        sTableStmt += (QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iD - 1].ColumnName)
                                                            + " INTEGER PRIMARY KEY");
                                                    }
                                                }
                                                else
                                                {
                                                    sTableStmt += (QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iD - 1].ColumnName)
                                                        + " INTEGER");
                                                }
                                                break;

                                            case FieldType.Logical:
                                                sTableStmt += (QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iD - 1].ColumnName)
                                                    + " INTEGER");
                                                break;

                                            case FieldType.Double:
                                            case FieldType.Float:
                                            case FieldType.Numeric:
                                                sTableStmt += (QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iD - 1].ColumnName)
                                                    + " REAL");
                                                break;

                                            default:
                                                sTableStmt += (QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iD - 1].ColumnName)
                                                    + " TEXT");
                                                break;
                                        }

                                        p1Col.Value = iD.ToString();
                                        p2Field.Value = this.Stats.RecStats.OutputColumnStats[iD - 1].ColumnName;

                                        if (this.Options.HasHeaderRow)
                                        {
                                            p3OrigField.Value = this.Stats.RecStats.OutputColumnStats[iD - 1].Row1Value;
                                        }
                                        else
                                        {
                                            p3OrigField.Value = "";
                                        }

                                        // Type names come from SqlTypeName, and the single-letter
                                        // code from FieldTypeExtensions.ToChar.
                                        p4SQLTypeName.Value = this.Stats.RecStats.OutputColumnStats[iD - 1].FieldDataType.SqlTypeName();
                                        p5XbaseType.Value = SolleVo.Data.FieldTypeExtensions.ToChar(this.Stats.RecStats.OutputColumnStats[iD - 1].FieldDataType).ToString();
                                        p6Length.Value = this.Stats.RecStats.OutputColumnStats[iD - 1].Width.ToString();
                                        p7Precision.Value = this.Stats.RecStats.OutputColumnStats[iD - 1].FieldPrecision;
                                        p8Fillcnt.Value = this.Stats.RecStats.OutputColumnStats[iD - 1].FillCount.ToString();
                                        p9Recordcnt.Value = this.Stats.RecStats.OutputColumnStats[iD - 1].RecordCount.ToString();

                                        // Parameters are filled for every kept column but sent
                                        // only when the structure table exists.
                                        if (this.Options.SQLiteOptions.CreateSQLiteStructureTable)
                                        {
                                            cmd2.ExecuteNonQuery();
                                        }
                                    }

                                    ixStart += this.Stats.RecStats.OutputColumnStats[iD++ - 1].Width;
                                }
                            }

                            cmd.CommandText = sTableStmt + ")";
                            cmd.ExecuteNonQuery();
                        }

                        // The connection is closed here. DelimToSQLiteWrite opens its own, so the
                        // new table exists before the inserts.
                        iD = 1;
                    }

                    // The current record and recordCount go by ref. DelimToSQLiteWrite starts on
                    // the record already read, and the catch blocks here report the count it
                    // reached.
                    this.DelimToSQLiteWrite(ref dr, ref oDelimRec, ref recordCount, sTableName, this.Stats.NumberOfColumns);
                }
            }
            catch (DelimMaxFieldsException ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + recordCount.ToString() + ".";
                this.Stats.ErrNo = 114;
                this.Stats.ErrRecNo = recordCount;
                return 114;
            }
            catch (DbfFieldLengthException ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + recordCount.ToString() + ".";
                this.Stats.ErrNo = 115;
                this.Stats.ErrRecNo = recordCount;
                return 115;
            }
            catch (Exception ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + recordCount.ToString() + ".";

                if (this.Options.Verbose)
                {
                    this.Stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                this.Stats.ErrNo = 1;
                this.Stats.ErrRecNo = recordCount;

                return 1;
            }
            finally
            {
                // The reader is closed and disposed on every path, success or failure.
                dr.Close();
                dr.Dispose();
            }

            this.Stats.ErrRecNo = 0;

            return 0;
        }

        /// <summary>
        /// Appends rows to an existing SQLite table after checking that the input's structure
        /// matches it. Numbered columns, and autoincrement integer keys, continue from the largest
        /// value already in the table.
        /// </summary>
        public int DelimAppendToSQLite(string sInFile, string sOutFile, string sTableName)
        {
            int recordCount = 0;
            this.Stats.RecordsConverted = 0;

            this.Stats.NumberOfColumns = this.Stats.RecStats.OutputColumnStats.Count;

            string delim = System.Text.Encoding.Default.GetString(new byte[] { this.Options.DelimOptions.FieldDelimiter });
            string rs = this.Options.DelimOptions.RecordDelimiterStringVal;

            DelimHeader hdr = new DelimHeader(delim, rs, '\"'.ToString(), DelimQuoteText.QuoteIfNeeded);

            foreach (RecordColumnStats cs in this.Stats.RecStats.InputColumnStats)
            {
                if (cs.InputPosition >= 0)
                {
                    hdr.AddField(new DelimField(cs.ColumnName, cs.Width));
                }
            }

            DelimReader dr = new DelimReader(sInFile, hdr);

            try
            {
                if (sOutFile.Length > 0)
                {
                    DelimRecord oDelimRec = dr.NextRecord();
                    recordCount++;

                    // Threshold for LastNumberedVal: a stored maximum is used only when it is 1 or
                    // more.
                    int iRowsProcessed = 1;

                    // The connection opens Options.OutputFile. sOutFile is only tested for being
                    // non-empty.
                    using (SQLiteConnection cnxn = ConvertBase.OpenConnection(this.Options.OutputFile))
                    {
                        if (this.Options.HasHeaderRow)
                        {
                            oDelimRec = dr.NextRecord();
                        }

                        int iD = 1;

                        // A structure mismatch is thrown as a plain exception, so the method
                        // returns 1 with this message.
                        if (!ConvertBase.ValidateSQLiteAppendStructure(this.Options, this.Stats, sTableName, this.Stats.NumberOfColumns))
                        {
                            throw new Exception("Input file structure does not match existing database structure.");
                        }

                        iD = 1;

                        while (iD <= this.Stats.NumberOfColumns)
                        {
                            if (this.Stats.RecStats.OutputColumnStats[iD - 1].Width > 0)
                            {
                                // For columns that need continuing numbers, the current maximum is
                                // read. ifnull makes an empty table give 0.
                                if ((this.Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey
                                        && this.Stats.RecStats.OutputColumnStats[iD - 1].IntegerPrimaryKey)
                                   || (!this.Stats.RecStats.OutputColumnStats[iD - 1].IntegerPrimaryKey
                                      && this.Stats.RecStats.OutputColumnStats[iD - 1].Numbered))
                                {
                                    using (SQLiteCommand cmd = new SQLiteCommand(
                                        "SELECT ifnull(max("
                                                + QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iD - 1].ColumnName)
                                                + "), 0) FROM " + QuoteIdentifier(sTableName), cnxn))
                                    {
                                        // SQLite returns integers as 64-bit values, and
                                        // Convert.ToInt32 narrows the scalar to an int.
                                        int iVal = Convert.ToInt32(cmd.ExecuteScalar());

                                        // LastNumberedVal is raised only when the table already
                                        // holds a value of 1 or more. For example, a maximum of
                                        // 500 makes the first appended row 501, since the first
                                        // data row is record 1.
                                        if (iVal >= iRowsProcessed)
                                        {
                                            this.Stats.RecStats.OutputColumnStats[iD - 1].LastNumberedVal = iVal;
                                        }
                                    }
                                }
                            }

                            iD++;
                        }
                    }

                    // Rows are then inserted by the same writer used for a new table, starting on
                    // the record already read.
                    this.DelimToSQLiteWrite(ref dr, ref oDelimRec, ref recordCount, sTableName, this.Stats.NumberOfColumns);
                }
            }
            catch (DelimMaxFieldsException ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + recordCount.ToString() + ".";
                this.Stats.ErrNo = 114;
                this.Stats.ErrRecNo = recordCount;
                return 114;
            }
            catch (DbfFieldLengthException ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + recordCount.ToString() + ".";
                this.Stats.ErrNo = 115;
                this.Stats.ErrRecNo = recordCount;
                return 115;
            }
            catch (Exception ex)
            {
                this.Stats.ErrMsg = ex.Message + "\r\nNear record number " + recordCount.ToString() + ".";

                if (this.Options.Verbose)
                {
                    this.Stats.ErrMsg += "\r\n" + ex.StackTrace;
                }

                this.Stats.ErrNo = 1;
                this.Stats.ErrRecNo = recordCount;

                return 1;
            }
            finally
            {
                dr.Close();
                dr.Dispose();
            }

            this.Stats.ErrRecNo = 0;

            return 0;
        }

        /// <summary>
        /// Inserts every remaining record in one transaction. Only columns with positive width get
        /// a parameter, packed in order by ix. Rows whose values are all null or empty are skipped
        /// and not counted as converted.
        /// </summary>
        private int DelimToSQLiteWrite(ref DelimReader dr, ref DelimRecord oDelimRec, ref int iRecsRead, string sTableName, int iNumOutputCols)
        {
            // Counts every record seen, whether inserted or skipped, for progress.
            int iCount = 0;
            int iDbCol = 1;

            // A separate connection to Options.OutputFile, opened after the caller has closed its
            // own, so the table created there can be seen.
            using (SQLiteConnection cnxn = ConvertBase.OpenConnection(this.Options.OutputFile))
            {
                using (SQLiteTransaction trans = cnxn.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(cnxn))
                    {
                        string sTableStmt = "INSERT INTO " + QuoteIdentifier(sTableName) + " (";
                        string sValGetStmt = "";
                        // Number of columns with positive width. It is both the placeholder count
                        // and the length of the parameter array.
                        int iNonHeaders = 0;
                        // Becomes 2 after the first kept column, so commas precede only the later
                        // columns.
                        int iFirstCol = 1;

                        iDbCol = 1;

                        for (; iDbCol <= this.Stats.NumberOfColumns; iDbCol++)
                        {
                            if (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Width > 0)
                            {
                                if (iFirstCol > 1)
                                {
                                    sTableStmt += ", ";
                                    sValGetStmt += ", ";
                                }
                                else
                                {
                                    iFirstCol++;
                                }

                                sTableStmt += QuoteIdentifier(this.Stats.RecStats.OutputColumnStats[iDbCol - 1].ColumnName);

                                if (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Width < this.Stats.RecStats.OutputColumnStats[iDbCol - 1].InputWidth
                                    && this.Stats.RecStats.OutputColumnStats[iDbCol - 1].FieldDataType == FieldType.Character)
                                {
                                    sValGetStmt += ("substr(?, 1, " + this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Width + ")");
                                }
                                else
                                {
                                    sValGetStmt += "?";
                                }

                                iNonHeaders++;
                            }
                        }

                        sTableStmt += (") VALUES (" + sValGetStmt + ")");

                        cmd.CommandText = sTableStmt;

                        SQLiteParameter[] arParms = new SQLiteParameter[iNonHeaders];

                        int ix = 0;

                        iDbCol = 1;

                        for (; iDbCol <= this.Stats.NumberOfColumns; iDbCol++)
                        {
                            if (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Width > 0)
                            {
                                arParms[ix] = new SQLiteParameter();
                                ix++;
                            }
                        }

                        // Parameters are positional, so their order must match the column list
                        // built above.
                        cmd.Parameters.AddRange(arParms);

                        iDbCol = 1;

                        int iMsgCnt = 0;

                        // oDelimRec arrives already read. Each pass fills the parameters, inserts
                        // the row if it has data, and then reads the next record.
                        while (oDelimRec != null)
                        {
                            ix = 0;
                            // Stays true while every input value seen so far in this row is null
                            // or empty.
                            bool bAllNull = true;

                            iDbCol = 1;

                            for (; iDbCol <= this.Stats.NumberOfColumns; iDbCol++)
                            {
                                if (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Width > 0)
                                {
                                    // InputPosition indexes both InputColumnStats and the reader
                                    // record. A negative value means the column gets no value from
                                    // the reader.
                                    int iInputPosition = this.Stats.RecStats.OutputColumnStats[iDbCol - 1].InputPosition;
                                    object fldValue = null;

                                    if (iInputPosition >= 0)
                                    {
                                        try
                                        {
                                            // The value is read as the input column's type. A
                                            // value that fails to convert becomes null rather than
                                            // stopping the load.
                                            switch (this.Stats.RecStats.InputColumnStats[iInputPosition].FieldDataType)
                                            {
                                                case FieldType.Integer:
                                                    fldValue = oDelimRec.IntegerValue(iInputPosition);
                                                    break;
                                                case FieldType.Logical:
                                                    fldValue = oDelimRec.BooleanValue(iInputPosition);
                                                    break;
                                                case FieldType.Double:
                                                case FieldType.Float:
                                                case FieldType.Numeric:
                                                    fldValue = oDelimRec.DoubleValue(iInputPosition);
                                                    break;
                                                case FieldType.Date:
                                                case FieldType.DateTime:
                                                    fldValue = oDelimRec.DateTimeOffsetValue(iInputPosition);
                                                    break;
                                                case FieldType.Character:
                                                default:
                                                    fldValue = oDelimRec.Value(iInputPosition);
                                                    break;
                                            }
                                        }
                                        catch
                                        {
                                            fldValue = null;
                                        }

                                        // The value is converted to the output column's SQLite
                                        // type after reading.
                                        fldValue = ConvertBase.ToSQLiteFieldType(fldValue, this.Stats.RecStats.OutputColumnStats[iDbCol - 1].FieldDataType);

                                        if (bAllNull && fldValue != null && fldValue.ToString().Length > 0)
                                        {
                                            bAllNull = false;
                                        }
                                    }
                                    else if (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Appended)
                                    {
                                        if (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Numbered
                                            || (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].DefaultValue != null
                                                  && this.Stats.RecStats.OutputColumnStats[iDbCol - 1].DefaultValue.Length > 0))
                                        {
                                            if (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Numbered)
                                            {
                                                switch (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].FieldDataType)
                                                {
                                                    case FieldType.Integer:
                                                        // The numbered value is the record number plus any
                                                        // offset found for an append. For example, record 3
                                                        // with offset 500 gives 503.
                                                        fldValue = iRecsRead
                                                            + this.Stats.RecStats.OutputColumnStats[iDbCol - 1].LastNumberedVal;
                                                        break;

                                                    case FieldType.Double:
                                                    case FieldType.Float:
                                                    case FieldType.Numeric:
                                                        fldValue = (double)iRecsRead
                                                            + this.Stats.RecStats.OutputColumnStats[iDbCol - 1].LastNumberedVal;
                                                        break;

                                                    default:
                                                        fldValue = iRecsRead
                                                            + this.Stats.RecStats.OutputColumnStats[iDbCol - 1].LastNumberedVal;
                                                        // A numbered column of a text type gets the number
                                                        // as a string.
                                                        fldValue = fldValue.ToString();
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                switch (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].FieldDataType)
                                                {
                                                    case FieldType.Character:
                                                    default:
                                                        fldValue = this.Stats.RecStats.OutputColumnStats[iDbCol - 1].DefaultValue;

                                                        if (this.Stats.RecStats.OutputColumnStats[iDbCol - 1].DefaultValue.Length
                                                            > this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Width)
                                                        {
                                                            fldValue = this.Stats.RecStats.OutputColumnStats[iDbCol - 1].DefaultValue.Substring(0,
                                                                this.Stats.RecStats.OutputColumnStats[iDbCol - 1].Width);
                                                        }

                                                        break;
                                                }
                                            }
                                        }
                                    }

                                    // An appended column with neither a number nor a default gets
                                    // null.
                                    arParms[ix].Value = fldValue;
                                    ix++;
                                }
                            }

                            // The optional city-state-zip and zip parsing run only on rows that
                            // will be inserted and may change the parameter values.
                            if (!bAllNull)
                            {
                                if (this.Options.LastLineOptions.ParseCSZFields)
                                {
                                    ConvertBase.ParseCSZField(this.Options, ref arParms);
                                }

                                if (this.Options.LastLineOptions.ParseZipFields)
                                {
                                    ConvertBase.ParseZipField(this.Options, ref arParms);
                                }

                                cmd.ExecuteNonQuery();
                                // RecordsConverted counts inserted rows only.
                                this.Stats.RecordsConverted++;

                                iDbCol = 1;

                                for (; iDbCol <= iNonHeaders; iDbCol++)
                                {
                                    arParms[iDbCol - 1].Value = "";
                                }
                            }
                            else
                            {
                                // iMsgCnt counts the rows skipped as empty.
                                iMsgCnt++;
                            }

                            iDbCol = 1;
                            iCount++;

                            if (this.Options.Verbose && iCount % 1000 < 1)
                            {
                                this.WriteProgress?.Invoke(iCount);
                            }

                            // iRecsRead is the caller's counter, passed by ref, so numbering and
                            // the caller's error reports follow each record read.
                            oDelimRec = dr.NextRecord();
                            iRecsRead++;
                        }
                    }

                    // The commit runs once, after the last record. An exception before it goes up
                    // to the calling converter, whose handlers set the return code and ErrRecNo.
                    trans.Commit();
                }
            }

            // Failures are not turned into codes here. Exceptions go up to the calling converter.
            return 0;
        }

        /// <summary>
        /// Wraps a name in double quotes and doubles any inner quotes, so a"b becomes "a""b". A
        /// null name becomes "".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Refills inputBuf when it is used up, and strips a byte order mark at the start of the
        /// file. Sample mode reads only one block of 131072 bytes. When that block is used up, the
        /// buffer is replaced with zeros and iBufRemain stays at 0 or below, so GetNextChar reports
        /// end of input and analysis stops after the sample.
        /// </summary>
        private void ReBuf(ref FileStream fsIn)
        {
            // The position is taken before any read. It is 0 only on the first fill, which is the
            // only time a byte order mark can be present.
            long ixCur = fsIn.Position;

            // While bytes remain nothing is read, so most calls from GetNextChar only do the
            // byte-order check below, which applies at position 0.
            if (this.iBufRemain <= 0)
            {
                if (this.Options.AnalysisOptions.SampleOnly)
                {
                    // This is the second time the sample block has run out. No further read is
                    // made, which caps the sample.
                    if (this.iBufIndex > 0)
                    {
                        this.iBufIndex = 0;
                        this.inputBuf = new byte[32768];
                    }
                    else
                    {
                        // First sample fill: one read into a 131072-byte array.
                        inputBuf = new byte[32768 * 4];
                        this.iBufIndex = 0;
                        this.iBufRemain = fsIn.Read(this.inputBuf, 0, 32768 * 4);
                    }
                }
                else
                {
                    if (this.iBufIndex > 32768 && this.iBufRemain < 0)
                    {
                        this.iBufIndex = 32768 - this.iBufIndex;
                    }
                    else
                    {
                        this.iBufIndex = 0;
                    }

                    // In full mode the file is read in 32768-byte blocks until Read returns 0.
                    this.iBufRemain = fsIn.Read(this.inputBuf, 0, 32768);

                    if (this.iBufRemain == 0)
                    {
                        // A zeroed buffer keeps the look-ahead reads in GetNextChar from seeing
                        // stale bytes once the file has ended.
                        this.inputBuf = new byte[32768];
                    }
                }
            }

            // For an empty file the position stays 0 on later calls too, but the zeroed buffer
            // then matches no mark.
            if (ixCur == 0)
            {
                // FF FE is the UTF-16 little-endian mark, FE FF is big-endian, and EF BB BF is
                // UTF-8. The mark bytes are skipped so they never reach field data or column
                // names. The chosen encoding is later used to decode header names.
                if (this.inputBuf[0] == 255 && this.inputBuf[1] == 254)
                {
                    this.Stats.DelimStats.Encoding = System.Text.Encoding.Unicode;
                    // For example, a file that starts FF FE leaves iBufIndex at 2 and two fewer
                    // bytes counted as remaining.
                    this.iBufRemain -= 2;
                    this.iBufIndex += 2;
                }
                else if (this.inputBuf[0] == 254 && this.inputBuf[1] == 255)
                {
                    this.Stats.DelimStats.Encoding = System.Text.Encoding.BigEndianUnicode;
                    this.iBufRemain -= 2;
                    this.iBufIndex += 2;
                }
                else if (this.inputBuf[0] == 239 && this.inputBuf[1] == 187 && this.inputBuf[2] == 191)
                {
                    this.Stats.DelimStats.Encoding = System.Text.Encoding.UTF8;
                    this.iBufRemain -= 3;
                    this.iBufIndex += 3;
                }
            }
        }

        /// <summary>
        /// Reads one byte and classifies it. A return of 0 or more is a data byte. -16 is a control
        /// byte to skip, -8 is a quote that opens or closes a field, -4 ends a field, -2 ends a
        /// record, and -1 is end of input. Every caller relies on these codes, so they must stay in
        /// step.
        /// </summary>
        private int GetNextChar(ref byte ch, ref FileStream fsIn, int iFieldNo)
        {
            int iRtnCh = 0;

            // Refills first, so the byte taken below is current. At end of input iBufRemain stays
            // 0 or below.
            this.ReBuf(ref fsIn);

            if (this.iBufRemain > 0)
            {
                ch = this.inputBuf[this.iBufIndex];

                this.iBufIndex++;
                this.iBufRemain--;

                // Bytes below 32 are skipped unless ControlNormal is set. The delimiter checks
                // below still run, so a tab or CR used as a delimiter is recognised even though
                // the byte is a control byte.
                if (ch >= 32 || this.Options.DelimOptions.ControlNormal)
                {
                    iRtnCh = ch;
                }
                else
                {
                    iRtnCh = -16;
                }

                // Check for a record delimiter
                if (ch == this.Options.DelimOptions.RecordDelimiter[0])
                {
                    // A two-byte record delimiter can straddle the buffer boundary, so the buffer
                    // is refilled before the second byte is examined.
                    if (this.iBufRemain <= 0)
                    {
                        this.ReBuf(ref fsIn);
                    }

                    // If the first delimiter byte is not followed by the second one (for example a
                    // lone CR when the delimiter is CRLF), the byte stays data and the record goes
                    // on.
                    if (this.Options.DelimOptions.EolLen == 1
                         || (this.iBufRemain > 0 && this.inputBuf[this.iBufIndex]
                                == this.Options.DelimOptions.RecordDelimiter[1]))
                    {
                        // Consumes the second delimiter byte so it is not returned as data on the
                        // next call.
                        if (this.Options.DelimOptions.EolLen == 2)
                        {
                            this.iBufIndex++;
                            this.iBufRemain--;
                        }

                        // A record delimiter always ends quoting, so an unbalanced quote cannot
                        // swallow the rest of the file.
                        this.mbInQuote = false;
                        this.mbFirstChar = true;
                        iRtnCh = -2;
                    }
                    else
                    {
                        // A lone first delimiter byte keeps the value set above: data, or -16 when
                        // it is a control byte.
                        this.mbFirstChar = false;
                    }
                }
                // Check for a field delimiter
                else if (ch == this.Options.DelimOptions.FieldDelimiter)
                {
                    if (!this.mbInQuote)
                    {
                        // When NumColsOverride is set, the field delimiter after that field number
                        // ends the record. Any later delimiters on the line then start a new
                        // record.
                        if (iFieldNo == this.Options.DelimOptions.NumColsOverride)
                        {
                            // A NumColsOverride of 0 never matches here, because field numbers
                            // start at 1.
                            iRtnCh = -2;
                        }
                        else
                        {
                            iRtnCh = -4;
                        }

                        // mbFirstChar marks the start of a field. Only there can a quote open a
                        // quoted field.
                        this.mbFirstChar = true;
                    }
                    else
                    {
                        // Inside quotes the field delimiter is data and keeps its byte value.
                        this.mbFirstChar = false;
                    }
                }
                // Check for a dq char and the user's options
                else if (ch == '\"' && !this.Options.DelimOptions.QuotesNormal)
                {
                    // With QuotesNormal set, quotes skip this branch and are plain data.
                    if (!this.mbInQuote)
                    {
                        // A quote in the middle of an unquoted field is returned as an ordinary
                        // byte (34).
                        if (this.mbFirstChar)
                        {
                            this.mbFirstChar = false;
                            this.mbInQuote = true;
                            iRtnCh = -8;
                        }
                    }
                    else
                    {
                        // Looks one byte ahead to decide whether this quote closes the field. A
                        // closing quote must be followed by a field delimiter or a record
                        // delimiter.
                        if (this.iBufRemain <= 0)
                        {
                            this.ReBuf(ref fsIn);
                        }

                        // When the buffer is spent and ReBuf found no more input, this reads a
                        // zero from the replaced buffer.
                        byte chTest = this.inputBuf[this.iBufIndex];

                        // A quote followed by the field delimiter, or by a one-byte record
                        // delimiter, closes the field. The quote itself is dropped with -8.
                        if (chTest == this.Options.DelimOptions.FieldDelimiter
                                       || (chTest == this.Options.DelimOptions.RecordDelimiter[0]
                                            && this.Options.DelimOptions.EolLen == 1))
                        {
                            this.mbFirstChar = this.mbInQuote = false;
                            iRtnCh = -8;
                        }
                        else if (chTest == this.Options.DelimOptions.RecordDelimiter[0]
                                      && this.Options.DelimOptions.EolLen == 2)
                        {
                            byte byNextCh = 0;

                            // For a two-byte record delimiter both bytes after the quote must
                            // match. The second byte may lie past the buffer, so it is peeked from
                            // the stream and the position is put back.
                            if (this.iBufRemain >= 2)
                            {
                                byNextCh = this.inputBuf[this.iBufIndex + 1];
                            }
                            else
                            {
                                // ReadByte returns -1 at end of file, and in that case byNextCh
                                // stays 0.
                                int ixNext = fsIn.ReadByte();

                                if (ixNext >= 0)
                                {
                                    byNextCh = (byte)ixNext;
                                    // Steps the stream back so the peeked byte is read again by
                                    // the next ReBuf.
                                    fsIn.Position--;
                                }
                            }

                            if (byNextCh == this.Options.DelimOptions.RecordDelimiter[1])
                            {
                                this.mbFirstChar = this.mbInQuote = false;
                                iRtnCh = -8;
                            }
                            else
                            {
                                this.mbFirstChar = false;
                            }
                        }
                        else if (chTest == '\"' && iFieldNo == this.Options.DelimOptions.NumColsOverride)
                        {
                            // A quote followed by another quote, in the field numbered
                            // NumColsOverride, ends the record and the quoting together.
                            this.mbInQuote = false;
                            this.mbFirstChar = true;
                            iRtnCh = -2;
                        }
                        else if (this.iBufRemain == 0 && chTest == 0)
                        {
                            // A zero look-ahead with nothing left means this quote was the last
                            // byte of input, and -1 is returned for it.
                            this.mbInQuote = false;
                            this.mbFirstChar = true;
                            iRtnCh = -1;
                        }
                        else
                        {
                            // Any other quote inside a quoted field is kept as data.
                            this.mbFirstChar = false;
                        }
                    }
                }
                else
                {
                    // Any other byte ends the start-of-field state, so a later quote in this field
                    // is data.
                    this.mbFirstChar = false;
                }
            }
            else
            {
                // No bytes remain, so input has ended. Quote state is reset so a later pass over
                // the stream starts clean.
                iRtnCh = -1;
                this.mbInQuote = false;
                this.mbFirstChar = true;
            }

            return iRtnCh;
        }
        #region Universal methods

        public int ValidateBasicStructure()
        {
            // Only checks that the input path exists: 0 if it does, 100 if not.
            if (File.Exists(this.Options.InputFile))
            {
                return 0;
            }

            return 100;  // No File
        }

        /// <summary>
        /// Detects the delimiters first. Header detection runs only if that succeeds, because it
        /// needs the detected delimiters.
        /// </summary>
        public int DetermineParameters()
        {
            // Called with this converter's own Options and Stats, so the detected delimiters are
            // left where AnalyzeDelim reads them.
            int iStatus = DetermineDelim(this.Options, this.Stats);

            if (iStatus == 0)
            {
                // KnownFields supplies the slash-wrapped names that DetermineDelimHeader matches
                // against row 1.
                iStatus = this.DetermineDelimHeader(this.Options.InputFile, this.Options.KnownFields);
            }

            return iStatus;
        }

        public int AnalyzeContents()
        {
            // A full analysis, unless SampleOnly is still set in Options.
            return this.AnalyzeDelim();
        }

        /// <summary>
        /// SQLite output always uses the record-reader path here. The byte-level SQLite converter
        /// is not chosen by this dispatcher.
        /// </summary>
        public int ConvertFile()
        {
            switch (this.Options.OutputFileType)
            {
                case FileType.FileTypeCodes.DBF:
                    return this.Delim2Dbf(this.Options.InputFile, this.Options.OutputFile);

                case FileType.FileTypeCodes.Fixed:
                    return this.Delim2FixedText(this.Options.InputFile, this.Options.OutputFile);

                case FileType.FileTypeCodes.SQLite:
                    return this.Delim2SQLite(this.Options.InputFile, this.Options.OutputFile, this.Options.SQLiteOptions.TableName);
            }

            // Other output types have no converter here and throw.
            throw new NotSupportedException();
        }

        public int AppendData()
        {
            // Only SQLite output supports appending. Other types throw NotSupportedException.
            if (this.Options.OutputFileType == FileType.FileTypeCodes.SQLite)
            {
                return this.DelimAppendToSQLite(this.Options.InputFile, this.Options.OutputFile,
                    this.Options.SQLiteOptions.TableName);
            }

            throw new NotSupportedException();
        }

        #endregion

        #region IGarrorelFileConvert members

        // The COM-facing settings read and write the options and statistics this converter uses.
        public int ErrNo { get => this.Stats.ErrNo; set => this.Stats.ErrNo = value; }

        public string ErrMsg { get => this.Stats.ErrMsg; set => this.Stats.ErrMsg = value; }

        public string Report => this.Stats.Report;

        public string AppendFields { get => this.Options.AppendFields; set => this.Options.AppendFields = value; }

        /// <summary>
        /// A single byte, like the candidates DetermineDelim chooses from.
        /// </summary>
        public byte FieldDelimiter { get => this.Options.DelimOptions.FieldDelimiter; set => this.Options.DelimOptions.FieldDelimiter = value; }

        /// <summary>
        /// One or two bytes. GetNextChar examines index 1 only for a two-byte ending.
        /// </summary>
        public byte[] RecordDelimiter { get => this.Options.DelimOptions.RecordDelimiter; set => this.Options.DelimOptions.RecordDelimiter = value; }

        public bool QuotesNormal { get => this.Options.DelimOptions.QuotesNormal; set => this.Options.DelimOptions.QuotesNormal = value; }

        public bool ControlNormal { get => this.Options.DelimOptions.ControlNormal; set => this.Options.DelimOptions.ControlNormal = value; }

        /// <summary>
        /// As in the long AnalyzeDelim: true chooses DBF output, false fixed-length output.
        /// </summary>
        public bool IsDBF
        {
            get => this.Options.OutputFileType == FileType.FileTypeCodes.DBF;
            // Setting false chooses Fixed output even if SQLite was set before.
            set => this.Options.OutputFileType = value ? FileType.FileTypeCodes.DBF : FileType.FileTypeCodes.Fixed;
        }

        public bool HasHeaderRow { get => this.Options.HasHeaderRow; set => this.Options.HasHeaderRow = value; }

        public bool OmitBlankColumns { get => this.Options.OmitBlankColumns; set => this.Options.OmitBlankColumns = value; }

        public bool TruncateData { get => this.Options.DbfOptions.TruncateData; set => this.Options.DbfOptions.TruncateData = value; }

        public bool Verbose { get => this.Options.Verbose; set => this.Options.Verbose = value; }

        public bool ErrOnFieldCntNotEqual { get => this.Options.DelimOptions.ErrOnFieldCntNotEqual; set => this.Options.DelimOptions.ErrOnFieldCntNotEqual = value; }

        /// <summary>
        /// 0 turns the override off. A positive number makes the field delimiter after that field
        /// end the record.
        /// </summary>
        public int NumColsOverride { get => this.Options.DelimOptions.NumColsOverride; set => this.Options.DelimOptions.NumColsOverride = value; }

        public RecordStats RecStats { get => this.Stats.RecStats; set => this.Stats.RecStats = value; }

        /// <summary>
        /// The report event of IFileConvertEvents, raised by the statistics object.
        /// </summary>
        public event OutputStats.ReportCreatedHandler ReportCreated
        {
            // Handlers are attached to the Stats object, so they follow Stats rather than this
            // converter.
            add => this.Stats.ReportCreated += value;
            remove => this.Stats.ReportCreated -= value;
        }

        #endregion
    }
}
