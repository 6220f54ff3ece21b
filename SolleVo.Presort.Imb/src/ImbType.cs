using System;
using System.ComponentModel;

namespace SolleVo.Presort.Imb
{
    /// <summary>
    /// IMb type.
    /// </summary>
    /// <remarks>
    /// Serial number lenght is dependant on type and MailerId length.
    /// </remarks>
    public enum ImbType
    {
        /// <summary>
        /// Mail pieces such as letters and flats.
        /// </summary>
        [Description("Pieces")]
        Piece = 1,

        /// <summary>
        /// Mail containers.
        /// </summary>
        [Description("Containers")]
        Container = 4,

        /// <summary>
        /// Pallets.
        /// </summary>
        [Description("Pallets")]
        Pallet = 5,

        /// <summary>
        /// Same as Pallet, but encodes alphanumeric MIDs and serial numbers.
        /// </summary>
        [Description("Special Handling")]
        PalletAlphaNum = 6,

        /// <summary>
        /// The 30-digit IMpb (5-digit ZIP required).
        /// First 5-digits of routing code encoded onto IMpb.
        /// </summary>
        [Description("5-digit Impb")]
        Impb30 = 2,

        /// <summary>
        /// Alias names share values, so ImpbShortSerial and Impb30 are the same member.
        /// </summary>
        ImpbShortSerial = Impb30,

        /// <summary>
        /// The 34-digit IMpb (ZIP + 4 required).
        /// First 9-digits as routing code encoded onto IMpb.
        /// </summary>
        [Description("9-digit Impb")]
        Impb34 = 3,
        ImpbLongSerial = Impb34,

        /// <summary>
        /// ImbType enum value prior to value assignment via <see cref="ImbTypeExtensions.FromBarcodeTypeId"/> or <see cref="ImbTypeExtensions.FromBarcodeTypeCode"/>
        /// </summary>
        [Description("Undefined")]
        Undefined = 0
    }

    /// <summary>
    /// These offsets and lengths describe where each IMb type's fields sit in the digit string.
    /// They are combined by adding, so changing one value moves every field derived from it.
    /// </summary>
    public static class ImbTypeExtensions
    {
        /// <summary>
        /// The relative index of the first digit of mailer id/router within the input text string.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine barcode start index position</param>
        /// <param name="hasZip4">Flag is true when zip codes include the 4-digit plus-4 suffix; false implies 5-digit zip codes</param>
        /// <exception cref="NotImplementedException">System.NotImplementedException if given unexpected <see cref="ImbType"/> input value.</exception>
        /// <returns>Index of the mailer id/router of input text.</returns>
        public static int MidStartIndex(this ImbType imbType, bool hasZip4 = false)
        {
            switch (imbType)
            {
                case ImbType.Piece:
                    return MailerId.MAILER_ID_TYPE_INDEX;

                case ImbType.Container:
                    return 9;

                case ImbType.Pallet:
                case ImbType.PalletAlphaNum:
                    return 3;

                case ImbType.Impb30:
                    // For Impb30, a ZIP+4 input moves the MID four positions further than a
                    // 5-digit ZIP does.
                    return 13 + (hasZip4 ? 4 : 0);

                case ImbType.Impb34:
                    return 13;

                default:
                    // Undefined and any unlisted value throw, so callers must map the type first.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The combined length of the mailer id and serial digits/characters within the input text string.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine combined mailer id and serial number character length</param>
        /// <exception cref="NotImplementedException">System.NotImplementedException if given unexpected <see cref="ImbType"/> input value.</exception>
        /// <returns>Combined length of the mailer id and serial number.</returns>
        public static int MidSerialLength(this ImbType imbType)
        {
            // Each value is the MID length plus the serial length. Example: Piece with a 6-digit
            // MID leaves 15 - 6 = 9 serial digits, and with a 9-digit MID leaves 6.
            switch (imbType)
            {
                case ImbType.Piece:
                    return 15;

                case ImbType.Container:
                    return 14;

                case ImbType.Pallet:
                case ImbType.PalletAlphaNum:
                    return 18;

                case ImbType.Impb30:
                    return 16;

                case ImbType.Impb34:
                    return 20;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The relative start index of the serial digits/characters within the input text string.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine serial number start index position</param>
        /// <param name="midType">Either 6 or 9-digit mailer id</param>
        /// <param name="hasZip4">Flag is true when zip codes include the 4-digit plus-4 suffix; false implies 5-digit zip codes</param>
        /// <exception cref="NotImplementedException">System.NotImplementedException if given unexpected <see cref="ImbType"/> input value.</exception>
        /// <returns>Index of the serial number within the input text.</returns>
        public static int SerialStartIndex(this ImbType imbType, MailerIdType midType, bool hasZip4 = false)
        {
            if (midType == MailerIdType.SixDigit || midType == MailerIdType.NineDigit)
            {
                // Example: Piece with a 9-digit MID gives 5 + 9 = 14, the serial index that Imb
                // uses when parsing.
                return imbType.MidStartIndex(hasZip4) + midType.Length();
            }
            else
            {
                // An unknown MID type returns 0 instead of throwing, so a zero result must not be
                // read as a real position.
                return 0;
            }
        }

        /// <summary>
        /// The relative start index of the serial digits/characters within the input text string.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine serial number start index position</param>
        /// <param name="midLength">Either 6 or 9-digit mailer id</param>
        /// <param name="hasZip4">Flag is true when zip codes include the 4-digit plus-4 suffix; false implies 5-digit zip codes</param>
        /// <exception cref="NotImplementedException">System.NotImplementedException if given unexpected <see cref="ImbType"/> input value.</exception>
        /// <returns>Index of the serial number within the input text.</returns>
        public static int SerialStartIndex(this ImbType imbType, int midLength, bool hasZip4 = false)
        {
            if (midLength == MailerId.SIX_DIGIT_ID_LENGTH || midLength == MailerId.NINE_DIGIT_ID_LENGTH)
            {
                return imbType.MidStartIndex(hasZip4) + midLength;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Computed serial length in characters.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine serial number character length</param>
        /// <param name="mailerId"><see cref="MailerId"/> object from which to derive length of the serial number.</param>
        /// <returns>IMb serial number length in characters.</returns>
        public static int SerialLength(this ImbType imbType, MailerId mailerId)
        {
            // A null mailer ID gives length 0, so any serial is then reported as overflowing.
            if (mailerId == null) { return 0; }
            return imbType.SerialLength(mailerId.MailerIdType.Length());
        }

        /// <summary>
        /// Computed serial length in characters.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine serial number character length</param>
        /// <param name="midLength">6 or 9 length of mailer id</param>
        /// <returns>IMb serial number length in characters.</returns>
        public static int SerialLength(this ImbType imbType, int midLength)
        {
            if (midLength == MailerId.SIX_DIGIT_ID_LENGTH || midLength == MailerId.NINE_DIGIT_ID_LENGTH)
            {
                // Example: Impb34 with a 6-digit MID gives 20 - 6 = 14, which matches the
                // "14-digit serial" description below.
                return imbType.MidSerialLength() - midLength;
            }
            else
            {
                // A MID that is not 6 or 9 digits gives a serial length of 0, which makes any
                // serial count as overflow.
                return 0;
            }
        }
        /// <summary>
        /// Helper method to avoid implementing signature redundancy across multiple objects.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine overflow</param>
        /// <param name="serialNumber"> IMb serial number appropriate for the selected IMb type.</param>
        /// <param name="mailerId"><see cref="MailerId"/> object from which to derive length of the serial number.</param>
        /// <returns> True if serial number is too large.</returns>
        public static bool SerialNumberOverflow(this ImbType imbType, long serialNumber, MailerId mailerId)
        {
            // The digit count of a negative serial includes its minus sign; callers reject
            // negatives before calling this.
            return serialNumber.ToString().Length > imbType.SerialLength(mailerId);
        }

        /// <summary>
        /// If supplied serial number overflows, returns a one for a fresh count;
        /// otherwise simply increments serial number by one and returns value.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine serial number length</param>
        /// <param name="lastSerialNumber">Serial number for which to derive next serial number</param>
        /// <param name="mailerId"><see cref="MailerId"/> object from which to derive length of the serial number.</param>
        /// <returns>Serial number adjusted for overflow check.</returns>
        public static long NextSerialNumber(this ImbType imbType, long lastSerialNumber, MailerId mailerId)
        {
            // The increment acts on the local copy only; the caller's variable is not changed.
            long n = ++lastSerialNumber;
            if (imbType.SerialNumberOverflow(n, mailerId))
            {
                // The sequence restarts at 1 rather than 0, matching Imb.Next.
                return 1;
            }
            return n;
        }

        /// <summary>
        /// Determines whether the ImbType allows for encoding to alphanumeric serial numbers.
        /// </summary>
        /// <param name="imbType">ImbType for which to determine special handling capability</param>
        /// <returns>True if type allows for alphanumeric serial number; otherwise false.</returns>
        public static bool AllowAlphaSerial(this ImbType imbType)
        {
            switch (imbType)
            {
                case ImbType.PalletAlphaNum:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Reverse-maps USPS metadata barcode type ids to ImbType.
        /// </summary>
        /// <param name="barcodeTypeId">USPS metadata barcode type id.</param>
        /// <returns><see cref="ImbType"/></returns>
        public static ImbType FromBarcodeTypeId(int? barcodeTypeId)
        {
            if (barcodeTypeId.HasValue)
            {
                // Any id not listed falls through to Undefined.
                switch (barcodeTypeId.GetValueOrDefault())
                {
                    case 1018:
                    case 1020:
                        return ImbType.Impb34;

                    case 1019:
                    case 1021:
                        return ImbType.Impb30;

                    case 1000:
                    case 1016:
                    case 1017:
                        return ImbType.Piece;
                }
            }
            return ImbType.Undefined;
        }

        /// <summary>
        /// Reverse-maps USPS metadata barcode type codes to ImbType.
        /// </summary>
        /// <param name="code">USPS metadata barcode type code.</param>
        /// <returns><see cref="ImbType"/></returns>
        public static ImbType FromBarcodeTypeCode(string code)
        {
            // A null code throws NullReferenceException here; case and surrounding spaces are
            // ignored.
            switch (code.ToUpperInvariant().Trim())
            {
                case "IMPBMID6SER10":
                case "IMPBMID9SER7":
                    return ImbType.Impb30;

                case "IMPBMID6SER14":
                case "IMPBMID9SER11":
                    return ImbType.Impb34;

                case "IMBDIGITSCAPSCHARS":
                case "IMBDIGITSALTCHARS":
                case "IMBDIGITSNOCHARS":
                    return ImbType.Piece;

                default:
                    return ImbType.Undefined;
            }
        }

        public static string GetImpbDescription(this ImbType imbType, MailerIdType mailerIdType)
        {
            if (imbType == ImbType.Impb34 || imbType == ImbType.Impb30)
            {
                switch (mailerIdType)
                {
                    case MailerIdType.SixDigit:
                        // These serial widths equal MidSerialLength minus the MID length, so
                        // change both together.
                        return "IMpb 6-digit Mailer ID and " + (imbType == ImbType.Impb34 ? "14" : "10") + "-digit serial";

                    case MailerIdType.NineDigit:
                        return "IMpb 9-digit Mailer ID and " + (imbType == ImbType.Impb34 ? "11" : "7") + "-digit serial";
                }

                // An IMpb type with an undefined MID type still gets a generic label; non-IMpb
                // types get an empty string.
                return "IMpb";
            }

            return "";
        }
    }
}
