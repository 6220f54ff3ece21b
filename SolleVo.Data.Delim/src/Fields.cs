using System.Collections.ObjectModel;

namespace SolleVo.Data.Delim {
	/// <summary>
	/// Plain ordered list of fields. Header lookups walk it by position, so the index of a field
	/// here is its column index in every record built from the header.
	/// </summary>
	public class DelimFieldsCollection: Collection<DelimField> {
		public DelimFieldsCollection() : base() {
		}
	}
	/// <summary>
	/// Defines the header information for delimited file.
	/// </summary>
	public class DelimField {
		/// <summary>
		/// Name identifing the specific field.
		/// </summary>
		public string FieldName {
			get {
				return msFieldName;
			}
		}
		/// <summary>
		/// Length of the byte width of the field.
		/// </summary>
		public int FieldLength {
			get {
				return miFieldLength;
			}
		}
		/// <summary>
		/// The type of data that this field will contain.
		/// </summary>
		public FieldType FieldType {
			get {
				return moFieldType;
			}
		}
		/// <summary>
		/// The name defaults to empty and every constructor overwrites it. A null name passed in is
		/// stored as is, and header lookups that call ToUpper on it will then throw.
		/// </summary>
		private readonly string msFieldName = "";
		/// <summary>
		/// Zero unless a length-taking constructor sets it. Nothing shown reads this value when
		/// parsing or formatting.
		/// </summary>
		private readonly int miFieldLength;
		/// <summary>
		/// String unless a type-taking constructor sets it. Record.AddField picks Double, Bool,
		/// Date or Int when it grows the header itself.
		/// </summary>
		private FieldType moFieldType = FieldType.String;

		/// <summary>
		/// Constructs a header infomation object using a specific field name.
		/// </summary>
		/// <param name="sFieldName">Name identifing the specific field.</param>
		public DelimField(string sFieldName) {
			msFieldName = sFieldName;
		}

		/// <summary>
		/// Constructs a header information object using a specific field name and length.
		/// </summary>
		/// <param name="sFieldName">Name identifing the specific field.</param>
		/// <param name="iFieldLength">Length of the byte width of the field.</param>
		public DelimField(string sFieldName,int iFieldLength) {
			msFieldName = sFieldName;
			miFieldLength = iFieldLength;
		}

		/// <summary>
		/// Constructs a header information object using a specific field name and data type.
		/// </summary>
		/// <param name="sFieldName">Name identifing the specific field.</param>
		/// <param name="fieldDataType">Type of the data that this field will contain.</param>
		public DelimField(string sFieldName,FieldType fieldDataType) {
			msFieldName = sFieldName;
			moFieldType = fieldDataType;
		}

		/// <summary>
		/// Constructs a header information object using a specific field name, data type and length.
		/// </summary>
		/// <param name="sFieldName">Name identifing the specific field.</param>
		/// <param name="fieldDataType">Type of the data that this field will contain.</param>
		/// <param name="iFieldLength">Length of the byte width of the field.</param>
		public DelimField(string sFieldName,FieldType fieldDataType,int iFieldLength) {
			msFieldName = sFieldName;
			miFieldLength = iFieldLength;
			moFieldType = fieldDataType;
		}
	}
}
