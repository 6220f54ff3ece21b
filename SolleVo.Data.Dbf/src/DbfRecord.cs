using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using static System.BitConverter;
using static System.Convert;
using static System.DateTime;

namespace SolleVo.Data.Dbf
{
    /// <summary>
    /// One fixed-length record over a byte array. Byte 0 is the deletion flag, and each field
    /// occupies FieldLength bytes at its FieldOffset.
    /// </summary>
    public class DbfRecord : IRecord
    {
        // Bytes with field values
        private readonly byte[] mbyRecord;
        // Column Specs
        private readonly DbfFieldsCollection oFields;
        /// <summary>
        /// System fields, such as the null-flags field, share the record byte array with user
        /// fields but are indexed separately from Fields.
        /// </summary>
        private readonly DbfFieldsCollection oSystemFields;

        // Array holding, for each field index, the 1-based position of its flag
        // in the _NullFlags field.
        // if field isn't nullable, NullMap[i] = 0
        private readonly int[] iNullMap;
        /// <summary>
        /// -1 means no null-flags field, and then every field reads as not null.
        /// </summary>
        private readonly int iNullFlagsIndex = -1;


        public DbfFieldsCollection Fields => oFields;
        IFieldsCollection IRecord.Fields => Fields;
        public int RecordNo { get; }

        /// <summary>
        /// Used for every conversion between text and field bytes. Its byte widths decide how
        /// SetBytes trims multi-byte text.
        /// </summary>
        public Encoding Encoding { get; internal set; } = DbfHeader.DefaultEncoding;

        /// <summary>
        /// Creates an instance of a DbfRecord.
        /// </summary>
        /// <param name="byRecord">Byte array that will be used as the underlying array that holds the value of the record.</param>
        /// <param name="Fields">Column specifications for this instance of DbfRecord.</param>
        /// <param name="encoding">Encoding for strings and character arrays. If null, DbfHeader.DefaultEncoding.</param>
        public DbfRecord(byte[] byRecord, DbfFieldsCollection Fields, Encoding? encoding = null) : this(byRecord, Fields, null, -1, null, 0, encoding)
        {
        }

        /// <summary>
        /// Creates an instance of a DbfRecord.
        /// </summary>
        /// <param name="byRecord">Byte array that will be used as the underlying array that holds the value of the record.</param>
        /// <param name="Fields">Column specifications for this instance of DbfRecord.</param>
        /// <param name="SystemFields">Column specifications for the system fields. Generally this is meaningful for VFP DBFs.</param>
        /// <param name="NullFlagsIndex">Index of the column specification that the nullability of this value is stored.</param>
        /// <param name="NullMap">Position of each field's flag in the null flags column; 0 if the field isn't nullable.</param>
        /// <param name="encoding">Encoding for strings and character arrays. If null, DbfHeader.DefaultEncoding.</param>
        public DbfRecord(byte[] byRecord, DbfFieldsCollection Fields, DbfFieldsCollection SystemFields, int NullFlagsIndex, int[] NullMap, Encoding? encoding = null) : this(byRecord, Fields, SystemFields, NullFlagsIndex, NullMap, 0, encoding)
        {
        }

        /// <summary>
        /// Creates an instance of a DbfRecord.
        /// </summary>
        /// <param name="byRecord">Byte array that will be used as the underlying array that holds the value of the record.</param>
        /// <param name="Fields">Column specifications for this instance of DbfRecord.</param>
        /// <param name="SystemFields">Column specifications for the system fields. Generally this is meaningful for VFP DBFs.</param>
        /// <param name="NullFlagsIndex">Index of the column specification that the nullability of this value is stored.</param>
        /// <param name="NullMap">Position of each field's flag in the null flags column; 0 if the field isn't nullable.</param>
        /// <param name="recordNo">Record number.</param>
        /// <param name="encoding">Encoding for strings and character arrays. If null, DbfHeader.DefaultEncoding.</param>
        public DbfRecord(byte[] byRecord, DbfFieldsCollection Fields, DbfFieldsCollection SystemFields, int NullFlagsIndex, int[] NullMap, int recordNo, Encoding? encoding = null)
        {
            // The caller's array is kept by reference rather than copied, so every SetValue writes
            // into the caller's buffer. RecordArray returns this same array.
            mbyRecord = byRecord;
            oFields = Fields;
            oSystemFields = SystemFields;

            iNullFlagsIndex = NullFlagsIndex;
            iNullMap = NullMap;

            // for Foxpro, _NullFlags is the default for nullable fields
            if (iNullFlagsIndex < 0)
            {
                // If no null-flags index is given, the system fields are scanned for one. When
                // more than one field has type NullFlag, the last match wins.
                if (oSystemFields?.Count > 0)
                {
                    for (int i = 0; i < oSystemFields.Count; i++)
                    {
                        if (oSystemFields[i].FieldType == FieldType.NullFlag)
                            iNullFlagsIndex = i;
                    }
                }
            }

            RecordNo = recordNo;
            Encoding = encoding ?? DbfHeader.DefaultEncoding;
        }

        /// <summary>
        /// Creates an instance of a DbfRecord.
        /// </summary>
        /// <param name="Header">Header containing metadata about the database file</param>
        /// <param name="Deleted">Indicator of whether the record is active (false) or deleted (true)</param>
        public DbfRecord(DbfHeader Header, bool Deleted) : this(Header.Fields, Header.RecordLength, Deleted, Header.SystemFields, Header.NullFlagsIndex, Header.NullMap, 0, Header.Encoding)
        {
        }

        /// <summary>
        /// Creates an instance of a DbfRecord.
        /// </summary>
        /// <param name="Fields">Collection of Dbf column specifications</param>
        /// <param name="RecordLength">Size in bytes of the record</param>
        /// <param name="encoding">Encoding for strings and character arrays. If null, DbfHeader.DefaultEncoding.</param>
        public DbfRecord(DbfFieldsCollection Fields, int RecordLength, Encoding? encoding = null) : this(Fields, RecordLength, false, null, -1, null, 0, encoding)
        {
        }

        /// <summary>
        /// Creates an instance of a DbfRecord.
        /// </summary>
        /// <param name="Fields">Collection of Dbf column specifications</param>
        /// <param name="RecordLength">Size in bytes of the record</param>
        /// <param name="Deleted">Indicator of whether the record is active (false) or deleted (true)</param>
        /// <param name="encoding">Encoding for strings and character arrays. If null, DbfHeader.DefaultEncoding.</param>
        public DbfRecord(DbfFieldsCollection Fields, int RecordLength, bool Deleted, Encoding? encoding = null) : this(Fields, RecordLength, Deleted, null, -1, null, 0, encoding)
        {
        }

        /// <summary>
        /// Creates an instance of a DbfRecord.
        /// </summary>
        /// <param name="Fields">Collection of Dbf column specifications</param>
        /// <param name="RecordLength">Size in bytes of the record</param>
        /// <param name="Deleted">Indicator of whether the record is active (false) or deleted (true)</param>
        /// <param name="SystemFields">Column specifications for the system fields. Generally this is meaningful for VFP DBFs.</param>
        /// <param name="NullFlagsIndex">Index of the column specification that the nullability of this value is stored.</param>
        /// <param name="NullMap">Position of each field's flag in the null flags column; 0 if the field isn't nullable.</param>
        /// <param name="encoding">Encoding for strings and character arrays. If null, DbfHeader.DefaultEncoding.</param>
        public DbfRecord(DbfFieldsCollection Fields, int RecordLength, bool Deleted, DbfFieldsCollection SystemFields, int NullFlagsIndex, int[] NullMap, Encoding? encoding = null) : this(Fields, RecordLength, Deleted, SystemFields, NullFlagsIndex, NullMap, 0, encoding)
        {
        }

        /// <summary>
        /// Creates an instance of a DbfRecord.
        /// </summary>
        /// <param name="Fields">Collection of Dbf column specifications</param>
        /// <param name="RecordLength">Size in bytes of the record</param>
        /// <param name="Deleted">Indicator of whether the record is active (false) or deleted (true)</param>
        /// <param name="SystemFields">Column specifications for the system fields. Generally this is meaningful for VFP DBFs.</param>
        /// <param name="NullFlagsIndex">Index of the column specification that the nullability of this value is stored.</param>
        /// <param name="NullMap">Position of each field's flag in the null flags column; 0 if the field isn't nullable.</param>
        /// <param name="recordNo">Record number.</param>
        /// <param name="encoding">Encoding for strings and character arrays. If null, DbfHeader.DefaultEncoding.</param>
        public DbfRecord(DbfFieldsCollection Fields, int RecordLength, bool Deleted, DbfFieldsCollection SystemFields, int NullFlagsIndex, int[] NullMap, int recordNo, Encoding? encoding = null)
        {
            mbyRecord = new byte[RecordLength];
            oFields = Fields;
            oSystemFields = SystemFields;

            iNullFlagsIndex = NullFlagsIndex;
            iNullMap = NullMap;

            // New records start with every byte a space. Binary fields are then zeroed, and
            // fixed-point numeric fields get their decimal point.
            BlankRecord(RecordLength);

            // This must run after BlankRecord, because BlankRecord fills byte 0 with a space. Byte
            // 0 is the deletion flag: "*" means deleted and a space means active.
            if (Deleted) mbyRecord[0] = 0x2A; // asterisk

            RecordNo = recordNo;
            Encoding = encoding ?? DbfHeader.DefaultEncoding;
        }

        /// <summary>
        /// Fills the whole record with the appropriate blanks for each field type
        /// </summary>
        /// <param name="RecordLength">Size in bytes of the record</param>
        public void BlankRecord(int RecordLength)
        {
            // The loop fills RecordLength bytes, including byte 0, so a blanked record is always
            // marked active. RecordLength must not exceed the array length.
            for (int i = 0; i < RecordLength; i++) mbyRecord[i] = 0x20;
            if (oFields != null)
            {
                foreach (DbfField oField in oFields)
                {
                    switch (oField.FieldType)
                    {
                        case FieldType.Number:
                            if (oField.FieldPrecision > 0)
                                mbyRecord[oField.FieldOffset + oField.FieldLength - oField.FieldPrecision - 1] = 0x2E; // period; decimal point always present
                            break;
                        case FieldType.Integer:
                        case FieldType.Currency:
                        case FieldType.Double:
                        case FieldType.DateTime:
                            // These types store binary values, so a blank field is all zero bytes
                            // rather than spaces.
                            for (int j = 0; j < oField.FieldLength; j++) mbyRecord[oField.FieldOffset + j] = 0x00;
                            break;
                        default:
                            break;
                    }
                }
            }
            if (oSystemFields != null)
            {
                foreach (DbfField oField in oSystemFields)
                {
                    switch (oField.FieldType)
                    {
                        case FieldType.Number:
                            if (oField.FieldPrecision > 0)
                                mbyRecord[oField.FieldOffset + oField.FieldLength - oField.FieldPrecision - 1] = 0x2E; // period; decimal point always present
                            break;
                        case FieldType.Integer:
                        case FieldType.Currency:
                        case FieldType.Double:
                        case FieldType.DateTime:
                        // The null-flags system field is zeroed, so a new record starts with no
                        // field marked null.
                        case FieldType.NullFlag:
                            for (int i = 0; i < oField.FieldLength; i++) mbyRecord[oField.FieldOffset + i] = 0x00;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the actual underlying byte array representing this DBF record
        /// </summary>
        public byte[] RecordArray => mbyRecord;

        /// <summary>
        /// Gets the index of the field based on the name
        /// </summary>
        /// <param name="fieldname">Name of the field to look up index of</param>
        /// <returns></returns>
        private int FieldIndexOf(string fieldname)
        {
            return oFields.FieldIndexOf(fieldname);
        }

        /// <summary>
        /// Throws if an index is not a valid index into the array of Fields
        /// </summary>
        /// <param name="index">Index position to be checked</param>
        private void ThrowIfIndexIsInvalid(int index)
        {
            // Valid indexes are 0 to Fields.Count - 1. Name lookups pass their result through this
            // check in the methods that call it.
            if (index >= oFields.Count || index < 0)
                throw new DbfFieldNotFoundException(string.Format("Index ({0}) is out of range.", index));
        }

        /// <summary>
        /// Throws a type exception if the field index is the wrong type.
        /// </summary>
        /// <param name="index">Index of the field to check field type</param>
        /// <param name="allowedType">Allowed field types</param>
        private void ThrowIfFieldTypeIsWrong(int index, params FieldType[] allowedType)
        {
            foreach (var item in allowedType)
            {
                // Passes if the field's type equals any of the allowed types.
                if (oFields[index].FieldType == item) return;
            }
            throw new DbfTypeException(string.Format("Invalid field type: {0}", oFields[index].FieldType));
        }

        /// <summary>
        /// Indicates whether a field is null.
        /// </summary>
        /// <param name="fieldname">String of fieldname</param>
        public bool IsNull(string fieldname)
        {
            return FieldContainsNull(FieldIndexOf(fieldname));
        }

        /// <summary>
        /// Indicates whether a field is null.
        /// </summary>
        /// <param name="index">Index of the field</param>
        public bool IsNull(int index)
        {
            ThrowIfIndexIsInvalid(index);
            return FieldContainsNull(index);
        }

        private bool FieldContainsNull(int index)
        {
            // A field counts as null only when it is nullable, a null-flags system field exists,
            // and the field has a flag position. The flag position p is 1-based and maps to byte
            // (p - 1) / 8 and bit (p - 1) % 8 of the _NullFlags field. Worked example: p = 10
            // gives byte 1 and mask 0x02.
            return oFields[index].FieldNullable && iNullFlagsIndex >= 0 && iNullMap[index] > 0 && (mbyRecord[oSystemFields[iNullFlagsIndex].FieldOffset + (iNullMap[index] - 1) / 8] & (byte)Math.Pow(2, (iNullMap[index] - 1) % 8)) != 0;
        }

        /// <summary>
        /// Indicates whether a value is blank.
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <param name="treatNullAsBlank">
        /// Indicate whether null values are blank.
        /// If false, null values return false.
        /// </param>
        /// <returns>True if field is blank</returns>
        public bool IsBlank(string fieldname, bool treatNullAsBlank = false)
        {
            return IsBlank(FieldIndexOf(fieldname), treatNullAsBlank);
        }

        /// <summary>
        /// Indicates whether a value is blank.
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="treatNullAsBlank">
        /// Indicate whether null values are blank.
        /// If false, null values return false.
        /// </param>
        /// <returns>True if field is blank</returns>
        public bool IsBlank(int index, bool treatNullAsBlank = false)
        {
            ThrowIfIndexIsInvalid(index);
            // A null field counts as blank only when treatNullAsBlank is true, whatever bytes lie
            // underneath it.
            if (FieldContainsNull(index)) return treatNullAsBlank;

            var fld = oFields[index];
            switch (fld.FieldType)
            {
                case FieldType.Memo:
                    var end = fld.FieldOffset + fld.FieldLength;
                    for (int i = fld.FieldOffset; i < end; i++)
                    {
                        if (mbyRecord[i] != 0) return false;
                    }
                    return true;

                case FieldType.Character:
                    // A binary character field is blank when it is all zero bytes, unless its
                    // first byte is a space. In that case, like an ordinary character field, it is
                    // blank only when it is all spaces.
                    if ((fld.FieldBinary) && (mbyRecord[fld.FieldOffset] != 0x20))
                    {
                        end = fld.FieldOffset + fld.FieldLength;
                        for (int i = fld.FieldOffset; i < end; i++)
                        {
                            if (mbyRecord[i] != 0) return false;
                        }
                    }
                    else
                    {
                        end = fld.FieldOffset + fld.FieldLength;

                        for (int i = fld.FieldOffset; i < end; i++)
                        {
                            if (mbyRecord[i] != 0x20) return false;
                        }
                    }

                    return true;

                case FieldType.Date:
                    end = fld.FieldOffset + fld.FieldLength;
                    for (int i = fld.FieldOffset; i < end; i++)
                    {
                        if (mbyRecord[i] != 0x20) return false;
                    }
                    return true;

                case FieldType.DateTime:
                    return IsBlankDateTime(index);

                case FieldType.Logical:
                    return mbyRecord[fld.FieldOffset] == 0x20;

                // Spaces are blank. The decimal point is also accepted, but only at the exact
                // position BlankRecord writes it.
                case FieldType.Number:
                    end = fld.FieldOffset + fld.FieldLength;
                    for (int i = fld.FieldOffset; i < end; i++)
                    {
                        if (mbyRecord[i] != 0x20)
                        {
                            if ((fld.FieldPrecision > 0)
                                && (mbyRecord[i] == 0x2E)
                                && (i == (fld.FieldOffset + fld.FieldLength - fld.FieldPrecision - 1)))
                            {
                                // period; decimal point always present
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    return true;

                case FieldType.Double:
                case FieldType.Integer:
                case FieldType.Currency:
                    // These binary types cannot tell a blank from a zero, so they are never
                    // reported as blank.
                    return false;     // These will always have a value

                default:
                    // Any field type not handled above is reported as blank.
                    return true;
            }
        }

        /// <summary>
        /// Gets value of a character or string field as a string
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public string StringValue(string fieldname)
        {
            return StringValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of a character or string field as a string
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public string StringValue(string fieldname, bool getNullUnderlyingValue)
        {
            return StringValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of a character or string field as a string
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public string StringValue(int index)
        {
            return StringValue(index, false);
        }

        /// <summary>
        /// Gets value of a character or string field as a string
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public string StringValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            // Types other than character and memo are routed through Value, so this method returns
            // their string form instead of throwing.
            if (oFields[index].FieldType != FieldType.Character && oFields[index].FieldType != FieldType.Memo)
                return Value(index, getNullUnderlyingValue);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return "";

            // Trailing spaces are removed. FixedStringValue keeps them.
            return Encoding.GetString(mbyRecord, oFields[index].FieldOffset, oFields[index].FieldLength).TrimEnd();
        }

        /// <summary>
        /// Gets value of a character field as is with padded spaces at end
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public string FixedStringValue(string fieldname)
        {
            return FixedStringValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of a character field as is with padded spaces at end
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public string FixedStringValue(string fieldname, bool getNullUnderlyingValue)
        {
            return FixedStringValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of a character field as is with padded spaces at end
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public string FixedStringValue(int index)
        {
            return FixedStringValue(index, false);
        }

        /// <summary>
        /// Gets value of a character field as is with padded spaces at end
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public string FixedStringValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Character);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return new string(' ', oFields[index].FieldLength);

            return Encoding.GetString(mbyRecord, oFields[index].FieldOffset, oFields[index].FieldLength);
        }

        /// <summary>
        /// Gets value of a date field as a DbfDateTime
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public DbfDateTime DateValue(string fieldname)
        {
            return DateValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of a date field as a DbfDateTime
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public DbfDateTime DateValue(string fieldname, bool getNullUnderlyingValue)
        {
            return DateValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of a date field as a DbfDateTime
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public DbfDateTime DateValue(int index)
        {
            return DateValue(index, false);
        }

        /// <summary>
        /// Gets value of a date field as a DbfDateTime
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public DbfDateTime DateValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Date, FieldType.DateTime);

            if (oFields[index].FieldType == FieldType.DateTime)
                return DbfDateTimeValue(index, getNullUnderlyingValue);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return (DbfDateTime)new DateTime(0);

            var year = Encoding.GetString(mbyRecord, oFields[index].FieldOffset + 0, 4);
            var month = Encoding.GetString(mbyRecord, oFields[index].FieldOffset + 4, 2);
            var day = Encoding.GetString(mbyRecord, oFields[index].FieldOffset + 6, 2);

            // A date field is 8 characters in yyyyMMdd form. Any blank or partial text returns
            // DbfDateTime(-1, 0), and Value renders that as an empty string.
            if ((year + month + day).Trim().Length != 8) return new DbfDateTime(-1, 0);

            return (DbfDateTime)new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
        }


        /// <summary>
        /// Is (not typed) date null or blank?
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns>True if date is blank</returns>
        public bool IsBlankDate(int index)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Date);

            if (FieldContainsNull(index)) return true;

            var year = Encoding.GetString(mbyRecord, oFields[index].FieldOffset + 0, 4);
            var month = Encoding.GetString(mbyRecord, oFields[index].FieldOffset + 4, 2);
            var day = Encoding.GetString(mbyRecord, oFields[index].FieldOffset + 6, 2);

            // The same 8-character test as DateValue, so a date that DateValue reports as
            // DayNumber -1 is reported here as blank.
            if ((year + month + day).Trim().Length != 8) return true;

            return false;
        }

        /// <summary>
        /// Gets value of a date or datetime field as a DbfDateTime
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public DbfDateTime DbfDateTimeValue(string fieldname)
        {
            return DbfDateTimeValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of a date or datetime field as a DbfDateTime
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public DbfDateTime DbfDateTimeValue(string fieldname, bool getNullUnderlyingValue)
        {
            return DbfDateTimeValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of a date or datetime field as a DbfDateTime
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public DbfDateTime DbfDateTimeValue(int index)
        {
            return DbfDateTimeValue(index, false);
        }

        /// <summary>
        /// Gets value of a date or datetime field as a DbfDateTime
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public DbfDateTime DbfDateTimeValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Date, FieldType.DateTime);

            if (oFields[index].FieldType == FieldType.Date)
                return DateValue(index, getNullUnderlyingValue);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return new DbfDateTime(0, 0);

            // Bytes 0 to 3 hold the day number and bytes 4 to 7 the milliseconds since midnight.
            // Both are read in the machine's byte order through BitConverter, matching GetBytes in
            // the setters.
            var dayNumber = ToInt32(mbyRecord, oFields[index].FieldOffset + 0);
            var millisecond = ToInt32(mbyRecord, oFields[index].FieldOffset + 4);

            return new DbfDateTime(dayNumber, millisecond);
        }

        /// <summary>
        /// Is (typed) datetime field null or blank?
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns>True if datetime field is blank</returns>
        public bool IsBlankDateTime(int index)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.DateTime);

            if (FieldContainsNull(index)) return true;

            var dayNumber = ToInt32(mbyRecord, oFields[index].FieldOffset + 0);

            // Day numbers use the same scale as SetValue: day 2415019 is 1899-12-30. Worked
            // example: 0001-01-01 is -693593 days from that date, giving 1721426. Anything below
            // that, including the zeroed blank value 0, counts as blank.
            return dayNumber < 1721426;
        }

        /// <summary>
        /// Gets value of a number field as decimal value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public decimal NumberValue(string fieldname)
        {
            return NumberValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of a number field as decimal value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public decimal NumberValue(string fieldname, bool getNullUnderlyingValue)
        {
            return NumberValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of a number field as decimal value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public decimal NumberValue(int index)
        {
            return NumberValue(index, false);
        }

        /// <summary>
        /// Gets value of a number field as decimal value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public decimal NumberValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Number);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return 0;

            var valueString = Encoding.GetString(mbyRecord, oFields[index].FieldOffset, oFields[index].FieldLength).Trim();

            // A blank numeric field, or one holding only its decimal point as BlankRecord writes
            // it, reads as zero.
            if (valueString.Length == 0 || valueString == ".")
                return 0.0M;

            // An overflowed numeric field is filled with "*", as FormatNum does, so it has no
            // readable value and the read throws.
            if (valueString.EndsWith("*"))
                throw new DbfTypeException("Numeric type overflow for field (" + Fields[index].FieldName + ").");

            // Numeric text may be in exponent form. Worked example: "1.5E+3" is split into the
            // mantissa 1.5 and the exponent "+3", giving 1500.
            if (valueString.ToUpper().Contains("E"))
            {
                var i = valueString.ToUpper().IndexOf("E");
                var m = valueString.Substring(0, i).Trim();
                var e = valueString.Substring(i + 1).Trim();

                return Convert.ToDecimal(m, CultureInfo.InvariantCulture) * (decimal)Math.Pow(10, Convert.ToDouble(e, CultureInfo.InvariantCulture));
            }

            return Convert.ToDecimal(valueString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets value of an integer field as int value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public int IntegerValue(string fieldname)
        {
            return IntegerValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of an integer field as int value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public int IntegerValue(string fieldname, bool getNullUnderlyingValue)
        {
            return IntegerValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of an integer field as int value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public int IntegerValue(int index)
        {
            return IntegerValue(index, false);
        }

        /// <summary>
        /// Gets value of an integer field as int value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public int IntegerValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Integer);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return 0;

            // Integer fields are 4 little-endian bytes, assembled here one byte at a time.
            return mbyRecord[oFields[index].FieldOffset + 0]
                + 0x100 * mbyRecord[oFields[index].FieldOffset + 1]
                + 0x10000 * mbyRecord[oFields[index].FieldOffset + 2]
                + 0x1000000 * mbyRecord[oFields[index].FieldOffset + 3];
        }

        /// <summary>
        /// Gets value of a currency field as decimal value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public decimal CurrencyValue(string fieldname)
        {
            return CurrencyValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of a currency field as decimal value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public decimal CurrencyValue(string fieldname, bool getNullUnderlyingValue)
        {
            return CurrencyValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of a currency field as decimal value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public decimal CurrencyValue(int index)
        {
            return CurrencyValue(index, false);
        }

        /// <summary>
        /// Gets value of a currency field as decimal value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public decimal CurrencyValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Currency);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return 0;

            // Currency is stored as an 8-byte little-endian integer scaled by 10000. Worked
            // example: the stored integer 123456 reads back as 12.3456.
            return (mbyRecord[oFields[index].FieldOffset + 0] +
                0x100L * mbyRecord[oFields[index].FieldOffset + 1] +
                0x10000L * mbyRecord[oFields[index].FieldOffset + 2] +
                0x1000000L * mbyRecord[oFields[index].FieldOffset + 3] +
                0x100000000L * mbyRecord[oFields[index].FieldOffset + 4] +
                0x10000000000L * mbyRecord[oFields[index].FieldOffset + 5] +
                0x1000000000000L * mbyRecord[oFields[index].FieldOffset + 6] +
                0x100000000000000L * mbyRecord[oFields[index].FieldOffset + 7]) * 0.0001M;
        }

        /// <summary>
        /// Gets value of a double field as double value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public double DoubleValue(string fieldname)
        {
            return DoubleValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of a double field as double value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public double DoubleValue(string fieldname, bool getNullUnderlyingValue)
        {
            return DoubleValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of a double field as double value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public double DoubleValue(int index)
        {
            return DoubleValue(index, false);
        }

        /// <summary>
        /// Gets value of a double field as double value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public double DoubleValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Double, FieldType.Number, FieldType.Currency);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return 0;

            switch (oFields[index].FieldType)
            {
                case FieldType.Number:
                    return (double)NumberValue(index, getNullUnderlyingValue);
                case FieldType.Currency:
                    return (double)CurrencyValue(index, getNullUnderlyingValue);
                default:
                    // The Double branch converts the raw 8 bytes through BitConverter. Number and
                    // Currency fields are converted from their decimal readers.
                    return ToDouble(mbyRecord, oFields[index].FieldOffset);
            }
        }

        /// <summary>
        /// Gets value of a boolean field as boolean value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public bool BooleanValue(string fieldname)
        {
            return BooleanValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets value of a boolean field as boolean value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public bool BooleanValue(string fieldname, bool getNullUnderlyingValue)
        {
            return BooleanValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets value of a boolean field as boolean value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public bool BooleanValue(int index)
        {
            return BooleanValue(index, false);
        }

        /// <summary>
        /// Gets value of a boolean field as boolean value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public bool BooleanValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            ThrowIfFieldTypeIsWrong(index, FieldType.Logical);

            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return false;

            string value = Encoding.GetString(mbyRecord, oFields[index].FieldOffset, oFields[index].FieldLength).ToUpper();

            // After upper-casing, only "Y", "T" or "1" read as true. A space, "N", "F" and
            // anything else read as false.
            if (value == "Y" || value == "T" || value == "1")
                return true;

            return false;
        }

        /// <summary>
        /// Gets the raw bytes of a field as byte[] value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public byte[] BinaryValue(int index)
        {
            // No index or type check is made here, so any field's raw bytes can be read.
            var data = new byte[oFields[index].FieldLength];
            System.Array.Copy(mbyRecord, oFields[index].FieldOffset, data, 0, oFields[index].FieldLength);

            return data;
        }

        /// <summary>
        /// Gets the raw bytes of a field as byte[] value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public byte[] BinaryValue(string fieldname)
        {
            return BinaryValue(FieldIndexOf(fieldname));
        }

        /// <summary>
        /// Gets the datetimeoffset of a (typed) DateTime or (non-typed) Date field.
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public DateTimeOffset DateTimeOffsetValue(int index)
        {
            // This builds the offset from the DateTime's Kind through the DateTimeOffset
            // constructor.
            return new DateTimeOffset(DbfDateTimeValue(index).Datetime);
        }

        /// <summary>
        /// Gets the datetimeoffset of a (typed) DateTime or (non-typed) Date field.
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public DateTimeOffset DateTimeOffsetValue(string fieldname)
        {
            return DateTimeOffsetValue(FieldIndexOf(fieldname));
        }

        /// <summary>
        /// Gets value of a currency field as double value
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public double DoubleCurrencyValue(int index)
        {
            return (double)CurrencyValue(index);
        }

        /// <summary>
        /// Gets value of a currency field as double value
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public double DoubleCurrencyValue(string fieldname)
        {
            return (double)CurrencyValue(fieldname);
        }

        /// <summary>
        /// Gets value of an integer field as a long integer value.
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public long LongIntegerValue(int index)
        {
            // The value is always an int widened to long, so it never exceeds the int range.
            return IntegerValue(index);
        }

        /// <summary>
        /// Gets value of an integer field as a long integer value.
        /// </summary>
        /// <param name="fieldname">Name of field getting value from</param>
        /// <returns></returns>
        public long LongIntegerValue(string fieldname)
        {
            return IntegerValue(fieldname);
        }

        /// <summary>
        /// Gets the value of a field as string.
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <returns></returns>
        public string Value(string fieldname)
        {
            return Value(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets the value of a field as string.
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public string Value(string fieldname, bool getNullUnderlyingValue)
        {
            return Value(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets the value of a field as string.
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public string Value(int index)
        {
            return Value(index, false);
        }

        /// <summary>
        /// Gets the value of a field as string.
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public string Value(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);
            switch (oFields[index].FieldType)
            {
                case FieldType.Character:
                case FieldType.Memo:
                    return StringValue(index, getNullUnderlyingValue);
                case FieldType.Date:
                    var val = DateValue(index, getNullUnderlyingValue);
                    // A blank date, with DayNumber -1, renders as an empty string instead of a
                    // date.
                    return (val.DayNumber < 0 || val.Datetime.Ticks < 0)
                        ? ""
                        : val.Datetime.ToShortDateString();

                case FieldType.DateTime:
                    return DbfDateTimeValue(index, getNullUnderlyingValue).ToString();

                case FieldType.Logical:
                    return BooleanValue(index, getNullUnderlyingValue).ToString();

                case FieldType.Number:
                    return NumberValue(index, getNullUnderlyingValue).ToString();

                case FieldType.Integer:
                    return IntegerValue(index, getNullUnderlyingValue).ToString();

                case FieldType.Currency:
                    // Currency always renders with four decimal places, which matches its stored
                    // scale.
                    return CurrencyValue(index, getNullUnderlyingValue).ToString("0.0000");

                case FieldType.Double:
                    return DoubleValue(index, getNullUnderlyingValue).ToString();

                default:
                    if (FieldContainsNull(index) && !getNullUnderlyingValue)
                        return "";

                    return Encoding.GetString(mbyRecord, oFields[index].FieldOffset, oFields[index].FieldLength);
            }
        }

        /// <summary>
        /// Gets the value of a field as an object.
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <returns></returns>
        public object GetValue(string fieldname)
        {
            return GetValue(FieldIndexOf(fieldname), false);
        }

        /// <summary>
        /// Gets the value of a field as an object.
        /// </summary>
        /// <param name="fieldname">Name of field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public object GetValue(string fieldname, bool getNullUnderlyingValue)
        {
            return GetValue(FieldIndexOf(fieldname), getNullUnderlyingValue);
        }

        /// <summary>
        /// Gets the value of a field as an object.
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <returns></returns>
        public object GetValue(int index)
        {
            return GetValue(index, false);
        }

        /// <summary>
        /// Gets the value of a field as an object.
        /// </summary>
        /// <param name="index">Index of the field</param>
        /// <param name="getNullUnderlyingValue">Indicate whether an underlying value should be returned for nulls</param>
        /// <returns></returns>
        public object GetValue(int index, bool getNullUnderlyingValue)
        {
            ThrowIfIndexIsInvalid(index);

            // A null field returns DBNull before dispatching on type, so typed readers never see
            // it here unless the underlying value is asked for.
            if (FieldContainsNull(index) && !getNullUnderlyingValue)
                return System.DBNull.Value;

            switch (oFields[index].FieldType)
            {
                case FieldType.Character:
                    return StringValue(index, getNullUnderlyingValue);

                case FieldType.Date:
                    return DateValue(index, getNullUnderlyingValue);

                case FieldType.DateTime:
                    return DbfDateTimeValue(index, getNullUnderlyingValue);

                case FieldType.Logical:
                    return BooleanValue(index, getNullUnderlyingValue);

                case FieldType.Number:
                    return NumberValue(index, getNullUnderlyingValue);

                case FieldType.Integer:
                    return IntegerValue(index, getNullUnderlyingValue);

                case FieldType.Currency:
                    return CurrencyValue(index, getNullUnderlyingValue);

                case FieldType.Double:
                    return DoubleValue(index, getNullUnderlyingValue);

                default:
                    // Field types not handled above return their raw bytes decoded as text,
                    // without trimming.
                    return Encoding.GetString(mbyRecord, oFields[index].FieldOffset, oFields[index].FieldLength);
            }
        }

        /// <summary>
        /// This procedure copies a byte array to the byte area
        /// of the record underlying array.
        /// Only character and memo fields are acceptable.
        /// 
        /// Values larger than the field width are rejected;
        /// shorter values are padded with spaces.
        /// </summary>
        public void SetBinaryValue(int fieldIndex, byte[] value)
        {
            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Character:
                case FieldType.Memo:
                    // Values longer than the field throw. Shorter values are padded with spaces,
                    // the blank byte for character fields.
                    if (value.Length > oFields[fieldIndex].FieldLength)
                        throw new DbfFieldLengthException("Field value is larger than field size for field (" + Fields[fieldIndex].FieldName + ").");
                    else if (value.Length == oFields[fieldIndex].FieldLength)
                        value.CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    else
                    {
                        var data = new byte[oFields[fieldIndex].FieldLength];
                        for (int i = 0; i < data.Length; i++)
                        {
                            if (i < value.Length) data[i] = value[i];
                            else data[i] = 0x20;
                        }
                        data.CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    }
                    break;
                default:
                    throw new DbfTypeException("Type mismatch error for field (" + Fields[fieldIndex].FieldName + ").");
            }
        }

        /// <summary>
        /// This procedure sets the value of a logical type field.
        ///
        /// Variables coming in are specifically of logical type 
        /// and their pertinant values are converted to what can
        /// be stored in the destination field. 
        ///
        /// Please read through the logic for possible domain and
        /// range errors.
        /// </summary>
        public void SetValue(int fieldIndex, bool value)
        {
            SetValue(fieldIndex, value, System.DBNull.Value);
        }

        /// <summary>
        /// This procedure sets the value of a dbfdatetime, (typed) datetime or (non-typed) date type field.
        /// 
        /// Variables coming in are specifically of (typed) datetime or (non-typed) date
        /// type and their pertinant values are converted to what 
        /// can be stored in the destination field (typed) datetime or (non-typed) date.
        /// </summary>
        public void SetValue(int fieldIndex, DbfDateTime value)
        {
            SetValue(fieldIndex, value, System.DBNull.Value);
        }

        /// <summary>
        /// This procedure sets the value of a date, (typed) datetime or (non-typed) date type field.
        /// 
        /// Variables coming in are specifically of (typed) datetime or (non-typed) date
        /// type and their pertinant values are converted to what 
        /// can be stored in the destination field (typed) datetime or (non-typed) date.
        /// </summary>
        public void SetValue(int fieldIndex, DateTime value)
        {
            SetValue(fieldIndex, value, System.DBNull.Value);
        }

        /// <summary>
        /// This procedure sets the value of a date, (typed) datetime or (non-typed) date type field.
        /// 
        /// Variables coming in are specifically of (typed) datetime or (non-typed) date
        /// type and their pertinant values are converted to what 
        /// can be stored in the destination field (typed) datetime or (non-typed) date.
        /// </summary>
        public void SetValue(int fieldIndex, DateTimeOffset value)
        {
            // Only the local DateTime part is kept, and the offset is dropped.
            SetValue(fieldIndex, value.DateTime);
        }

        /// <summary>
        /// This procedure sets the value of a double type field.
        /// 
        /// Variables coming in are specifically of double
        /// type and their pertinant values are converted to what 
        /// can be stored in the field.
        /// </summary>
        public void SetValue(int fieldIndex, double value)
        {
            SetValue(fieldIndex, value, System.DBNull.Value);
        }

        /// <summary>
        /// This procedure sets the value of an integer type field.
        /// 
        /// Variables coming in are specifically of integer
        /// type and their pertinant values are converted to what 
        /// can be stored in the field.
        /// </summary>
        public void SetValue(int fieldIndex, int value)
        {
            SetValue(fieldIndex, value, System.DBNull.Value);
        }

        /// <summary>
        /// This procedure sets the value of an long integer type field.
        /// 
        /// Variables coming in are specifically of long integer/long
        /// type and their pertinant values are converted to what 
        /// can be stored in the field.
        /// </summary>
        public void SetValue(int fieldIndex, long value)
        {
            SetValue(fieldIndex, value, System.DBNull.Value);
        }

        /// <summary>
        /// This procedure sets the value of a character string or memo type field.
        /// 
        /// Variables coming in are specifically of character type 
        /// and their pertinant values are converted to what can be stored
        /// in the character or memo type field.
        /// </summary>
        public void SetValue(int fieldIndex, string value)
        {
            SetValue(fieldIndex, value, System.DBNull.Value);
        }

        public void SetValue(int fieldIndex, char value)
        {
            // A char is stored as a one-character string, so it follows the string setter's rules.
            SetValue(fieldIndex, Convert.ToString(value), System.DBNull.Value);
        }

        /// <summary>
        /// This procedure copies a byte array to the byte area
        /// of the record underlying array.
        /// Only character and memo fields are acceptable.
        /// 
        /// Values larger than the field width are rejected;
        /// shorter values are padded with spaces.
        /// </summary>
        public void SetBinaryValue(string fieldname, byte[] value)
        {
            SetBinaryValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of a logical type field.
        /// 
        /// Variables coming in are specifically of logical type 
        /// and their pertinant values are converted to what can
        /// be stored in the destination field. 
        ///
        /// Please read through the logic for possible domain and
        /// range errors.
        /// </summary>
        public void SetValue(string fieldname, bool value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of a dbfdatetime, (typed) datetime or (non-typed) date type field.
        /// 
        /// Variables coming in are specifically of (typed) datetime or (non-typed) date
        /// type and their pertinant values are converted to what 
        /// can be stored in the destination field (typed) datetime or (non-typed) date.
        /// </summary>
        public void SetValue(string fieldname, DbfDateTime value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of a date, (typed) datetime or (non-typed) date type field.
        /// 
        /// Variables coming in are specifically of (typed) datetime or (non-typed) date
        /// type and their pertinant values are converted to what 
        /// can be stored in the destination field (typed) datetime or (non-typed) date.
        /// </summary>
        public void SetValue(string fieldname, DateTime value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of a date, (typed) datetime or (non-typed) date type field.
        /// 
        /// Variables coming in are specifically of (typed) datetimeoffset or (non-typed) date
        /// type and their pertinant values are converted to what 
        /// can be stored in the destination field (typed) datetime or (non-typed) date.
        /// </summary>
        public void SetValue(string fieldname, DateTimeOffset value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of a double type field.
        /// 
        /// Variables coming in are specifically of double
        /// type and their pertinant values are converted to what 
        /// can be stored in the field.
        /// </summary>
        public void SetValue(string fieldname, double value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of an integer type field.
        /// 
        /// Variables coming in are specifically of integer
        /// type and their pertinant values are converted to what 
        /// can be stored in the field.
        /// </summary>
        public void SetValue(string fieldname, int value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of an long integer type field.
        /// 
        /// Variables coming in are specifically of long integer
        /// type and their pertinant values are converted to what 
        /// can be stored in the field.
        /// </summary>
        public void SetValue(string fieldname, long value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of a character string or memo type field.
        /// 
        /// Variables coming in are specifically of character type 
        /// and their pertinant values are converted to what can be stored
        /// in the character or memo type field.
        /// </summary>
        public void SetValue(string fieldname, string value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of a character string or memo type field.
        /// 
        /// Variables coming in are specifically of character type 
        /// and their pertinant values are converted to what can be stored
        /// in the character or memo type field.
        /// </summary>
        public void SetValue(string fieldname, char value)
        {
            SetValue(FieldIndexOf(fieldname), value);
        }

        /// <summary>
        /// This procedure sets the value of a generic type  
        /// field. We take in the object and check type 
        /// where explicit type exists call the setvalue for
        /// that data type.
        /// </summary>
        public void SetValue(string fieldname, object value)
        {
            SetValue(FieldIndexOf(fieldname), value, System.DBNull.Value);
        }

        /// <summary>
        /// This procedure sets the value of a generic type  
        /// field. We take in the object and check type 
        /// where explicit type exists call the setvalue for
        /// that data type.
        /// </summary>
        public void SetValue(string fieldname, object value, object underlyingValueIfNull)
        {
            SetValue(FieldIndexOf(fieldname), value, underlyingValueIfNull);
        }

        /// <summary>
        /// This procedure sets the value of a generic type  
        /// field. We take in the object and check type 
        /// where explicit type exists call the setvalue for
        /// that data type.
        /// </summary>
        public void SetValue(int fieldIndex, object value)
        {
            SetValue(fieldIndex, value, System.DBNull.Value);
        }

        /// <summary>
        /// This procedure sets the value of a generic type  
        /// field. We take in the object and check type 
        /// where explicit type exists call the setvalue for
        /// that data type.
        /// </summary>
        public void SetValue(int fieldIndex, object value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);

            // The order of these checks decides which typed overload is used. Byte arrays go to
            // SetBinaryValue. Small integer types are widened to int, and float to double.
            if (value is byte[] bytes)
            {
                SetBinaryValue(fieldIndex, bytes);
            }
            else if (value is bool b)
            {
                SetValue(fieldIndex, b, underlyingValueIfNull);
            }
            else if (value is DbfDateTime dt)
            {
                SetValue(fieldIndex, dt, underlyingValueIfNull);
            }
            else if (value is DateTime time)
            {
                SetValue(fieldIndex, time, underlyingValueIfNull);
            }
            else if (value is DateTimeOffset ofs)
            {
                SetValue(fieldIndex, ofs.DateTime, underlyingValueIfNull);
            }
            else if (value is byte || value is short || value is int)
            {
                SetValue(fieldIndex, ToInt32(value), underlyingValueIfNull);
            }
            else if (value is long l)
            {
                SetValue(fieldIndex, l, underlyingValueIfNull);
            }
            else if (value is double || value is float)
            {
                SetValue(fieldIndex, ToDouble(value), underlyingValueIfNull);
            }
            else if (value is decimal || value is decimal)
            {
                SetValue(fieldIndex, ToDecimal(value), underlyingValueIfNull);
            }
            else if (value is char c)
            {
                SetValue(fieldIndex, Convert.ToString(c), underlyingValueIfNull);
            }
            else if (value is string s)
            {
                if (string.IsNullOrEmpty(s))
                    SetValue(fieldIndex, "", underlyingValueIfNull);

                SetValue(fieldIndex, Convert.ToString(value), underlyingValueIfNull);
            }
            else if (value == null || value is DBNull)
            {
                SetValue(fieldIndex, System.DBNull.Value, underlyingValueIfNull);
            }
            else
            {
                throw new DbfTypeException($"{value.GetType()} is not a supported data type for SetValue(int fieldIndex, object value, object underlyingValueIfNull), attempted for field ({Fields[fieldIndex].FieldName}).");
            }
        }

        /// <summary>
        /// Sets the value for the field at the given index to null.
        /// </summary>
        public void SetValue(int fieldIndex, DBNull value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);

            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;
            // The value is null and a fallback was given, so the fallback is written under the
            // null flag. For most types, a fallback of a kind that is not matched leaves the
            // existing bytes unchanged.
            if (returnNull)
            {
                var strUnderlyingValueIfNull = underlyingValueIfNull.ToString();

                switch (oFields[fieldIndex].FieldType)
                {
                    case FieldType.Character:
                        SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                        break;
                    case FieldType.Logical:
                        if (underlyingValueIfNull is bool )
                            strUnderlyingValueIfNull = Convert.ToBoolean(underlyingValueIfNull) ? "T" : "F";
                        else
                            strUnderlyingValueIfNull = (strUnderlyingValueIfNull + " ").Substring(0, 1);
                        SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                        break;
                    case FieldType.Date:
                        if (underlyingValueIfNull is DbfDateTime dbfDate)
                        {
                            strUnderlyingValueIfNull = dbfDate.ToString("yyyyMMdd");
                            SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                        }
                        else if (underlyingValueIfNull is DateTime)
                        {
                            strUnderlyingValueIfNull = Convert.ToDateTime(underlyingValueIfNull).ToString("yyyyMMdd");
                            SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);

                        }

                        break;
                    case FieldType.DateTime:
                        if (underlyingValueIfNull is DbfDateTime dbfDateTime)
                        {
                            var dayNumber = dbfDateTime.DayNumber;
                            var millisecond = dbfDateTime.Millisecond;

                            GetBytes(dayNumber).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                            GetBytes(millisecond).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset + 4);
                        }
                        else if (underlyingValueIfNull is DateTime dateTime)
                        {
                            // The same day-number formula as the typed DateTime setter, here
                            // applied to the fallback value written under a null flag.
                            var dayNumber = (int)(Convert.ToDateTime(underlyingValueIfNull) - new DateTime(1899, 12, 30)).TotalDays + 2415019;
                            var millisecond = (int)dateTime.TimeOfDay.TotalMilliseconds;

                            GetBytes(dayNumber).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                            GetBytes(millisecond).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset + 4);
                        }

                        break;
                    case FieldType.Currency:
                        if (underlyingValueIfNull is decimal)
                        {
                            decimal v = Math.Truncate(Convert.ToDecimal(underlyingValueIfNull) * 10000);
                            // Currency fallbacks are scaled by 10000 and truncated, like the typed
                            // Currency setter. Out-of-range values are skipped instead of
                            // throwing.
                            if (long.MinValue <= v && v <= long.MaxValue) GetBytes(Convert.ToInt64(v)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                        }
                        else if ((underlyingValueIfNull is long) || (underlyingValueIfNull is int) || (underlyingValueIfNull is byte) || (underlyingValueIfNull is short))
                        {
                            var v = Convert.ToInt64(underlyingValueIfNull) * 10000;
                            if (long.MinValue <= v && v <= long.MaxValue) GetBytes(v).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                        }
                        else if ((underlyingValueIfNull is double) || (underlyingValueIfNull is float))
                        {
                            double v = Math.Truncate(Convert.ToDouble(underlyingValueIfNull) * 10000.0);
                            if (long.MinValue <= v && v <= long.MaxValue) GetBytes(Convert.ToInt64(v)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                        }

                        break;
                    case FieldType.Integer:
                        if ((underlyingValueIfNull is long) || (underlyingValueIfNull is int) || (underlyingValueIfNull is short) || (underlyingValueIfNull is byte))
                        {
                            var v = Convert.ToInt64(underlyingValueIfNull);

                            // Integer fallbacks outside the int range are skipped, leaving the
                            // field's existing bytes.
                            if (int.MinValue <= v && v <= int.MaxValue) GetBytes(Convert.ToInt32(v)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                        }
                        else if (underlyingValueIfNull is decimal)
                        {
                            decimal v = Math.Truncate(Convert.ToDecimal(underlyingValueIfNull));
                            if (int.MinValue <= v && v <= int.MaxValue) GetBytes(Convert.ToInt32(v)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                        }
                        else if ((underlyingValueIfNull is double) || (underlyingValueIfNull is float))
                        {
                            double v = Math.Truncate(Convert.ToDouble(underlyingValueIfNull));
                            if (int.MinValue <= v && v <= int.MaxValue) GetBytes(Convert.ToInt32(v)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                        }
                        break;
                    case FieldType.Double:
                        if ((underlyingValueIfNull is decimal) || (underlyingValueIfNull is byte) || (underlyingValueIfNull is short) || (underlyingValueIfNull is int) || (underlyingValueIfNull is long) || (underlyingValueIfNull is double) || (underlyingValueIfNull is float))
                            GetBytes(Convert.ToDouble(underlyingValueIfNull)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                        break;

                    case FieldType.Number:
                        if ((underlyingValueIfNull is byte) || (underlyingValueIfNull is short) || (underlyingValueIfNull is int) || (underlyingValueIfNull is long))
                        {
                            string valueString = FormatNum(Convert.ToInt64(underlyingValueIfNull), oFields[fieldIndex].FieldLength, oFields[fieldIndex].FieldPrecision);
                            SetBytes(oFields[fieldIndex], valueString);
                        }
                        else if ((underlyingValueIfNull is decimal) || (underlyingValueIfNull is double) || (underlyingValueIfNull is float))
                        {
                            string valueString = FormatNum(Convert.ToDecimal(underlyingValueIfNull), oFields[fieldIndex].FieldLength, oFields[fieldIndex].FieldPrecision);
                            SetBytes(oFields[fieldIndex], valueString);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// This procedure sets the value of a character string or memo type field.
        /// 
        /// Variables coming in are specifically of character type 
        /// and their pertinant values are converted to what can be stored
        /// in the character or memo type field.
        /// </summary>
        public void SetValue(int fieldIndex, string value, object underlyingValueIfNull)
        {
            var overrideLengthCheck = false;
            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;
            if (returnNull)
            {
                // A fallback value written under a null flag is cut to the field width instead of
                // throwing, and it is allowed on field types that would otherwise throw.
                overrideLengthCheck = true;
                value = underlyingValueIfNull.ToString();
            }
            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Character:
                case FieldType.Memo:
                    // A null or empty string is stored as an empty value, which SetBytes pads to
                    // all spaces.
                    if (string.IsNullOrEmpty(value))
                        value = "";

                    if (value.Length > oFields[fieldIndex].FieldLength)
                    {
                        if (overrideLengthCheck)
                            value = value.Substring(0, oFields[fieldIndex].FieldLength);
                        else
                            throw new DbfFieldLengthException("Field value is larger than field size for field (" + Fields[fieldIndex].FieldName + ").");
                    }

                    SetBytes(oFields[fieldIndex], value);

                    break;
                case FieldType.Logical:
                    // Text is converted to a single "T" or "F", because a logical field holds one
                    // character.
                    SetBytes(oFields[fieldIndex], (DataTypeConversion.ToBoolean(value)) ? "T" : "F");

                    break;
                default:
                    if (!overrideLengthCheck)
                        throw new DbfTypeException("Type mismatch error for field (" + Fields[fieldIndex].FieldName + ")");

                    break;
            }
        }

        /// <summary>
        /// This procedure sets the value of a logical type field.
        /// 
        /// Variables coming in are specifically of logical type 
        /// and their pertinent values are converted to what can
        /// be stored in the destination field. 
        ///
        /// Please read through the logic for possible domain and
        /// range errors.
        /// </summary>
        public void SetValue(int fieldIndex, bool value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);

            var overrideLengthCheck = false;
            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;

            var strUnderlyingValueIfNull = " ";
            if (returnNull)
            {
                overrideLengthCheck = true;
                strUnderlyingValueIfNull = underlyingValueIfNull.ToString();
            }
            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Character:
                    // A character field receives "T" or "F" through the string setter, so the
                    // width check applies.
                    SetValue(fieldIndex, (value ? "T" : "F"), underlyingValueIfNull);
                    break;
                case FieldType.Logical:
                    strUnderlyingValueIfNull = value ? "T" : "F";
                    SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                    break;
                default:
                    if (overrideLengthCheck)
                    {
                        if (string.IsNullOrEmpty(strUnderlyingValueIfNull))
                            strUnderlyingValueIfNull = " ";
                        else
                            strUnderlyingValueIfNull = (strUnderlyingValueIfNull + " ").Substring(0, 1);

                        SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                    }
                    else
                        throw new DbfTypeException("Type mismatch error for field (" + Fields[fieldIndex].FieldName + ")");
                    break;
            }
        }

        /// <summary>
        /// This procedure sets the value of a date type field.
        /// 
        /// Variables coming in are specifically of datetime type
        /// and their pertinent values are converted to what can
        /// be stored in the destination field. 
        ///
        /// Please read through the logic for possible domain and
        /// range errors.
        /// </summary>
        public void SetValue(int fieldIndex, DateTime value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);

            var overrideLengthCheck = false;
            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;

            // The 8 spaces are a blank date. They are overwritten whenever a date is written.
            var strUnderlyingValueIfNull = "        ";
            if (returnNull)
            {
                overrideLengthCheck = true;
            }
            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Date:
                    strUnderlyingValueIfNull = value.ToString("yyyyMMdd");

                    SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                    break;
                case FieldType.DateTime:
                    // The day number is the count of days since 1899-12-30 plus 2415019. Worked
                    // example: 2000-01-01 is 36526 days after 1899-12-30, so its day number is
                    // 2451545. The second 4 bytes hold milliseconds since midnight.
                    var dayNumber = (int)(value - new DateTime(1899, 12, 30)).TotalDays + 2415019;
                    var millisecond = (int)value.TimeOfDay.TotalMilliseconds;

                    GetBytes(dayNumber).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    GetBytes(millisecond).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset + 4);

                    break;
                case FieldType.Character:
                    // A character field receives a 12-hour text form with an AM/PM marker. Fields
                    // shorter than this text throw in the string setter.
                    SetValue(fieldIndex, value.ToString("MM/dd/yyyy hh:mm:ss tt"), underlyingValueIfNull);
                    break;
                default:
                    if (!overrideLengthCheck)
                        throw new DbfTypeException("Type mismatch error for field (" + Fields[fieldIndex].FieldName + ")");
                    break;
            }
        }

        /// <summary>
        /// This procedure sets the value of a dbfdatetime, (typed) datetime or (non-typed) date type field.
        /// 
        /// Variables coming in are specifically of typed (datetime) or (non-typed) (date)
        /// type and their pertinent values are converted to what 
        /// can be stored in the destination field. 
        ///
        /// Please read through the logic for possible domain and
        /// range errors.
        /// </summary>
        public void SetValue(int fieldIndex, DbfDateTime value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);
            // A null DbfDateTime is treated as a database null.
            if (value == null)
            {
                SetValue(fieldIndex, System.DBNull.Value, underlyingValueIfNull);
                return;
            }

            var overrideLengthCheck = false;
            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;

            var strUnderlyingValueIfNull = "        ";
            if (returnNull)
            {
                overrideLengthCheck = true;
            }

            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Date:
                    strUnderlyingValueIfNull = value.ToString("yyyyMMdd");
                    SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                    break;
                case FieldType.DateTime:
                    var dayNumber = value.DayNumber;
                    var millisecond = value.Millisecond;

                    GetBytes(dayNumber).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    GetBytes(millisecond).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset + 4);

                    break;
                case FieldType.Character:
                    SetValue(fieldIndex, value.ToString(), underlyingValueIfNull);
                    break;
                default:
                    if (!overrideLengthCheck)
                        throw new DbfTypeException("Type mismatch error for field (" + Fields[fieldIndex].FieldName + ")");
                    break;
            }
        }


        /// <summary>
        /// This procedure sets the value of a decimal type field.
        /// </summary>
        public void SetValue(int fieldIndex, decimal value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);

            var overrideLengthCheck = false;
            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;

            var strUnderlyingValueIfNull = "";
            if (returnNull)
            {
                overrideLengthCheck = true;
            }

            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Double:
                    SetValue(fieldIndex, Convert.ToDouble(value), underlyingValueIfNull);
                    break;

                case FieldType.Number:
                    // Number fields are written as fixed-width text from FormatNum, which may use
                    // exponent form or asterisks when the value does not fit.
                    strUnderlyingValueIfNull = FormatNum(value, oFields[fieldIndex].FieldLength, oFields[fieldIndex].FieldPrecision);
                    SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                    break;
                case FieldType.Currency:
                    // Currency keeps four decimal places. Truncation, not rounding, drops the
                    // rest. Worked example: 1.23456 is stored as 12345, which reads back as
                    // 1.2345.
                    var v = Math.Truncate(value * 10000);

                    if (long.MinValue <= v && v <= long.MaxValue)
                    {
                        GetBytes(Convert.ToInt64(v)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    }
                    else
                    {
                        if (!overrideLengthCheck)
                            throw new DbfTypeException("Numeric overflow for field (" + Fields[fieldIndex].FieldName + ")");
                    }

                    break;
                case FieldType.Integer:
                    var v1 = Math.Truncate(value);
                    if (int.MinValue <= v1 && v1 <= int.MaxValue)
                    {
                        SetValue(fieldIndex, Convert.ToInt32(v1), underlyingValueIfNull);
                    }
                    else
                    {
                        // When the value is outside the int range, these four bytes are stored in
                        // its place. Read through BitConverter they equal int.MinValue.
                        byte[] tmpArray = { 0x00, 0x00, 0x00, 0x80 };
                        tmpArray.CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    }

                    break;
                case FieldType.Character:
                    SetValue(fieldIndex, Convert.ToString(value), underlyingValueIfNull);
                    break;
                default:
                    if (!overrideLengthCheck)
                        throw new DbfTypeException("Numeric overflow for field (" + Fields[fieldIndex].FieldName + ")");
                    break;
            }
        }

        /// <summary>
        /// This procedure sets the value of a double type field.
        /// </summary>
        public void SetValue(int fieldIndex, double value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);

            var overrideLengthCheck = false;
            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;
            var strUnderlyingValueIfNull = "";
            if (returnNull)
            {
                overrideLengthCheck = true;
            }

            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Double:
                    GetBytes(value).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    break;
                case FieldType.Number:
                    // The double is converted to decimal before formatting, so values outside the
                    // decimal range throw here.
                    strUnderlyingValueIfNull = FormatNum(Convert.ToDecimal(value), oFields[fieldIndex].FieldLength, oFields[fieldIndex].FieldPrecision);
                    SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                    break;
                case FieldType.Currency:
                    double v = Math.Truncate(value * 10000.0);

                    if (long.MinValue <= v && v <= long.MaxValue)
                    {
                        GetBytes(Convert.ToInt64(v)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    }
                    else
                    {
                        if (!overrideLengthCheck)
                            throw new DbfTypeException("Numeric overflow for field (" + Fields[fieldIndex].FieldName + ")");
                    }
                    break;
                case FieldType.Integer:
                    // Floor rounds toward negative infinity. Worked example: 2.7 is stored as 2
                    // and -2.3 as -3.
                    GetBytes(Convert.ToInt32(Math.Floor(value))).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    break;
                case FieldType.Character:
                    SetValue(fieldIndex, Convert.ToString(value), underlyingValueIfNull);
                    break;
                default:
                    if (!overrideLengthCheck)
                        throw new DbfTypeException("Numeric overflow for field (" + Fields[fieldIndex].FieldName + ")");
                    break;
            }
        }

        /// <summary>
        /// This procedure sets the value of an integer type field.
        /// </summary>
        public void SetValue(int fieldIndex, int value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);

            var overrideLengthCheck = false;
            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;

            var strUnderlyingValueIfNull = "";
            if (returnNull)
            {
                overrideLengthCheck = true;
            }

            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Integer:
                    GetBytes(value).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    break;
                case FieldType.Number:
                    strUnderlyingValueIfNull = FormatNum(Convert.ToInt64(value), oFields[fieldIndex].FieldLength, oFields[fieldIndex].FieldPrecision);
                    SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                    break;
                case FieldType.Double:
                    SetValue(fieldIndex, Convert.ToDouble(value), underlyingValueIfNull);
                    break;
                case FieldType.Currency:
                    // Integer-to-currency goes through the decimal setter, which applies the scale
                    // of 10000 and its range check.
                    SetValue(fieldIndex, Convert.ToDecimal(value), underlyingValueIfNull);
                    break;
                case FieldType.Character:
                    SetValue(fieldIndex, Convert.ToString(value), underlyingValueIfNull);
                    break;
                default:
                    if (!overrideLengthCheck)
                        throw new DbfTypeException("Numeric overflow for field (" + Fields[fieldIndex].FieldName + ")");
                    break;
            }
        }

        /// <summary>
        /// This procedure sets the value of a long type field.
        /// </summary>
        public void SetValue(int fieldIndex, long value, object underlyingValueIfNull)
        {
            ThrowIfIndexIsInvalid(fieldIndex);

            var overrideLengthCheck = false;
            var (returnDueToNullOverride, returnNull) = HandleNullFlags(fieldIndex, value, underlyingValueIfNull);
            if (returnDueToNullOverride) return;

            var strUnderlyingValueIfNull = "";
            if (returnNull)
            {
                overrideLengthCheck = true;
            }

            switch (oFields[fieldIndex].FieldType)
            {
                case FieldType.Integer:
                    // A long that fits in an int is stored directly.
                    if (int.MinValue <= value && value <= int.MaxValue)
                    {
                        GetBytes(Convert.ToInt32(value)).CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    }
                    else
                    {
                        // The same int.MinValue bytes are written here, in place of a long that
                        // does not fit in 4 bytes.
                        byte[] tmpArray = { 0x00, 0x00, 0x00, 0x80 };
                        tmpArray.CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
                    }
                    break;
                case FieldType.Number:
                    strUnderlyingValueIfNull = FormatNum(value, oFields[fieldIndex].FieldLength, oFields[fieldIndex].FieldPrecision);
                    SetBytes(oFields[fieldIndex], strUnderlyingValueIfNull);
                    break;
                case FieldType.Double:
                    SetValue(fieldIndex, Convert.ToDouble(value), underlyingValueIfNull);
                    break;
                case FieldType.Currency:
                    SetValue(fieldIndex, Convert.ToDecimal(value), underlyingValueIfNull);
                    break;
                case FieldType.Character:
                    SetValue(fieldIndex, Convert.ToString(value), underlyingValueIfNull);
                    break;
                default:
                    if (!overrideLengthCheck)
                        throw new DbfTypeException("Numeric overflow for field (" + Fields[fieldIndex].FieldName + ")");
                    break;
            }
        }

        /// <summary>
        /// Sets the value of a flag for a null value.
        /// </summary>
        /// <param name="fieldIndex">Index of field to set</param>
        /// <param name="value">Actual value passed in by the user. This is checked to see if the value is null</param>
        /// <param name="underlyingValueIfNull">Alternative value to set if the value is actually null.</param>
        /// <returns>
        /// Returns a tuple where Item1 determines if the SetValue should RETURN immediately after this function call and Item2
        /// determines if the underlying values should be set.
        /// </returns>
        private (bool, bool) HandleNullFlags(int fieldIndex, object value, object underlyingValueIfNull)
        {
            var returnDueToNullOverride = false;
            var returnNull = false;
            if (value == null || value is DBNull)
            {
                // Marking the field null comes first. For a field that is not nullable, the
                // resulting exception stops the SetValue caller before it writes anything into the
                // record.
                MarkFieldNull(fieldIndex);
                // Item1 is true when there is no fallback value, and the caller then returns with
                // only the flag set. Item2 is true when the bytes under a null flag must still be
                // filled with underlyingValueIfNull.
                if (underlyingValueIfNull == null || underlyingValueIfNull is DBNull)
                    returnDueToNullOverride = true;
                else
                    returnNull = true;
            }
            else MarkFieldNotNull(fieldIndex);

            return (returnDueToNullOverride, returnNull);
        }

        /// <summary>
        /// This function remove the flag for a given null value.
        /// </summary>
        /// <param name="fieldIndex">Index of field to mark not null</param>
        private void MarkFieldNotNull(int fieldIndex)
        {
            if (IsFieldNullable(fieldIndex))
                mbyRecord[oSystemFields[iNullFlagsIndex].FieldOffset + (iNullMap[fieldIndex] - 1) / 8] = (byte)(mbyRecord[oSystemFields[iNullFlagsIndex].FieldOffset + (iNullMap[fieldIndex] - 1) / 8] & (byte)(255 - Math.Pow(2, (iNullMap[fieldIndex] - 1) % 8)));
        }

        /// <summary>
        /// This function sets the flag marking a field as null.
        /// </summary>
        /// <param name="fieldIndex">Index of field to mark null</param>
        private void MarkFieldNull(int fieldIndex)
        {
            if (IsFieldNullable(fieldIndex))
                mbyRecord[oSystemFields[iNullFlagsIndex].FieldOffset + (iNullMap[fieldIndex] - 1) / 8] = (byte)(mbyRecord[oSystemFields[iNullFlagsIndex].FieldOffset + (iNullMap[fieldIndex] - 1) / 8] | (byte)Math.Pow(2, (iNullMap[fieldIndex] - 1) % 8));
            else
                throw new DbfTypeException("Field (" + Fields[fieldIndex].FieldName + ") does not accept null values.");
        }

        /// <summary>
        /// This function determines if the field is nullable.
        /// </summary>
        /// <param name="fieldIndex">Index of the field we're checking.</param>
        private bool IsFieldNullable(int fieldIndex)
        {
            return oFields[fieldIndex].FieldNullable && iNullFlagsIndex >= 0 && iNullMap[fieldIndex] > 0;
        }

        /// <summary>
        /// This function stores bytes from a string in the underlying array (mbyRecord)
        /// for a given field.
        /// 
        /// This function assumes the incoming buffer has already been prepared 
        /// for the given field.
        /// </summary>
        private void SetBytes(DbfField oField, string value)
        {
            // The string is padded or cut to FieldLength characters before encoding, so
            // single-byte encodings produce exactly FieldLength bytes.
            value = (value ?? "").PadRight(oField.FieldLength, ' ').Substring(0, oField.FieldLength);
            var bytes = Encoding.GetBytes(value);
            // With a multi-byte encoding, N characters can encode to more than N bytes. Characters
            // are removed from the end until the bytes fit, so no character is split across the
            // field boundary.
            while (bytes.Length > oField.FieldLength && oField.FieldLength >= 0)
            {
                value = value.Substring(0, value.Length - 1);
                bytes = Encoding.GetBytes(value);
            }
            // Removing a multi-byte character can leave the byte array shorter than the field. The
            // gap is filled with spaces so the whole field width is always overwritten.
            if (bytes.Length != oField.FieldLength)
            {
                var padding = oField.FieldLength - bytes.Length;

                // overflow occurs on multi-byte character sets; we removed our extra bytes above, but split characters require us to
                // add back padding, which is the purpose of this Array.Resize call.
                Array.Resize(ref bytes, oField.FieldLength);

                while (padding > 0)
                {
                    bytes[bytes.Length - padding] = 0x20; // space
                    padding--;
                }
            }
            bytes.CopyTo(mbyRecord, oField.FieldOffset);
        }

        /// <summary>
        /// Changes whether the record is deleted or not.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                // Any byte other than a space, not only "*", counts as deleted.
                return !(mbyRecord[0] == 0x20); // space
            }
            set
            {
                if (value) mbyRecord[0] = 0x2A; // asterisk
                else mbyRecord[0] = 0x20; // space
            }
        }

        /// <summary>
        /// This function translates the record for the current cursor/table to a datarow.
        /// </summary>
        /// <param name="table">The destination ADO.NET DataTable</param>
        public DataRow AppendToDataTable(DataTable table)
        {
            // A null table returns null instead of throwing.
            if (table == null) return null;

            DataRow newRow = table.NewRow();

            // Only fields that have a column of the same name in the table are copied. Other
            // fields are ignored, and columns with no field keep their defaults.
            foreach (var fld in oFields)
                if (table.Columns.Contains(fld.FieldName))
                    newRow[fld.FieldName] = GetValue(fld.FieldName);

            table.Rows.Add(newRow);
            return newRow;
        }
#region Number formatting
        /// <summary>
        /// Formats an integer value into the appropriate string length/precision.
        /// </summary>
        /// <param name="lNumber">Integer that needs to be formated.</param>
        /// <param name="iLen">Desired length in characters including digits, decimal point and any minus sign.</param>
        /// <param name="iDec">Desired number of digits to the right of the decimal point.</param>
        /// <returns></returns>
        public static string FormatNum(long lNumber, int iLen, int iDec)
        {
            return FormatNum(lNumber, iLen, iDec, true);
        }

        /// <summary>
        /// Formats a decimal value into the appropriate string length/precision.
        /// </summary>
        /// <param name="dNumber">Decimal that needs to be formated.</param>
        /// <param name="iLen">Desired length in characters including digits, decimal point and any minus sign.</param>
        /// <param name="iDec">Desired number of digits to the right of the decimal point.</param>
        /// <returns></returns>
        public static string FormatNum(decimal dNumber, int iLen, int iDec)
        {
            return FormatNum(dNumber, iLen, iDec, true);
        }

        /// <summary>
        /// Formats an integer value into the appropriate string length/precision.
        /// </summary>
        /// <param name="lNumber">Integer to be converted to a string</param>
        /// <param name="iLen">Desired length in characters including digits, decimal point and any minus sign.</param>
        /// <param name="iDec">Desired number of digits to the right of the decimal point.</param>
        /// <param name="bAllowRounding">Allow rounding to the desired length.</param>
        public static string FormatNum(long lNumber, int iLen, int iDec, bool bAllowRounding)
        {
            // If the length is zero return empty string
            if (iLen == 0) return "";

            // If the precision is equal to or greater than the length then
            // Reset the precision (have to leave room for a decimal point)
            // and set the integer part to zero.
            if (iDec >= iLen) iDec = iLen - 1;

            // Calculate the integer length
            int iIntLen = (iDec > 0) ? (iLen - iDec - 1) : iLen;

            string result;

            if (lNumber == 0)
            {
                // Check for no decimal point and only zeros
                if (iIntLen == 0) result = "." + "".PadRight(iDec, '0');
                // Standard zero with possible zero padding
                else
                {
                    result = "0".PadLeft(iIntLen);
                    if (iDec > 0) result += "." + "".PadRight(iDec, '0');
                }

                return result;
            }

            // Check for zero precision and the number of digits in the number
            // Don't forget the negitive sign for negitive numbers
            // So set them to digit ranges: 9, 99, 999, etc.
            if ((iDec > 0) && (-1 * Math.Pow(10, iIntLen - 1) < lNumber) && (lNumber < Math.Pow(10, iIntLen)))
            {
                result = lNumber.ToString().PadLeft(iIntLen) + "." + "".PadRight(iDec, '0');

                return result;
            }

            // Check to see if value will fit in length
            if ((-1 * Math.Pow(10, iLen - 1) < lNumber) && (lNumber < Math.Pow(10, iLen)))
            {
                result = lNumber.ToString();

                if (result.Length < iLen)
                {
                    // Padding time
                    if (iDec > 0) result += "." + "".PadRight(iLen - result.Length - 1, '0');
                    else result = result.PadLeft(iLen);
                }

                return result;
            }

            // Figure out the exponent and length of exponent
            int iDigits = Math.Abs(lNumber).ToString().Replace('0', ' ').Trim().Length;
            int iMinus = (lNumber < 0) ? 1 : 0;
            // Worked example: 12345 gives iExp 4 and iExpLen 1, and 1200 gives iExp 3. The
            // mantissa is the number divided by 10^iExp, so it always has one digit before the
            // point.
            int iExp = (int)Math.Truncate(Math.Log10(Math.Abs(lNumber)));
            int iExpLen = iExp.ToString().Length;

            decimal dMantissa = (decimal)lNumber / (decimal)Math.Pow(10, iExp);

            // Value won't fit in length so use scientific notation
            // Columns Needed for scientific notation
            // [-]n.nnnE[+]ee = iMinus + 1 + 1 + 1 + 1 + iExpLen
            // [-]n.nE[+]ee = iMinus + 1 + 1 + 1 + 1 + iExpLen

            // Minus + Digit + Period + Exp + Sign + ExpLen
            // [-]n.nnnE[+]ee
            if (iMinus + iDigits + 3 + iExpLen <= iLen)
            {
                result = "0";
                if (iDigits > 1) result += "." + "".PadRight(iLen - iMinus - 2 - 2 - iExpLen, '0');
                result = dMantissa.ToString(result, CultureInfo.InvariantCulture);
                result += "E+" + iExp.ToString();

                return result;
            }

            // Minus + Digit + Period + Exp + ExpLen
            // [-]n.nE[+]ee
            if (iMinus + iDigits + 2 + iExpLen <= iLen)
            {
                result = "0";
                if (iDigits > 1) result += "." + "".PadRight(iLen - iMinus - 2 - 1 - iExpLen, '0');
                result = dMantissa.ToString(result, CultureInfo.InvariantCulture) + "E";
                if (result.Length + iExpLen < iLen) result += "+";
                result += iExp.ToString();

                return result;
            }

            // Minus + Digit + Period + Exp + Sign + ExpLen
            // [-]n.nnnnn[+]eee
            if ((iExpLen == 2) && ((iExp - 9) < (iMinus + iDigits - 1)) && (iMinus + iDigits + 3 <= iLen))
            {
                result = "0." + "".PadRight(iLen - iMinus - 2 - (iExp - 9) - 2, '0');
                dMantissa = dMantissa * (decimal)Math.Pow(10, (iExp - 9));
                iExp = 9;
                iExpLen = 1;
                result = dMantissa.ToString(result, CultureInfo.InvariantCulture) + "E";
                if (result.Length + iExpLen < iLen) result += "+";
                result += iExp.ToString();

                return result;
            }

            if ((iExpLen == 3) && ((iExp - 99) < (iMinus + iDigits - 1)) && (iMinus + iDigits + 3 <= iLen))
            {
                result = "0." + "".PadRight(iLen - iMinus - 2 - (iExp - 9) - 2, '0');
                dMantissa = dMantissa * (decimal)Math.Pow(10, (iExp - 9));
                iExp = 99;
                iExpLen = 2;
                result = dMantissa.ToString(result, CultureInfo.InvariantCulture) + "E";
                if (result.Length + iExpLen < iLen) result += "+";
                result += iExp.ToString();

                return result;
            }

            // Minus + Digit + Period + Exp + Exp)
            // [-]n.n[+]ee23
            if (iMinus + iDigits + 2 + (iExp - iDigits - 1).ToString().Length <= iLen)
            {
                dMantissa = dMantissa * (decimal)Math.Pow(10, (iDigits - 1));
                iExp -= iDigits - 1;
                iExpLen = iExp.ToString().Length;
                result = dMantissa.ToString("0", CultureInfo.InvariantCulture);
                if (result.Length + 1 + iExpLen + 1 < iLen) result += ".";
                result += "E";
                if (result.Length + iExpLen < iLen) result += "+";
                result += iExp.ToString();

                return result;
            }

            // Carry the remaining digits beyond the length to exponent
            // [-]n.nnnE[+]ee
            if (bAllowRounding && (iMinus + 1 + 1 + iExpLen <= iLen))
            {
                int iRoom = iLen - iMinus - 1 - iExpLen;

                if (iRoom > 1)
                {
                    if ((iExp - iRoom).ToString().Length < iExpLen) iRoom++;
                }

                dMantissa = dMantissa * (decimal)Math.Pow(10, (iRoom - 1));
                iExp -= iRoom - 1;
                iExpLen = iExp.ToString().Length;
                result = ((long)(Math.Round(dMantissa, 0))).ToString().Trim() + "E";
                if (result.Length + iExpLen < iLen) result += "+";
                result += iExp.ToString().Trim();

                return result;
            }

            // So it won't work, sorry
            result = "".PadRight(iLen, '*');

            return result;
        }

        /// <summary>
        /// Formats a decimal value into the appropriate string length/precision.
        /// </summary>
        /// <param name="dNumber">Decimal to be converted to a string</param>
        /// <param name="iLen">Desired length in characters including digits, decimal point and any minus sign.</param>
        /// <param name="iDec">Desired number of digits to the right of the decimal point.</param>
        /// <param name="bAllowRounding">Allow rounding to the desired length.</param>
        public static string FormatNum(decimal dNumber, int iLen, int iDec, bool bAllowRounding)
        {
            // If the length is zero return empty string
            if (iLen == 0) return "";

            // If the precision is equal to or greater than the length then
            // Reset the precision (have to leave room for a decimal point)
            // and set the integer part to zero.
            if (iDec >= iLen) iDec = iLen - 1;

            // Calculate the integer length
            int iIntLen = (iDec > 0) ? (iLen - iDec - 1) : iLen;

            string result;

            if (dNumber == 0)
            {
                // Check for no decimal point and only zeros
                if (iIntLen == 0) result = "." + "".PadRight(iDec, '0');
                // Standard zero with possible zero padding
                else
                {
                    result = "0".PadLeft(iIntLen);
                    if (iDec > 0) result += "." + "".PadRight(iDec, '0');
                }

                return result;
            }

            // Figure the exponent and length of exponent
            int iExp = (int)Math.Floor(Math.Log10((double)Math.Abs(dNumber)));
            int iExpLen = iExp.ToString().Length;

            decimal dMantissa = dNumber / (decimal)Math.Pow(10, iExp);

            // Counts the significant digits of the mantissa after formatting it to 28 decimal
            // places, with zeros and the point stripped. Worked example: mantissa 1.25 counts as
            // 3, and mantissa 5 counts as 1.
            int iDigits = Math.Abs(dMantissa).ToString("0." + "".PadRight(28, '0'), CultureInfo.InvariantCulture).Replace('0', ' ').Trim().Replace(".", "").Length;
            int iMinus = (dNumber < 0) ? 1 : 0;

            // Check to see if value will fit in length as integer or real notation
            // (No Rounding From Double To String)
            // [-]nnnn0.000
            if (0 <= iExp && iExp + 1 + iMinus <= iIntLen && iDigits - iExp - 1 <= iDec)
            {
                result = "0";
                if (iDec > 0) result += "." + "".PadRight(iDec, '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // [-]0.000
            if (iExp < 0 && iMinus + 1 <= iIntLen && iDigits - iExp - 1 <= iDec)
            {
                result = "0";
                if (iDec > 0) result += "." + "".PadRight(iDec, '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // [-].000
            if (iExp < 0 && iMinus <= iIntLen && iDigits - iExp - 1 <= iDec)
            {
                result = "";
                if (iDec > 0) result += "." + "".PadRight(iDec, '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // Check to see if value will fit in length as integer or real notation
            // (Rounding From Int To String)
            // [-]nnnn0.000
            if (0 <= iExp && iExp + 1 + iMinus > iIntLen && iExp + 1 + iMinus < iDigits && iMinus + iDigits + 1 <= iLen)
            {
                result = "0";
                if (iDec > 0) result += "." + "".PadRight(iLen - iExp - iMinus - 2, '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // [-]nnnn
            if (0 <= iExp && iExp + 1 + iMinus > iIntLen && iExp + 1 + iMinus >= iDigits && iMinus + iExp + 1 <= iLen)
            {
                result = "0";
                if (iDec > 0)
                {
                    if (iMinus + iExp + 1 < iLen) result += ".";
                    if (iMinus + iExp + 2 < iLen) result += "".PadRight(iLen - iExp - iMinus - 2, '0');
                }

                // A format string that ends in "." would not print the point, so it is removed
                // before formatting and appended afterward.
                if (result.EndsWith("."))
                    result = dNumber.ToString(result, CultureInfo.InvariantCulture) + ".";
                else
                    result = dNumber.ToString(result, CultureInfo.InvariantCulture);

                return result.PadLeft(iLen);
            }

            // [-]0.000
            if (iExp < 0 && iMinus + 1 > iIntLen && iMinus + iDigits + 2 <= iLen)
            {
                result = "0";
                if (iDec > 0) result += "." + "".PadRight(iLen - iMinus - 2, '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // [-].000
            if (iExp < 0 && iMinus > iIntLen && iMinus + iDigits + 1 <= iLen)
            {
                result = "";
                if (iDec > 0 || iDigits > iExp + 1) result += "." + "".PadRight(iLen - iMinus - 1, '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // Check to see if value will fit in length as integer (IEEE Only Issue)
            // [-]nnnn000
            if (0 <= iExp && iExp + 1 + iMinus < iDigits && iDigits - (iExp + 1) > iDec && iMinus + iDigits + 1 <= iLen)
            {
                result = "." + "".PadRight(iDigits - (iExp + 1), '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // [-]0.0000
            if (iExp < 0 && iDigits - (iExp + 1) > iDec && iMinus + 2 + iDigits - (iExp + 1) <= iLen)
            {
                result = "0";
                if (iDec > 0) result += "." + "".PadRight(iDigits - (iExp + 1), '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // [-].000
            if (iExp < 0 && iDigits - (iExp + 1) > iDec && iMinus + 1 + iDigits - (iExp + 1) <= iLen)
            {
                result = "";
                if (iDec > 0) result += "." + "".PadRight(iDigits - (iExp + 1), '0');

                result = dNumber.ToString(result, CultureInfo.InvariantCulture).PadLeft(iLen);

                return result;
            }

            // Value won't fit in length so use scientific notation
            // Columns Needed for scientific notation
            // [-]n.nnnE[+]ee = iMinus + 1 + 1 + 1 + 1 + iExpLen
            // [-]0.000E[+]ee = iMinus + 1 + 1 + 1 + 1 + iExpLen

            // Minus + Digit + Period + Exp + Sign + ExpLen
            // [-]n.nnnE[+]ee
            if (iExp >= 0 && iMinus + iDigits + 3 + iExpLen <= iLen)
            {
                result = "0";
                if (iDigits > 1) result += "." + "".PadRight(iLen - iMinus - 2 - 2 - iExpLen, '0');

                result = dMantissa.ToString(result, CultureInfo.InvariantCulture);
                result += "E+" + iExp.ToString();

                return result.PadLeft(iLen);
            }

            // Minus + Digit + Period + Exp + ExpLen
            // [-]n.nE[+]ee
            if (iExp >= 0 && iMinus + iDigits + 2 + iExpLen <= iLen)
            {
                result = "0";
                if (iDigits > 1) result += "." + "".PadRight(iLen - iMinus - 2 - 1 - iExpLen, '0');

                result = dMantissa.ToString(result, CultureInfo.InvariantCulture) + "E";
                if (iExp >= 0 && result.Length + iExpLen < iLen) result += "+";
                result += iExp.ToString();

                return result.PadRight(iLen);
            }

            // Minus + Digit + Period + Exp + Sign + ExpLen
            // [-]n.nnnnn[+]eee
            if (iExp >= 0 && iExpLen == 2 && (iExp - 9) < (iMinus + iDigits - 1) && iMinus + iDigits + 3 <= iLen)
            {
                result = "0." + "".PadRight(iLen - iMinus - 2 - (iExp - 9) - 2, '0');

                dMantissa = dMantissa * (decimal)Math.Pow(10, (iExp - 9));
                iExp = 9;
                iExpLen = 1;

                result = dMantissa.ToString(result, CultureInfo.InvariantCulture) + "E";
                if (iExp >= 0 && result.Length + iExpLen < iLen) result += "+";
                result += iExp.ToString();

                return result.PadRight(iLen);
            }

            if (iExp >= 0 && iExpLen == 3 && (iExp - 99) < (iMinus + iDigits - 1) && iMinus + iDigits + 3 <= iLen)
            {
                result = "0." + "".PadRight(iLen - iMinus - 2 - (iExp - 9) - 2, '0');

                dMantissa = dMantissa * (decimal)Math.Pow(10, (iExp - 9));
                iExp = 99;
                iExpLen = 2;

                result = dMantissa.ToString(result, CultureInfo.InvariantCulture) + "E";
                if (iExp >= 0 && result.Length + iExpLen < iLen) result += "+";
                result += iExp.ToString();

                return result.PadRight(iLen);
            }

            // Minus + Digit + Period + Exp + Exp)
            // [-]n.n[+]ee23
            if (iExp >= iDigits + 1)
            {
                if (iMinus + iDigits + 2 + (iExp - iDigits - 1).ToString().Length <= iLen)
                {
                    dMantissa = dMantissa * (decimal)Math.Pow(10, (iDigits - 1));
                    iExp -= iDigits - 1;
                    iExpLen = iExp.ToString().Length;

                    result = dMantissa.ToString("0", CultureInfo.InvariantCulture);
                    if (result.Length + 1 + iExpLen + 1 < iLen) result += ".";
                    result += "E";
                    if (iExp >= 0 && result.Length + iExpLen < iLen) result += "+";
                    result += iExp.ToString();

                    return result.PadRight(iLen);
                }
            }

            // Minus + 0 + Period + Exp + Sign + ExpLen
            // [-]0.0nnE[+]ee
            if (iExp < 0 && iMinus + iDigits + 2 + iExpLen <= iLen)
            {
                result = "0";
                if (iDigits > 1) result += "." + "".PadRight(iLen - iMinus - 2 - 1 - iExpLen, '0');

                result = dMantissa.ToString(result, CultureInfo.InvariantCulture);
                result += "E" + iExp.ToString();

                return result.PadRight(iLen);
            }

            // Only works with IEEE
            if (iExp < 0)
                // Minus + 0 + Period + Exp + Sign + ExpLen
                // [-]0.0nnE[+]ee
                if (iMinus + iDigits + 2 + (iExp + 1).ToString().Trim().Length <= iLen)
                {
                    dMantissa = dMantissa / 10;
                    iExp++;
                    iExpLen = iExp.ToString().Trim().Length;

                    result = "." + "".PadRight(iLen - iMinus - 1 - 1 - iExpLen, '0');
                    result = dMantissa.ToString(result, CultureInfo.InvariantCulture);
                    result += "E" + iExp.ToString();

                    return result.PadRight(iLen);
                }

            // All the layouts from here on lose precision. They run only when the caller allows
            // rounding; otherwise the field falls through to asterisks.
            if (bAllowRounding)
            {
                if (0 <= iExp && iMinus + iExp + 1 > iLen && iMinus + 1 + 1 + iExpLen <= iLen)
                {
                    // iRoom is the number of mantissa digits that fit after the sign, the E and
                    // the exponent. If lowering the exponent makes it one character shorter, that
                    // character is given to the mantissa.
                    int iRoom = iLen - iMinus - 1 - iExpLen;

                    if (iRoom > 1)
                    {
                        if ((iExp - iRoom).ToString().Length < iExpLen) iRoom++;
                    }

                    dMantissa = dMantissa * (decimal)Math.Pow(10, (iRoom - 1));
                    iExp -= iRoom - 1;
                    iExpLen = iExp.ToString().Length;

                    result = (Math.Round(dMantissa, 0)).ToString().Trim() + "E";
                    if (result.Length + iExpLen < iLen) result += "+";
                    result += iExp.ToString().Trim();

                    return result.PadRight(iLen);
                }

                // The integer part fits, so the value is rounded to the fractional places that
                // remain. Worked example: 123.456 with iLen 6 has iExp 2, so iRoom is 6 - 0 - 2 -
                // 2 = 2 and the result is "123.46".
                if (0 <= iExp && iMinus + iExp + 1 <= iLen)
                {
                    int iRoom = iLen - iMinus - iExp - 2;

                    result = "0";
                    if (iRoom > 0 || iDec > 0) result += "." + "".PadRight(iRoom, '0');

                    result = (Math.Round(dNumber, iRoom)).ToString(result, CultureInfo.InvariantCulture).Trim().PadLeft(iLen);

                    return result;
                }

                // A one-column field cannot hold a nonzero fraction, so a magnitude below 1 is
                // written as "0".
                if (iExp < 0 && iLen == 1) return "0";
                if (iExp < 0 && iLen == 2 && dNumber < 0) return "-0";

                // Very small magnitudes, with iExp below -4, are written as a mantissa starting
                // with "." and a negative exponent, rounded to the columns left.
                if (iExp < 0 && iExp < -4)
                {
                    if (iMinus + 1 + 1 + (iExp + 1).ToString().Trim().Length <= iLen)
                    {
                        dMantissa = dMantissa / 10;
                        iExp++;
                        iExpLen = iExp.ToString().Trim().Length;

                        int iRoom = iLen - iMinus - 2 - iExpLen;

                        result = "";
                        result += "." + "".PadRight(iRoom, '0');

                        result = (Math.Round(dMantissa, iRoom)).ToString(result, CultureInfo.InvariantCulture).Trim();
                        result += "E" + iExp.ToString().Trim();

                        return result.PadRight(iLen);
                    }
                }

                // Magnitudes from 0.0001 to below 1 are rounded to fixed point with no leading
                // zero, which uses every column after the sign for the fraction.
                if (iExp < 0 && iExp >= -4)
                {
                    int iRoom = iLen - iMinus - 1;

                    result = "";
                    result += "." + "".PadRight(iRoom, '0');

                    result = (Math.Round(dNumber, iRoom)).ToString(result, CultureInfo.InvariantCulture).Trim().PadLeft(iLen);

                    return result;
                }
            }

            // None of the decimal layouts fit, so the field is filled with asterisks. NumberValue
            // rejects this on read.
            result = "".PadRight(iLen, '*');
            return result;
        }
#endregion
    }
}
