/*
 * Extension helpers for strings that treat null, empty and whitespace-only values alike as blank.
 * The numeric and integer checks come in two kinds: a character scan that returns only a yes or
 * no, and a TryParse form that also gives the value. FirstNonblank returns "" rather than null.
 */
using System.Linq;

namespace SolleVo.Utility.TypeExtensions
{
	internal static class StringExtensions
	{
		/// <summary>
		/// Any two blank values count as equal, so null and "   " are not different; otherwise the
		/// strings are compared exactly, so "a" and " a" differ.
		/// </summary>
		public static bool IsDifferentThan(this string a, string b)
		{
			if (a.IsBlank() && b.IsBlank()) return false;

			return a != b;
		}

		/// <summary>
		/// Checks characters only, without parsing: "-1.5" passes, while "1-2", "." and "1.2.3"
		/// fail. Separators and exponents are rejected.
		/// </summary>
		public static bool IsNumeric(this string value)
		{
			if (value.IsBlank()) return false;
			if (value.ToCharArray().All(c => char.IsDigit(c) || c == '.' || c == '-') == false) return false;
			if (value.ToCharArray().Any(c => char.IsDigit(c)) == false) return false;

			int dashCount = value.ToCharArray().Count(c => c == '-');
			if (dashCount > 1 || (dashCount == 1 && !value.StartsWith("-"))) return false;
			if (value.ToCharArray().Count(c => c == '.') > 1) return false;

			return true;
		}

		public static bool IsNumeric(this string value, out decimal result)
		{
			// Uses the current culture with Number style, so "1,234.5" can pass here but fails the
			// overload without the out value.
			return decimal.TryParse(value,
									System.Globalization.NumberStyles.Number,
									System.Globalization.CultureInfo.CurrentCulture,
									out result);
		}

		public static bool IsInteger(this string value)
		{
			if (value.IsBlank()) return false;
			// Range is not checked, so a digit string too large for int or long still passes.
			if (value.ToCharArray().All(c => char.IsDigit(c) || c == '-') == false) return false;
			if (value.ToCharArray().Any(c => char.IsDigit(c)) == false) return false;

			int dashCount = value.ToCharArray().Count(c => c == '-');
			if (dashCount > 1 || (dashCount == 1 && !value.StartsWith("-"))) return false;

			return true;
		}

		public static bool IsInteger(this string value, out int result)
		{
			return int.TryParse(value, out result);
		}

		public static bool IsInteger(this string value, out long result)
		{
			return long.TryParse(value, out result);
		}

		public static bool IsBlank(this string value)
		{
			return string.IsNullOrWhiteSpace(value);
		}

		public static bool IsNonblank(this string value)
		{
			return string.IsNullOrWhiteSpace(value) == false;
		}

		public static string FirstNonblank(this System.Collections.Generic.IEnumerable<string> values)
		{
			if (values == null) return "";

			// Null entries are skipped, because IsNonblank accepts null.
			string firstNonblank = values.FirstOrDefault(a => a.IsNonblank());

			if (firstNonblank == null) return "";

			return firstNonblank;
		}

		public static string FirstNonblank(params string[] values)
		{
			return values.FirstNonblank();
		}

		public static bool HasSingleNonblankValue(this System.Collections.Generic.IEnumerable<string> values)
		{
			return values != null
				&& values.Count() == 1
				&& values.First().IsNonblank();
		}

		public static string ToUpperTrim(this string value)
		{
			return (value ?? string.Empty).Trim().ToUpperInvariant();
		}
	}
}
