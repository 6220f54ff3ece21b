/*
 * Decides whether a piece's dimensions and weight qualify it as a letter, a machinable letter or a
 * flat for a given mail class. The result is an empty string on success, or an English reason for
 * the first test that fails. qualifies normalizes the shape and class and sends the work to Letter
 * or Flat, which test the dimensions through Range in a fixed order and stop at the first reason.
 * Show formats every number with the invariant culture, so messages read the same in every locale.
 */
using System;
using System.Globalization;

namespace SolleVo.Presort.Categorize
{
    /// <summary>
    /// Checks a mail piece against the USPS letter and flat size rules (DMM 201). Dimensions are in
    /// inches: height is the side perpendicular to the address, length the side parallel to it.
    /// Weight is in ounces.
    /// </summary>
    public class Categorize
    {
        private const decimal cLetterMinHeight = 3.5m;
        private const decimal cLetterMaxHeight = 6.125m;
        private const decimal cLetterMinLength = 5m;
        private const decimal cLetterMaxLength = 11.5m;
        private const decimal cLetterMinThickness = 0.007m;
        private const decimal cLetterMaxThickness = 0.25m;
        /// <summary>
        /// When iPostcard is positive, the postcard maxima replace the letter maxima, while the
        /// letter minimums stay in force.
        /// </summary>
        private const decimal cPostcardMaxHeight = 4.25m;
        private const decimal cPostcardMaxLength = 6m;
        private const decimal cPostcardMaxThickness = 0.016m;
        /// <summary>
        /// Minimum thickness for a machinable piece larger than 4.25 by 6 in.
        /// </summary>
        private const decimal cMachinableMinThicknessLarge = 0.009m;
        private const decimal cMachinableMinAspect = 1.3m;
        private const decimal cMachinableMaxAspect = 2.5m;
        /// <summary>
        /// First-Class letters may weigh up to 3.5 oz; every other class uses 3.3 oz.
        /// </summary>
        private const decimal cFirstClassLetterMaxWeight = 3.5m;
        private const decimal cLetterMaxWeight = 3.3m;
        private const decimal cFlatMaxHeight = 12m;
        private const decimal cFlatMaxLength = 15m;
        private const decimal cFlatMaxThickness = 0.75m;
        private const decimal cAutomationFlatMinHeight = 5m;
        private const decimal cAutomationFlatMinLength = 6m;
        private const decimal cAutomationFlatMinThickness = 0.009m;
        private const decimal cFirstClassFlatMaxWeight = 13m;
        private const decimal cMarketingFlatMaxWeight = 16m;
        private const decimal cBoundPrintedMatterMaxWeight = 240m;

        /// <summary>
        /// Returns "" when the piece qualifies for the shape, else the reason it does not.
        /// </summary>
        /// <param name="sRule">"MACHINABLE LETTER", "LETTER" or "FLAT".</param>
        /// <param name="dHeight">Height in inches.</param>
        /// <param name="dLength">Length in inches.</param>
        /// <param name="dThickness">Thickness in inches.</param>
        /// <param name="dWeight">Weight in ounces.</param>
        /// <param name="sMailclass">FIRST, STD, PER or PSVC.</param>
        /// <param name="sMailrate">Rate type, e.g. BPM for Bound Printed Matter.</param>
        /// <param name="iIrregular">Non-zero for an irregular (non-rectangular or non-uniform) piece.</param>
        /// <param name="iPostcard">1 for a postcard, 2 for a double postcard, 0 otherwise.</param>
        /// <param name="bAutomation">Apply the automation limits: a letter must then be machinable,
        /// and a flat must meet the automation minimums and be uniform.</param>
        public string qualifies(string sRule, decimal dHeight, decimal dLength, decimal dThickness, decimal dWeight,
            string sMailclass, string sMailrate, int iIrregular, int iPostcard, bool bAutomation)
        {
            // Shape and class are trimmed and uppercased, so " first " matches FIRST; null counts
            // as empty, and an unknown shape returns a reason rather than throwing.
            string sClass = (sMailclass ?? "").Trim().ToUpperInvariant();

            switch ((sRule ?? "").Trim().ToUpperInvariant())
            {
                case "MACHINABLE LETTER":
                    // MACHINABLE LETTER always applies the machinable tests, while LETTER applies
                    // them only with bAutomation.
                    return Letter(dHeight, dLength, dThickness, dWeight, sClass, iIrregular, iPostcard, true);
                case "LETTER":
                    return Letter(dHeight, dLength, dThickness, dWeight, sClass, iIrregular, iPostcard, bAutomation);
                case "FLAT":
                    return Flat(dHeight, dLength, dThickness, dWeight, sClass, (sMailrate ?? "").Trim().ToUpperInvariant(), iIrregular, bAutomation);
                default:
                    return "Unknown shape: " + sRule;
            }
        }

        private static string Letter(decimal dHeight, decimal dLength, decimal dThickness, decimal dWeight,
            string sClass, int iIrregular, int iPostcard, bool bMachinable)
        {
            bool bCard = iPostcard > 0;
            string sShape = bCard ? "postcard" : "letter";

            // The ?? chain stops at the first dimension out of range, so height is reported before
            // length, and length before thickness.
            string sReason = Range("Height", dHeight, cLetterMinHeight, bCard ? cPostcardMaxHeight : cLetterMaxHeight, sShape)
                ?? Range("Length", dLength, cLetterMinLength, bCard ? cPostcardMaxLength : cLetterMaxLength, sShape)
                ?? Range("Thickness", dThickness, cLetterMinThickness, bCard ? cPostcardMaxThickness : cLetterMaxThickness, sShape);
            if (sReason != null)
                return sReason;

            decimal dMaxWeight = sClass == "FIRST" ? cFirstClassLetterMaxWeight : cLetterMaxWeight;
            if (dWeight > dMaxWeight)
                return "Weight " + Show(dWeight) + " oz is above the " + sShape + " maximum of " + Show(dMaxWeight) + " oz.";

            // A letter that need not be machinable passes here.
            if (!bMachinable)
                return "";

            if (iIrregular > 0)
                return "An irregular piece is not machinable.";

            // The aspect ratio is length over height: 9 by 4 gives 2.25 and passes, while 5 by 4.5
            // gives 1.111 and fails. Range has already held height to at least 3.5, so the
            // division never meets zero.
            decimal dAspect = dLength / dHeight;
            if (dAspect < cMachinableMinAspect || dAspect > cMachinableMaxAspect)
                return "Aspect ratio (length / height) " + Show(Math.Round(dAspect, 3)) + " is outside the machinable range of "
                    + Show(cMachinableMinAspect) + " to " + Show(cMachinableMaxAspect) + ".";

            // Only a piece over 4.25 in high or 6 in long needs 0.009 in; e.g. a 0.008 in piece 5
            // high and 9 long fails, while a 4 by 6 card of 0.008 in passes.
            if ((dHeight > cPostcardMaxHeight || dLength > cPostcardMaxLength) && dThickness < cMachinableMinThicknessLarge)
                return "Thickness " + Show(dThickness) + " in is below the machinable minimum of " + Show(cMachinableMinThicknessLarge)
                    + " in for a piece larger than " + Show(cPostcardMaxHeight) + " by " + Show(cPostcardMaxLength) + " in.";

            return "";
        }

        private static string Flat(decimal dHeight, decimal dLength, decimal dThickness, decimal dWeight,
            string sClass, string sRate, int iIrregular, bool bAutomation)
        {
            // A flat must exceed at least one letter maximum; e.g. 6 × 11 × 0.25 is still
            // letter-sized and is refused.
            if (dHeight <= cLetterMaxHeight && dLength <= cLetterMaxLength && dThickness <= cLetterMaxThickness)
                return "A flat must be higher than " + Show(cLetterMaxHeight) + " in, longer than " + Show(cLetterMaxLength)
                    + " in or thicker than " + Show(cLetterMaxThickness) + " in.";

            // Without automation the minimums are 0, so only the maxima apply.
            string sReason = Range("Height", dHeight, bAutomation ? cAutomationFlatMinHeight : 0m, cFlatMaxHeight, "flat")
                ?? Range("Length", dLength, bAutomation ? cAutomationFlatMinLength : 0m, cFlatMaxLength, "flat")
                ?? Range("Thickness", dThickness, bAutomation ? cAutomationFlatMinThickness : 0m, cFlatMaxThickness, "flat");
            if (sReason != null)
                return sReason;

            // Zero means no weight limit here; only First-Class and Bound Printed Matter set one,
            // and Marketing Mail is checked separately below.
            decimal dMaxWeight = 0m;
            if (sClass == "FIRST")
                dMaxWeight = cFirstClassFlatMaxWeight;
            else if (sClass == "PSVC" && sRate == "BPM")
                dMaxWeight = cBoundPrintedMatterMaxWeight;

            // The Marketing Mail limit is exclusive: 16 oz fails and 15.99 oz passes.
            if (sClass == "STD" && dWeight >= cMarketingFlatMaxWeight)
                return "Weight " + Show(dWeight) + " oz must be below " + Show(cMarketingFlatMaxWeight) + " oz for a Marketing Mail flat.";
            if (dMaxWeight > 0m && dWeight > dMaxWeight)
                return "Weight " + Show(dWeight) + " oz is above the flat maximum of " + Show(dMaxWeight) + " oz.";

            if (bAutomation && iIrregular > 0)
                return "An automation flat must be uniformly thick.";

            return "";
        }

        /// <summary>
        /// Returning null for an in-range value lets callers chain checks with ??; both bounds are
        /// inclusive.
        /// </summary>
        private static string Range(string sName, decimal dValue, decimal dMin, decimal dMax, string sShape)
        {
            if (dValue < dMin)
                return sName + " " + Show(dValue) + " in is below the " + sShape + " minimum of " + Show(dMin) + " in.";
            if (dValue > dMax)
                return sName + " " + Show(dValue) + " in is above the " + sShape + " maximum of " + Show(dMax) + " in.";
            return null;
        }

        private static string Show(decimal dValue)
        {
            // Shows up to three decimals and drops trailing zeros, so 6.125 stays 6.125 and 3.50
            // shows as 3.5.
            return dValue.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
