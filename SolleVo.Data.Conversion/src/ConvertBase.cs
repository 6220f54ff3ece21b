using System;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.OleDb;
using SolleVo.Data.Fixed;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// Class <see cref="ConvertBase"/> is the common base class for the classes 
    /// that make up the data conversion library.
    /// </summary>
    public abstract class ConvertBase
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ConvertBase"/>.
        /// </summary>
        public ConvertBase(ConvertOptions options, OutputStats stats)
        {
            Options = options;
            Stats = stats;
        }

        /// <summary>
        /// Gets the options used for conversion.
        /// </summary>
        public ConvertOptions Options { get; }

        /// <summary>
        /// Gets statistics about the output.
        /// </summary>
        public OutputStats Stats { get; }

        /// <summary>
        /// The method <see cref="AddEorIfNeeded(FixedHeader)"/> adds the EOR field to the end of a record definition,
        /// if needed.
        /// </summary>
        /// <param name="fixedHeader">The header of the fixed-width output.</param>
        internal void AddEorIfNeeded(FixedHeader fixedHeader)
        {
            // The EOR field holds the record delimiter in each fixed-width record, so its width
            // equals the delimiter's length: two characters for CR LF, one for LF. Any
            // other delimiter adds no field, so the record layout then holds data fields only.
            if (Options.RecordDelimiterFixedOutput == "\r\n")
            {
                fixedHeader.AddField("EOR", FieldType.NewLine, 2, 0);
            }
            else if (Options.RecordDelimiterFixedOutput == "\n")
            {
                fixedHeader.AddField("EOR", FieldType.NewLine, 1, 0);
            }
        }

        /// <summary>
        /// Delegate <see cref="ProgressHandler"/> is used to define the method attached to progress events.
        /// </summary>
        public delegate void ProgressHandler(int iProgress);

        /// <summary>
        /// Removes leading and trailing blanks from <paramref name="filestem"/> and substitutes underscores for
        /// any non-alphanumeric characters.
        /// </summary>
        /// <param name="filestem">The characters to be changed to generate a valid file name.</param>
        /// <returns>The modified string.</returns>
        public static string SanitizeFilestem(string filestem)
        {
            // A null filestem passes through as null because of the null-conditional Trim. The
            // length limit is int.MaxValue so a file name is never truncated, and leading digits
            // are kept because a file name may begin with a digit.
            return FieldExtensions.CreateValidFieldname(filestem?.Trim(), int.MaxValue, LeadingDigitsBehavior.DoNotChange,
                InvalidCharactersBehavior.Underscore, false);
        }

        /// <summary>
        /// Replaces any non-alphanumeric characters with underscores.
        /// </summary>
        /// <param name="s">The string to be converted. </param>
        /// <returns>The resulting string with non-alphanumeric characters replaced.</returns>
        public static string ReplaceNonAlphanumeric(string s)
        {
            // A null input yields null rather than an empty string, so callers can tell a missing
            // value from an empty one.
            if (s == null)
                return null;

            StringBuilder result = new StringBuilder();
            // Each character maps to exactly one output character, so the result always has the
            // same length as the input; "a-b c" becomes "a_b_c".
            for (int i = 0; i < s.Length; i++)
                if (char.IsLetterOrDigit(s[i]))
                    result.Append(s[i]);
                else
                    result.Append("_");

            return result.ToString();
        }

        /// <summary>
        /// Removes accents (diacritics) from <paramref name="s"/>. 
        /// </summary>
        /// <param name="s">The string to process.</param>
        /// <returns>The original string with all accent characters replaced by unaccented equivalents.</returns>
        public static string RemoveAccents(string s)
        {
            return s.RemoveAccents();
        }

        /// <summary>
        /// Opens a SQLite data connection based on <paramref name="sDbPath"/>.
        /// </summary>
        /// <param name="sDbPath">The path to the database.</param>
        /// <returns>The open connection, or null if it could not be opened.</returns>
        public static SQLiteConnection OpenConnection(string sDbPath)
        {
            // The connection is declared outside the try so the catch can close a connection that
            // was built but failed to open.
            SQLiteConnection oCon = null;
            try
            {
                oCon = new SQLiteConnection("Data Source=" + sDbPath);
                oCon.Open();
            }
            catch
            {
                if (oCon != null)
                {
                    oCon.Close();
                }
                // Any failure, including a bad path, is reported as null rather than an exception,
                // so every caller must check for null before using the connection.
                return null;
            }

            return oCon;
        }

        /// <summary>
        /// Converts a value to the form written to a SQLite column of type tOut. Numbers come back
        /// as long or double, booleans as 0 or 1, and dates as strings. Null, DBNull and any value
        /// that fails to convert become a typed empty value: 0, the date at lZeroDateTicks, or "".
        /// The method therefore never returns null.
        /// </summary>
        internal static object ToSQLiteFieldType(object oVal, FieldType tOut, long lZeroDateTicks = 0)
        {
            // Adjust for values with known issues, such as:
            // value is char, tOut is character.
            // value is double, tOut is character.

            // if input field is empty, return empty, zero, FALSE or lZeroDateTicks
            if (oVal == null || DBNull.Value.Equals(oVal))
            {
                // A missing value still gets a typed placeholder so that numeric and date columns
                // never receive an empty string.
                if (tOut == FieldType.Numeric || tOut == FieldType.Boolean ||
                    tOut == FieldType.Integer || tOut == FieldType.Double ||
                    tOut == FieldType.Float)
                {
                    oVal = 0;
                }
                else if (tOut == FieldType.Date)
                {
                    // With the default lZeroDateTicks of 0, the placeholder date is
                    // DateTime.MinValue, which is 0001-01-01. It is taken at UTC, since that
                    // local time has no UTC equivalent east of Greenwich.
                    oVal = DataTypeConversion.ToString(new DateTimeOffset(lZeroDateTicks, TimeSpan.Zero), DateTimeStringFormat.ISO8601Date);
                }
                else if (tOut == FieldType.DateTime)
                {
                    oVal = DataTypeConversion.ToString(new DateTimeOffset(lZeroDateTicks, TimeSpan.Zero), DateTimeStringFormat.ISO8601DateTime);
                }
                else
                {
                    oVal = "";
                }
                return oVal;
            }

            try
            {
                // The first switch narrows the many CLR numeric and character types to string,
                // long or double, so the second switch only handles a few source types. Types not
                // listed here, such as Boolean, DateTime and DateTimeOffset, pass through
                // unchanged.
                switch (oVal.GetType().FullName)
                {
                    case "System.Char":
                        oVal = new string((char)oVal, 1);
                        break;

                    case "System.Byte":
                        // A byte or sbyte is treated as a single character and not as a number, so
                        // it goes through the string branch below.
                        oVal = new string((char)((byte)oVal), 1);
                        break;

                    case "System.SByte":
                        oVal = new string((char)((sbyte)oVal), 1);
                        break;

                    case "System.Double":
                        break;

                    case "System.Decimal":
                        oVal = (double)((decimal)oVal);
                        break;

                    case "System.Single":
                        oVal = (double)((float)oVal);
                        break;

                    case "System.Int32":
                        oVal = (long)((int)oVal);
                        break;

                    case "System.Int64":
                        break;

                    case "System.UInt32":
                        oVal = (long)((uint)oVal);
                        break;

                    case "System.UInt64":
                        // A ulong above long.MaxValue does not fit in a long; the cast in this
                        // unchecked context wraps to a negative number and does not throw.
                        oVal = (long)((ulong)oVal);
                        break;

                    case "System.Int16":
                        oVal = (long)((short)oVal);
                        break;

                    case "System.UInt16":
                        oVal = (long)((ushort)oVal);
                        break;
                }
                // The second switch matches on the short type name, so after the first switch
                // every integer is "Int64" and every floating-point value is "Double".
                switch (oVal.GetType().Name)
                {
                    case "String":
                        // A string bound for a text, date or datetime column is kept as it is.
                        // Only the boolean and numeric targets are parsed here.
                        switch (tOut)
                        {
                            case FieldType.Boolean:
                                oVal = DataTypeConversion.ToBoolean((string)oVal);
                                break;

                            case FieldType.Integer:
                                oVal = DataTypeConversion.ToInt64((string)oVal);
                                break;

                            case FieldType.Numeric:
                            case FieldType.Float:
                            case FieldType.Double:
                                oVal = DataTypeConversion.ToDouble((string)oVal);
                                break;
                        }
                        break;

                    case "Boolean":
                        switch (tOut)
                        {
                            case FieldType.Boolean:
                                // Booleans are stored as the integers 1 and 0, because SQLite has
                                // no separate boolean storage class.
                                oVal = ((bool)oVal) ? 1 : 0;
                                break;

                            case FieldType.Integer:
                                oVal = DataTypeConversion.ToInt64((bool)oVal);
                                break;

                            case FieldType.Numeric:
                            case FieldType.Float:
                            case FieldType.Double:
                                oVal = ((bool)oVal) ? 1 : 0;
                                break;
                            // A boolean has no date meaning, so it becomes the zero date, the same
                            // as a missing value.
                            case FieldType.Date:
                                oVal = DataTypeConversion.ToString(new DateTimeOffset(lZeroDateTicks, TimeSpan.Zero),
                                    DateTimeStringFormat.ISO8601Date);
                                break;
                            case FieldType.DateTime:
                                oVal = DataTypeConversion.ToString(new DateTimeOffset(lZeroDateTicks, TimeSpan.Zero),
                                    DateTimeStringFormat.ISO8601DateTime);
                                break;
                            default:
                                oVal = DataTypeConversion.ToString((bool)oVal);
                                break;
                        }
                        break;

                    case "Int64":
                        switch (tOut)
                        {
                            case FieldType.Integer:
                                break;

                            case FieldType.Boolean:
                                oVal = DataTypeConversion.ToBoolean((long)oVal);
                                break;

                            case FieldType.Numeric:
                            case FieldType.Float:
                            case FieldType.Double:
                                oVal = DataTypeConversion.ToDouble((long)oVal);
                                break;
                            case FieldType.Date:
                                // An integer bound for a date column counts days after the zero
                                // date. With lZeroDateTicks of 0, the value 10 becomes 0001-01-11.
                                oVal = DataTypeConversion.ToString(new DateTime(lZeroDateTicks).AddDays((long)oVal),
                                    DateTimeStringFormat.ISO8601Date);
                                break;
                            case FieldType.DateTime:
                                oVal = DataTypeConversion.ToString(new DateTime(lZeroDateTicks).AddDays((long)oVal),
                                    DateTimeStringFormat.ISO8601DateTime);
                                break;
                            default:
                                oVal = DataTypeConversion.ToString((long)oVal);
                                break;
                        }
                        break;

                    case "Double":
                        switch (tOut)
                        {
                            case FieldType.Double:
                            case FieldType.Numeric:
                            case FieldType.Float:
                                break;

                            case FieldType.Boolean:
                                // Only an exact 0.0 maps to false; any other value, including a
                                // tiny fraction or NaN, maps to 1.
                                if ((double)oVal == 0.0)
                                    oVal = 0;
                                else
                                    oVal = 1;
                                break;

                            case FieldType.Integer:
                                oVal = DataTypeConversion.ToInt64((double)oVal);
                                break;
                            case FieldType.Date:
                                // The fractional part of the day count is kept as a time of day,
                                // although the DBF date format may show only the date.
                                oVal = DataTypeConversion.ToString(new DateTime(lZeroDateTicks).AddDays((double)oVal),
                                    DateTimeStringFormat.ISO8601Date);
                                break;
                            case FieldType.DateTime:
                                oVal = DataTypeConversion.ToString(new DateTime(lZeroDateTicks).AddDays((double)oVal),
                                    DateTimeStringFormat.ISO8601DateTime);
                                break;
                            default:
                                oVal = DataTypeConversion.ToString((double)oVal);
                                break;
                        }
                        break;

                    case "DateTime":
                        switch (tOut)
                        {
                            case FieldType.Boolean:
                                // A DateTime equal to the zero date counts as false; every other
                                // date counts as true.
                                if (((DateTime)oVal).Ticks == lZeroDateTicks)
                                    oVal = 0;
                                else
                                    oVal = 1;
                                break;

                            case FieldType.Integer:
                                // Days is the whole number of days after the zero date, truncated
                                // toward zero, so a time of day is dropped.
                                oVal = (((DateTime)oVal) - new DateTime(lZeroDateTicks)).Days;
                                break;

                            case FieldType.Numeric:
                            case FieldType.Float:
                            case FieldType.Double:
                                oVal = (((DateTime)oVal) - new DateTime(lZeroDateTicks)).TotalDays;
                                break;
                            case FieldType.Date:
                                oVal = DataTypeConversion.ToString((DateTime)oVal,
                                    DateTimeStringFormat.ISO8601Date);
                                break;
                            case FieldType.DateTime:
                                oVal = DataTypeConversion.ToString((DateTime)oVal,
                                    DateTimeStringFormat.ISO8601DateTime);
                                break;
                            default:
                                oVal = DataTypeConversion.ToString((DateTime)oVal,
                                    DateTimeStringFormat.ISO8601DateTime);
                                break;
                        }
                        break;

                    case "DateTimeOffset":
                        switch (tOut)
                        {
                            case FieldType.Boolean:
                                if (((DateTimeOffset)oVal).Ticks == lZeroDateTicks)
                                    oVal = 0;
                                else
                                    oVal = 1;
                                break;

                            case FieldType.Integer:
                                // Days are counted on the value's own clock time, as for a DateTime,
                                // so its offset does not change the result.
                                oVal = (((DateTimeOffset)oVal).DateTime - new DateTime(lZeroDateTicks)).Days;
                                break;

                            case FieldType.Numeric:
                            case FieldType.Float:
                            case FieldType.Double:
                                oVal = (((DateTimeOffset)oVal).DateTime - new DateTime(lZeroDateTicks)).TotalDays;
                                break;
                            case FieldType.Date:
                                oVal = DataTypeConversion.ToString((DateTimeOffset)oVal,
                                    DateTimeStringFormat.ISO8601Date);
                                break;
                            case FieldType.DateTime:
                                oVal = DataTypeConversion.ToString((DateTimeOffset)oVal,
                                    DateTimeStringFormat.ISO8601DateTime);
                                break;
                            default:
                                oVal = DataTypeConversion.ToString((DateTimeOffset)oVal,
                                    DateTimeStringFormat.ISO8601DateTime);
                                break;
                        }
                        break;
                }
            }
            catch
            {
                // Any failure while converting, such as unparsable text or a date out of range, is
                // swallowed here. The value then falls through to the same typed default used for
                // missing input.
                oVal = null;
            }

            // This second check catches nulls produced by the catch block and any nulls returned
            // by the DataTypeConversion calls, so the method never returns null.
            if (oVal == null || DBNull.Value.Equals(oVal))
            {
                switch (tOut)
                {
                    case FieldType.Numeric:
                    case FieldType.Boolean:
                    case FieldType.Integer:
                    case FieldType.Float:
                    case FieldType.Double:
                        oVal = 0;
                        break;
                    case FieldType.Date:
                        oVal = DataTypeConversion.ToString(new DateTimeOffset(lZeroDateTicks, TimeSpan.Zero),
                            DateTimeStringFormat.ISO8601Date);
                        break;
                    case FieldType.DateTime:
                        oVal = DataTypeConversion.ToString(new DateTimeOffset(lZeroDateTicks, TimeSpan.Zero),
                            DateTimeStringFormat.ISO8601DateTime);
                        break;
                    default:
                        oVal = "";
                        break;
                }
            }

            return oVal;
        }

        /// <summary>
        /// Describes the parsing of a name for DBF fieldname format.
        /// </summary>
        public enum DBFNameTranslationOption
        {
            /// <summary>
            /// Default action--leading digits prefixed with T, other characters not converted.
            /// </summary>
            Default,

            /// <summary>
            /// Proceed as if DBF, prefix with underscore if the name would otherwise begin with a digit.
            /// </summary>
            _LeadingDigit,

            /// <summary>
            /// Convert mode--non-alphanumeric characters replaced with underscores.
            /// </summary>
            Convert,

            /// <summary>
            /// Collapse non-alphanumeric characters in the middle, to the left, or both.
            /// </summary>
            Collapse,

            /// <summary>
            /// Collapse characters only if too long.
            /// </summary>
            CollapseIfLong
        };

        // Create important Public functions

        public static string CreateValidDbfName(string name,
            DBFNameTranslationOption option = DBFNameTranslationOption.Default)
        {
            // A DBF field name is limited to 10 characters and is upper-cased. The Default option
            // prefixes a leading digit with T and leaves other invalid characters unconverted.
            return CreateValidFieldName(name, option, 10, true);
        }

        /// <summary>
        /// Removes any characters that are invalid in names of data table columns.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="option">The translation applied to the name.</param>
        /// <param name="maxLength">The maximum length of a valid field name.</param>
        /// <param name="uppercase">Convert the resulting field name to upper case.</param>
        /// <returns>The valid field name.</returns>
        public static string CreateValidFieldName(string name, DBFNameTranslationOption option, int maxLength,
            bool uppercase)
        {
            // Every option uses the same validity test of letters, digits and underscore. The
            // options differ only in how they treat a leading digit and invalid characters.
            switch (option)
            {
                case DBFNameTranslationOption._LeadingDigit:
                    return name.CreateValidFieldname(maxLength, FieldExtensions.IsAlphanumUnderscore,
                        LeadingDigitsBehavior.Underscore,
                        InvalidCharactersBehavior.DoNotConvert, uppercase
                    );
                case DBFNameTranslationOption.Convert:
                    return name.CreateValidFieldname(
                        maxLength,
                        FieldExtensions.IsAlphanumUnderscore,
                        LeadingDigitsBehavior.Underscore,
                        InvalidCharactersBehavior.Underscore,
                        uppercase
                    );

                case DBFNameTranslationOption.Collapse:
                    return name.CreateValidFieldname(
                        maxLength,
                        FieldExtensions.IsAlphanumUnderscore,
                        LeadingDigitsBehavior.Underscore,
                        InvalidCharactersBehavior.Collapse,
                        uppercase
                    );
                case DBFNameTranslationOption.CollapseIfLong:
                    return name.CreateValidFieldname(
                        maxLength,
                        FieldExtensions.IsAlphanumUnderscore,
                        LeadingDigitsBehavior.Underscore,
                        InvalidCharactersBehavior.CollapseIfTooLong,
                        uppercase
                    );
                case DBFNameTranslationOption.Default:
                default:
                    return name.CreateValidFieldname(
                        maxLength,
                        FieldExtensions.IsAlphanumUnderscore,
                        LeadingDigitsBehavior.T,
                        InvalidCharactersBehavior.DoNotConvert,
                        uppercase
                    );
            }
        }

        public static string CreateValidFieldName(string name, ConvertOptions options)
        {
            // A fixed-width output in VFP field name mode uses the same naming rules as a DBF
            // output, so the file names stay interchangeable.
            if (IsDbf(options) || (options.OutputFileType == FileType.FileTypeCodes.Fixed &&
                                   options.FieldnameMode == FieldnameMode.VFP))
            {
                // Same as if the DBF option were chosen.
                return CreateValidDbfName(name);
            }

            // A fixed-width output in LF mode allows names of up to 100 characters, keeps the
            // original case, and allows spaces. Every other output type falls back to SQLite
            // naming.
            return options.OutputFileType == FileType.FileTypeCodes.Fixed &&
                   options.FieldnameMode == FieldnameMode.LF
                ? name.CreateValidFieldname(100, LegalLFFieldnameCharacter, LeadingDigitsBehavior.DoNotChange, InvalidCharactersBehavior.DoNotConvert, false) 
                : CreateValidSQLiteName(name);
        }

        /// <summary>
        /// Returns true if <paramref name="c"/> is a letter, digit, underscore or space.
        /// </summary>
        /// <param name="c">The character to test in an output field name.</param>
        /// <returns>True if the character is allowed in an LF field name.</returns>
        public static bool LegalLFFieldnameCharacter(char c)
        {
            return FieldExtensions.IsAlphanumUnderscore(c) || c == ' ';
        }

        /// <summary>
        /// Applies field name mode to <paramref name="fieldname"/>.
        /// </summary>
        /// <param name="fieldname">The name of the field.</param>
        /// <param name="mode">The indicated mode for converting the field name to a valid name.</param>
        public static string ApplyFieldNameMode(string fieldname, FieldnameMode mode)
        {
            // Only VFP mode changes the name; LF mode returns it unchanged. A null name stays null
            // in both modes.
            if (mode != FieldnameMode.VFP) return fieldname;
            if (fieldname?.Length > 10)
            {
                // Truncation happens before upper-casing, so the limit applies to the original
                // characters.
                fieldname = fieldname.Substring(0, 10);
            }

            fieldname = fieldname?.ToUpperInvariant();
            return fieldname;
        }

        internal static bool IsValidDbfNameCharacter(char c)
        {
            return FieldExtensions.IsAlphanumUnderscore(c);
        }

        public static string CreateValidSQLiteName(string OrigName)
        {
            return OrigName.CreateValidSQLiteFieldname();
        }

        public static void DefaultFieldnames(OutputStats stats)
        {
            // The wrapper list is a view over the column stats, so renaming a field through IField
            // writes back to RecordColumnStats.ColumnName.
            ConvertBase.RCSField.TreatAsFieldList(stats.RecStats.OutputColumnStats).ApplyDefaultFieldnames();
        }

        public static void FixDupeFieldnames(ConvertOptions options, RecordColumnStatsCollection rc,
            bool BlankDupes = false)
        {
            // For DBF and VFP outputs, duplicates are resolved under the 10-character DBF naming
            // rules.
            ConvertBase.RCSField.TreatAsFieldList(rc).FixDuplicateFieldnames(IsDbf(options), BlankDupes);
        }

        public static void FixBlankFieldnames(ConvertOptions options, RecordColumnStatsCollection rc,
            bool PreventDupes = false, string Prefix = "CFIELD")
        {
            ConvertBase.RCSField.TreatAsFieldList(rc).FixBlankFieldnames(IsDbf(options), PreventDupes, Prefix);
        }

        /// <summary>
        /// Adapts RecordColumnStats to IField without copying: every property reads and writes the
        /// wrapped stats object. The field name helpers therefore change the stats collection in
        /// place.
        /// </summary>
        private class RCSField : IField
        {
            private readonly RecordColumnStats RCS;
            public string FieldName
            {
                get => RCS.ColumnName;
                set => RCS.ColumnName = value;
            }

            public FieldType FieldType
            {
                get => RCS.FieldDataType;
                set => RCS.FieldDataType = value;
            }

            public int FieldLength
            {
                get => RCS.Width;
                set => RCS.Width = value;
            }

            public int FieldPrecision
            {
                get => RCS.FieldPrecision;
                set => RCS.FieldPrecision = value;
            }

            public RCSField(RecordColumnStats rcs) => RCS = rcs;

            public static List<IField> TreatAsFieldList(RecordColumnStatsCollection rc)
            {
                return rc.Select(s => new RCSField(s)).ToList<IField>();
            }
        }

        private static bool IsDbf(ConvertOptions options) => options.OutputFileType == FileType.FileTypeCodes.DBF ||
                                                             options.OutputFileType == FileType.FileTypeCodes.VFP;

        /// <summary>
        /// Describes options for processing fieldnames.
        /// </summary>
        /// <seealso cref="ApplyFieldNameMode(string, FieldnameMode)"/>
        public enum FieldnameMode
        {
            /// <summary>
            /// Accommodate LF mode--long names that preserve upper-lower case and spaces.
            /// </summary>
            /// <remarks>
            /// A name for a LF-type field can be quite long, up to 100 characters.
            /// Upper and lower case is preserved. Spaces are preserved.
            /// </remarks>
            LF,

            /// <summary>
            /// Accommodate VFP mode--all upper case, up to 10 characters.
            /// </summary>
            /// <remarks>
            /// A name for a VFP field can be up to 10 characters and has restrictions.
            /// All characters are converted to upper case.
            /// </remarks>
            VFP
        }

        /// <summary>
        /// Takes one of the SQLite column type names and returns the SQLite validated name.
        /// </summary>
        /// <param name="inputFieldType">The column type name to map.</param>
        public static string SQLiteFieldType(string inputFieldType)
        {
            // A type name not in the list returns "UNDEFINED" rather than throwing, so two unknown
            // types compare as equal. A null type name throws at ToLower.
            string outputFieldType = "UNDEFINED";
            switch (inputFieldType.ToLower())
            {
                case "integer":
                case "tinyint":
                case "boolean":
                case "int":
                case "bit":
                case "smallint":
                case "bool":
                    return "INTEGER";
                case "numeric":
                case "money":
                case "real":
                case "float":
                case "double":
                case "single":
                    return "REAL";
                case "varchar":
                case "nvarchar":
                // Dates and datetimes map to TEXT because ToSQLiteFieldType writes them as
                // formatted strings.
                case "datetime":
                case "text":
                case "char":
                case "date":
                case "nchar":
                case "string":
                case "character":
                    return "TEXT";
            }

            return outputFieldType;
        }

        public static string SQLiteFieldType(FieldType inputFieldType)
        {
            return SQLiteFieldType(inputFieldType.SqlTypeName());
        }

        public static bool ValidateSQLiteAppendStructure(ConvertOptions options, OutputStats stats, string sTableName,
            int iNumOutputCols)
        {
            // Check append mode data types and schemas and potential internal compatibility
            bool bAppend = true;
            // If OpenConnection fails it returns null. The schema lookup then returns null, and
            // the method returns false instead of throwing.
            using (var oCon = OpenConnection(options.OutputFile))
            {
                int i = 1;
                var dt = SQLiteGetSchema(sTableName, oCon);
                if (dt == null) return false;
                // The destination may have more columns than the source, but never fewer, because
                // each source column must map by position to a destination column.
                if (iNumOutputCols > dt.Rows.Count)
                {
                    throw new Exception("Source data file has more columns than destination database.");
                }

                for (i = 1; i <= iNumOutputCols; i++)
                {
                    // Columns are compared by position, not by name. Column 11 of the GetSchema
                    // "Columns" table is read as the declared data type of the destination column,
                    // and both sides are reduced to a SQLite storage class first.
                    if (SQLiteFieldType(stats.RecStats.OutputColumnStats[i - 1].FieldDataType.SqlTypeName()) !=
                        SQLiteFieldType(Convert.ToString(dt.Rows[i - 1][11])))
                    {
                        throw new Exception("Source and destination columns have different column type(s).");
                    }
                }
            }

            // Whenever this returns, the result is true or false. A type or column-count mismatch
            // throws instead of returning false.
            return bAppend;
        }

        public static DataTable SQLiteGetSchema(string sTableName, SQLiteConnection oCon)
        {
            // A null, closed or missing connection, or a blank table name, yields null rather than
            // an exception.
            if (sTableName == null || oCon == null || oCon.State != ConnectionState.Open)
            {
                return null;
            }

            if (sTableName.Trim().Length == 0)
            {
                return null;
            }

            // The restrictions are catalog, schema and table name; only the table name filters the
            // columns returned.
            string[] oParams = {null, null, sTableName};
            return oCon.GetSchema("Columns", oParams);
        }

        public static DataTable SQLiteGetSchema(string sTableName, string sFileName)
        {
            if (sFileName == null)
            {
                return null;
            }

            if (sFileName.Trim().Length == 0)
            {
                return null;
            }

            DataTable oDataTable = null;
            using (var oCon = new SQLiteConnection("Data Source=" + sFileName))
            {
                try
                {
                    // Any open or schema error yields null, so callers cannot tell a missing file
                    // from a missing table.
                    oCon.Open();
                    oDataTable = SQLiteGetSchema(sTableName, oCon);
                }
                catch
                {
                    oDataTable = null;
                }
                finally
                {
                    if (oCon != null && oCon.State != ConnectionState.Closed)
                    {
                        oCon.Close();
                    }
                }
            }

            return oDataTable;
        }

        internal static void ParseCSZField(ConvertOptions options, ref SQLiteParameter[] aParams)
        {
            // Get CSZ string contents
            string CSZ = string.Empty;
            string City = string.Empty;
            string State = string.Empty;
            string ZIP = string.Empty;
            string oldCity = string.Empty;
            string oldState = string.Empty;
            string oldZIP = string.Empty;
            string NewCity = string.Empty;
            string NewState = string.Empty;
            string NewZIP = string.Empty;
            // An output field index of -1 means that field is not mapped; every other index must
            // be valid in aParams.
            if (options.LastLineOptions.CSZOutputField != -1 && aParams[options.LastLineOptions.CSZOutputField].Value != null)
                CSZ = aParams[options.LastLineOptions.CSZOutputField].Value.ToString().Trim();
            if (options.LastLineOptions.CityOutputField != -1 && aParams[options.LastLineOptions.CityOutputField].Value != null)
                City = aParams[options.LastLineOptions.CityOutputField].Value.ToString().Trim();
            if (options.LastLineOptions.StateOutputField != -1 && aParams[options.LastLineOptions.StateOutputField].Value != null)
                State = aParams[options.LastLineOptions.StateOutputField].Value.ToString().Trim();
            if (options.LastLineOptions.ZipOutputField != -1 && aParams[options.LastLineOptions.ZipOutputField].Value != null)
                ZIP = aParams[options.LastLineOptions.ZipOutputField].Value.ToString().Trim();
            // Get individual field contents, if available

            // Use individual field contents, if available

            char sOrigin = (char)0;

            // If there is no combined city-state-ZIP text, the first non-blank of city, state or
            // ZIP is parsed in its place. sOrigin records which field was used, so that field is
            // not later compared against itself.
            if (string.IsNullOrWhiteSpace(CSZ))
            {
                if (!string.IsNullOrWhiteSpace(City))
                {
                    sOrigin = 'C';
                    CSZ = City;
                }
                else if (!string.IsNullOrWhiteSpace(State))
                {
                    sOrigin = 'S';
                    CSZ = State;
                }
                else if (!string.IsNullOrWhiteSpace(ZIP))
                {
                    sOrigin ='Z';
                    CSZ = ZIP;
                }
            }

            if (string.IsNullOrWhiteSpace(CSZ))
            {
                return;
            }

            // The parsed parts are only accepted when they agree with every separate field that
            // was supplied.
            ParseCSZ(CSZ, ref oldCity, ref oldState, ref oldZIP);

            if (!string.IsNullOrWhiteSpace(City) && sOrigin != 'C')
            {
                // A non-blank city that differs from the parsed city, ignoring case, leaves every
                // field unchanged.
                if (City.Trim().ToUpper() == oldCity.Trim().ToUpper())
                    NewCity = City;
                else
                    return;
            }
            else
                NewCity = oldCity.Trim();

            if (!string.IsNullOrWhiteSpace(State) && sOrigin != 'S')
            {
                if (State.Trim().ToUpper() == oldState.Trim().ToUpper())
                    NewState = State;
                else
                    return;
            }
            else
                NewState = oldState.Trim();

            if (!string.IsNullOrWhiteSpace(ZIP) && sOrigin != 'Z')
            {
                // ZIPs agree when either one is a prefix of the other, so "12345" and "12345-6789"
                // match and the longer form is kept.
                if (ZIP.ToUpper().StartsWith(oldZIP.Trim().ToUpper()))
                    NewZIP = ZIP;
                else if (oldZIP.ToUpper().StartsWith(ZIP.Trim().ToUpper()))
                    NewZIP = oldZIP.Trim();
                else
                    return;
            }
            else
                NewZIP = oldZIP.Trim();

            // The outputs are written only after all three checks pass, so a conflict never leaves
            // the fields partly updated.
            if (options.LastLineOptions.CityOutputField != -1)
                aParams[options.LastLineOptions.CityOutputField].Value = NewCity;
            if (options.LastLineOptions.StateOutputField != -1)
                aParams[options.LastLineOptions.StateOutputField].Value = NewState;
            if (options.LastLineOptions.ZipOutputField != -1)
                aParams[options.LastLineOptions.ZipOutputField].Value = NewZIP;
        }

        /// <summary>
        /// Splits the text from the right: a last token with any digit is the ZIP, then a
        /// two-letter last token is the state, and the rest is the city. Input "Springfield, IL
        /// 62704" gives City "Springfield", State "IL" and ZIP "62704". The method throws on a null
        /// CSZ.
        /// </summary>
        public static void ParseCSZ(string CSZ, ref string City, ref string State, ref string ZIP)
        {
            // Set up some variables.
            char[] cSpaceComma = " ,".ToCharArray();
            char[] cDigits = "0123456789".ToCharArray();
            string sCSZ, sCity, sState, sZIP;
            sCSZ = CSZ.Trim();
            sCity = sState = sZIP = string.Empty;

            // Trim trailing commas
            while (sCSZ.EndsWith(","))
            {
                // Trailing commas are removed before and after each token is split off, so
                // "Austin, TX," still splits cleanly.
                sCSZ = sCSZ.Substring(0, sCSZ.Length - 1).TrimEnd();
            }

            // If field is empty, variables are empty.
            if (string.IsNullOrWhiteSpace(sCSZ))
            {
                City = State = ZIP = string.Empty;
                return;
            }

            // Process for ZIP.
            sCSZ = ' ' + sCSZ;
            // The leading space guarantees a separator, so a single token such as "62704" is taken
            // whole and never gives an index of -1.
            sZIP = sCSZ.Substring(sCSZ.LastIndexOfAny(cSpaceComma) + 1).Trim();

            // Check for a ZIP.
            if (sZIP.IndexOfAny(cDigits) >= 0)
            {
                // As long as there is a number, it's a ZIP.
                sCSZ = sCSZ.Substring(0, sCSZ.LastIndexOfAny(cSpaceComma)).TrimEnd();

                // Trim trailing commas
                while (sCSZ.EndsWith(","))
                {
                    sCSZ = sCSZ.Substring(0, sCSZ.Length - 1).TrimEnd();
                }
            }
            else
            {
                // There's no ZIP
                sZIP = "";
            }

            // Check for state
            if (sCSZ.Contains(" ") || sCSZ.Contains(","))
            {
                // There must be at least one space after the City, assume it's a state
                sState = sCSZ.Substring(sCSZ.LastIndexOfAny(cSpaceComma) + 1).Trim();
                // A last token of any other shape is left as part of the city: "New York" gives
                // City "New York" with no state.
                if (sState.Length == 2 && char.IsLetter(sState[0]) && char.IsLetter(sState[1]))
                {
                    // The state is a two-letter word. Assume for now that it's a state.
                    sCSZ = sCSZ.Substring(0, sCSZ.LastIndexOfAny(cSpaceComma)).TrimEnd();

                    // Trim trailing commas
                    while (sCSZ.EndsWith(","))
                    {
                        sCSZ = sCSZ.Substring(0, sCSZ.Length - 1).TrimEnd();
                    }
                }
                else
                {
                    // The state is there but it's not a valid two-letter state.
                    sState = "";
                }
            }

            
            // Figure out the actual city.
            sCity = sCSZ.Trim();

            // Save the variables
            City = sCity;
            State = sState;
            ZIP = sZIP;
        } // *** ParseCSZ

        /// <summary>
        /// Rebuilds the ZIP, ZIP+4 and postal code fields from their current values. Valid five-
        /// and four-digit codes go to the ZIP fields, and unparsable text is kept in the postal
        /// code field as the leftover address.
        /// </summary>
        internal static void ParseZipField(ConvertOptions options, ref SQLiteParameter[] aParams)
        {
            // Get CSZ string contents
            string Zip = string.Empty;
            string Zip4 = string.Empty;
            string PostalCode = string.Empty;
            string State = string.Empty;
            string NewZip5 = string.Empty;
            string NewZip4 = string.Empty;
            string LeftoverAddress = string.Empty;
            string TheZip = string.Empty;
            string TheZip4 = string.Empty;
            if (options.LastLineOptions.ZipOutputField != -1 && aParams[options.LastLineOptions.ZipOutputField].Value != null)
                Zip = aParams[options.LastLineOptions.ZipOutputField].Value.ToString().Trim();
            if (options.LastLineOptions.Zip4OutputField != -1 && aParams[options.LastLineOptions.Zip4OutputField].Value != null)
                Zip4 = aParams[options.LastLineOptions.Zip4OutputField].Value.ToString().Trim();
            if (options.LastLineOptions.PostalCodeOutputField != -1 && aParams[options.LastLineOptions.PostalCodeOutputField].Value != null)
                PostalCode = aParams[options.LastLineOptions.PostalCodeOutputField].Value.ToString().Trim();
            if (options.LastLineOptions.StateOutputField != -1 && aParams[options.LastLineOptions.StateOutputField].Value != null)
                State = aParams[options.LastLineOptions.StateOutputField].Value.ToString().Trim();
            // Get individual field contents, if available

            // Use individual field contents, if available
            if (Zip4.Length > 0)
            {
                if (ValidZip4(Zip4))
                {
                    NewZip4 = Zip4;
                }
            }
            if (PostalCode.Length > 0)
            {
                // The state is passed along so that a ZIP which lost its leading zeros can be
                // restored.
                ParseZip(PostalCode, ref TheZip, ref TheZip4, State);
                if (ValidZip5(TheZip))
                {
                    NewZip5 = TheZip;
                    if (ValidZip4(TheZip4))
                    {
                        NewZip4 = TheZip4;
                    }
                }
                else
                {
                    // The postal code is not a valid ZIP; keep it as the leftover address.
                    LeftoverAddress = PostalCode;
                    options.LastLineOptions.PostalCodeUsed = true;
                }
            }
            // The ZIP field is parsed after the postal code, so a valid ZIP here overrides the one
            // taken from the postal code.
            if (Zip.Length > 0)
            {
                TheZip = TheZip4 = string.Empty;
                ParseZip(Zip, ref TheZip, ref TheZip4, State);
                if (ValidZip5(TheZip))
                {
                    NewZip5 = TheZip;
                    if (ValidZip4(TheZip4))
                    {
                        NewZip4 = TheZip4;
                    }
                }
                else
                {
                    if (LeftoverAddress.Length == 0)
                    {
                        // No leftover from the postal code; keep the ZIP text as the leftover address.
                        LeftoverAddress = Zip + " " + Zip4;
                    }
                    options.LastLineOptions.PostalCodeUsed = true;
                }
            }

            // A ZIP+4 alone is discarded, because a four-digit extension is meaningless without a
            // five-digit ZIP.
            if (NewZip5.Length == 0 && NewZip4.Length > 0)
            {
                // No ZIP code. Can't have just a 4-digit code.
                NewZip4 = "";
            }

            // A complete nine-digit ZIP clears the leftover text, even when it came from an
            // unparsable postal code.
            if (NewZip5.Length == 5 && NewZip4.Length == 4)
            {
                // Clear the LeftoverAddress field.
                LeftoverAddress = string.Empty;
            }

            // Save the variables
            if (options.LastLineOptions.ZipOutputField != -1)
                aParams[options.LastLineOptions.ZipOutputField].Value = NewZip5;
            if (options.LastLineOptions.Zip4OutputField != -1)
                aParams[options.LastLineOptions.Zip4OutputField].Value = NewZip4;
            if (options.LastLineOptions.PostalCodeOutputField != -1)
                aParams[options.LastLineOptions.PostalCodeOutputField].Value = LeftoverAddress;
        }

        private static bool ValidZip4(string Zip4)
        {
            // Zip4 is a four-digit extension.
            if (Zip4.Length != 4)
                return false;
            foreach (char cZip in Zip4)
            {
                if (!char.IsDigit(cZip))
                    return false;
            }

            return true;
        }

        private static bool ValidZip5(string Zip5)
        {
            if (Zip5.Length != 5)
                return false;
            foreach (char cZip in Zip5)
            {
                if (!char.IsDigit(cZip))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Collects only the digits, so "12345-6789" yields "123456789". Any letter ends the method
        /// with both outputs empty.
        /// </summary>
        private static void ParseZip(string InZip, ref string Zip, ref string Zip4, string State)
        {
            Zip = string.Empty;
            Zip4 = string.Empty;
            
            string saveZipDigits = string.Empty;
            foreach (char cZip in InZip)
            {
                if (char.IsLetter(cZip))
                    return;
                if (char.IsDigit(cZip))
                {
                    saveZipDigits += cZip;
                }
            }

            // Three or four digits are padded back to five when the first digits, padded to three,
            // match a known prefix for the state. For example, "2134" with state "MA" becomes
            // "02134".
            if (saveZipDigits.Length == 3 || saveZipDigits.Length == 4)
            {
                // Probably a 5-digit zip that lost its leading zeros.
                saveZipDigits = LeadingZeroZip(saveZipDigits.Substring(0, saveZipDigits.Length - 2), State) +
                                saveZipDigits.Substring(saveZipDigits.Length - 2, 2);
            }

            if (saveZipDigits.Length == 5)
            {
                Zip = saveZipDigits;
                return;
            }

            // The same repair for nine digits: the part before the last six digits is padded to
            // three. For example, "21341234" with "MA" becomes "021341234".
            if (saveZipDigits.Length == 7 || saveZipDigits.Length == 8)
            {
                // Probably a 9-digit zip that lost its leading zeros.
                saveZipDigits = LeadingZeroZip(saveZipDigits.Substring(0, saveZipDigits.Length - 6), State) +
                                saveZipDigits.Substring(saveZipDigits.Length - 6, 6);
            }

            if (saveZipDigits.Length == 9)
            {
                Zip = saveZipDigits.Substring(0, 5);
                Zip4 = saveZipDigits.Substring(5, 4);
                return;
            }

            // Return if the number is anything else. Note that this may leave a zip code field empty
            // upon exit, even if empty, and that could lead to possible confusion if there is a
            // pure error situation. The design hope is that any errors will appear obviously wrong.
        }

        private static string LeadingZeroZip(string InZip, string State)
        {
            string Zip3Digit = InZip.PadLeft(3, '0');
            // A padded prefix is used only when the prefix and state pair is in the table;
            // otherwise the digits stay short and no ZIP is set.
            if (ZIP_State.Contains(Zip3Digit + State.Trim().ToUpper()))
            {
                return Zip3Digit;
            }

            return InZip;
        } // *** LeadingZeroZip

        /// <summary>
        /// Keys are a three-digit ZIP prefix followed by a two-letter state code. One prefix may
        /// appear with more than one state.
        /// </summary>
        private static HashSet<string> ZIP_State = new HashSet<string>()
        {
            #region CZIP_State values in HashSet for LeadingZeroZip

            {"002NH"},
            {"004NY"},
            {"005NY"},
            {"006PR"},
            {"007PR"},
            {"008VI"},
            {"009PR"},
            {"010MA"},
            {"011MA"},
            {"012MA"},
            {"013MA"},
            {"014MA"},
            {"015MA"},
            {"016MA"},
            {"017MA"},
            {"018MA"},
            {"019MA"},
            {"020MA"},
            {"021MA"},
            {"022MA"},
            {"023MA"},
            {"024MA"},
            {"025MA"},
            {"026MA"},
            {"027MA"},
            {"028RI"},
            {"029RI"},
            {"030NH"},
            {"031NH"},
            {"032NH"},
            {"033NH"},
            {"034NH"},
            {"035NH"},
            {"036NH"},
            {"037NH"},
            {"038NH"},
            {"039ME"},
            {"040ME"},
            {"041ME"},
            {"042ME"},
            {"043ME"},
            {"044ME"},
            {"045ME"},
            {"046ME"},
            {"047ME"},
            {"048ME"},
            {"049ME"},
            {"050VT"},
            {"051VT"},
            {"052VT"},
            {"053VT"},
            {"054VT"},
            {"055MA"},
            {"056VT"},
            {"057VT"},
            {"058VT"},
            {"059VT"},
            {"060CT"},
            {"061CT"},
            {"062CT"},
            {"063CT"},
            {"063NY"},
            {"064CT"},
            {"065CT"},
            {"066CT"},
            {"067CT"},
            {"068CT"},
            {"069CT"},
            {"070NJ"},
            {"071NJ"},
            {"072NJ"},
            {"073NJ"},
            {"074NJ"},
            {"075NJ"},
            {"076NJ"},
            {"077NJ"},
            {"078NJ"},
            {"079NJ"},
            {"080NJ"},
            {"081NJ"},
            {"082NJ"},
            {"083NJ"},
            {"084NJ"},
            {"085NJ"},
            {"086NJ"},
            {"087NJ"},
            {"088NJ"},
            {"089NJ"},
            {"090AE"},
            {"091AE"},
            {"092AE"},
            {"093AE"},
            {"094AE"},
            {"095AE"},
            {"096AE"},
            {"097AE"},
            {"098AE"}
        };

        #endregion
    }
}
