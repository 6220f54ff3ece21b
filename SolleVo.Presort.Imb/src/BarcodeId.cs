using System;
using System.Linq;

namespace SolleVo.Presort.Imb
{
    /// <summary>
    /// Barcode ID field used in USPS barcodes.
    /// </summary>
    [Serializable]
    public class BarcodeId : IEquatable<BarcodeId>
    {
        /// <summary>
        /// Field BarcodeId is defined to be 2 characters.
        /// </summary>
        internal const int BarcodeIdLength = 2;

        /// <summary>
        /// The maximum digit/character length allowed.
        /// </summary>
        public const int MAX_DIGILTS = BarcodeIdLength;

        public BarcodeIdValidationStatus ValidationStatus { get; private set; }

        public string ValidationStatusMessage => ValidationStatus.ToString();

        public bool IsValidForm => ValidationStatus == BarcodeIdValidationStatus.ValidForm;

        /// <summary>
        /// Never throws. The result has IsBlank status, IsValidForm false and text "".
        /// </summary>
        public BarcodeId() : this("", false)
        {
        }


        public BarcodeId(string barcodeId) : this(barcodeId, true)
        {
        }

        private readonly string _BarcodeId = "";

        private BarcodeId(string barcodeId, bool throwExceptions)
        {
            _BarcodeId = "";
            // A value that fails keeps "" as its text. Every invalid instance therefore equals
            // every other invalid instance and the default one, whatever its status.
            ValidationStatus = BarcodeIdValidation(barcodeId);
            if (IsValidForm)
            {
                _BarcodeId = barcodeId.Trim();
            }
            else if (throwExceptions)
            {
                // ArgumentNullException derives from ArgumentException, so one catch of
                // ArgumentException handles both.
                if (ValidationStatus == BarcodeIdValidationStatus.IsNull)
                {
                    throw new ArgumentNullException(ValidationStatusMessage);
                }
                throw new ArgumentException(ValidationStatusMessage);
            }
        }

        /// <summary>
        /// Create with default value ""
        /// </summary>
        public static BarcodeId Create(string barcodeId)
        {
            return new BarcodeId(barcodeId, false);
        }

        /// <summary>
        /// Create with primary and alternate BarcodeId values.
        /// If primary fails, the alternate value is used.
        /// </summary>
        public static BarcodeId Create(string barcodeId, string alternateBarcodeId)
        {
            var value = new BarcodeId(barcodeId, false);
            // If the alternate fails too, the result holds "" and the alternate's status, so
            // callers still need to check IsValidForm.
            return value.IsValidForm ? value : new BarcodeId(alternateBarcodeId, false);
        }

        /// <summary>
        /// Create with primary BarcodeId and alternate BarcodeId value.
        /// If primary fails, the alternate value is used.
        /// </summary>
        public static BarcodeId Create(string barcodeId, BarcodeId alternateValue)
        {
            var value = new BarcodeId(barcodeId, false);
            if (value.IsValidForm) return value;
            // A null alternate throws only when the primary fails. A valid primary ignores it.
            if (alternateValue == null) throw new ArgumentNullException(nameof(alternateValue));
            // The copy is a new instance with the alternate's text and status, returned even if
            // the alternate is itself invalid.
            return (BarcodeId)alternateValue.MemberwiseClone();
        }

        /// <summary>
        /// Explicit cast of string to BarcodeId.
        /// </summary>
        public static explicit operator BarcodeId(string barcodeId)
        {
            try
            {
                return new BarcodeId(barcodeId, true);
            }
            catch (ArgumentException ex)
            {
                // The message is the status name, such as "NonDigits".
                throw new InvalidCastException(ex.Message);
            }
        }

        /// <summary>
        /// Cast BarcodeId to string.
        /// </summary>
        public static implicit operator string(BarcodeId BarcodeId)
        {
            // A null instance throws NullReferenceException here instead of converting to null.
            return BarcodeId.ToString();
        }

        /// <summary>
        /// Cast BarcodeId to string.
        /// </summary>
        public override string ToString()
        {
            return _BarcodeId;
        }

        /// <summary>
        /// Equals using BarcodeId properties.
        /// </summary>
        public bool Equals(BarcodeId value)
        {
            // If parameter is null, return false
            if (value == null) return false;

            // Equality and hashing use only the stored text, never ValidationStatus, so the two
            // stay consistent as dictionary keys.
            return _BarcodeId.Equals(value._BarcodeId);
        }

        /// <summary>
        /// Equals using BarcodeId value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is BarcodeId))
            {
                return false;
            }
            return _BarcodeId.Equals(((BarcodeId)obj)._BarcodeId);
        }

        /// <summary>
        /// Hash code of BarcodeId value.
        /// </summary>
        public override int GetHashCode()
        {
            return _BarcodeId.GetHashCode();
        }

        /// <summary>
        /// Compare BarcodeId values for equality.
        /// </summary>
        public static bool operator ==(BarcodeId left, BarcodeId right)
        {
            // If left is null, return right also null. 
            // Unary test to avoid recursion.
            if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);

            // Return left compared to right.
            return left.Equals(right);
        }

        /// <summary>
        /// Compare BarcodeId values for inequality.
        /// </summary>
        public static bool operator !=(BarcodeId left, BarcodeId right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Checks run in a fixed order and report only the first failure: null or whitespace, then
        /// non-digits, then length. So "1a2" gives NonDigits, not LengthInvalid, and "123" gives
        /// LengthInvalid.
        /// </summary>
        public static BarcodeIdValidationStatus BarcodeIdValidation(string barcodeId)
        {
            if (string.IsNullOrWhiteSpace(barcodeId))
            {
                return barcodeId == null ? BarcodeIdValidationStatus.IsNull : BarcodeIdValidationStatus.IsBlank;
            }

            barcodeId = barcodeId.Trim();
            // Runs on the trimmed text, so " 12 " passes. char.IsDigit accepts any Unicode decimal
            // digit, not only 0 to 9.
            if (barcodeId.Any(c => !char.IsDigit(c)))
            {
                return BarcodeIdValidationStatus.NonDigits;
            }

            // Exactly two digits are required. "5" fails here, so a leading zero must be given as
            // "05".
            if (barcodeId.Length != BarcodeIdLength)
            {
                return BarcodeIdValidationStatus.LengthInvalid;
            }

            return BarcodeIdValidationStatus.ValidForm; 
        }

    }
}
