/*
 * Maps the presort settings of one AQuaJob onto elements of its job XML, so each property reads or
 * writes one named element instead of keeping a field. Getters go through GetXmlString, GetXmlInt,
 * GetXmlDecimal, GetXmlBool or GetXmlDate and pass a fallback for a missing element. Setters go
 * through SetXmlValue, most with explicit trim and upper-case flags. A few setters translate input
 * before storing: mail class, move update id, requested category, facility ZIP Codes and postage
 * payment option. Length and allowed-value rules are attributes that the setters do not check. The
 * remaining methods treat single string elements as lists and derive a default requested category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using SolleVo.Presort.Categorize;
using SolleVo.Usps;
using SolleVo.Usps.PostalCode;

namespace SolleVo.AQua.Remote
{
	/// <summary>
	/// Holds no fields of its own; every property reads and writes through the inherited GetXml and
	/// SetXmlValue helpers, so the job XML is the only state behind it. The Job member reaches
	/// shared values such as Job.gcsNullDate and the job's JobPresort part.
	/// </summary>
	public class AQuaJobPresort : JobPart
	{
		/// <summary>
		/// Names XmlSection.JobPresort as this part's section; the element names used by the
		/// properties below belong to that section.
		/// </summary>
		internal override XmlSection XmlSection { get; } = XmlSection.JobPresort;

		/// <summary>
		/// Only hands the job to the JobPart base; nothing is read or defaulted here, so a new
		/// instance simply reports whatever each getter's fallback gives for elements that are not
		/// present.
		/// </summary>
		public AQuaJobPresort(AQuaJob CurrentJob) : base(CurrentJob) { }

		#region Properties

		#region Libra XML

		/// <summary>
		/// Read-only in this class: there is no setter, so the value can only come from XML already
		/// held by the job, and -1 is returned when the element is missing.
		/// </summary>
		public int PresortId {
			get {
				// AccountPresort record
				return GetXmlInt("presort_id", -1);
			}
		}

		/// <summary>
		/// The allowed list is checked against the value as stored, and the setter stores "MKTG" as
		/// "STD", so "MKTG" is accepted by the list yet never read back after going through this
		/// setter. The empty entry lets the class be left blank.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_Mailclass, AQuaValidationStatus.Error, ValidationPart.Presort_General, ErrorNumber = 66099)]
		[ValidationList(new[] { "FIRST", "STD", "MKTG", "PER", "PSVC", "" }, ErrorMessage = "Input must match one of given values for \"Mailclass\": ")]
		public string Mailclass {
			get { return GetXmlString(
				"mailclass", "", true);
			}
			// ToMailClass already upper-cases its result, which is why the uppercase flag here is
			// false; trim is also false, so " FIRST" keeps its leading space and would not match
			// the allowed list.
			set {
				SetXmlValue(
					"mailclass", //--element
					ToMailClass(value), //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Translates a mail class before it is stored by the Mailclass setter. The input is
		/// upper-cased with the invariant culture and then one value is rewritten. Trace: "mktg"
		/// becomes "MKTG" and then "STD"; "first" becomes "FIRST"; "" stays "". Every other value,
		/// including codes outside the validation list, comes back upper-cased but otherwise
		/// unchanged.
		/// </summary>
		internal static string ToMailClass(string value)
		{
			// Do not translate null values
			if (value == null) {
				// Null is passed on as null rather than becoming an empty string, so the setter
				// receives null exactly as the caller gave it.
				return value;
			}
			// Translate common inputs
			value = value.ToUpperInvariant();
			// Because the upper-casing has already happened, this single comparison also catches
			// "mktg" and "Mktg".
			if (value == "MKTG") {
				// "MKTG" (Marketing Mail) is stored as "STD"
				return "STD";
			}
			// All other values pass-though
			return value;
		}

		/// <summary>
		/// Decimal settings in this class read 0 when their element is missing, so a stored zero
		/// and an absent element cannot be told apart from the getter.
		/// </summary>
		public decimal PerAdvpct {
			get { return GetXmlDecimal("per_advpct", 0); }
			set { SetXmlValue(
				"per_advpct", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Boolean settings read false when their element is missing unless the getter names
		/// another fallback, as TrayOptimizeDiscount does further down.
		/// </summary>
		public bool PerNews {
			get { return GetXmlBool(
				"per_news", false);
			}
			set {
				SetXmlValue(
					"per_news", //--element
					value //--value
					);
			}
		}

		public bool PerInCounty {
			get { return GetXmlBool(
				"per_in_county", false);
			}
			set {
				SetXmlValue(
					"per_in_county", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Plain text settings like this one read null when missing and are stored with neither
		/// trimming nor upper-casing, so surrounding spaces count toward the 3-character limit in
		/// the attribute, which the setter itself does not check.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_PerCountyNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66100)]
		[StringLength(3, ErrorMessage = "Periodical county number can be no longer than 3 (PerCountyNo).")]
		public string PerCountyNo {
			get { return GetXmlString("per_county_no", null);
			}
			set {
				SetXmlValue(
					"per_county_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		public bool PerFirmPkg {
			get { return GetXmlBool(
				"per_firm_pkg", false);
			}
			set {
				SetXmlValue(
					"per_firm_pkg", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Integer settings read -1 when their element is missing, which keeps "never set" apart
		/// from an explicit 0.
		/// </summary>
		public int PerMinFirmPkg {
			get { return GetXmlInt(
				"per_min_firm_pkg", -1);
			}
			set { SetXmlValue(
				"per_min_firm_pkg", //--element
				value //--value
				); }
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PerPublisher, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66101)]
		[StringLength(35, ErrorMessage = "Periodical publisher can be no longer than 35 (PerPublisher).")]
		public string PerPublisher {
			get { return GetXmlString("per_publisher", null);
			}
			set {
				SetXmlValue(
					"per_publisher", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PerPhone, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66102)]
		[StringLength(15, ErrorMessage = "Periodical phone number can be no longer than 15 (PerPhone).")]
		public string PerPhone {
			get { return GetXmlString(
				"per_phone", null);
			}
			set {
				SetXmlValue(
					"per_phone", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PerName, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66103)]
		[StringLength(35, ErrorMessage = "Periodical name can be no longer than 35 (PerName).")]
		public string PerName {
			get { return GetXmlString(
				"per_name", null);
			}
			set {
				SetXmlValue(
					"per_name", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PerNumber, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66104)]
		[StringLength(9, ErrorMessage = "Publication number can be no longer than 9 (PerNumber).")]
		public string PerNumber {
			get { return GetXmlString(
				"per_number", null);
			}
			set {
				SetXmlValue(
					"per_number", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PerEditionCode, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66105)]
		[StringLength(15, ErrorMessage = "Periodical edition code can be no longer than 15 (PerEditionCode).")]
		public string PerEditionCode {
			get { return GetXmlString(
				"per_edition_code", null);
			}
			set {
				SetXmlValue(
					"per_edition_code", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Dates are read with GetXmlDate and then cut to the calendar day by .Date, so any time
		/// part in the XML is dropped; a missing element yields Job.gcsNullDate instead of
		/// DateTime.MinValue.
		/// </summary>
		public DateTime PerIssueDate {
			get { return GetXmlDate(
				"per_issue_date", Job.gcsNullDate).Date;
			}
			// Written through the date overload of SetXmlValue with _stripTimeAndOffset, matching
			// the getter, which only ever returns the date part.
			set { SetXmlValue(
				"per_issue_date", //--element
				value, //--value
				_stripTimeAndOffset); }
		}

		/// <summary>
		/// Another -1-when-missing integer; no range is checked on write, so any int is stored as
		/// given.
		/// </summary>
		public int PerFreq {
			get { return GetXmlInt(
				"per_freq", -1);
			}
			set { SetXmlValue(
				"per_freq", //--element
				value //--value
				); }
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PerVolumeNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66106)]
		[StringLength(5, ErrorMessage = "Periodical volume no can be no longer than 5 (PerVolumeNo).")]
		public string PerVolumeNo {
			get { return GetXmlString("per_volume_no", null);
			}
			set {
				SetXmlValue(
					"per_volume_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PerIssueNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66107)]
		[StringLength(6, ErrorMessage = "Periodical issue no can be no longer than 6 (PerIssueNo).")]
		public string PerIssueNo {
			get { return GetXmlString(
				"per_issue_no", null);
			}
			set {
				SetXmlValue(
					"per_issue_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// The value is upper-cased on write, so the list comparison works for input in any case,
		/// but it is not trimmed, so "REG " would not match "REG". The empty entry permits an unset
		/// rate.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_Mailrate, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66108)]
		[ValidationList(new[] { "REG", "NONPROF", "CLASS", "AG", "BPM", "LIBRARY", "MEDIA", "PARPOST", "PSLW", "" }, ErrorMessage = "Input must match one of given values for \"Mailrate\": ")]
		public string Mailrate {
			get { return GetXmlString("mailrate", "", true); }
			set {
				// Is validated
				SetXmlValue(
					"mailrate", //--element
					value, //--value
					false, //--trim
					true); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_NpAuthNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66109)]
		[StringLength(10, ErrorMessage = "Presort non-profit authorization number can be no longer than 10 (NpAuthNo).")]
		public string NpAuthNo {
			get { return GetXmlString("np_auth_no", null);
			}
			set {
				SetXmlValue(
					"np_auth_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Height, Length, Thickness and Weight are passed to Categorize.qualifies in
		/// SetDefaultRequestedCategory, and Weight is also compared with 16 there; each reads 0
		/// when missing.
		/// </summary>
		public decimal Height {
			get { return GetXmlDecimal("height", 0); }
			set { SetXmlValue(
				"height", //--element
				value //--value
				); }
		}

		public decimal Length {
			get { return GetXmlDecimal("length", 0); }
			set { SetXmlValue(
				"length", //--element
				value //--value
				); }
		}

		public decimal Thickness {
			get { return GetXmlDecimal(
				"thickness", 0);
			}
			set { SetXmlValue(
				"thickness", //--element
				value //--value
				); }
		}

		public decimal Weight {
			get { return GetXmlDecimal("weight", 0);
			}
			set { SetXmlValue(
				"weight", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Read as -1 when the element is missing. SetDefaultRequestedCategory treats any nonzero
		/// value as a nonstandard parcel, so -1 takes that branch too; only an explicit 0 lets the
		/// later shape checks run.
		/// </summary>
		public int Irregular {
			get { return GetXmlInt("irregular", -1);
			}
			set { SetXmlValue(
				"irregular", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Builds a suggested Irregular bitmask from characteristic codes instead of reading the
		/// irregular element. CP1, CP2, CP3 and CP4 add 2, 4, 8 and 16, and the low bit is set when
		/// any of them is present or when RequestedCategory starts with NONSTANDARD, NON-STANDARD
		/// or IRREGULAR in any case. Trace: "CP1,CP3" gives 2 + 8 = 10, then 11; no codes with
		/// category "Nonstandard parcel" gives 1; no codes with an empty category gives 0. The
		/// result is only returned, never written to Irregular.
		/// </summary>
		public int DefaultIrregular()
		{
			var retval = 0;
			// The codes are read through Job.JobPresort, the job's presort part, rather than
			// through this instance directly.
			if (Job.JobPresort.CharacteristicContains("CP1")) {
				// 2
				retval += 2;
			}
			if (Job.JobPresort.CharacteristicContains("CP2")) {
				// 4
				retval += 4;
			}
			if (Job.JobPresort.CharacteristicContains("CP3")) {
				// 8
				retval += 8;
			}
			if (Job.JobPresort.CharacteristicContains("CP4")) {
				// 16
				retval += 16;
			}
			// RequestedCategory never returns null, so the StartsWith calls cannot throw here; the
			// low bit is added once no matter how many of the conditions hold.
			if (retval > 0 || RequestedCategory.StartsWith("NONSTANDARD", StringComparison.InvariantCultureIgnoreCase) || RequestedCategory.StartsWith("NON-STANDARD", StringComparison.InvariantCultureIgnoreCase) || RequestedCategory.StartsWith("IRREGULAR", StringComparison.InvariantCultureIgnoreCase)) {
				// Add "Nonstandard Parcel" to "Nonstandard"
				retval++;
			}
			// With four code bits and the low bit the result lies between 0 and 31.
			return retval; // Bitmask
		}

		/// <summary>
		/// SetDefaultRequestedCategory reads 1 as a postcard and 2 as a double postcard; -1 when
		/// missing and any other value fall through to later checks.
		/// </summary>
		public int Postcard {
			get { return GetXmlInt("postcard", -1);
			}
			set { SetXmlValue(
				"postcard", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Used by SetDefaultRequestedCategory to choose among the parcel categories once the
		/// irregular, postcard and automation checks have not matched.
		/// </summary>
		public bool Machparcel {
			get { return GetXmlBool(
				"machparcel", false);
			}
			set {
				SetXmlValue(
					"machparcel", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Only counts toward a machinable letter default when SortAuto is also true; the same
		/// holds for Autoflat below.
		/// </summary>
		public bool Autolett {
			get { return GetXmlBool(
				"autolett", false);
			}
			set {
				SetXmlValue(
					"autolett", //--element
					value //--value
					);
			}
		}

		public bool Autoflat {
			get { return GetXmlBool(
				"autoflat", false);
			}
			set {
				SetXmlValue(
					"autoflat", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Sort and removal switches like this are stored as booleans and read false when their
		/// element is missing.
		/// </summary>
		public bool SortCrrt {
			get { return GetXmlBool(
				"sort_crrt", false);
			}
			set {
				SetXmlValue(
					"sort_crrt", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// -1 when missing, distinct from a stored minimum of 0.
		/// </summary>
		public int CrrtMinPcs {
			get { return GetXmlInt("crrt_min_pcs", -1);
			}
			set { SetXmlValue(
				"crrt_min_pcs", //--element
				value //--value
				); }
		}

		public bool Barcoded {
			get { return GetXmlBool(
				"barcoded", false);
			}
			set {
				SetXmlValue(
					"barcoded", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Combined with Autolett or Autoflat in SetDefaultRequestedCategory; on its own it does
		/// not pick a category.
		/// </summary>
		public bool SortAuto {
			get { return GetXmlBool(
				"sort_auto", false);
			}
			set {
				SetXmlValue(
					"sort_auto", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// In SetDefaultRequestedCategory this flag alone selects "Letter - machinable", but only
		/// after the irregular, postcard and SortAuto checks have failed.
		/// </summary>
		public bool SortUpgr {
			get { return GetXmlBool(
				"sort_upgr", false);
			}
			set {
				SetXmlValue(
					"sort_upgr", //--element
					value //--value
					);
			}
		}

		public bool SortPlt {
			get { return GetXmlBool(
				"sort_plt", false);
			}
			set {
				SetXmlValue(
					"sort_plt", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Upper-cased but not trimmed on write, so lower-case "p" is stored as "P" and passes the
		/// list, while " P" does not.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_PltCtn, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66110)]
		[ValidationList(new[] { "P", "S", "T", "" }, ErrorMessage = "Input must match one of given values for \"PltCtn\": ")]
		public string PltCtn {
			get { return GetXmlString("plt_ctn", "", true); }
			set {
				// Is validated
				SetXmlValue(
					"plt_ctn", //--element
					value, //--value
					false, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// Pallet minimum and maximum weights read -1 when missing; the setters do not compare the
		/// two.
		/// </summary>
		public int PltMinwt {
			get { return GetXmlInt("plt_minwt", -1);
			}
			set { SetXmlValue(
				"plt_minwt", //--element
				value //--value
				); }
		}

		public int PltMaxwt {
			get { return GetXmlInt("plt_maxwt", -1);
			}
			set { SetXmlValue(
				"plt_maxwt", //--element
				value //--value
				); }
		}

		public bool SortWalk {
			get { return GetXmlBool(
				"sort_walk", false);
			}
			set {
				SetXmlValue(
					"sort_walk", //--element
					value //--value
					);
			}
		}

		public bool Reverseseq {
			get { return GetXmlBool(
				"reverseseq", false);
			}
			set {
				SetXmlValue(
					"reverseseq", //--element
					value //--value
					);
			}
		}

		public bool SortEddm {
			get { return GetXmlBool(
				"sort_eddm", false);
			}
			set {
				SetXmlValue(
					"sort_eddm", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Unlike Mailrate, this setter trims as well as upper-cases, so " r " is stored as "R" and
		/// passes the list.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_EddmType, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 62359)]
		[ValidationList(new[] { "R", "B", "" }, ErrorMessage = "Input must match one of given values for \"EddmType\": ")]
		public string EddmType {
			get { return GetXmlString("eddm_type", "", true); }
			set {
				// Is validated
				SetXmlValue(
					"eddm_type", //--element
					value, //--value
					true, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// Stored as a raw id with -1 when missing; nothing here checks the id against a list.
		/// </summary>
		public int AcceptanceUnitId {
			get { return GetXmlInt("acceptance_unit_id", -1);
			}
			set { SetXmlValue(
				"acceptance_unit_id", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Trimming only removes outer spaces, so inner spaces must match exactly: " correct meter
		/// " is stored as "CORRECT METER", while "CORRECT  METER" with two spaces is not in the
		/// list.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_Payment, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66111)]
		[ValidationList(new[] { "CORRECT METER", "STAMPS", "PERMIT", "LOWEST METER JOB", "LOWEST METER MLG", "MULTI METER", "" },
			ErrorMessage = "Input must match one of given values for \"Payment\": ")]
		public string Payment {
			get { return GetXmlString("payment", "", true); }
			set {
				// Is validated
				SetXmlValue(
					"payment", //--element
					value, //--value
					true, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// Read as 0 when missing, like the other decimal settings.
		/// </summary>
		public decimal PayAmt {
			get { return GetXmlDecimal("pay_amt", 0);
			}
			set { SetXmlValue(
				"pay_amt", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Trimmed on write, so outer spaces do not count toward the 8-character limit; the same
		/// applies to GhostPermitNo and SecondaryPermitNo.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66112)]
		[StringLength(8, ErrorMessage = "Presort permit number can be no longer than 8 (PermitNo).")]
		public string PermitNo {
			get { return GetXmlString("permit_no", null);
			}
			set {
				SetXmlValue(
					"permit_no", //--element
					value, //--value
					true, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Upper-cased but not trimmed; "f" is stored as "F" and accepted.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_Breakwhere, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66113)]
		[ValidationList(new[] { "F", "N", "L", "B", "" }, ErrorMessage = "Input must match one of given values for \"Breakwhere\": ")]
		public string Breakwhere {
			get { return GetXmlString("breakwhere", "", true); }
			set {
				// Is validated
				SetXmlValue(
					"breakwhere", //--element
					value, //--value
					false, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// -1 when missing; no range check on write.
		/// </summary>
		public int BarcodeFldLen {
			get { return GetXmlInt("barcode_fld_len", -1);
			}
			set { SetXmlValue(
				"barcode_fld_len", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Parses the raw text itself rather than using GetXmlDate, and keeps only the part before
		/// a date/time separator. Convert.ToDateTime uses the current culture and throws
		/// FormatException on text it cannot read; nothing here catches that, so a malformed stored
		/// value makes the getter throw.
		/// </summary>
		public DateTime DropDate {
			get {
				// Read without a fallback argument; the null check below is what decides between
				// parsing and returning the null date.
				var dropdateString = GetXmlString("drop_date");
				// This value can look like (any of the following):
				// 2016-08-27 00:00:00 (or "trailing zeroes" omitted / trimmed)
				// 2016-08-27T00:00:00
				// 2016-08-27T00:00:00-08:00
				if (dropdateString != null) {
					// Trace: "2016-08-27T00:00:00-08:00" gives 10 here, which passes the later
					// checks and leads to Substring(0, 10).
					var separatorPosition = dropdateString.IndexOf("T");
					// When no T is found, or one appears before index 7, the space is tried
					// instead: "2016-08-27 00:00:00" gives 10 and is cut the same way;
					// "2016-08-27" has neither and leaves -1.
					if (separatorPosition < 7) {
						separatorPosition = dropdateString.IndexOf(" ");
					}
					// A separator after index 7 marks the end of the date part, and everything
					// before it is parsed. The length test keeps very short strings out of this
					// branch.
					if (dropdateString.Length > 8 && separatorPosition > 7) {
						// Assume valid if there is any distance from 7 position, as that is where a possible seperator can be found in a length-8 date
						return Convert.ToDateTime(dropdateString.Substring(0, separatorPosition));
					}
					// Reached when no usable separator was found; a longer string is cut to its
					// first 10 characters. A plain "2016-08-27" is exactly 10 long, skips this too
					// and is parsed whole.
					if (dropdateString.Length > 10) {
						// Trim time and offset
						return Convert.ToDateTime(dropdateString.Substring(0, 10));
					}
					// Assume this parses correctly
					return Convert.ToDateTime(dropdateString);
				}
				return Job.gcsNullDate; //--do not use DateTime.MinValue as that is the initial value and the user likely intends to set the value after checking for existing value
			}
			// The setter uses _stripTimeAndOffset, so a value written here and read back follows
			// the same date-only shape that the getter expects.
			set { SetXmlValue(
				"drop_date", //--element
				value, //--value
				_stripTimeAndOffset); }
		}

		/// <summary>
		/// -1 when missing.
		/// </summary>
		public int SampleCount {
			get { return GetXmlInt("sample_count", -1);
			}
			set { SetXmlValue(
				"sample_count", //--element
				value //--value
				); }
		}

		/// <summary>
		/// The 35-character limit applies to the stored text, which the setter replaces with a
		/// category description, not to the caller's input.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_RequestedCategory, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66114)]
		[StringLength(35, ErrorMessage = "Presort requested processing category can be no longer than 35 (RequestedCategory).")]
		public string RequestedCategory {
			// The ?? "" makes the getter never return null, which DefaultIrregular and
			// SetDefaultRequestedCategory rely on when calling StartsWith and Equals on it.
			get { return GetXmlString("requested_category", "") ?? ""; }
			// The input is turned into a processing category and its description is what gets
			// stored, so reading the property back can give different text from what was assigned.
			// SetDefaultRequestedCategory's literals go through this same conversion.
			set {
				// Store the description of the matching processing category
				var description = ProcessingCategoryExtensions.ToProcessingCategory(value).Description();
				SetXmlValue(
					"requested_category", //--element
					description, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// The Remove flags read false when missing, so an absent element means the corresponding
		/// records are not removed.
		/// </summary>
		public bool RemoveVacant {
			get { return GetXmlBool("remove_vacant", false);
			}
			set { SetXmlValue(
				"remove_vacant", //--element
				value //--value
				); }
		}

		public bool RemoveDpvN {
			get { return GetXmlBool(
				"remove_dpv_n", false);
			}
			set {
				SetXmlValue(
					"remove_dpv_n", //--element
					value //--value
					);
			}
		}

		public bool RemoveDpvBlank {
			get { return GetXmlBool(
				"remove_dpv_blank", false);
			}
			set {
				SetXmlValue(
					"remove_dpv_blank", //--element
					value //--value
					);
			}
		}

		public bool RemoveNixies {
			get { return GetXmlBool(
				"remove_nixies", false);
			}
			set {
				SetXmlValue(
					"remove_nixies", //--element
					value //--value
					);
			}
		}

		public bool RemoveSupp {
			get { return GetXmlBool(
				"remove_supp", false);
			}
			set {
				SetXmlValue(
					"remove_supp", //--element
					value //--value
					);
			}
		}

		public bool RemoveForeign {
			get { return GetXmlBool(
				"remove_foreign", false);
			}
			set {
				SetXmlValue(
					"remove_foreign", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Mailer, owner and permit holder text fields below all follow the same pattern: null when
		/// missing, stored without trim or upper-casing, with lengths only declared in the
		/// attributes.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_Mailer, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66115)]
		[StringLength(35, ErrorMessage = "Presort mailer company name can be no longer than 35 (Mailer).")]
		public string Mailer {
			get { return GetXmlString("mailer", null);
			}
			set {
				SetXmlValue(
					"mailer", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerName, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66116)]
		[StringLength(35, ErrorMessage = "Presort mailer name can be no longer than 35 (MailerName).")]
		public string MailerName {
			get { return GetXmlString("mailer_name", null);
			}
			set {
				SetXmlValue(
					"mailer_name", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerAddress, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66117)]
		[StringLength(35, ErrorMessage = "Presort mailer address can be no longer than 35 (MailerAddress).")]
		public string MailerAddress {
			get { return GetXmlString("mailer_address", null);
			}
			set {
				SetXmlValue(
					"mailer_address", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerAddress2, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66118)]
		[StringLength(35, ErrorMessage = "Presort mailer address2 can be no longer than 35 (MailerAddress2).")]
		public string MailerAddress2 {
			get { return GetXmlString("mailer_address2", null);
			}
			set {
				SetXmlValue(
					"mailer_address2", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerCity, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66119)]
		[StringLength(20, ErrorMessage = "Presort mailer city can be no longer than 20 (MailerCity).")]
		public string MailerCity {
			get { return GetXmlString("mailer_city", null);
			}
			set {
				SetXmlValue(
					"mailer_city", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerState, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66120)]
		[StringLength(2, ErrorMessage = "Presort mailer state can be no longer than 2 (MailerState).")]
		public string MailerState {
			get { return GetXmlString("mailer_state", null);
			}
			set {
				SetXmlValue(
					"mailer_state", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// ZIP Code text is stored exactly as given here; only the two facility ZIP properties
		/// further down reformat their input.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerZip, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66121)]
		[StringLength(10, ErrorMessage = "Presort mailer ZIP Code can be no longer than 10 (MailerZip).")]
		public string MailerZip {
			get { return GetXmlString("mailer_zip", null);
			}
			set {
				SetXmlValue(
					"mailer_zip", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerPhone, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66122)]
		[StringLength(15, ErrorMessage = "Presort mailer phone number can be no longer than 15 (MailerPhone).")]
		public string MailerPhone {
			get { return GetXmlString("mailer_phone", null);
			}
			set {
				SetXmlValue(
					"mailer_phone", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerDuns, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66123)]
		[StringLength(9, ErrorMessage = "Presort mailer DUNS number can be no longer than 9 (MailerDuns).")]
		public string MailerDuns {
			get { return GetXmlString("mailer_duns", null);
			}
			set {
				SetXmlValue(
					"mailer_duns", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// CRID fields for mailer, owner, permit holder and eDoc sender all declare a 12-character
		/// limit and are stored verbatim.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_MailerCRID, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66124)]
		[StringLength(12, ErrorMessage = "Presort mailer CRID can be no longer than 12 (MailerCRID).")]
		public string MailerCRID {
			get { return GetXmlString("mailer_crid", null);
			}
			set {
				SetXmlValue(
					"mailer_crid", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_Owner, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66125)]
		[StringLength(35, ErrorMessage = "Presort mail owner name can be no longer than 35 (Owner).")]
		public string Owner {
			get { return GetXmlString("owner", null);
			}
			set {
				SetXmlValue(
					"owner", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_OwnerAddress, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66126)]
		[StringLength(35, ErrorMessage = "Presort mail owner address can be no longer than 35 (OwnerAddress).")]
		public string OwnerAddress {
			get { return GetXmlString("owner_address", null);
			}
			set {
				SetXmlValue(
					"owner_address", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_OwnerAddress2, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66127)]
		[StringLength(35, ErrorMessage = "Presort mail owner address2 can be no longer than 35 (OwnerAddress2).")]
		public string OwnerAddress2 {
			get { return GetXmlString("owner_address2", null);
			}
			set {
				SetXmlValue(
					"owner_address2", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_OwnerCity, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66128)]
		[StringLength(20, ErrorMessage = "Presort mail owner city can be no longer than 20 (OwnerCity).")]
		public string OwnerCity {
			get { return GetXmlString("owner_city", null);
			}
			set {
				SetXmlValue(
					"owner_city", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_OwnerState, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66129)]
		[StringLength(2, ErrorMessage = "Presort mail owner state can be no longer than 2 (OwnerState).")]
		public string OwnerState {
			get { return GetXmlString("owner_state", null);
			}
			set {
				SetXmlValue(
					"owner_state", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_OwnerZip, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66130)]
		[StringLength(10, ErrorMessage = "Presort mail owner ZIP Code can be no longer than 10 (OwnerZip).")]
		public string OwnerZip {
			get { return GetXmlString("owner_zip", null);
			}
			set {
				SetXmlValue(
					"owner_zip", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_OwnerDuns, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66131)]
		[StringLength(9, ErrorMessage = "Presort mail owner DUNS number can be no longer than 9 (OwnerDuns).")]
		public string OwnerDuns {
			get { return GetXmlString("owner_duns", null);
			}
			set {
				SetXmlValue(
					"owner_duns", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_OwnerCRID, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66132)]
		[StringLength(12, ErrorMessage = "Presort mail owner CRID can be no longer than 12 (OwnerCRID).")]
		public string OwnerCRID {
			get { return GetXmlString("owner_crid", null);
			}
			set {
				SetXmlValue(
					"owner_crid", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Trimmed on write like PermitNo, unlike the neighbouring permit holder text fields.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_GhostPermitNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66133)]
		[StringLength(8, ErrorMessage = "Presort ghost permit number can be no longer than 8 (GhostPermitNo).")]
		public string GhostPermitNo {
			get { return GetXmlString("ghost_permit_no", null);
			}
			set {
				SetXmlValue(
					"ghost_permit_no", //--element
					value, //--value
					true, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_Permit, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66134)]
		[StringLength(35, ErrorMessage = "Presort permit holder name can be no longer than 35 (Permit).")]
		public string Permit {
			get { return GetXmlString("permit", null);
			}
			set {
				SetXmlValue(
					"permit", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitAddress, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66135)]
		[StringLength(35, ErrorMessage = "Presort permit holder address can be no longer than 35 (PermitAddress).")]
		public string PermitAddress {
			get { return GetXmlString("permit_address", null);
			}
			set {
				SetXmlValue(
					"permit_address", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitAddress2, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66136)]
		[StringLength(35, ErrorMessage = "Presort permit holder address2 can be no longer than 35 (PermitAddress2).")]
		public string PermitAddress2 {
			get { return GetXmlString("permit_address2", null);
			}
			set {
				SetXmlValue(
					"permit_address2", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitCity, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66137)]
		[StringLength(20, ErrorMessage = "Presort permit holder city can be no longer than 20 (PermitCity).")]
		public string PermitCity {
			get { return GetXmlString("permit_city", null);
			}
			set {
				SetXmlValue(
					"permit_city", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitState, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66138)]
		[StringLength(2, ErrorMessage = "Presort permit holder state can be no longer than 2 (PermitState).")]
		public string PermitState {
			get { return GetXmlString("permit_state", null);
			}
			set {
				SetXmlValue(
					"permit_state", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitZip, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66139)]
		[StringLength(10, ErrorMessage = "Presort permit holder ZIP Code can be no longer than 10 (PermitZip).")]
		public string PermitZip {
			get { return GetXmlString("permit_zip", null);
			}
			set {
				SetXmlValue(
					"permit_zip", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitPhone, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66140)]
		[StringLength(15, ErrorMessage = "Presort permit holder phone number can be no longer than 15 (PermitPhone).")]
		public string PermitPhone {
			get { return GetXmlString("permit_phone", null);
			}
			set {
				SetXmlValue(
					"permit_phone", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitDuns, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66141)]
		[StringLength(9, ErrorMessage = "Presort permit holder DUNS number can be no longer than 9 (PermitDuns).")]
		public string PermitDuns {
			get { return GetXmlString("permit_duns", null);
			}
			set {
				SetXmlValue(
					"permit_duns", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitCRID, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66142)]
		[StringLength(12, ErrorMessage = "Presort permit holder CRID can be no longer than 12 (PermitCRID).")]
		public string PermitCRID {
			get { return GetXmlString("permit_crid", null);
			}
			set {
				SetXmlValue(
					"permit_crid", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitNpAuthNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66143)]
		[StringLength(10, ErrorMessage = "Presort permit holder non-profit authorization number can be no longer than 10 (PermitNpAuthNo).")]
		public string PermitNpAuthNo {
			get { return GetXmlString("permit_np_auth_no", null);
			}
			set {
				SetXmlValue(
					"permit_np_auth_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// The property name starts with a lower-case letter, so reflection or binding that uses
		/// the member name sees "eDocSenderCRID".
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_EdocSenderCrid, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66144)]
		[StringLength(12, ErrorMessage = "Mail.dat eDoc sender CRID can be no longer than 12 (eDocSenderCRID).")]
		public string eDocSenderCRID {
			get { return GetXmlString("edoc_sender_crid", null);
			}
			set {
				SetXmlValue(
					"edoc_sender_crid", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Read as false when missing; MailDatId and MailDatAutoid are stored independently, and
		/// nothing here ties them to this flag.
		/// </summary>
		public bool MailDat {
			get { return GetXmlBool("mail_dat", false);
			}
			set { SetXmlValue(
				"mail_dat", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Its attribute uses ValidationPart.Presort_MailDat, unlike most neighbours, which use
		/// ValidationPart.Presort.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_MailDatId, AQuaValidationStatus.Error, ValidationPart.Presort_MailDat, ErrorNumber = 66145)]
		[StringLength(8, ErrorMessage = "Mail.dat job identifier can be no longer than 8 (MailDatId).")]
		public string MailDatId {
			get { return GetXmlString("mail_dat_id", null);
			}
			set {
				SetXmlValue(
					"mail_dat_id", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		public bool MailDatAutoid {
			get { return GetXmlBool(
				"mail_dat_autoid", false);
			}
			set {
				SetXmlValue(
					"mail_dat_autoid", //--element
					value //--value
					);
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_Analyst, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66146)]
		[StringLength(30, ErrorMessage = "Mail.dat analyst name can be no longer than 30 (Analyst).")]
		public string Analyst {
			get { return GetXmlString("analyst", null);
			}
			set {
				SetXmlValue(
					"analyst", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_AnalystPhone, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66147)]
		[StringLength(10, ErrorMessage = "Mail.dat analyst phone number can be no longer than 10 (AnalystPhone).")]
		public string AnalystPhone {
			get { return GetXmlString("analyst_phone", null);
			}
			set {
				SetXmlValue(
					"analyst_phone", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_CapsAccountNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66148)]
		[StringLength(40, ErrorMessage = "Mail.dat customer reference ID can be no longer than 40 (CapsAccountNo).")]
		public string CapsAccountNo {
			get { return GetXmlString("caps_account_no", null);
			}
			set {
				SetXmlValue(
					"caps_account_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Read as false when missing.
		/// </summary>
		public bool SystemDetermine {
			get { return GetXmlBool("system_determine", false);
			}
			set { SetXmlValue(
				"system_determine", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Same date-only read and write as PerIssueDate; CrrtDate and CoaDate below work the same
		/// way.
		/// </summary>
		public DateTime Zip4DbDate {
			get { return GetXmlDate(
				"zip4_db_date", Job.gcsNullDate).Date;
			}
			set { SetXmlValue(
				"zip4_db_date", //--element
				value, //--value
				_stripTimeAndOffset); }
		}

		public DateTime CrrtDate {
			get { return GetXmlDate(
				"crrt_date", Job.gcsNullDate).Date;
			}
			set {
				SetXmlValue(
					"crrt_date", //--element
					value, //--value
					_stripTimeAndOffset);
			}
		}

		public DateTime CoaDate {
			get { return GetXmlDate(
				"coa_date", Job.gcsNullDate).Date;
			}
			set {
				SetXmlValue(
					"coa_date", //--element
					value, //--value
					_stripTimeAndOffset);
			}
		}

		/// <summary>
		/// The getter returns the stored value as is, while the setter runs it through MoveUpdate,
		/// so assigning 1 and reading back gives 1003.
		/// </summary>
		public int MoveUpdateId {
			get {
				return GetXmlInt("move_update_id", -1);
			}
			set { SetXmlValue(
				"move_update_id", //--element
				MoveUpdate(value) //--value
				); }
		}
		/// <summary>
		/// Maps 1, 2, 4, 5, 6, 7 and 8 to 1003, 1002, 1004, 1000, 1005, 1006 and 1007. No result is
		/// itself a key, so applying it twice gives the same value as once: a value read back and
		/// set again stays unchanged.
		/// </summary>
		internal static int MoveUpdate(int value)
		{
			// Translate Wintel Libra enums to current NCOALink web service enums
			switch (value) {
				case 1:
					return 1003;
				case 2:
					return 1002;
				case 4:
					return 1004;
				case 5:
					return 1000;
				case 6:
					return 1005;
				case 7:
					return 1006;
				case 8:
					return 1007;
			}
			// Every other input is returned unchanged, including 0, 3, the -1 missing value and
			// numbers that are already mapped, such as 1003.
			return value;
		}

		/// <summary>
		/// Upper-cased on write and read with the same extra getter flag as the list-checked codes,
		/// but only its length is declared, not a list of values.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_ImbLevel, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66149)]
		[StringLength(5, ErrorMessage = "IM level can be no longer than 5 (ImbLevel).")]
		public string ImbLevel {
			get { return GetXmlString("imb_level", "", true); }
			set {
				// Is validated
				SetXmlValue(
					"imb_level", //--element
					value, //--value
					false, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// IMb flags read false when missing.
		/// </summary>
		public bool ImbConfirm {
			get { return GetXmlBool(
				"imb_confirm", false);
			}
			set {
				SetXmlValue(
					"imb_confirm", //--element
					value //--value
					);
			}
		}

		public bool ImbCalcService {
			get { return GetXmlBool(
				"imb_calc_service", false);
			}
			set {
				SetXmlValue(
					"imb_calc_service", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// -1 when missing; stored as a raw id.
		/// </summary>
		public int ImbAddressCorrectionId {
			get { return GetXmlInt(
				"imb_address_correction_id", -1);
			}
			set { SetXmlValue(
				"imb_address_correction_id", //--element
				value //--value
				); }
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_ImbService, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66150)]
		[StringLength(3, ErrorMessage = "IM service type ID / code can be no longer than 3 (ImbService).")]
		public string ImbService {
			get { return GetXmlString("imb_service", null);
			}
			set {
				SetXmlValue(
					"imb_service", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		public bool ImbEndorseFlat {
			get { return GetXmlBool(
				"imb_endorse_flat", false);
			}
			set {
				SetXmlValue(
					"imb_endorse_flat", //--element
					value //--value
					);
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_ImbMailerId, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66151)]
		[StringLength(9, ErrorMessage = "IM MID can be no longer than 9 (ImbMailerId).")]
		public string ImbMailerId {
			get { return GetXmlString("imb_mailer_id", null);
			}
			set {
				SetXmlValue(
					"imb_mailer_id", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Kept as a string rather than a number, so leading zeros survive; only the 14-character
		/// limit is declared.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_ImbStartingNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66152)]
		[StringLength(14, ErrorMessage = "IM starting number can be no longer than 14 (ImbStartingNo).")]
		public string ImbStartingNo {
			get { return GetXmlString("imb_starting_no", null);
			}
			set {
				SetXmlValue(
					"imb_starting_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_ImbPalletMailerId, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66153)]
		[StringLength(9, ErrorMessage = "IM pallet MID can be no longer than 9 (ImbPalletMailerId).")]
		public string ImbPalletMailerId {
			get { return GetXmlString("imb_pallet_mailer_id", null);
			}
			set {
				SetXmlValue(
					"imb_pallet_mailer_id", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_ImbPalletStartingNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66154)]
		[StringLength(12, ErrorMessage = "IM pallet starting number can be no longer than 12 (ImbPalletStartingNo).")]
		public string ImbPalletStartingNo {
			get { return GetXmlString("imb_pallet_starting_no", null);
			}
			set {
				SetXmlValue(
					"imb_pallet_starting_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Read as false when missing.
		/// </summary>
		public bool ImbPalletIsAlpha {
			get { return GetXmlBool(
				"imb_pallet_is_alpha", false);
			}
			set {
				SetXmlValue(
					"imb_pallet_is_alpha", //--element
					value //--value
					);
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_ImbTrayMailerId, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66155)]
		[StringLength(9, ErrorMessage = "IM tray / sack MID can be no longer than 9 (ImbTrayMailerId).")]
		public string ImbTrayMailerId {
			get { return GetXmlString("imb_tray_mailer_id", null);
			}
			set {
				SetXmlValue(
					"imb_tray_mailer_id", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_ImbTrayStartingNo, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66156)]
		[StringLength(8, ErrorMessage = "IM tray / sack starting number can be no longer than 8 (ImbTrayStartingNo).")]
		public string ImbTrayStartingNo {
			get { return GetXmlString("imb_tray_starting_no", null);
			}
			set {
				SetXmlValue(
					"imb_tray_starting_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Read as false when missing; this class does not link it to the starting number fields.
		/// </summary>
		public bool ImbAutoSerial {
			get { return GetXmlBool(
				"imb_auto_serial", false);
			}
			set {
				SetXmlValue(
					"imb_auto_serial", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Read as false when missing.
		/// </summary>
		public bool ManifestMailing {
			get { return GetXmlBool(
				"manifest_mailing", false);
			}
			set {
				SetXmlValue(
					"manifest_mailing", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// -1 when missing; no range check on write.
		/// </summary>
		public int BatchSize {
			get { return GetXmlInt("batch_size", -1);
			}
			set { SetXmlValue(
				"batch_size", //--element
				value //--value
				); }
		}

		public bool UspsPickup {
			get { return GetXmlBool("usps_pickup", false);
			}
			set { SetXmlValue(
				"usps_pickup", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Declared with a 1-character limit because the setter stores a code rather than free
		/// text.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_PostagePaymentOption, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66157)]
		[StringLength(1, ErrorMessage = "Mail.dat postage payment option can be no longer than 1 (PostagePaymentOption).")]
		public string PostagePaymentOption {
			get { return GetXmlString(
				"postage_payment_option", null, true);
			}
			// The input first goes through AQuaJobCertifiedMail.PostagePaymentOptionCode, and its
			// result is then trimmed and upper-cased; the getter returns the stored code, not the
			// caller's original text.
			set {
				SetXmlValue(
					"postage_payment_option", //--element
					AQuaJobCertifiedMail.PostagePaymentOptionCode(value), //--value
					true, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// Upper-cased but not trimmed; only the 1-character length is declared.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_ComponentWeightSource, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66158)]
		[StringLength(1, ErrorMessage = "Mail.dat component weight source can be no longer than 1 (ComponentWeightSource).")]
		public string ComponentWeightSource {
			get { return GetXmlString("component_weight_source", null, true); }
			set {
				// Is validated
				SetXmlValue(
					"component_weight_source", //--element
					value, //--value
					false, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// Stored verbatim; CsaTripId below is trimmed on write instead.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_CsaAgreementId, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66159)]
		[StringLength(10, ErrorMessage = "Mail.dat CSA agreement id can be no longer than 10 (CsaAgreementId).")]
		public string CsaAgreementId {
			get { return GetXmlString("csa_agreement_id", null);
			}
			set {
				SetXmlValue(
					"csa_agreement_id", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobPresort_CsaTripId, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66160)]
		[StringLength(3, ErrorMessage = "Mail.dat CSA separation id can be no longer than 3 (CsaTripId).")]
		public string CsaTripId {
			get { return GetXmlString("csa_trip_id", null);
			}
			set {
				SetXmlValue(
					"csa_trip_id", //--element
					value, //--value
					true, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Unlike the other dates, this one is read through AQuaJob.ToDateTime and has no .Date
		/// applied, so the time of day is kept; the setter uses _stripSecondsAndOffset rather than
		/// _stripTimeAndOffset.
		/// </summary>
		public DateTime ScheduledShip {
			get { return AQuaJob.ToDateTime(GetXmlString("scheduled_ship"), false);
			}
			set { SetXmlValue(
				"scheduled_ship", //--element
				value, //--value
				_stripSecondsAndOffset); }
		}

		/// <summary>
		/// Stored verbatim with a 30-character limit.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_ManifestName, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66161)]
		[StringLength(30, ErrorMessage = "Presort manifest name can be no longer than 30 (ManifestName).")]
		public string ManifestName {
			get { return GetXmlString("manifest_name", null);
			}
			set {
				SetXmlValue(
					"manifest_name", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Upper-cased but not trimmed on write, with a 2-character limit.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_CtnSize, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66162)]
		[StringLength(2, ErrorMessage = "Presort container size code can be no longer than 2 (CtnSizeId).")]
		public string CtnSizeId {
			get { return GetXmlString(
				"ctn_size_id", null, true);
			}
			set {
				SetXmlValue(
					"ctn_size_id", //--element
					value, //--value
					false, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// Holds the comma-separated code list that the Characteristic helper methods below read
		/// and rewrite; the 50-character limit is not checked when those helpers add codes.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_Characteristic_Content, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66163)]
		[StringLength(50, ErrorMessage = "Mail.dat characteristics list can be no longer than 50 (Characteristic).")]
		public string Characteristic {
			get { return GetXmlString("characteristic", null);
			}
			// Written verbatim, so codes put here directly keep whatever case and spacing they
			// have, and the helpers compare against them exactly as stored.
			set {
				// Comma separated list of characteristic codes
				SetXmlValue(
					"characteristic", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
				}
		}

		/// <summary>
		/// Returns false for null, blank or any code that is not exactly 3 characters long.
		/// Otherwise the code is upper-cased and compared exactly with each stored entry; entries
		/// are neither trimmed nor upper-cased, so "CP1" matches a stored "CP1" but not " CP1" or
		/// "cp1".
		/// </summary>
		public bool CharacteristicContains(string sCharacteristicCode)
		{
			if (string.IsNullOrWhiteSpace(sCharacteristicCode) || sCharacteristicCode.Length != 3) {
				return false;
			}
			// The empty filter asks CharacteristicList for every stored entry.
			return CharacteristicList(
				""
				).Contains(sCharacteristicCode.ToUpperInvariant());
		}

		/// <summary>
		/// Stops at the first code that matches; a null array, an empty array or entries that fail
		/// CharacteristicContains's length rule all lead to false.
		/// </summary>
		public bool CharacteristicContainsAny(params string[] sCharacteristicCodes) {
			if (sCharacteristicCodes != null) {
				foreach (var sValue in sCharacteristicCodes) {
					if (CharacteristicContains(sValue)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Adds an upper-cased 3-character code to the end of the list if it is not already
		/// present, then rewrites the whole string. Trace: stored "CP1" plus "cp3" becomes
		/// "CP1,CP3"; adding "CP1" again changes nothing.
		/// </summary>
		public void CharacteristicAdd(string sCharacteristicCode)
		{
			if (string.IsNullOrWhiteSpace(sCharacteristicCode) || sCharacteristicCode.Length != 3) {
				return;
			}
			// Obtain list
			var lCharacteristics = CharacteristicList("");
			// Only this branch writes back, so adding an existing code leaves the stored text
			// exactly as it was.
			if (!lCharacteristics.Contains(sCharacteristicCode.ToUpperInvariant())) {
				// Add to list if it is not present
				lCharacteristics.Add(sCharacteristicCode.ToUpperInvariant());
				// Set new value
				CharacteristicListSet(lCharacteristics);
			}
		}

		/// <summary>
		/// Removes an upper-cased 3-character code and rewrites the string; a code that is absent
		/// leaves it untouched.
		/// </summary>
		public void CharacteristicRemove(string sCharacteristicCode)
		{
			if (string.IsNullOrWhiteSpace(sCharacteristicCode) || sCharacteristicCode.Length != 3) {
				return;
			}
			// Obtain list
			var lCharacteristics = CharacteristicList("");
			// List.Remove drops only the first matching entry, so if a code was stored twice one
			// copy remains after this call.
			if (lCharacteristics.Contains(sCharacteristicCode.ToUpperInvariant())) {
				// Remove from list if it is present
				lCharacteristics.Remove(sCharacteristicCode.ToUpperInvariant());
				// Set new value
				CharacteristicListSet(lCharacteristics);
			}
		}

		/// <summary>
		/// Splits the stored text on commas and returns a new list, filtered by a case-insensitive
		/// prefix when sCharacteristicType is not empty. Changing the returned list does not change
		/// the stored value until CharacteristicListSet is called. The entries are not trimmed and
		/// empty ones are kept: "CP1,,CP2" yields three entries. The filter argument must not be
		/// null.
		/// </summary>
		public List<string> CharacteristicList(string sCharacteristicType)
		{
			var lCharacteristics = new List<string>();
			var sCharacteristic = Characteristic; // Stored value
			// A null, empty or blank stored value gives an empty list rather than a list holding
			// one empty entry.
			if (string.IsNullOrWhiteSpace(sCharacteristic)) {
				// No data
				return lCharacteristics;
			}
			// Trace: "CP1,PR2" split gives "CP1" and "PR2"; with filter "cp" only "CP1" is
			// returned.
			foreach (var sValue in sCharacteristic.Split(",".ToCharArray())) {
				// The prefix test upper-cases both sides, so "cp" and "CP" filter alike.
				if (sCharacteristicType.Length > 0) {
					// If you want to filter by a specfic type
					if (sValue.ToUpper().StartsWith(sCharacteristicType.ToUpper())) {
						// Characteristic vaue starts with the requested type
						lCharacteristics.Add(sValue);
					}
				} else {
					// Add all items
					lCharacteristics.Add(sValue);
				}
			}
			return lCharacteristics;
		}

		/// <summary>
		/// Joins the entries with commas and stores the result through the Characteristic property.
		/// Trace: ["CP1", "CP3"] becomes "CP1,CP3"; an empty list stores "". The list must not be
		/// null.
		/// </summary>
		public void CharacteristicListSet(List<string> lCharacteristics)
		{
			var sCharacteristic = "";
			for (var i = 0; i < lCharacteristics.Count; i++) {
				// Every entry except the last gets a trailing comma, so the stored text never ends
				// in one.
				if (i < lCharacteristics.Count - 1) {
					sCharacteristic += lCharacteristics[i] + ",";
				} else {
					sCharacteristic += lCharacteristics[i];
				}
			}
			// Update stored value
			Characteristic = sCharacteristic;
		}

		/// <summary>
		/// Read as 0 when missing, like the other decimal settings.
		/// </summary>
		public decimal SackMaxWeight {
			get { return GetXmlDecimal("sack_max_weight", 0);
			}
			set {
				SetXmlValue(
					"sack_max_weight", //--element
					value //--value
					);
			}
		}

		public decimal BundleMaxThickness {
			get { return GetXmlDecimal(
				"bundle_max_thickness", 0);
			}
			set { SetXmlValue(
				"bundle_max_thickness", //--element
				value //--value
				); }
		}

		/// <summary>
		/// A three-state flag: null means not set, and the XML holds "Y", "N" or nothing.
		/// </summary>
		public bool? BundlePreparation {
			get { return ToNullableBoolean(GetXmlString("bundle_preparation", null)); }
			set {
				// A null value writes a null string, so the getter again returns null, which keeps
				// "not set" distinct from false.
				if (!value.HasValue) {
					// Nullable to allow an "empty" state
					SetXmlValue(
						"bundle_preparation", //--element
						(string)null //--value
						);
				} else {
					// Writes "Y" or "N", which ToNullableBoolean reads back as true and false, so
					// a value survives a write and read.
					if (value.Value) {
						SetXmlValue(
							"bundle_preparation", //--element
							"Y" //--value
							);
					} else {
						SetXmlValue(
							"bundle_preparation", //--element
							"N" //--value
							);
					}
				}
			}
		}
		/// <summary>
		/// Turns stored text into true, false or null for BundlePreparation. Only null gives null;
		/// otherwise the text is trimmed and lower-cased first. Trace: " Yes " becomes "yes" and
		/// gives true; "N" gives false; "" gives false; unknown text such as "2" also gives false.
		/// </summary>
		internal static bool? ToNullableBoolean(string s)
		{
			// A missing value stays empty
			if (s == null) {
				return null;
			}
			// Support parsing general input forms
			switch (s.Trim().ToLowerInvariant()) {
					// True
				case "true":
				case "yes":
				case "-1":
				case "1":
				case "t":
				case "y":
					return true;
					// False
				case "no":
				case "false":
				case " ":
				case "0":
				case "f":
				case "n":
				case "":
					return false;
				// Any text not listed above counts as false rather than true.
				default:
					// Do not default to true
					return false;
			}
		}

		// Summary Bins
		public string TrayOverflow {
			// Stored through the two-argument SetXmlValue with no trim or case flags, and read as
			// null when missing.
			get { return GetXmlString("tray_overflow", null);
			}
			set { SetXmlValue(
				"tray_overflow", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Tray fill percentages read -1 when missing; nothing here checks that they fall between 0
		/// and 100 or that minimum stays below maximum.
		/// </summary>
		public int TrayMinFillPct {
			get { return GetXmlInt("tray_min_fill_pct", -1);
			}
			set { SetXmlValue(
				"tray_min_fill_pct", //--element
				value //--value
				); }
		}

		public int TrayMaxFillPct {
			get { return GetXmlInt("tray_max_fill_pct", -1);
			}
			set { SetXmlValue(
				"tray_max_fill_pct", //--element
				value //--value
				); }
		}

		/// <summary>
		/// One of the few boolean settings with a true fallback: a job without this element reads
		/// as true.
		/// </summary>
		public bool TrayOptimizeDiscount {
			get { return GetXmlBool(
				"tray_optimize_discount", true);
			}
			set { SetXmlValue(
				"tray_optimize_discount", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Falls back to 8 when missing, and TrayMaxHeight falls back to 11.25, instead of the
		/// usual 0.
		/// </summary>
		public decimal TrayMinHeight {
			get { return GetXmlDecimal(
				"tray_min_height", 8);
			}
			set {
				SetXmlValue(
					"tray_min_height", //--element
					value //--value
					);
			}
		}

		public decimal TrayMaxHeight {
			get { return GetXmlDecimal(
				"tray_max_height", 11.25M);
			}
			set {
				SetXmlValue(
					"tray_max_height", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Read as false when missing.
		/// </summary>
		public bool ReportGrossWeight {
			get { return GetXmlBool(
				"report_gross_weight", false);
			}
			set {
				SetXmlValue(
					"report_gross_weight", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Tare values read 0 when missing.
		/// </summary>
		public decimal TarePallet {
			get { return GetXmlDecimal(
				"tare_pallet", 0);
			}
			set {
				SetXmlValue(
					"tare_pallet", //--element
					value //--value
					);
			}
		}

		public decimal TareSack {
			get { return GetXmlDecimal("tare_sack", 0);
			}
			set { SetXmlValue(
				"tare_sack", //--element
				value //--value
				); }
		}

		public decimal TareTray1Ft {
			get { return GetXmlDecimal(
				"tare_tray_1ft", 0);
			}
			set {
				SetXmlValue(
					"tare_tray_1ft", //--element
					value //--value
					);
			}
		}

		public decimal TareTray2Ft {
			get { return GetXmlDecimal(
				"tare_tray_2ft", 0);
			}
			set {
				SetXmlValue(
					"tare_tray_2ft", //--element
					value //--value
					);
			}
		}

		public decimal TareTrayEmm {
			get { return GetXmlDecimal(
				"tare_tray_emm", 0);
			}
			set {
				SetXmlValue(
					"tare_tray_emm", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Stored through the two-argument SetXmlValue with no format check.
		/// </summary>
		public string PalletPlacardSize {
			// 8.5x11, 11x17
			get { return GetXmlString("pallet_placard_size", null);
			}
			set {
				SetXmlValue(
					"pallet_placard_size", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Read as null when missing and written without trim or case flags.
		/// </summary>
		public string UnpalletizedContainers {
			get { return GetXmlString(
				"unpalletized_containers", null);
			}
			set {
				SetXmlValue(
					"unpalletized_containers", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// -1 when missing, like the other pallet limits below.
		/// </summary>
		public int PalletMaxFillPct {
			get { return GetXmlInt("pallet_max_fill_pct", -1);
			}
			set { SetXmlValue(
				"pallet_max_fill_pct", //--element
				value //--value
				); }
		}

		public int PalletCubicInches {
			get { return GetXmlInt("pallet_cubic_in", -1);
			}
			set { SetXmlValue(
				"pallet_cubic_in", //--element
				value //--value
				); }
		}

		public int PalletMinLayers {
			get { return GetXmlInt("pallet_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_min_layers", //--element
				value //--value
				); }
		}

		public int PalletMaxLayers {
			get { return GetXmlInt("pallet_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_max_layers", //--element
				value //--value
				); }
		}

		public bool PalletAdvanced {
			get { return GetXmlBool("pallet_advanced", false);
			}
			set { SetXmlValue(
				"pallet_advanced", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Each pallet level below has a Create flag that reads false when missing and integer
		/// weight and layer limits that read -1 when missing, so -1 rather than 0 marks a limit
		/// that was never set.
		/// </summary>
		public bool Pallet5DigitCreate {
			get { return GetXmlBool(
				"pallet_5digit_create", false);
			}
			set {
				SetXmlValue(
					"pallet_5digit_create", //--element
					value //--value
					);
			}
		}

		public int Pallet5DigitMinWeight {
			get { return GetXmlInt(
				"pallet_5digit_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_5digit_min_weight", //--element
				value //--value
				); }
		}

		public int Pallet5DigitMaxWeight {
			get { return GetXmlInt(
				"pallet_5digit_max_weight", -1);
			}
			set { SetXmlValue(
				"pallet_5digit_max_weight", //--element
				value //--value
				); }
		}

		public int Pallet5DigitMinLayers {
			get { return GetXmlInt(
				"pallet_5digit_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_5digit_min_layers", //--element
				value //--value
				); }
		}

		public int Pallet5DigitMaxLayers {
			get { return GetXmlInt(
				"pallet_5digit_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_5digit_max_layers", //--element
				value //--value
				); }
		}

		/// <summary>
		/// This level has only the Create flag; no weight or layer properties are defined for it.
		/// </summary>
		public bool Pallet5DigitmergedCreate {
			get { return GetXmlBool(
				"pallet_5digitmerged_create", false);
			}
			set {
				SetXmlValue(
					"pallet_5digitmerged_create", //--element
					value //--value
					);
			}
		}

		public bool Pallet3DigitCreate {
			get { return GetXmlBool(
				"pallet_3digit_create", false);
			}
			set {
				SetXmlValue(
					"pallet_3digit_create", //--element
					value //--value
					);
			}
		}

		public int Pallet3DigitMinWeight {
			get { return GetXmlInt(
				"pallet_3digit_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_3digit_min_weight", //--element
				value //--value
				); }
		}

		public int Pallet3DigitMaxWeight {
			get { return GetXmlInt(
				"pallet_3digit_max_weight", -1);
			}
			set { SetXmlValue(
				"pallet_3digit_max_weight", //--element
				value //--value
				); }
		}

		public int Pallet3DigitMinLayers {
			get { return GetXmlInt(
				"pallet_3digit_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_3digit_min_layers", //--element
				value //--value
				); }
		}

		public int Pallet3DigitMaxLayers {
			get { return GetXmlInt(
				"pallet_3digit_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_3digit_max_layers", //--element
				value //--value
				); }
		}

		public bool PalletScfCreate {
			get { return GetXmlBool(
				"pallet_scf_create", false);
			}
			set {
				SetXmlValue(
					"pallet_scf_create", //--element
					value //--value
					);
			}
		}

		public int PalletScfMinWeight {
			get { return GetXmlInt(
				"pallet_scf_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_scf_min_weight", //--element
				value //--value
				); }
		}

		public int PalletScfMaxWeight {
			get { return GetXmlInt(
				"pallet_scf_max_weight", -1);
			}
			set { SetXmlValue(
				"pallet_scf_max_weight", //--element
				value //--value
				); }
		}

		public int PalletScfMinLayers {
			get { return GetXmlInt(
				"pallet_scf_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_scf_min_layers", //--element
				value //--value
				); }
		}

		public int PalletScfMaxLayers {
			get { return GetXmlInt(
				"pallet_scf_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_scf_max_layers", //--element
				value //--value
				); }
		}

		public bool PalletNdcCreate {
			get { return GetXmlBool(
				"pallet_ndc_create", false);
			}
			set {
				SetXmlValue(
					"pallet_ndc_create", //--element
					value //--value
					);
			}
		}

		public int PalletNdcMinWeight {
			get { return GetXmlInt(
				"pallet_ndc_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_ndc_min_weight", //--element
				value //--value
				); }
		}

		public int PalletNdcMaxWeight {
			get { return GetXmlInt(
				"pallet_ndc_max_weight", -1);
			}
			set { SetXmlValue(
				"pallet_ndc_max_weight", //--element
				value //--value
				); }
		}

		public int PalletNdcMinLayers {
			get { return GetXmlInt(
				"pallet_ndc_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_ndc_min_layers", //--element
				value //--value
				); }
		}

		public int PalletNdcMaxLayers {
			get { return GetXmlInt(
				"pallet_ndc_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_ndc_max_layers", //--element
				value //--value
				); }
		}

		/// <summary>
		/// This level has a Create flag and a minimum weight only, with no maximum weight or layer
		/// limits.
		/// </summary>
		public bool PalletOndcCreate {
			get { return GetXmlBool(
				"pallet_ondc_create", false);
			}
			set {
				SetXmlValue(
					"pallet_ondc_create", //--element
					value //--value
					);
			}
		}

		public int PalletOndcMinWeight {
			get { return GetXmlInt(
				"pallet_ondc_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_ondc_min_weight", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Same Create flag and four -1-when-missing limits as the other pallet levels.
		/// </summary>
		public bool PalletAsfCreate {
			get { return GetXmlBool(
				"pallet_asf_create", false);
			}
			set {
				SetXmlValue(
					"pallet_asf_create", //--element
					value //--value
					);
			}
		}

		public int PalletAsfMinWeight {
			get { return GetXmlInt(
				"pallet_asf_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_asf_min_weight", //--element
				value //--value
				); }
		}

		public int PalletAsfMaxWeight {
			get { return GetXmlInt(
				"pallet_asf_max_weight", -1);
			}
			set { SetXmlValue(
				"pallet_asf_max_weight", //--element
				value //--value
				); }
		}

		public int PalletAsfMinLayers {
			get { return GetXmlInt(
				"pallet_asf_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_asf_min_layers", //--element
				value //--value
				); }
		}

		public int PalletAsfMaxLayers {
			get { return GetXmlInt(
				"pallet_asf_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_asf_max_layers", //--element
				value //--value
				); }
		}

		public bool PalletAadcAdcCreate {
			get { return GetXmlBool(
				"pallet_aadc_adc_create", false);
			}
			set {
				SetXmlValue(
					"pallet_aadc_adc_create", //--element
					value //--value
					);
			}
		}

		public int PalletAadcAdcMinWeight {
			get { return GetXmlInt(
				"pallet_aadc_adc_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_aadc_adc_min_weight", //--element
				value //--value
				); }
		}

		public int PalletAadcAdcMaxWeight {
			get { return GetXmlInt(
				"pallet_aadc_adc_max_weight", -1);
			}
			set { SetXmlValue(
				"pallet_aadc_adc_max_weight", //--element
				value //--value
				); }
		}

		public int PalletAadcAdcMinLayers {
			get { return GetXmlInt(
				"pallet_aadc_adc_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_aadc_adc_min_layers", //--element
				value //--value
				); }
		}

		public int PalletAadcAdcMaxLayers {
			get { return GetXmlInt(
				"pallet_aadc_adc_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_aadc_adc_max_layers", //--element
				value //--value
				); }
		}

		public bool PalletOmxAdcCreate {
			get { return GetXmlBool(
				"pallet_omx_adc_create", false);
			}
			set {
				SetXmlValue(
					"pallet_omx_adc_create", //--element
					value //--value
					);
			}
		}

		public int PalletOmxAdcMinWeight {
			get { return GetXmlInt(
				"pallet_omx_adc_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_omx_adc_min_weight", //--element
				value //--value
				); }
		}

		public int PalletOmxAdcMaxWeight {
			get { return GetXmlInt(
				"pallet_omx_adc_max_weight", -1);
			}
			set { SetXmlValue(
				"pallet_omx_adc_max_weight", //--element
				value //--value
				); }
		}

		public int PalletOmxAdcMinLayers {
			get { return GetXmlInt(
				"pallet_omx_adc_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_omx_adc_min_layers", //--element
				value //--value
				); }
		}

		public int PalletOmxAdcMaxLayers {
			get { return GetXmlInt(
				"pallet_omx_adc_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_omx_adc_max_layers", //--element
				value //--value
				); }
		}

		public bool PalletMxAdcNdcCreate {
			get { return GetXmlBool(
				"pallet_mx_adc_ndc_create", false);
			}
			set {
				SetXmlValue(
					"pallet_mx_adc_ndc_create", //--element
					value //--value
					);
			}
		}

		public int PalletMxAdcNdcMinWeight {
			get { return GetXmlInt(
				"pallet_mx_adc_ndc_min_weight", -1);
			}
			set { SetXmlValue(
				"pallet_mx_adc_ndc_min_weight", //--element
				value //--value
				); }
		}

		public int PalletMxAdcNdcMaxWeight {
			get { return GetXmlInt(
				"pallet_mx_adc_ndc_max_weight", -1);
			}
			set { SetXmlValue(
				"pallet_mx_adc_ndc_max_weight", //--element
				value //--value
				); }
		}

		public int PalletMxAdcNdcMinLayers {
			get { return GetXmlInt(
				"pallet_mx_adc_ndc_min_layers", -1);
			}
			set { SetXmlValue(
				"pallet_mx_adc_ndc_min_layers", //--element
				value //--value
				); }
		}

		public int PalletMxAdcNdcMaxLayers {
			get { return GetXmlInt(
				"pallet_mx_adc_ndc_max_layers", -1);
			}
			set { SetXmlValue(
				"pallet_mx_adc_ndc_max_layers", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Stored verbatim with a 20-character limit.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.Job_UnknownValidation, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66163)]
		[StringLength(20, ErrorMessage = "Mail.dat payment account number can be no longer than 20 (PaymentAccountNo).")]
		public string PaymentAccountNo {
			get { return GetXmlString("payment_account_no", null);
			}
			set {
				SetXmlValue(
					"payment_account_no", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Both facility ZIP setters reformat valid input before storing it.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_PermitFacilityZip, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66164)]
		[StringLength(9, ErrorMessage = "Mail.dat permit facility ZIP Code can be no longer than 9 (PermitFacilityZip).")]
		public string PermitFacilityZip {
			get { return GetXmlString(
				"permit_facility_zip", null);
			}
			set {
				// ZipCode.Create parses the input; only when IsValidForm is true is the value
				// replaced by its Zip9 form.
				var zip = ZipCode.Create(value);
				// Input that is not a valid form is still stored, trimmed but otherwise as given,
				// so the 9-character attribute remains the only length rule.
				if (zip.IsValidForm) {
					value = zip.Zip9;
				}
				SetXmlValue(
					"permit_facility_zip", //--element
					value, //--value
					true, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Trimmed on write, like the other permit numbers.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_SecondaryPermit, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66165)]
		[StringLength(8, ErrorMessage = "Mail.dat secondary permit number can be no longer than 8 (SecondaryPermitNo).")]
		public string SecondaryPermitNo {
			get { return GetXmlString(
				"secondary_permit_no", null);
			}
			set {
				SetXmlValue(
					"secondary_permit_no", //--element
					value, //--value
					true, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Works the same way as PermitFacilityZip: a valid form is stored as Zip9, anything else
		/// is stored trimmed as given.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_SecondaryPermit, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66166)]
		[StringLength(9, ErrorMessage = "Mail.dat secondary permit facility ZIP Code can be no longer than 9 (SecondaryPermitFacilityZip).")]
		public string SecondaryPermitFacilityZip {
			get { return GetXmlString(
				"secondary_permit_facility_zip", null);
			}
			set {
				// The Zip9 replacement only happens for valid input; other text is still written
				// below.
				var zip = ZipCode.Create(value);
				if (zip.IsValidForm) {
					value = zip.Zip9;
				}
				SetXmlValue(
					"secondary_permit_facility_zip", //--element
					value, //--value
					true, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Read as false when missing.
		/// </summary>
		public bool SuppressOwner {
			get { return GetXmlBool("suppress_owner", false);
			}
			set { SetXmlValue(
				"suppress_owner", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Read as false when missing.
		/// </summary>
		public bool ReportsOnly {
			get { return GetXmlBool("reports_only", false);
			}
			set { SetXmlValue(
				"reports_only", //--element
				value //--value
				); }
		}

		#region 7.1.0.20 Informed Delivery

		// Campaignid
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignId, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66167)]
		[StringLength(8, ErrorMessage = "Informed delivery campaign ID can be no longer than 8 (CampaignId).")]
		public string CampaignId {
			// The campaign text fields are read as null when missing and stored verbatim, with
			// lengths only declared in the attributes.
			get { return GetXmlString("campaign_id", null);
			}
			set {
				SetXmlValue(
					"campaign_id", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		// Campaigntitle
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignTitle, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66168)]
		[StringLength(60, ErrorMessage = "Informed delivery campaign title can be no longer than 60 (CampaignTitle).")]
		public string CampaignTitle {
			get { return GetXmlString("campaign_title", null);
			}
			set {
				SetXmlValue(
					"campaign_title", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		// Campaigncode
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignCode, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66169)]
		[StringLength(40, ErrorMessage = "Informed delivery campaign code can be no longer than 40 (CampaignCode).")]
		public string CampaignCode {
			get { return GetXmlString("campaign_code", null);
			}
			set {
				SetXmlValue(
					"campaign_code", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		// Campaigndisplayname
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignDisplayName, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66170)]
		[StringLength(30, ErrorMessage = "Informed delivery campaign display name can be no longer than 30 (CampaignDisplayName).")]
		public string CampaignDisplayName {
			get { return GetXmlString("campaign_display_name", null);
			}
			set {
				SetXmlValue(
					"campaign_display_name", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		// Camapaignstart
		public DateTime CampaignStartDate {
			// The campaign dates follow the same date-only read and _stripTimeAndOffset write as
			// the other date settings.
			get { return GetXmlDate(
				"campaign_start_date", Job.gcsNullDate
				).Date;
			}
			set {
				SetXmlValue(
					"campaign_start_date", //--element
					value, //--value
					_stripTimeAndOffset
					);
			}
		}

		// Campaignend
		public DateTime CampaignEndDate {
			get { return GetXmlDate(
				"campaign_end_date", Job.gcsNullDate
				).Date;
			}
			set {
				SetXmlValue(
					"campaign_end_date", //--element
					value, //--value
					_stripTimeAndOffset
					);
			}
		}

		// Campaignurla
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignUrlA, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66171)]
		[StringLength(250, ErrorMessage = "Informed delivery campaign URL A can be no longer than 250 (CampaignUrlA).")]
		public string CampaignUrlA {
			// Up to 250 characters, stored verbatim; the URL fields B to D work the same way.
			get { return GetXmlString("campaign_url_a", null);
			}
			set {
				SetXmlValue(
					"campaign_url_a", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		// Campaignurlb
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignUrlB, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66172)]
		[StringLength(250, ErrorMessage = "Informed delivery campaign URL B can be no longer than 250 (CampaignUrlB).")]
		public string CampaignUrlB {
			get { return GetXmlString("campaign_url_b", null);
			}
			set {
				SetXmlValue(
					"campaign_url_b", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		// Campaignurlc
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignUrlC, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66173)]
		[StringLength(250, ErrorMessage = "Informed delivery campaign URL C can be no longer than 250 (CampaignUrlC).")]
		public string CampaignUrlC {
			get { return GetXmlString("campaign_url_c", null);
			}
			set {
				SetXmlValue(
					"campaign_url_c", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		// Campaignurld
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignUrlD, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66174)]
		[StringLength(250, ErrorMessage = "Informed delivery campaign URL D can be no longer than 250 (CampaignUrlD).")]
		public string CampaignUrlD {
			get { return GetXmlString("campaign_url_d", null);
			}
			set {
				SetXmlValue(
					"campaign_url_d", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		// Campaigntemplatecode
		[ValidationLocation(AQuaValidationLocation.JobPresort_CampaignTemplateCode, AQuaValidationStatus.Error, ValidationPart.Presort, ErrorNumber = 66175)]
		[StringLength(1, ErrorMessage = "Informed delivery campaign template code can be no longer than 1 (CampaignTemplateCode).")]
		public string CampaignTemplateCode {
			// Limited to a single character but stored without trim or upper-casing, so " A" would
			// exceed the limit.
			get { return GetXmlString("campaign_template_code", null);
			}
			set {
				SetXmlValue(
					"campaign_template_code", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Read as false when missing.
		/// </summary>
		public bool CertificateOfMailing {
			get { return GetXmlBool("certificate_of_mailing", false);
			}
			set { SetXmlValue(
				"certificate_of_mailing", //--element
				value //--value
				); }
		}

		/// <summary>
		/// The list includes null, so an absent value passes, and the setter trims and upper-cases
		/// input, so " bulk" is stored as "BULK".
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_CertificateOfMailingType, AQuaValidationStatus.Error, ValidationPart.Presort_MailDat, ErrorNumber = 62360)]
		[ValidationList(new[] { "BULK", "ITEMIZED", "", null }, ErrorMessage = "Input must match one of given values for \"CertificateOfMailingType\": ")]
		public string CertificateOfMailingType {
			get { return GetXmlString(
				"certificate_of_mailing_type", null, true);
			}
			set {
				// Is validated
				SetXmlValue(
					"certificate_of_mailing_type", //--element
					value, //--value
					true, //--trim
					true); //--uppercase
			}
		}

		/// <summary>
		/// Stored verbatim with an 8-character limit; its attribute uses
		/// ValidationPart.Presort_MailDat.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobPresort_CertificateOfMailingId, AQuaValidationStatus.Error, ValidationPart.Presort_MailDat, ErrorNumber = 62378)]
		[StringLength(8, ErrorMessage = "Certificate Of Mailing Mail.dat job identifier can be no longer than 8 (CertificateOfMailingId).")]
		public string CertificateOfMailingId {
			get { return GetXmlString("certificate_of_mailing_id", null);
			}
			set {
				SetXmlValue(
					"certificate_of_mailing_id", //--element
					value, //--value
					false, //--trim
					false); //--uppercase
			}
		}

		/// <summary>
		/// Read as false when missing.
		/// </summary>
		public bool CertificateOfMailingAutoid {
			get { return GetXmlBool(
				"certificate_of_mailing_autoid", false);
			}
			set {
				SetXmlValue(
					"certificate_of_mailing_autoid", //--element
					value //--value
					);
			}
		}

		/// <summary>
		/// Holds free text with one option per line, built up by AddAdvancedOption and searched by
		/// HasAdvancedOption.
		/// </summary>
		public string AdvancedOptions {
			get { return GetXmlString("advanced_options", null);
			}
			set { SetXmlValue(
				"advanced_options", //--element
				value //--value
				); }
		}

		/// <summary>
		/// Read-only and, unlike the other dates, returned without .Date, so any stored time of day
		/// is kept.
		/// </summary>
		public DateTime Modified {
			get { return GetXmlDate(
				"modified", Job.gcsNullDate); }
		}

		#endregion

		#endregion

		#endregion

		/// <summary>
		/// Only acts when RequestedCategory is blank or equals "Use calculated category" in any
		/// case; any other stored category is left alone. The branches are tried in order and the
		/// first match wins, so a piece with Irregular set and Postcard 1 becomes a nonstandard
		/// parcel, not a postcard. Each choice is written through the RequestedCategory setter, so
		/// the stored text is the processing category's description. If no branch assigns, the
		/// category stays as it was.
		/// </summary>
		public void SetDefaultRequestedCategory()
		{
			// Pick a requested category
			if (!string.IsNullOrWhiteSpace(RequestedCategory) && !RequestedCategory.Equals("Use calculated category", StringComparison.InvariantCultureIgnoreCase)) {
				return;
			}
			// Because Irregular reads -1 when its element is missing, a job without that element
			// also takes this branch; only an explicit 0 reaches the checks below.
			if (Irregular != 0) {
				// Irregular value, BPM parcels, or Ancillary Service Nonstandard Parcel value
				RequestedCategory = "Nonstandard parcel";
				// Value in SolleVo.Usps.ProcessingCategoryExtensions
			} else if (Postcard == 1) {
				// Postcard 1 and 2 are the only values tested; -1 or any other value moves on to
				// the sorting flags.
				RequestedCategory = "Postcard";
			} else if (Postcard == 2) {
				RequestedCategory = "Double postcard";
			} else if (SortAuto && Autolett) {
				// SortAuto is checked with Autolett first, so a job with SortAuto, Autolett and
				// Autoflat all set is treated as a machinable letter, not a flat.
				RequestedCategory = "Letter - machinable";
			} else if (SortAuto && Autoflat) {
				// Reached only when SortAuto is set and Autolett is not.
				RequestedCategory = "Flat";
			} else if (SortUpgr) {
				// SortUpgr is tested after both SortAuto branches, so it matters only when those
				// did not match.
				RequestedCategory = "Letter - machinable";
			} else if (Machparcel && Mailclass == "STD" && Mailrate == "REG" && Weight >= 16) {
				// STD / REG is STD / MKTG
				RequestedCategory = "Heavy Printed Matter parcel";
			} else if (Machparcel && Mailclass == "STD" && Mailrate == "REG") {
				// Reached only by machinable STD and REG pieces whose Weight is below 16, since
				// heavier ones matched the previous branch; Mailclass reads "STD" for input "MKTG"
				// because of ToMailClass.
				RequestedCategory = "Marketing parcel";
			} else if (Machparcel) {
				// Catch all for other machinable parcels
				RequestedCategory = "Parcel";
			} else {
				// Check the piece against the shape rules
				var _categorize = new Categorize();
				// Used only when no flag above matched, so Irregular is 0 here and Postcard is
				// neither 1 nor 2. Each qualifies call gets the piece's dimensions, weight, class,
				// rate, Irregular and Postcard, and only whether its returned string is empty is
				// used. If the MACHINABLE LETTER result is empty, nothing is assigned.
				if (!string.IsNullOrEmpty(_categorize.qualifies("MACHINABLE LETTER", Height, Length, Thickness, Weight, Mailclass, Mailrate, Irregular, Postcard, false))) {
					// An empty LETTER result picks "Letter - non-machinable"; otherwise the FLAT
					// check runs.
					if (string.IsNullOrEmpty(_categorize.qualifies("LETTER", Height, Length, Thickness, Weight, Mailclass, Mailrate, Irregular, Postcard, false))) {
						RequestedCategory = "Letter - non-machinable";
					} else if (string.IsNullOrEmpty(_categorize.qualifies("FLAT", Height, Length, Thickness, Weight, Mailclass, Mailrate, Irregular, Postcard, false))) {
						// Set only when the FLAT result is empty; if LETTER and FLAT both return
						// text, this method leaves the category unchanged.
						RequestedCategory = "Flat";
					}
				}
			}
		}

		/// <summary>
		/// Appends one option as a new line so HasAdvancedOption can find it later. The text is
		/// stored as given, without trimming, and the whole AdvancedOptions string is rewritten
		/// each time.
		/// </summary>
		public void AddAdvancedOption(string option)
		{
			// Blank input is ignored, so no empty lines are added; an option that is already
			// present is not checked for and would be stored a second time.
			if (string.IsNullOrWhiteSpace(option)) {
				return;
			}
			// The first option is stored without a leading line break, so the text never starts
			// with an empty line.
			if (string.IsNullOrWhiteSpace(AdvancedOptions)) {
				AdvancedOptions = option;
			} else {
				// CRLF is the separator that HasAdvancedOption splits on.
				AdvancedOptions += "\r\n" + option;
			}
		}

		/// <summary>
		/// Returns true when any stored line parses as a compound config item whose first part has
		/// the key OPTION and a value equal to optionName, both compared without regard to case. A
		/// blank name or blank stored options gives false right away, and the scan stops at the
		/// first match.
		/// </summary>
		public bool HasAdvancedOption(string optionName)
		{
			if (string.IsNullOrWhiteSpace(optionName) || string.IsNullOrWhiteSpace(AdvancedOptions)) {
				return false;
			}
			// Splitting on CR and LF as separate characters with empty entries removed gives one
			// entry per line, whether lines end in CRLF or a bare LF.
			foreach (var item in AdvancedOptions.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)) {
				if (!string.IsNullOrWhiteSpace(item)) {
					// Each trimmed line gets the "item=" prefix before it is handed to
					// ConfigFileItem, whose compound parts are inspected below.
					var configItem = new Utility.Configuration.ConfigFileItem("item=" + item.Trim());
					// Lines that do not parse as compound are skipped, so a bare option name on
					// its own line never matches.
					if (configItem.IsCompound) {
						var compoundItems = configItem.CompoundItems;
						if (compoundItems != null && compoundItems.Any()) {
							// Only the first compound part is examined; an OPTION key appearing in
							// a later part of the same line is not considered.
							if (compoundItems[0].KeyName.Equals("OPTION", StringComparison.OrdinalIgnoreCase)) {
								if (optionName.Equals(compoundItems[0].StringValue, StringComparison.OrdinalIgnoreCase)) {
									// Requested option applies
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}
	}
}
