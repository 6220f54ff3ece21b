using System;
using System.Text.RegularExpressions;

namespace SolleVo.Presort.Imb
{
    /// <summary>
    /// USPS-assigned identifier to MID for a particular service type and preparation method, composed of 2 decimal digits.
    /// </summary>
    public class BarcodeId
    {
        /// <summary>
        /// The maximum digit/character length allowed.
        /// </summary>
        public const int MAX_DIGILTS = 2;

        /// <summary>
        /// The decimal value used by Full Service mailings.
        /// </summary>
        public const int FULL_SERVICE_ID = 41;

        /// <summary>
        /// The validated input string for an IMb Barcode Identifier.
        /// </summary>
        private string _id;

        /// <summary>
        /// Default constructor constructs a default <see cref="BarcodeId"/> with a legacy identifier.
        /// </summary>
        public BarcodeId()
        {
            // The default "00" is a valid form, so a default BarcodeId passes validation.
            _id = "00";
        }

        /// <summary>
        /// Explicit constructor using already validated string.
        /// </summary>
        internal BarcodeId(string barcodeId)
        {
            // This bypasses validation, so the internal caller must pass a checked string;
            // IsValidForm re-validates on every read.
            _id = barcodeId;
        }

        /// <summary>
        /// Method to construct a <see cref="BarcodeId"/> from a text string.
        /// </summary>
        /// <param name="barcodeId">The 2 digits of an identifier.</param>
        /// <returns>A new <see cref="BarcodeId"/> object.</returns>
        public static BarcodeId Create(string barcodeId)
        {
            switch (Validate(barcodeId))
            {
                case BarcodeIdValidationStatus.ValidForm:
                    return new BarcodeId(barcodeId);

                default:
                    // An invalid input becomes a blank identifier, so IsValidForm is false
                    // afterwards.
                    return new BarcodeId("");
            }
        }

        /// <summary>
        /// Validation method for a string intending to form a valid <see cref="BarcodeId"/> object.
        /// </summary>
        /// <param name="barcodeId">A 2 digit identifer</param>
        /// <returns>New <see cref="BarcodeIdValidationStatus"/> object.</returns>
        public static BarcodeIdValidationStatus Validate(string barcodeId)
        {
            if (barcodeId == null)
            {
                return BarcodeIdValidationStatus.IsNull;
            }
            else if (barcodeId.Trim() == "")
            {
                return BarcodeIdValidationStatus.IsBlank;
            }
            else if (Regex.IsMatch(barcodeId, @"[^0-9]"))
            {
                return BarcodeIdValidationStatus.NonDigits;
            }

            int n = barcodeId.Length;
            if (n != BarcodeId.MAX_DIGILTS)
            {
                return BarcodeIdValidationStatus.LengthInvalid;
            }

            return BarcodeIdValidationStatus.ValidForm;
        }

        /// <summary>
        /// True if member string validates.
        /// </summary>
        public bool IsValidForm { get { return Validate(_id) == BarcodeIdValidationStatus.ValidForm; } }

        /// <summary>
        /// Returns text form of barcode identifier.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }

        /// <summary>
        /// Returns text form of barcode identifier.
        /// </summary>
        public static implicit operator string(BarcodeId f)
        {
            return f.ToString();
        }
    }

    /// <summary>
    /// <para>
    /// Each of the three digits are assigned on the mailer's behalf by the USPS based on several criteria.
    /// </para>
    /// </summary>
    /// <remarks>
    /// See creation and validation alternatives to find more specific range suggestions regarding valid input to declare service type identifiers.
    /// </remarks>
    public class ServiceTypeId
    {
        /// <summary>
        /// Service type identifier length.
        /// </summary>
        public const int MAX_DIGITS = 3;

        /// <summary>
        /// The validated input string for an IMb Service Type Identifier.
        /// </summary>
        private string _id;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ServiceTypeId()
        {
            _id = "";
        }

        /// <summary>
        /// Explicit constructor using already validated string.
        /// </summary>
        /// <param name="serviceTypeId">A 3 digit identifer</param>
        internal ServiceTypeId(string serviceTypeId)
        {
            _id = serviceTypeId;
        }

        /// <summary>
        /// Creation method for <see cref="ServiceTypeId"/> initiated from regular identifiers.
        /// </summary>
        public static ServiceTypeId Create(char d1, char d2, char d3)
        {
            return Create("" + d1 + d2 + d3);
        }

        /// <summary>
        /// Creation method for <see cref="ServiceTypeId"/> initiated from a string of service type id digits.
        /// </summary>
        /// <param name="serviceTypeId">The three digits from which to construct the object.</param>
        /// <returns>New <see cref="ServiceTypeId"/></returns>
        public static ServiceTypeId Create(string serviceTypeId)
        {
            switch (Validate(serviceTypeId))
            {
                case ServiceTypeIdValidationStatus.ValidForm:
                    return new ServiceTypeId(serviceTypeId);

                default:
                    // An invalid input becomes a blank identifier, so IsValidForm is false
                    // afterwards.
                    return new ServiceTypeId();
            }
        }
        /// <summary>
        /// Validation method for a string intending to form a valid <see cref="ServiceTypeId"/> object.
        /// </summary>
        /// <param name="serviceTypeId">A 3 digit identifer</param>
        /// <returns>New <see cref="ServiceTypeIdValidationStatus"/> object.</returns>
        public static ServiceTypeIdValidationStatus Validate(string serviceTypeId)
        {
            if (serviceTypeId == null)
            {
                return ServiceTypeIdValidationStatus.IsNull;
            }
            else if (serviceTypeId.Trim() == "")
            {
                return ServiceTypeIdValidationStatus.IsBlank;
            }
            else if (Regex.IsMatch(serviceTypeId, @"[^0-9]"))
            {
                return ServiceTypeIdValidationStatus.NonDigits;
            }

            int n = serviceTypeId.Length;
            if (n != ServiceTypeId.MAX_DIGITS)
            {
                return ServiceTypeIdValidationStatus.LengthInvalid;
            }

            // Each character is converted by subtracting 48, its offset from '0'. The earlier
            // regex guarantees ASCII digits, so every value is 0 to 9.
            int d1 = (int)serviceTypeId[0] - 48;
            switch (d1)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    break;

                default:
                    return ServiceTypeIdValidationStatus.FirstDigitInvalid;
            }

            int d2 = (int)serviceTypeId[1] - 48;
            switch (d1)
            {
                case 0:
                case 6:
                    // d2 is a single digit here, so the 40 to 69 range of the last two digits
                    // means a second digit of 4 to 6.
                    if (d2 < 4 || d2 > 6)
                    {
                        return ServiceTypeIdValidationStatus.SecondDigitInvalid;
                    }
                    break;

                default:
                    if (d2 < 0 || d2 > 9)
                    {
                        return ServiceTypeIdValidationStatus.SecondDigitInvalid;
                    }
                    break;
            }

            int d3 = (int)serviceTypeId[2] - 48;
            // All values from zero to 9 are valid third digits.
            if (d3 < 0 || d3 > 9)
            {
                return ServiceTypeIdValidationStatus.ThirdDigitInvalid;
            }

            return ServiceTypeIdValidationStatus.ValidForm;
        }

        /// <summary>
        /// True if member string validates.
        /// </summary>
        public bool IsValidForm { get { return Validate(_id) == ServiceTypeIdValidationStatus.ValidForm; } }

        /// <summary>
        /// Returns text form of service type identifier.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }

        /// <summary>
        /// Returns text form of service type identifier.
        /// </summary>
        public static implicit operator string(ServiceTypeId f)
        {
            return f.ToString();
        }
    }

    /// <summary>
    /// USPS identifier.
    /// </summary>
    /// <remarks>
    /// MIDs are assigned by the USPS, each is either 6 or 9 digits.
    ///
    /// Note: length 6 and 9, if integer, will probably cause serious issues if interpreted on as handled on a
    /// system expecting integers and leading zero is trimmed off as is standard in programming languages.
    /// </remarks>
    public class MailerId
    {
        #region Static Fields - ID Lengths
        /// <summary>
        /// The two MID lengths also fix the serial widths derived in ImbTypeExtensions.
        /// </summary>
        public const int SIX_DIGIT_ID_LENGTH = 6;
        public const int NINE_DIGIT_ID_LENGTH = 9;
        #endregion

        #region Static Fields - ID Codes
        public const string MAILER_ID_TYPE_6 = "0";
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
        public const int MAILER_ID_LENGTH_INDEX = 6;
        public const int MAILER_ID_STATUS_INDEX = 8;
        #endregion

        /// <summary>
        /// The validated input string for an IMb Mailer Identifier.
        /// </summary>
        private string _id;

        /// <summary>
        /// Default constructor
        /// </summary>
        public MailerId()
        {
            _id = "";
        }

        /// <summary>
        /// Explicit constructor using already validated string.
        /// </summary>
        /// <param name="mailerId">A 6 or 9-digit mailer ID</param>
        internal MailerId(string mailerId)
        {
            _id = mailerId;
        }

        /// <summary>
        /// Factory method that validates the string before use.
        /// </summary>
        /// <param name="mailerId">A valid 6 or 9-digit mailer ID</param>
        public static MailerId Create(string mailerId)
        {
            switch (Validate(mailerId))
            {
                case MailerIdValidationStatus.ValidForm:
                    return new MailerId(mailerId);

                default:
                    // An invalid MID becomes blank, so its MailerIdType is Undefined and its
                    // serial length is 0.
                    return new MailerId();
            }
        }

        /// <summary>
        /// Validation method for a string intending to form a valid <see cref="MailerId"/> object.
        /// </summary>
        /// <param name="mailerId">A 6 or 9-digit MID to act as a USPS Mailer Identifier</param>
        /// <returns>New <see cref="MailerIdValidationStatus"/> object.</returns>
        public static MailerIdValidationStatus Validate(string mailerId)
        {
            if (mailerId == null)
            {
                return MailerIdValidationStatus.IsNull;
            }
            else if (mailerId.Trim() == "")
            {
                return MailerIdValidationStatus.IsBlank;
            }
            else if (Regex.IsMatch(mailerId, @"[^0-9]"))
            {
                return MailerIdValidationStatus.NonDigits;
            }

            int n = mailerId.Length;
            if (n != MailerId.SIX_DIGIT_ID_LENGTH && n != MailerId.NINE_DIGIT_ID_LENGTH)
            {
                return MailerIdValidationStatus.LengthInvalid;
            }

            return MailerIdValidationStatus.ValidForm;
        }

        /// <summary>
        /// True if member string validates.
        /// </summary>
        public bool IsValidForm
        {
            get
            {
                return Validate(_id) == MailerIdValidationStatus.ValidForm;
            }
        }

        /// <summary>
        /// Mailer ID type (length) as enumeration.
        /// </summary>
        public MailerIdType MailerIdType
        {
            get
            {
                // The type comes from length alone; a 6-digit MID that starts with "9" still
                // reports SixDigit, but the parser would read it as 9-digit.
                switch (_id.Length)
                {
                    case 6:
                        return MailerIdType.SixDigit;

                    case 9:
                        return MailerIdType.NineDigit;
                }
                return MailerIdType.Undefined;
            }
        }

        /// <summary>
        /// Mailer ID type (length) code digit from parsed barcode source string.
        /// </summary>
        public string MailerIdTypeCode
        {
            get
            {
                if (_id.Length == 9)
                {
                    return MAILER_ID_TYPE_9;
                }
                else
                {
                    // A blank or invalid MID also reports "0".
                    return MAILER_ID_TYPE_6;
                }
            }
        }

        /// <summary>
        /// Returns text form of mailer identifier.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }

        /// <summary>
        /// Returns text form of mailer identifier.
        /// </summary>
        public static implicit operator string(MailerId f)
        {
            return f.ToString();
        }
    }

    /// <summary>
    /// Uniquely identifies either a package or mailing across multiple entries at the various acceptance
    /// units for billing and management reporting purposes.
    /// </summary>
    public class CustomerRegistrationId
    {
        /// <summary>
        /// Maximum digit length for a Customer Registration Identifier.
        /// </summary>
        public const int MAX_DIGITS = 15;

        /// <summary>
        /// The validated input string for a Customer Registration Identifier.
        /// </summary>
        private string _id;

        /// <summary>
        /// Default constructor
        /// </summary>
        public CustomerRegistrationId()
        {
            _id = "";
        }

        /// <summary>
        /// Explicit constructor using already validated string.
        /// </summary>
        /// <param name="customRegistrationId">An identifier of up to 15 digits</param>
        internal CustomerRegistrationId(string customRegistrationId)
        {
            _id = customRegistrationId;
        }

        /// <summary>
        /// Factory method that validates the string before use.
        /// </summary>
        /// <param name="customRegistrationId">An identifier of up to 15 digits.</param>
        /// <returns>New <see cref="CustomerRegistrationId"/> object.</returns>
        public static CustomerRegistrationId Create(string customRegistrationId)
        {
            switch (Validate(customRegistrationId))
            {
                case CustomerRegistrationIdValidationStatus.ValidForm:
                    return new CustomerRegistrationId(customRegistrationId);

                default:
                    return new CustomerRegistrationId();
            }
        }

        /// <summary>
        /// Method that validates the string intended to form a CustomerRegistrationId.
        /// </summary>
        /// <param name="customRegistrationId">Customer Registration Identifier as input string.</param>
        /// <returns>Member of enumeration: <see cref="CustomerRegistrationIdValidationStatus"/></returns>
        public static CustomerRegistrationIdValidationStatus Validate(string customRegistrationId)
        {
            if (customRegistrationId == null)
            {
                return CustomerRegistrationIdValidationStatus.IsNull;
            }
            else if (customRegistrationId.Trim() == "")
            {
                return CustomerRegistrationIdValidationStatus.IsBlank;
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(customRegistrationId, @"[^0-9]"))
            {
                return CustomerRegistrationIdValidationStatus.NonDigits;
            }

            int n = customRegistrationId.Length;
            // An empty string never reaches this check, because the blank test rejects it first;
            // so valid lengths are 1 to 15.
            if (n > CustomerRegistrationId.MAX_DIGITS)
            {
                return CustomerRegistrationIdValidationStatus.LengthInvalid;
            }

            return CustomerRegistrationIdValidationStatus.ValidForm;
        }

        /// <summary>
        /// True if member string validates.
        /// </summary>
        public bool IsValidForm
        {
            get { return Validate(_id) == CustomerRegistrationIdValidationStatus.ValidForm; }
        }

        /// <summary>
        /// Returns text form of Customer Registration Identifier.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }

        /// <summary>
        /// Returns text form of Customer Registration Identifier.
        /// </summary>
        public static implicit operator string(CustomerRegistrationId f)
        {
            return f.ToString();
        }
    }

    /// <summary>
    /// DeliveryPoint is a USPS 2-character code appended to a ZIP + 4 routing code.
    /// </summary>
    public class DeliveryPoint
    {
        /// <summary>
        /// Delivery point length.
        /// </summary>
        public const int MAX_DIGILTS = 2;

        /// <summary>
        /// The validated input string for a Delivery Point.
        /// </summary>
        private string _id;

        /// <summary>
        /// Default constructor
        /// </summary>
        public DeliveryPoint()
        {
            _id = "";
        }

        /// <summary>
        /// Explicit constructor using already validated string.
        /// </summary>
        /// <param name="deliveryPoint">A 2 character delivery point</param>
        internal DeliveryPoint(string deliveryPoint)
        {
            _id = deliveryPoint;
        }

        /// <summary>
        /// Creates a <see cref="DeliveryPoint"/> from two characters.
        /// </summary>
        public static DeliveryPoint Create(char d1, char d2)
        {
            return Create("" + d1 + d2);
        }

        /// <summary>
        /// The <see cref="Create(string)"/> functional initializer takes a deliverty point as a string input.
        /// </summary>
        /// <param name="deliveryPoint">Two-character delivery point made of digits or letters.</param>
        /// <returns>New <see cref="DeliveryPoint"/> object.</returns>
        public static DeliveryPoint Create(string deliveryPoint)
        {
            switch (Validate(deliveryPoint))
            {
                case DeliveryPointValidationStatus.ValidForm:
                    return new DeliveryPoint(deliveryPoint);

                default:
                    return new DeliveryPoint();
            }
        }
        /// <summary>
        /// Method that validates a delivery point string.
        /// </summary>
        /// <param name="deliveryPoint">Delivery Point as 2 character input string.</param>
        /// <returns>Member of enumeration: <see cref="DeliveryPointValidationStatus"/></returns>
        public static DeliveryPointValidationStatus Validate(string deliveryPoint)
        {
            if (deliveryPoint == null)
            {
                return DeliveryPointValidationStatus.IsNull;
            }
            else if (deliveryPoint.Trim() == "")
            {
                return DeliveryPointValidationStatus.IsBlank;
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(deliveryPoint, @"[^0-9a-zA-Z]"))
            {
                return DeliveryPointValidationStatus.NonDigits;
            }

            int n = deliveryPoint.Length;
            if (n != DeliveryPoint.MAX_DIGILTS)
            {
                return DeliveryPointValidationStatus.LengthInvalid;
            }
            return DeliveryPointValidationStatus.ValidForm;
        }

        /// <summary>
        /// Validation status of member string.
        /// </summary>
        public DeliveryPointValidationStatus ValidationStatus
        {
            // A blank delivery point reports IsBlank, which the Imb constructor treats as absent
            // rather than invalid.
            get { return Validate(_id); }
        }

        /// <summary>
        /// True if member string validates.
        /// </summary>
        public bool IsValidForm
        {
            get { return Validate(_id) == DeliveryPointValidationStatus.ValidForm; }
        }

        /// <summary>
        /// Returns text form of delivery point.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }

        /// <summary>
        /// Returns text form of delivery point.
        /// </summary>
        public static implicit operator string(DeliveryPoint f)
        {
            return f.ToString();
        }
    }
}
