/*
 * Builds package barcode strings from a service type, mailer ID, serial number and destination ZIP
 * Code, and classifies the combination as one of the construct codes C01 to C10. The constructor
 * validates its inputs and sets the serial width from the serial type and mailer ID.
 * PackageIdentificationCode pads the serial to that width and appends a check digit, RoutingCode
 * prefixes the ZIP digits, and BarcodeCharacters joins the two. The Next overloads change the ZIP
 * and serial number of the same instance in place instead of making a new one.
 */
using SolleVo.Presort.Utility;
using SolleVo.Usps.PostalCode;
using System;
using System.Text;

namespace SolleVo.Presort.Imb
{
    public class Impb
    {
        /// <summary>
        /// Prefix placed before the ZIP digits in RoutingCode only.
        /// </summary>
        internal const string _applicationIdentifier = "420";
        /// <summary>
        /// Serial digit width, set only by the parameterized constructor (the parameterless one
        /// leaves it at zero); it both pads the serial and bounds it in SerialNumberOverflow.
        /// </summary>
        private readonly int _serialLength;

        public ZipCode DestinationZip { get; private set; }

        public ServiceTypeId ServiceTypeCode { get; private set; }

        public MailerId MailerIdentifier { get; private set; }

        public long SerialNumber { get; private set; } = 1;

        public ImbType SerialType { get; private set; } = ImbType.Impb30;

        public bool IsValid
        {
            get
            {
                // The ZIP Code plays no part here, and a serial number of zero, which the
                // constructor accepts, makes the instance invalid.
                return (ServiceTypeCode.IsValidForm && MailerIdentifier.IsValidForm && (SerialNumber > 0));
            }
        }

        public string RoutingCode
        {
            get
            {
                var zipDigits = ZipDigits(DestinationZip, SerialType);
                // Not gated by IsValid; a blank ZIP drops the whole routing code rather than
                // emitting the prefix alone.
                if (string.IsNullOrWhiteSpace(zipDigits)) return "";
                return _applicationIdentifier + zipDigits;
            }
        }

        public string PackageIdentificationCode
        {
            get
            {
                if (!IsValid) return "";

                StringBuilder returnValue = new StringBuilder();

                returnValue.Append(ChannelApplicationIdentifierExtensions.Digits(MailerIdentifier.CommercialChannelApplicationId()));
                returnValue.Append(ServiceTypeCode.ToString());
                returnValue.Append(MailerIdentifier.ToString());
                // With a width of 6, serial 42 is written as 000042.
                returnValue.Append(SerialNumber.ToString().PadLeft(_serialLength, '0'));
                // The check digit covers every character appended above, so it must come last.
                returnValue.Append(Utility.Utility.Mod10WeightedCheckDigit(returnValue.ToString()));

                return returnValue.ToString();
            }
        }

        public string BarcodeCharacters
        {
            get
            {
                if (!IsValid) return "";
                // With no ZIP, RoutingCode is empty and only the package code remains.
                return RoutingCode + PackageIdentificationCode;
            }
        }

        public string HumanReadableDigits
        {
            get
            {
                return FormatHumanReadableDigits(PackageIdentificationCode);
            }
        }

        public string ImpbConstruct
        {
            get
            {
                if (!IsValid) return "";
                return ConstructCode(MailerIdentifier, DestinationZip, SerialType);
            }
        }

        public Impb()
        {
            // Blank service type and mailer ID keep IsValid false, so the string properties return
            // empty strings.
            DestinationZip = ZipCode.Create("");
            ServiceTypeCode = ServiceTypeId.Create("");
            MailerIdentifier = MailerId.Create("");
        }

        public Impb(ServiceTypeId serviceTypeCode, MailerId mailerId, ImbType impbSerialType, long serialNumber, ZipCode destinationZip = null)
        {
            ThrowOnBadConstructorArguments(serviceTypeCode, mailerId, impbSerialType, serialNumber, destinationZip);

            ServiceTypeCode = serviceTypeCode ?? new ServiceTypeId();
            MailerIdentifier = mailerId ?? new MailerId();
            SerialType = impbSerialType;
            SerialNumber = serialNumber;
            DestinationZip = destinationZip ?? new ZipCode();
            // Must follow the MailerIdentifier and SerialType assignments, since the width depends
            // on both.
            _serialLength = SerialType.SerialLength(MailerIdentifier);
        }
        internal static void ThrowOnBadConstructorArguments(ServiceTypeId serviceTypeCode, MailerId mailerId, ImbType impbSerialType, long serialNumber, ZipCode destinationZip = null)
        {
            // Checks run in this order, so the exception names the first bad argument;
            // destinationZip is never checked.
            if ((impbSerialType != ImbType.Impb30) && (impbSerialType != ImbType.Impb34))
                throw new ArgumentOutOfRangeException(nameof(impbSerialType));

            if (serviceTypeCode == null)
                throw new ArgumentNullException(nameof(serviceTypeCode));
            if (!serviceTypeCode.IsValidForm)
                throw new ArgumentException(nameof(serviceTypeCode));

            if (mailerId == null)
                throw new ArgumentNullException(nameof(mailerId));
            if (!mailerId.IsValidForm)
                throw new ArgumentException(nameof(mailerId));

            if (serialNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(serialNumber));

            if (impbSerialType.SerialNumberOverflow(serialNumber, mailerId))
                throw new ArgumentOutOfRangeException(nameof(serialNumber));
        }

        public Impb Next(ZipCode destinationZip)
        {
            // Wraps to 1 once the value needs more digits than the width: with width 6, 999999 is
            // followed by 1.
            var next = SerialNumber + 1;
            if (SerialNumberOverflow(next)) next = 1;

            DestinationZip = destinationZip;
            SerialNumber = next;
            return this;
        }
        public Impb Next(ZipCode destinationZip, long serialNumber)
        {
            // Unlike the other overload this throws instead of wrapping, and it accepts zero.
            if (serialNumber < 0) throw new ArgumentOutOfRangeException(nameof(serialNumber));
            if (SerialNumberOverflow(serialNumber)) throw new ArgumentOutOfRangeException(nameof(serialNumber));

            DestinationZip = destinationZip;
            SerialNumber = serialNumber;
            return this;
        }

        /// <summary>
        /// C01: 9-digit domestic ZIP Code, 9-Digit Mailer ID, 30-bit serial number
        /// C02: 5-digit or longer domestic ZIP Code, 9-Digit Mailer ID, 34-bit serial number
        /// C03: 5-digit domestic ZIP Code, 9-Digit Mailer ID, 30-bit serial number
        /// C04: no ZIP Code, 9-Digit Mailer ID, 30-bit serial number
        /// C05: 9-digit domestic ZIP Code, 6-Digit Mailer ID, 30-bit serial number
        /// C06: 5-digit or longer domestic ZIP Code, 6-Digit Mailer ID, 34-bit serial number
        /// C07: 5-digit domestic ZIP Code, 6-Digit Mailer ID, 30-bit serial number
        /// C08: no ZIP Code, 6-Digit Mailer ID, 30-bit serial number
        /// C09: no ZIP Code, 6-Digit Mailer ID, 34-bit serial number
        /// C10: no ZIP Code, 9-Digit Mailer ID, 34-bit serial number
        /// </summary>
        public static string ConstructCode(MailerId mailerId, ZipCode zipcode, ImbType imbType)
        {
            // A null ZIP counts as length zero, selecting one of C04, C08, C09 or C10.
            int zipcodeLength = 0;
            if (zipcode != null) zipcodeLength = zipcode.Zip9.Length;

            return ConstructCode(mailerId.MailerIdType, zipcodeLength, imbType);
        }

        public static string ConstructCode(MailerIdType mailerIdType, int zipcodeLength, ImbType imbType)
        {
            // The Impb34 tests accept any length of at least 5, so five- and nine-digit ZIPs both
            // give C02 or C06. An Undefined MID type, or an Impb30 length other than 0, 5 or 9,
            // falls through to "". Example: a six-digit MID, nine-digit ZIP and Impb34 fail C01 to
            // C05 and return C06.
            if ((mailerIdType == MailerIdType.NineDigit) && (zipcodeLength == 9) && (imbType == ImbType.Impb30))
                return "C01";

            if ((mailerIdType == MailerIdType.NineDigit) && (zipcodeLength >= 5) && (imbType == ImbType.Impb34))
                return "C02";

            if ((mailerIdType == MailerIdType.NineDigit) && (zipcodeLength == 5) && (imbType == ImbType.Impb30))
                return "C03";

            if ((mailerIdType == MailerIdType.NineDigit) && (zipcodeLength == 0) && (imbType == ImbType.Impb30))
                return "C04";

            if ((mailerIdType == MailerIdType.SixDigit) && (zipcodeLength == 9) && (imbType == ImbType.Impb30))
                return "C05";

            if ((mailerIdType == MailerIdType.SixDigit) && (zipcodeLength >= 5) && (imbType == ImbType.Impb34))
                return "C06";

            if ((mailerIdType == MailerIdType.SixDigit) && (zipcodeLength == 5) && (imbType == ImbType.Impb30))
                return "C07";

            if ((mailerIdType == MailerIdType.SixDigit) && (zipcodeLength == 0) && (imbType == ImbType.Impb30))
                return "C08";

            if ((mailerIdType == MailerIdType.SixDigit) && (zipcodeLength == 0) && (imbType == ImbType.Impb34))
                return "C09";

            if ((mailerIdType == MailerIdType.NineDigit) && (zipcodeLength == 0) && (imbType == ImbType.Impb34))
                return "C10";

            return "";
        }

        internal static string ZipDigits(ZipCode zipCode, ImbType impbSerialType)
        {
            if (zipCode == null) return "";

            // Impb34 uses Zip5; every other serial type uses Zip9.
            if (impbSerialType == ImbType.Impb34)
            {
                return zipCode.Zip5;
            }

            return zipCode.Zip9;
        }

        internal static string FormatHumanReadableDigits(string unformatted)
        {
            StringBuilder returnValue = new StringBuilder();
            int counter = 0;

            // Adds a space after every fourth character, so "12345678901" becomes "1234 5678 901".
            // TrimEnd drops the trailing space when the length is a multiple of four.
            foreach (var digit in unformatted)
            {
                returnValue.Append(digit);
                ++counter;

                if (counter > 3)
                {
                    counter = 0;
                    returnValue.Append(' ');
                }
            }
            return returnValue.ToString().TrimEnd();
        }

        private bool SerialNumberOverflow(long serialNumber)
        {
            // Compares the decimal digit count, not the numeric value.
            return (serialNumber.ToString().Length > _serialLength);
        }
    }
}
