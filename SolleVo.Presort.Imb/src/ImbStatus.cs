/*
 * Turns identifier validation statuses into readable error messages, with one static extension
 * class per status enum. Each method switches on the status and returns a fixed sentence. Length
 * messages are built from the length constants of the matching identifier class, so the text stays
 * in step with the checks. Any status without a case, including ValidForm, yields an empty string.
 */
using System;

namespace SolleVo.Presort.Imb
{
    public static class BarcodeIdValidationStatusExtensions
    {
        /// <summary>
        /// This extension is never reached by an ordinary t.ToString() call, because the instance
        /// Enum.ToString wins; it must be called as a static method.
        /// </summary>
        public static string ToString(this BarcodeIdValidationStatus t)
        {
            // Validate checks null, then blank, then non-digits, then length, and stops at the
            // first failure, so only one of these messages applies to a given string.
            switch (t)
            {
                case BarcodeIdValidationStatus.IsNull: return "Barcode Identifier cannot be null.";
                case BarcodeIdValidationStatus.IsBlank: return "Barcode Identifier cannot be blank.";
                case BarcodeIdValidationStatus.NonDigits: return "Barcode Identifier can contain only digits.";
                // The length message reports the exact required length, not a maximum.
                case BarcodeIdValidationStatus.LengthInvalid: return string.Format("{0} must have length {1}.", "Barcode Identifier", BarcodeId.MAX_DIGILTS);
                // ValidForm has no case and lands here, so an empty message means the identifier
                // passed its form check.
                default: return "";
            }
        }
    }

    public static class ServiceTypeIdValidationStatusExtensions
    {
        /// <summary>
        /// As with the barcode ID message, this is reached only as a static call, such as
        /// ServiceTypeIdValidationStatusExtensions.ToString(status).
        /// </summary>
        public static string ToString(this ServiceTypeIdValidationStatus t)
        {
            switch (t)
            {
                case ServiceTypeIdValidationStatus.IsNull: return "Service Type Identifier cannot be null.";
                case ServiceTypeIdValidationStatus.IsBlank: return "Service Type Identifier cannot be blank.";
                case ServiceTypeIdValidationStatus.NonDigits: return "Service Type Identifier can contain only digits.";
                // With MAX_DIGITS at 3, this reads "Service Type Identifier must have length 3.";
                // Validate rejects any other length, shorter or longer.
                case ServiceTypeIdValidationStatus.LengthInvalid: return string.Format("{0} must have length {1}.", "Service Type Identifier", ServiceTypeId.MAX_DIGITS);
                case ServiceTypeIdValidationStatus.FirstDigitMissing: return "Service Type Identifier first digit missing.";
                case ServiceTypeIdValidationStatus.FirstDigitInvalid: return "Service Type Identifier first digit invalid.";
                case ServiceTypeIdValidationStatus.SecondDigitMissing: return "Service Type Identifier second digit missing.";
                case ServiceTypeIdValidationStatus.SecondDigitInvalid: return "Service Type Identifier second digit invalid.";
                case ServiceTypeIdValidationStatus.ThirdDigitMissing: return "Service Type Identifier third digit missing.";
                case ServiceTypeIdValidationStatus.ThirdDigitInvalid: return "Service Type Identifier third digit invalid.";
                default: return "";
            }
        }
    }

    public static class MailerIdValidationStatusExtensions
    {
        public static string ToString(this MailerIdValidationStatus t)
        {
            switch (t)
            {
                case MailerIdValidationStatus.IsNull: return "Mailer Identifier cannot be null.";
                case MailerIdValidationStatus.IsBlank: return "Mailer Identifier cannot be blank.";
                case MailerIdValidationStatus.NonDigits: return "Mailer Identifier can contain only digits.";
                // Both lengths come from MailerId constants, giving "Mailer Identifier must have
                // length 6 or 9."; Validate accepts exactly these two lengths.
                case MailerIdValidationStatus.LengthInvalid: return string.Format("{0} must have length {1} or {2}.", "Mailer Identifier", MailerId.SIX_DIGIT_ID_LENGTH, MailerId.NINE_DIGIT_ID_LENGTH);
                case MailerIdValidationStatus.NineDigitInvalidStartingDigit: return string.Format("{0} of length {1} must start with '9'.", "Mailer Identifier", MailerId.NINE_DIGIT_ID_LENGTH);
                case MailerIdValidationStatus.SixDigitInvalidStartingDigit: return string.Format("{0} of length {1} cannot start with '9'.", "Mailer Identifier", MailerId.SIX_DIGIT_ID_LENGTH);
                case MailerIdValidationStatus.NotInDb: return "Mailer Identifier does not validate against database records.";
                case MailerIdValidationStatus.NotActive: return "Mailer Identifier is not Active.";
                // These two messages match their member names; still rely on the enum value, not
                // on the text.
                case MailerIdValidationStatus.ExpireWarning: return "Mailer Identifier is within the grace period.";
                case MailerIdValidationStatus.Expired: return "Mailer Identifier is expired.";
                // Validates is a different member from ValidForm; ValidForm has no case here and
                // returns an empty string.
                case MailerIdValidationStatus.Validates: return "Mailer Identifier is has valid form and is authorized on USPS databases.";
                default: return "";
            }
        }
    }

    public static class CustomerRegistrationIdValidationStatusExtensions
    {
        public static string ToString(this CustomerRegistrationIdValidationStatus t)
        {
            switch (t)
            {
                // A null identifier gets the first message, and an empty or whitespace-only one
                // gets the second, because Validate trims before comparing with "".
                case CustomerRegistrationIdValidationStatus.IsNull: return "Customer Registration Identifier cannot be null.";
                case CustomerRegistrationIdValidationStatus.IsBlank: return "Customer Registration Identifier cannot be blank.";
                case CustomerRegistrationIdValidationStatus.NonDigits: return "Customer Registration Identifier can contain only digits.";
                // This identifier has a maximum length, not an exact one, unlike the other
                // identifiers.
                case CustomerRegistrationIdValidationStatus.LengthInvalid: return string.Format("{0} cannot exceed length {1}.", "Customer Registration Identifier", CustomerRegistrationId.MAX_DIGITS);
                default: return "";
            }
        }
    }

    public static class DeliveryPointValidationStatusExtensions
    {
        public static string ToString(this DeliveryPointValidationStatus t)
        {
            switch (t)
            {
                // Imb.ThrowOnBadConstructorArguments lets IsNull and IsBlank through, so Imb
                // treats a delivery point with either status as absent rather than as an error.
                case DeliveryPointValidationStatus.IsNull: return "Delivery Point cannot be null.";
                case DeliveryPointValidationStatus.IsBlank: return "Delivery Point cannot be blank.";
                case DeliveryPointValidationStatus.NonDigits: return "Delivery Point can contain only digits.";
                // DeliveryPoint.MAX_DIGILTS is 2, so the text reads "Delivery Point must have
                // length 2."; a 1- or 3-character code gets this message.
                case DeliveryPointValidationStatus.LengthInvalid: return string.Format("{0} must have length {1}.", "Delivery Point", DeliveryPoint.MAX_DIGILTS);
                default: return "";
            }
        }
    }
}
