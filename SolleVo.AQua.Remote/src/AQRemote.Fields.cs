/*
 * Holds the process-wide static settings and session state that the partial AQRemote class shares,
 * along with private helpers used when checking presort job settings. Presort field names arrive
 * as strings and are resolved three ways: to an integer setting, to a checkbox flag, or to the
 * validation location that an error about that field is reported against. The sack helpers pick a
 * sack type from a piece's weight and volume and turn that type back into a capacity. A ZIP check
 * separates malformed codes from missing ones. GeoLookupResult wraps one ZIP-to-latitude/longitude
 * XML result, and AQRemoteException carries errors raised by this module.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Xml.Schema;
using Xceed.FileSystem;
using Xceed.Zip;
using SolleVo.Utility;
using SolleVo.Usps.PostalCode;
using SolleVo.Presort;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Provides the  Remote class of LettersProcessor web service
    /// </summary>
    public partial class AQRemote
    {
        /// <summary>
        /// These fields are static, so every AQRemote instance and every thread sees the same
        /// values. gsFieldDef, gsInputFormat, gsInputLayout and gsUserAgent start as empty strings,
        /// while the other string settings start as null, so a check for one of these states will
        /// not catch the other.
        /// </summary>
        private static string gsUrl = null;
        private static string gsURLBase = null;
        private static bool gbUseSecondaryURL = false;
        private static string gsAccountSetupUrl = null;
        private static string gsPasswordResetUrl = null;
        private static string gsHelpUrlBase = null;
        private static string gsInFile = null;
        private static string gsOutFile = null;
        private static string gsExtractPath = null;
        private static string gsUserName = null;
        private static string gsSession = null;
        private static string gsFieldDef = "";
        private static string gsInputFormat = "";
        private static string gsInputHasHeader = null;
        private static string gsInputLayout = "";
        /// <summary>
        /// Both presort dates start at the same fixed early default rather than DateTime.MinValue,
        /// so any code testing whether a date was supplied must compare against that exact value.
        /// </summary>
        private static DateTime gdtPresortDropDate = new DateTime(1800, 1, 1);
        private static DateTime gdtPresortScheduledShip = new DateTime(1800, 1, 1);
        /// <summary>
        /// Defaults to true, so cleanup runs unless something turns it off.
        /// </summary>
        private static bool gbCleanup = true;
        private static string gsUserAgent = "";

        private static System.Drawing.Icon gWindowIcon = null;

        /// <summary>
        /// These two are internal rather than private, so other types in the assembly can read and
        /// update the cached job schema and the time it was last fetched.
        /// </summary>
        internal static string gsJobSchema = null;
        internal static DateTime gdtJobSchemaFetchedLast = new DateTime(1800, 1, 1);

        /// <summary>
        /// Starts null and is static, so it must be assigned before any call through it, and it is
        /// shared by all instances.
        /// </summary>
        private static AQuaRemote.Remote moRemote = null;

        #region Error Handling and Events
        #region Error Handling
        /// <summary>
        /// Returns true only for a ZIP that is present but badly formed. A null or blank value
        /// gives false, because its validation status is IsNull or IsBlank, so callers must enforce
        /// a required ZIP separately.
        /// </summary>
        internal static bool NonblankZipIsInvalid(string Zip)
        {
            ZipCode Z = ZipCode.Create(Zip);

            return ((Z.IsValidForm == false) && (Z.ValidationStatus != ZipCodeValidationStatus.IsBlank && Z.ValidationStatus != ZipCodeValidationStatus.IsNull));
        }


        /// <summary>
        /// Constants that indicate the return code
        /// </summary>
        public enum ReturnCodes { Success, InvalidArgument, UnhandledError, JobSpecificationError = 100 }

        /// <summary>
        /// Returns the integer presort setting whose property name matches sFieldName, using an
        /// exact case-sensitive match. A blank or unknown name returns -1 without touching oJob, so
        /// -1 is the "not found" result. A known name dereferences oJob.JobPresort, so a null job
        /// throws.
        /// </summary>
        private int GetPresortFieldIntVal(AQuaJob oJob, string sFieldName)
        {
            // The blank check comes first so that a null name never reaches the switch and the job
            // object is never read.
            if (String.IsNullOrWhiteSpace(sFieldName)) { return -1; }
            switch (sFieldName)
            {
                case "TrayMinFillPct":
                    return oJob.JobPresort.TrayMinFillPct;
                case "TrayMaxFillPct":
                    return oJob.JobPresort.TrayMaxFillPct;
                case "PalletMaxFillPct":
                    return oJob.JobPresort.PalletMaxFillPct;
                case "PalletCubicInches":
                    return oJob.JobPresort.PalletCubicInches;
                case "PalletMinLayers":
                    return oJob.JobPresort.PalletMinLayers;
                case "PalletMaxLayers":
                    return oJob.JobPresort.PalletMaxLayers;
                //Pallet 5-digit Min Max Weights and Layers
                case "Pallet5DigitMinWeight":
                    return oJob.JobPresort.Pallet5DigitMinWeight;
                case "Pallet5DigitMaxWeight":
                    return oJob.JobPresort.Pallet5DigitMaxWeight;
                case "Pallet5DigitMinLayers":
                    return oJob.JobPresort.Pallet5DigitMinLayers;
                case "Pallet5DigitMaxLayers":
                    return oJob.JobPresort.Pallet5DigitMaxLayers;
                //Pallet 3-digit Min Max Weights and Layers
                case "Pallet3DigitMinWeight":
                    return oJob.JobPresort.Pallet3DigitMinWeight;
                case "Pallet3DigitMaxWeight":
                    return oJob.JobPresort.Pallet3DigitMaxWeight;
                case "Pallet3DigitMinLayers":
                    return oJob.JobPresort.Pallet3DigitMinLayers;
                case "Pallet3DigitMaxLayers":
                    return oJob.JobPresort.Pallet3DigitMaxLayers;
                //Pallet SCF Min Max Weights and Layers
                case "PalletScfMinWeight":
                    return oJob.JobPresort.PalletScfMinWeight;
                case "PalletScfMaxWeight":
                    return oJob.JobPresort.PalletScfMaxWeight;
                case "PalletScfMinLayers":
                    return oJob.JobPresort.PalletScfMinLayers;
                case "PalletScfMaxLayers":
                    return oJob.JobPresort.PalletScfMaxLayers;
                //Pallet Nonmachinable (Prebid) Min Max Weights and Layers
                case "PalletNdcMinWeight":
                    return oJob.JobPresort.PalletNdcMinWeight;
                case "PalletNdcMaxWeight":
                    return oJob.JobPresort.PalletNdcMaxWeight;
                case "PalletNdcMinLayers":
                    return oJob.JobPresort.PalletNdcMinLayers;
                case "PalletNdcMaxLayers":
                    return oJob.JobPresort.PalletNdcMaxLayers;
                // The Ondc group has only a min-weight entry here, so PalletOndcMaxWeight and the
                // layer names fall through to -1.
                case "PalletOndcMinWeight":
                    return oJob.JobPresort.PalletOndcMinWeight;
                //Pallet ASF Min Max Weights and Layers
                case "PalletAsfMinWeight":
                    return oJob.JobPresort.PalletAsfMinWeight;
                case "PalletAsfMaxWeight":
                    return oJob.JobPresort.PalletAsfMaxWeight;
                case "PalletAsfMinLayers":
                    return oJob.JobPresort.PalletAsfMinLayers;
                case "PalletAsfMaxLayers":
                    return oJob.JobPresort.PalletAsfMaxLayers;
                //Pallet AADC-ADC Min Max Weights and Layers
                case "PalletAadcAdcMinWeight":
                    return oJob.JobPresort.PalletAadcAdcMinWeight;
                case "PalletAadcAdcMaxWeight":
                    return oJob.JobPresort.PalletAadcAdcMaxWeight;
                case "PalletAadcAdcMinLayers":
                    return oJob.JobPresort.PalletAadcAdcMinLayers;
                case "PalletAadcAdcMaxLayers":
                    return oJob.JobPresort.PalletAadcAdcMaxLayers;
                //Pallet OMX-ADC Min Max Weights and Layers
                case "PalletOmxAdcMinWeight":
                    return oJob.JobPresort.PalletOmxAdcMinWeight;
                case "PalletOmxAdcMaxWeight":
                    return oJob.JobPresort.PalletOmxAdcMaxWeight;
                case "PalletOmxAdcMinLayers":
                    return oJob.JobPresort.PalletOmxAdcMinLayers;
                case "PalletOmxAdcMaxLayers":
                    return oJob.JobPresort.PalletOmxAdcMaxLayers;
                //Pallet MxAdcNdc (bulkpkg/BMM/NonMachBMM) Min Max Weights and Layers
                case "PalletMxAdcNdcMinWeight":
                    return oJob.JobPresort.PalletMxAdcNdcMinWeight;
                case "PalletMxAdcNdcMaxWeight":
                    return oJob.JobPresort.PalletMxAdcNdcMaxWeight;
                case "PalletMxAdcNdcMinLayers":
                    return oJob.JobPresort.PalletMxAdcNdcMinLayers;
                case "PalletMxAdcNdcMaxLayers":
                    return oJob.JobPresort.PalletMxAdcNdcMaxLayers;
                // Returning -1 lets a caller tell a name with no mapping apart from a real
                // setting, provided no real setting is itself negative.
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Returns the presort checkbox flag named by sFieldName. A blank or unknown name gives
        /// false, which cannot be told apart from a flag that is really unchecked, so callers
        /// cannot use this method to check that a name is valid.
        /// </summary>
        private bool GetPresortFieldBoolVal(AQuaJob oJob, string sFieldName)
        {
            if (String.IsNullOrWhiteSpace(sFieldName)) { return false; }
            switch (sFieldName)
            {

                //Pallets
                //Pallet build check boxes
                case "TrayOptimizeDiscount":
                    return oJob.JobPresort.TrayOptimizeDiscount;
                case "Pallet5DigitCreate":
                    return oJob.JobPresort.Pallet5DigitCreate;
                // Both spellings map to the same property, so input using either the lower-case or
                // the upper-case "merged" resolves to Pallet5DigitmergedCreate.
                case "Pallet5DigitmergedCreate":  //typo fixed in XML but not in apps
                case "Pallet5DigitMergedCreate":
                    return oJob.JobPresort.Pallet5DigitmergedCreate;
                case "Pallet3DigitCreate":
                    return oJob.JobPresort.Pallet3DigitCreate;
                case "PalletAadcAdcCreate":
                    return oJob.JobPresort.PalletAadcAdcCreate;
                case "PalletAsfCreate":
                    return oJob.JobPresort.PalletAsfCreate;
                case "PalletMxAdcNdcCreate":
                    return oJob.JobPresort.PalletMxAdcNdcCreate;
                case "PalletNdcCreate":
                    return oJob.JobPresort.PalletNdcCreate;
                case "PalletOndcCreate":
                    return oJob.JobPresort.PalletOndcCreate;
                case "PalletOmxAdcCreate":
                    return oJob.JobPresort.PalletOmxAdcCreate;
                case "PalletScfCreate":
                    return oJob.JobPresort.PalletScfCreate;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps a pallet weight or layer field name to the validation location where an error about
        /// that field is reported. It covers the same pallet names as GetPresortFieldIntVal but not
        /// the tray names or the general pallet names such as PalletCubicInches.
        /// </summary>
        private AQuaValidationLocation GetPalletAdvancedValidationLocation(string sFieldName)
        {
            switch (sFieldName)
            {
                //Pallet 5-digit Min Max Weights and Layers
                case "Pallet5DigitMinWeight":
                    return AQuaValidationLocation.JobPresort_Pallet5DigitMinWeight;
                case "Pallet5DigitMaxWeight":
                    return AQuaValidationLocation.JobPresort_Pallet5DigitMaxWeight;
                case "Pallet5DigitMinLayers":
                    return AQuaValidationLocation.JobPresort_Pallet5DigitMinLayers;
                case "Pallet5DigitMaxLayers":
                    return AQuaValidationLocation.JobPresort_Pallet5DigitMaxLayers;
                //Pallet 3-digit Min Max Weights and Layers
                case "Pallet3DigitMinWeight":
                    return AQuaValidationLocation.JobPresort_Pallet3DigitMinWeight;
                case "Pallet3DigitMaxWeight":
                    return AQuaValidationLocation.JobPresort_Pallet3DigitMaxWeight;
                case "Pallet3DigitMinLayers":
                    return AQuaValidationLocation.JobPresort_Pallet3DigitMinLayers;
                case "Pallet3DigitMaxLayers":
                    return AQuaValidationLocation.JobPresort_Pallet3DigitMaxLayers;
                //Pallet SCF Min Max Weights and Layers
                case "PalletScfMinWeight":
                    return AQuaValidationLocation.JobPresort_PalletScfMinWeight;
                case "PalletScfMaxWeight":
                    return AQuaValidationLocation.JobPresort_PalletScfMaxWeight;
                case "PalletScfMinLayers":
                    return AQuaValidationLocation.JobPresort_PalletScfMinLayers;
                case "PalletScfMaxLayers":
                    return AQuaValidationLocation.JobPresort_PalletScfMaxLayers;
                //Pallet Nonmachinable (Prebid) Min Max Weights and Layers
                case "PalletNdcMinWeight":
                    return AQuaValidationLocation.JobPresort_PalletNdcMinWeight;
                case "PalletNdcMaxWeight":
                    return AQuaValidationLocation.JobPresort_PalletNdcMaxWeight;
                case "PalletNdcMinLayers":
                    return AQuaValidationLocation.JobPresort_PalletNdcMinLayers;
                case "PalletNdcMaxLayers":
                    return AQuaValidationLocation.JobPresort_PalletNdcMaxLayers;
                case "PalletOndcMinWeight":
                    return AQuaValidationLocation.JobPresort_PalletOndcMinWeight;
                //Pallet ASF Min Max Weights and Layers
                case "PalletAsfMinWeight":
                    return AQuaValidationLocation.JobPresort_PalletAsfMinWeight;
                case "PalletAsfMaxWeight":
                    return AQuaValidationLocation.JobPresort_PalletAsfMaxWeight;
                case "PalletAsfMinLayers":
                    return AQuaValidationLocation.JobPresort_PalletAsfMinLayers;
                case "PalletAsfMaxLayers":
                    return AQuaValidationLocation.JobPresort_PalletAsfMaxLayers;
                //Pallet AADC-ADC Min Max Weights and Layers
                case "PalletAadcAdcMinWeight":
                    return AQuaValidationLocation.JobPresort_PalletAadcAdcMinWeight;
                case "PalletAadcAdcMaxWeight":
                    return AQuaValidationLocation.JobPresort_PalletAadcAdcMaxWeight;
                case "PalletAadcAdcMinLayers":
                    return AQuaValidationLocation.JobPresort_PalletAadcAdcMinLayers;
                case "PalletAadcAdcMaxLayers":
                    return AQuaValidationLocation.JobPresort_PalletAadcAdcMaxLayers;
                //Pallet OMX-ADC Min Max Weights and Layers
                case "PalletOmxAdcMinWeight":
                    return AQuaValidationLocation.JobPresort_PalletOmxAdcMinWeight;
                case "PalletOmxAdcMaxWeight":
                    return AQuaValidationLocation.JobPresort_PalletOmxAdcMaxWeight;
                case "PalletOmxAdcMinLayers":
                    return AQuaValidationLocation.JobPresort_PalletOmxAdcMinLayers;
                case "PalletOmxAdcMaxLayers":
                    return AQuaValidationLocation.JobPresort_PalletOmxAdcMaxLayers;
                //Pallet MxAdcNdc (bulkpkg/BMM/NonMachBMM) Min Max Weights and Layers
                case "PalletMxAdcNdcMinWeight":
                    return AQuaValidationLocation.JobPresort_PalletMxAdcNdcMinWeight;
                case "PalletMxAdcNdcMaxWeight":
                    return AQuaValidationLocation.JobPresort_PalletMxAdcNdcMaxWeight;
                case "PalletMxAdcNdcMinLayers":
                    return AQuaValidationLocation.JobPresort_PalletMxAdcNdcMinLayers;
                case "PalletMxAdcNdcMaxLayers":
                    return AQuaValidationLocation.JobPresort_PalletMxAdcNdcMaxLayers;
                // Any other name, including null (a C# string switch sends null to default), is
                // reported against the general JobPresort_PalletAdvanced location instead of a
                // specific field.
                default:
                    return AQuaValidationLocation.JobPresort_PalletAdvanced;
            }
        }

        /// <summary>
        /// Chooses a sack type code from one piece's weight and volume. It first estimates how many
        /// pieces fill a sack, then compares the combined volume against the capacity bands that
        /// SackVolume gives for S3 (2592), S2 (5184) and S1 (7776).
        /// </summary>
        private string SackType(decimal decWeight, decimal decVolume)
        {
            int iSackCount = 0;
            string sSackType = "";

            // The piece count is ceil(240 / weight), capped at 125. For weight 1.5, 125*1.5 =
            // 187.5 < 240, so the count is 125. For weight 4, 500 >= 240, so the count is ceil(60)
            // = 60. A weight of zero takes this branch (240 > 0), so the division below is never
            // reached with zero.
            if (240 > 125 * decWeight)
            {
                iSackCount = 125;
            }
            else
            {
                iSackCount = (int)Math.Ceiling(240 / decWeight);
            }

            // Trace: weight 4 and volume 30 give 60 pieces and 1800 total, which is within 2592
            // with 60 <= 75, so the result is S2. Weight 1.5 and volume 20 give 125 pieces and
            // 2500 total, which is within 2592 but with more than 75 pieces, so the result is S3.
            if (decVolume * iSackCount <= 2592 && iSackCount <= 75)
            {
                sSackType = "S2";
            }
            else if (decVolume * iSackCount <= 2592)
            {
                sSackType = "S3";
            }
            else if (decVolume * iSackCount <= 5184 && iSackCount <= 75)
            {
                sSackType = "S1";
            }
            else if (decVolume * iSackCount <= 5184)
            {
                sSackType = "S2";
            }
            else if (decVolume * iSackCount <= 7776)
            {
                sSackType = "S1";
            }
            else
            {
                //Oversize just get a sack with the stated volume (S1)
                sSackType = "S1";
            }
            return sSackType;
        }

        /// <summary>
        /// Returns the capacity for a sack type code. Besides the S1 to S3 codes from SackType, it
        /// also knows C1 and C3. Any other code, including null or an empty string, leaves the
        /// starting value and returns 0, so callers dividing by this value must handle zero.
        /// </summary>
        private int SackVolume(string sSackType)
        {
            int iVolume = 0;

            switch (sSackType)
            {
                case "S1": iVolume = 7776; break;
                case "S2": iVolume = 5184; break;
                case "S3": iVolume = 2592; break;
                case "C1": iVolume = 6500; break;
                case "C3": iVolume = 4000; break;
            }
            return iVolume;
        }
        #endregion
        /// <summary>
        /// Event is raised to notify of job download thread progress
        /// </summary>
        /// <param name="Complete">true=done, false=not done</param> 
        public delegate void DownloadJobCompletedDelegate(bool Complete);
        /// <summary>
        /// Event is raised to notify of job download thread progress
        /// </summary>
        /// <param name="iReadBytes">Number of bytes read so far</param>
        /// <param name="iContentLength">Total number of bytes to read</param>
        /// <param name="iSecondsElapsed">Number of seconds since the download began</param> 
        public delegate void DownloadJobProgressDelegate(int iReadBytes, int iContentLength, int iSecondsElapsed);
        /// <summary>
        /// Event is raised to notify of file upload thread progress
        /// </summary>
        /// <param name="Complete">true=done, false=not done</param>
        public delegate void UploadFileCompletedDelegate(bool Complete);
        /// <summary>
        /// Event is raised to notify of resource file manager transaction thread progress
        /// </summary>
        /// <param name="Complete">true=done, false=not done</param>
        /// <param name="ResourceName">name of the resource file that was requested</param>
        /// <param name="ResourceVersion">version numer of the resource file that was requested</param>
        /// <param name="ErrNo">ReturnCode</param>
        /// <param name="ErrMsg">error message if applicable</param> 
        public delegate void GetResourceFileCompletedDelegate(bool Complete, string ResourceName, string ResourceVersion, int ErrNo, string ErrMsg);
        #endregion
    }


    /// <summary>
    /// Provides access to result of USPS ZIP-to-Lat/Long lookup
    /// </summary>
    public class GeoLookupResult
    {
        /// <summary>
        /// Every field starts as an empty string, so an instance built with the default constructor
        /// reports empty values rather than null.
        /// </summary>
        private string sZIP = "";
        private string sLong = "";
        private string sLat = "";
        private string sCensus_Tract = "";
        private string sBlock_Group = "";
        private string sGC_Level = "";

        /// <summary>
        /// The properties are read-only and only the XML constructor fills the backing fields, so a
        /// result cannot be changed after it is built.
        /// </summary>
        public string ZIP { get { return sZIP; } }
        public string Long { get { return sLong; } }
        public string Lat { get { return sLat; } }
        public string Census_Tract { get { return sCensus_Tract; } }
        public string Block_Group { get { return sBlock_Group; } }
        public string GC_Level { get { return sGC_Level; } }


        /// <summary>
        /// Default constructor
        /// </summary>
        public GeoLookupResult() { }

        /// <summary>
        /// Constructor with XML ZIP-to-Lat/Long lookup XMLNode argument
        /// </summary>
        /// <param name="oGeoLookupResultXMLNode">XML result returned by USPS ZIP-to-Lat/Long lookup</param>
        public GeoLookupResult(XmlNode oGeoLookupResultXMLNode)
        {
            // Each child is found by exact, case-sensitive element name through the XmlNode string
            // indexer, which returns null when the element is absent. A result missing any of
            // these six elements therefore throws NullReferenceException here instead of leaving
            // that field empty. A null node argument also throws.
            sZIP = oGeoLookupResultXMLNode["zip"].InnerText;
            sLong = oGeoLookupResultXMLNode["long"].InnerText;
            sLat = oGeoLookupResultXMLNode["lat"].InnerText;
            sCensus_Tract = oGeoLookupResultXMLNode["tract"].InnerText;
            sBlock_Group = oGeoLookupResultXMLNode["block_grp"].InnerText;
            sGC_Level = oGeoLookupResultXMLNode["gc_level"].InnerText;
        }
    }

    /// <summary>
    /// Exception to cover errors in AQRemote module
    /// </summary>
    public class AQRemoteException : System.Exception
    {
        /// <summary>
        /// Offers only the empty and message-only constructors, so a caller wrapping another
        /// exception cannot pass it through as an inner exception.
        /// </summary>
        public AQRemoteException() { }
        public AQRemoteException(string message) : base(message) { }
    }
}
