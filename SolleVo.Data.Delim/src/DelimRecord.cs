using System;
using System.Collections.Generic;

namespace SolleVo.Data.Delim {
	/// <summary>
	/// A row of field objects.  Usually as a response from the <see cref="DelimReader.NextRecord()"/>.
	/// </summary>
	public class DelimRecord {
		/// <summary>
		/// Holds one slot per header field. A null slot means the value was never set, and IsNull
		/// and the typed getters treat that as empty or zero.
		/// </summary>
		private string[] msRecord;
		private int miFieldsAdded;
		private DelimHeader Header;

		/// <summary>
		/// Set when the record was built with no fields. AddField past the end then grows the
		/// header with generated names instead of throwing.
		/// </summary>
		private bool bUnBoundedFields;

		/// <summary>
		/// Constructs a DelimRecord from a Header object. 
		/// The Header object contains the field delimiter, record delimiter, quote character and 
		/// quote text.
		/// </summary>
		/// <param name="oHeader"></param>
		public DelimRecord(DelimHeader oHeader) {
			Header = oHeader;
			// The array is sized once from the header. Fields added to the header later are not
			// reflected here unless the record is unbounded.
			msRecord = new string[Header.Fields.Count];
		}

		/// <summary>
		/// Constructs a DelimRecord object from delimiter string objects.
		/// </summary>
		/// <param name="sFieldDelimiter">Field delimiter.</param>
		/// <param name="sRecordDelimiter">Record delimiter.</param>
		/// <param name="sQuoteCharacter">The quote character.</param>
		/// <param name="oQuoteText">How to use quotes.</param>
		/// <param name="iFieldCount">Number of fields.</param>
		public DelimRecord(string sFieldDelimiter,string sRecordDelimiter,string sQuoteCharacter,DelimQuoteText oQuoteText,int iFieldCount) {
			// A count of zero or less means the width is not known in advance. The record then
			// starts empty and grows as fields are added.
			if(iFieldCount<1) {
				bUnBoundedFields = true;
				iFieldCount = 0;
			}
			// The record owns a private header, so the generated column names never leak into a
			// header the caller shares.
			Header = new DelimHeader();
			Header.FieldDelimiter = sFieldDelimiter;
			Header.RecordDelimiter = sRecordDelimiter;
			Header.QuoteCharacter = sQuoteCharacter;
			Header.QuoteText = oQuoteText;
			for(int i=0;i<iFieldCount;i++) {
				Header.AddField("CField" + i.ToString());
			}
			msRecord = new string[iFieldCount];
		}

		/// <summary>
		/// The number of fields in the record.
		/// </summary>
		public int FieldCount {
			get {return Header.Fields.Count;}
		}

		/// <summary>
		/// The number of fields that have been filled with data.
		/// </summary>
		public int FieldsAdded {
			get {
				return miFieldsAdded;
			}
		}
		/// <summary>
		/// Format a DelimField string according to the format set in the header structure.
		/// </summary>
		/// <param name="sField">String to be formatted.</param>
		/// <returns>A string representing the contents of a delimit file field.</returns>
		public string FormatField(string sField) {
			string ret = sField;
			switch(Header.QuoteText) {
				case DelimQuoteText.Quote: // Always use quotes.
					// With Quote, every field is wrapped in quotes. Embedded quotes are doubled
					// first, so a"b becomes "a""b".
					if(ret.Contains(Header.QuoteCharacter)) {
						ret = ret.Replace(Header.QuoteCharacter,Header.QuoteCharacter+Header.QuoteCharacter);
					}
					ret = Header.QuoteCharacter + ret + Header.QuoteCharacter;
					break;
				case DelimQuoteText.QuoteIfNeeded:
					// Quoting happens only when the text holds a delimiter, a quote or the record
					// delimiter. Example: a,b becomes "a,b", while ab is left unchanged.
					if(ret.Contains(Header.FieldDelimiter) || ret.Contains(Header.QuoteCharacter) || ret.Contains(Header.RecordDelimiter)) {
						ret = ret.Replace(Header.QuoteCharacter,Header.QuoteCharacter+Header.QuoteCharacter);
						ret = Header.QuoteCharacter + ret + Header.QuoteCharacter;
					}
					break;
			}
			return ret;
		}

		/// <summary>
		/// Removes any quotes and redials double quotes into single quotes.
		/// </summary>
		/// <param name="sField">Text associated with a Field.</param>
		/// <returns>String that has been cleaned up and had quoting stripped out.</returns>
		public string UnformatField(string sField) {
			switch(Header.QuoteText) {
				case DelimQuoteText.Quote:
				case DelimQuoteText.QuoteIfNeeded:
					// Length of at least 2 keeps a lone quote character from being treated as both
					// the opening and the closing quote.
					if(sField.StartsWith(Header.QuoteCharacter) && sField.EndsWith(Header.QuoteCharacter) && sField.Length>=2) {
						sField = sField.Substring(1,sField.Length - 2);
					}
					// Doubled quotes collapse to one. In Quote mode "a""b" comes back as a"b.
					if(sField.Contains(Header.QuoteCharacter)) {
						sField = sField.Replace(Header.QuoteCharacter+Header.QuoteCharacter,Header.QuoteCharacter);
					}
					break;
			}
			return sField;
		}
		/// <summary>
		/// String of the entire formatted row of field data.
		/// </summary>
		public string Record {
			get {
				string ret = "";
				for(int i=0;i<Header.Fields.Count;i++) {
					// Unset fields are written as empty, but their delimiter is still emitted, so
					// the column count stays equal to the header width.
					if(msRecord[i]!=null) {
						ret += FormatField(msRecord[i]);
					}
					if(i<Header.Fields.Count-1) {
						ret += Header.FieldDelimiter;
					}
				}
				// Runs after quoting, so a record delimiter inside a quoted value is replaced too.
				// This keeps one record on one output line.
				if(Header.RecordDelimiterReplaceCheck && ret.Contains(Header.RecordDelimiter)) {
					ret = ret.Replace(Header.RecordDelimiter,Header.RecordDelimiterReplaceCharacter);
				}
				return ret;
			}
		}
		/// <summary>
		/// Indicates if the data in the Field is Null.
		/// </summary>
		/// <param name="fieldname">Unique field name to be referenced.</param>
		/// <returns><code>true</code> if field is null and <code>false</code> if field is not null.</returns>
		public bool IsNull(string fieldname) {
			for(int i=0;i<Header.Fields.Count;i++) {
				if(Header.Fields[i].FieldName.ToUpper() == fieldname.ToUpper()) {
					return IsNull(i);
				}
			}
			throw (new DelimFieldNotFoundException("Field not found"));
		}
		/// <summary>
		/// Indicates if the data in the Field is Null.
		/// </summary>
		/// <param name="index">Index number of the field in the row.</param>
		/// <returns><code>true</code> if field is null and <code>false</code> if field is not null.</returns>
		public bool IsNull(int index) {
			return (msRecord[index] == null);
		}

		private int IndexByName(string fieldname) {
			for(int i=0;i<Header.Fields.Count;i++) {
				// Same case-insensitive match as DelimHeader.FieldIndex, but done without ToUpper.
				if(Header.Fields[i].FieldName.Equals(fieldname,StringComparison.OrdinalIgnoreCase)) {
					return i;
				}
			}
			throw (new DelimFieldNotFoundException("Field not found"));
		}

		/// <summary>
		/// Returns the raw contents of the requested field.
		/// </summary>
		/// <param name="fieldname">Unique field name to be referenced.</param>
		/// <returns>A string that is the raw contents of the requested field.</returns>
		public string Value(string fieldname) {
			return Value(IndexByName(fieldname));
		}

		/// <summary>
		/// Returns the raw contents of the requested field.
		/// </summary>
		/// <param name="index">Index number of the field in the row.</param>
		/// <returns>A string that is the raw contents of the requested field.</returns>
		public string Value(int index) {
			if(msRecord[index]==null) {
				return null;
			} else {
				return (msRecord[index]);
			}
		}

		/// <summary>
		/// Returns a clean string containing the contents of this field.
		/// </summary>
		/// <param name="index">Index number of the field in the row.</param>
		/// <returns>The contents of this field as a new string.</returns>
		public string StringValue(int index) {
			if(msRecord[index]==null) {
				return ("");
			} else {
				// An empty trim set removes trailing white space.
				return (msRecord[index].TrimEnd(new char[]{}));
			}
		}

		/// <summary>
		/// Returns a clean string containing the contents of this field.
		/// </summary>
		/// <param name="fieldname">Field name.</param>
		/// <returns>The contents of this field as a new string.</returns>
		public string StringValue(string fieldname) {
			return StringValue(IndexByName(fieldname));
		}
		/// <summary>
		/// Returns the field contents as double.
		/// </summary>
		/// <param name="index">Index number of the field in the row.</param>
		/// <returns>The contents of the field translated into a double.</returns>
		public double DoubleValue(int index) {
			// An unset field reads as 0, not as an error. Text that is set but blank is still
			// passed to the converter.
			if(msRecord[index]==null) {
				return 0.0;
			} else {
				return (DataTypeConversion.ToDouble(msRecord[index].TrimEnd(new char[]{})));
			}
		}

		/// <summary>
		/// Returns the field contents as double.
		/// </summary>
		/// <param name="fieldname">Field name.</param>
		/// <returns>The contents of the field translated into a double.</returns>
		public double DoubleValue(string fieldname) {
			return (DoubleValue(IndexByName(fieldname)));
		}

		/// <summary>
		/// Returns the field contents as integer.
		/// </summary>
		/// <param name="index">Index number of the field in the row.</param>
		/// <returns>The contents of the field translated into an Int32.</returns>
		public int IntegerValue(int index) {
			if(msRecord[index]==null) {
				return 0;
			} else {
				return (DataTypeConversion.ToInt32(msRecord[index].TrimEnd(new char[]{})));
			}
		}

		/// <summary>
		/// Returns the field contents as integer.
		/// </summary>
		/// <param name="fieldname">Field name.</param>
		/// <returns>The contents of the field translated into an Int32.</returns>
		public int IntegerValue(string fieldname) {
			return (IntegerValue(IndexByName(fieldname)));
		}

		/// <summary>
		/// Returns the field contents as long.
		/// </summary>
		/// <param name="index">Index number of the field in the row.</param>
		/// <returns>The contents of the field translated into an Int64.</returns>
		public long LongIntegerValue(int index) {
			if(msRecord[index]==null) {
				return 0L;
			} else {
				return (DataTypeConversion.ToInt64(msRecord[index].TrimEnd(new char[]{})));
			}
		}

		/// <summary>
		/// Returns the field contents as long.
		/// </summary>
		/// <param name="fieldname">Field name.</param>
		/// <returns>The contents of the field translated into an Int64.</returns>
		public long LongIntegerValue(string fieldname) {
			return (LongIntegerValue(IndexByName(fieldname)));
		}
		/// <summary>
		/// Returns the field contents as boolean.
		/// </summary>
		/// <param name="index">Index number of the field in the row.</param>
		/// <returns>The contents of the field translated into a boolean.</returns>
		public bool BooleanValue(int index) {
			if(msRecord[index] == null) {
				return false;
			} else {
				return DataTypeConversion.ToBoolean(msRecord[index].TrimEnd(new char[]{}));				
			}
		}

		/// <summary>
		/// Returns the field contents as boolean.
		/// </summary>
		/// <param name="fieldname">Field name.</param>
		/// <returns>The contents of the field translated into a boolean.</returns>
		public bool BooleanValue(string fieldname) {
			return BooleanValue(IndexByName(fieldname));
		}
		/// <summary>
		/// Returns the field contents as DateTimeOffset.
		/// </summary>
		/// <param name="index">Index number of the field in the row.</param>
		/// <returns>Returns the field contents as DateTimeOffset.</returns>
		public DateTimeOffset DateTimeOffsetValue(int index) {
			// Like the other typed getters, an unset field reads as the default value.
			if(msRecord[index] == null) {
				return default(DateTimeOffset);
			}
			return(DataTypeConversion.ToDateTimeOffset(msRecord[index].TrimEnd(new char[]{})));
		}
		/// <summary>
		/// Returns the field contents as DateTimeOffset.
		/// </summary>
		/// <param name="fieldname">Field name.</param>
		/// <returns>Returns the field contents as DateTimeOffset.</returns>
		public DateTimeOffset DateTimeOffsetValue(string fieldname) {
			return(DateTimeOffsetValue(IndexByName(fieldname)));
		}
		/// <summary>
		/// Double value with assumed scale of 100.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public double DoubleCurrencyValue(int index) {
			if(msRecord[index] == null) {
				return 0.0;
			} else {
				return(DataTypeConversion.ToDoubleCurrency(msRecord[index].TrimEnd(new char[]{})));
			}
		}
		public double DoubleCurrencyValue(string fieldname) {
			return(DoubleCurrencyValue(IndexByName(fieldname)));
		}
		/// <summary>
		/// Adds a field with a string value.
		/// </summary>
		/// <param name="value">A .NET value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(string value) {
			if(miFieldsAdded < Header.Fields.Count) {
				// A null value is stored as empty text. This way the reader never leaves a parsed
				// field looking unset to IsNull.
				if(value == null) value = "";
				msRecord[miFieldsAdded] = value;
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				// Growth happens one field at a time. Example: the 4th extra string on an empty
				// record becomes CField3, the array is copied to the new width, and the recursive
				// call then fills that slot.
				Header.AddField("CField" + miFieldsAdded.ToString());
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value);
			}

		}

		/// <summary>
		/// Adds a field with a value that is of double type.
		/// </summary>
		/// <param name="value">A .NET value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(double value) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				// Auto-named columns carry a prefix by kind. Numeric ones get N, booleans get B,
				// and dates and integers both get I.
				Header.AddField(new DelimField("NField" + miFieldsAdded.ToString(),FieldType.Double));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value);
			}

		}

		/// <summary>
		/// Adds a field with a value that is of double type.
		/// </summary>
		/// <param name="value">A .NET value.</param>
		/// <param name="scale">Maximum number of digits allowed to the right of the decimal point.</param>
		/// <param name="precision">Maximum total number of digits.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(double value,int scale,int precision) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value,scale,precision);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				Header.AddField(new DelimField("NField" + miFieldsAdded.ToString(),FieldType.Double));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value,scale,precision);
			}

		}

		/// <summary>
		/// Adds a field with a value that is of boolean type.
		/// </summary>
		/// <param name="value">A .NET value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(bool value) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				Header.AddField(new DelimField("BField" + miFieldsAdded.ToString(),FieldType.Bool));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value);
			}

		}

		/// <summary>
		/// Adds a field with a value that is of DateTime type.
		/// </summary>
		/// <param name="value">A .NET value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(DateTime value) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				Header.AddField(new DelimField("IField" + miFieldsAdded.ToString(),FieldType.Date));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value);
			}

		}
		/// <summary>
		/// Adds a field with a value that is of DateTime type with a Date Time String format.
		/// </summary>
		/// <param name="value">A .NET DateTime value.</param>
		/// <param name="format">A DateTimeStringFormat enum value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(DateTime value,DateTimeStringFormat format) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value,format);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				Header.AddField(new DelimField("IField" + miFieldsAdded.ToString(),FieldType.Date));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value,format);
			}

		}
		/// <summary>
		/// Adds a field with a value that is of DateTimeOffset type.
		/// </summary>
		/// <param name="value">A .NET DateTimeOffset value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(DateTimeOffset value) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				Header.AddField(new DelimField("IField" + miFieldsAdded.ToString(),FieldType.Date));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value);
			}

		}
		/// <summary>
		/// Adds a field with a value that is of DateTimeOffset type with a Date Time String format.
		/// </summary>
		/// <param name="value">A .NET DateTimeOffset value.</param>
		/// <param name="format">A DateTimeStringFormat enum value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(DateTimeOffset value,DateTimeStringFormat format) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value,format);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				Header.AddField(new DelimField("IField" + miFieldsAdded.ToString(),FieldType.Date));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value,format);
			}

		}

		/// <summary>
		/// Adds a field with a value that is of int type.
		/// </summary>
		/// <param name="value">A .NET value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(int value) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				Header.AddField(new DelimField("IField" + miFieldsAdded.ToString(),FieldType.Int));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value);
			}

		}

		/// <summary>
		/// Adds a field with a value that is of long type.
		/// </summary>
		/// <param name="value">A .NET value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void AddField(long value) {
			if(miFieldsAdded < Header.Fields.Count) {
				msRecord[miFieldsAdded] = DataTypeConversion.ToString(value);
				miFieldsAdded++;
			} else {
				if(!bUnBoundedFields) {
					throw (new DelimMaxFieldsException("Record already contains maximum number of fields."));
				}
				Header.AddField(new DelimField("IField" + miFieldsAdded.ToString(),FieldType.Int));
				string[] newRecord = new string[Header.Fields.Count];
				msRecord.CopyTo(newRecord,0);
				msRecord = newRecord;
				this.AddField(value);
			}

		}

		/// <summary>
		/// Sets a value in the field that may be used to write to disk.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value"></param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,object value) {
			// Null is stored as empty text, not as null. Once set this way, IsNull reports false
			// for the field.
			string vPrepValue = "";
			if(value != null) vPrepValue = Convert.ToString(value);
			// The index is not range checked. A value past the header width throws
			// IndexOutOfRangeException rather than the documented DelimMaxFieldsException.
			msRecord[fieldIndex] = vPrepValue;
		}

		/// <summary>
		/// Sets a value in the field that may be used to write to disk.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value"></param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,object value) {
			this.SetValue(IndexByName(fieldname),value);
		}

		/// <summary>
		/// Sets a value in the field that may be used to write to disk, assuming the field is of type String.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value"></param>
		public void SetValue(int fieldIndex,string value) {
			string vPrepValue = "";
			if(value != null) vPrepValue = value;
			msRecord[fieldIndex] = vPrepValue;
		}

		/// <summary>
		/// Sets a value in the field that may be used to write to disk, assuming the field is of type String.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value"></param>
		public void SetValue(string fieldname,string value) {
			this.SetValue(IndexByName(fieldname),value);
		}

		/// <summary>
		/// Sets a value in the field that may be used to write to disk, assuming the field is of type Double.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value"></param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,double value) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value);
		}

		/// <summary>
		/// Sets a value in the field that may be used to write to disk, assuming the field is of type Double.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value"></param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,double value) {
			this.SetValue(IndexByName(fieldname),value);
		}

		/// <summary>
		/// Sets a value in the field that may be used to write to disk, assuming the field is of type Double.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value"></param>
		/// <param name="scale">Maximum number of digits allowed to the right of the decimal point.</param>
		/// <param name="precision">Maximum total number of digits.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,double value,int scale,int precision) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value,scale,precision);
		}

		/// <summary>
		/// Sets a value in the field that may be used to write to disk, assuming the field is of type Double.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value"></param>
		/// <param name="scale">Maximum number of digits allowed to the right of the decimal point.</param>
		/// <param name="precision">Maximum total number of digits.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,double value,int scale,int precision) {
			this.SetValue(IndexByName(fieldname),value,scale,precision);
		}
		/// <summary>
		/// Sets a boolean value into the field assigned to fieldIndex.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value"></param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,bool value) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value);
		}

		/// <summary>
		/// Sets a boolean value into the field.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value">A boolean value.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,bool value) {
			this.SetValue(IndexByName(fieldname),value);
		}

		/// <summary>
		/// Sets a DateTime value into the field assigned to fieldIndex.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value">The DateTime value to be set.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,DateTime value) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value);
		}

		/// <summary>
		/// Sets a DateTime value into the field assigned to fieldname.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value">The DateTime value to be set.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,DateTime value) {
			this.SetValue(IndexByName(fieldname),value);
		}
		/// <summary>
		/// Sets a DateTime value into the field assigned to fieldIndex with a Date Time string format setting.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value">The .NET DateTime value to be set.</param>
		/// <param name="format">DateTimeStringFormat enum indicating the output format</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,DateTime value,DateTimeStringFormat format) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value,format);
		}

		/// <summary>
		/// Sets a DateTime value into the field assigned to fieldname.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value">The .NET DateTime value to be set.</param>
		/// <param name="format">DateTimeStringFormat enum indicating the output format</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,DateTime value,DateTimeStringFormat format) {
			this.SetValue(IndexByName(fieldname),value,format);
		}
		/// <summary>
		/// Sets a DateTimeOffset value into the field assigned to fieldIndex.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value">The DateTime value to be set.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,DateTimeOffset value) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value);
		}

		/// <summary>
		/// Sets a DateTimeOffset value into the field assigned to fieldname.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value">The DateTimeOffset value to be set.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,DateTimeOffset value) {
			this.SetValue(IndexByName(fieldname),value);
		}
		/// <summary>
		/// Sets a DateTimeOffset value into the field assigned to fieldIndex with a Date Time string format setting.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value">The .NET DateTimeOffset value to be set.</param>
		/// <param name="format">DateTimeStringFormat enum indicating the output format</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,DateTimeOffset value,DateTimeStringFormat format) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value,format);
		}

		/// <summary>
		/// Sets a DateTimeOffset value into the field assigned to fieldname.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value">The .NET DateTimeOffset value to be set.</param>
		/// <param name="format">DateTimeStringFormat enum indicating the output format</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,DateTimeOffset value,DateTimeStringFormat format) {
			this.SetValue(IndexByName(fieldname),value,format);
		}

		/// <summary>
		/// Sets an int value into the field assigned to fieldIndex.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value">The int value to be set.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,int value) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value);
		}

		/// <summary>
		/// Sets an integer value into the field assigned to fieldname.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value">The integer value to be set.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,int value) {
			this.SetValue(IndexByName(fieldname),value);
		}
		/// <summary>
		/// Sets a long value into the field assigned to fieldIndex.
		/// </summary>
		/// <param name="fieldIndex">0 based index position of the field</param>
		/// <param name="value">The long value to be set.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(int fieldIndex,long value) {
			msRecord[fieldIndex] = DataTypeConversion.ToString(value);
		}

		/// <summary>
		/// Sets a long value into the field assigned to fieldname.
		/// </summary>
		/// <param name="fieldname">A field object that must already have been added to the header structure.</param>
		/// <param name="value">The long value to be set.</param>
		/// <exception cref="DelimMaxFieldsException">Occurs when the total number of known fields is exceeded.</exception>
		public void SetValue(string fieldname,long value) {
			this.SetValue(IndexByName(fieldname),value);
		}

	}
}
