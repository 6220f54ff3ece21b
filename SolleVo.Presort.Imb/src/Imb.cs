using System;
using System.Text;

using SolleVo.Presort.Imb;
using SolleVo.Usps.PostalCode;

namespace SolleVo.Presort.Imb
{
    /// <summary>
    /// Intelligent Mail barcode class.
    /// </summary>
    /// <remarks>
    /// <list type="table">
    ///   <listheader><term>Component</term><description>digits</description></listheader>
    ///   <item><term>IMb Barcode Identifier</term><description>2</description></item>
    ///   <item><term>Service Type Identifier</term><description>3</description></item>
    ///   <item><term>Mailer Identifier</term><description>6 or 9</description></item>
    ///   <item><term>Serial Number</term><description>9 or 6</description></item>
    /// </list>
    /// <para>
    ///  Expected number of digits to use in encoding routine:
    /// </para>
    /// <list type="table">
    ///   <listheader><term>Component</term><description>digits</description></listheader>
    ///   <item><term>Destination ZIP Code</term><description>5</description></item>
    ///   <item><term>Destination ZIP + 4 Code</term><description>9</description></item>
    /// </list>
    /// </remarks>
    public class Imb
    {
        /// <summary>
        /// Set by IMb constructor
        /// </summary>
        public ZipCode DestinationZip { get; private set; }

        /// <summary>
        /// Set by IMb constructor
        /// </summary>
        public BarcodeId BarcodeId { get; private set; }

        /// <summary>
        /// Set by IMb constructor
        /// </summary>
        public DeliveryPoint DeliveryPoint { get; private set; }

        /// <summary>
        /// Set by IMb constructor
        /// </summary>
        public ServiceTypeId ServiceTypeId { get; private set; }

        /// <summary>
        /// Set by IMb constructor
        /// </summary>
        public MailerId MailerIdentifier { get; private set; }

        /// <summary>
        /// Set by IMb constructor
        /// </summary>
        public long SerialNumber { get; private set; } = 1;

        /// <summary>
        /// Set by IMb constructor
        /// </summary>
        public ImbType SerialType { get; private set; } = ImbType.Piece;

        /// <summary>
        /// Serial length based on type and MID.
        /// </summary>
        public int SerialLength { get { return SerialType.SerialLength(MailerIdentifier); } }

        /// <summary>
        /// Test to verify all IMb components are valid.
        /// </summary>
        public bool IsValid
        {
            // The serial must be positive; zero passes constructor checks but makes IsValid false,
            // so TrackingCode and BarcodeDigits return empty strings for it. DestinationZip is not
            // checked here, so a blank routing code still yields valid digits.
            get { return BarcodeId.IsValidForm && ServiceTypeId.IsValidForm && MailerIdentifier.IsValidForm && SerialNumber > 0; }
        }

        /// <summary>
        /// Routing code destination digits.
        /// </summary>
        public string RoutingCode
        {
            get
            {
                // Zip9 is used even when the ZIP has no +4 part; the delivery point is appended
                // only when a +4 is present, because a delivery point after a 5-digit ZIP would
                // shift the routing field.
                string rc = DestinationZip.Zip9;
                if (DestinationZip.HasZip4 && !string.IsNullOrWhiteSpace(DeliveryPoint))
                {
                    // Example: ZIP+4 "123456789" with delivery point "01" gives the 11-digit
                    // routing "12345678901".
                    rc = rc + DeliveryPoint.ToString();
                }
                return rc;
            }
        }

        /// <summary>
        /// Tracking code digits.
        /// </summary>
        public string TrackingCode
        {
            get
            {
                // An invalid component yields an empty string rather than a partial code, so
                // callers can test for empty instead of catching exceptions.
                if (!IsValid) { return ""; }

                StringBuilder code = new StringBuilder();
                code.Append(BarcodeId.ToString());
                code.Append(ServiceTypeId.ToString());
                code.Append(MailerIdentifier.ToString());
                // The serial is left-padded to fill the remaining width. Example: a 6-digit MID
                // with Piece type leaves 15 - 6 = 9 serial digits, so serial 42 becomes
                // "000000042" and the tracking code is 2 + 3 + 6 + 9 = 20 digits.
                code.Append(SerialNumber.ToString().PadLeft(SerialLength, '0'));
                return code.ToString();
            }
        }

        /// <summary>
        /// Builds barcode digits for IMb.
        /// </summary>
        public string BarcodeDigits
        {
            get
            {
                // The tracking code is always 20 digits when valid, followed by 0, 5, 9 or 11
                // routing digits, giving a total of 20, 25, 29 or 31 digits.
                if (!IsValid) { return ""; }
                return TrackingCode + RoutingCode;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Imb()
        {
            // Sets default values.
            SetDefaultValues();
        }


        /// <summary>
        /// Sets all properties to valid, but (mostly) empty values.
        /// </summary>
        private void SetDefaultValues()
        {
            // BarcodeId starts at "00" while the other parts start blank, so a default object is
            // not valid until the service type and mailer ID are set.
            BarcodeId = BarcodeId.Create("00");
            ServiceTypeId = ServiceTypeId.Create("");
            MailerIdentifier = MailerId.Create("");
            DestinationZip = ZipCode.Create("");
            DeliveryPoint = DeliveryPoint.Create("");
        }

        /// <summary>
        /// Explicit constructor used to build IMb.
        /// </summary>
        /// <param name="barcodeId"><see cref="BarcodeId"/> object from which to derive IMb barcode identifier.</param>
        /// <param name="serviceTypeId"><see cref="ServiceTypeId"/> object from which to derive IMb service type identifier.</param>
        /// <param name="mailerId"><see cref="MailerId"/> object from which to derive IMb mailer identifier.</param>
        /// <param name="serialNumber">IMb serial number appropriate for the selected IMb type.</param>
        /// <param name="destinationZip"><see cref="ZipCode"/> object from which to derive IMb destination zip code informatino.</param>
        /// <param name="deliveryPoint"><see cref="DeliveryPoint"/> object from which to derive IMb delivery point information.</param>
        public Imb(BarcodeId barcodeId, ServiceTypeId serviceTypeId, MailerId mailerId, long serialNumber, ZipCode destinationZip = null, DeliveryPoint deliveryPoint = null)
        {
            // Validation runs before any property is assigned, so a bad argument leaves no partly
            // built object. A null ZIP or delivery point passes here and is replaced below.
            ThrowOnBadConstructorArguments(barcodeId, serviceTypeId, mailerId, serialNumber, destinationZip, deliveryPoint);

            BarcodeId = barcodeId ?? new BarcodeId();
            ServiceTypeId = serviceTypeId ?? new ServiceTypeId();
            MailerIdentifier = mailerId ?? new MailerId();
            SerialNumber = serialNumber;
            // A missing ZIP becomes an empty ZipCode, so RoutingCode reads its empty form instead
            // of dereferencing null.
            DestinationZip = destinationZip ?? new ZipCode();
            DeliveryPoint = deliveryPoint ?? new DeliveryPoint();
        }
        /// <summary>
        /// Explicit constructor used to parse a string of 20-31 digits.
        /// </summary>
        /// <param name="barcodeDigits">Text digits encoded by barcode.</param>
        /// <param name="throwExceptions">If false, constructor will not throw any exceptions and keeps default values for invalid input.</param>
        public Imb(string barcodeDigits, bool throwExceptions = true)
        {
            // Sets default values.
            SetDefaultValues();
            // With throwExceptions false, every rejection returns early and leaves the defaults
            // from SetDefaultValues, which produce an invalid object.
            if (barcodeDigits == null)
            {
                if (throwExceptions)
                {
                    throw new ArgumentNullException("barcodeDigits");
                }
                else
                {
                    return;
                }
            }

            // Check valid digit string length for an IMb barcode
            if (barcodeDigits.Length < 20 || barcodeDigits.Length > 31)
            {
                if (throwExceptions)
                {
                    throw new ArgumentException("Barcode is an invalid length for an IMb.", "barcodeDigits");
                }
                else
                {
                    return;
                }
            }

            BarcodeId = BarcodeId.Create(barcodeDigits.Substring(0, BarcodeId.BarcodeIdLength));
            ServiceTypeId = ServiceTypeId.Create(barcodeDigits.Substring(BarcodeId.BarcodeIdLength, ServiceTypeId.StidLength));
            // The first mailer ID digit, at index 5, selects the layout: "9" means a 9-digit MID
            // with a 6-digit serial, and any other digit means a 6-digit MID with a 9-digit
            // serial. Both layouts end at index 20.
            if (barcodeDigits.Substring(MailerId.MAILER_ID_TYPE_INDEX, 1) == MailerId.MAILER_ID_TYPE_9)
            {
                MailerIdentifier = MailerId.Create(barcodeDigits.Substring(MailerId.MAILER_ID_TYPE_INDEX, MailerId.NINE_DIGIT_ID_LENGTH));
                if (long.TryParse(barcodeDigits.Substring(14, 6), out long n))
                {
                    SerialNumber = n;
                }
                else
                {
                    // A non-numeric serial is stored as -1 so IsValid turns false without
                    // throwing, even when throwExceptions is true.
                    SerialNumber = -1;
                }
            }
            else
            {
                MailerIdentifier = MailerId.Create(barcodeDigits.Substring(MailerId.MAILER_ID_TYPE_INDEX, MailerId.SIX_DIGIT_ID_LENGTH));
                if (long.TryParse(barcodeDigits.Substring(11, 9), out long n))
                {
                    SerialNumber = n;
                }
                else
                {
                    SerialNumber = -1;
                }
            }
            if (barcodeDigits.Length > 20)
            {
                // Any routing length from 1 to 11 is split here. Lengths of 9 or fewer go to the
                // ZIP whole, and ZipCode.Create decides whether they are usable.
                string routing = barcodeDigits.Substring(20);
                if (routing.Length <= 9)
                {
                    DestinationZip = ZipCode.Create(routing);
                    DeliveryPoint = new DeliveryPoint();
                }
                else
                {
                    DestinationZip = ZipCode.Create(routing.Substring(0, 9));
                    // Example: routing "12345678901" splits into ZIP "123456789" and delivery
                    // point "01".
                    DeliveryPoint = DeliveryPoint.Create(routing.Substring(9));
                }
            }
            else
            {
                DestinationZip = new ZipCode();
                DeliveryPoint = new DeliveryPoint();
            }
        }

        /// <summary>
        /// Creates <see cref="Imb"/> object from parsed barcode digits.
        /// </summary>
        /// <param name="barcodeDigits">Text digits from barcode.</param>
        public static Imb Create(string barcodeDigits)
        {
            // This factory never throws for bad digits; callers must check IsValid or the empty
            // BarcodeDigits.
            return new Imb(barcodeDigits, false);
        }

        /// <summary>
        /// Internal static helper method that builders call to throw exceptions
        /// when necessary for incorrect constructor arguments.
        /// </summary>
        /// <param name="barcodeId">Pass-thru parameter for <see cref="BarcodeId"/> object.</param>
        /// <param name="serviceTypeId">Pass-thru parameter for <see cref="ServiceTypeId"/> object.</param>
        /// <param name="mailerId">Pass-thru parameter for <see cref="MailerId"/> object.</param>
        /// <param name="serialNumber">Pass-thru parameter for serial number.</param>
        /// <param name="destinationZip">Pass-through parameter for <see cref="ZipCode"/> object.</param>
        /// <param name="deliveryPoint">Pass-through parameter for <see cref="DeliveryPoint"/> object.</param>
        internal static void ThrowOnBadConstructorArguments(BarcodeId barcodeId, ServiceTypeId serviceTypeId, MailerId mailerId, long serialNumber, ZipCode destinationZip = null, DeliveryPoint deliveryPoint = null)
        {
            if (barcodeId == null)
            {
                throw new ArgumentNullException("barcodeId");
            }
            if (!barcodeId.IsValidForm)
            {
                throw new ArgumentException("barcodeId");
            }

            if (serviceTypeId == null)
            {
                throw new ArgumentNullException("serviceTypeId");
            }
            if (!serviceTypeId.IsValidForm)
            {
                throw new ArgumentException("serviceTypeId");
            }

            if (mailerId == null)
            {
                throw new ArgumentNullException("mailerId");
            }
            if (!mailerId.IsValidForm)
            {
                throw new ArgumentException("mailerId");
            }

            // A null or blank ZIP is allowed, because routing is optional. Only a ZIP that has
            // content but fails its form check is rejected.
            if (destinationZip != null && destinationZip.ValidationStatus != ZipCodeValidationStatus.IsNull && destinationZip.ValidationStatus != ZipCodeValidationStatus.IsBlank && !destinationZip.IsValidForm)
            {
                throw new ArgumentException("destinationZip");
            }

            if (serialNumber < 0)
            {
                throw new ArgumentOutOfRangeException("serialNumber");
            }
            // The overflow check always uses the Piece layout, where serial width is 15 minus the
            // MID length, so a 9-digit MID caps the serial at 999999.
            if (ImbType.Piece.SerialNumberOverflow(serialNumber, mailerId))
            {
                throw new ArgumentOutOfRangeException("serialNumber");
            }

            // As with the ZIP, a blank delivery point is allowed and only a malformed one is
            // rejected.
            if (deliveryPoint != null && deliveryPoint.ValidationStatus != DeliveryPointValidationStatus.IsNull && deliveryPoint.ValidationStatus != DeliveryPointValidationStatus.IsBlank && !deliveryPoint.IsValidForm)
            {
                throw new ArgumentException("deliveryPoint");
            }
        }

        /// <summary>
        /// Increments current serial number and returns current object, or restarts at one if beyond serial number range.
        /// Optionally, the route code can be changed simultaneously.
        /// </summary>
        /// <param name="destinationZip">Zip-code (with or without ZIP+4) to be encoded onto the next IMb.</param>
        /// <param name="deliveryPoint">Delivery point information (if available) to be encoded onto the next IMb.</param>
        public Imb Next(ZipCode destinationZip, DeliveryPoint deliveryPoint = null)
        {
            // The serial wraps to 1 rather than 0, because IsValid treats 0 as invalid.
            long n = SerialNumber + 1;
            if (SerialNumberOverflow(n))
            {
                n = 1;
            }

            // As in the constructor, a missing ZIP or delivery point becomes an empty one, so
            // RoutingCode reads its empty form instead of dereferencing null.
            DestinationZip = destinationZip ?? new ZipCode();
            SerialNumber = n;
            // This mutates and returns the same instance, so any reference kept from an earlier
            // call sees the new serial.
            DeliveryPoint = deliveryPoint ?? new DeliveryPoint();

            return this;
        }

        /// <summary>
        /// Resets serial number to a starting value and returns current object.
        /// Optionally, the route code can be changed simultaneously.
        /// </summary>
        /// <param name="destinationZip">Zip-code (with or without ZIP+4) to be encoded onto the next IMb.</param>
        /// <param name="serialNumber">IMb serial number appropriate for the selected IMb type.</param>
        /// <param name="deliveryPoint">Delivery point information (if available) to be encoded onto the next IMb.</param>
        public Imb Next(ZipCode destinationZip, long serialNumber, DeliveryPoint deliveryPoint = null)
        {
            // Unlike the other overload, this one rejects an overflowing serial instead of
            // wrapping it. Zero is accepted here but makes IsValid false.
            if (serialNumber < 0 || SerialNumberOverflow(serialNumber))
            {
                throw new ArgumentOutOfRangeException("serialNumber");
            }

            DestinationZip = destinationZip ?? new ZipCode();
            SerialNumber = serialNumber;
            DeliveryPoint = deliveryPoint ?? new DeliveryPoint();

            return this;
        }

        /// <summary>
        /// Private helper method that checks whether a serial number exceeds the serial length.
        /// </summary>
        /// <param name="serialNumber">IMb serial number appropriate for the selected IMb type.</param>
        private bool SerialNumberOverflow(long serialNumber)
        {
            // Overflow is measured by decimal digit count. Example: with a 9-digit serial width,
            // 999999999 fits and 1000000000 overflows.
            return serialNumber.ToString().Length > SerialLength;
        }
    }
}
