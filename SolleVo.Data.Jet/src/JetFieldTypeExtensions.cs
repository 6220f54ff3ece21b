/*
 * Translates between JetFieldType and the other field type enumerations: the general FieldType in
 * both directions, and the OLE DB DBTYPEENUM and ADO ADOTYPEENUM codes into JetFieldType. Other
 * members give facts for each type: a typed zero value, which boxed .NET types a field accepts, a
 * fixed size figure, a display name and the Numeric-only flag. Each mapping is a switch with a
 * default, so unlisted values give Undefined, Unknown, null, 0 or "". The FieldType round trip
 * loses detail: Byte, Short, Single and GUID come back as Character, Integer, Double and Blob.
 */
using System;

namespace SolleVo.Data.Jet
{
    [Serializable]
    public static class JetFieldTypeExtensions
    {

        /// <summary>
        /// Returns a zero of a boxed .NET type that isTypeFor accepts for the same field type:
        /// decimal for Numeric, and int, short and byte for the integer types. Character and Blob
        /// give "", and both Double and Currency give a double. DateTime gives tick count zero,
        /// equal to DateTime.MinValue. GUID, Undefined and any other value give null.
        /// </summary>
        public static object NullVal(this JetFieldType t)
        {
            switch (t)
            {
                case JetFieldType.Numeric:
                    return Decimal.Zero;
                case JetFieldType.Integer:
                    return 0;
                case JetFieldType.Short:
                    // Convert.ToInt16 and Convert.ToByte make the boxed value a short or a byte; a
                    // bare 0 would box as int, which isTypeFor(Short) and isTypeFor(Byte) reject.
                    return Convert.ToInt16(0);
                case JetFieldType.Byte:
                    return Convert.ToByte(0);
                case JetFieldType.Character:
                case JetFieldType.Blob:
                    return "";
                case JetFieldType.Double:
                // Currency shares the double zero with Double rather than a decimal;
                // isTypeFor(Currency) accepts Double, so the value still passes.
                case JetFieldType.Currency:
                    return 0d;
                case JetFieldType.Single:
                    return 0f;
                case JetFieldType.Boolean:
                    return false;
                case JetFieldType.DateTime:
                    return new DateTime(0);
                // GUID falls here too, so its null value fails isTypeFor(GUID), which needs a
                // boxed Guid.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Tests the boxed runtime type with 'is', so no conversion is tried: a field accepts its
        /// own type and the listed smaller ones. For example, isTypeFor(Short, 5) is false because
        /// the literal boxes as Int32, while (short)5 passes. A null value fails every listed case
        /// and passes only the default.
        /// </summary>
        public static bool isTypeFor(this JetFieldType t, Object value)
        {
            switch (t)
            {

                case JetFieldType.Character:
                case JetFieldType.Blob:
                    return (value is String || value is Char);

                case JetFieldType.Byte:
                    // Char is accepted for Byte as well as for the two text types.
                    return (value is Byte || value is Char);

                case JetFieldType.Numeric:
                case JetFieldType.Currency:
                    // Numeric and Currency are the only types that take Int64 and Decimal values,
                    // and they take every other listed numeric type as well.
                    return (value is Byte || value is Int16 || value is Int32 || value is Int64 || value is Single || value is Double || value is Decimal);

                case JetFieldType.Short:
                    return (value is Byte || value is Int16);

                case JetFieldType.Integer:
                    return (value is Byte || value is Int16 || value is Int32);

                case JetFieldType.Single:
                    // Single takes Int32 as well as Single, but not Double.
                    return (value is Byte || value is Int16 || value is Int32 || value is Single);

                case JetFieldType.Double:
                    return (value is Byte || value is Int16 || value is Int32 || value is Single || value is Double);

                case JetFieldType.Boolean:
                    return (value is Boolean);

                case JetFieldType.DateTime:
                    return (value is DateTime);

                case JetFieldType.GUID:
                    return (value is Guid);

                default:
                    // Undefined and any other value accept anything, null included.
                    return true;
            }
        }

        /// <summary>
        /// Narrows to the general FieldType: Byte becomes Character, Short becomes Integer, Single
        /// becomes Double and GUID becomes Blob, so the reverse mapping cannot restore them.
        /// Undefined gives Unknown.
        /// </summary>
        public static FieldType toFieldType(this JetFieldType t)
        {
            switch (t)
            {

                case JetFieldType.Character:
                case JetFieldType.Byte:
                    return FieldType.Character;

                case JetFieldType.Numeric:
                    return FieldType.Numeric;

                case JetFieldType.Integer:
                case JetFieldType.Short:
                    return FieldType.Integer;

                case JetFieldType.Currency:
                    return FieldType.Currency;

                case JetFieldType.Double:
                case JetFieldType.Single:
                    return FieldType.Double;

                case JetFieldType.Boolean:
                    return FieldType.Boolean;

                case JetFieldType.DateTime:
                    return FieldType.DateTime;

                case JetFieldType.Blob:
                case JetFieldType.GUID:
                    return FieldType.Blob;

                default:
                    return FieldType.Unknown;
            }
        }

        /// <summary>
        /// This is not an extension method, so it is called as
        /// JetFieldTypeExtensions.toJetFieldType(t). Date and DateTime both give DateTime, and
        /// FieldType values not listed, such as Unknown, give Undefined.
        /// </summary>
        public static JetFieldType toJetFieldType(FieldType t)
        {
            switch (t)
            {
                case FieldType.Blob:
                    return JetFieldType.Blob;
                case FieldType.Character:
                    return JetFieldType.Character;
                case FieldType.Boolean:
                    return JetFieldType.Boolean;
                case FieldType.Currency:
                    return JetFieldType.Currency;
                case FieldType.Date:
                case FieldType.DateTime:
                    return JetFieldType.DateTime;
                case FieldType.Double:
                    return JetFieldType.Double;
                case FieldType.Integer:
                    return JetFieldType.Integer;
                case FieldType.Numeric:
                    return JetFieldType.Numeric;
                default:
                    return JetFieldType.Undefined;
            }
        }

        /// <summary>
        /// Maps OLE DB type codes: all three string codes give Character and DBTYPE_BYTES gives
        /// Blob. DBTYPE_I2 and DBTYPE_UI1 keep their own Short and Byte types. Any code not listed
        /// gives Undefined.
        /// </summary>
        public static JetFieldType toJetFieldType(this DBTYPEENUM t)
        {
            switch (t)
            {
                case DBTYPEENUM.DBTYPE_BYTES:
                    return JetFieldType.Blob;
                case DBTYPEENUM.DBTYPE_BSTR:
                case DBTYPEENUM.DBTYPE_STR:
                case DBTYPEENUM.DBTYPE_WSTR:
                    return JetFieldType.Character;
                case DBTYPEENUM.DBTYPE_BOOL:
                    return JetFieldType.Boolean;
                case DBTYPEENUM.DBTYPE_CY:
                    return JetFieldType.Currency;
                case DBTYPEENUM.DBTYPE_DATE:
                    return JetFieldType.DateTime;
                case DBTYPEENUM.DBTYPE_R8:
                    return JetFieldType.Double;
                case DBTYPEENUM.DBTYPE_I4:
                    return JetFieldType.Integer;
                case DBTYPEENUM.DBTYPE_NUMERIC:
                    return JetFieldType.Numeric;
                case DBTYPEENUM.DBTYPE_UI1:
                    return JetFieldType.Byte;
                case DBTYPEENUM.DBTYPE_I2:
                    return JetFieldType.Short;
                case DBTYPEENUM.DBTYPE_R4:
                    return JetFieldType.Single;
                case DBTYPEENUM.DBTYPE_GUID:
                    return JetFieldType.GUID;
                default:
                    return JetFieldType.Undefined;
            }

        }

        /// <summary>
        /// Maps ADO type codes. The fixed and variable character codes give Character, but the long
        /// variable ones give Blob. All four date and time codes give DateTime. Every 64-bit or
        /// unsigned code except adUnsignedTinyInt gives Undefined, as do the variant, interface,
        /// chapter, error and empty codes.
        /// </summary>
        public static JetFieldType toJetFieldType(this ADOTYPEENUM t)
        {
            switch (t)
            {
                case ADOTYPEENUM.adBigInt:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adBinary:
                    return JetFieldType.Blob;
                case ADOTYPEENUM.adBoolean:
                    return JetFieldType.Boolean;
                case ADOTYPEENUM.adBSTR:
                    return JetFieldType.Character;
                case ADOTYPEENUM.adChapter:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adChar:
                    return JetFieldType.Character;
                case ADOTYPEENUM.adCurrency:
                    return JetFieldType.Currency;
                case ADOTYPEENUM.adDate:
                    return JetFieldType.DateTime;
                case ADOTYPEENUM.adDBDate:
                    return JetFieldType.DateTime;
                case ADOTYPEENUM.adDBTime:
                    return JetFieldType.DateTime;
                case ADOTYPEENUM.adDBTimeStamp:
                    return JetFieldType.DateTime;
                case ADOTYPEENUM.adDecimal:
                    return JetFieldType.Numeric;
                case ADOTYPEENUM.adDouble:
                    return JetFieldType.Double;
                case ADOTYPEENUM.adEmpty:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adError:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adFileTime:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adGUID:
                    return JetFieldType.GUID;
                case ADOTYPEENUM.adIDispatch:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adInteger:
                    return JetFieldType.Integer;
                case ADOTYPEENUM.adIUnknown:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adLongVarBinary:
                    return JetFieldType.Blob;
                // Long variable text is treated as Blob, not Character.
                case ADOTYPEENUM.adLongVarChar:
                    return JetFieldType.Blob;
                case ADOTYPEENUM.adLongVarWChar:
                    return JetFieldType.Blob;
                case ADOTYPEENUM.adNumeric:
                    return JetFieldType.Numeric;
                case ADOTYPEENUM.adPropVariant:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adSingle:
                    return JetFieldType.Single;
                case ADOTYPEENUM.adSmallInt:
                    return JetFieldType.Short;
                // The signed adTinyInt goes to Short, while the unsigned adUnsignedTinyInt below
                // goes to Byte.
                case ADOTYPEENUM.adTinyInt:
                    return JetFieldType.Short;
                case ADOTYPEENUM.adUnsignedBigInt:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adUnsignedInt:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adUnsignedSmallInt:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adUnsignedTinyInt:
                    return JetFieldType.Byte;
                case ADOTYPEENUM.adUserDefined:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adVariant:
                    return JetFieldType.Undefined;
                case ADOTYPEENUM.adVarBinary:
                    return JetFieldType.Blob;
                case ADOTYPEENUM.adVarChar:
                    return JetFieldType.Character;
                case ADOTYPEENUM.adVarNumeric:
                    return JetFieldType.Numeric;
                case ADOTYPEENUM.adVarWChar:
                    return JetFieldType.Character;
                case ADOTYPEENUM.adWChar:
                    // adWChar maps to Character, as adChar and adVarWChar do.
                    return JetFieldType.Character;
                default:
                    return JetFieldType.Undefined;
            }
        }



        /// <summary>
        /// Returns a fixed number for each field type that does not depend on any field's settings;
        /// Undefined and any other value give 0.
        /// </summary>
        public static int MaxSize(this JetFieldType t)
        {
            switch (t)
            {
                case JetFieldType.Short:
                    return 5;
                case JetFieldType.Integer:
                    return 10;
                case JetFieldType.Single:
                    return 7;
                case JetFieldType.Double:
                    return 15;
                case JetFieldType.Currency:
                    return 19;
                case JetFieldType.DateTime:
                    return 8;
                case JetFieldType.Boolean:
                    return 2;
                case JetFieldType.Byte:
                    return 3;
                case JetFieldType.GUID:
                    return 16;
                case JetFieldType.Blob:
                    return 536870910;
                case JetFieldType.Character:
                    return 255;
                case JetFieldType.Numeric:
                    return 28;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// True for Numeric alone; every other value, Undefined included, gives false.
        /// </summary>
        public static bool is40Only(this JetFieldType t)
        {
            return (t==JetFieldType.Numeric);
        }

        /// <summary>
        /// Gives a display name for each type: Numeric is named "Decimal" and Blob "BLOB". A value
        /// not listed gives an empty string rather than "Undefined".
        /// </summary>
        public static string GetName(this JetFieldType t)
        {
            switch (t)
            {
                case JetFieldType.Character:
                    return "Character";
                case JetFieldType.Blob:
                    return "BLOB";
                case JetFieldType.Numeric:
                    return "Decimal";
                case JetFieldType.Integer:
                    return "Integer";
                case JetFieldType.Short:
                    return "Short";
                case JetFieldType.Byte:
                    return "Byte";
                case JetFieldType.Double:
                    return "Double";
                case JetFieldType.Single:
                    return "Single";
                case JetFieldType.Currency:
                    return "Currency";
                case JetFieldType.Boolean:
                    return "Boolean";
                case JetFieldType.DateTime:
                    return "DateTime";
                case JetFieldType.GUID:
                    return "GUID";
                case JetFieldType.Undefined:
                    return "Undefined";
                default:
                    return "";
            }
        }
    }


    /// <summary>
    /// Holds the extension form of the FieldType to JetFieldType mapping, callable as
    /// fieldType.toJetFieldType().
    /// </summary>
    [Serializable]
    public static class FieldTypeExtensionsToJet
    {
        /// <summary>
        /// Has the same cases and results as the static
        /// JetFieldTypeExtensions.toJetFieldType(FieldType), so a change to one mapping needs the
        /// same change in the other to keep them in step.
        /// </summary>
        public static JetFieldType toJetFieldType(this FieldType t)
        {
            switch (t)
            {
                case FieldType.Blob:
                    return JetFieldType.Blob;
                case FieldType.Character:
                    return JetFieldType.Character;
                case FieldType.Boolean:
                    return JetFieldType.Boolean;
                case FieldType.Currency:
                    return JetFieldType.Currency;
                case FieldType.Date:
                case FieldType.DateTime:
                    return JetFieldType.DateTime;
                case FieldType.Double:
                    return JetFieldType.Double;
                case FieldType.Integer:
                    return JetFieldType.Integer;
                case FieldType.Numeric:
                    return JetFieldType.Numeric;
                default:
                    return JetFieldType.Undefined;
            }
        }

    }

}
