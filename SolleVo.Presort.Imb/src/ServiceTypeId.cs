using System;
using System.Linq;

namespace SolleVo.Presort.Imb
{
	/// <summary>
	/// Defines the Service Type Code (STID) encoded in the Tracking (Routing) Code (TRACR) of a
	/// standard OneCODE, or Intelligent Mail, (IM) barcode;
	/// and provides methods for simplifying the creation, validation,
	/// storage and use of the STID.
	/// </summary>
	/// <remarks>
	/// USPS Publication 197 Appendix G describes the STID.
	/// </remarks>
	public class ServiceTypeId : IEquatable<ServiceTypeId>
	{
		/// <summary>
		/// Gets the STID value's validation status on instantiation.
		/// </summary>
		public ServiceTypeIdValidationStatus ValidationStatus { get; private set; }
		/// <summary>
		/// Gets the value's validation status description on instantiation.
		/// </summary>
		public string ValidationStatusMessage => ValidationStatus.ToString();
		/// <summary>
		/// Gets a value indicating whether validation status is `ValidForm`.
		/// </summary>
		public bool IsValidForm => (ValidationStatus == ServiceTypeIdValidationStatus.ValidForm);
		private readonly string _serviceTypeId = "";

		/// <summary>
		/// Creates a blank instance.
		/// </summary>
		public ServiceTypeId() : this("", false)
		{
		}
		/// <summary>
		/// Creates an instance using the specified value.
		/// </summary>
		/// <param name="stid">Value for the STID.</param>
		/// <remarks>
		/// The constructor throws an exception if the value is not valid form.
		/// </remarks>
		public ServiceTypeId(string stid) : this(stid, true) { }
		/// <summary>
		/// Internal process for validating and instantiating an instance
		/// using the specified STID component field of the OneCODE Intelligent Mail barcode,
		/// with an option to throw exceptions.
		/// </summary>
		/// <param name="stid">Value for the STID component.</param>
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
		private ServiceTypeId(string stid, bool throwExceptions)
		{
			_serviceTypeId = "";
			ValidationStatus = StidValidationStatus(stid);
			// The trimmed string is stored, so leading zeros stay and " 040 " equals "040". On
			// failure the value stays "" and is never null.
			if (IsValidForm)
				_serviceTypeId = stid.Trim();

			else
			{
				if (throwExceptions)
				{
					// ArgumentNullException derives from ArgumentException, so the explicit
					// conversion wraps both as InvalidCastException.
					if (ValidationStatus == ServiceTypeIdValidationStatus.IsNull)
						throw new ArgumentNullException(ValidationStatusMessage);
					throw new ArgumentException(ValidationStatusMessage);
				}
			}
		}
		/// <summary>
		/// Creates a new instance using the postal STID value, preferring valid form
		/// over null and crappy values.
		/// </summary>
		/// <param name="stid">Value for STID.</param>
		public static ServiceTypeId Create(string stid)
			=> new ServiceTypeId(stid, false);
		/// <summary>
		/// Creates a new instance using the first if in valid form, otherwise the second,
		/// preferring valid form over null and crappy values.
		/// </summary>
		/// <param name="stid">Preferred value for STID.</param>
		/// <param name="alternateStid">Alternate value for STID.</param>
		public static ServiceTypeId Create(string stid, string alternateStid)
		{
			var preferred = new ServiceTypeId(stid, false);
			if (preferred.IsValidForm)
				return preferred;

			// The alternate is not checked, so the result may be invalid. This overload never
			// throws.
			return new ServiceTypeId(alternateStid, false);
		}
		/// <summary>
		/// Creates a new instance using the STID value, preferring valid form
		/// over null and crappy values.
		/// </summary>
		/// <param name="stid">Preferred value for STID.</param>
		/// <param name="alternateValue">Alternate value for STID.</param>
		public static ServiceTypeId Create(string stid, ServiceTypeId alternateValue)
		{
			var preferred = new ServiceTypeId(stid, false);
			if (preferred.IsValidForm)
				return preferred;
			// A null alternate throws only when the preferred value fails.
			if (alternateValue == null)
				throw new ArgumentNullException(nameof(alternateValue));
			// MemberwiseClone gives a new object with the same string and status, valid or not,
			// equal to the alternate by value.
			return (ServiceTypeId)alternateValue.MemberwiseClone();
		}
		/// <summary>
		/// Converts the value to a <see cref="ServiceTypeId"/> instance.
		/// </summary>
		public static explicit operator ServiceTypeId(string stid)
		{
			try
			{
				return new ServiceTypeId(stid, true);
			}
			catch (ArgumentException ex)
			{
				// Only the status name carries over, as the message.
				throw new InvalidCastException(ex.Message);
			}
		}
		/// <summary>
		/// Converts instance to a string value.
		/// </summary>
		public static implicit operator string(ServiceTypeId serviceTypeId)
			=> serviceTypeId.ToString();
		/// <summary>
		/// Returns value of STID .
		/// </summary>
		public override string ToString() => _serviceTypeId;
		/// <summary>
		/// Overload traditional typed Equals. Uses IEquatable for performance.
		/// <see cref="IEquatable"/>
		/// </summary>
		/// <param name="value"></param>
		/// <returns>True if value objects are equal.</returns>
		public bool Equals(ServiceTypeId value)
		{
			// Casting to object skips the overloaded ==, which calls Equals and would otherwise
			// recurse.
			if ((object)value == null)
				return false;
			// Comparison is ordinal on the stored string. All instances that failed validation
			// hold "", so they are equal to each other and to a blank instance.
			return _serviceTypeId.Equals(value._serviceTypeId);
		}
		/// <summary>
		/// Returns if object is equal, uses IEquatable if object is type of <see cref="IEquatable"/>.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>True if value objects are equal.</returns>
		public override bool Equals(object obj)
		{
			// Subclass instances pass the type test, and only the stored string is compared.
			if (obj == null || !(obj is ServiceTypeId))
				return false;
			return _serviceTypeId.Equals(((ServiceTypeId)obj)._serviceTypeId);
		}
		/// <summary>
		/// Return object's HashCode.
		/// </summary>
		/// <returns>Object's HashCode.</returns>
		public override int GetHashCode()
			=> _serviceTypeId.GetHashCode();
		/// <summary>
		/// Returns if object is equal assuming null since it has no knowledge of type.
		/// </summary>
		public static bool operator ==(ServiceTypeId left, ServiceTypeId right)
		{
			// Reference checks through object keep this operator from calling itself. Two nulls
			// are equal.
			if ((object)left == null)
				return ((object)right == null);
			return left.Equals(right);
		}
		/// <summary>
		/// Returns if object is not equal assuming null since it has no knowledge of type.
		/// </summary>
		public static bool operator !=(ServiceTypeId left, ServiceTypeId right)
			=> !(left == right);
		/// <summary>
		///	Returns STID validation status.
		/// </summary>
		/// <param name="stid">Value for STID.</param>
		public static ServiceTypeIdValidationStatus StidValidationStatus(string stid)
		{
			// Null and blank get separate statuses, and whitespace-only input counts as blank.
			if (string.IsNullOrWhiteSpace(stid))
				return stid == null ? ServiceTypeIdValidationStatus.IsNull : ServiceTypeIdValidationStatus.IsBlank;
			// Trimming precedes the checks, so only inner whitespace fails, as NonDigits.
			stid = stid.Trim();
			// Digits are checked before length, so "4a" reports NonDigits, not LengthInvalid.
			if (stid.Any(c => !char.IsDigit(c)))
				return ServiceTypeIdValidationStatus.NonDigits;
			// Exactly three digits are required: "040" is valid form, while "40" and "0401" give
			// LengthInvalid.
			if (stid.Length != StidLength)
				return ServiceTypeIdValidationStatus.LengthInvalid;
			return ServiceTypeIdValidationStatus.ValidForm;
		}
		internal const int StidLength = 3;
		/// <summary>
		/// Service type identifier length.
		/// </summary>
		public const int MAX_DIGITS = StidLength;
	}
}
namespace SolleVo.Presort.Imb
{
    /// <summary>
    /// StidValidationStatus returns only ValidForm and the first four failures; the digit members
    /// are kept for the messages in ServiceTypeIdValidationStatusExtensions.
    /// </summary>
    public enum ServiceTypeIdValidationStatus
    {
        ValidForm,
        IsNull,
        IsBlank,
        NonDigits,
        LengthInvalid,
        FirstDigitMissing,
        FirstDigitInvalid,
        SecondDigitMissing,
        SecondDigitInvalid,
        ThirdDigitMissing,
        ThirdDigitInvalid
    }
}
