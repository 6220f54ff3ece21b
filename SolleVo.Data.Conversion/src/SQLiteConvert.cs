/*
 * Reads tables from a SQLite database and writes them as DBF, fixed-width text, delimited text or
 * Excel files, recording outcomes in the shared Stats object. ConvertFile chooses the path. DBF
 * and fixed output stream straight from a SQLite reader through StructuredSQLiteToFixed or
 * SQLiteToFixed. Delimited and Excel output load the whole table into a DataRow array and hand it
 * to a Validate and Export pair. Those Export methods, and the separate open, write and close
 * steps for DBF, fill each output field from Stats.RecStats.OutputColumnStats, which
 * AnalyzeContents loads from a companion layout table and the Validate methods adjust. Most steps
 * return 0 on success and otherwise set ErrNo and ErrMsg, so callers check each result before
 * making the next call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using SolleVo.Data;
using SolleVo.Data.Conversion;
using SolleVo.Data.Dbf;
using SolleVo.Data.Delim;
using SolleVo.Data.Fixed;
using SolleVo.Data.Xls;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// Converts SQLite tables to DBF, fixed-width text, delimited text and Excel files. Export
    /// methods report failure by setting Stats.ErrNo and Stats.ErrMsg and returning nonzero. The
    /// codes used here are 1 for general failures, 115 for field width, 117 for SQLite errors, 118
    /// for an invalid name and 119 for duplicates. DbfForExport and pVersion carry state from
    /// OpenDbfForExport through ExportToDbf to CloseDbfForExport, so one instance handles one DBF
    /// export at a time.
    /// </summary>
    public class SQLiteConvert : ConvertBase, IFileConverter
    {
        public event ProgressHandler AnalyzeProgress;
        public event ProgressHandler WriteProgress;
        /// <summary>
        /// Set by OpenDbfForExport, then used by ExportToDbf and CloseDbfForExport.
        /// </summary>
        private DbfWriter DbfForExport;
        /// <summary>
        /// Saved by OpenDbfForExport. ExportToDbf reads it to write DateTime values in the same
        /// form the header declared.
        /// </summary>
        DbfVersion pVersion;

        /// <summary>
        /// Options and stats are handed to the base class. Every method here reads settings from
        /// Options and writes its counts, column layout and error details into Stats.
        /// </summary>
        public SQLiteConvert(ConvertOptions options, OutputStats stats)
            : base(options, stats)
        {
        }

        #region  SQLite To Structured SQLite Functions

        /// <summary>
        /// Exports a structured table, one whose layout is kept in a companion schema table, to DBF
        /// or fixed-width text. It checks that the companion exists and builds the writer's header
        /// from its rows in columnpos order. It then streams SELECT * rows and fills each output
        /// field from the source column that columnMap names. The result is 0 on success or when no
        /// output file is named, the writer's own code when the writer reports a creation error,
        /// and 1 for any exception.
        /// </summary>
        public int StructuredSQLiteToFixed(String sTableName)
        {
            // Any exception ends up in the single catch at the bottom and becomes ErrNo 1,
            // including the ones this method throws itself for a missing or incomplete layout.
            try
            {
                // One connection serves the companion check, the layout query and the data reader,
                // and the using closes it whichever way the method leaves.
                using (SQLiteConnection cn = OpenConnection(Options.InputFile))
                {
                    // The layout of a structured table is kept in a companion table named after it
                    // with ".s" appended, so table "orders" is described by "orders.s". Double and
                    // single quotes are stripped from that name because it is later placed between
                    // double quotes in SQL text.
                    String sSchemaTableName = sTableName.Trim() + ".s";
                    sSchemaTableName = sSchemaTableName.Replace(@"""", "").Replace("'", "");
                    // sqlite_master lists the database's schema objects. The companion name is
                    // passed as a parameter here, so quotes or other characters in it cannot
                    // change the SQL text of this lookup.
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM 'sqlite_master' WHERE UPPER(type)='TABLE' AND UPPER(name)=@name", cn))
                    {
                        cmd.Parameters.AddWithValue("@name", sSchemaTableName.ToUpper());
                        // Exactly one matching row is required. UPPER on both sides, together with
                        // the upper-cased parameter, makes the match ignore case, so "Orders.S"
                        // and "orders.s" are the same table here.
                        if ((long)cmd.ExecuteScalar() != 1)
                            throw new Exception(sTableName + " is not a structured SQLite table, cannot process.");
                    }
                    // With an empty output file name, the structure check above still runs, but
                    // nothing is written and the method returns 0.
                    if (Options.OutputFile.Length > 0)
                    {
                        DbfWriter wDbf = null;
                        FixedWriter wFixed = null;
                        // Any output type other than DBF gets a FixedWriter on this path, so the
                        // later branches test for DBF only and treat everything else as fixed
                        // text.
                        if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
                        {
                            // The DBF starts as a Fox2x file. The field loop below may switch the
                            // header to VFP before it is written, when a column needs a VFP-only
                            // type.
                            wDbf = new DbfWriter(Options.OutputFile, true, DbfVersion.Fox2x);
                            if (wDbf == null)
                            {
                                Stats.ErrMsg = "Could not create DBF Writer";
                                Stats.ErrNo = 1;
                                return 1;
                            }
                            else if (wDbf.ErrNo != 0)
                            {
                                // A writer that reports a nonzero ErrNo on creation has its own
                                // code and message passed through unchanged, so the return value
                                // here need not be 1.
                                Stats.ErrMsg = wDbf.ErrMsg;
                                Stats.ErrNo = wDbf.ErrNo;
                                return Stats.ErrNo;
                            }
                        }
                        else
                        {
                            wFixed = new FixedWriter(Options.OutputFile, true);
                            if (wFixed == null)
                            {
                                Stats.ErrMsg = "Could not create Fixed Writer";
                                Stats.ErrNo = 1;
                                return 1;
                            }
                            else if (wFixed.ErrNo != 0)
                            {
                                Stats.ErrMsg = wFixed.ErrMsg;
                                Stats.ErrNo = wFixed.ErrNo;
                                return Stats.ErrNo;
                            }
                        }

                        List<int> columnMap = new List<int>();
                        try
                        {
                            // Ordering by columnpos makes output fields follow the schema rows,
                            // and columnMap records them in that same order.
                            using (SQLiteCommand cmd2 = new SQLiteCommand(@"SELECT * FROM """ + sSchemaTableName + @""" ORDER BY columnpos ASC", cn))
                            {
                                // The layout table is loaded in full, one DataRow per schema row,
                                // already sorted by columnpos through the ORDER BY.
                                SQLiteDataAdapter sda = new SQLiteDataAdapter(cmd2);
                                DataTable dta = new DataTable();
                                sda.Fill(dta);
                                // An empty layout table stops the export before any header field
                                // or record is written. The finally below still flushes and closes
                                // the writer.
                                if (!DataUtils.TableHasRows(ref dta))
                                {
                                    throw new Exception("Data structure table not present, cannot process.");
                                }
                                // Only these four columns are checked by name. columnpos is read
                                // in the loop without a check, so a layout table lacking it fails
                                // at the first row lookup and ends with ErrNo 1 through the outer
                                // catch.
                                if (!dta.Columns.Contains("columnname") || !dta.Columns.Contains("xbasetype") || !dta.Columns.Contains("length") || !dta.Columns.Contains("precision"))
                                {
                                    throw new Exception("Data structure table incomplete, cannot process.");
                                }
                                foreach (DataRow dr in dta.Rows)
                                {
                                    // Convert.ToInt32 throws on a DBNull length, and the outer
                                    // catch turns that into ErrNo 1.
                                    Int32 iLength = Convert.ToInt32(dr["length"]);
                                    bool thisField = true;
                                    // A length below 1 either drops the column or widens it to 1,
                                    // depending on OmitBlankColumns. A dropped column gets neither
                                    // a columnMap entry nor a header field, so the two stay the
                                    // same length.
                                    if (iLength < 1)
                                    {
                                        if (Options.OmitBlankColumns)
                                            thisField = false;
                                        else
                                            iLength = 1;
                                    }
                                    if (thisField)
                                    {
                                        // columnpos is 1-based in the schema table while reader
                                        // ordinals are 0-based, so a columnpos of 3 reads reader
                                        // column 2. The list index is the output field index, so
                                        // entries are added in the same order as the AddField
                                        // calls below and must stay in step with them.
                                        columnMap.Add(Convert.ToInt32(dr["columnpos"]) - 1);
                                        if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
                                        {
                                            // An unknown xbasetype code maps to Undefined through
                                            // xBaseFieldType rather than failing, so the header
                                            // still receives a field for it.
                                            FieldType xbType = xBaseFieldType(Convert.ToString(dr["xbasetype"]));
                                            // Integer, Currency and DateTime columns, as a VFP
                                            // file gives them, are allowed only in a VFP table.
                                            if (xbType.VFPOnly())
                                                wDbf.Header.Version = DbfVersion.VFP;
                                            // Length and precision come straight from the schema
                                            // row for every type, apart from the widening above. A
                                            // single VFP-only column is enough to switch the whole
                                            // header to VFP, whatever the other columns are.
                                            wDbf.Header.AddField(Convert.ToString(dr["columnname"]), xbType, iLength, Convert.ToInt32(dr["precision"]));
                                        }
                                        else
                                        {
                                            // fixedFieldType uses the same letter table, so a
                                            // fixed-width header carries the schema types, such as
                                            // Date or Numeric, rather than making every field
                                            // Character as the plain-table path does.
                                            wFixed.Header.AddField(Convert.ToString(dr["columnname"]), fixedFieldType(Convert.ToString(dr["xbasetype"])), iLength, Convert.ToInt32(dr["precision"]));
                                        }
                                    }
                                }
                            }

                            // The DBF header is written once, after every field is added and after
                            // any switch to VFP, because both the version and the field list go
                            // into it.
                            if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
                            {
                                wDbf.WriteHeader();
                            }
                            else
                            {
                                // AddEorIfNeeded runs after the last data field and before
                                // StructureLocked is set. Any field it adds is therefore part of
                                // the locked layout and of the .fmt file written next.
                                AddEorIfNeeded(wFixed.Header);
                                wFixed.Header.StructureLocked = true;
                                if (Options.SQLiteOptions.FixedOutputFmt)
                                {
                                    // The format file sits beside the output file and shares its
                                    // base name, so "out\data.txt" produces "out\data.fmt". It is
                                    // written from the header alone, before any record is read.
                                    wFixed.Header.WriteFmtToFile(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Options.OutputFile), System.IO.Path.GetFileNameWithoutExtension(Options.OutputFile) + ".fmt"));
                                }
                            }

                            // SELECT * returns columns in the table's own order, so the columnpos
                            // values in the layout table must follow that order for columnMap to
                            // pick the right reader column. Double quotes in the table name are
                            // doubled to keep the quoted identifier intact.
                            using (SQLiteCommand cmd2 = new SQLiteCommand(@"SELECT * FROM """ + sTableName.Replace("\"", "\"\"") + @"""", cn))
                            {

                                // Rows are read one at a time from the reader and each is written
                                // before the next is read, so the table is never held in memory as
                                // a whole.
                                using (SQLiteDataReader rdr = cmd2.ExecuteReader(CommandBehavior.Default))
                                {
                                    while (rdr.Read())
                                    {
                                        if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
                                        {
                                            // A fresh record is built for every row from the final
                                            // header, so no value carries over from the previous
                                            // row.
                                            DbfRecord rec = new DbfRecord(wDbf.Header.Fields, wDbf.Header.RecordLength);
                                            int thisCol = 0;
                                            // thisCol advances once per map entry and counts
                                            // output fields, while origCol names the source reader
                                            // column for the same field.
                                            foreach (int origCol in columnMap)
                                            {
                                                // A null source value is not passed on, so the DBF
                                                // field keeps whatever the new record holds at
                                                // creation. SQLite gives dates as text, logicals
                                                // as 0 or 1 and numbers as REAL or text, so each
                                                // value is converted to its field's type, as
                                                // ExportToDbf does.
                                                object oVal = rdr.GetValue(origCol);
                                                if (oVal != DBNull.Value)
                                                {
                                                    // The value is turned into text first, so each
                                                    // DataTypeConversion call parses a single string
                                                    // form whatever storage class SQLite returned for
                                                    // the cell.
                                                    string sVal = Convert.ToString(oVal);
                                                    switch (wDbf.Header.Fields[thisCol].FieldType)
                                                    {
                                                        case FieldType.Boolean:
                                                            rec.SetValue(thisCol, DataTypeConversion.ToBoolean(sVal));
                                                            break;
                                                        case FieldType.Date:
                                                            rec.SetValue(thisCol, DataTypeConversion.ToDate(sVal));
                                                            break;
                                                        case FieldType.DateTime:
                                                            // The parsed DateTimeOffset loses its offset here,
                                                            // and only its date and clock time are stored in the
                                                            // field.
                                                            rec.SetValue(thisCol, DataTypeConversion.ToDateTimeOffset(sVal).DateTime);
                                                            break;
                                                        case FieldType.Numeric:
                                                        case FieldType.Currency:
                                                            // Currency shares the double conversion used for
                                                            // Numeric fields.
                                                            rec.SetValue(thisCol, DataTypeConversion.ToDouble(sVal));
                                                            break;
                                                        case FieldType.Integer:
                                                            rec.SetValue(thisCol, DataTypeConversion.ToInt64(sVal));
                                                            break;
                                                        default:
                                                            // Character, Undefined and any other field type
                                                            // receive the raw value object, not its text form.
                                                            rec.SetValue(thisCol, oVal);
                                                            break;
                                                    }
                                                }
                                                thisCol += 1;
                                            }
                                            // The record is appended only after every mapped field
                                            // has been visited.
                                            wDbf.AddRecord(rec.RecordArray);
                                        }
                                        else
                                        {
                                            // The record is sized from the header after
                                            // AddEorIfNeeded ran, so any field it added is part of
                                            // every record.
                                            FixedRecord rec = new FixedRecord(wFixed.Header.Fields, wFixed.Header.RecordLength);
                                            int thisCol = 0;
                                            foreach (int origCol in columnMap)
                                            {
                                                // The text form goes through the string overload,
                                                // which converts it to the field's type. A null
                                                // source value leaves the field blank.
                                                if (rdr.GetValue(origCol) != DBNull.Value)
                                                    rec.SetValue(thisCol, Convert.ToString(rdr.GetValue(origCol)));
                                                thisCol += 1;
                                            }
                                            wFixed.AddRecord(rec.RecordArray);
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The writer is flushed, closed and disposed even when reading fails.
                            // The exception then reaches the outer catch and the method returns 1.
                            if (Options.OutputFileType == FileType.FileTypeCodes.DBF)
                            {
                                // Flush, Close and Dispose run in that order, so buffered records
                                // reach the file before the writer is released.
                                wDbf.Flush();
                                wDbf.Close();
                                wDbf.Dispose();
                            }
                            else
                            {
                                wFixed.Flush();
                                wFixed.Close();
                                wFixed.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Only the exception message is kept, with the stack trace added in verbose mode.
                // The code is 1 whatever the exception type, so a SQLite error here does not get
                // 117.
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 1;
                return 1;
            }
            // Reached on success, and also when the output file name is empty after the structure
            // check passed.
            return 0;
        }

        #endregion

        #region SQLite To Fixed Functions

        /// <summary>
        /// Fixed output goes to the text writer. Every other output type, DBF included, goes to
        /// SQLiteToDbf.
        /// </summary>
        public int SQLiteToFixed(String sTableName)
        {
            if (Options.OutputFileType == FileType.FileTypeCodes.Fixed)
            {
                return SQLiteToFixedText(sTableName);
            }
            else
            {
                return SQLiteToDbf(sTableName);
            }
        }

        /// <summary>
        /// Exports a plain table as fixed-width text. Every field is Character, and its width is
        /// the longest value found in its column.
        /// </summary>
        private int SQLiteToFixedText(String sTableName)
        {
            try
            {
                // This connection serves the schema read, the length query and the data reader,
                // and is closed when the method leaves.
                using (SQLiteConnection cn = OpenConnection(Options.InputFile))
                {
                    if (Options.OutputFile.Length > 0)
                    {
                        // The writer is created before the schema is read. If a later step fails,
                        // the finally below still flushes and closes it.
                        FixedWriter wFixed = new FixedWriter(Options.OutputFile, true);
                        if (wFixed == null)
                        {
                            Stats.ErrMsg = "Could not create Fixed Writer";
                            Stats.ErrNo = 1;
                            return 1;
                        }
                        else if (wFixed.ErrNo != 0)
                        {
                            Stats.ErrMsg = wFixed.ErrMsg;
                            Stats.ErrNo = wFixed.ErrNo;
                            return Stats.ErrNo;
                        }

                        List<int> columnMap = new List<int>();
                        try
                        {
                            // Each schema row is read for its COLUMN_NAME, and the row order sets
                            // the order of the aggregates in the length query built below.
                            DataTable sqliteSchema = SQLiteGetSchema(sTableName, cn);
                            if (sqliteSchema == null || sqliteSchema.Columns.Count < 1 || sqliteSchema.Rows.Count < 1)
                            {
                                throw new Exception("Cannot determine table schema, cannot process.");
                            }
                            // After the loop, headerColumns equals the number of schema rows and
                            // serves as the expected column count of the length query.
                            string maxLengthsSQL = "SELECT ";
                            int headerColumns = 0;
                            for (headerColumns = 0; headerColumns < sqliteSchema.Rows.Count; headerColumns++)
                            {
                                DataRow drCol = sqliteSchema.Rows[headerColumns];
                                string colName = DataUtils.ColStringVal(ref drCol, "COLUMN_NAME", "").Replace("\"", "\"\"");
                                // One aggregate is built per column. For columns a and b of table
                                // t the statement becomes SELECT max(length("a")) as "a",
                                // max(length("b")) as "b" FROM "t". Embedded double quotes are
                                // doubled, so a column named x"y is written as "x""y".
                                maxLengthsSQL += "max(length(\"" + colName + "\")) as \"" + colName + "\"";
                                // A separator is added after every aggregate except the last, so
                                // three columns give two commas.
                                if (headerColumns + 1 < sqliteSchema.Rows.Count)
                                    maxLengthsSQL += ", ";
                            }
                            maxLengthsSQL += " FROM \"" + sTableName.Replace("\"", "\"\"") + "\"";
                            // The query returns one row of maximum lengths. Each result column
                            // carries its alias, so dta.Columns[i].ColumnName is the source column
                            // name and becomes the output field name.
                            using (SQLiteCommand cmd2 = new SQLiteCommand(maxLengthsSQL, cn))
                            {
                                SQLiteDataAdapter sda = new SQLiteDataAdapter(cmd2);
                                DataTable dta = new DataTable();
                                sda.Fill(dta);
                                if (!DataUtils.TableHasRows(ref dta))
                                {
                                    throw new Exception("Data structure table not present, cannot process.");
                                }
                                // The result must have one column per schema row, because fields
                                // are matched to source columns by position i.
                                if (dta.Columns.Count != headerColumns)
                                {
                                    throw new Exception("Data structure table incomplete, cannot process.");
                                }
                                // An aggregate with no GROUP BY always yields exactly one row,
                                // even for an empty table. In that case every value is NULL and
                                // becomes width 0 below.
                                DataRow drMax = dta.Rows[0];
                                for (var i = 0; i < headerColumns; i++)
                                {
                                    // SQLite's length() counts characters for text and bytes for
                                    // blobs, and measures numbers by their text form, so 12345
                                    // gives width 5. A column whose values are "ab" and "abcde"
                                    // gets width 5.
                                    Int32 iLength = drMax[i] == DBNull.Value ? 0 : Convert.ToInt32(drMax[i]);
                                    bool thisField = true;
                                    // Width 0 means every value in the column is null or empty.
                                    // The column is dropped when OmitBlankColumns is set;
                                    // otherwise it is kept one character wide so the field has a
                                    // usable width.
                                    if (iLength < 1)
                                    {
                                        if (Options.OmitBlankColumns)
                                            thisField = false;
                                        else
                                            iLength = 1;
                                    }
                                    if (thisField)
                                    {
                                        // Only kept columns are recorded, so output field k reads
                                        // reader column columnMap[k]. With OmitBlankColumns,
                                        // dropping column 1 of three gives a map of 0, 2.
                                        columnMap.Add(i);
                                        // Every field is Character with precision 0. The alias
                                        // supplies the field name, and iLength is either the
                                        // measured maximum or 1 after widening.
                                        wFixed.Header.AddField(Convert.ToString(dta.Columns[i].ColumnName), FieldType.Character, iLength, 0);
                                    }
                                }
                            }


                            // As in the structured export, AddEorIfNeeded runs after the data
                            // fields and before the structure is locked, so any field it adds
                            // follows them.
                            AddEorIfNeeded(wFixed.Header);
                            wFixed.Header.StructureLocked = true;

                            if (Options.SQLiteOptions.FixedOutputFmt)
                            {
                                wFixed.Header.WriteFmtToFile(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Options.OutputFile), System.IO.Path.GetFileNameWithoutExtension(Options.OutputFile) + ".fmt"));
                            }

                            // columnMap holds ordinals counted in schema-row order, and they are
                            // used directly as ordinals of this SELECT * reader.
                            using (SQLiteCommand cmd2 = new SQLiteCommand(@"SELECT * FROM """ + sTableName.Replace("\"", "\"\"") + @"""", cn))
                            {

                                using (SQLiteDataReader rdr = cmd2.ExecuteReader(CommandBehavior.Default))
                                {
                                    while (rdr.Read())
                                    {
                                        // A new record per row, sized from the locked header.
                                        FixedRecord rec = new FixedRecord(wFixed.Header.Fields, wFixed.Header.RecordLength);
                                        int thisCol = 0;
                                        foreach (int origCol in columnMap)
                                        {
                                            // Unlike the structured export, the raw reader value
                                            // goes in without any conversion, and a NULL cell is
                                            // passed on to SetValue as DBNull.
                                            rec.SetValue(thisCol, rdr.GetValue(origCol));
                                            thisCol += 1;
                                        }
                                        wFixed.AddRecord(rec.RecordArray);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs after success and after failure alike, so the file is always
                            // flushed and closed.
                            wFixed.Flush();
                            wFixed.Close();
                            wFixed.Dispose();
                        }
                    }
                }
            }
            catch (Exception x)
            {
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 1;
                // Every failure here is reported as 1, except a writer creation error, which keeps
                // the writer's own code.
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// Exports a plain table to DBF. Every column becomes a character field whose width is the
        /// longest value in that column, whatever its SQLite type.
        /// </summary>
        private int SQLiteToDbf(String sTableName)
        {
            try
            {
                using (SQLiteConnection cn = OpenConnection(Options.InputFile))
                {
                    if (Options.OutputFile.Length > 0)
                    {
                        // The version stays Fox2x on this path, because every field added below is
                        // Character.
                        DbfWriter wDbf = new DbfWriter(Options.OutputFile, true, DbfVersion.Fox2x);
                        if (wDbf == null)
                        {
                            Stats.ErrMsg = "Could not create DBF Writer";
                            Stats.ErrNo = 1;
                            return 1;
                        }
                        else if (wDbf.ErrNo != 0)
                        {
                            Stats.ErrMsg = wDbf.ErrMsg;
                            Stats.ErrNo = wDbf.ErrNo;
                            return Stats.ErrNo;
                        }

                        List<int> columnMap = new List<int>();
                        try
                        {
                            // The same schema read and max(length()) measurement as the fixed-text
                            // path. For text values the width counts characters.
                            DataTable sqliteSchema = SQLiteGetSchema(sTableName, cn);
                            if (sqliteSchema == null || sqliteSchema.Columns.Count < 1 || sqliteSchema.Rows.Count < 1)
                            {
                                throw new Exception("Cannot determine table schema, cannot process.");
                            }
                            string maxLengthsSQL = "SELECT ";
                            int headerColumns = 0;
                            for (headerColumns = 0; headerColumns < sqliteSchema.Rows.Count; headerColumns++)
                            {
                                DataRow drCol = sqliteSchema.Rows[headerColumns];
                                string colName = DataUtils.ColStringVal(ref drCol, "COLUMN_NAME", "").Replace("\"", "\"\"");
                                // One aggregate per column, aliased to the column name, so the
                                // result's column names can serve directly as DBF field names.
                                maxLengthsSQL += "max(length(\"" + colName + "\")) as \"" + colName + "\"";
                                if (headerColumns + 1 < sqliteSchema.Rows.Count)
                                    maxLengthsSQL += ", ";
                            }
                            maxLengthsSQL += " FROM \"" + sTableName.Replace("\"", "\"\"") + "\"";
                            using (SQLiteCommand cmd2 = new SQLiteCommand(maxLengthsSQL, cn))
                            {
                                SQLiteDataAdapter sda = new SQLiteDataAdapter(cmd2);
                                DataTable dta = new DataTable();
                                sda.Fill(dta);
                                if (!DataUtils.TableHasRows(ref dta))
                                {
                                    throw new Exception("Data structure table not present, cannot process.");
                                }
                                // Each result column must line up with a schema row, because field
                                // i is later filled from reader column i.
                                if (dta.Columns.Count != headerColumns)
                                {
                                    throw new Exception("Data structure table incomplete, cannot process.");
                                }
                                DataRow drMax = dta.Rows[0];
                                for (var i = 0; i < headerColumns; i++)
                                {
                                    // A NULL maximum, from an empty table or an all-null column,
                                    // becomes 0 and then goes through the blank-column rule below.
                                    Int32 iLength = drMax[i] == DBNull.Value ? 0 : Convert.ToInt32(drMax[i]);
                                    bool thisField = true;
                                    if (iLength < 1)
                                    {
                                        if (Options.OmitBlankColumns)
                                            thisField = false;
                                        else
                                            iLength = 1;
                                    }
                                    if (thisField)
                                    {
                                        // Only kept columns enter the map, so output field index
                                        // and reader ordinal differ once a blank column has been
                                        // dropped.
                                        columnMap.Add(i);
                                        // Every column is written as a character field through the
                                        // "C" code, whatever the source type.
                                        wDbf.Header.AddField(Convert.ToString(dta.Columns[i].ColumnName), xBaseFieldType("C"), iLength, 0);
                                    }
                                }
                            }

                            // The header is written once all fields are known, before the first
                            // record is added.
                            wDbf.WriteHeader();
                            using (SQLiteCommand cmd2 = new SQLiteCommand(@"SELECT * FROM """ + sTableName.Replace("\"", "\"\"") + @"""", cn))
                            {

                                using (SQLiteDataReader rdr = cmd2.ExecuteReader(CommandBehavior.Default))
                                {
                                    while (rdr.Read())
                                    {
                                        // A new record per row, built from the final header.
                                        DbfRecord rec = new DbfRecord(wDbf.Header.Fields, wDbf.Header.RecordLength);
                                        int thisCol = 0;
                                        foreach (int origCol in columnMap)
                                        {
                                            // As in the structured export, nulls leave the field
                                            // at its initial record content.
                                            if (rdr.GetValue(origCol) != DBNull.Value)
                                                rec.SetValue(thisCol, rdr.GetValue(origCol));
                                            thisCol += 1;
                                        }
                                        wDbf.AddRecord(rec.RecordArray);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The writer is released after success and after failure, so records
                            // added before an error are flushed to the file.
                            wDbf.Flush();
                            wDbf.Close();
                            wDbf.Dispose();
                        }
                    }
                }
            }
            catch (Exception x)
            {
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 1;
                return 1;
            }
            return 0;
        }
        #endregion

        #region High Precision SQLite To DBF Functions

        /// <summary>
        /// Checks output columns against DBF rules before export. It returns 0 when all pass.
        /// Otherwise it sets ErrNo and ErrMsg and returns nonzero: ErrNo for a bad name or width,
        /// or the index of the later column of a duplicate pair, which is never 0. It
        /// also raises zero widths to 1 in the shared column stats, and OpenDbfForExport reads
        /// those adjusted widths.
        /// </summary>
        public int ValidateSQLiteToDbf()
        {
            // Stays 0 unless every check passes; every failure returns from inside one of the
            // loops.
            int returnValue = 0;

            // Every name is checked before any duplicate or width test, so an invalid name
            // anywhere is reported first with error 118.
            for (int iCol = 0; iCol < Stats.RecStats.OutputColumnStats.Count; iCol++)
            {
                //Validate Columns
                if (!SolleVo.Data.Dbf.DbfField.validName(Stats.RecStats.OutputColumnStats[iCol].ColumnName))
                {
                    Stats.ErrNo = 118;
                    Stats.ErrMsg = "Invalid column name: " + Stats.RecStats.OutputColumnStats[iCol].ColumnName;
                    return Stats.ErrNo;
                }
            }

            // Each pair of columns is compared once. For four columns that gives the pairs (0,1),
            // (0,2), (0,3), (1,2), (1,3) and (2,3). A duplicate is reported before the widths of
            // any later column are raised or checked.
            for (int iCol = 0; iCol < Stats.RecStats.OutputColumnStats.Count; iCol++)
            {
                //Check for duplicates
                for (int iInnerCol = iCol + 1; iInnerCol < Stats.RecStats.OutputColumnStats.Count; iInnerCol++)
                {
                    // The comparison ignores case, so "Name" and "NAME" count as duplicates. The
                    // index of the later column is returned.
                    if (Stats.RecStats.OutputColumnStats[iCol].ColumnName.ToUpper() == Stats.RecStats.OutputColumnStats[iInnerCol].ColumnName.ToUpper())
                    {
                        Stats.ErrNo = 119;
                        Stats.ErrMsg = "Duplicate output columns detected.";
                        // Example: for the names A, b and B the pair at 1 and 2 matches after
                        // ToUpper, so 2 is returned and ErrNo is 119. A caller must read ErrNo,
                        // because the return value is an index here, not a code.
                        return iInnerCol;
                    }
                }

                // A zero width is raised to 1 before the limits below are tested, so it can never
                // fail them.
                if (Stats.RecStats.OutputColumnStats[iCol].Width == 0)
                {
                    // The change is made on the shared stats objects, so OpenDbfForExport and
                    // ExportToDbf see the raised width of 1.
                    Stats.RecStats.OutputColumnStats[iCol].Width = 1;
                }

                // Numeric and float fields are limited to 20 characters, and every type is limited
                // to 254. A 30-wide numeric fails the first test and a 300-wide character field
                // fails the second. Both report error 115.
                if (Stats.RecStats.OutputColumnStats[iCol].FieldDataType == FieldType.Numeric || Stats.RecStats.OutputColumnStats[iCol].FieldDataType == FieldType.Float)
                {
                    // A width of exactly 20 passes. Float is listed beside Numeric here, while
                    // Currency and Integer face only the 254 limit.
                    if (Stats.RecStats.OutputColumnStats[iCol].Width > 20)
                    {
                        Stats.ErrNo = 115;
                        Stats.ErrMsg = "Field is too long. Numeric fields cannot exceed " + 20.ToString() + " characters.";
                        return Stats.ErrNo;
                    }
                }

                // The 254 limit applies to every field type, including those whose DBF length is
                // later fixed by their type.
                if (Stats.RecStats.OutputColumnStats[iCol].Width > 254)
                {
                    Stats.ErrNo = 115;
                    Stats.ErrMsg = "Field is too long. Character fields cannot exceed " + 254.ToString() + " characters.";
                    return Stats.ErrNo;
                }
            }


            return returnValue;
        }

        /// <summary>
        /// Runs open, write and close in that order, and stops at the first nonzero result. A
        /// DbfFieldLengthException maps to 115, a merge expression failure to ErrNo 1 through
        /// HandleMergeExpressionException, and anything else to 1.
        /// </summary>
        public int ExportSQLiteToDbf(ref System.Data.DataRow[] rows, SolleVo.Data.Dbf.DbfVersion version, Dictionary<string, int> kinds)
        {
            // Holds the result of the last step that ran. It is 0 only when open, write and close
            // all succeeded.
            int returnValue = 0;
            // Set just before CloseDbfForExport is called, so the finally does not close the
            // writer again even if that close throws.
            bool dbfClosed = false;
            // Cleared first so that the finally only closes a writer created during this call.
            DbfForExport = null;

            try
            {
                // When OpenDbfForExport fails after the writer was created, it returns nonzero
                // here and the finally still closes that writer.
                returnValue = OpenDbfForExport(version);
                if (returnValue != 0) { return returnValue; }

                // A failed row leaves the records already added in the file. The finally then
                // closes the writer, so those records are flushed.
                returnValue = ExportToDbf(ref rows, kinds);
                if (returnValue != 0) { return returnValue; }

                dbfClosed = true;
                returnValue = CloseDbfForExport();
                if (returnValue != 0) { return returnValue; }
            }
            catch (MergeExpressionException exprEx)
            {
                // Merge failures are raised by CalculateMergeField inside ExportToDbf and reach
                // this handler directly, without the column message that conversion failures get.
                return HandleMergeExpressionException(exprEx);
            }
            catch (SolleVo.Data.Dbf.DbfFieldLengthException ex)
            {
                Stats.ErrMsg = ex.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + ex.StackTrace; }
                Stats.ErrNo = 115;
                return Stats.ErrNo;
            }
            catch (Exception x)
            {
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 1;
                return Stats.ErrNo;
            }
            finally
            {
                // Errors while closing are swallowed, so they cannot replace the code already
                // being returned from the try or a catch.
                if (!dbfClosed && DbfForExport != null)
                {
                    try { CloseDbfForExport(); } catch (Exception) { }
                }
            }


            return returnValue;
        }

        /// <summary>
        /// Creates the DBF writer, builds its header from the output column stats and writes the
        /// header. It must run before ExportToDbf, which uses DbfForExport and the version saved
        /// here.
        /// </summary>
        public int OpenDbfForExport(DbfVersion version)
        {
            // The version is stored before any check, because ExportToDbf decides how to write
            // DateTime values from it.
            pVersion = version;
            // Remains 0 on success, since every failure returns from inside a branch or a catch.
            int returnValue = 0;
            try
            {
                // An empty output file name or an empty output column list ends the method with
                // ErrNo 1.
                if (Options.OutputFile.Length == 0)
                    throw new Exception("Output File was not provided.");
                // With no output columns there would be no fields and no record layout, so the
                // method stops before creating any writer.
                if (Stats.RecStats.OutputColumnStats.Count == 0)
                    throw new Exception("Output columns were not provided.");

                try
                {
                    // This is the only DBF path that passes a fourth argument. An exception from
                    // the constructor goes to the inner handler below and is reported as ErrNo 1.
                    DbfForExport = new DbfWriter(Options.OutputFile, true, version, true);
                    if (DbfForExport == null)
                    {
                        Stats.ErrMsg = "Could not create DBF Writer";
                        Stats.ErrNo = 1;
                        return 1;
                    }
                    else if (DbfForExport.ErrNo != 0)
                    {
                        Stats.ErrMsg = DbfForExport.ErrMsg;
                        Stats.ErrNo = DbfForExport.ErrNo;
                        return Stats.ErrNo;
                    }
                }
                catch (Exception x)
                {
                    // ToString is used here rather than Message, so the text includes the
                    // exception type and stack trace, and any inner exception's message is
                    // appended below.
                    Stats.ErrMsg = x.ToString();
                    if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                    if (x.InnerException != null)
                    {
                        Stats.ErrMsg += "\r\nInnerException: " + x.InnerException.Message;
                        if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.InnerException.StackTrace; }
                    }
                    Stats.ErrNo = 1;
                    return Stats.ErrNo;
                }


                // A fresh header for the requested version replaces the writer's own. Fields are
                // then added in output column order, so field index equals iPos in ExportToDbf.
                DbfForExport.Header = new DbfHeader(version, true);
                for (int iPos = 0; iPos < Stats.RecStats.OutputColumnStats.Count; iPos++)
                {
                    // This repeats the name rule from ValidateSQLiteToDbf, but here a failure ends
                    // in ErrNo 1 rather than 118.
                    if (!SolleVo.Data.Dbf.DbfField.validName(Stats.RecStats.OutputColumnStats[iPos].ColumnName))
                    {
                        throw new Exception("Column name is not valid for DBF format.");
                    }
                    switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                    {
                        // Boolean and Date fields take the fixed length of their type, and the
                        // configured Width is not used.
                        case FieldType.Boolean:
                            DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Boolean, DbfFieldTypeExtensions.FixedLength(FieldType.Boolean), 0);
                            break;
                        case FieldType.Character:
                            // Character fields take Width as it stands in the stats.
                            // ValidateSQLiteToDbf is where zero widths are raised to 1 and widths
                            // over 254 are rejected.
                            DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Character, Stats.RecStats.OutputColumnStats[iPos].Width, 0);
                            break;
                        case FieldType.Currency:
                            // Only VFP gets native Currency, DateTime, Float and Integer
                            // fields, each with the fixed length of its type. Other versions store
                            // currency, float and integer as Numeric using the configured width
                            // and precision, and store DateTime as Date.
                            if (version == DbfVersion.VFP)
                            {
                                // In VFP, Currency keeps FieldPrecision even though its length is
                                // the fixed Currency length.
                                DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Currency, DbfFieldTypeExtensions.FixedLength(FieldType.Currency), Stats.RecStats.OutputColumnStats[iPos].FieldPrecision);
                            }
                            else
                            {
                                DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Numeric, Stats.RecStats.OutputColumnStats[iPos].Width, Stats.RecStats.OutputColumnStats[iPos].FieldPrecision);
                            }
                            break;
                        case FieldType.Date:
                            DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Date, DbfFieldTypeExtensions.FixedLength(FieldType.Date), 0);
                            break;
                        case FieldType.DateTime:
                            if (version == DbfVersion.VFP)
                            {
                                DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.DateTime, DbfFieldTypeExtensions.FixedLength(FieldType.DateTime), 0);
                            }
                            else
                            {
                                DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Date, DbfFieldTypeExtensions.FixedLength(FieldType.Date), 0);
                            }
                            break;
                        case FieldType.Float:
                            if (version == DbfVersion.VFP)
                            {
                                DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Float, DbfFieldTypeExtensions.FixedLength(FieldType.Float), Stats.RecStats.OutputColumnStats[iPos].FieldPrecision);
                            }
                            else
                            {
                                DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Numeric, Stats.RecStats.OutputColumnStats[iPos].Width, Stats.RecStats.OutputColumnStats[iPos].FieldPrecision);
                            }
                            break;
                        case FieldType.Integer:
                            if (version == DbfVersion.VFP)
                            {
                                DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Integer, DbfFieldTypeExtensions.FixedLength(FieldType.Integer), 0);
                            }
                            else
                            {
                                // Integers stored as Numeric always get precision 0, whatever
                                // FieldPrecision holds.
                                DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Numeric, Stats.RecStats.OutputColumnStats[iPos].Width, 0);
                            }
                            break;
                        case FieldType.Numeric:
                            // Numeric uses the configured Width and FieldPrecision in every DBF
                            // version.
                            DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Numeric, Stats.RecStats.OutputColumnStats[iPos].Width, Stats.RecStats.OutputColumnStats[iPos].FieldPrecision);
                            break;
                        default:
                            // Types not listed above become Undefined fields with the configured
                            // width.
                            DbfForExport.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, FieldType.Undefined, Stats.RecStats.OutputColumnStats[iPos].Width, 0);
                            break;
                    }
                }

                // The header is written only after every field is added, and record writing
                // depends on its final field list and record length.
                DbfForExport.WriteHeader();
            }
            catch (SolleVo.Data.Dbf.DbfFieldLengthException ex)
            {
                // Field length failures raised while adding fields or writing the header map to
                // error 115.
                Stats.ErrMsg = ex.Message;
                // A DbfFieldLengthException thrown while adding fields or writing the header
                // becomes 115, with its message kept.
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + ex.StackTrace; }
                Stats.ErrNo = 115;
                return Stats.ErrNo;
            }
            catch (Exception x)
            {
                // Every other failure, including the invalid-name exception thrown in the loop,
                // becomes ErrNo 1.
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 1;
                return Stats.ErrNo;
            }

            // Reached only after WriteHeader succeeded.
            return returnValue;
        }

        /// <summary>
        /// Writes one DBF record per row. Each output column is filled from a merge value, a
        /// default value or a converted input value, in that order of precedence. It returns 0 when
        /// all rows are written. On the first failure it returns 1, and records already added stay
        /// in the file. OpenDbfForExport must have run first.
        /// </summary>
        public int ExportToDbf(ref System.Data.DataRow[] rows, Dictionary<string, int> kinds)
        {
            // rows is passed by reference but only read. Rows are handled in array order, and each
            // yields exactly one record unless an error ends the method.
            foreach (DataRow dr in rows)
            {
                // Each row gets a new record sized from the header that OpenDbfForExport wrote.
                DbfRecord rec = new DbfRecord(DbfForExport.Header.Fields, DbfForExport.Header.RecordLength);
                // Header field iPos was added for OutputColumnStats[iPos] in OpenDbfForExport, so
                // one index addresses both the stats entry and the record field.
                for (int iPos = 0; iPos < Stats.RecStats.OutputColumnStats.Count; iPos++)
                {
                    object val;
                    //for Merge Values
                    if (Stats.RecStats.OutputColumnStats[iPos].InputPosition == -1 && !String.IsNullOrWhiteSpace(Stats.RecStats.OutputColumnStats[iPos].OrigColumnName))
                    {
                        // InputPosition -1 together with a non-blank OrigColumnName marks a merge
                        // column. The first definition whose MergeName equals OrigColumnName is
                        // used. If none matches, the field stays as the record created it, and the
                        // continue skips the default and conversion branches.
                        foreach (MergeDefinition md in this.Options.ListOfMergeDefinitions)
                        {
                            // MergeName and OrigColumnName are compared with ==, so the match is
                            // case-sensitive.
                            if (md.MergeName == Stats.RecStats.OutputColumnStats[iPos].OrigColumnName)
                            {
                                // CalculateMergeField runs outside the per-field try, so a
                                // MergeExpressionException reaches the handler in
                                // ExportSQLiteToDbf instead of the conversion message below.
                                val = md.CalculateMergeField(dr, kinds);

                                //set value in DBF file
                                rec.SetValue(iPos, val);

                                //no reason to search anymore
                                break;
                            }
                        }
                        continue;
                        //done with Merge, so skip Switch below
                    }
                    else if (Stats.RecStats.OutputColumnStats[iPos].InputPosition == -1)
                    {
                        // InputPosition -1 with a blank OrigColumnName takes DefaultValue
                        // converted to the output type. An empty default leaves typed fields
                        // unset, while the Character and default cases write it even when it is
                        // empty.
                        try
                        {
                            switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                            {

                                case FieldType.Boolean:
                                    // Each typed default is parsed again on every row, so a
                                    // default that fails to parse fails on the first row and
                                    // returns 1 before any record is added.
                                    if (Stats.RecStats.OutputColumnStats[iPos].DefaultValue != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(Stats.RecStats.OutputColumnStats[iPos].DefaultValue)); }
                                    break;
                                case FieldType.Character:
                                    string tempDefaultValue = Stats.RecStats.OutputColumnStats[iPos].DefaultValue;
                                    // A default longer than the field is cut to Width, so "ABCDEF"
                                    // in a 4-wide field becomes "ABCD".
                                    if (tempDefaultValue.Length > Stats.RecStats.OutputColumnStats[iPos].Width) { tempDefaultValue = tempDefaultValue.Substring(0, Stats.RecStats.OutputColumnStats[iPos].Width); }
                                    rec.SetValue(iPos, tempDefaultValue);
                                    break;
                                case FieldType.Currency:
                                    if (Stats.RecStats.OutputColumnStats[iPos].DefaultValue != "") { rec.SetValue(iPos, DataTypeConversion.ToDoubleCurrency(Stats.RecStats.OutputColumnStats[iPos].DefaultValue)); }
                                    break;
                                case FieldType.Date:
                                    if (Stats.RecStats.OutputColumnStats[iPos].DefaultValue != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(Stats.RecStats.OutputColumnStats[iPos].DefaultValue)); }
                                    break;
                                case FieldType.DateTime:
                                    // Here the DateTimeOffset itself is passed to SetValue,
                                    // whereas the input path further down passes only its DateTime
                                    // part for VFP or a date for other versions.
                                    if (Stats.RecStats.OutputColumnStats[iPos].DefaultValue != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(Stats.RecStats.OutputColumnStats[iPos].DefaultValue)); }
                                    break;
                                case FieldType.Numeric:
                                case FieldType.Float:
                                    if (Stats.RecStats.OutputColumnStats[iPos].DefaultValue != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(Stats.RecStats.OutputColumnStats[iPos].DefaultValue)); }
                                    break;
                                case FieldType.Integer:
                                    // Integer defaults use ToInt32, while integer input values
                                    // below use ToInt64.
                                    if (Stats.RecStats.OutputColumnStats[iPos].DefaultValue != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(Stats.RecStats.OutputColumnStats[iPos].DefaultValue)); }
                                    break;
                                default:
                                    // Undefined and any type not listed above receive the default
                                    // text as it stands, even when it is empty.
                                    rec.SetValue(iPos, Stats.RecStats.OutputColumnStats[iPos].DefaultValue);
                                    break;
                            }
                        }
                        catch (Exception x)
                        {
                            // The message names the output column. Exception details are added
                            // only in verbose mode.
                            Stats.ErrMsg = "Unable to write default value for " + Stats.RecStats.OutputColumnStats[iPos].ColumnName;
                            if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.Message + "\r\n" + x.StackTrace; }
                            // Only ErrMsg is set on this path. ErrNo keeps whatever value it
                            // already held, and the caller gets 1 as the return value.
                            return 1;
                        }


                    }
                    else
                    {

                        try
                        {

                            // The conversion is chosen by input type first and output type second.
                            // In most typed branches an empty input string leaves the field unset
                            // rather than failing.
                            switch (Stats.RecStats.InputColumnStats[Stats.RecStats.OutputColumnStats[iPos].InputPosition].FieldDataType)
                            {

                                case FieldType.Boolean:

                                    // The inner switch on the output type picks the conversion for
                                    // Boolean input.
                                    switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                    {
                                        case FieldType.Boolean:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        case FieldType.Integer:
                                            // A boolean goes to an integer field by parsing to
                                            // bool first and then converting to Int64.
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt64(DataTypeConversion.ToBoolean(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString()))); }
                                            break;
                                        default:
                                            // For any other output type the text goes through
                                            // ToBoolean and back to text. An empty input is handed
                                            // to ToBoolean here instead of being skipped.
                                            rec.SetValue(iPos, DataTypeConversion.ToString(DataTypeConversion.ToBoolean(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())));
                                            break;

                                    }
                                    break;
                                case FieldType.Character:

                                    switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                    {
                                        case FieldType.Boolean:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        case FieldType.Character:
                                            string tempValue = dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString();
                                            // Input text longer than the output width is cut to
                                            // Width, as with defaults.
                                            if (tempValue.Length > Stats.RecStats.OutputColumnStats[iPos].Width) { tempValue = tempValue.Substring(0, Stats.RecStats.OutputColumnStats[iPos].Width); }
                                            rec.SetValue(iPos, tempValue);
                                            break;
                                        case FieldType.Currency:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDoubleCurrency(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        case FieldType.Date:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        case FieldType.DateTime:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        case FieldType.Numeric:
                                        case FieldType.Float:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        case FieldType.Integer:
                                            // Text aimed at an Integer field goes straight to
                                            // ToInt32, without the double step that numeric input
                                            // takes.
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        default:
                                            // Undefined and any other output type receive the
                                            // input text unchanged.
                                            rec.SetValue(iPos, dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString());
                                            break;

                                    }
                                    break;

                                case FieldType.Numeric:
                                case FieldType.Currency:
                                case FieldType.Float:
                                    switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                    {
                                        // Numeric input aimed at Boolean, Date or DateTime output
                                        // writes nothing, and the field keeps its initial content.
                                        case FieldType.Boolean:
                                        case FieldType.Date:
                                        case FieldType.DateTime:
                                            break;
                                        case FieldType.Character:
                                            // Numeric input written to a Character field is not
                                            // cut to Width, unlike Character input.
                                            rec.SetValue(iPos, dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString());
                                            break;
                                        case FieldType.Numeric:
                                        case FieldType.Currency:
                                        case FieldType.Float:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        case FieldType.Integer:
                                            // The text is parsed as a double before conversion to
                                            // Int32, so decimal text is accepted by the first
                                            // step.
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(DataTypeConversion.ToDouble(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString()))); }
                                            break;
                                        default:
                                            rec.SetValue(iPos, dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString());
                                            break;

                                    }
                                    break;

                                // Date and DateTime inputs share one inner switch. Only Character,
                                // Date and DateTime outputs receive a value.
                                case FieldType.Date:
                                case FieldType.DateTime:
                                    switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                    {
                                        case FieldType.Numeric:
                                        case FieldType.Currency:
                                        case FieldType.Float:
                                        case FieldType.Integer:
                                        case FieldType.Boolean:
                                            break;
                                        case FieldType.Character:
                                            rec.SetValue(iPos, dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString());
                                            break;
                                        case FieldType.Date:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        case FieldType.DateTime:
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "")
                                            {
                                                // This mirrors the header choice in
                                                // OpenDbfForExport. VFP has a DateTime
                                                // field and receives the DateTime part of the parsed
                                                // offset value. Other versions declared a Date field
                                                // and receive a date.
                                                if (pVersion == DbfVersion.VFP)
                                                    rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString()).DateTime);
                                                else
                                                    rec.SetValue(iPos, DataTypeConversion.ToDate(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString()));
                                            }
                                            break;
                                        default:
                                            rec.SetValue(iPos, dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString());
                                            break;
                                    }
                                    break;

                                case FieldType.Integer:
                                    switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                    {
                                        case FieldType.Date:
                                        case FieldType.DateTime:
                                            break;
                                        case FieldType.Boolean:
                                            // Integer input aimed at a Boolean field is parsed as
                                            // Int64 and then turned into a bool.
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(DataTypeConversion.ToInt64(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString()))); }
                                            break;
                                        case FieldType.Character:
                                            rec.SetValue(iPos, dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString());
                                            break;
                                        case FieldType.Numeric:
                                        case FieldType.Currency:
                                        case FieldType.Float:
                                            // Integer input to a numeric field is parsed as Int64
                                            // first and then widened to a double.
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(DataTypeConversion.ToInt64(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString()))); }
                                            break;
                                        case FieldType.Integer:
                                            // Integer to Integer keeps the Int64 value, while text
                                            // input to Integer uses ToInt32.
                                            if (dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt64(dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString())); }
                                            break;
                                        default:
                                            rec.SetValue(iPos, dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString());
                                            break;

                                    }
                                    break;

                                default:
                                    // Input types outside the listed cases, such as Undefined, are
                                    // written as text whatever the output type.
                                    rec.SetValue(iPos, dr[Stats.RecStats.OutputColumnStats[iPos].InputPosition].ToString());
                                    break;

                            }
                        }
                        catch (Exception x)
                        {
                            Stats.ErrMsg = "Unable to convert " + Stats.RecStats.OutputColumnStats[iPos].ColumnName;
                            // The source and target type names are appended only when the two
                            // types differ.
                            if (Stats.RecStats.InputColumnStats[Stats.RecStats.OutputColumnStats[iPos].InputPosition].FieldDataType != Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                            {
                                // GetName supplies the type names, so a Character column sent to
                                // Date produces a message naming both types after the column name.
                                Stats.ErrMsg += " from " + Stats.RecStats.InputColumnStats[Stats.RecStats.OutputColumnStats[iPos].InputPosition].FieldDataType.GetName() + " to " + Stats.RecStats.OutputColumnStats[iPos].FieldDataType.GetName();
                            }
                            if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.Message + "\r\n" + x.StackTrace; }
                            return 1;
                        }
                    }
                }

                // A record is added only after every output column has been filled. A failure
                // partway through a row adds nothing for that row.
                DbfForExport.AddRecord(rec.RecordArray);
            }

            // Reached only when every row was added. With an empty rows array the file holds only
            // the header written by OpenDbfForExport.
            return 0;
        }

        /// <summary>
        /// Flushes and releases the writer opened by OpenDbfForExport, and always returns 0.
        /// </summary>
        public int CloseDbfForExport()
        {

            // Needs the writer created by OpenDbfForExport, since it is used without a null check.
            // ExportSQLiteToDbf calls it only when that writer exists.
            DbfForExport.Flush();
            DbfForExport.Close();
            DbfForExport.Dispose();

            return 0;
        }

        #endregion

        #region SQLite to Delim Functions


        /// <summary>
        /// Checks output columns before delimited export. The duplicate test is case-sensitive
        /// here, so "Name" and "NAME" are both accepted, and the index of the later duplicate is
        /// returned with error 119. Zero widths are raised to 1. Names are not checked against any
        /// format rule.
        /// </summary>
        public int ValidateSQLiteToDelim()
        {
            // Stays 0 unless a duplicate is found. A duplicate returns the later index from inside
            // the loop.
            int returnValue = 0;

            for (int iCol = 0; iCol < Stats.RecStats.OutputColumnStats.Count; iCol++)
            {
                for (int iInnerCol = iCol + 1; iInnerCol < Stats.RecStats.OutputColumnStats.Count; iInnerCol++)
                {
                    if (Stats.RecStats.OutputColumnStats[iCol].ColumnName == Stats.RecStats.OutputColumnStats[iInnerCol].ColumnName)
                    {
                        Stats.ErrNo = 119;
                        Stats.ErrMsg = "Duplicate output columns detected.";
                        return iInnerCol;
                    }
                }

                // The raise matters to the exports, because Character input is cut to Width, and a
                // width of 0 would reduce every value to an empty string.
                if (Stats.RecStats.OutputColumnStats[iCol].Width == 0)
                {
                    Stats.RecStats.OutputColumnStats[iCol].Width = 1;
                }

            }

            return returnValue;
        }

        /// <summary>
        /// Writes rows as delimited text with every field quoted. Merge values, conversions and
        /// error codes follow the same pattern as the DBF export.
        /// </summary>
        public int ExportSQLiteToDelim(ref System.Data.DataRow[] rows, Dictionary<string, int> kinds)
        {
            int returnValue = 0;

            try
            {
                // These checks run before any writer is created, so they end in the outer general
                // catch with ErrNo 1.
                if (Options.OutputFile.Length == 0)
                    throw new Exception("Output File was not provided.");
                if (Stats.RecStats.OutputColumnStats.Count == 0)
                    throw new Exception("Output columns were not provided.");

                // The writer is created outside the inner try. A constructor exception goes to the
                // outer handlers, where a SQLiteException becomes 117 and anything else becomes 1.
                DelimWriter wDelim = new DelimWriter(Options.OutputFile, true);

                if (wDelim == null)
                {
                    Stats.ErrMsg = "Could not create Delim Writer";
                    Stats.ErrNo = 1;
                    return 1;
                }
                else if (wDelim.ErrNo != 0)
                {
                    Stats.ErrMsg = wDelim.ErrMsg;
                    Stats.ErrNo = wDelim.ErrNo;
                    return Stats.ErrNo;
                }

                try
                {
                    // Header names come from the output columns in order, so field index equals
                    // iPos in the record loop.
                    string[] newFieldHeaderArray = new string[Stats.RecStats.OutputColumnStats.Count];
                    for (int iPos = 0; iPos < Stats.RecStats.OutputColumnStats.Count; iPos++)
                    {
                        newFieldHeaderArray[iPos] = Stats.RecStats.OutputColumnStats[iPos].ColumnName;
                    }
                    // The header is replaced before the delimiter settings below, because those
                    // settings are made on this new header object.
                    wDelim.Header = new DelimHeader(newFieldHeaderArray);

                    wDelim.Header.QuoteText = DelimQuoteText.Quote;
                    // FieldDelimiter must convert to a single character. A numeric code such as 44
                    // yields ",", and its string form becomes the delimiter.
                    wDelim.Header.FieldDelimiter = Convert.ToString(Convert.ToChar(Options.DelimOptions.FieldDelimiter));
                    // RecordDelimiterStringVal supplies the record separator as text, while the
                    // field delimiter above comes through a character conversion.
                    wDelim.Header.RecordDelimiter = Options.DelimOptions.RecordDelimiterStringVal;
                    // HasHeaderRow is copied to the writer whether or not the header line is
                    // written.
                    wDelim.HasHeaderRow = Options.HasHeaderRow;

                    // The header line is written before any record, so it is the first line of the
                    // file.
                    if (Options.HasHeaderRow) { wDelim.WriteHeader(); }

                    foreach (DataRow dr in rows)
                    {
                        // Each row gets a new record built on the header, with one slot per output
                        // column.
                        DelimRecord rec = new DelimRecord(wDelim.Header);
                        for (int iPos = 0; iPos < Stats.RecStats.OutputColumnStats.Count; iPos++)
                        {
                            // InputPosition indexes both the DataRow and InputColumnStats. A value
                            // of -1 marks a column with no input, filled only from merge
                            // definitions.
                            int inputPosition = Stats.RecStats.OutputColumnStats[iPos].InputPosition;

                            if (inputPosition == -1)
                            {
                                //check for Merge Value
                                foreach (MergeDefinition md in this.Options.ListOfMergeDefinitions)
                                {
                                    // Every definition whose MergeName matches is applied, so with
                                    // several matches the last value remains. This path has no
                                    // default value branch, so an unmatched merge column stays
                                    // empty. Merge errors are raised outside the per-field try and
                                    // are caught by the MergeExpressionException handler below.
                                    if (md.MergeName == Stats.RecStats.OutputColumnStats[iPos].OrigColumnName)
                                    {
                                        // The merge result goes to SetValue as it is, with no type
                                        // conversion, whatever the output column's type.
                                        rec.SetValue(iPos, md.CalculateMergeField(dr, kinds));
                                    }
                                }

                                continue;
                                //since this is a Merge value, we skip the rest of the loop and go to next iteration
                            }
                            try
                            {
                                // The input type selects the outer case and the output type
                                // selects the inner case.
                                FieldType inputFieldDataType = Stats.RecStats.InputColumnStats[inputPosition].FieldDataType;
                                switch (inputFieldDataType)
                                {
                                    case FieldType.Boolean:

                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "")
                                                { rec.SetValue(iPos, DataTypeConversion.ToInt64(DataTypeConversion.ToBoolean(dr[inputPosition].ToString()))); }
                                                break;
                                            default:
                                                // As in the DBF export, any other output type gets
                                                // the parsed bool as text, and an empty input is
                                                // parsed rather than skipped.
                                                rec.SetValue(iPos, DataTypeConversion.ToString(DataTypeConversion.ToBoolean(dr[inputPosition].ToString())));
                                                break;

                                        }
                                        break;
                                    case FieldType.Character:

                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Character:
                                                string tempExtrenalValue = dr[inputPosition].ToString();
                                                // Example: with Width 3, the text "abcdef" is
                                                // written as "abc".
                                                if (tempExtrenalValue.Length > Stats.RecStats.OutputColumnStats[iPos].Width) { tempExtrenalValue = tempExtrenalValue.Substring(0, Stats.RecStats.OutputColumnStats[iPos].Width); }
                                                rec.SetValue(iPos, tempExtrenalValue);
                                                break;
                                            case FieldType.Currency:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDoubleCurrency(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Date:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.DateTime:
                                                // DateTime values in delimited output are formatted
                                                // with SQLiteOptions.DateTimeFormat.
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[inputPosition].ToString()), Options.SQLiteOptions.DateTimeFormat); }
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(dr[inputPosition].ToString())); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    case FieldType.Numeric:
                                    case FieldType.Currency:
                                    case FieldType.Float:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                            case FieldType.Date:
                                            case FieldType.DateTime:
                                                // Numeric input aimed at Boolean, Date or DateTime
                                                // leaves the field empty, without an error.
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(DataTypeConversion.ToDouble(dr[inputPosition].ToString()))); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    case FieldType.Date:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                            case FieldType.Integer:
                                            case FieldType.Boolean:
                                                // Date input never fills a numeric or Boolean field,
                                                // and those fields stay empty.
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Date:
                                                // Date to Date passes the parsed date without a
                                                // format string, unlike both DateTime outputs.
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.DateTime:
                                                // Date input sent to DateTime output drops the
                                                // offset through .DateTime and then uses the
                                                // configured format.
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[inputPosition].ToString()).DateTime, Options.SQLiteOptions.DateTimeFormat); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                        }
                                        break;
                                    case FieldType.DateTime:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                            case FieldType.Integer:
                                            case FieldType.Boolean:
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Date:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.DateTime:
                                                // Unlike the Character-input case, which passes the
                                                // DateTimeOffset itself, this case passes its
                                                // DateTime part. Both use DateTimeFormat.
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[inputPosition].ToString()).DateTime, Options.SQLiteOptions.DateTimeFormat); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                        }
                                        break;

                                    case FieldType.Integer:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Date:
                                            case FieldType.DateTime:
                                                break;
                                            case FieldType.Boolean:
                                                // Integer input to Boolean is parsed as Int64 and
                                                // then converted to a bool, as in the DBF export.
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(DataTypeConversion.ToInt64(dr[inputPosition].ToString()))); }
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(DataTypeConversion.ToInt64(dr[inputPosition].ToString()))); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt64(dr[inputPosition].ToString())); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    default:
                                        rec.SetValue(iPos, dr[inputPosition].ToString());
                                        break;

                                }
                            }
                            catch (Exception x)
                            {
                                Stats.ErrMsg = "Unable to convert " + Stats.RecStats.OutputColumnStats[iPos].ColumnName;
                                if (Stats.RecStats.InputColumnStats[inputPosition].FieldDataType != Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                {
                                    Stats.ErrMsg += " from " + Stats.RecStats.InputColumnStats[inputPosition].FieldDataType.GetName() + " to " + Stats.RecStats.OutputColumnStats[iPos].FieldDataType.GetName();
                                }
                                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.Message + "\r\n" + x.StackTrace; }
                                return 1;
                            }
                        }

                        // AddRecord receives the record object itself, while the DBF paths hand
                        // over RecordArray.
                        wDelim.AddRecord(rec);
                    }

                }

                catch (MergeExpressionException exprEx)
                {
                    // Merge failures from inside the row loop reach this handler, and the finally
                    // below still closes the writer.
                    return HandleMergeExpressionException(exprEx);
                }
                catch (Exception x)
                {
                    // This catch takes every exception from the row loop, SQLiteException
                    // included. The 117 handler below therefore sees only exceptions thrown before
                    // this try, such as while creating the writer.
                    Stats.ErrMsg = x.Message;
                    if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                    Stats.ErrNo = 1;
                    return Stats.ErrNo;
                }
                finally
                {
                    // The writer is flushed and closed on every path, including the return of 1
                    // after a failed conversion, because a return inside try still runs finally.
                    wDelim.Flush();
                    wDelim.Close();
                    wDelim.Dispose();
                }
            }
            catch (SQLiteException ex)
            {
                // Only exceptions raised before the inner try, such as one from creating the
                // writer, can reach this 117 handler.
                Stats.ErrMsg = ex.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + ex.StackTrace; }
                Stats.ErrNo = 117;
                return Stats.ErrNo;
            }
            catch (Exception x)
            {
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 1;
                return Stats.ErrNo;
            }

            return returnValue;
        }


        #endregion

        #region SQLite To Fixed Functions

        /// <summary>
        /// Same checks as ValidateSQLiteToDelim: a case-sensitive duplicate test with error 119 and
        /// the index of the later column, plus zero widths raised to 1.
        /// </summary>
        public int ValidateSQLiteToFixed()
        {
            // Stays 0 unless a duplicate is found, in which case the later index is returned from
            // inside the loop.
            int returnValue = 0;

            for (int iCol = 0; iCol < Stats.RecStats.OutputColumnStats.Count; iCol++)
            {
                for (int iInnerCol = iCol + 1; iInnerCol < Stats.RecStats.OutputColumnStats.Count; iInnerCol++)
                {
                    if (Stats.RecStats.OutputColumnStats[iCol].ColumnName == Stats.RecStats.OutputColumnStats[iInnerCol].ColumnName)
                    {
                        Stats.ErrNo = 119;
                        Stats.ErrMsg = "Duplicate output columns detected.";
                        return iInnerCol;
                    }
                }

                // Width matters for fixed output, where it becomes the field width in the header,
                // so a zero width is raised to one character.
                if (Stats.RecStats.OutputColumnStats[iCol].Width == 0)
                {
                    Stats.RecStats.OutputColumnStats[iCol].Width = 1;
                }

            }

            return returnValue;
        }

        /// <summary>
        /// Writes rows as fixed-width text. Header widths and precision come from the output column
        /// stats.
        /// </summary>
        public int ExportSQLiteToFixed(ref System.Data.DataRow[] rows, Dictionary<string, int> kinds)
        {
            int returnValue = 0;

            try
            {
                if (Options.OutputFile.Length == 0)
                    throw new Exception("Output File was not provided.");

                if (Stats.RecStats.OutputColumnStats.Count == 0)
                    throw new Exception("Output columns were not provided.");

                FixedWriter wFixed;

                // The output name and column checks above run first, so this writer is never
                // created when either fails.
                wFixed = new FixedWriter(Options.OutputFile, true);

                if (wFixed == null)
                {
                    Stats.ErrMsg = "Could not create Fixed Writer";
                    Stats.ErrNo = 1;
                    return 1;
                }
                else if (wFixed.ErrNo != 0)
                {
                    Stats.ErrMsg = wFixed.ErrMsg;
                    Stats.ErrNo = wFixed.ErrNo;
                    return Stats.ErrNo;
                }

                try
                {
                    // A new empty header replaces the writer's own. Fields are appended in output
                    // column order, so field iPos matches OutputColumnStats[iPos].
                    wFixed.Header = new FixedHeader();
                    for (int iPos = 0; iPos < Stats.RecStats.OutputColumnStats.Count; iPos++)
                    {
                        FieldType fieldType;

                        // Fixed-width types collapse: currency, float and integer become Numeric,
                        // while Date and DateTime become Character. Width and precision still come
                        // from the stats.
                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                        {
                            case FieldType.Boolean:
                                fieldType = FieldType.Boolean;
                                break;
                            case FieldType.Numeric:
                            case FieldType.Currency:
                            case FieldType.Float:
                            case FieldType.Integer:
                                fieldType = FieldType.Numeric;
                                break;
                            case FieldType.Undefined:
                                fieldType = FieldType.Undefined;
                                break;
                            case FieldType.Date:
                            case FieldType.DateTime:
                                // Date and DateTime are declared as Character fields, while the
                                // record loop below still passes parsed date values to SetValue
                                // for them.
                                fieldType = FieldType.Character;
                                break;
                            default:
                                fieldType = FieldType.Character;
                                break;
                        }

                        // Width and FieldPrecision are taken as they stand for every field type.
                        wFixed.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, fieldType, Stats.RecStats.OutputColumnStats[iPos].Width, Stats.RecStats.OutputColumnStats[iPos].FieldPrecision);
                    }

                    // This runs after all fields are added and before the first record, so records
                    // are built on the final layout.
                    AddEorIfNeeded(wFixed.Header);

                    foreach (DataRow dr in rows)
                    {
                        // The record is built from the header, so any field added by
                        // AddEorIfNeeded is included.
                        FixedRecord rec = new FixedRecord(wFixed.Header);
                        for (int iPos = 0; iPos < Stats.RecStats.OutputColumnStats.Count; iPos++)
                        {
                            int inputPosition = Stats.RecStats.OutputColumnStats[iPos].InputPosition;
                            if (inputPosition == -1)
                            {
                                //check for Merge Value
                                foreach (MergeDefinition md in this.Options.ListOfMergeDefinitions)
                                {
                                    // As in delimited export, every matching definition is applied
                                    // and the last one wins. There is no default value branch.
                                    if (md.MergeName == Stats.RecStats.OutputColumnStats[iPos].OrigColumnName)
                                    {
                                        // The merge result goes to SetValue unconverted, as in the
                                        // delimited export.
                                        rec.SetValue(iPos, md.CalculateMergeField(dr, kinds));
                                    }
                                }

                                continue;
                                //since this is a Merge value, we skip the rest of the loop and go to next iteration
                            }
                            try
                            {
                                switch (Stats.RecStats.InputColumnStats[inputPosition].FieldDataType)
                                {
                                    case FieldType.Boolean:

                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt64(DataTypeConversion.ToBoolean(dr[inputPosition].ToString()))); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, DataTypeConversion.ToString(DataTypeConversion.ToBoolean(dr[inputPosition].ToString())));
                                                break;

                                        }
                                        break;
                                    case FieldType.Character:

                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Character:
                                                string tempValue = dr[inputPosition].ToString();
                                                if (tempValue.Length > Stats.RecStats.OutputColumnStats[iPos].Width) { tempValue = tempValue.Substring(0, Stats.RecStats.OutputColumnStats[iPos].Width); }
                                                rec.SetValue(iPos, tempValue);
                                                break;
                                            case FieldType.Currency:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDoubleCurrency(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Date:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.DateTime:
                                                // Text aimed at a DateTime field passes the
                                                // DateTimeOffset without a format string, unlike the
                                                // delimited export, which applies DateTimeFormat.
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(dr[inputPosition].ToString())); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    case FieldType.Numeric:
                                    case FieldType.Currency:
                                    case FieldType.Float:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                            case FieldType.Date:
                                            case FieldType.DateTime:
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(DataTypeConversion.ToDouble(dr[inputPosition].ToString()))); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    case FieldType.Date:
                                    case FieldType.DateTime:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                            case FieldType.Integer:
                                            case FieldType.Boolean:
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Date:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.DateTime:
                                                // Date or DateTime input to a DateTime field passes
                                                // only the DateTime part, dropping the offset.
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[inputPosition].ToString()).DateTime); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                        }
                                        break;

                                    case FieldType.Integer:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Date:
                                            case FieldType.DateTime:
                                                break;
                                            case FieldType.Boolean:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(DataTypeConversion.ToInt64(dr[inputPosition].ToString()))); }
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(DataTypeConversion.ToInt64(dr[inputPosition].ToString()))); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt64(dr[inputPosition].ToString())); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    default:
                                        rec.SetValue(iPos, dr[inputPosition].ToString());
                                        break;

                                }
                            }
                            catch (Exception x)
                            {
                                Stats.ErrMsg = "Unable to convert " + Stats.RecStats.OutputColumnStats[iPos].ColumnName;
                                if (Stats.RecStats.InputColumnStats[inputPosition].FieldDataType != Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                {
                                    Stats.ErrMsg += " from " + Stats.RecStats.InputColumnStats[inputPosition].FieldDataType.GetName() + " to " + Stats.RecStats.OutputColumnStats[iPos].FieldDataType.GetName();
                                }
                                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.Message + "\r\n" + x.StackTrace; }
                                return 1;
                            }
                        }

                        // The record object goes to AddRecord, as in the delimited export.
                        wFixed.AddRecord(rec);
                    }

                    // The format file is written after all records, from the final header.
                    if (Options.SQLiteOptions.FixedOutputFmt)
                    {
                        String fmtFile = Options.OutputFile;
                        if (System.IO.Path.GetExtension(fmtFile).Length > 0)
                        {
                            // The extension is replaced, so "data.txt" becomes "data.fmt". A name
                            // without an extension gets ".fmt" appended, so "data" becomes
                            // "data.fmt".
                            fmtFile = fmtFile.Replace(System.IO.Path.GetExtension(fmtFile), ".fmt");
                        }
                        else
                        {
                            fmtFile = fmtFile + ".fmt";
                        }

                        // The format file is written only when FixedOutputFmt is set. Here it uses
                        // the path built from the output name, not the directory-and-base-name
                        // form of the table exports.
                        wFixed.Header.WriteFmtToFile(fmtFile);
                    }

                }
                finally
                {
                    // This also runs after the return of 1 from a failed conversion.
                    wFixed.Flush();
                    wFixed.Close();
                    wFixed.Dispose();
                }
            }
            catch (SQLiteException ex)
            {
                // The inner try has no catch, so a SQLiteException from the row loop arrives here
                // as 117, merge errors reach their own handler, and all else becomes 1.
                Stats.ErrMsg = ex.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + ex.StackTrace; }
                Stats.ErrNo = 117;
                return Stats.ErrNo;
            }
            catch (MergeExpressionException exprEx)
            {
                return HandleMergeExpressionException(exprEx);
            }
            catch (Exception x)
            {
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 1;
                return Stats.ErrNo;
            }

            return returnValue;
        }

        #endregion

        #region High Precision SQLite To Excel Functions

        /// <summary>
        /// Returns 1 when the row count exceeds the limit of the configured Excel version, and 0
        /// otherwise, including when rows is null. It sets neither ErrNo nor ErrMsg.
        /// </summary>
        public int ValidateSQLiteToExcel(DataRow[] rows)
        {
            int returnValue = 0;

            if (rows == null)
            { 
                return returnValue;
            }


            // MaxRows gives the limit for the configured WriteVersion. A row count equal to the
            // limit passes, and only a larger count returns 1.
            if (rows.Length > XlsVersionExtensions.MaxRows(Options.XlsOptions.WriteVersion))
            { 
                returnValue = 1;
            }

            return returnValue;
        }

        /// <summary>
        /// The parameterless form has no rows to count. ConvertFile calls the overload that takes
        /// the loaded rows.
        /// </summary>
        public int ValidateSQLiteToExcel()
        {
            // Passes no rows, so the result is always 0.
            return ValidateSQLiteToExcel(null);
        }

        /// <summary>
        /// Writes rows to an Excel file of the configured version. Merge values, conversions and
        /// error handling follow the delimited export.
        /// </summary>
        public int ExportSQLiteToExcel(ref System.Data.DataRow[] rows, Dictionary<string, int> kinds)
        {
            int returnValue = 0;
            try
            {
                if (Options.OutputFile.Length == 0)
                    throw new Exception("Output File was not provided.");
                if (Stats.RecStats.OutputColumnStats.Count == 0)
                    throw new Exception("Output columns were not provided.");

                XlsWriter wXls;
                // The writer is created for WriteVersion, the same version whose row limit
                // ValidateSQLiteToExcel checks.
                wXls = new XlsWriter(Options.OutputFile, true, Options.XlsOptions.WriteVersion);

                if (wXls == null)
                {
                    Stats.ErrMsg = "Could not create XLS Writer";
                    Stats.ErrNo = 1;
                    return 1;
                }
                else if (wXls.ErrNo != 0)
                {
                    Stats.ErrMsg = wXls.ErrMsg;
                    Stats.ErrNo = wXls.ErrNo;
                    return Stats.ErrNo;
                }

                try
                {
                    // Fields are added to the writer's existing Header, not to a new one as in the
                    // fixed and delimited exports.
                    for (int iPos = 0; iPos < Stats.RecStats.OutputColumnStats.Count; iPos++)
                    {
                        XlsFieldType xlsFieldType;

                        // All numeric types become Double cells, while Date and DateTime keep
                        // their own cell types.
                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                        {
                            case FieldType.Boolean:
                                xlsFieldType = XlsFieldType.Boolean;
                                break;
                            case FieldType.Date:
                                xlsFieldType = XlsFieldType.Date;
                                break;
                            case FieldType.DateTime:
                                xlsFieldType = XlsFieldType.DateTime;
                                break;
                            case FieldType.Numeric:
                            case FieldType.Currency:
                            case FieldType.Float:
                            case FieldType.Integer:
                                xlsFieldType = XlsFieldType.Numeric;
                                break;
                            case FieldType.Undefined:
                                xlsFieldType = XlsFieldType.Undefined;
                                break;
                            default:
                                xlsFieldType = XlsFieldType.Character;
                                break;
                        }

                        // Width and precision come from the stats for every cell type.
                        wXls.Header.AddField(Stats.RecStats.OutputColumnStats[iPos].ColumnName, xlsFieldType, Stats.RecStats.OutputColumnStats[iPos].Width, Stats.RecStats.OutputColumnStats[iPos].FieldPrecision);
                    }

                    // Fields are defined in every case, and the header row is written only when
                    // HasHeaderRow is set.
                    if (Options.HasHeaderRow) { wXls.WriteHeader(); }

                    foreach (DataRow dr in rows)
                    {
                        XlsRecord rec = new XlsRecord(wXls.Header);
                        for (int iPos = 0; iPos < Stats.RecStats.OutputColumnStats.Count; iPos++)
                        {
                            int inputPosition = Stats.RecStats.OutputColumnStats[iPos].InputPosition;

                            if (inputPosition == -1)
                            {
                                // Every matching merge definition is applied and the last one
                                // wins.
                                foreach(MergeDefinition md in this.Options.ListOfMergeDefinitions)
                                {
                                    if (md.MergeName == Stats.RecStats.OutputColumnStats[iPos].OrigColumnName)
                                    {
                                        rec.SetValue(iPos, md.CalculateMergeField(dr, kinds));
                                    }
                                }

                                continue;
                            }
                            try
                            {
                                switch (Stats.RecStats.InputColumnStats[inputPosition].FieldDataType)
                                {

                                    case FieldType.Boolean:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt64(DataTypeConversion.ToBoolean(dr[inputPosition].ToString()))); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, DataTypeConversion.ToString(DataTypeConversion.ToBoolean(dr[inputPosition].ToString())));
                                                break;

                                        }
                                        break;
                                    case FieldType.Character:

                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Character:
                                                string tempValue = dr[inputPosition].ToString();
                                                if (tempValue.Length > Stats.RecStats.OutputColumnStats[iPos].Width) { tempValue = tempValue.Substring(0, Stats.RecStats.OutputColumnStats[iPos].Width); }
                                                rec.SetValue(iPos, tempValue);
                                                break;
                                            case FieldType.Currency:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDoubleCurrency(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Date:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.DateTime:
                                                // Text aimed at a DateTime cell passes the
                                                // DateTimeOffset itself, while Date and DateTime
                                                // inputs further down pass only its DateTime part.
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(dr[inputPosition].ToString())); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    case FieldType.Numeric:
                                    case FieldType.Currency:
                                    case FieldType.Float:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Boolean:
                                            case FieldType.Date:
                                            case FieldType.DateTime:
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt32(DataTypeConversion.ToDouble(dr[inputPosition].ToString()))); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    case FieldType.Date:
                                    case FieldType.DateTime:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                            case FieldType.Integer:
                                            case FieldType.Boolean:
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Date:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDate(dr[inputPosition].ToString())); }
                                                break;
                                            case FieldType.DateTime:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDateTimeOffset(dr[inputPosition].ToString()).DateTime); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                        }
                                        break;

                                    case FieldType.Integer:
                                        switch (Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                        {
                                            case FieldType.Date:
                                            case FieldType.DateTime:
                                                break;
                                            case FieldType.Boolean:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToBoolean(DataTypeConversion.ToInt64(dr[inputPosition].ToString()))); }
                                                break;
                                            case FieldType.Character:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;
                                            case FieldType.Numeric:
                                            case FieldType.Currency:
                                            case FieldType.Float:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToDouble(DataTypeConversion.ToInt64(dr[inputPosition].ToString()))); }
                                                break;
                                            case FieldType.Integer:
                                                if (dr[inputPosition].ToString() != "") { rec.SetValue(iPos, DataTypeConversion.ToInt64(dr[inputPosition].ToString())); }
                                                break;
                                            default:
                                                rec.SetValue(iPos, dr[inputPosition].ToString());
                                                break;

                                        }
                                        break;

                                    default:
                                        rec.SetValue(iPos, dr[inputPosition].ToString());
                                        break;

                                }
                            }
                            catch (Exception x)
                            {
                                Stats.ErrMsg = "Unable to convert " + Stats.RecStats.OutputColumnStats[iPos].ColumnName;
                                if (Stats.RecStats.InputColumnStats[inputPosition].FieldDataType != Stats.RecStats.OutputColumnStats[iPos].FieldDataType)
                                {
                                    Stats.ErrMsg += " from " + Stats.RecStats.InputColumnStats[inputPosition].FieldDataType.GetName() + " to " + Stats.RecStats.OutputColumnStats[iPos].FieldDataType.GetName();
                                }
                                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.Message + "\r\n" + x.StackTrace; }
                                return 1;
                            }
                        }

                        // A record is added for every row unless a conversion fails, in which case
                        // the method has already returned 1.
                        wXls.AddRecord(rec);
                    }

                }
                catch (MergeExpressionException exprEx)
                {
                    return HandleMergeExpressionException(exprEx);
                }
                catch (Exception x)
                {
                    // As in delimited export, this catch takes every exception from the row loop,
                    // so the outer handler sees only those raised before it.
                    Stats.ErrMsg = x.Message;
                    if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                    Stats.ErrNo = 1;
                    return Stats.ErrNo;
                }
                finally
                {
                    wXls.Close();
                    wXls.Dispose();
                }
            }
            catch (Exception x)
            {
                // Reached by the output name and column checks and by exceptions from creating the
                // writer.
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 1;
                return Stats.ErrNo;
            }

            return returnValue;
        }
        #endregion

        #region Private Functions

        #region Helper Functions...

        /// <summary>
        /// Maps a one-letter xBase type code, ignoring case, so "n" gives NumericType. Any other
        /// code, such as "M", gives Undefined. A null sType throws at ToUpper.
        /// </summary>
        public static FieldType xBaseFieldType(String sType)
        {
            // Codes are compared after ToUpper, so "y" gives Currency and "i" gives Integer.
            switch (sType.ToUpper())
            {
                case "C": return FieldType.Character;
                case "D": return FieldType.Date;
                case "L": return FieldType.Boolean;
                case "N": return FieldType.Numeric;
                case "Y": return FieldType.Currency;
                case "T": return FieldType.DateTime;
                case "I": return FieldType.Integer;
                default: return FieldType.Undefined;
            }
        }

        /// <summary>
        /// Uses the same code table as xBaseFieldType, for headers of fixed-width output.
        /// </summary>
        public static FieldType fixedFieldType(String sType)
        {
            // An empty string is not a listed code and gives Undefined.
            switch (sType.ToUpper())
            {
                case "C": return FieldType.Character;
                case "D": return FieldType.Date;
                case "L": return FieldType.Boolean;
                case "N": return FieldType.Numeric;
                case "Y": return FieldType.Currency;
                case "T": return FieldType.DateTime;
                case "I": return FieldType.Integer;
                default: return FieldType.Undefined;
            }
        }

        /// <summary>
        /// Only the expression message is kept, and no stack trace is added even in verbose mode.
        /// ErrNo is always 1.
        /// </summary>
        private int HandleMergeExpressionException(MergeExpressionException exprEx)
        {
            // ErrMsg is replaced, not appended to, so any earlier message is lost.
            Stats.ErrMsg = exprEx.Message;
            Stats.ErrNo = 1;
            return Stats.ErrNo;
        }



        #endregion

        #endregion

        #region ConvertBase Implementations

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public int DetermineParameters()
        {

            return 0;
        }

        /// <summary>
        /// The input must be a SQLite database that holds the table named in
        /// SQLiteOptions.TableName. A missing file gives 100, anything else 117.
        /// </summary>
        public int ValidateBasicStructure()
        {
            // The file is checked first, so a missing input gets its own code, 100, before any
            // read is tried.
            if (!System.IO.File.Exists(Options.InputFile))
            {
                Stats.ErrMsg = "Input file not found: " + Options.InputFile;
                Stats.ErrNo = 100;
                return 100;
            }

            try
            {
                // Every SQLite database file begins with this 16-byte text.
                byte[] fileHeader = new byte[16];
                int iRead;
                // FileShare.ReadWrite lets the header be read while another process has the
                // database open for writing.
                using (System.IO.FileStream fs = new System.IO.FileStream(Options.InputFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    // A file shorter than 16 bytes leaves iRead below 16 and is rejected below.
                    iRead = fs.Read(fileHeader, 0, fileHeader.Length);
                }
                if (iRead < fileHeader.Length || System.Text.Encoding.ASCII.GetString(fileHeader) != "SQLite format 3\0")
                    throw new Exception(Options.InputFile + " is not a SQLite database.");

                // TableExists opens its own connection, and any failure there is also reported as
                // 117.
                if (!TableExists(Options.SQLiteOptions.TableName))
                    throw new Exception("Table " + Options.SQLiteOptions.TableName + " not found in " + Options.InputFile + ".");
            }
            catch (Exception x)
            {
                // No stack trace is added here, even in verbose mode.
                Stats.ErrMsg = x.Message;
                Stats.ErrNo = 117;
                return 117;
            }

            return 0;
        }

        /// <summary>
        /// Loads the layout of a structured table from its "&lt;T&gt;.s" table into Stats.RecStats,
        /// each column as an input column and, in the same order, as an output column, so the
        /// Export methods copy every column as it is. A plain table has no layout to load and
        /// leaves RecStats empty; SQLiteToFixed measures its columns itself.
        /// </summary>
        public int AnalyzeContents()
        {
            // The name is trimmed, so " orders " looks up the companion "orders.s".
            string sTableName = Options.SQLiteOptions.TableName.Trim();
            try
            {
                // RecStats is replaced before the check, so a plain table ends with empty column
                // lists and any earlier stats are discarded.
                Stats.RecStats = new RecordStats();
                // TableExists ignores case, so a companion named "ORDERS.S" is also found.
                if (!TableExists(sTableName + ".s"))
                    return 0;

                using (SQLiteConnection cn = OpenConnection(Options.InputFile))
                using (SQLiteCommand cmd = new SQLiteCommand(@"SELECT * FROM """ + (sTableName + ".s").Replace("\"", "\"\"") + @""" ORDER BY columnpos ASC", cn))
                using (SQLiteDataAdapter sda = new SQLiteDataAdapter(cmd))
                {
                    DataTable dta = new DataTable();
                    sda.Fill(dta);
                    foreach (DataRow dr in dta.Rows)
                    {
                        RecordColumnStats rcs = new RecordColumnStats();
                        // columnpos is 1-based, so a columnpos of 1 maps to InputPosition 0, the
                        // first column of the SELECT * rows that ConvertFile loads.
                        rcs.InputPosition = Convert.ToInt32(dr["columnpos"]) - 1;
                        rcs.ColumnName = Convert.ToString(dr["columnname"]);
                        // origname fills OrigColumnName. The Export methods use it for merge
                        // lookups only when InputPosition is -1, which a columnpos of 0 would
                        // produce.
                        rcs.OrigColumnName = Convert.ToString(dr["origname"]);
                        rcs.FieldDataType = xBaseFieldType(Convert.ToString(dr["xbasetype"]));
                        // InputWidth starts equal to Width. Validation may later raise Width from
                        // 0 to 1 but leaves InputWidth alone.
                        rcs.Width = Convert.ToInt32(dr["length"]);
                        rcs.InputWidth = rcs.Width;
                        rcs.FieldPrecision = Convert.ToInt32(dr["precision"]);
                        // A layout column missing from the table throws at its lookup, and the
                        // catch maps that to 117.
                        rcs.FillCount = Convert.ToInt32(dr["fillcnt"]);
                        rcs.RecordCount = Convert.ToInt32(dr["recordcnt"]);
                        Stats.RecStats.InputColumnStats.Add(rcs.Clone());
                        Stats.RecStats.OutputColumnStats.Add(rcs);
                    }
                }
                // NumberOfColumns is set only for a structured table, because a plain table
                // returns earlier without reaching this line.
                Stats.NumberOfColumns = Stats.RecStats.OutputColumnStats.Count;
            }
            catch (Exception x)
            {
                Stats.ErrMsg = x.Message;
                if (Options.Verbose) { Stats.ErrMsg += "\r\n" + x.StackTrace; }
                Stats.ErrNo = 117;
                return 117;
            }

            return 0;
        }

        /// <summary>
        /// Writes the table named in SQLiteOptions.TableName to the output type: DBF and fixed
        /// text through StructuredSQLiteToFixed (SQLiteToFixed for a plain table), delimited text
        /// and Excel through the Export methods with every row of the table. AnalyzeContents must
        /// have run for the delimited and Excel outputs.
        /// </summary>
        public int ConvertFile()
        {
            // The table name is trimmed here, and every path below uses the trimmed name.
            string sTableName = Options.SQLiteOptions.TableName.Trim();
            switch (Options.OutputFileType)
            {
                case FileType.FileTypeCodes.DBF:
                case FileType.FileTypeCodes.Fixed:
                    // A companion layout table marks a structured source. Both export paths open
                    // their own connections.
                    return TableExists(sTableName + ".s") ? StructuredSQLiteToFixed(sTableName) : SQLiteToFixed(sTableName);

                case FileType.FileTypeCodes.Delimited:
                case FileType.FileTypeCodes.Excel:
                    // ErrNo and ErrMsg are cleared because the delimited branch decides whether to
                    // export by reading ErrNo after validation.
                    Stats.ErrNo = 0;
                    Stats.ErrMsg = "";
                    DataRow[] rows;
                    try
                    {
                        using (SQLiteConnection cn = OpenConnection(Options.InputFile))
                        using (SQLiteDataAdapter sda = new SQLiteDataAdapter(@"SELECT * FROM """ + sTableName.Replace("\"", "\"\"") + @"""", cn))
                        {
                            DataTable dt = new DataTable();
                            // The whole table is loaded into memory before export, unlike the DBF
                            // and fixed paths, which stream rows.
                            sda.Fill(dt);
                            // Select with no filter returns every row of the DataTable.
                            rows = dt.Select();
                        }
                    }
                    catch (Exception x)
                    {
                        Stats.ErrMsg = x.Message;
                        Stats.ErrNo = 117;
                        return 117;
                    }

                    if (Options.OutputFileType == FileType.FileTypeCodes.Delimited)
                    {
                        // The return value of ValidateSQLiteToDelim is ignored here. A duplicate
                        // name sets ErrNo 119, and that code is returned instead of exporting.
                        ValidateSQLiteToDelim();
                        // kinds is passed as null, so merge calculations receive no kinds map.
                        return Stats.ErrNo != 0 ? Stats.ErrNo : ExportSQLiteToDelim(ref rows, null);
                    }

                    // The row limit is checked before any writer is created, so an oversized table
                    // produces no file and error 123.
                    if (ValidateSQLiteToExcel(rows) != 0)
                    {
                        Stats.ErrMsg = "Too many rows for the Excel version.";
                        Stats.ErrNo = 123;
                        return 123;
                    }
                    return ExportSQLiteToExcel(ref rows, null);
            }

            // Output types other than DBF, fixed, delimited and Excel throw instead of returning
            // an error code.
            throw new NotSupportedException();
        }

        /// <summary>
        /// A SQLite table is only read here; appending goes the other way, into SQLite.
        /// </summary>
        public int AppendData()
        {
            throw new NotSupportedException();
        }

        private bool TableExists(string sTableName)
        {
            // Each call opens and closes its own connection.
            using (SQLiteConnection cn = OpenConnection(Options.InputFile))
            {
                // A null connection is turned into an exception that names the input file.
                if (cn == null)
                    throw new Exception("Cannot open " + Options.InputFile + ".");
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM 'sqlite_master' WHERE UPPER(type)='TABLE' AND UPPER(name)=@name", cn))
                {
                    // A null name is treated as empty. Trimming and upper-casing make " Orders "
                    // match a table named orders.
                    cmd.Parameters.AddWithValue("@name", (sTableName ?? "").Trim().ToUpper());
                    // True only when exactly one table matches.
                    return (long)cmd.ExecuteScalar() == 1;
                }
            }
        }
        #endregion

    }
}
