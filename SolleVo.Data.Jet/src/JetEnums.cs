using System;

namespace SolleVo.Data.Jet
{
    /// <summary>
    /// <para>The ADOTYPEENUM enum represents the ADO datatypes represented as a numeric value</para>
    /// <para>The ADOTYPEENUM.<see langword="adArray "/>= <see langword="8192"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adBigInt"/>= <see langword="20"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adBinary"/>= <see langword="128"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adBoolean"/>= <see langword="11"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adBSTR"/>= <see langword="8"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adChapter"/>= <see langword="136"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adChar"/>= <see langword="129"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adCurrency"/>= <see langword="6"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adDate"/>= <see langword="7"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adDBTimeStamp"/>= <see langword="135"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adDBTime"/>= <see langword="134"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adDBDate"/>= <see langword="133"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adDecimal"/>= <see langword="14"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adDouble"/>= <see langword="5"/></para>
    /// <para>The ADOTYPEENUM.<see langword="adEmpty"/>= <see langword="0"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adError"/>= <see langword="10"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adFileTime"/>= <see langword="64"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adGUID"/>= <see langword="72"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adIDispatch"/>= <see langword="9"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adInteger"/>= <see langword="3"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adIUnknown"/>= <see langword="13"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adLongVarBinary"/>= <see langword="205"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adLongVarChar"/>= <see langword="201"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adLongVarWChar"/>= <see langword="203"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adNumeric"/>= <see langword="131"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adPropVariant"/>= <see langword="138"/></para>
    /// <para>The ADOTYPEENUM.<see langword="adSingle"/>= <see langword="4"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adSmallInt"/>= <see langword="2"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adTinyInt"/>= <see langword="16"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adUnsignedBigInt"/>= <see langword="21"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adUnsignedInt"/>= <see langword="19"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adUnsignedSmallInt"/>= <see langword="18"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adUnsignedTinyInt"/>= <see langword="17"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adUserDefined"/>= <see langword="132"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adVarBinary"/>= <see langword="204"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adVarChar"/>= <see langword="200"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adVariant" /> = <see langword="12"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adVarNumeric"/>= <see langword="139"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adVarWChar"/>= <see langword="202"/></para> 
    /// <para>The ADOTYPEENUM.<see langword="adWChar"/>= <see langword="130"/></para> 
    /// </summary>
    [Serializable]
    public enum ADOTYPEENUM
    {
        /// <summary>
        /// Indicates a safe array is to be returned
        /// </summary>
        adArray = 8192,
        /// <summary>
        /// Indicates a 8-byte signed integer is returned
        /// </summary>
        adBigInt = 20,
        /// <summary>
        /// Indicates a binary value should be returned
        /// </summary>
        adBinary = 128,
        /// <summary>
        /// Indicates a boolean value should be returned
        /// </summary>
        adBoolean = 11,
        /// <summary>
        /// Indicates that a null terminated string is to be returned
        /// </summary>
        adBSTR = 8,
        /// <summary>
        /// Indicates a 4-byte chapter value that identifies rows in a child rowset is returned
        /// </summary>
        adChapter = 136,
        /// <summary>
        /// Indicates that a string value that is to be returned
        /// </summary>
        adChar = 129,
        /// <summary>
        /// Indicates that a currency value containing a fixed-point number is returned
        /// </summary>
        adCurrency = 6,
        /// <summary>
        /// Indicates an unsigned integer that represents a date value is returned
        /// </summary>
        adDate = 7,
        /// <summary>
        /// Indicates a field containing date values
        /// </summary>
        adDBDate = 133,
        /// <summary>
        /// Indicates a field containing time values
        /// </summary>
        adDBTime = 134,
        /// <summary>
        /// Indicates a field containing timestamp values
        /// </summary>
        adDBTimeStamp = 135,
        /// <summary>
        /// Indicates an exact number with fixed precision and scale that is to be returned
        /// </summary>
        adDecimal = 14,
        /// <summary>
        /// Indicates an 8-byte floating-point value that is to be returned
        /// </summary>
        adDouble = 5,
        /// <summary>
        /// Indicates a value without data. Null is returned, for example, when a field expression does not return either an explicit type or a variant containing a null.
        /// </summary>
        adEmpty = 0,
        /// <summary>
        /// Indicates a 32-bit error code that is returned when a column value cannot be converted or where the request is otherwise invalid.
        /// The error must be interpreted as an SCODE
        /// </summary>
        adError = 10,
        /// <summary>
        /// Indicates a 64-bit value representing the number of 100-nanosecond intervals since January 1, 1601.
        /// </summary>
        adFileTime = 64,
        /// <summary>
        /// Indicates 16-byte fixed-length, globally-unique ID is returned (GUID)
        /// </summary>
        adGUID = 72,
        /// <summary>
        /// Indicates a pointer to an interface on an automation object is returned
        /// </summary>
        adIDispatch = 9,
        /// <summary>
        /// Indicates a 4-byte signed integer to be returned
        /// </summary>
        adInteger = 3,
        /// <summary>
        /// Indicates the standard interface to a Jet.OLEDB object is returned
        /// </summary>
        adIUnknown = 13,
        /// <summary>
        /// Indicates a long binary value is returned
        /// </summary>
        adLongVarBinary = 205,
        /// <summary>
        /// Indicates a long string value is returned
        /// </summary>
        adLongVarChar = 201,
        /// <summary>
        /// Indicates a long null--terminated Unicode string value is returned
        /// </summary>
        adLongVarWChar = 203,
        /// <summary>
        /// Indicates an exact numeric value with a fixed precision and scale is returned.
        /// </summary>
        adNumeric = 131,
        /// <summary>
        /// Indicates an automation PROPVARIANT is returned.
        /// </summary>
        adPropVariant = 138,
        /// <summary>
        /// Indicates a single-precision floating-point value is returned
        /// </summary>
        adSingle = 4,
        /// <summary>
        /// Indicates  a 2-byte signed integer is returned
        /// </summary>
        adSmallInt = 2,
        /// <summary>
        /// Indicates a 1-byte signed integer is returned
        /// </summary>
        adTinyInt = 16,
        /// <summary>
        /// Indicates an 8-byte unsigned integer is returned.
        /// </summary>
        adUnsignedBigInt = 21,
        /// <summary>
        /// Indicates a 4-byte unsigned integer is returned.
        /// </summary>
        adUnsignedInt = 19,
        /// <summary>
        /// Indicates a 2-byte unsigned integer is returned.
        /// </summary>
        adUnsignedSmallInt = 18,
        /// <summary>
        /// Indicates a 1-byte unsigned integer is returned.
        /// </summary>
        adUnsignedTinyInt = 17,
        /// <summary>
        /// Indicates a user-defined variable is returned.
        /// </summary>
        adUserDefined = 132,
        /// <summary>
        /// Indicates a variable length binary value is returned.
        /// </summary>
        adVarBinary = 204,
        /// <summary>
        /// Indicates a variable length string value is returned.
        /// </summary>
        adVarChar = 200,
        /// <summary>
        /// Indicates an automation Variant is returned.
        /// </summary>
        adVariant = 12,
        /// <summary>
        /// Indicates a variable length numeric value is returned.
        /// </summary>
        adVarNumeric = 139,
        /// <summary>
        /// Indicates a null-terminated Unicode character string is returned.
        /// </summary>
        adVarWChar = 202,
        /// <summary>
        /// Indicates a Unicode character string is returned.
        /// </summary>
        adWChar = 130
    }

    /// <summary>
    /// Represents the various possible return codes, which describe the success or failure state for a convert function
    /// </summary>
    [Serializable]
    public enum ConvertReturnCodes
    {
        /// <summary>
        /// Success
        /// </summary>
        Success = 0,
        /// <summary>
        /// Failure - unknown error (typically from a query)
        /// </summary>
        GenericFailure = 1,
        /// <summary>
        /// File I/O error
        /// </summary>
        FileIO = 100,
        /// <summary>
        /// Not a Jet 3.5/4 OleDb datafile
        /// </summary>
        JetUnsupportedFileFormat = 113
    }

    /// <summary>
    /// <para>DBTYPEENUM lists the range of datatypes available and will be removed after debuggung. </para>
    /// <para>Currently only used for debugging, might reinstate as a read-only property in JetFields</para>
    /// <para>DBTYPE_ARRAY = 8192</para>
    /// <para>DBTYPE_BOOL = 11</para>
    /// <para>DBTYPE_BSTR = 8</para>
    /// <para>DBTYPE_BYREF = 16384</para>
    /// <para>DBTYPE_BYTES = 128</para>
    /// <para>DBTYPE_CY = 6</para>
    /// <para>DBTYPE_DATE = 7</para>
    /// <para>DBTYPE_DBDATE = 133</para>
    /// <para>DBTYPE_DBTIME = 134</para>
    /// <para>DBTYPE_DBTIMESTAMP = 135</para>
    /// <para>DBTYPE_DECIMAL = 14</para>
    /// <para>DBTYPE_EMPTY = 0</para>
    /// <para>DBTYPE_ERROR = 10</para>
    /// <para>DBTYPE_FILETIME = 64</para>
    /// <para>DBTYPE_GUID = 72</para>
    /// <para>DBTYPE_HCHAPTER = 136</para>
    /// <para>DBTYPE_I1 = 16</para>
    /// <para>DBTYPE_I2 = 2</para>
    /// <para>DBTYPE_I4 = 3</para>
    /// <para>DBTYPE_I8 = 20</para>
    /// <para>DBTYPE_IDISPATCH = 9</para>
    /// <para>DBTYPE_IUNKNOWN = 13</para>
    /// <para>DBTYPE_NULL = 1</para>
    /// <para>DBTYPE_NUMERIC = 131</para>
    /// <para>DBTYPE_PROPVARIANT = 138</para>
    /// <para>DBTYPE_R4 = 4</para>
    /// <para>DBTYPE_R8 = 5</para>
    /// <para>DBTYPE_RESERVED = 32768</para>
    /// <para>DBTYPE_STR = 129</para>
    /// <para>DBTYPE_UDT = 132</para>
    /// <para>DBTYPE_UI1 = 17</para>
    /// <para>DBTYPE_UI2 = 18</para>
    /// <para>DBTYPE_UI4 = 19</para>
    /// <para>DBTYPE_UI8 = 21</para>
    /// <para>DBTYPE_VARIANT = 12</para>
    /// <para>DBTYPE_VARNUMERIC = 139</para>
    /// <para>DBTYPE_VECTOR = 4096</para>
    /// <para>DBTYPE_WSTR = 130</para>
    /// </summary>
    /// From https://msdn.microsoft.com/library/windows/desktop/ms722651.aspx
    [Serializable]
    public enum DBTYPEENUM
    {
        /// <summary>
        /// A default variant
        /// </summary>
        DBTYPE_EMPTY = 0,
        /// <summary>
        /// SQL NULL value
        /// </summary>
        DBTYPE_NULL = 1,
        /// <summary>
        /// A two-byte signed integer
        /// </summary>
        DBTYPE_I2 = 2,
        /// <summary>
        /// A four-byte signed integer
        /// </summary>
        DBTYPE_I4 = 3,
        /// <summary>
        /// A single precision floating point value
        /// </summary>
        DBTYPE_R4 = 4,
        /// <summary>
        /// A double precision floating point value
        /// </summary>
        DBTYPE_R8 = 5,
        /// <summary>
        /// A currency value (fixed point)
        /// </summary>
        DBTYPE_CY = 6,
        /// <summary>
        /// A date value yyyymmdd
        /// </summary>
        DBTYPE_DATE = 7,
        /// <summary>
        /// A pointer to a BSTR
        /// </summary>
        DBTYPE_BSTR = 8,
        /// <summary>
        /// A IDispatch pointer
        /// </summary>
        DBTYPE_IDISPATCH = 9,
        /// <summary>
        /// A SCODE
        /// </summary>
        DBTYPE_ERROR = 10,
        /// <summary>
        /// A boolean value (non-zero = True)
        /// </summary>
        DBTYPE_BOOL = 11,
        /// <summary>
        /// A VARIANT
        /// </summary>
        DBTYPE_VARIANT = 12,
        /// <summary>
        /// An IUnknown pointer
        /// </summary>
        DBTYPE_IUNKNOWN = 13,
        /// <summary>
        /// An exact numeric value with a fixed precision and scale
        /// </summary>
        DBTYPE_DECIMAL = 14,
        /// <summary>
        /// A one-byte unsigned integer
        /// </summary>
        DBTYPE_UI1 = 17,
        /// <summary>
        /// Indicates a base value of VT_ARRAY that indicates a safe array
        /// </summary>
        DBTYPE_ARRAY = 0x2000,

        /// <summary>
        /// Indicates a base value of VT_BYREF that can be added to another base value to specify that it is being passed by reference
        /// </summary>
        DBTYPE_BYREF = 0x4000,

        /// <summary>
        /// A one-byte signed integer
        /// </summary>
        DBTYPE_I1 = 16,
        /// <summary>
        /// A two-byte unsigned integer
        /// </summary>
        DBTYPE_UI2 = 18,
        /// <summary>
        /// A four-byte unsigned integer
        /// </summary>
        DBTYPE_UI4 = 19,
        /// <summary>
        /// An eight-byte signed integer
        /// </summary>
        DBTYPE_I8 = 20,
        /// <summary>
        /// An eight-byte unsigned integer
        /// </summary>
        DBTYPE_UI8 = 21,
        /// <summary>
        /// A Globally unique Identifier
        /// </summary>
        DBTYPE_GUID = 72,
        /// <summary>
        /// Indicates a base value of VT_VECTOR that indicates that the value is an array of a base type
        /// </summary>
        DBTYPE_VECTOR = 0x1000,

        /// <summary>
        /// A 64-bit value representing the number of 100-nanosecond intervals since January 1, 1601
        /// </summary>
        DBTYPE_FILETIME = 64,
        /// <summary>
        /// 0x8000 is a flag bit above the base type codes. It is kept separate from the plain
        /// values.
        /// </summary>
        DBTYPE_RESERVED = 0x8000,
        /// <summary>
        /// This is the fixed-length binary data code. It shares its value with
        /// ADOTYPEENUM.adBinary.
        /// </summary>
        DBTYPE_BYTES = 128,
        //ADOTYPEENUM.adChar (Char String)
        DBTYPE_STR = 129,
        //ADOTYPEENUM.adWChar (Wide Unicode Char String)
        DBTYPE_WSTR = 130,
        /// <summary>
        /// This is the exact numeric code. It shares its value with ADOTYPEENUM.adNumeric.
        /// </summary>
        DBTYPE_NUMERIC = 131,
        /// <summary>
        /// This is the user-defined type code. It matches ADOTYPEENUM.adUserDefined.
        /// </summary>
        DBTYPE_UDT = 132,
        /// <summary>
        /// Date-only values use this code, matching ADOTYPEENUM.adDBDate.
        /// </summary>
        DBTYPE_DBDATE = 133,
        /// <summary>
        /// Time-only values use this code, matching ADOTYPEENUM.adDBTime.
        /// </summary>
        DBTYPE_DBTIME = 134,
        /// <summary>
        /// Combined date and time values use this code, matching ADOTYPEENUM.adDBTimeStamp.
        /// </summary>
        DBTYPE_DBTIMESTAMP = 135,
        /// <summary>
        /// This is the chapter handle code for child rowsets, matching ADOTYPEENUM.adChapter.
        /// </summary>
        DBTYPE_HCHAPTER = 136,
        /// <summary>
        /// This is the PROPVARIANT code, matching ADOTYPEENUM.adPropVariant.
        /// </summary>
        DBTYPE_PROPVARIANT = 138,
        /// <summary>
        /// This is the variable-length numeric code, matching ADOTYPEENUM.adVarNumeric.
        /// </summary>
        DBTYPE_VARNUMERIC = 139
    }

    /// <summary>
    /// Represents the minimum and maximum boundaries of reference for the table within the datasource
    /// </summary>
    [Serializable]
    public enum JetLimits
    {
        /// <summary>
        /// Undefined (zero) is the minimum sentinel value
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Maximum length of the name of any datasource (table)
        /// </summary>
        MaxTableName = 64,
        /// <summary>
        /// Maximum length for any given fieldname
        /// </summary>
        MaxFieldName = 64,
        /// <summary>
        /// Maximum length for JetFieldType.Character fields
        /// </summary>
        MaxFieldLength = 255,
        /// <summary>
        /// Maximum length of JetFieldType.Integer fields
        /// </summary>
        MaxFieldLengthNumeric = 28,
        /// <summary>
        /// Maximum number of decimal places expressed in a numeric value
        /// </summary>
        MaxDecimalScale = 28,
        /// <summary>
        /// Maximum number of fields (columns) contained in an OleDb datasource
        /// </summary>
        MaxFieldsPerRecord = 255,
        /// <summary>
        /// Maximum size of an Access Jet OleDb datasource
        /// </summary>
        MaxFileSize = 2147483647
    }

    /// <summary>
    /// Represents which document engine was used to create the selected Jet ole db datafile (Jet3.5, or Jet4.0)
    /// </summary>
    [Serializable]
    public enum JetVersion
    {
        /// <summary>
        /// Datafile is unsupported, could not be read, corrupted, does not exist, is not an ole db datafile etc.
        /// </summary>
        Unsupported = -1,
        /// <summary>
        /// Datafile has been created using the comparatively older Jet engine 3.5 (*.mdb)
        /// </summary>
        Jet3_5 = 0,
        /// <summary>
        /// Datafile has been created using the comparatively neweer Jet 4 engine (*.mdb)
        /// </summary>
        Jet4 = 1
    }
}
