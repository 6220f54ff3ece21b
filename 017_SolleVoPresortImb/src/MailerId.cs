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
        SixDigitInvalidStartingDigit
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
                        if(asInt.ToString().Length > length)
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
    public static class MailerIdErrorExtensions
    {
        /// <summary>
        /// As an extension named ToString, this is hidden by Enum.ToString for instance-style calls
        /// and runs only when called statically.
        /// </summary>
        public static string ToString(this MailerIdValidationStatus t)
        {
            switch (t)
            {
                case MailerIdValidationStatus.IsNull:
                    return "Mailer ID cannot be null.";

                case MailerIdValidationStatus.IsBlank:
                    return "Mailer ID cannot be blank.";

                case MailerIdValidationStatus.NonDigits:
                    return "Mailer ID can contain only digits.";

                case MailerIdValidationStatus.LengthInvalid:
                    return $"Mailer ID must have length {MailerIdType.SixDigit.Length()} or {MailerIdType.NineDigit.Length()}.";

                case MailerIdValidationStatus.NineDigitInvalidStartingDigit:
                    return $"Mailer ID of length {MailerIdType.NineDigit.Length()} must start with '9'.";

                case MailerIdValidationStatus.SixDigitInvalidStartingDigit:
                    return $"Mailer ID of length {MailerIdType.SixDigit.Length()} cannot start with '9'.";

                default:
                    return "";
            }
        }
    }
}
