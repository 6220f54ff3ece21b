/*
 * Defines the mail processing categories and converts between them and text. Description maps each
 * named category except Undefined to a fixed label, and ToProcessingCategory reads text back into
 * a category. ToProcessingCategory tries an exact case-insensitive label match, then an enum
 * member name or number, then keyword tests on upper-cased text, falling back to Undefined. The
 * Is* predicates group members for callers that branch on the general shape of a piece.
 */
using System;

namespace SolleVo.Usps
{
	/// <summary>
	/// https://pe.usps.com/text/dmm300/200.htm#1165766
	/// </summary>
	public enum ProcessingCategory
	{
		/// <summary>
		/// Undefined is what ToProcessingCategory returns for empty or unrecognized text. The
		/// values are explicit and skip 7, 9 and 10, so numeric parsing accepts only the listed
		/// numbers.
		/// </summary>
		Undefined = 0,
		LetterMachinable = 1,
		LetterNonMachinable = 2,
		Flat = 3,
		Parcel = 4,
		Postcard = 5,
		DoublePostcard = 6,
		CMM = 8, // CUSTOMIZED MARKET MAIL
		MarketingParcel = 11,
		NonstandardParcel = 12,
		HeavyPrintedMatterParcel = 13,
	}

	public static class ProcessingCategoryExtensions
	{
		// https://pe.usps.com/text/dmm300/M045.htm#_Toc418231710

		private const string cCategoryLetterMachinable = "Letter - machinable";
		/// <summary>
		/// Each label is returned by Description and matched exactly by ToProcessingCategory, so
		/// renaming one stops text holding the old wording from matching here.
		/// </summary>
		private const string cCategoryLetterNonMachinable = "Letter - non-machinable";
		private const string cCategoryFlat = "Flat";
		private const string cCategoryParcel = "Parcel";
		private const string cCategoryPostcard = "Postcard";
		private const string cCategoryDoublePostcard = "Double postcard";
		private const string cCategoryCMM = "CMM (Customized Market Mail)";
		private const string cCategoryMarketingParcel = "Marketing parcel";
		private const string cCategoryNonstandardParcel = "Nonstandard parcel";
		private const string cCategoryHeavyPrintedMatterParcel = "Heavy Printed Matter parcel";

		/// <summary>
		/// Gets a human-readable description of a ProcessingCategory. 
		/// These are matched by ToProcessingCategory so don't change them without adding new ones
		/// </summary>
		public static string Description(this ProcessingCategory c)
		{
			switch (c)
			{
				case ProcessingCategory.LetterMachinable:
					return cCategoryLetterMachinable;

				case ProcessingCategory.LetterNonMachinable:
					return cCategoryLetterNonMachinable;

				case ProcessingCategory.Flat:
					return cCategoryFlat;

				case ProcessingCategory.Parcel:
					return cCategoryParcel;

				case ProcessingCategory.Postcard:
					return cCategoryPostcard;

				case ProcessingCategory.DoublePostcard:
					return cCategoryDoublePostcard;

				case ProcessingCategory.CMM:
					return cCategoryCMM;

				case ProcessingCategory.MarketingParcel:
					return cCategoryMarketingParcel;

				case ProcessingCategory.NonstandardParcel:
					return cCategoryNonstandardParcel;

				case ProcessingCategory.HeavyPrintedMatterParcel:
					return cCategoryHeavyPrintedMatterParcel;

				// Undefined and any unnamed numeric value give an empty string, which
				// ToProcessingCategory turns back into Undefined through its whitespace check.
				default:
					return "";
			}
		}

		/// <summary>
		/// True if the processing category is a kind of parcel
		/// </summary>
		public static bool IsParcel(this ProcessingCategory c)
		{
			// CMM and Flat are not parcels here.
			return (c == ProcessingCategory.Parcel ||
					c == ProcessingCategory.MarketingParcel ||
					c == ProcessingCategory.NonstandardParcel ||
					c == ProcessingCategory.HeavyPrintedMatterParcel);
		}

		public static bool IsPostcard(this ProcessingCategory c)
		{
			return (c == ProcessingCategory.Postcard ||
					c == ProcessingCategory.DoublePostcard);
		}

		public static bool IsLetter(this ProcessingCategory c)
		{
			return (c == ProcessingCategory.LetterMachinable ||
					c == ProcessingCategory.LetterNonMachinable);
		}

		/// <summary>
		/// True for exactly four members: the two letter kinds and the two postcard kinds.
		/// </summary>
		public static bool IsLetterOrPostcard(this ProcessingCategory c)
		{
			return c.IsLetter() || c.IsPostcard();
		}


		/// <summary>
		/// Reverses the Description function. Used for reading categories from a shipping solution
		/// </summary>
		public static ProcessingCategory ToProcessingCategory(this string s)
		{
			if (String.IsNullOrWhiteSpace(s)) return ProcessingCategory.Undefined;

			// Trimming lets padded text such as " Flat " still match a label exactly.
			s = s.Trim();

			if (s.Equals(cCategoryLetterMachinable, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.LetterMachinable;
			if (s.Equals(cCategoryLetterNonMachinable, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.LetterNonMachinable;
			if (s.Equals(cCategoryFlat, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.Flat;
			if (s.Equals(cCategoryParcel, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.Parcel;
			if (s.Equals(cCategoryPostcard, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.Postcard;
			if (s.Equals(cCategoryDoublePostcard, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.DoublePostcard;
			if (s.Equals(cCategoryCMM, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.CMM;
			if (s.Equals(cCategoryMarketingParcel, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.MarketingParcel;
			if (s.Equals(cCategoryNonstandardParcel, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.NonstandardParcel;
			if (s.Equals(cCategoryHeavyPrintedMatterParcel, StringComparison.InvariantCultureIgnoreCase)) return ProcessingCategory.HeavyPrintedMatterParcel;

			// This runs after the description matches and before the loose wording. It accepts
			// enum member names as spelled, such as "Flat" or "CMM", and the numbers of named
			// members; other numbers and combined names are not categories.
			if (Enum.TryParse(s, out ProcessingCategory c) && Enum.IsDefined(typeof(ProcessingCategory), c))
				return c;

			// The first matching keyword picks a branch, so text with both LETTER and FLAT is
			// judged only by the letter rules.
			var sUpper = s.ToUpperInvariant();
			if (sUpper.Contains("LETTER"))
			{
				// "NON-MACHINABLE" also contains "MACHINABLE", so the NON test keeps
				// non-machinable text out of this case.
				if (sUpper.Contains("MACHINABLE") && !sUpper.Contains("NON"))
					return ProcessingCategory.LetterMachinable;

				if (sUpper.Contains("NONMACHINABLE") || sUpper.Contains("NON-MACHINABLE"))
					return ProcessingCategory.LetterNonMachinable;

				if (sUpper.Contains("AUTO") && !sUpper.Contains("NON"))
					return ProcessingCategory.LetterMachinable;

				// Non-automation letter wording gives Undefined. For example, "Letter
				// non-automation" has AUTO but also NON, then matches NON-AUTO.
				if (sUpper.Contains("NONAUTO") || sUpper.Contains("NON-AUTO"))
					return ProcessingCategory.Undefined;

				// Only the bare word LETTER reaches this case. Other letter wording without these
				// keywords falls through to Undefined.
				if (sUpper.Equals("LETTER"))
					return ProcessingCategory.LetterMachinable;
			}
			else if (sUpper.Contains("PARCEL"))
			{
				// Heavy Printed Matter and marketing are tested first, so "Heavy machinable
				// parcel" gives HeavyPrintedMatterParcel.
				if (sUpper.Contains("HEAVY") || sUpper.Contains("HPM"))
					return ProcessingCategory.HeavyPrintedMatterParcel;

				if (sUpper.Contains("MARKETING") || sUpper.Contains("MKTG"))
					return ProcessingCategory.MarketingParcel;

				// This must come before the plain MACHINABLE test, because "NONMACHINABLE PARCEL"
				// also contains MACHINABLE. For example, "Irregular Parcel" gives
				// NonstandardParcel.
				if (sUpper.Contains("NONMACHINABLE") || sUpper.Contains("NON-MACHINABLE") ||
					sUpper.Contains("NONSTANDARD") || sUpper.Contains("NON-STANDARD") ||
					sUpper.Contains("IRREGULAR") || sUpper.Contains("OUTSIDE"))
					return ProcessingCategory.NonstandardParcel;

				// For example, "Machinable Parcels" reaches this case and gives Parcel. Parcel
				// text with none of these keywords gives Undefined.
				if (sUpper.Contains("MACHINABLE"))
					return ProcessingCategory.Parcel;
			}
			else if (sUpper.Contains("POSTCARD"))
			{
				if (sUpper.Contains("SINGLE"))
					return ProcessingCategory.Postcard;

				if (sUpper.Contains("DOUBLE"))
					return ProcessingCategory.DoublePostcard;

				// Only this exact phrase counts as a single postcard when neither SINGLE nor
				// DOUBLE appears.
				if (sUpper.Equals("AUTOMATED POSTCARD"))
					return ProcessingCategory.Postcard;
			}
			else
			{
				if (sUpper.Contains("FLAT"))
					return ProcessingCategory.Flat;

				if (sUpper.Contains("CMM") || (sUpper.Contains("CUSTOM") && sUpper.Contains("MARKET") && sUpper.Contains("MAIL")))
					return ProcessingCategory.CMM;

				// This catches Heavy Printed Matter wording that lacks the word PARCEL, which the
				// parcel branch above handles instead.
				if (sUpper.Contains("HPM") || sUpper.Contains("HEAVY PRINTED"))
					return ProcessingCategory.HeavyPrintedMatterParcel;
			}

			return ProcessingCategory.Undefined;
		}
	}
}
