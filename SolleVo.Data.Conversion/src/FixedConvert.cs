/*
 * Converts a fixed-width text file into a SQLite table, either creating the table from scratch or
 * appending to an existing one. AnalyzeContents must run first. It loads a field layout from
 * FixedInputHeader or a sibling .fmt file. AnalyzeFixed then fills the shared Stats.RecStats with
 * one output column per input field, plus any columns described in Options.AppendFields.
 * ConvertFile and AppendData read those column stats to build the CREATE TABLE or to check the
 * existing table. Both then call FixedToSQLiteWrite, which inserts every non-empty record inside
 * one transaction. Status returns through integer codes and through Stats.ErrNo and Stats.ErrMsg,
 * with 0 meaning success.
 */
using SolleVo.Data.Fixed;
using System;
using System.Data.SQLite;
using System.IO;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// The FixedConvert class implements the IFileConverter interface for Fixed Format Text input files.
    /// </summary>
    public class FixedConvert : ConvertBase, IFileConverter
    {
#pragma warning disable CS0067
        public event ConvertBase.ProgressHandler AnalyzeProgress;
        public event ConvertBase.ProgressHandler WriteProgress;
#pragma warning restore CS0067

        /// <summary>
        /// Field layout given to every FixedReader this class opens. It stays null until it is
        /// assigned through FixedInputHeader or filled by FixedInputFromFmt.
        /// </summary>
        private FixedHeader moFixedInputHeader;
        /// <summary>
        /// Options and Stats, which every method here uses, go to the ConvertBase constructor.
        /// Stats is the shared state: the analyze step fills it and the convert and append steps
        /// read it.
        /// </summary>
        public FixedConvert(ConvertOptions options, OutputStats stats) : base(options, stats)
        {
        }

        /// <summary>
        /// A FixedHeader object that represents the header of the input Fixed file.<br/>
        /// A value can be specified that describes the Fixed fields in the Fixed input file.<br/>
        /// If a non-null object has been specified, it will be used for the input of the Fixed file. Otherwise, each column will be investigated and the appropriate fields will be created.
        /// </summary>
        public FixedHeader FixedInputHeader
        {
            get => moFixedInputHeader;
            set => moFixedInputHeader = value;
        }

        /// <summary>
        /// Parse the FMT file associated. 
        /// </summary>
        /// <param name="fmtPath">Path of the FMT file</param>
        /// <returns></returns>
        public bool FixedInputFromFmt(string fmtPath)
        {
            // The result is true only when the file exists and parsing yields at least one field.
            var ret = false;
            if (File.Exists(fmtPath))
            {
                // The header is replaced before parsing, so an FMT file that yields no fields
                // still discards any header assigned earlier and leaves an empty one. A missing
                // file leaves the current header untouched.
                moFixedInputHeader = new FixedHeader();
                moFixedInputHeader.ReadFmtFromFile(fmtPath);
                if (moFixedInputHeader.Fields.Count > 0)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds Stats.RecStats from the reader's header rather than by scanning the data. Each
        /// header field becomes one output column that copies its length, name, type and precision.
        /// Appended columns are then added and the record-length totals computed. Returns 0 on
        /// success, 1 on an exception, or the reader's own ErrNo when the reader reports an error.
        /// </summary>
        public int AnalyzeFixed()
        {
            // Open the input Fixed file
            var oFixedInput = new FixedReader(Options.InputFile, moFixedInputHeader);
            // Ensure that the Fixed reader opened correctly
            if ((oFixedInput is null))
            {
                Stats.ErrMsg = "Could not create Fixed Reader";
                Stats.ErrNo = 1;
                return 1;
            }
            // A reader that was built but reports an error passes its code and message straight
            // into Stats, and that code becomes the return value.
            if (oFixedInput.ErrNo != 0)
            {
                Stats.ErrNo = oFixedInput.ErrNo;
                Stats.ErrMsg = oFixedInput.ErrMsg;

                return Stats.ErrNo;
            }

            try
            {
                // Setup the default/original column information using the input Fixed reader.
                var iNumCols = oFixedInput.Header.Fields.Count;
                // A closing end-of-record field holds the record delimiter, not a column.
                if (iNumCols > 0 && oFixedInput.Header.Fields[iNumCols - 1].FieldType == FieldType.EOR)
                    iNumCols--;
                // FirstMaxRow gets a fresh 1024-entry array on every analysis, so nothing from an
                // earlier run remains.
                Stats.FirstMaxRow = new int[1024];
                Stats.RecStats = new RecordStats(iNumCols);
                var iCol = 0;
                for (iCol = 0; iCol < iNumCols; iCol++)
                {
                    // Width and InputWidth both start at the field length. The write routine
                    // compares them later, so a Character column whose Width is lowered below
                    // InputWidth gets truncated by SQL substr.
                    Stats.RecStats.OutputColumnStats[iCol].Width = oFixedInput.Header.Fields[iCol].FieldLength;
                    Stats.RecStats.OutputColumnStats[iCol].InputWidth = oFixedInput.Header.Fields[iCol].FieldLength;

                    Stats.RecStats.OutputColumnStats[iCol].ColumnName = oFixedInput.Header.Fields[iCol].FieldName;
                    Stats.RecStats.OutputColumnStats[iCol].FieldDataType = oFixedInput.Header.Fields[iCol].FieldTypeChar.ToFieldType();
                    Stats.RecStats.OutputColumnStats[iCol].FieldPrecision = oFixedInput.Header.Fields[iCol].FieldPrecision;
                    // The reader's record count is cast to int and stored on every column, so each
                    // column reports the same count.
                    Stats.RecStats.OutputColumnStats[iCol].RecordCount = (int)oFixedInput.RecordCount;
                }
                // Setup Base Input Columns
                Stats.RecStats.InputColumnStats.Clear();
                // Order matters here. OrigColumnName and the clone in InputColumnStats are taken
                // before CreateValidFieldName rewrites the name, so input stats keep the raw
                // header name while output stats carry the rewritten one. Appended columns are
                // added after this loop, so they never appear in InputColumnStats.
                foreach (var ro in Stats.RecStats.OutputColumnStats)
                {
                    ro.OrigColumnName = ro.ColumnName;
                    Stats.RecStats.InputColumnStats.Add(ro.Clone());
                    // A null header name is left null instead of being passed to
                    // CreateValidFieldName.
                    if (ro.ColumnName != null)
                    {
                        ro.ColumnName = CreateValidFieldName(ro.ColumnName, Options);
                    }
                }

                // Handle any appended fields.
                if (Options.AppendFields.Length > 0)
                {
                    // Example entry "Batch:C6::X1" splits into name Batch, type text "C6", an
                    // empty third part and default "X1". The result is a six-wide column that is
                    // not numbered. At most 1024 comma-separated entries are taken.
                    var aFields = Options.AppendFields.Split(",".ToCharArray(), 1024);
                    for (int i = 0; i < aFields.Length; i++)
                    {
                        // Splitting into at most four parts leaves any further colons inside the
                        // default value, so "Stamp:C8::a:b" gives the default "a:b". An entry with
                        // fewer than two parts, such as a bare name, is ignored without any error.
                        var aField = aFields[i].Split(":".ToCharArray(), 4); // Field Name, Field Type[Width[.Precision]], <N>umbered, Default Value
                        if (aField != null && aField.Length >= 2)
                        {
                            RecordColumnStats oNewField = new RecordColumnStats();
                            oNewField.Appended = true;
                            for (int j = 0; j < aField.Length; j++)
                            {
                                switch (j)
                                {
                                    case 0: // Field Name
                                        oNewField.ColumnName = aField[j].Trim();
                                        break;
                                    case 1: // Type[Width[.Precision]]
                                        string sType = "";
                                        if (aField[j] != null && aField[j].Trim().Length > 0)
                                        {
                                            aField[j] = aField[j].Trim();
                                            // Leading non-digit characters form the type code and
                                            // the digits after them form the width. For example,
                                            // "N10.2" gives type "N", width 10 and precision 2.
                                            // With no leading letters, as in "12", the type
                                            // defaults to "C".
                                            while (aField[j].Length > 0 && !Char.IsDigit(aField[j], 0))
                                            {
                                                sType += aField[j].Substring(0, 1);
                                                aField[j] = aField[j].Remove(0, 1);
                                            }
                                            if (sType.Length < 1)
                                            {
                                                sType = "C";
                                            }
                                            // The type letters are turned into a FieldType by the
                                            // ToFieldType extension, the same conversion used for
                                            // header type characters.
                                            oNewField.FieldDataType = sType.ToFieldType();
                                            if (aField[j].Length > 0)
                                            {
                                                var aField2 = aField[j].Split(".".ToCharArray(), 2);
                                                if (aField2 != null && aField2.Length >= 1)
                                                {
                                                    // Convert.ToInt32 throws on text such as "10x". The
                                                    // exception reaches the outer catch, so the whole
                                                    // analysis fails with return code 1.
                                                    oNewField.Width = Convert.ToInt32(aField2[0]);
                                                    if (aField2.Length > 1)
                                                    {
                                                        oNewField.FieldPrecision = Convert.ToInt32(aField2[1]);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case 2: // <N>umbered
                                        // The letter N in either case, anywhere in the third part,
                                        // marks the column numbered, so even "no" does. An empty
                                        // third part leaves it unnumbered.
                                        if (aField[j].ToUpper().IndexOf("N") >= 0)
                                        {
                                            oNewField.Numbered = true;
                                        }
                                        break;
                                    default: // Default Value
                                        // Only index 3 reaches this branch, because the split
                                        // never yields more than four parts.
                                        oNewField.DefaultValue = aField[j];
                                        break;
                                }
                            }

                            // A column is added only when it has a non-empty name and a width
                            // above zero. A type part with no digits never sets Width, so the
                            // column depends on the width RecordColumnStats starts with.
                            if (oNewField.ColumnName.Length > 0 && oNewField.Width > 0)
                            {
                                Stats.RecStats.AddColumn(oNewField, false);
                            }
                            else
                            {
                                // The message is appended to ErrMsg with no separator and ErrNo
                                // becomes -1. Processing still continues and AnalyzeFixed still
                                // returns 0, so callers must check Stats.ErrNo as well as the
                                // return value.
                                Stats.ErrMsg += "Appended column does not meet minimum requirements";
                                Stats.ErrNo = -1;
                            }
                        }
                    }
                }

                // Check/update different field length qualities
                Stats.RecStats.NonemptyColumns = 0;
                Stats.RecStats.RecordLengthTruncated = 0;
                Stats.RecStats.RecordLengthFound = 0;
                for (iCol = 1; iCol <= Stats.RecStats.OutputColumnStats.Count; iCol++)
                {
                    Stats.RecStats.NonemptyColumns += Stats.RecStats.OutputColumnStats[iCol - 1].Width > 0 ? 1 : 0;
                    // Example: widths 300, 10 and 0 give NonemptyColumns 2, RecordLengthTruncated
                    // 254 + 10 + 0 = 264 and RecordLengthFound 310. No column adds more than 254
                    // to the truncated total.
                    Stats.RecStats.RecordLengthTruncated += Stats.RecStats.OutputColumnStats[iCol - 1].Width <= 254 ? Stats.RecStats.OutputColumnStats[iCol - 1].Width : 254;
                    Stats.RecStats.RecordLengthFound += Stats.RecStats.OutputColumnStats[iCol - 1].Width;
                }
                Stats.NumberOfColumns = Stats.RecStats.OutputColumnStats.Count;
                // The truncated total is used only for DBF output with TruncateData set; otherwise
                // the full total is used. Unless blank columns are omitted, OriginalColumnCount
                // minus OriginalNonemptyColumns is added on top.
                Stats.RecStats.RecordLength = (Options.OutputFileType == FileType.FileTypeCodes.DBF && Options.DbfOptions.TruncateData ? Stats.RecStats.RecordLengthTruncated : Stats.RecStats.RecordLengthFound)
                                                    + (Options.OmitBlankColumns ? 0 : Stats.RecStats.OutputColumnStats.OriginalColumnCount() - Stats.RecStats.OutputColumnStats.OriginalNonemptyColumns());

                // If instructed, adjust the Column Width to a predefined length and/or quote string fields.
                DefaultFieldnames(Stats);

                // Setup the Stats class portion
                if (Options.AnalysisOptions.SampleOnly is false)
                {
                    // In sample-only mode the report is skipped, which leaves Stats.RecStats
                    // filled but not reported.
                    Stats.GenerateReport(Options);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the analysis ends it with code 1 and its message in Stats. In
                // verbose mode the stack trace follows after a CRLF.
                Stats.ErrMsg = ex.Message;
                if (Options.Verbose)
                {
                    Stats.ErrMsg += $"\r\n{ex.StackTrace}";
                }
                Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                // Close and finalize the Fixed input file.
                oFixedInput.Close();
                // This runs after both success and an exception inside the try, so the reader is
                // closed before the method returns either code.
                oFixedInput.Dispose();
            }
            return 0;
        }


        /// <summary>
        /// This public interface implements the FixedConvert.FixedToSQLite sub-routine to convert a Fixed file directly to a SQLite database.
        /// </summary>
        /// <param name="sTableName">The name of the table into which the data from the Fixed file will be inserted.</param>
        public int FixedToSQLite(string sTableName)
        {
            // Relies on Stats.RecStats having been filled by AnalyzeFixed. It creates the table on
            // one connection, then FixedToSQLiteWrite opens its own connection to insert the rows.
            // When OutputFile is empty nothing is written and 0 is returned.
            Stats.RecordsConverted = 0;
            // Open the input Fixed file
            var oFixedInput = new FixedReader(Options.InputFile, moFixedInputHeader);
            // Ensure that the Fixed reader opened correctly
            if ((oFixedInput is null))
            {
                Stats.ErrMsg = "Could not create Fixed Reader";
                Stats.ErrNo = 1;
                return 1;
            }
            if (oFixedInput.ErrNo != 0)
            {
                Stats.ErrNo = oFixedInput.ErrNo;
                Stats.ErrMsg = oFixedInput.ErrMsg;

                return Stats.ErrNo;
            }

            try
            {
                // Setup the default/original column information using the input Fixed reader.
                var iNumOutputCols = Stats.RecStats.OutputColumnStats.Count;

                // Process the Records from the input Fixed file into the SQLite database
                if (Options.OutputFile.Length > 0)
                {
                    int iCol;
                    // When blank columns are kept, each zero-width column is widened to 1 so it
                    // passes the Width > 0 filters below and in the write routine. Each widened
                    // column also adds one to the running totals. With OmitBlankColumns set, such
                    // columns are left out of both the table and the insert.
                    if (Options.OmitBlankColumns is false)
                    {
                        for (iCol = 1; iCol <= iNumOutputCols; iCol++)
                        {
                            if (Stats.RecStats.OutputColumnStats[iCol - 1].Width < 1)
                            {
                                Stats.RecStats.OutputColumnStats[iCol - 1].Width = 1;
                                Stats.RecStats.RecordLengthFound += 1;
                                Stats.RecStats.NonemptyColumns += 1;
                            }
                        }
                    }
                    // SQLite Output
                    using (var oSqlConn = OpenConnection(Options.OutputFile))
                    {
                        iCol = 1;
                        using var oSqlCmd = new SQLiteCommand(oSqlConn);
                        // Set the page size of the database.
                        oSqlCmd.CommandText = @"PRAGMA page_size = 32768";
                        oSqlCmd.ExecuteNonQuery();
                        // Any existing table of this name is replaced, so its earlier rows are
                        // lost. EscapeIdentifier doubles embedded quotes so the name stays inside
                        // the quoted identifier.
                        oSqlCmd.CommandText = @"DROP TABLE IF EXISTS """ + EscapeIdentifier(sTableName) + @"""";
                        oSqlCmd.ExecuteNonQuery();
                        if (Options.SQLiteOptions.CreateSQLiteStructureTable)
                        {
                            // The structure table takes the data table's name with ".s" added
                            // inside the quotes, so table people gives "people.s". It gets one row
                            // per created column.
                            oSqlCmd.CommandText = @"DROP TABLE IF EXISTS """ + EscapeIdentifier(sTableName) + @".s""";
                            oSqlCmd.ExecuteNonQuery();
                            oSqlCmd.CommandText = @"CREATE TABLE """ + EscapeIdentifier(sTableName) + @".s"" (columnpos INTEGER, columnname TEXT, origname TEXT, columntype TEXT, xbasetype TEXT, length INTEGER, precision INTEGER, fillcnt INTEGER, recordcnt INTEGER)";
                            oSqlCmd.ExecuteNonQuery();
                        }

                        var iLength = 0;
                        // The column definitions are added to this string one by one and the
                        // closing parenthesis is added only after the loop.
                        var sSQL = @"CREATE TABLE """ + EscapeIdentifier(sTableName) + @"""" + " (";
                        using var oSqlStrctCmd = new SQLiteCommand(oSqlConn);
                        // The nine positional parameters are added in the same order as the listed
                        // columns, which is what lines them up with the question marks.
                        var sSQLStrct = @"INSERT INTO """ + EscapeIdentifier(sTableName) + @".s"" (columnpos, columnname, origname, columntype, xbasetype, length, precision, fillcnt, recordcnt) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";
                        oSqlStrctCmd.CommandText = sSQLStrct;
                        var oSqliteParamPos = oSqlStrctCmd.CreateParameter();
                        var oSqliteParamName = oSqlStrctCmd.CreateParameter();
                        var oSqliteParamOrigName = oSqlStrctCmd.CreateParameter();
                        var oSqliteParamType = oSqlStrctCmd.CreateParameter();
                        var oSqliteParamXBaseType = oSqlStrctCmd.CreateParameter();
                        var oSqliteParamLength = oSqlStrctCmd.CreateParameter();
                        var oSqliteParamPrecision = oSqlStrctCmd.CreateParameter();
                        var oSqliteParamFillCount = oSqlStrctCmd.CreateParameter();
                        var oSqliteParamRecordCount = oSqlStrctCmd.CreateParameter();
                        oSqlStrctCmd.Parameters.Add(oSqliteParamPos);
                        oSqlStrctCmd.Parameters.Add(oSqliteParamName);
                        oSqlStrctCmd.Parameters.Add(oSqliteParamOrigName);
                        oSqlStrctCmd.Parameters.Add(oSqliteParamType);
                        oSqlStrctCmd.Parameters.Add(oSqliteParamXBaseType);
                        oSqlStrctCmd.Parameters.Add(oSqliteParamLength);
                        oSqlStrctCmd.Parameters.Add(oSqliteParamPrecision);
                        oSqlStrctCmd.Parameters.Add(oSqliteParamFillCount);
                        oSqlStrctCmd.Parameters.Add(oSqliteParamRecordCount);
                        iCol = 1;
                        iLength = 1;
                        // iCol is the 1-based position among all output columns, so columnpos
                        // keeps gaps where zero-width columns are skipped. For example, widths 5,
                        // 0 and 3 give structure rows at positions 1 and 3.
                        while (iCol <= iNumOutputCols)
                        {
                            if (Stats.RecStats.OutputColumnStats[iCol - 1].Width > 0)
                            {
                                // A separator is added only after the first column, which is
                                // detected by the SQL still ending with the opening parenthesis.
                                if (!sSQL.EndsWith("("))
                                {
                                    sSQL += ", ";
                                }
                                // Mapping: DateTime and other non-numeric types become TEXT,
                                // Integer and Boolean become INTEGER, and Double, Float and
                                // Numeric become REAL.
                                switch (Stats.RecStats.OutputColumnStats[iCol - 1].FieldDataType)
                                {
                                    case FieldType.DateTime:
                                        sSQL += $"\"{EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName)}\" TEXT";
                                        break;
                                    case FieldType.Integer:
                                        // In SQLite an INTEGER PRIMARY KEY column becomes the
                                        // rowid. AUTOINCREMENT additionally stops SQLite from
                                        // reusing the keys of deleted rows.
                                        if (Stats.RecStats.OutputColumnStats[iCol - 1].IntegerPrimaryKey is true)
                                        {
                                            if (Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey is true)
                                            {
                                                sSQL += $"\"{EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName)}\" INTEGER PRIMARY KEY AUTOINCREMENT";
                                            }
                                            else
                                            {
                                                sSQL += $"\"{EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName)}\" INTEGER PRIMARY KEY";
                                            }
                                        }
                                        else
                                        {
                                            sSQL += $"\"{EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName)}\" INTEGER";
                                        }
                                        break;
                                    case FieldType.Boolean:
                                        sSQL += $"\"{EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName)}\" INTEGER";
                                        break;
                                    case FieldType.Double:
                                    case FieldType.Float:
                                    case FieldType.Numeric:
                                        sSQL += $"\"{EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName)}\" REAL";
                                        break;
                                    default:
                                        sSQL += $"\"{EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName)}\" TEXT";
                                        break;
                                }
                                // The parameter values are set for every created column, but the
                                // structure row is written only when CreateSQLiteStructureTable is
                                // on.
                                oSqliteParamPos.Value = iCol.ToString();
                                oSqliteParamName.Value = Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName;
                                oSqliteParamOrigName.Value = Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName;
                                if (Stats.RecStats.OutputColumnStats[iCol - 1].InputPosition >= 0)
                                {
                                    oSqliteParamType.Value = Stats.RecStats.OutputColumnStats[iCol - 1].FieldDataType.SqlTypeName();
                                    oSqliteParamXBaseType.Value = Stats.RecStats.OutputColumnStats[iCol - 1].FieldDataType.ToChar().ToString();
                                    oSqliteParamPrecision.Value = Stats.RecStats.OutputColumnStats[iCol - 1].FieldPrecision;
                                }
                                else
                                {
                                    oSqliteParamType.Value = Stats.RecStats.OutputColumnStats[iCol - 1].FieldDataType.SqlTypeName();
                                    oSqliteParamXBaseType.Value = Stats.RecStats.OutputColumnStats[iCol - 1].FieldDataType.ToChar().ToString();
                                    oSqliteParamPrecision.Value = Stats.RecStats.OutputColumnStats[iCol - 1].FieldPrecision;
                                }
                                // Length, fill count and record count are bound as strings, while
                                // precision is bound as the stored number.
                                oSqliteParamLength.Value = Stats.RecStats.OutputColumnStats[iCol - 1].Width.ToString();
                                oSqliteParamFillCount.Value = Stats.RecStats.OutputColumnStats[iCol - 1].FillCount.ToString();
                                oSqliteParamRecordCount.Value = Stats.RecStats.OutputColumnStats[iCol - 1].RecordCount.ToString();

                                if (Options.SQLiteOptions.CreateSQLiteStructureTable)
                                {
                                    oSqlStrctCmd.ExecuteNonQuery();
                                }

                            }
                            iLength += Stats.RecStats.OutputColumnStats[iCol - 1].Width;
                            iCol += 1;
                        }
                        // The data table is created only after the loop, once all definitions are
                        // joined. By then the structure rows have already been inserted, each as
                        // its own statement.
                        oSqlCmd.CommandText = sSQL + ")";
                        oSqlCmd.ExecuteNonQuery();
                    }

                    // This runs after the schema connection's using block has closed, so the table
                    // already exists when the write connection opens. The reader passed here is
                    // the same one closed in the finally block below.
                    FixedToSQLiteWrite(ref oFixedInput, sTableName, iNumOutputCols);
                }
            }
            catch (Exception ex)
            {
                Stats.ErrMsg = ex.Message;
                if (Options.Verbose)
                {
                    Stats.ErrMsg += $"\r\n{ex.StackTrace}";
                }
                Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                // Close and finalize the Fixed input file.
                oFixedInput.Close();
                oFixedInput.Dispose();
            }
            return 0;
        }


        /// <summary>
        /// This public interface implements the FixedConvert.FixedAppendToSQLite sub-routine to append a Fixed file directly to a SQLite database.
        /// </summary>
        /// <param name="sTableName">The name of the table into which the data from the Fixed file will be inserted.</param>
        public int FixedAppendToSQLite(string sTableName)
        {
            // Keeps the existing table and its rows. It checks that the analyzed columns match the
            // table, seeds numbering from the values already stored, then inserts through the same
            // write routine FixedToSQLite uses.
            Stats.RecordsConverted = 0;
            // Open the input Fixed file
            var oFixedInput = new FixedReader(Options.InputFile, moFixedInputHeader);
            // Ensure that the Fixed reader opened correctly
            if ((oFixedInput is null))
            {
                Stats.ErrMsg = "Could not create Fixed Reader";
                Stats.ErrNo = 1;
                return 1;
            }
            if (oFixedInput.ErrNo != 0)
            {
                Stats.ErrNo = oFixedInput.ErrNo;
                Stats.ErrMsg = oFixedInput.ErrMsg;

                return Stats.ErrNo;
            }

            try
            {
                // Setup the default/original column information using the input Fixed reader.
                var iNumOutputCols = Stats.RecStats.OutputColumnStats.Count;

                // Process the Records from the input Fixed file into the SQLite database
                if (Options.OutputFile.Length > 0)
                {
                    int iCol;
                    // This is the same widening as in FixedToSQLite. It happens before the
                    // structure check, so the check sees the widened widths.
                    if (Options.OmitBlankColumns is false)
                    {
                        for (iCol = 1; iCol <= iNumOutputCols; iCol++)
                        {
                            if (Stats.RecStats.OutputColumnStats[iCol - 1].Width < 1)
                            {
                                Stats.RecStats.OutputColumnStats[iCol - 1].Width = 1;
                                Stats.RecStats.RecordLengthFound += 1;
                                Stats.RecStats.NonemptyColumns += 1;
                            }
                        }
                    }
                    // Threshold for seeding: a stored maximum below this value leaves a column's
                    // LastNumberedVal as it was after analysis.
                    var iLastNumber = 1;
                    using (var oSqlConn = OpenConnection(Options.OutputFile))
                    {
                        iCol = 1;

                        // Make sure the input structure matches the existing table structure
                        if (ValidateSQLiteAppendStructure(Options, Stats, sTableName, iNumOutputCols) is false)
                        {
                            // This exception is caught below, so a mismatch returns 1 with this
                            // message and nothing is inserted.
                            throw new Exception("Input file structure does not match existing database structure.");
                        }
                        // Setup the last number in the sequence for any numbered columns.
                        for (iCol = 1; iCol <= iNumOutputCols; iCol++)
                        {
                            if (Stats.RecStats.OutputColumnStats[iCol - 1].Width > 0)
                            {
                                // The qualifying columns are integer primary keys when
                                // autoincrement is on, and numbered columns that are not primary
                                // keys.
                                if ((Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey
                                        && Stats.RecStats.OutputColumnStats[iCol - 1].IntegerPrimaryKey is true)
                                    || (Stats.RecStats.OutputColumnStats[iCol - 1].IntegerPrimaryKey is false
                                        && Stats.RecStats.OutputColumnStats[iCol - 1].Numbered is true))
                                {
                                    // ifnull turns the max of an empty table, which is NULL, into
                                    // 0. Convert.ToInt32 then reads it as an int.
                                    using var oSqlCmd = new SQLiteCommand(@"SELECT ifnull(max(""" + EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName) + @"""), 0) FROM """ + EscapeIdentifier(sTableName) + @"""", oSqlConn);
                                    var iLastNum = Convert.ToInt32(oSqlCmd.ExecuteScalar());
                                    // Example: a stored maximum of 41 sets LastNumberedVal to 41,
                                    // so a numbered appended column gives the first new record 42.
                                    // An empty table yields 0 and changes nothing.
                                    if (iLastNum >= iLastNumber)
                                    {
                                        Stats.RecStats.OutputColumnStats[iCol - 1].LastNumberedVal = iLastNum;
                                    }
                                }
                            }
                        }
                    }

                    FixedToSQLiteWrite(ref oFixedInput, sTableName, iNumOutputCols);
                }
            }
            catch (Exception ex)
            {
                Stats.ErrMsg = ex.Message;
                if (Options.Verbose)
                {
                    Stats.ErrMsg += $"\r\n{ex.StackTrace}";
                }
                Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                // Close and finalize the Fixed input file.
                oFixedInput.Close();
                oFixedInput.Dispose();
            }
            return 0;
        }

        // *******************************************************************
        // Actual Fixed-to-SQLite write routine ******************************
        // *******************************************************************
        private int FixedToSQLiteWrite(ref FixedReader oFixed, string sTableName, int iNumOutputCols)
        {
            // Opens its own connection and runs every insert in a single transaction that is
            // committed after the last record. If anything throws first, disposing the uncommitted
            // transaction rolls it back, so no rows from this run remain. The exception then
            // reaches the caller's catch.
            using (var oConn = OpenConnection(Options.OutputFile))
            {
                using var oTran = oConn.BeginTransaction();
                using var oCmd = new SQLiteCommand(oConn);
                var sSQL = @"INSERT INTO """ + EscapeIdentifier(sTableName) + @""" (";
                var sVAL = "";
                var iCol = 1;
                // The INSERT column list and the VALUES list are built in the same pass so their
                // positions line up.
                while (iCol <= iNumOutputCols)
                {
                    // Columns of width 0 are not in the table, as CREATE TABLE leaves them out.
                    if (Stats.RecStats.OutputColumnStats[iCol - 1].Width < 1)
                    {
                        iCol++;
                        continue;
                    }
                    if (!sSQL.EndsWith("("))
                    {
                        sSQL += ", ";
                        sVAL += ", ";
                    }
                    sSQL += $"\"{EscapeIdentifier(Stats.RecStats.OutputColumnStats[iCol - 1].ColumnName)}\"";
                    if (Stats.RecStats.OutputColumnStats[iCol - 1].Width < Stats.RecStats.OutputColumnStats[iCol - 1].InputWidth
                        && Stats.RecStats.OutputColumnStats[iCol - 1].FieldDataType == FieldType.Character)
                    {
                        // Example: a Character column with Width 10 and InputWidth 25 yields
                        // substr(?, 1, 10), so SQLite cuts the bound text to 10 characters.
                        sVAL += @"substr(?, 1, " + Stats.RecStats.OutputColumnStats[iCol - 1].Width + ")";

                    }
                    else
                    {
                        sVAL += @"?";
                    }
                    iCol++;
                }
                sSQL = $"{sSQL}) VALUES ({sVAL})";
                oCmd.CommandText = sSQL;

                // One positional parameter per output column, in output column order, so the order
                // of the values must match the column list built above. Only those of positive
                // width are bound.
                var oParams = new SQLiteParameter[iNumOutputCols];
                iCol = 1;
                while (iCol <= iNumOutputCols)
                {
                    // Every slot gets a parameter object, so oParams can be indexed by output
                    // column even for columns that are never sent.
                    oParams[iCol - 1] = new SQLiteParameter();
                    if (Stats.RecStats.OutputColumnStats[iCol - 1].Width > 0)
                    {
                        oCmd.Parameters.Add(oParams[iCol - 1]);
                    }
                    iCol += 1;
                }

                iCol = 1;
                var iDataCol = oFixed.Header.Fields.Count;
                var iSkippedRows = 0;
                var iRecNo = 0;

                // Each pass reads one record with NextRecord until the reader reports end of file.
                while (oFixed.EOF is false)
                {
                    // Check each field of the data row for (actual) data
                    var bEmptyData = true;
                    var oRecord = oFixed.NextRecord();
                    for (var ic = 0; ic < iNumOutputCols; ic++)
                    {
                        // InputPosition indexes both InputColumnStats and the record's fields. A
                        // negative position marks a column with no input source, such as an
                        // appended one.
                        var iFieldPos = Stats.RecStats.OutputColumnStats[ic].InputPosition;
                        object val = null;

                        if (iFieldPos >= 0)
                        {
                            // We have a record with the appropriate field
                            try
                            {
                                // The value is read using the input column's type and only then
                                // converted to the output column's type by ToSQLiteFieldType, so
                                // the two types may differ.
                                switch (Stats.RecStats.InputColumnStats[iFieldPos].FieldDataType)
                                {
                                    case FieldType.Integer:
                                        val = oRecord.LongIntegerValue(iFieldPos);
                                        break;
                                    case FieldType.Boolean:
                                        val = oRecord.BooleanValue(iFieldPos);
                                        break;
                                    case FieldType.Float:
                                    case FieldType.Numeric:
                                    case FieldType.Double:
                                        val = oRecord.DoubleValue(iFieldPos);
                                        break;
                                    case FieldType.DateTime:
                                        val = oRecord.DateTimeOffsetValue(iFieldPos);
                                        break;
                                    case FieldType.Character:
                                    default:
                                        val = oRecord.Value(iFieldPos);
                                        break;
                                }
                            }
                            catch
                            {
                                // Any read or parse failure for a field becomes null instead of
                                // aborting the record.
                                val = null;
                            }
                            val = ToSQLiteFieldType(val, Stats.RecStats.OutputColumnStats[ic].FieldDataType);
                            // A record counts as non-empty once any input-backed value has
                            // non-empty text. Appended values do not count, so a record whose
                            // input fields are all blank is skipped even when appended columns
                            // would have values.
                            if (bEmptyData is true && val.ToString().Length > 0)
                            {
                                bEmptyData = false;
                            }
                        }
                        else if (Stats.RecStats.OutputColumnStats[ic].Appended is true)
                        {
                            if (Stats.RecStats.OutputColumnStats[ic].Numbered is true
                                || (Stats.RecStats.OutputColumnStats[ic].DefaultValue != null && Stats.RecStats.OutputColumnStats[ic].DefaultValue.Length > 0))
                            {
                                if (Stats.RecStats.OutputColumnStats[ic].Numbered)
                                {
                                    switch (Stats.RecStats.OutputColumnStats[ic].FieldDataType)
                                    {
                                        case FieldType.Integer:
                                            // Example: with LastNumberedVal 10 the first record
                                            // gets 11. iRecNo counts every record read, skipped
                                            // ones included, so a blank second record leaves a gap
                                            // and the third record gets 13.
                                            val = iRecNo + Stats.RecStats.OutputColumnStats[ic].LastNumberedVal + 1;
                                            break;
                                        case FieldType.Double:
                                        case FieldType.Float:
                                        case FieldType.Numeric:
                                            val = (double)(iRecNo + Stats.RecStats.OutputColumnStats[ic].LastNumberedVal + 1);
                                            break;
                                        default:
                                            val = (iRecNo + Stats.RecStats.OutputColumnStats[ic].LastNumberedVal + 1).ToString();
                                            break;
                                    }
                                }
                                else
                                {
                                    // A default longer than the column is cut to Width, so
                                    // "ABCDEF" in a width-4 column gives "ABCD". An appended
                                    // column that is neither numbered nor given a default receives
                                    // null.
                                    val = Stats.RecStats.OutputColumnStats[ic].DefaultValue;
                                    if (Stats.RecStats.OutputColumnStats[ic].DefaultValue.Length > Stats.RecStats.OutputColumnStats[ic].Width)
                                    {
                                        val = Stats.RecStats.OutputColumnStats[ic].DefaultValue.Substring(0, Stats.RecStats.OutputColumnStats[ic].Width);
                                    }
                                }
                            }
                        }
                        // Every slot is assigned on every record, so no value carries over from
                        // the previous record.
                        oParams[ic].Value = val;
                    }

                    if (bEmptyData is false)
                    {
                        if (Options.LastLineOptions.ParseCSZFields is true)
                        {
                            // City-state-zip and zip parsing work on the whole assembled parameter
                            // array just before the insert, and only for records that will be
                            // inserted.
                            ParseCSZField(Options, ref oParams);
                        }
                        if (Options.LastLineOptions.ParseZipFields is true)
                        {
                            ParseZipField(Options, ref oParams);
                        }
                        _ = oCmd.ExecuteNonQuery();
                        // Only inserted records are counted; skipped blank records are not.
                        Stats.RecordsConverted++;

                        iCol = 1;
                        while (iCol <= iNumOutputCols)
                        {
                            oParams[iCol - 1].Value = "";
                            iCol += 1;
                        }
                    }
                    else
                    {
                        iSkippedRows += 1;
                    }
                    // This advances for every record read, which is what makes numbering follow
                    // the record's position in the file.
                    iRecNo += 1;
                }
                // The single commit makes all inserted rows visible together.
                oTran.Commit();
            }
            return 0;
        }

        /// <summary>
        /// Escapes embedded double quotes in a SQLite identifier.
        /// </summary>
        private static string EscapeIdentifier(string sName)
        {
            // Example: my"tab becomes my""tab, which inside double quotes names my"tab. A null
            // name yields an empty identifier.
            return (sName ?? "").Replace("\"", "\"\"");
        }

        /// <summary>
        /// The ValidateBasicStructure method verifies that the basic input (and output) structure are available/valid.
        /// </summary>
        /// <returns>Error Code, 0 = O.K.</returns>
        public int ValidateBasicStructure()
        {
            // Only the input file is checked. Code 100 means the file is missing.
            if (File.Exists(Options.InputFile) is true)
            {
                return 0;
            }
            return 100;
        }

        /// <summary>
        /// The DetermineParameters method analyzes the input and Options structures to determine any additional default output structure parameters not currently set in the Options structure.
        /// </summary>
        /// <returns>Error Code, 0 = O.K.</returns>
        public int DetermineParameters()
        {
            // Nothing is determined here; the method returns 0 every time.
            return 0;
        }

        /// <summary>
        /// The AnalyzeContents method attempts to determine the field/column/attribute structure for the input file; determining the attributes based on the data values contained in the file.
        /// </summary>
        /// <returns></returns>
        public int AnalyzeContents()
        {
            if (FixedInputHeader is null)
            {
                // Example: data.txt is paired with data.fmt in the same folder. The result of
                // FixedInputFromFmt is ignored. With no FMT file the header stays null and is
                // passed to FixedReader as null.
                string sFmtFile = Path.ChangeExtension(Options.InputFile, ".fmt");
                if (File.Exists(sFmtFile))
                {
                    FixedInputFromFmt(sFmtFile);
                }
            }
            // Analysis runs whether or not an FMT file was found or parsed.
            return AnalyzeFixed();
        }

        /// <summary>
        /// The ConvertFile method processes the input file and creates the output file based on the input and the options structure.
        /// </summary>
        /// <returns>Error Code, 0 = O.K.</returns>
        public int ConvertFile()
        {
            // SQLite is the only output type supported. Any other type throws
            // NotSupportedException instead of returning an error code.
            if (Options.OutputFileType == FileType.FileTypeCodes.SQLite)
            {
                return FixedToSQLite(Options.SQLiteOptions.TableName);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// The AppendData method processes the input file and appends its data to the existing output file based on the input and the options structure.
        /// </summary>
        /// <returns>Error Code, 0 = O.K.</returns>
        public int AppendData()
        {
            if (Options.OutputFileType == FileType.FileTypeCodes.SQLite)
            {
                // As in ConvertFile, only SQLite output is handled and any other type throws.
                return FixedAppendToSQLite(Options.SQLiteOptions.TableName);
            }
            throw new NotSupportedException();
        }
    }
}
