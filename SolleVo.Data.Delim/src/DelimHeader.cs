using System;

namespace SolleVo.Data.Delim {
	/// <summary>
	/// Defines a header structure that 
	/// defines a structural skeleton around the data contents of a delimited file.
	/// </summary>
	public class DelimHeader {
		/// <summary>
		/// Field order here fixes the column order used by DelimRecord. Replacing it through Fields
		/// does not resize records that were already built.
		/// </summary>
		private DelimFieldsCollection moFields = new DelimFieldsCollection();
		private string msErrMsg = "";
		private int miErrNo;
		/// <summary>
		/// The field delimiter for the delimited file.
		/// <para>Allowed field delimiters:</para><para> Tab = <code>'\t'</code></para><para> Comma = <code>','</code></para><para> Pipe = <code>'|'</code></para>
		/// </summary>
		public string FieldDelimiter = "\t";
		/// <summary>
		/// The record delimiter for the delimited file.
		/// <para>Allowed record delimiters:</para><para> CrLf = "\r\n"</para><para> Cr = "\r"</para><para> Lf = "\n"</para>
		/// </summary>
		public string RecordDelimiter = "\r\n";
		/// <summary>
		/// Indicates that you want to invoke quoting of the individual field strings in case the text strings contain a field delimiter.
		/// </summary>
		public DelimQuoteText QuoteText = DelimQuoteText.QuoteIfNeeded;
		/// <summary>
		/// Sets the character that contains the quote marks.
		/// </summary>
		public string QuoteCharacter = "\"";

		/// <summary>
		/// If this property is <code>true</code>, the header replaces all occurrences of the record delimiter with the value of the RecordDelimiterReplaceCharacter property before
		/// writing a row into a delimited file.
		/// </summary>
		public bool RecordDelimiterReplaceCheck = true;
		/// <summary>
		/// Character that replaces the record delimiter when RecordDelimiterCheck property is <code>true</code>. 
		/// <para>Default is the space character.</para>
		/// </summary>
		public string RecordDelimiterReplaceCharacter =" ";

		/// <summary>
		/// Indicates if the Header line should be output.  This is an advanced setting for advanced users.
		/// </summary>
		public bool OutputHeaderLine =true;

		/// <summary>
		/// The number of records in the delimited file.
		/// </summary>
		public int RecordCount;

		/// <summary>
		/// Defines wether the structure of the header is locked.
		/// <para><code>true</code> - the structure is locked and any attempt to add fields will produce an error.</para>
		/// <para><code>false</code> - the structure is unlocked and fields can be added to the header.</para>
		/// </summary>
		public bool StructureLocked;

		/// <summary>
		/// Collection of header field objects contained in the structure.
		/// </summary>
		public DelimFieldsCollection Fields {
			get {
				return moFields;
			}
			set {
				moFields = value;
			}
		}

		/// <summary>
		/// Error number
		/// </summary>
		public int ErrNo {
			get {
				return miErrNo;
			}
		}

		/// <summary>
		/// Error Message that describes the error.
		/// </summary>
		public string ErrMsg {
			get {
				return msErrMsg;
			}
		}

		/// <summary>
		/// Length in bytes of the field delimiter.
		/// </summary>
		public int FieldDelimiterLength {
			get {
				return FieldDelimiter.Length;
			}
		}

		/// <summary>
		/// Length in bytes of the record delimiter.
		/// </summary>
		public int RecordDelimiterLength {
			get {
				return RecordDelimiter.Length;
			}
		}

		/// <summary>
		/// Never read in this class.
		/// </summary>
		bool mbVerbose = true;

		/// <summary>
		/// Constructs a header object with the defaul parameters and structure unlocked.
		/// </summary>
		public DelimHeader() {
			StructureLocked = false;
		}

		/// <summary>
		/// Constructs a header object by adding the fields using the array of strings as field names.
		/// </summary>
		/// <param name="sFields"></param>
		public DelimHeader(string[] sFields) {
			// This goes through AddField(string), so each name is trimmed. StructureLocked is
			// still false at this point, so the adds cannot throw.
			foreach(string field in sFields) {
				AddField(field);
			}
		}

		/// <summary>
		/// Constructs a header object with the user defined field delimiter, record delimiter, quote character and quore text.
		/// <para>The structure is unlocked.</para>
		/// </summary>
		/// <param name="sFieldDelimiter">Field delimiter</param>
		/// <param name="sRecordDelimiter">Record delimiter</param>
		/// <param name="sQuoteCharacter">The quote character</param>
		/// <param name="oQuoteText">How to handle to use quotes.</param>
		public DelimHeader(string sFieldDelimiter,string sRecordDelimiter,string sQuoteCharacter,DelimQuoteText oQuoteText) {
			FieldDelimiter = sFieldDelimiter;
			RecordDelimiter = sRecordDelimiter;
			// The reader matches at most two record-delimiter bytes, so longer delimiters are
			// rejected here. An empty delimiter passes this check and fails later when the reader
			// indexes its first byte.
			if(RecordDelimiterLength > 2) throw new DelimException("Only 1 and 2 byte record delimiters supported");
			if(!string.IsNullOrEmpty(sQuoteCharacter)) QuoteCharacter = sQuoteCharacter;
			QuoteText = oQuoteText;
		}

		/// <summary>
		/// Adds a field to the defaul header structure.  The field will default to being of <code>String</code> type.
		/// </summary>
		/// <param name="name">Unique name used to identify the field.</param>
		public void AddField(string name) {
			// Trimmed so that a name read from a header line such as " Id" is found as "Id". A
			// null name throws here.
			name = name.Trim();
			AddField(new DelimField(name));
		}

		/// <summary>
		/// Adds a field to the header structure.
		/// </summary>
		/// <param name="item">The field type to added to the header.</param>
		public void AddField(DelimField item) {
			// Locking only blocks adds made through this method. Fields can still be replaced as a
			// whole, or changed through the collection directly.
			if(StructureLocked) {
				throw new DelimException("Header structure is locked, cannot add a new field.");
			} else {
				moFields.Add(item);
			}

		}

		/// <summary>
		/// Returns the index value of a specific field name.
		/// </summary>
		/// <param name="fieldname">Unique field name   </param>
		/// <returns>field index</returns>
		/// <exception cref="DelimFieldNotFoundException">If the field is not found an exception is thrown.</exception>
		public int FieldIndex(string fieldname) {

			// Matching ignores case through ToUpper, so "id" finds "ID". If two fields differ only
			// in case, the first one wins.
			for(int i=0;i<moFields.Count;i++) {
				if(moFields[i].FieldName.ToUpper() == fieldname.ToUpper()) {
					return i;
				}
			}
			// Unlike FieldExists, a miss throws here instead of returning a sentinel index.
			throw new DelimFieldNotFoundException("Field not found: [" + fieldname + "]");
		}

		/// <summary>
		/// Checks to see if a field name exists in the header structure.
		/// </summary>
		/// <param name="fieldname">Unique field name</param>
		/// <returns><code>true</code> if field exists and <code>false</code> if not.</returns>
		public bool FieldExists(string fieldname) {
			for(int i=0;i<moFields.Count;i++) {
				if(moFields[i].FieldName.ToUpper() == fieldname.ToUpper()) {
					return true;
				}
			}
			return false;
		}
	}
}
