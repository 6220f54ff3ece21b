using System;

namespace SolleVo.Data.Dbf
{
    public static class DbfFieldTypeExtensions
    {
        /// <summary>
        /// Returns the full name for each field type
        /// </summary>
        public static string GetDbfName(this FieldType t)
        {
            switch (t)
            {
                case FieldType.Character:
                    return "Character";
                case FieldType.Numeric:
                    return "Numeric";
                case FieldType.Logical:
                    return "Logical";
                case FieldType.Date:
                    return "Date";
                case FieldType.Integer:
                    return "Integer";
                case FieldType.Currency:
                    return "Currency";
                case FieldType.Double:
                    return "Double";
                case FieldType.DateTime:
                    return "DateTime";
                case FieldType.Memo:
                    return "Memo";
                case FieldType.NullFlags:
                    return "Null Flags";
                default:
                    return "Undefined";
            }
        }

        /// <summary>
        /// Returns the abbreviated character designator for each field type
        /// </summary>
        public static char ToChar(this FieldType t)
        {
            switch (t)
            {
                case FieldType.Character:
                case FieldType.Binary:
                    // Binary shares the letter C with Character, so converting a Binary field to
                    // its letter and back gives Character.
                    return 'C';
                case FieldType.Numeric:
                    return 'N';
                case FieldType.Logical:
                    return 'L';
                case FieldType.Date:
                    return 'D';
                case FieldType.Integer:
                    return 'I';
                case FieldType.Currency:
                    return 'Y';
                case FieldType.Double:
                    return 'B';
                case FieldType.DateTime:
                    return 'T';
                case FieldType.Memo:
                    return 'M';
                case FieldType.NullFlags:
                    // NullFlags uses the digit '0', not a letter.
                    return '0';
                default:
                    // Types without a letter return the NUL character.
                    return Convert.ToChar(0);
            }
        }

        /// <summary>
        /// Returns the corresponding .NET type to each field type
        /// </summary>
        public static Type ToType(this FieldType t)
        {
            switch (t)
            {
                case FieldType.Character:
                    return typeof(string);
                case FieldType.Numeric:
                    return typeof(decimal);
                case FieldType.Logical:
                    return typeof(bool);
                case FieldType.Date:
                    return typeof(DbfDateTime);
                case FieldType.Integer:
                    return typeof(int);
                case FieldType.Currency:
                    return typeof(decimal);
                case FieldType.Double:
                    return typeof(double);
                case FieldType.DateTime:
                    return typeof(DbfDateTime);
                case FieldType.Memo:
                    return typeof(string);
                case FieldType.NullFlags:
                    return typeof(byte[]);
                default:
                    // Unknown types, Binary included, fall back to string.
                    return typeof(string);
            }
        }

        /// <summary>
        /// Returns a 1 or greater value if the given field type has a fixed length, or a 0 if not fixed.
        /// </summary>
        public static int FixedLength(this FieldType t)
        {
            switch (t)
            {
                case FieldType.Character:
                    // A 0 means the width is taken from the field definition, not from the type.
                    return 0;
                case FieldType.Numeric:
                    return 0;
                case FieldType.Logical:
                    return 1;
                case FieldType.Date:
                    return 8;
                case FieldType.Integer:
                    return 4;
                case FieldType.Currency:
                    return 8;
                case FieldType.Double:
                    return 8;
                case FieldType.DateTime:
                    return 8;
                case FieldType.Memo:
                    return 0;
                case FieldType.NullFlags:
                    return 0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// returns true if the given field type supports 
        ///     both field Length AND Precision attributes.
        /// Note that a few other field types support the DecimalPoint attribute,
        ///     but not the field Precision attribute.
        /// </summary>
        public static bool AllowPrecision(this FieldType t)
        {
            return (t == FieldType.Numeric || t == FieldType.Double || t == FieldType.Currency);
        }

        /// <summary>
        /// returns true if the given field type supports the binary attribute.
        /// </summary>
        public static bool AllowBinary(this FieldType t)
        {
            // Logical, Numeric and Date cannot carry the binary attribute.
            return (t == FieldType.NullFlags || t == FieldType.Character || t == FieldType.Integer || t == FieldType.Currency || t == FieldType.Double || t == FieldType.DateTime || t == FieldType.Memo || t == FieldType.Binary);
        }

        /// <summary>
        /// Returns true if the given field type requires the binary attribute.
        /// </summary>
        public static bool RequireBinary(this FieldType t)
        {
            // Character is the only type in AllowBinary that does not require the binary
            // attribute.
            return (t == FieldType.NullFlags || t == FieldType.Integer || t == FieldType.Currency || t == FieldType.Double || t == FieldType.DateTime || t == FieldType.Memo || t == FieldType.Binary);
        }

        /// <summary>
        /// Returns true if the given field type is only supported on VFP and newer DBF versions
        /// </summary>
        public static bool VFPOnly(this FieldType t)
        {
            return (t == FieldType.NullFlags || t == FieldType.Integer || t == FieldType.Currency || t == FieldType.Double || t == FieldType.DateTime);
        }

        /// <summary>
        /// case insensitive conversion char to FieldType
        /// </summary>
        public static FieldType ToDbfFieldType(char c)
        {
            switch (c)
            {
                case 'C':
                case 'c':
                    return FieldType.Character;
                // F is read as Numeric, so float fields are mapped to Numeric.
                case 'n':
                case 'f':
                case 'N':
                case 'F':
                    return FieldType.Numeric;
                case 'L':
                case 'l':
                    return FieldType.Logical;
                case 'D':
                case 'd':
                    return FieldType.Date;
                case 'I':
                case 'i':
                    return FieldType.Integer;
                case 'Y':
                case 'y':
                    return FieldType.Currency;
                case 'B':
                case 'b':
                    return FieldType.Double;
                case 'T':
                case 't':
                    return FieldType.DateTime;
                case 'M':
                case 'm':
                    return FieldType.Memo;
                // No lowercase form exists for '0', and letters not listed here, Binary's
                // included, give Undefined.
                case '0':
                    return FieldType.NullFlags;
            }
            return FieldType.Undefined;
        }

        /// <summary>
        /// case insensitive conversion byte to FieldType
        /// </summary>
        public static FieldType ToDbfFieldType(byte b)
        {
            return ToDbfFieldType((char)b);
        }

        /// <summary>
        /// case insensitive conversion string to FieldType. 
        /// One char strings and those with spaces in left side will also be handled,
        /// also supports values Boolean and Float.
        /// </summary>
        public static FieldType ToDbfFieldType(string s)
        {
            if (s == null) return FieldType.Undefined;
            // Only the start is trimmed, so trailing spaces make the name fail to match.
            switch (s.TrimStart().ToUpperInvariant())
            {
                case "CHARACTER":
                case "C":
                    return FieldType.Character;
                case "NUMERIC":
                case "FLOAT":
                case "F":
                case "N":
                    return FieldType.Numeric;
                case "LOGICAL":
                case "BOOLEAN":
                case "L":
                    return FieldType.Logical;
                case "DATE":
                case "D":
                    return FieldType.Date;
                // Integer, Currency, Double, DateTime and NullFlags have no one-letter string
                // forms here, unlike the char overload.
                case "INTEGER":
                    return FieldType.Integer;
                case "CURRENCY":
                    return FieldType.Currency;
                case "DOUBLE":
                    return FieldType.Double;
                case "DATETIME":
                    return FieldType.DateTime;
                case "MEMO":
                case "M":
                    return FieldType.Memo;
                case "NULL FLAGS":
                    return FieldType.NullFlags;
            }
            return FieldType.Undefined;
        }
    }
}
