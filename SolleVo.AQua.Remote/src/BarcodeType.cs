using System;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Possible values for Barcoding Type.
    /// </summary>
   /// <remarks>
   /// Internal use. Used with Enhance, Certified Mail, and most Barcoding/Presort parameters.
   /// </remarks>
   public enum BarcodeType : int
    {
        /// <summary>
        /// These integers are shared with the service, and gaps such as 1001–1005 are unused, so
        /// values must keep their numbers rather than be made consecutive.
        /// </summary>
        IMB_31digit = 1000,
        UCC_EAN_Code128Chkdgt = 1006,
        UCC_EAN_Code128NoChkdgt = 1012,
        IMB_65chars_All_Caps_ADFT = 1014,
        IMB_65chars_Alternating_Case_AdFt = 1015,
        IMB_Both_31_65_All_Caps_ADFT = 1016,
        IMB_Both_31_65_Alternating_Case_AdFt = 1017,
        /// <summary>
        /// The IMpb mailer ID and serial widths pair to fixed totals: 9+11 and 6+14 give 20 digits,
        /// while 9+7 and 6+10 give 16.
        /// </summary>
        IMpb_9digit_MailerID_11digit_Serial = 1018,
        IMpb_9digit_MailerID_7digit_Serial = 1019,
        IMpb_6digit_MailerID_14digit_Serial = 1020,
        IMpb_6digit_MailerID_10digit_Serial = 1021,
   }
}
