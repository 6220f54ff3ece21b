using System;
using System.Linq;

namespace SolleVo.Presort.Imb
{
    /// <summary>
    /// Field is used in USPS Barcode IDs for mailing companies.
    /// </summary>
    [Serializable]
    public class CustomerRegistrationId : IEquatable<CustomerRegistrationId>
    {
        /// <summary>
        /// Field CustomerRegistrationId is defined to be at most 15 characters.
        /// </summary>
        internal const int CridLength = 15;

        /// <summary>
        /// Maximum digit length for a Customer Registration Identifier.
        /// </summary>
        public const int MAX_DIGITS = CridLength;

        public CustomerRegistrationIdValidationStatus ValidationStatus { get; private set; }

        public string ValidationStatusMessage => ValidationStatus.ToString();

        public bool IsValidForm => ValidationStatus == CustomerRegistrationIdValidationStatus.ValidForm;

        /// <summary>
        /// Never throws. The result has IsBlank status, IsValidForm false and text "".
        /// </summary>
        public CustomerRegistrationId() : this("", false)
        {
        }


        public CustomerRegistrationId(string crid) : this(crid, true)
        {
        }

        private readonly string _customerRegistrationId = "";

        private CustomerRegistrationId(string crid, bool throwExceptions)
        {
            _customerRegistrationId = "";
            // A value that fails keeps "" as its text. All invalid instances therefore compare
            // equal to each other and to the default instance.
            ValidationStatus = CridValidationStatus(crid);
            if (IsValidForm)
            {
                _customerRegistrationId = crid.Trim();
            }
            else if (throwExceptions)
            {
                // Null input maps to ArgumentNullException, which derives from ArgumentException,
                // so one catch of ArgumentException handles both.
                if (ValidationStatus == CustomerRegistrationIdValidationStatus.IsNull)
                {
                    throw new ArgumentNullException(ValidationStatusMessage);
                }
                throw new ArgumentException(ValidationStatusMessage);
            }
        }

        /// <summary>
        /// Create with default value ""
        /// </summary>
        public static CustomerRegistrationId Create(string crid)
        {
            return new CustomerRegistrationId(crid, false);
        }

        /// <summary>
        /// Create with primary and alternate CustomerRegistrationId values.
        /// If primary fails, the alternate value is used.
        /// </summary>
        public static CustomerRegistrationId Create(string crid, string alternateCrid)
        {
            var value = new CustomerRegistrationId(crid, false);
            // The alternate is validated the same way. If it fails too, the result holds "" with
            // the alternate's status.
            return value.IsValidForm ? value : new CustomerRegistrationId(alternateCrid, false);
        }

        /// <summary>
        /// Create with primary CustomerRegistrationId and alternate CustomerRegistrationId value.
        /// If primary fails, the alternate value is used.
        /// </summary>
        public static CustomerRegistrationId Create(string crid, CustomerRegistrationId alternateValue)
        {
            var value = new CustomerRegistrationId(crid, false);
            if (value.IsValidForm) return value;
            // Null is rejected only when the primary fails. A valid primary is returned without
            // looking at the alternate.
            if (alternateValue == null) throw new ArgumentNullException(nameof(alternateValue));
            // Returns a separate instance with the alternate's text and status, even when the
            // alternate is itself invalid.
            return (CustomerRegistrationId)alternateValue.MemberwiseClone();
        }

        /// <summary>
        /// Explicit cast of string to CustomerRegistrationId.
        /// </summary>
        public static explicit operator CustomerRegistrationId(string crid)
        {
            try
            {
                return new CustomerRegistrationId(crid, true);
            }
            catch (ArgumentException ex)
            {
                // Wraps both validation exceptions. The message is the status name, such as
                // "LengthInvalid".
                throw new InvalidCastException(ex.Message);
            }
        }

        /// <summary>
        /// Cast CustomerRegistrationId to string.
        /// </summary>
        public static implicit operator string(CustomerRegistrationId customerRegistrationId)
        {
            // A null instance throws NullReferenceException here instead of converting to null.
            return customerRegistrationId.ToString();
        }

        /// <summary>
        /// Cast CustomerRegistrationId to string.
        /// </summary>
        public override string ToString()
        {
            return _customerRegistrationId;
        }

        /// <summary>
        /// Equals using CustomerRegistrationId properties.
        /// </summary>
        public bool Equals(CustomerRegistrationId value)
        {
            // If parameter is null, return false
            if (value == null) return false;

            // Compares the trimmed stored text only. Two instances with different statuses but the
            // same text are equal.
            return _customerRegistrationId.Equals(value._customerRegistrationId);
        }

        /// <summary>
        /// Equals using CustomerRegistrationId value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is CustomerRegistrationId))
            {
                return false;
            }
            return _customerRegistrationId.Equals(((CustomerRegistrationId)obj)._customerRegistrationId);

        }

        /// <summary>
        /// Hash code of CustomerRegistrationId value.
        /// </summary>
        public override int GetHashCode()
        {
            return _customerRegistrationId.GetHashCode();
        }

        /// <summary>
        /// Compare CustomerRegistrationId values for equality.
        /// </summary>
        public static bool operator ==(CustomerRegistrationId left, CustomerRegistrationId right)
        {
            // If left is null, return right also null. 
            // Unary test to avoid recursion.
            if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);

            // Return left compared to right.
            return left.Equals(right);
        }

        /// <summary>
        /// Compare CustomerRegistrationId values for inequality.
        /// </summary>
        public static bool operator !=(CustomerRegistrationId left, CustomerRegistrationId right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Failures are reported in order: null or whitespace, then any non-digit, then length. A
        /// twenty-character string containing a letter reports NonDigits, not LengthInvalid.
        /// </summary>
        public static CustomerRegistrationIdValidationStatus CridValidationStatus(string crid)
        {
            if (string.IsNullOrWhiteSpace(crid))
            {
                return crid == null ? CustomerRegistrationIdValidationStatus.IsNull : CustomerRegistrationIdValidationStatus.IsBlank;
            }

            crid = crid.Trim();
            // Runs on the trimmed text, so surrounding whitespace never counts against the digit
            // or length checks. char.IsDigit accepts any Unicode decimal digit.
            if (crid.Any(c => !char.IsDigit(c)))
            {
                return CustomerRegistrationIdValidationStatus.NonDigits;
            }

            // Only a maximum is enforced: one to fifteen digits pass and sixteen fail. Leading
            // zeros are kept as text, so "0012" and "12" are both valid but not equal.
            if (crid.Length > CridLength)
            {
                return CustomerRegistrationIdValidationStatus.LengthInvalid;
            }

            return CustomerRegistrationIdValidationStatus.ValidForm; 
        }
    }
}
