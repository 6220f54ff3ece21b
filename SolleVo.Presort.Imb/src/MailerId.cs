using System;
using System.Linq;

namespace SolleVo.Presort.Imb
{
	/// <summary>
	/// Defines the Mailer ID (MID) encoded in the Tracking (Routing) Code (TRACR) of a
	/// standard OneCODE, or Intelligent Mail, (IM) barcode;
	/// and provides methods for simplifying the creation, validation,
	/// storage and use of the MID.
	/// </summary>
	/// <remarks>
	/// USPS Publication 197 section 7.4.3 describes a nine-digit MID, which corresponds to
	/// a nine-digit Barcode Mailer ID (BMID).  Section H.1.0 describes a six-digit Unique Identifier (UID),
	/// which corresponds to a six-digit Customer Identifier (CID).
	/// If a mailing is entirely meter printed, then the meter license is written to one of the
	/// printers, and this license has the six-digit BMID for the user's account.
	/// If a wrapper (stationery) with a barcoded address is used, then the barcode creation software on
	/// the USPS "Electronic Verification System" (eVS) website assigns a nine-digit BMID.
	/// </remarks>
	public class MailerId : IEquatable<MailerId>
	{
		#region Static Fields - ID Lengths
		/// <summary>
		/// The two MID lengths also fix the serial widths derived in ImbTypeExtensions.
		/// </summary>
		public const int SIX_DIGIT_ID_LENGTH = 6;
		public const int NINE_DIGIT_ID_LENGTH = 9;
		#endregion

		#region Static Fields - ID Codes
		/// <summary>
		/// In barcode digits, a MID beginning with "9" marks the 9-digit form; Imb parsing relies
		/// on this.
		/// </summary>
		public const string MAILER_ID_TYPE_9 = "9";
		#endregion

		#region Static Fields - Validation
		/// <summary>
		/// Index 5 is where the MID starts in the Piece layout, after 2 barcode-ID and 3
		/// service-type digits.
		/// </summary>
		public const int MAILER_ID_TYPE_INDEX = 5;
		#endregion

		/// <summary>
		///Gets the value's validation status on instantiation.
		/// </summary>
		public MailerIdValidationStatus ValidationStatus { get; private set; }
		/// <summary>
		///Gets the value's validation status description on instantiation.
		/// </summary>
		public string ValidationStatusMessage => ValidationStatus.ToString();
		/// <summary>
		///Gets a value indicating whether validation status is ValidForm.
		/// </summary>
		public bool IsValidForm => (ValidationStatus == MailerIdValidationStatus.ValidForm);
		/// <summary>
		/// Returns the MID type on instantiation.
		/// </summary>
		public MailerIdType MailerIdType { get; protected set; }
		private readonly string _mailerId = "";

		/// <summary>
		/// Creates a blank instance.
		/// </summary>
		public MailerId() : this("", false) { }
		/// <summary>
		///Creates an instance using the specified value.
		/// </summary>
		/// <param name="mid">Value for MID.</param>
		/// <remarks>
		/// The constructor throws an exception if the value is not valid form.
		/// </remarks>
		public MailerId(string mid) : this(mid, true) { }
		/// <summary>
		/// Internal process for validating and instantiating an instance
		/// using the specified MID, with an option
		/// to throw exceptions.
		/// </summary>
		/// <param name="mid">Value for the MID.</param>
		/// <param name="throwExceptions">If false, exceptions are not thrown; default behavior
		/// is to throw exceptions.</param>
		/// <remarks>
		/// A null value can be passed to the instance properties and methods without
		/// throwing an exception; its validity status would be `IsNull` and `IsValidForm` equal `false`.
		/// An empty string, or whitepace only string, can
		/// be passed to the instance properties and methods without throwing an exception;
		/// the value would be an empty string `""` and the validity status would be
		/// `IsBlank`, and `IsValidForm` equal `false`.
		/// </remarks>
		private MailerId(string mid, bool throwExceptions)
		{
			// Defaults are set first, so an instance built without throwing still holds "" and
			// Undefined when validation fails. The stored value is never null.
			_mailerId = "";
			MailerIdType = MailerIdType.Undefined;

			ValidationStatus = MidValidationStatus(mid);
			if (IsValidForm) {
				// The trimmed value is stored, so " 123456 " and "123456" produce equal instances.
				_mailerId = mid.Trim();
				MailerIdType = MidType(_mailerId.Length);
			}
			else {
				if (throwExceptions) {
					// ArgumentNullException derives from ArgumentException, so the explicit
					// conversion catches both.
					if (ValidationStatus == MailerIdValidationStatus.IsNull)
						throw new ArgumentNullException(ValidationStatusMessage);
					throw new ArgumentException(ValidationStatusMessage);
				}
			}
		}
		/// <summary>
		///Creates a new instance using the MID value, preferring valid form
		///over null and crappy values.
		/// </summary>
		/// <param name="mid">Value for MID.</param>
		public static MailerId Create(string mid)
			=> new MailerId(mid, false);
		/// <summary>
		///Creates a new instance using the first if in valid form, otherwise the second,
		///preferring valid form over null and crappy values.
		/// </summary>
		/// <param name="mid">Preferred value for MID.</param>
		/// <param name="alternateMid">Alternate value for MID.</param>
		public static MailerId Create(string mid, string alternateMid)
		{
			var preferred = new MailerId(mid, false);
			if (preferred.IsValidForm)
				return preferred;

			// The alternate is not checked, so the result may itself be invalid. This overload
			// never throws.
			return new MailerId(alternateMid, false);
		}
		/// <summary>
		///Creates a new instance using the MID value if it is in valid form,
		///otherwise the alternate value, preferring valid form over null and crappy values.
		/// </summary>
		/// <param name="mid">Preferred value for MID.</param>
		/// <param name="alternateValue">Alternate value for MID.</param>
		public static MailerId Create(string mid, MailerId alternateValue)
		{
			var preferred = new MailerId(mid, false);
			if (preferred.IsValidForm)
				return preferred;

			if (alternateValue == null)
				throw new ArgumentNullException();

			// MemberwiseClone returns a new object with the same string, status and type. The copy
			// equals the alternate by value, valid or not.
			return (MailerId)alternateValue.MemberwiseClone();
		}
		/// <summary>
		///Converts the value to a <see cref="MailerId"/> instance.
		/// </summary>
		public static explicit operator MailerId(string mid)
		{
			try {
				return new MailerId(mid, true);
			}
			catch (ArgumentException ex) {
				// Only the status name carries over, as the message.
				throw new InvalidCastException(ex.Message);
			}
		}
		/// <summary>
		///Converts instance to a string value.
		/// </summary>
		public static implicit operator string(MailerId mailerId)
			=> mailerId.ToString();
		/// <summary>
		/// Returns value of MID .
		/// </summary>
		public override string ToString()
			=> _mailerId;
		/// <summary>
		/// Overload traditional typed Equals. Uses IEquatable for performance.
		/// <see cref="IEquatable"/>
		/// </summary>
		/// <param name="value"></param>
		/// <returns>True if value objects are equal.</returns>
		public bool Equals(MailerId value)
		{
			// The cast to object skips the overloaded == operator, which calls Equals and would
			// recurse.
			if ((object)value == null)
				return false;
			// Only the stored string is compared, ordinally. Every instance that failed validation
			// holds "", so it equals every other failed or blank instance, whatever its status.
			return _mailerId.Equals(value._mailerId);
		}
		/// <summary>
		/// Returns if object is equal, uses IEquatable if object is type of <see cref="IEquatable"/>.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>True if value objects are equal.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is MailerId))
				return false;
			return _mailerId.Equals(((MailerId)obj)._mailerId);
		}
		/// <summary>
		/// Return object's HashCode.
		/// </summary>
		/// <returns>Object's HashCode.</returns>
		public override int GetHashCode()
			=> _mailerId.GetHashCode();
		/// <summary>
		/// Returns if object is equal assuming null since it has no knowledge of type.
		/// </summary>
		public static bool operator ==(MailerId left, MailerId right)
		{
			// Casting to object compares references without re-entering this operator. Two nulls
			// are equal, one null is not.
			if ((object)left == null)
				return ((object)right == null);
			return left.Equals(right);
		}
		/// <summary>
		/// Returns if object is not equal assuming null since it has no knowledge of type.
		/// </summary>
		public static bool operator !=(MailerId left, MailerId right)
			=> !(left == right);
		/// <summary>
		///	Returns the MID validation status.
		/// </summary>
		/// <param name="mid">Value for MID.</param>
		public static MailerIdValidationStatus MidValidationStatus(string mid)
		{
			if (string.IsNullOrWhiteSpace(mid))
				return mid == null ? MailerIdValidationStatus.IsNull : MailerIdValidationStatus.IsBlank;
			// Surrounding whitespace is trimmed before the checks, while inner spaces fail as
			// NonDigits.
			mid = mid.Trim();
			// Digits are checked before length, so "12a" reports NonDigits rather than
			// LengthInvalid. char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
			if (mid.Any(c => !char.IsDigit(c)))
				return MailerIdValidationStatus.NonDigits;
			switch (mid.Length)
			{
				case SIX_DIGIT_ID_LENGTH:
				// A six-digit MID must not start with 9: "912345" gives
				// SixDigitInvalidStartingDigit, while "123456" is valid form.
				if (mid.StartsWith(MAILER_ID_TYPE_9, System.StringComparison.Ordinal))
					return MailerIdValidationStatus.SixDigitInvalidStartingDigit;
				break;
				case NINE_DIGIT_ID_LENGTH:
				// A nine-digit MID must start with 9: "901234567" is valid form, while "123456789"
				// gives NineDigitInvalidStartingDigit. So in valid form the leading digit always
				// tells the two lengths apart.
				if (!mid.StartsWith(MAILER_ID_TYPE_9, System.StringComparison.Ordinal))
					return MailerIdValidationStatus.NineDigitInvalidStartingDigit;
				break;
				default:
				return MailerIdValidationStatus.LengthInvalid;
			}
			return MailerIdValidationStatus.ValidForm;
		}
		/// <summary>
		/// Returns MID type.
		/// </summary>
		/// <param name="midLength">Length of the MID value to be tested.</param>
		public static MailerIdType MidType(int midLength)
		{
			// Only the length is examined. Any length other than 6 or 9 gives Undefined.
			switch (midLength)
			{
			case SIX_DIGIT_ID_LENGTH: return MailerIdType.SixDigit;
			case NINE_DIGIT_ID_LENGTH: return MailerIdType.NineDigit;
			}
			return MailerIdType.Undefined;
		}
	}
}
namespace SolleVo.Presort.Imb
{
    public enum MailerIdType
    {
        Undefined = 0,
        SixDigit = 6,
        NineDigit = 9
    }

    public enum MailerIdValidationStatus
    {
        ValidForm,
        IsNull,
        IsBlank,
        NonDigits,
        LengthInvalid,
        NineDigitInvalidStartingDigit,
        SixDigitInvalidStartingDigit,
        /// <summary>
        /// MidValidationStatus never returns these: they stand for database and expiry checks,
        /// and have messages in MailerIdValidationStatusExtensions.
        /// </summary>
        Validates,
        NotInDb,
        NotActive,
        ExpireWarning,
        Expired
    }
    public static class MailerIdExtensions
    {
        public static string SerialStartingNoOrDefault(this MailerId mailerId, ImbType imbType, string serialStartingNo)
        {
            int length = imbType.SerialLength(mailerId);
            // The default is 1 padded to the serial width, e.g. width 6 gives "000001".
            string defaultValue = "1".PadLeft(length, '0');

            if (string.IsNullOrWhiteSpace(serialStartingNo))
            {
                serialStartingNo = defaultValue;
            }
            else
            {
                // Parsed as int, so numbers past int range fall back to the default even when the
                // width would allow them.
                if(int.TryParse(serialStartingNo, out int asInt))
                {
                    if (asInt < 1)
                    {
                        serialStartingNo = defaultValue;
                    }
                    else
                    {
                        serialStartingNo = asInt.ToString();
                        if(serialStartingNo.Length > length)
                        {
                            serialStartingNo = defaultValue;
                        }
                    }
                }
                else
                {
                    serialStartingNo = defaultValue;
                }
            }

            // Zero-padded to the width, e.g. "42" at width 6 becomes "000042".
            if(serialStartingNo.Length < length)
            {
                return serialStartingNo.PadLeft(length, '0');
            }
            else
            {
                // Non-numeric or too long input never gets here, because it was already replaced
                // by the padded default.
                return serialStartingNo;
            }
        }

        public static MailerId MailerIdOrDefault(this MailerId mailerId, MailerId defaultMailerId)
        {
            // A null or malformed mailer ID falls back to the supplied default, or to a new empty
            // MailerId when that is null.
            if (mailerId == null || !mailerId.IsValidForm)
            {
                if(defaultMailerId == null)
                {
                    return new MailerId();
                }
                else
                {
                    return defaultMailerId;
                }
            }

            return mailerId;
        }
    }

    public static class MailerIdTypeExtensions
    {
        public static int Length(this MailerIdType t)
        {
            // Enum values equal digit counts, so the cast gives the length; Undefined gives 0.
            return (int)t;
        }
    }
}
