/*
 * Maps the program's broader FieldType kinds onto the workbook field kinds by folding text and
 * numeric variants together and sending any unlisted kind to Undefined.
 */
using System;

namespace SolleVo.Data.Xls {
    public static class FieldTypeExtensionsToXls {

        /// <summary>
        /// This is the extension form of XlsFieldTypeExtensions.toXlsFieldType, and both mappings
        /// must stay identical.
        /// </summary>
        public static XlsFieldType toXlsFieldType(this FieldType  t) {
            switch (t) {
                case FieldType.Character:
                // Note becomes Character, so a round trip through toFieldType gives back
                // Character, not Note.
                case FieldType.Note:
                    return XlsFieldType.Character;
                // All seven numeric kinds share one Numeric type, and toFieldType turns each of
                // them back into Numeric.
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
