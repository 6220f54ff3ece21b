using System.Linq;

namespace SolleVo.Usps.PostalCode
{
	/// <summary>
	/// A US ZIP Code: five digits, with or without the four-digit ZIP+4 add-on
	/// ("12345", "123456789" or "12345-6789").
	/// </summary>
	public class ZipCode
	{
		private const int Zip5Length = 5;
		private const int Zip4Length = 4;

		public ZipCodeValidationStatus ValidationStatus { get; private set; }

		public bool IsValidForm => ValidationStatus == ZipCodeValidationStatus.ValidForm;

		/// <summary>
		/// The five-digit ZIP Code; "" when blank or not in valid form.
		/// </summary>
		public string Zip5 { get; private set; } = "";

		/// <summary>
		/// The four-digit add-on; "" when there is none.
		/// </summary>
		public string Zip4 { get; private set; } = "";

		/// <summary>
		/// Zip5 followed by Zip4, with no hyphen: 9 digits with a ZIP+4, 5 without, "" when blank
		/// or not in valid form.
		/// </summary>
		public string Zip9 => Zip5 + Zip4;

		public bool HasZip4 => Zip4.Length == Zip4Length;

		/// <summary>
		/// Never throws. The result has IsBlank status, IsValidForm false and Zip9 "".
		/// </summary>
		public ZipCode() : this("")
		{
		}

		private ZipCode(string zipCode)
		{
			ValidationStatus = ZipCodeValidation(zipCode, out string digits);
			if (IsValidForm)
			{
				Zip5 = digits.Substring(0, Zip5Length);
				Zip4 = digits.Substring(Zip5Length);
			}
		}

		/// <summary>
		/// Never throws; check IsValidForm or ValidationStatus on the result.
		/// </summary>
		public static ZipCode Create(string zipCode)
		{
			return new ZipCode(zipCode);
		}

		/// <summary>
		/// Checks run in order and stop at the first failure: null or whitespace, then non-digits,
		/// then length. Surrounding whitespace is trimmed, and one hyphen between the ZIP and the
		/// ZIP+4 parts is allowed.
		/// </summary>
		private static ZipCodeValidationStatus ZipCodeValidation(string zipCode, out string digits)
		{
			digits = "";
			if (string.IsNullOrWhiteSpace(zipCode))
			{
				return zipCode == null ? ZipCodeValidationStatus.IsNull : ZipCodeValidationStatus.IsBlank;
			}

			string s = zipCode.Trim();
			if (s.Length == Zip5Length + 1 + Zip4Length && s[Zip5Length] == '-')
			{
				s = s.Remove(Zip5Length, 1);
			}

			if (s.Any(c => c < '0' || c > '9'))
			{
				return ZipCodeValidationStatus.NonDigits;
			}

			if (s.Length != Zip5Length && s.Length != Zip5Length + Zip4Length)
			{
				return ZipCodeValidationStatus.LengthInvalid;
			}

			digits = s;
			return ZipCodeValidationStatus.ValidForm;
		}
	}

	/// <summary>
	/// Status codes for ZIP Code checks; ValidForm is the zero value.
	/// </summary>
	public enum ZipCodeValidationStatus
	{
		ValidForm,
		IsNull,
		IsBlank,
		NonDigits,
		LengthInvalid
	}
}
