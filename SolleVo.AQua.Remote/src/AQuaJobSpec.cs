/*
 * Exposes the job-specification section of a job as typed properties, each reading or writing one
 * named value through the inherited JobPart helpers, with -1, false, zero or Job.gcsNullDate as
 * the fallback when a value is absent. The switch setters keep related flags consistent: turning
 * CASS on clears COA and DSF, turning COA or DSF on clears CASS, and turning a step off marks that
 * step's own job section with hasChanges set to none. Output format and barcode type are stored as
 * numeric IDs, and paired conversion methods turn accepted text into IDs and IDs back into names.
 * Length limits and allowed values are declared only as validation attributes, not checked in the
 * setters.
 */
using SolleVo.Utility;
using SolleVo.Utility.Xml;
using System;
using System.Linq;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Represents JobSpec sub-object of an AQuaJob.
    /// </summary>
    public class AQuaJobSpec : JobPart
    {
        internal override XmlSection XmlSection { get; } = XmlSection.JobSpec;

        #region populated, not changeable, methods=============================================
        /// <summary>
        /// The owning job is kept by the base class as Job, which the switch setters use to reach
        /// other sections of the same job.
        /// </summary>
        public AQuaJobSpec(AQuaJob CurrentJob) : base(CurrentJob) { }

        /// <summary>
        /// Read-only here; -1 comes back when the value is not present.
        /// </summary>
        public int CompanyID { get { return GetXmlInt("company_id", -1); } }
        #endregion populated, not changeable, methods==========================================

        #region switches=======================================================================
        public bool DoCASS
        {
            get { return GetXmlBool("do_cass", false); }
            // The value is written before the cascade runs. Only a true value cascades, and DoCOA
            // and DoDSF are set to false, whose own setters do not turn any other switch on, so
            // the calls end after one level. For example, true writes do_cass, then DoCOA=false
            // writes do_coa and marks the COA section hasChanges none, then DoDSF=false writes
            // dsf. Turning CASS off changes no other switch and only marks the CASS section.
            set
            {
                SetXmlValue("do_cass", value);
                if (value)
                {
                    //Docass and doCOA are mutually exclusive.
                    DoCOA = false;

                    //CASS and DSF are mutually exclusive.
                    DoDSF = false;
                }
                else Job.SetXmlAttrib(XmlSection.JobCASS, "hasChanges", "none");
            }
        }
        
        public bool DoCOA
        {
            get { return GetXmlBool("do_coa", false); }
            // Turning COA on calls DoCASS=false, which through DoCASS's false branch also marks
            // the CASS section hasChanges none; DSF is left as it was.
            set
            {
                SetXmlValue("do_coa", value);
                if (value)
                {
                    //docasss and DoCOA are mutually exclusive.
                    DoCASS = false;
                }
                else Job.SetXmlAttrib(XmlSection.JobCOA, "hasChanges", "none");
            }
        }
        
        public bool DoSuppress
        {
            get { return GetXmlBool("do_suppress", false); }
            // Turning the step on leaves the suppress section's hasChanges attribute untouched;
            // only switching off resets it. DoTele, DoMatch, DoCertifiedMail, DoPresort and
            // DoLabel below follow the same pattern for their own sections.
            set
            {
                SetXmlValue("do_suppress", value);
                if (!value) Job.SetXmlAttrib(XmlSection.JobSuppress, "hasChanges", "none");
            }
        }
        
        public bool DoTele
        {
            get { return GetXmlBool("do_tele", false); }
            set
            {
                SetXmlValue("do_tele", value);
                if (!value) Job.SetXmlAttrib(XmlSection.JobTele, "hasChanges", "none");
            }
        }
        
        public bool DoMatch
        {
            get { return GetXmlBool("do_match", false); }
            set
            {
                SetXmlValue("do_match", value);
                if (!value) Job.SetXmlAttrib(XmlSection.JobMatch, "hasChanges", "none");
            }
        }

        public bool DoCertifiedMail
        {
            get { return GetXmlBool("do_certified_mail", false); }
            set
            {
                SetXmlValue("do_certified_mail", value);
                if (!value) Job.SetXmlAttrib(XmlSection.JobCertifiedMail, "hasChanges", "none");
            }
        }

        public bool DoPresort
        {
            get { return GetXmlBool("do_presort", false); }
            // SetDefaultBarcodeType does nothing while this switch is false, so presort must be on
            // before a default barcode type is applied.
            set
            {
                SetXmlValue("do_presort", value);
                if (!value) Job.SetXmlAttrib(XmlSection.JobPresort, "hasChanges", "none");
            }
        }

        public bool DoLabel
        {
            get { return GetXmlBool("do_label", false); }
            set
            {
                SetXmlValue("do_label", value);
                if (!value) Job.SetXmlAttrib(XmlSection.JobLabel, "hasChanges", "none");
            }
        }
        #endregion switches====================================================================

        /// <summary>
        /// No range check is made; -1 is the fallback when absent.
        /// </summary>
        public int Priority
        {
            get { return GetXmlInt("priority", -1); }
            set { SetXmlValue("priority", value); }
        }

        public int SettingsID
        {
            get { return GetXmlInt("settings_id", -1); }
            set { SetXmlValue("settings_id", value); }
        }

        #region dsf specifications==============================================================
        public bool DoDSF
        {
            get { return GetXmlBool("dsf", false); }
            // Unlike the other switches, turning DSF off marks no section with hasChanges. Turning
            // it on calls DoCASS=false, which writes do_cass false and marks the CASS section
            // hasChanges none; COA is not affected.
            set
            {
                SetXmlValue("dsf", value);

                //docass and DSF are mutually exclusive.
                if (value) DoCASS = false;
            }
        }

        /// <summary>
        /// The allowed list includes a single space and the empty string, so blank input passes;
        /// null is not in this list, unlike GeoLevel's.
        /// </summary>
        [ValidationLocation(
            AQuaValidationLocation.JobSpec_DSFReport,
            AQuaValidationStatus.Error,
            ValidationPart.DSF_Spec,
            ErrorNumber = 66195)]
        [ValidationList(new string[] { "1", "0", "U","Q", " ","" },
            ErrorMessage = "Input must match one of given values for \"DSFReport\": ")]
        public string DSFReport
        {
            // Read and written with the extra flag arguments that the other coded values
            // (DSFProctype, Propercase, GeoLevel) also use.
            get { return GetXmlString("dsf_report", null, true); }
            set { SetXmlValue("dsf_report", value, false, true); }
        }

        /// <summary>
        /// The five-character limit exists only in the attribute; the setter stores longer text as
        /// given.
        /// </summary>
        [ValidationLocation(
            AQuaValidationLocation.JobSpec_DSFProctype,
            AQuaValidationStatus.Error,
            ValidationPart.DSF_Spec,
            ErrorNumber = 66196)]
        [System.ComponentModel.DataAnnotations.StringLength(5,
            ErrorMessage = "DSF2 output processing type can be no longer than 5 (DSFProctype).")]
        public string DSFProctype
        {
            get { return GetXmlString("dsf_proctype", null, true); }
            set { SetXmlValue("dsf_proctype", value, false, true); }
        }

        [ValidationLocation(
            AQuaValidationLocation.JobSpec_DSFPaf,
            AQuaValidationStatus.Error,
            ValidationPart.DSF_PAF,
            ErrorNumber = 66197)]
        [System.ComponentModel.DataAnnotations.StringLength(20,
            ErrorMessage = "DSF2 PAF can be no longer than 20 (DSFPaf).")]
        public string DSFPaf
        {
            // Uses the plain Get/Set forms without the extra flags passed for DSFReport and
            // DSFProctype.
            get { return GetXmlString("dsf_paf", null); }
            set { SetXmlValue("dsf_paf", value); }
        }
        #endregion dsf specifications========================================

        #region spec parameters=================================================================
        public bool AAC
        {
            get { return GetXmlBool("aac", false); }
            set { SetXmlValue("aac", value); }
        }

        public bool AptAppend
        {
            get { return GetXmlBool("apt_append", false); }
            set { SetXmlValue("apt_append", value); }
        }

        /// <summary>
        /// Six accepted codes, three plain and three with a trailing hyphen; the empty string is
        /// not listed, so a blank value fails this list.
        /// </summary>
        [ValidationLocation(
            AQuaValidationLocation.JobSpec_Propercase,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66198)]
        [ValidationList(new string[] { "P", "U", "I", "P-", "U-", "I-" },
            ErrorMessage = "Input must match one of given values for \"Propercase\": ")]
        public string Propercase
        {
            get { return GetXmlString("propercase", null, true); }
            set { SetXmlValue("propercase", value, false, true); }
        }

        public bool NonCASSMode
        {
            get { return GetXmlBool("non_cass_mode", false); }
            set { SetXmlValue("non_cass_mode", value); }
        }

        /// <summary>
        /// The mailer fields share this pattern, each capped by its own StringLength: name, address
        /// and address 2 at 42, city at 28, state at 2, ZIP at 10, list processor at 40.
        /// </summary>
        [ValidationLocation(
            AQuaValidationLocation.Job_UnknownValidation,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66199)]
        [System.ComponentModel.DataAnnotations.StringLength(42,
            ErrorMessage = "CASS report mailer name can be no longer than 42 (MailerName).")]
        public string MailerName
        {
            get { return GetXmlString("mailer_name", null); }
            set { SetXmlValue("mailer_name", value); }
        }

        [ValidationLocation(
            AQuaValidationLocation.Job_UnknownValidation,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66200)]
        [System.ComponentModel.DataAnnotations.StringLength(42,
            ErrorMessage = "CASS report mailer address can be no longer than 42 (MailerAddress).")]
        public string MailerAddress
        {
            get { return GetXmlString("mailer_address", null); }
            set { SetXmlValue("mailer_address", value); }
        }
        
        [ValidationLocation(
            AQuaValidationLocation.Job_UnknownValidation,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66201)]
        [System.ComponentModel.DataAnnotations.StringLength(42,
            ErrorMessage = "CASS report mailer address 2 can be no longer than 42 (MailerAddress2).")]
        public string MailerAddress2
        {
            get { return GetXmlString("mailer_address2", null); }
            set { SetXmlValue("mailer_address2", value); }
        }

        [ValidationLocation(
            AQuaValidationLocation.Job_UnknownValidation,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66202)]
        [System.ComponentModel.DataAnnotations.StringLength(28,
            ErrorMessage = "CASS report mailer city can be no longer than 28 (MailerCity).")]
        public string MailerCity
        {
            get { return GetXmlString("mailer_city", null); }
            set { SetXmlValue("mailer_city", value); }
        }

        [ValidationLocation(
            AQuaValidationLocation.Job_UnknownValidation,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66203)]
        [System.ComponentModel.DataAnnotations.StringLength(2,
            ErrorMessage = "CASS report mailer state can be no longer than 2 (MailerState).")]
        public string MailerState
        {
            get { return GetXmlString("mailer_state", null); }
            set { SetXmlValue("mailer_state", value); }
        }

        [ValidationLocation(
            AQuaValidationLocation.Job_UnknownValidation,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66204)]
        [System.ComponentModel.DataAnnotations.StringLength(10,
            ErrorMessage = "CASS report mailer ZIP Code can be no longer than 10 (MailerZIP).")]
        public string MailerZIP
        {
            get { return GetXmlString("mailer_zip", null); }
            set { SetXmlValue("mailer_zip", value); }
        }

        [ValidationLocation(
            AQuaValidationLocation.Job_UnknownValidation,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66205)]
        [System.ComponentModel.DataAnnotations.StringLength(40,
            ErrorMessage = "CASS report list processor can be no longer than 40 (ListProcessor).")]
        public string ListProcessor
        {
            get { return GetXmlString("list_processor", null); }
            set { SetXmlValue("list_processor", value); }
        }

        public bool StandardizeCompany
        {
            get { return GetXmlBool("standardize_company", false); }
            set { SetXmlValue("standardize_company", value); }
        }
        #endregion spec parameters========================================

        #region sales order parameters==========================================================
        public decimal Linelen
        {
            // Decimal zero is returned when absent, so a missing line length cannot be told apart
            // from a stored zero.
            get { return GetXmlDecimal("linelen", decimal.Zero); }
            set { SetXmlValue("linelen", value); }
        }

        public int EstimatedQuantity
        {
            // -1 marks an absent estimate, which keeps it distinct from a stored quantity of zero.
            get { return GetXmlInt("estimated_quantity", -1); }
            set { SetXmlValue("estimated_quantity", value); }
        }

        public decimal Tolerance
        {
            get { return GetXmlDecimal("tolerance", decimal.Zero); }
            set { SetXmlValue("tolerance", value); }
        }

        /// <summary>
        /// Read-only; compare against Job.gcsNullDate to detect that no date was stored. DateOut
        /// and Modified behave the same way.
        /// </summary>
        public DateTime DateIn { get { return GetXmlDate("date_in", Job.gcsNullDate); } }

        public DateTime DueDate
        {
            get { return GetXmlDate("due_date", Job.gcsNullDate); }
            set { SetXmlValue("due_date", value); }
        }
        
        public DateTime DateOut { get { return GetXmlDate("date_out", Job.gcsNullDate); } }
        #endregion sales order parameters=======================================

        #region output file specifications======================================================
        public int CustSoftwareID
        {
            get { return GetXmlInt("cust_software_id", -1); }
            set { SetXmlValue("cust_software_id", value); }
        }

        /// <summary>
        /// Read-only name that goes with CustSoftwareID; CustSoftware below is a separate free-text
        /// value limited to 40 characters.
        /// </summary>
        public string CustSoftwareName
        {
            get { return GetXmlString("cust_software_name", null); }
        }

        [ValidationLocation(
            AQuaValidationLocation.JobSpec_CustSoftware,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66206)]
        [System.ComponentModel.DataAnnotations.StringLength(40,
            ErrorMessage = "Other customer software can be no longer than 40 (CustSoftware).")]
        public string CustSoftware
        {
            get { return GetXmlString("cust_software", null); }
            set { SetXmlValue("cust_software", value); }
        }

        public int OutFormatID
        {
            get { return GetXmlInt("out_format_id", -1); }
            set { SetXmlValue("out_format_id", value); }
        }

        [ValidationLocation(
            AQuaValidationLocation.JobSpec_OutFormat,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66207)]
        [System.ComponentModel.DataAnnotations.StringLength(40,
            ErrorMessage = "Output format can be no longer than 40 (OutFormat).")]
        public string OutFormat
        {
            // Known IDs map to fixed display names, for example 1003 gives "Comma Delimited".
            // Every name returned here is accepted back by ToOutFormatId, so it round-trips to the
            // same ID.
            get
            {
                switch (OutFormatID)
                {
                    case 1000:
                        return "dBase III+";
                    case 1001:
                        return "Fixed Width ASCII";
                    case 1002:
                        return "Tab Delimited";
                    case 1003:
                        return "Comma Delimited";
                    case 1004:
                        return "Pipe Delimited";
                    case 1006:
                        return "Excel";
                    case 1005:
                        return "Other";
                    case 1102:
                        return "Tab Delimited w/LF";
                    case 1103:
                        return "Comma Delimited w/LF";
                    case 1104:
                        return "Pipe Delimited w/LF";
                    default:
                        // Any other ID, including -1 when none is stored, falls back to the stored
                        // out_format text.
                        return GetXmlString("out_format", null);
                }
            }
            // Only out_format_id is written; the out_format text is never updated here. For
            // example, "csv" becomes 1003, after which the getter returns "Comma Delimited". Blank
            // input stores -1, and unknown text throws before anything is written.
            set { OutFormatID = ToOutFormatId(value); }
        }

        /// <summary>
        /// Maps the same IDs to short codes, each of which ToOutFormatId also accepts, so a short
        /// code round-trips as well; unknown IDs fall back to the stored out_format text.
        /// </summary>
        internal string OutFormatShort
        {
            get
            {
                switch (OutFormatID)
                {
                    case 1000:
                        return "DBF";
                    case 1001:
                        return "FIXED";
                    case 1002:
                        return "TAB";
                    case 1003:
                        return "CSV";
                    case 1004:
                        return "PIPE";
                    case 1006:
                        return "XLSX";
                    case 1005:
                        return "OTHER";
                    case 1102:
                        return "TABLF";
                    case 1103:
                        return "CSVLF";
                    case 1104:
                        return "PIPELF";
                    default:
                        return GetXmlString("out_format", null);
                }
            }
        }

        /// <summary>
        /// Input is trimmed and upper-cased before matching, so " comma delimited " and "CSV" both
        /// yield 1003. Several aliases share an ID, for example DBF, VFP, DBASE and DBASE III+ all
        /// give 1000.
        /// </summary>
        internal static int ToOutFormatId(string value)
        {
            // Null, empty or whitespace-only input means no format and returns -1 rather than
            // throwing.
            if (string.IsNullOrWhiteSpace(value)) return -1;

            switch (value.Trim().ToUpperInvariant())
            {
                case "DBF":
                case "VFP":
                case "DBASE":
                case "DBASE III+":
                    return 1000;
                case "FIXED":
                case "FIXED WIDTH ASCII":
                    return 1001;
                case "TAB":
                case "TSV":
                case "TAB DELIMITED":
                    return 1002;
                case "CSV":
                case "COMMA":
                case "COMMA DELIMITED":
                    return 1003;
                case "PIPE":
                case "PIPE DELIMITED":
                    return 1004;
                case "OTHER":
                    return 1005;
                case "XLS":
                case "EXCEL":
                case "XLSX":
                    return 1006;
                case "TSVLF":
                case "TABLF":
                case "TAB DELIMITED W/LF":
                    return 1102;
                case "CSVLF":
                case "COMMA DELIMITED W/LF":
                case "COMMALF":
                    return 1103;
                case "PIPE DELIMITED W/LF":
                case "PIPELF":
                    return 1104;
            }
            // Reached only when no case matched; the message quotes the untrimmed input.
            throw new ArgumentException("\"" + value + "\" is an unknown value for OutFormat");
        }

        public int ShipMethodID
        {
            get { return GetXmlInt("ship_method_id", -1); }
            set { SetXmlValue("ship_method_id", value); }
        }

        public string OutputFilename { get { return GetXmlString("output_filename", null); } }
        public string OutputPassword { get { return GetXmlString("output_password", null); } }

        public bool CustomJob
        {
            get { return GetXmlBool("custom_job", false); }
            set { SetXmlValue("custom_job", value); }
        }

        [ValidationLocation(
            AQuaValidationLocation.JobSpec_CustomText,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66208)]
        [System.ComponentModel.DataAnnotations.StringLength(1000,
            ErrorMessage = "Custom instructions text can be no longer than 1000 (CustomText).")]
        public string CustomText
        {
            get { return GetXmlString("custom_text", null); }
            set { SetXmlValue("custom_text", value); }
        }

        public bool Automated
        {
            get { return GetXmlBool("automated", false); }
            set { SetXmlValue("automated", value); }
        }

        public int CanRun { get { return GetXmlInt("can_run", -1); } }
        public string CanRunReason { get { return GetXmlString("can_run_reason", null); } }
        public int CanRunPayment { get { return GetXmlInt("can_run_payment", -1); } }
        public DateTime Modified { get { return GetXmlDate("modified", Job.gcsNullDate); } }

        public int BarcodeTypeID { get { return GetXmlInt("barcode_type_id", -1); } set { SetXmlValue("barcode_type_id", value); } }

        public string BarcodeTypeCode
        {
            get
            {
                // Reads the stored ID directly and converts it; an unknown ID or -1 gives null.
                return ToBarcodeTypeCode(GetXmlInt("barcode_type_id", -1));
            }
            // Matching is case-insensitive; null or blank stores -1, and unknown text throws
            // before BarcodeTypeID is changed.
            set { BarcodeTypeID = ToBarcodeTypeId(value); }
        }

        private static int ToBarcodeTypeId(string value)
        {
            // Null is turned into the empty string before trimming, so it reaches the "" case and
            // returns -1 instead of failing. For example, " imPbMid9Ser11 " upper-cases to
            // IMPBMID9SER11 and gives 1018.
            switch ((value ?? "").Trim().ToUpperInvariant())
            {
                case "IMBDIGITSNOCHARS":
                    return 1000;
                case "POSTNET":
                    return 1003;
                case "IMBDIGITSCAPSCHARS":
                    return 1016;
                case "IMBDIGITSALTCHARS":
                    return 1017;
                case "IMPBMID9SER11":
                    return 1018;
                case "IMPBMID9SER7":
                    return 1019;
                case "IMPBMID6SER14":
                    return 1020;
                case "IMPBMID6SER10":
                    return 1021;
                case "":
                    return -1;
            }
            throw new ArgumentException("\"" + value + "\" is an unknown value for BarcodeTypeCode");
        }

        /// <summary>
        /// Returns mixed-case names whose upper-cased forms are exactly the cases in
        /// ToBarcodeTypeId, so every name here round-trips to its ID.
        /// </summary>
        private static string ToBarcodeTypeCode(int id)
        {
            switch (id)
            {
                case 1000:
                    return "IMbDigitsNoChars";
                case 1003:
                    return "POSTNET";
                case 1016:
                    return "IMbDigitsCapsChars";
                case 1017:
                    return "IMbDigitsAltChars";
                case 1018:
                    return "IMpbMid9Ser11";
                case 1019:
                    return "IMpbMid9Ser7";
                case 1020:
                    return "IMpbMid6Ser14";
                case 1021:
                    return "IMpbMid6Ser10";
            }
            return null;
        }

        /// <summary>
        /// Picks a barcode type from the presort settings and leaves BarcodeTypeID unchanged
        /// whenever no rule matches, so an existing value is kept.
        /// </summary>
        public void SetDefaultBarcodeType(AQuaJobPresort jobPresort)
        {
            if (!DoPresort) return;
            if (jobPresort == null) return;

            // A case-insensitive substring test, so any requested category that contains "parcel"
            // takes the parcel branch.
            if (jobPresort.RequestedCategory.ToUpperInvariant().Contains("PARCEL"))
            {
                //for Parcels, the barcode  should be either IMpbMid9Ser11 or IMpbMid6Ser14.
                if (jobPresort.ImbLevel == "IMPB")
                {
                    // Leading and trailing whitespace is removed before the mailer ID is measured;
                    // a missing ID counts as length 0.
                    var mailerIdLength = (jobPresort.ImbMailerId ?? "").Trim().Length;
                    // Leading zeros are stripped before counting, so only the significant digits
                    // of the starting number count. For example, "00012345678" counts as 8, which
                    // is above 7, and with a 9-character mailer ID the 9-digit-mailer,
                    // 11-digit-serial type is chosen. A 6-character mailer ID needs more than 10
                    // significant digits. Any other combination sets nothing.
                    var serialNoLength = (jobPresort.ImbStartingNo ?? "").Trim().TrimStart('0').Length;
                    if (mailerIdLength == 9 && serialNoLength > 7) BarcodeTypeID = (int)BarcodeType.IMpb_9digit_MailerID_11digit_Serial;
                    else if (mailerIdLength == 6 && serialNoLength > 10) BarcodeTypeID = (int)BarcodeType.IMpb_6digit_MailerID_14digit_Serial;
                }
            }
            else
            {
                // The level comparisons here and in the parcel branch are exact and
                // case-sensitive. Any level other than FULL or BASIC leaves the barcode type
                // unchanged.
                if (jobPresort.ImbLevel == "FULL" || jobPresort.ImbLevel == "BASIC") BarcodeTypeID = (int)BarcodeType.IMB_Both_31_65_All_Caps_ADFT;
            }
        }
        #endregion output file specifications===================================================

        #region geocoding
        public bool Geocode
        {
            get { return GetXmlBool("geocode", false); }
            set { SetXmlValue("geocode", value); }
        }

        /// <summary>
        /// Null and the empty string are both in the allowed list, so leaving the geocoding level
        /// unset passes validation.
        /// </summary>
        [ValidationLocation(
            AQuaValidationLocation.JobSpec_GeoLevel,
            AQuaValidationStatus.Error,
            ValidationPart.Spec,
            ErrorNumber = 66209)]
        [ValidationList(new string[] { "C", "A", "",null },
            ErrorMessage = "Input must match one of given values for \"GeoLevel\": ")]
        public string GeoLevel
        {
            get { return GetXmlString("geo_level", null, true); }
            set { SetXmlValue("geo_level", value, false, true); }
        }
        #endregion geocoding
    }
}
