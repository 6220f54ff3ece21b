using System;
using System.Linq;

namespace SolleVo.Presort.Imb
{
    /// <summary>
    /// Delivery point field used in barcodes.
    /// </summary>
    [Serializable]
    public class DeliveryPoint : IEquatable<DeliveryPoint>
    {
        /// <summary>
        /// Field DeliveryPoint is defined to be 2 characters.
        /// </summary>
        internal const int DeliveryPointLength = 2;

        /// <summary>
        /// Delivery point length.
        /// </summary>
        public const int MAX_DIGILTS = DeliveryPointLength;

        public DeliveryPointValidationStatus ValidationStatus { get; private set; }

        public string ValidationStatusMessage => ValidationStatus.ToString();

        public bool IsValidForm => ValidationStatus == DeliveryPointValidationStatus.ValidForm;

        /// <summary>
        /// Never throws. The result has IsBlank status, IsValidForm false and text "".
        /// </summary>
        public DeliveryPoint() : this("", false)
        {
        }

        public DeliveryPoint(string deliveryPoint) : this(deliveryPoint, true)
        {
        }

        private readonly string _DeliveryPoint = "";

        private DeliveryPoint(string deliveryPoint, bool throwExceptions)
        {
            _DeliveryPoint = "";
            // A value that fails keeps "" as its text, so every invalid instance equals every
            // other one and the default instance.
            ValidationStatus = DeliveryPointValidation(deliveryPoint);
            if (IsValidForm)
            {
                _DeliveryPoint = deliveryPoint.Trim();
            }
            else if (throwExceptions)
            {
                // ArgumentNullException derives from ArgumentException, so the explicit cast's
                // single catch covers both.
                if (ValidationStatus == DeliveryPointValidationStatus.IsNull)
                {
                    throw new ArgumentNullException(ValidationStatusMessage);
                }
                throw new ArgumentException(ValidationStatusMessage);
            }
        }

        /// <summary>
        /// Create with default value ""
        /// </summary>
        public static DeliveryPoint Create(string deliveryPoint)
        {
            return new DeliveryPoint(deliveryPoint, false);
        }

        /// <summary>
        /// Create with primary and alternate DeliveryPoint values.
        /// If primary fails, the alternate value is used.
        /// </summary>
        public static DeliveryPoint Create(string deliveryPoint, string alternateDeliveryPoint)
        {
            var value = new DeliveryPoint(deliveryPoint, false);
            // If the alternate also fails, the result holds "" with the alternate's status, so
            // callers must still check IsValidForm.
            return value.IsValidForm ? value : new DeliveryPoint(alternateDeliveryPoint, false);
        }

        /// <summary>
        /// Create with primary DeliveryPoint and alternate DeliveryPoint value.
        /// If primary fails, the alternate value is used.
        /// </summary>
        public static DeliveryPoint Create(string deliveryPoint, DeliveryPoint alternateValue)
        {
            var value = new DeliveryPoint(deliveryPoint, false);
            if (value.IsValidForm) return value;
            // Throws only when the primary fails. A valid primary is returned even if the
            // alternate is null.
            if (alternateValue == null) throw new ArgumentNullException(nameof(alternateValue));
            // The copy carries the alternate's text and status unchanged, even when the alternate
            // is invalid.
            return (DeliveryPoint)alternateValue.MemberwiseClone();
        }

        /// <summary>
        /// Explicit cast of string to DeliveryPoint.
        /// </summary>
        public static explicit operator DeliveryPoint(string deliveryPoint)
        {
            try
            {
                return new DeliveryPoint(deliveryPoint, true);
            }
            catch (ArgumentException ex)
            {
                // The message is the status name, such as "IsBlank".
                throw new InvalidCastException(ex.Message);
            }
        }

        /// <summary>
        /// Cast DeliveryPoint to string.
        /// </summary>
        public static implicit operator string(DeliveryPoint DeliveryPoint)
        {
            // A null instance throws NullReferenceException here instead of converting to null.
            return DeliveryPoint.ToString();
        }

        /// <summary>
        /// Cast DeliveryPoint to string.
        /// </summary>
        public override string ToString()
        {
            return _DeliveryPoint;
        }

        /// <summary>
        /// Equals using DeliveryPoint properties.
        /// </summary>
        public bool Equals(DeliveryPoint value)
        {
            // If parameter is null, return false
            if (value == null) return false;

            // Equality and hashing use only the stored text, never ValidationStatus.
            return _DeliveryPoint.Equals(value._DeliveryPoint);
        }

        /// <summary>
        /// Equals using DeliveryPoint value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is DeliveryPoint))
            {
                return false;
            }
            return _DeliveryPoint.Equals(((DeliveryPoint)obj)._DeliveryPoint);
        }

        /// <summary>
        /// Hash code of DeliveryPoint value.
        /// </summary>
        public override int GetHashCode()
        {
            return _DeliveryPoint.GetHashCode();
        }

        /// <summary>
        /// Compare DeliveryPoint values for equality.
        /// </summary>
        public static bool operator ==(DeliveryPoint left, DeliveryPoint right)
        {
            // If left is null, return right also null. 
            // Unary test to avoid recursion.
            if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);

            // Return left compared to right.
            return left.Equals(right);
        }

        /// <summary>
        /// Compare DeliveryPoint values for inequality.
        /// </summary>
        public static bool operator !=(DeliveryPoint left, DeliveryPoint right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: null or whitespace, then non-digits,
        /// then length. "7x" gives NonDigits and "123" gives LengthInvalid.
        /// </summary>
        public static DeliveryPointValidationStatus DeliveryPointValidation(string deliveryPoint)
        {
            if (string.IsNullOrWhiteSpace(deliveryPoint))
            {
                return deliveryPoint == null ? DeliveryPointValidationStatus.IsNull : DeliveryPointValidationStatus.IsBlank;
            }

            deliveryPoint = deliveryPoint.Trim();
            // Runs on the trimmed text. char.IsDigit accepts any Unicode decimal digit, not only 0
            // to 9.
            if (deliveryPoint.Any(c => !char.IsDigit(c)))
            {
                return DeliveryPointValidationStatus.NonDigits;
            }

            // Exactly two digits are required: "7" fails and "07" passes. Input " 07 " is stored
            // as "07".
            if (deliveryPoint.Length != DeliveryPointLength)
            {
                return DeliveryPointValidationStatus.LengthInvalid;
            }

            return DeliveryPointValidationStatus.ValidForm; 
        }

    }
}
