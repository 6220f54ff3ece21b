using SolleVo.Presort.Utility;

namespace SolleVo.Presort.Imb
{
	/// <summary>
	/// USPS channel application identifier.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Channel application identifiersa are derived directly from <see cref="MailerId"/> by the
	/// amount of digits present when validating.
	/// </para>
	/// </remarks>
	internal enum ChannelApplicationIdentifier
    {
        /// <summary>
        /// Used for 6-digit Mailer Ids.
        /// </summary>
        Commercial6Digit = 93,
        /// <summary>
        /// Used for 9-digit Mailer Ids.
        /// </summary>
        Commercial9Digit = 92,
        /// <summary>
        /// These members are not returned by CommercialChannelApplicationId.
        /// </summary>
        LacTemporary = 900,
        TeamTemporary = 940,
        /// <summary>
        /// Used when the Mailer Id length is neither 6 nor 9 digits.
        /// </summary>
        Legacy = 91
    }

    /// <summary>
    /// These helpers derive a channel application identifier from the MID length alone; the MID
    /// digits themselves are not read.
    /// </summary>
    internal static class ChannelApplicationIdentifierExtensions
    {
        internal static string Digits(this ChannelApplicationIdentifier t)
        {
            // Digits returns the decimal text of the enum value: the digits that begin the
            // package identification code.
            return ((int)t).ToString();
        }

        /// <summary>
        /// Gets USPS channel application identifier represented by the Mailer ID length.
        /// </summary>
        internal static ChannelApplicationIdentifier CommercialChannelApplicationId(this MailerId mailerId)
        {
            switch (mailerId.MailerIdType)
            {
                case MailerIdType.SixDigit:
                    return ChannelApplicationIdentifier.Commercial6Digit;

                case MailerIdType.NineDigit:
                    return ChannelApplicationIdentifier.Commercial9Digit;

                default:
                    // Any MID that is neither 6 nor 9 digits, including a blank default one, maps
                    // to Legacy.
                    return ChannelApplicationIdentifier.Legacy;
            }
        }
    }
}
