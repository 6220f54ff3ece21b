using SolleVo.Data;
using System;
using System.Text;

namespace SolleVo.Data.Fixed
{
	/// <summary>
	/// A record is a single byte buffer. Each field is a slice of it, given by FieldOffset and
	/// FieldLength, and all reads and writes go through the record's Encoding.
	/// </summary>
	public class FixedRecord:IRecord
	{
		#region Private Instance Variables
		readonly byte[] mbyRecord;
		readonly FixedFieldsCollection oFields;
		#endregion

		public FixedFieldsCollection Fields => oFields;

		IFieldsCollection IRecord.Fields => Fields;

		public int RecordNo { get; }

		public FixedRecord(byte[] byRecord, FixedFieldsCollection Fields, Encoding? encoding = null) : this(byRecord, Fields, 0, encoding) { }

		public Encoding Encoding { get; internal set; } = HeaderBase<FixedFieldsCollection, FixedField, FixedRecord>.GetEncoding(HeaderBase<FixedFieldsCollection, FixedField, FixedRecord>.DefaultCodePage);

		public FixedRecord(byte[] byRecord, FixedFieldsCollection Fields, int recordNo, Encoding? encoding = null)
		{
			// The caller's array is kept as it is. Its length is not checked against the fields,
			// so every offset must lie inside it.
			mbyRecord = byRecord;
			oFields = Fields;
			RecordNo = recordNo;
			// Falls back to code page 1252 when no encoding is given, so every text read and write
			// has an encoding.
			Encoding = encoding ?? HeaderBase<FixedFieldsCollection, FixedField, FixedRecord>.GetEncoding(HeaderBase<FixedFieldsCollection, FixedField, FixedRecord>.DefaultCodePage);
		}

		public FixedRecord(FixedHeader header): this(header.Fields, header.RecordLength, header.Encoding) { }

		public FixedRecord(FixedFieldsCollection Fields, int RecordLength, Encoding? encoding = null) : this(Fields, RecordLength, 0, encoding) { }

		public FixedRecord(FixedFieldsCollection Fields, int RecordLength, int recordNo, Encoding? encoding = null)
		{
			// A new record starts blank. Every field is filled with spaces, and a NewLine field
			// gets LF when it is one byte wide or CR LF otherwise. As a result, a record that is
			// written without setting any values is still well-formed.
			mbyRecord = new byte[RecordLength];
			oFields = Fields;
			foreach (FixedField oField in oFields)
			{
				if (oField.FieldType == FieldType.NewLine)
				{
					// A NewLine field of length 1 gets a bare LF. Any other length gets CR at the
					// offset and LF at offset + 1, and any bytes beyond those two are left at
					// zero.
					if (oField.FieldLength == 1)
						mbyRecord[oField.FieldOffset] = Convert.ToByte(10);
					else
					{
						mbyRecord[oField.FieldOffset] = Convert.ToByte(13);
						mbyRecord[oField.FieldOffset + 1] = Convert.ToByte(10);
					}
				}
				else
					for (int i = oField.FieldOffset; i < oField.FieldOffset + oField.FieldLength; i++)
						mbyRecord[i] = Convert.ToByte(32);
			}
			RecordNo = recordNo;
			Encoding = encoding ?? HeaderBase<FixedFieldsCollection, FixedField, FixedRecord>.GetEncoding(HeaderBase<FixedFieldsCollection, FixedField, FixedRecord>.DefaultCodePage);
		}

		public byte[] RecordArray
		{
			// This is the live buffer, not a copy. Changes made through it change the record, and
			// it is what FixedWriter writes out.
			get { return mbyRecord; }
		}

		public string Value(string fieldname)
		{
			return Value(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a field of this record as a string.  This function 
		/// treats the field as a Character field no matter how the field is 
		/// stored.  The Field can be specified by position (index) or by name.
		/// </summary>
		/// <param name="index">Index of Field to return.</param>
		/// <returns>The value as a string.</returns>
		public string Value(int index)
		{
			// Character fields come back trimmed through StringValue. Every other type returns the
			// raw bytes of the full field width, including padding.
			if (oFields[index].FieldType == FieldType.Character)
				return StringValue(index);
			else
				return Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
					oFields[index].FieldLength);
		}

		public string StringValue(string fieldname)
		{
			return StringValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a character field as a 
		/// string.  It works for Character, Integer, Number, Float, Boolean and 
		/// Date fields.  
		/// Numeric fields are returned as they are stored, (fixed length with 
		/// leading spaces).  Use NumberValue, IntegerValue, or DoubleValue to 
		/// receive field values as numerics.  The field can be specified by 
		/// position (index) or by name.
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a string.</returns>
		public string StringValue(int index)
		{
			switch (oFields[index].FieldType)
			{
				case FieldType.Character:
				case FieldType.Currency:
				case FieldType.Date:
				case FieldType.DateTime:
				case FieldType.Float:
				case FieldType.Boolean:
				case FieldType.Number:
				case FieldType.Integer:
					// Only trailing spaces are removed. Right-aligned numeric fields therefore
					// keep their leading spaces.
					return Encoding.GetString(mbyRecord, oFields[index].FieldOffset, oFields[index].FieldLength).TrimEnd();
				default:
					throw new FixedException(string.Format("Invalid or unsupported field type: " +
						"{0} for field {1}", oFields[index].FieldType,
						oFields[index].FieldName));
			}
		}

		public string FixedStringValue(string fieldname)
		{
			return FixedStringValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a fixed length character field.  
		/// It is faster than StringValue since it does not trim the field.  It 
		/// should not be used for anything but Fixed Length Character fields.
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a string.</returns>
		public string FixedStringValue(int index)
		{
			// Returns the full width with no trimming, so trailing padding spaces are part of the
			// result.
			if (oFields[index].FieldType == FieldType.Character)
				return Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
					oFields[index].FieldLength);
			else
				throw new FixedTypeException(string.Format("Invalid or unsupported field type: " +
					"{0} for field {1}", oFields[index].FieldType,
					oFields[index].FieldName));
		}

		public double DoubleValue(string fieldname)
		{
			return DoubleValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a field of this record as a 
		/// double.  This function treats the field as a Number field no 
		/// matter how its actual value is stored (A string containing pure 
		/// numbers.)
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a double.</returns>
		public double DoubleValue(int index)
		{
			// The text is trimmed at the end only before conversion. How blank or malformed text
			// is handled is left to DataTypeConversion.
			if (Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
				oFields[index].FieldLength) == null)
				return 0;
			else
				return DataTypeConversion.ToDouble(
					Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
					oFields[index].FieldLength).TrimEnd());
		}

		public int IntegerValue(string fieldname)
		{
			return IntegerValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a field of this record as an 
		/// integer.  This field treats the field as an Integer field no matter 
		/// how its actual value is stored (A string containing pure numbers.)  
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as an Integer.</returns>
		public int IntegerValue(int index)
		{
			if (Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
				oFields[index].FieldLength) == null)
				return 0;
			else
				return DataTypeConversion.ToInt32(
					Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
									   oFields[index].FieldLength).TrimEnd());
		}

		public long LongIntegerValue(string fieldname)
		{
			return LongIntegerValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a field of this record as a 
		/// Long.  This function treats the field as an Integer field no matter 
		/// how its actual value is stored (A string containing pure numbers.) 
		/// This function can return a greater range of values than 
		/// IntegerValue since Long has eight bytes instead of four bytes.
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a Long integer.</returns>
		public long LongIntegerValue(int index)
		{
			if (Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
				oFields[index].FieldLength) == null)
				return 0;
			else
				return DataTypeConversion.ToInt64(
					Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
									   oFields[index].FieldLength).TrimEnd());
		}

		public DateTimeOffset DateTimeOffsetValue(string fieldname)
		{
			return DateTimeOffsetValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a field of this record as a 
		/// DateTimeOffset.  This function treats the field as an DateTime field no matter 
		/// how its actual value is stored (A string containing pure date with timezone.)
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a DateTimeOffset.</returns>
		public DateTimeOffset DateTimeOffsetValue(int index)
		{
			// The trimmed text goes straight to DataTypeConversion.ToDateTimeOffset, with no check
			// on the field type.
			return DataTypeConversion.ToDateTimeOffset(
				Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
					oFields[index].FieldLength).TrimEnd());
		}


		public double DoubleCurrencyValue(string fieldname)
		{
			return DoubleCurrencyValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a field of this record as a 
		/// double.  This function treats the field as a Currency field no matter 
		/// how its actual value is stored (A string containing pure numbers.)
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a double.</returns>
		public double DoubleCurrencyValue(int index)
		{
			if (Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
				oFields[index].FieldLength) == null)
				return 0;
			else
				return DataTypeConversion.ToDoubleCurrency(
					Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
					oFields[index].FieldLength).TrimEnd());
		}

		public decimal NumberValue(string fieldname)
		{
			return NumberValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a Number field of this record as a 
		/// decimal.  The field must be of Number type.  Values written in 
		/// exponential notation are supported.
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a decimal.</returns>
		public decimal NumberValue(int index)
		{
			if (oFields[index].FieldType == FieldType.Number)
			{
				string x = Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
							   oFields[index].FieldLength);
				// A blank Number field reads as zero rather than failing in Convert.ToDecimal.
				if (x.Trim().Length == 0)
					x = "0";
				// A field ending in '*' is treated as a stored overflow marker and raises an
				// exception instead of being parsed.
				if (x.Trim().EndsWith("*"))
				{
					throw new FixedException("Numeric field overflow for field " +
						oFields[index].FieldName + ".");
				}
				else if (x.ToUpper().Contains("E"))
				{
					// Exponential notation is split at the E and rebuilt as mantissa *
					// 10^exponent. For example, "1.5E3" gives 1.5 * 1000 = 1500. The power goes
					// through double before being converted to decimal.
					int idx = x.ToUpper().IndexOf("E");
					string Mantissa = x.Substring(0, idx).Trim();
					string Exponent = x.Substring(idx + 1).Trim();
					return (Convert.ToDecimal(Mantissa) * Convert.ToDecimal(Math.Pow(10, Convert.ToDouble(Exponent))));
				}
				else
					return Convert.ToDecimal(x);
			}
			else
				throw new FixedTypeException(string.Format("Invalid or unsupported field type: " +
					"{0} for field {1}", oFields[index].FieldType,
					oFields[index].FieldName));
		}

		public bool BooleanValue(string fieldname)
		{
			return BooleanValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a field of this record as a 
		/// Boolean.  This function treats the field as a Logical field no matter 
		/// how its actual value is stored.
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a Boolean.</returns>
		public bool BooleanValue(int index)
		{
			if (Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
				oFields[index].FieldLength) == null)
				return false;
			else
			{
				return DataTypeConversion.ToBoolean(
					Encoding.GetString(mbyRecord, oFields[index].FieldOffset,
									   oFields[index].FieldLength).TrimEnd());
			}
		}

		public byte[] BinaryValue(string fieldname)
		{
			return BinaryValue(FieldIndexOf(fieldname));
		}

		/// <summary>
		/// This function returns the value of a field of this record as a 
		/// binary array.
		/// </summary>
		/// <param name="index">Index of field to return.</param>
		/// <returns>The value as a binary array.</returns>
		public byte[] BinaryValue(int index)
		{
			// Returns a copy, so changes to the result do not touch the record buffer.
			byte[] byField = new byte[oFields[index].FieldLength];
			Array.Copy(mbyRecord, oFields[index].FieldOffset, byField, 0,
				oFields[index].FieldLength);
			return byField;
		}

		public void SetValue(string fieldname, object value)
		{
			SetValue(FieldIndexOf(fieldname), value);
		}

		/// <summary>
		/// This function sets the value of a field in this record.  The value 
		/// can be an object type so it doesn't have to be cast before use.  
		/// However this function will have to perform a conversion which takes 
		/// time if the native type is known.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value object to set.</param>
		public void SetValue(int fieldIndex, object value)
		{
			// Decimals are routed through the double overload so they receive numeric formatting
			// instead of ToString text.
			if ((value is decimal) || (value is decimal))
			{
				SetValue(fieldIndex, Convert.ToDouble(value));
				return;
			}
			// A null object is written as an empty, space-filled field.
			string v = "";
			if (value != null)
				v = Convert.ToString(value);
			SetBytes(oFields[fieldIndex], v);
		}

		public void SetValue(string fieldname, string value)
		{
			SetValue(FieldIndexOf(fieldname), value);
		}

		/// <summary>
		/// This function sets the value of a field in this record from a string.  
		/// Character fields take the string as it is; other field types convert 
		/// the string to their own type first.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value string to set.</param>
		public void SetValue(int fieldIndex, string value)
		{
			// Null is handled as an empty string, so every branch below can assume a non-null
			// value.
			if (value == null)
			{
				SetValue(fieldIndex, "");
				return;
			}
			switch (oFields[fieldIndex].FieldType)
			{
				// These types are stored as text exactly as given, left-aligned and padded.
				case FieldType.Character:
				case FieldType.General:
				case FieldType.MemoPointer:
				case FieldType.NewLine:
					SetBytes(oFields[fieldIndex], value);
					break;
				case FieldType.Number:
				case FieldType.Float:
					// Blank input leaves a numeric field all spaces instead of writing 0.
					if (string.IsNullOrWhiteSpace(value))
					{
						SetBytes(oFields[fieldIndex], "");
						break;
					}
					SetValue(fieldIndex, DataTypeConversion.ToDouble(value));
					break;
				case FieldType.Boolean:
					SetValue(fieldIndex, DataTypeConversion.ToBoolean(value));
					break;
				case FieldType.Date:
					SetValue(fieldIndex, DataTypeConversion.ToDate(value));
					break;
				case FieldType.DateTime:
					SetValue(fieldIndex, DataTypeConversion.ToDateTimeOffset(value));
					break;
				case FieldType.Integer:
					if (string.IsNullOrWhiteSpace(value))
					{
						SetBytes(oFields[fieldIndex], "");
						break;
					}
					SetValue(fieldIndex, DataTypeConversion.ToInt32(value));
					break;
				case FieldType.Currency:
					if (string.IsNullOrWhiteSpace(value))
					{
						SetBytes(oFields[fieldIndex], "");
						break;
					}
					SetValue(fieldIndex, DataTypeConversion.ToDoubleCurrency(value));
					break;
				default:
					throw new FixedTypeException(string.Format(
						"{0} is not a supported data type for {1} in field " + "{2}",
						value.GetType(), oFields[fieldIndex].FieldType,
						oFields[fieldIndex].FieldName));
			}
		}

		public void SetValue(string fieldname, double value, bool zeroFill = false)
		{
			SetValue(FieldIndexOf(fieldname), value, zeroFill);
		}

		/// <summary>
		/// This function sets the value of a field in this record.  This function sets 
		/// the actual string as if it were a Number Field.  The field need not 
		/// be of Number type but it must be in a form that can be converted into 
		/// a string containing only pure numbers (including the . seperator).
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value double to set.</param>
		public void SetValue(int fieldIndex, double value, bool zeroFill = false)
		{
			string sValue = "";
			// Character fields get the plain text form of the double, left-aligned, instead of the
			// right-aligned numeric layout.
			if (oFields[fieldIndex].FieldType == FieldType.Character)
			{
				SetValue(fieldIndex, DataTypeConversion.ToString(value));
				return;
			}
			// Builds a custom numeric format as wide as the field: precision zeros after the
			// point, a single 0 before it, and '#' placeholders in front. For example, precision 2
			// and length 8 give "####0.00", and 3.14159 is formatted as "3.14". Padding to the
			// field width is left to SetBytesNumeric.
			if (oFields[fieldIndex].FieldPrecision > 0)
			{
				string sFormat = "";
				for (int i = 0; i < oFields[fieldIndex].FieldPrecision; i++)
					sFormat += "0";
				sFormat = "." + sFormat;
				if (sFormat.Length < oFields[fieldIndex].FieldLength)
					sFormat = "0" + sFormat;
				while (sFormat.Length < oFields[fieldIndex].FieldLength)
					sFormat = "#" + sFormat;
				sValue = value.ToString(sFormat);
			}
			else
				sValue = Convert.ToInt64(value).ToString();
			SetBytesNumeric(oFields[fieldIndex], sValue, zeroFill);
		}

		public void SetValue(string fieldname, double value, int scale, int precision, bool zeroFill = false)
		{
			SetValue(FieldIndexOf(fieldname), value, scale, precision, zeroFill);
		}

		/// <summary>
		/// This function sets the value of a field in this record.  This function sets 
		/// the actual string as if it were a Number Field.  The field need not 
		/// be of Number type but it must be in a form that can be converted into 
		/// a string containing at most <b>length</b> characters and at most <b>precision</b>
		/// and then only pure numbers (including the . seperator).  This allows the caller to
		/// specify the Scale and Precision as if they were fields
		/// </summary>
		/// <param name="fieldIndex">Index of Field to set.</param>
		/// <param name="value">Double value to set.</param>
		/// <param name="scale">the scale to use, length of bytes allowed</param>
		/// <param name="precision">the precision to use, number of decimals</param>
		/// <param name="zeroFill">True if the number should be zero filled, may should set to True when the Scale and Precision are specified</param>
		public void SetValue(int fieldIndex, double value, int scale, int precision, bool zeroFill = false)
		{
			// The caller's scale and precision are used in place of the field's own definition.
			SetBytesNumeric(oFields[fieldIndex], DataTypeConversion.ToString(value, scale, precision), zeroFill);
		}

		/// <summary>
		/// This function calls SetValue(fieldIndex, value, false). 
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value double to set.</param>
		public void SetValue(int fieldIndex, double value)
		{
			SetValue(fieldIndex, value, false);
		}

		/// <summary>
		/// This function calls SetValue(fieldname, value, false).
		/// </summary>
		/// <param name="fieldname">Name of field to set.</param>
		/// <param name="value">Value double to set.</param>
		public void SetValue(string fieldname, double value)
		{
			SetValue(fieldname, value, false);
		}

		public void SetValue(string fieldname, bool value)
		{
			SetValue(FieldIndexOf(fieldname), value);
		}

		/// <summary>
		/// This function sets the value of a field in this record from a bool.  
		/// The field need not be a Logical type.  Fields of 5 bytes or more 
		/// receive TRUE/FALSE, shorter fields receive 'T'/'F'.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value bool to set.</param>
		public void SetValue(int fieldIndex, bool value)
		{
			string sValue;
			// Fields shorter than 5 bytes cannot hold "FALSE", so they receive the single letters
			// T or F.
			if (oFields[fieldIndex].FieldLength < 5)
				sValue = value ? "T" : "F";
			else
				sValue = value ? "TRUE" : "FALSE";
			SetBytes(oFields[fieldIndex], sValue);
		}

		public void SetValue(string fieldname, DateTime value)
		{
			SetValue(FieldIndexOf(fieldname), value);
		}

		/// <summary>
		/// This function sets the value of a field in this record from a DateTime.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value DateTime to set.</param>
		public void SetValue(int fieldIndex, DateTime value)
		{
			switch (oFields[fieldIndex].FieldType)
			{
				case FieldType.Date:
				case FieldType.Character:
					// Date and Character fields get yyyyMMdd. DateTime fields get ISO 8601.
					SetValue(fieldIndex, value, DateTimeStringFormat.yyyyMMdd);
					break;
				case FieldType.DateTime:
					SetValue(fieldIndex, value, DateTimeStringFormat.ISO8601);
					break;
				default:
					throw new FixedTypeException(string.Format(
						"{0} is not a supported data type for {1} in field " + "{2}",
						value.GetType(), oFields[fieldIndex].FieldType,
						oFields[fieldIndex].FieldName));
			}
		}

		public void SetValue(string fieldname, DateTime value, DateTimeStringFormat format)
		{
			SetValue(FieldIndexOf(fieldname), value, format);
		}

		/// <summary>
		/// This function sets the value of a field in this record from a DateTime.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value DateTime to set.</param>
		public void SetValue(int fieldIndex, DateTime value, DateTimeStringFormat format)
		{
			SetBytes(oFields[fieldIndex], DataTypeConversion.ToString(value, format));
		}

		public void SetValue(string fieldname, DateTimeOffset value)
		{
			SetValue(FieldIndexOf(fieldname), value);
		}

		/// <summary>
		/// This function sets the value of a field in this record from a DateTimeOffset.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value DateTimeOffset to set.</param>
		public void SetValue(int fieldIndex, DateTimeOffset value)
		{
			switch (oFields[fieldIndex].FieldType)
			{
				case FieldType.Date:
				case FieldType.Character:
					// DateTimeOffset values in Date or Character fields use the UTC timestamp
					// string format. DateTime fields use RFC 3339.
					SetValue(fieldIndex, value, DateTimeStringFormat.FoxProTimestampStringDateInUTC);
					break;
				case FieldType.DateTime:
					SetValue(fieldIndex, value, DateTimeStringFormat.RFC3339);
					break;
				default:
					throw new FixedTypeException(string.Format(
						"{0} is not a supported data type for {1} in field " + "{2}",
						value.GetType(), oFields[fieldIndex].FieldType,
						oFields[fieldIndex].FieldName));
			}
		}

		public void SetValue(string fieldname, DateTimeOffset value, DateTimeStringFormat format)
		{
			SetValue(FieldIndexOf(fieldname), value, format);
		}

		/// <summary>
		/// This function sets the value of a field in this record from a DateTimeOffset.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Value DateTimeOffset to set.</param>
		public void SetValue(int fieldIndex, DateTimeOffset value, DateTimeStringFormat format)
		{
			SetBytes(oFields[fieldIndex], DataTypeConversion.ToString(value, format));
		}

		public void SetValue(string fieldname, int value, bool zeroFill = false)
		{
			SetValue(FieldIndexOf(fieldname), value, zeroFill);
		}

		public void SetValue(int fieldIndex, int value, bool zeroFill = false)
		{
			// Integers use the same right-aligned layout as other numbers. If a value is wider
			// than the field, it loses digits from the end.
			SetBytesNumeric(oFields[fieldIndex], DataTypeConversion.ToString(value), zeroFill);
		}

		public void SetValue(int fieldIndex, int value)
		{
			SetValue(fieldIndex, value, false);
		}

		public void SetValue(string fieldname, int value)
		{
			SetValue(fieldname, value, false);
		}

		public void SetValue(string fieldname, long value, bool zeroFill = false)
		{
			SetValue(FieldIndexOf(fieldname), value, zeroFill);
		}

		/// <summary>
		/// This function sets a long integer value as if it was an integer field.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Long value (64 bits) to set.</param>
		public void SetValue(int fieldIndex, long value, bool zeroFill = false)
		{
			SetBytesNumeric(oFields[fieldIndex], DataTypeConversion.ToString(value), zeroFill);
		}

		public void SetValue(int fieldIndex, long value)
		{
			SetValue(fieldIndex, value, false);
		}

		public void SetValue(string fieldname, long value)
		{
			SetValue(fieldname, value, false);
		}

		public void SetBinaryValue(string fieldname, byte[] value)
		{
			SetBinaryValue(FieldIndexOf(fieldname), value);
		}

		/// <summary>
		/// This function sets the value of a field in this record in binary.  
		/// The field need not be of Character type, it just has to be large 
		/// enough to hold the binary file to be inserted.
		/// </summary>
		/// <param name="fieldIndex">Index of field to set.</param>
		/// <param name="value">Byte Array value to set.</param>
		public void SetBinaryValue(int fieldIndex, byte[] value)
		{
			// A value longer than the field is rejected rather than cut. A shorter value is padded
			// with zero bytes, not spaces.
			if (value.Length > oFields[fieldIndex].FieldLength)
				throw new FixedException("Binary value exceeds field length for field " +
					oFields[fieldIndex].FieldName + ".");
			else if (value.Length < oFields[fieldIndex].FieldLength)
			{
				// The new array starts as all zero bytes, and the value is copied into its front.
				byte[] bytefieldvalue = new byte[oFields[fieldIndex].FieldLength];
				value.CopyTo(bytefieldvalue, 0);
				value = bytefieldvalue;
			}
			value.CopyTo(mbyRecord, oFields[fieldIndex].FieldOffset);
		}

		private void SetBytes(FixedField oField, string sValue)
		{
			// Pads on the right with spaces to the field width, then cuts to that width, so the
			// field is always overwritten in full. For example, "ab" in a 5-wide field becomes
			// "ab" followed by three spaces, and "abcdefg" becomes "abcde".
			sValue = (sValue ?? "").PadRight(oField.FieldLength, ' ').Substring(0, oField.FieldLength);

			byte[] oValueBytes = Encoding.GetBytes(sValue);
			// With an encoding that uses more than one byte per character, the character count can
			// fit while the byte count does not. Characters are dropped from the end until the
			// encoded bytes fit inside the field.
			while (oValueBytes.Length > oField.FieldLength && oField.FieldLength >= 0)
			{
				sValue = sValue[..^1];
				oValueBytes = Encoding.GetBytes(sValue);
			}
			CopyBytes(oField, oValueBytes);
		}

		private void SetBytesNumeric(FixedField oField, string sValue, bool bZeroFill = false)
		{
			char filler = bZeroFill ? '0' : ' ';
			// Numbers are right-aligned. They are padded on the left with spaces, or with '0' when
			// zeroFill is set, and then cut to the field width. For example, "42" in a 5-wide
			// field becomes "   42", or "00042" with zeroFill.
			sValue = (sValue ?? "").PadLeft(oField.FieldLength, filler).Substring(0, oField.FieldLength);

			byte[] oValueBytes = Encoding.GetBytes(sValue);

			//This will happen when the bytes don't end up the same as the number of string chars
			// e.g. Russian characters
			while (oValueBytes.Length > oField.FieldLength && oField.FieldLength >= 0)
			{
				if (sValue[0] == filler)
					sValue = sValue[1..];
				else
					sValue = sValue[..^1];
				oValueBytes = Encoding.GetBytes(sValue);
			}

			CopyBytes(oField, oValueBytes);
		}

		private void CopyBytes(FixedField oField, byte[] oValueBytes)
		{
			if (oValueBytes == null)
				oValueBytes = new byte[0];

			if (oValueBytes.Length != oField.FieldLength)
			{
				// A byte array shorter than the field is padded at the end with spaces (byte 32),
				// so stale bytes from an earlier value never stay in the record. A null array is
				// first treated as empty, giving an all-space field.
				int iDiff = oField.FieldLength - oValueBytes.Length;
				Array.Resize(ref oValueBytes, oField.FieldLength);
				for (; iDiff > 0; iDiff--)
					oValueBytes[oValueBytes.Length - iDiff] = 32;
			}
			oValueBytes.CopyTo(mbyRecord, oField.FieldOffset);
		}
		private int FieldIndexOf(string fieldname)
		{
			// Name lookup goes through the fields collection. Every named overload relies on it to
			// turn the name into an index.
			return oFields.FieldIndexOf(fieldname);
		}
	}
}
