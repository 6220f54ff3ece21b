/*
 * Maps each XlsFieldType to four things: a default empty value, a check that a runtime value fits
 * the type, and an Excel number-format string. It also converts between XlsFieldType and the wider
 * FieldType enumeration. The conversion to XlsFieldType folds several FieldType members into one.
 * For example, Integer goes to Numeric and comes back as Numeric, so converting there and back can
 * lose detail. Any member not listed falls to Undefined or to General.
 */
using System;

namespace SolleVo.Data.Xls {
    public static class XlsFieldTypeExtensions {

        /// <summary>
        /// Numeric gives a boxed int 0. Date and DateTime both give a DateTime with zero ticks,
        /// which equals DateTime.MinValue. Undefined gives null.
        /// </summary>
        public static object NullVal(this XlsFieldType t) {
            switch (t) {
                case XlsFieldType.Character: return "";
                case XlsFieldType.Numeric: return 0;
                case XlsFieldType.Boolean: return false;
                case XlsFieldType.Date: return new DateTime(0);
                case XlsFieldType.DateTime: return new DateTime(0);
                default: return null;
            }
        }

        /// <summary>
        /// A null value fails every defined type because "is" is false for null. Undefined, and any
        /// member not listed, accepts anything, including null.
        /// </summary>
        public static bool isTypeFor(this XlsFieldType t, object value) {
            switch (t) {
                case XlsFieldType.Character: return (value is string || value is char);
                // Only these seven CLR types count as numeric, so uint, ushort, ulong and sbyte
                // values return false.
                case XlsFieldType.Numeric: return (value is byte || value is short || value is int || value is long || value is float || value is double || value is decimal);
                case XlsFieldType.Boolean: return (value is bool);
                case XlsFieldType.Date: return (value is DateTime);
                case XlsFieldType.DateTime: return (value is DateTime);
                default: return true;
            }
        }

        /// <summary>
        /// Same as the two-argument overload with precision 0, so Numeric gives "0" and DateTime
        /// gives no fraction part.
        /// </summary>
        public static string numberFormat(this XlsFieldType t) {
            return numberFormat(t, 0);
        }
        
        public static string numberFormat(this XlsFieldType t, int precision) {
            switch (t) {
                case XlsFieldType.Character: return "@";
                case XlsFieldType.Numeric:
                    if (precision > 0) {
                        // PadRight fills the string to 2 + precision characters. For example,
                        // precision 3 pads "0." to "0.000".
                        return "0.".PadRight(2 + precision, '0');
                    } else {
                        return "0";
                    }
                case XlsFieldType.Boolean: return "General";
                case XlsFieldType.DateTime:
                    if (precision > 0) {
                        // Fraction digits are capped at 3. Precision 2 appends ".00", and
                        // precision 5 appends ".000". The escaped backslash puts a literal space
                        // between the date and the time in the Excel format.
                        return "MM/dd/yyyy\\ hh:mm:ss" + ".".PadRight(Math.Min(precision, 3) + 1, '0');
                    } else {
                        return "MM/dd/yyyy\\ hh:mm:ss";
                    }
                case XlsFieldType.Date: return "MM/dd/yyyy";
                case XlsFieldType.Undefined: return "General";
                default: return "General";
            }
        }

        public static FieldType toFieldType(this XlsFieldType t) {
            switch (t) {
                case XlsFieldType.Character: return FieldType.Character;
                case XlsFieldType.Numeric: return FieldType.Numeric;
                case XlsFieldType.Boolean: return FieldType.Boolean;
                case XlsFieldType.Date: return FieldType.Date;
                case XlsFieldType.DateTime: return FieldType.DateTime;
                default: return FieldType.Undefined;
            }
        }

        /// <summary>
        /// Not an extension method, so callers use the static form. Note and Character both become
        /// Character, and all seven numeric kinds become Numeric.
        /// </summary>
        public static XlsFieldType toXlsFieldType(FieldType  t) {
            switch (t) {
                case FieldType.Character:
                case FieldType.Note:
                    return XlsFieldType.Character;
                case FieldType.Numeric:
                case FieldType.Integer:
                case FieldType.Double:
                case FieldType.Currency:
                case FieldType.BigNumeric:
                case FieldType.Short:
                case FieldType.Long:
                    return XlsFieldType.Numeric;
                case FieldType.Boolean: return XlsFieldType.Boolean;
                case FieldType.Date: return XlsFieldType.Date;
                case FieldType.DateTime: return XlsFieldType.DateTime;
                default: return XlsFieldType.Undefined;
            }
        }
    }
}
