/*
 * Holds the shared read-only values for presort work: mail class, rate and IMb level codes, a PDF
 * record separator, date patterns, a watermark label, and the key strings used to pick job
 * specification entries out of database elements. Each member is public static readonly. Because
 * they are readonly rather than const, other assemblies read the value at run time instead of
 * copying it in at build time.
 */
namespace SolleVo.Presort.Utility
{
    public class PresortConstants
    {
        /// <summary>
        /// Multiply pounds by this to get ounces, so 2 pounds is 32 ounces.
        /// </summary>
        public static readonly int OuncesPerPound = 16;

        /// <summary>
        /// These are short uppercase mail class codes, and ordinary C# string equality is
        /// case-sensitive.
        /// </summary>
        public static readonly string MailClassFirst = "FIRST";
        public static readonly string MailClassStandard = "STD";
        public static readonly string MailClassPeriodicals = "PER";
        public static readonly string MailClassPackageServices = "PSVC";

        /// <summary>
        /// These are rate codes. Field names and code text don't always share a stem, since
        /// ParcelSelect maps to PARPOST, so take the code from the field rather than from the name.
        /// </summary>
        public static readonly string MailRateRegular = "REG";
        public static readonly string MailRateScienceAg = "AG";
        public static readonly string MailRateBPM = "BPM";
        public static readonly string MailRateClassroom = "CLASS";
        public static readonly string MailRateLibrary = "LIBRARY";
        public static readonly string MailRateMedia = "MEDIA";
        public static readonly string MailRateNonprofit = "NONPROF";
        public static readonly string MailRateParcelSelect = "PARPOST";
        public static readonly string MailRateParcelSelectLight = "PSLW";

        /// <summary>
        /// These are codes for the Intelligent Mail barcode level, from none through basic and full
        /// to the package barcode level.
        /// </summary>
        public static readonly string IMbLevelNone = "NONE";
        public static readonly string IMbLevelBasic = "BASIC";
        public static readonly string IMbLevelFull = "FULL";
        public static readonly string IMbLevelIMpb = "IMPB";

        /// <summary>
        /// This is the marker text for a break between PDF records. The double angle brackets make
        /// an accidental match with ordinary record text unlikely.
        /// </summary>
        public static readonly string PdfRecordBreak = "<<PDF_RECORD_BREAK>>";

        /// <summary>
        /// This is a .NET custom format giving a zero-padded month and day and a four-digit year,
        /// separated by slashes.
        /// </summary>
        public static readonly string DateFormat36xx = "MM/dd/yyyy";

        public static readonly string NonProductionWatermark = "Pre-production";

        // these are used in filtering the job specifications (db elements)
        public static readonly string JobTrueFormat = "Yes";
        /// <summary>
        /// Unlike the keys below, this key has a JobSpec prefix and mixed case, so a case-sensitive
        /// match must use it exactly as written.
        /// </summary>
        public static readonly string JobBarcodeTypeId = "JobSpec.BarcodeTypeID";
        /// <summary>
        /// Each key from here on is the lowercase jobpresort prefix, a dot, and a setting name.
        /// </summary>
        public static readonly string JobMailerName = "jobpresort.mailer";
        public static readonly string JobMailerContact = "jobpresort.mailercontact";
        public static readonly string JobMailerAddress = "jobpresort.maileraddress";
        public static readonly string JobMailerAddress2 = "jobpresort.maileraddress2";
        public static readonly string JobMailerCSZ = "jobpresort.mailercsz";
        public static readonly string JobMailerPhone = "jobpresort.mailerphone";
        public static readonly string JobMailerCRID = "jobpresort.mailercrid";
        public static readonly string JobPermitName = "jobpresort.permit";
        public static readonly string JobPermitAddress = "jobpresort.permitaddress";
        public static readonly string JobPermitAddress2 = "jobpresort.permitaddress2";
        public static readonly string JobPermitCSZ = "jobpresort.permitcsz";
        public static readonly string JobPermitPhone = "jobpresort.permitphone";
        public static readonly string JobPermitNPAuthNo = "jobpresort.permitnpauthno";
        public static readonly string JobPermitNo = "jobpresort.permitno";
        public static readonly string JobPermitFacilityZIP = "jobpresort.permitfacilityzip";
        public static readonly string JobSecondaryPermitNo = "jobpresort.secondarypermitno";
        public static readonly string JobOwnerName = "jobpresort.owner";
        public static readonly string JobOwnerAddress = "jobpresort.owneraddress";
        public static readonly string JobOwnerAddress2 = "jobpresort.owneraddress2";
        public static readonly string JobOwnerCSZ = "jobpresort.ownercsz";
        /// <summary>
        /// The text of this owner key leaves out the word owner, so use it as written rather than
        /// rebuilding it from the pattern.
        /// </summary>
        public static readonly string JobOwnerNPAuthNo = "jobpresort.npauthno";
        public static readonly string JobOwnerCRID = "jobpresort.ownercrid";
        public static readonly string JobPermitCRID = "jobpresort.permitcrid";
        public static readonly string JobCAPSAccountNo = "jobpresort.capsaccountno";
        public static readonly string JobMailClass = "jobpresort.mailclass";
        public static readonly string JobMailRate = "jobpresort.mailrate";
        public static readonly string JobCategory = "jobpresort.category";
        public static readonly string JobWeight = "jobpresort.weight";
        public static readonly string JobCategorySize = "jobpresort.categorysize";
        /// <summary>
        /// JobMachLetter maps to the sortupgr key.
        /// </summary>
        public static readonly string JobMachLetter = "jobpresort.sortupgr";
        public static readonly string JobSortAuto = "jobpresort.sortauto";
        public static readonly string JobIMbLevel = "jobpresort.imblevel";
        public static readonly string JobIMbMailerId = "jobpresort.imbmailerid";
        public static readonly string JobIMbContainerMailerId = "jobpresort.imbtraymailerid";
        public static readonly string JobIMbPalletMailerId = "jobpresort.imbpalletmailerid";
        public static readonly string JobIMbPalletIsAlpha = "jobpresort.imbpalletisalpha";
        public static readonly string JobDropDate = "jobpresort.dropdate";
        /// <summary>
        /// This is a date pattern rather than a key, and it is the same as DateFormat36xx.
        /// </summary>
        public static readonly string JobDateFormat = "MM/dd/yyyy";
        public static readonly string JobPaymentMethod = "jobpresort.payment";
        public static readonly string JobPostageStampAmt = "jobpresort.payamt";
        public static readonly string JobMoveUpdate = "jobpresort.moveupdate";
        public static readonly string JobPerInCounty = "jobpresort.perincounty";
        public static readonly string JobPerInCountyNo = "jobpresort.perincountyno";
        public static readonly string JobOriginName = "jobpresort.origin_name";
        public static readonly string JobOriginCity = "jobpresort.origin_city";
        public static readonly string JobOriginState = "jobpresort.origin_state";
        public static readonly string JobOriginZIP = "jobpresort.origin_zip";
        public static readonly string JobZIP4CodingDate = "jobpresort.crrtdate";
        public static readonly string JobZIP4DBDate = "jobpresort.zip4dbdate";
        public static readonly string JobCOADate = "jobpresort.coadate";
        public static readonly string JobCharacteristic = "jobpresort.characteristic";
        public static readonly string JobReportsOnly = "jobpresort.reports_only";
        public static readonly string JobSortCrrt = "jobpresort.sortcrrt";
        public static readonly string JobSortEddm = "jobpresort.sorteddm";
        public static readonly string JobEddmType = "jobpresort.eddmtype";
    }
}
