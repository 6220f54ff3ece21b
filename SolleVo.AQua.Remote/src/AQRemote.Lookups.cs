/*
 * Wraps a set of remote service lookups (mail facility search, validation and details, PAF search
 * and account values, payment options, Intelligent Mail service type) and holds the local
 * pallet-scheme logic and the instance plumbing behind them. Every remote wrapper follows one
 * sequence: reset the error state, check the license, take the single-request WS lock, call
 * moRemote with the stored user and session, and after a WebException switch to the other service
 * URL and retry once. It then hands the reply's AppError and SessionKey to
 * ConvertAppErrorUnlockSession and wraps the reply value. Exceptions are never rethrown from the
 * wrappers; they release the lock if it was taken, go to CaptureException, and the method returns
 * null, an empty string or false. The constructors must run InitAQuaRemote first to build the
 * proxy, the URL base and the keep-alive timer. Pallet data is read once from an embedded XML
 * resource and cached for the scheme-name and advanced-option lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LD = SolleVo;
using LU = SolleVo.Usps;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using Xceed.Zip;

using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Implementation of the remote services for A-Qua.
    /// </summary>
    public partial class AQRemote
    {

        #region Public Methods

        /// <summary>
        /// Find a Mailfacility.
        /// </summary>
        /// <param name="sEntryZIP">5 or 10-digit ZIP Code.</param>
        /// <param name="sEntryCity">5-digit City name.</param>
        /// <param name="bNDC">Include National Distribution Centers?</param>
        /// <param name="bADC">Include Area Distribution Centers?</param>
        /// <param name="bSCF">Include Sectional Center Facilities?</param>
        /// <param name="bDDU">Include Destination Delivery Units?</param>
        /// <param name="bOther">Include other types (network, bulk mail, BMC...)?</param>
        /// <param name="sMailclass">The desired mail class.</param>
        /// <param name="bPerNews">Periodicals Authorization eligibility.</param>
        /// <param name="sMailrate">The desired mail type.</param>
        /// <param name="sCategory">The desired mail category.</param>
        /// <param name="bSortPlt">Pallet candidate?</param>
        /// <param name="dtDropDate">Dropshipment date.</param>
        /// <param name="iOption">Return type (1) MF Objects with USPS, (2) MF Objects with USPS rates summary and dates, (3) Custom MFs.</param>
        /// <returns>AQuaFindMailfacility object</returns>
        public AQuaFindMailfacility FindMailfacility(
            string sEntryZIP,
            string sEntryCity,
            bool bNDC,
            bool bADC,
            bool bSCF,
            bool bDDU,
            bool bOther,
            string sMailclass,
            bool bPerNews,
            string sMailrate,
            string sCategory,
            bool bSortPlt,
            DateTime dtDropDate,
            int iOption)
        {
            // Stays null when LockWS gives up without throwing or when any later step throws, so
            // callers must test for null and read the captured error state.
            AQuaFindMailfacility oAQ = null;

            // Records whether this call holds the WS lock, so the catch block releases only a lock
            // it took; if LockWS itself throws, this stays false and a lock held by another
            // request is left alone.
            bool bLocked = false;
            try
            {
                // The error reset and license check run before the lock is taken, so a failing
                // license check jumps to the catch without any lock to release.
                ResetErr();
                LicenseCheck();

                //give drop date at 6:00 pm instead of midnight (fix for responsedate
                //showing a date earlier
                dtDropDate = dtDropDate.Date.AddHours(18);

                // By this point the drop date sits at 18:00 of its own day; an input of 00:00 and
                // one of 23:59 on the same day both become 18:00. LockWS may block for up to about
                // 66 seconds while another request holds the lock; if it returns false the method
                // skips the service call and returns null.
                if (LockWS())
                {
                    // Set immediately after the lock is granted, before anything else that could
                    // throw.
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppXMLReturn oAXMLR;

                    try
                    {
                        // First attempt goes to whichever URL is current, primary or secondary.
                        oAXMLR = moRemote.FindMailfacility(
                            gsUserName,
                            gsSession,
                            sEntryZIP,
                            sEntryCity,
                            bNDC,
                            bADC,
                            bSCF,
                            bDDU,
                            bOther,
                            sMailclass,
                            bPerNews,
                            sMailrate,
                            sCategory,
                            bSortPlt,
                            dtDropDate,
                            iOption);

                    }
                    catch (WebException)
                    {
                        // A transport failure flips to the other service URL; the flip persists
                        // for later calls. The retry has no handler of its own, so a second
                        // WebException reaches the outer catch, which unlocks and captures it.
                        SwapURL();
                        oAXMLR = moRemote.FindMailfacility(
                            gsUserName,
                            gsSession,
                            sEntryZIP,
                            sEntryCity,
                            bNDC,
                            bADC,
                            bSCF,
                            bDDU,
                            bOther,
                            sMailclass,
                            bPerNews,
                            sMailrate,
                            sCategory,
                            bSortPlt,
                            dtDropDate,
                            iOption);
                    }

                    // Service-level errors arrive inside the reply rather than as exceptions, so
                    // this call gets the error and the returned session key before Value is
                    // converted. The success path in this method contains no UnlockWS call of its
                    // own.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);

                    // The reply's XML payload is wrapped in the result type the caller receives.
                    oAQ = new AQuaFindMailfacility(oAXMLR.Value);
                }
            }
            catch (Exception Exc)
            {
                // Unlocking only when bLocked is set means a failure before or inside LockWS never
                // clears another request's lock.
                if (bLocked)
                    UnlockWS();
                // The exception is stored by CaptureException rather than rethrown, and the method
                // then returns the still-null result.
                CaptureException(Exc);
            }

            return oAQ;
        } //FindMailfacility

        /// <summary>
        /// Sends a mail facility list to the service for checking against the given mail class,
        /// periodicals flag, rate, category, pallet flag and drop date, and wraps the reply. It
        /// uses the same lock, retry-once-on-the-other-URL and capture sequence as FindMailfacility
        /// and returns null on any failure or when the lock is not obtained.
        /// </summary>
        public AQuaMailfacilityValidation ValidateMailfacilityList(
            string sMailfacilityList,
            string sMailclass,
            bool bPerNews,
            string sMailrate,
            string sCategory,
            bool bSortPlt,
            DateTime dtDropDate)
        {
            // Null until a reply is converted successfully.
            AQuaMailfacilityValidation oAQ = null;

            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();

                //give drop date at 6:00 pm instead of midnight (fix for responsedate
                //showing a date earlier
                dtDropDate = dtDropDate.Date.AddHours(18);

                // The drop date has already been moved to 18:00, as in FindMailfacility, so the
                // service receives the same time of day for every request.
                if (LockWS())
                {
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppXMLReturn oAXMLR;


                    try
                    {
                        oAXMLR = moRemote.ValidateMailfacilityList(
                            gsUserName,
                            gsSession,
                            sMailfacilityList,
                            sMailclass,
                            bPerNews,
                            sMailrate,
                            sCategory,
                            bSortPlt,
                            dtDropDate);

                    }
                    catch (WebException)
                    {
                        // After a transport failure the URL is switched and the same arguments are
                        // sent once more.
                        SwapURL();
                        oAXMLR = moRemote.ValidateMailfacilityList(
                            gsUserName,
                            gsSession,
                            sMailfacilityList,
                            sMailclass,
                            bPerNews,
                            sMailrate,
                            sCategory,
                            bSortPlt,
                            dtDropDate);
                    }

                    // The reply's error and session key are handled before its value is used.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);

                    // Wraps the validation payload returned by the service.
                    oAQ = new AQuaMailfacilityValidation(oAXMLR.Value);
                }
            }
            catch (Exception Exc)
            {
                // Releases the lock only when this call obtained it.
                if (bLocked)
                    UnlockWS();
                CaptureException(Exc);
            }

            return oAQ;
        } //ValidateMailfacilityList




        /// <summary>
        /// validates input for ValidationMailFacilityOverrideZipCode
        /// </summary>
        /// <param name="sZipCode"></param>
        /// <returns></returns>
        public bool ValidationMailFacilityOverrideZipCode(string sZipCode)
        {
            // Stays true unless an exception is caught; every rule violation returns false
            // directly instead of changing this flag.
            bool bValid = true;
            string sDest;
            string sSource;

            // Parallel lists: index i holds the first and last ZIP of the i-th range accepted so
            // far, and the overlap check walks them together.
            Collection<int> oSourceItems = new Collection<int>();
            Collection<int> oDestItems = new Collection<int>();
            int iSourceZip;
            int iDestZip;

            int ii;

            try
            {
                // A null argument throws here; the catch turns that into a false result and
                // captures the exception.
                sZipCode = sZipCode.Trim();

                if (String.IsNullOrWhiteSpace(sZipCode) == true)
                {
                    return false;
                }

                // A leading or trailing comma would create an empty entry, so such lists are
                // rejected before splitting.
                if (sZipCode.StartsWith(",") == true || sZipCode.EndsWith(",") == true)
                {
                    return false;
                }

                // Each comma-separated entry is a single ZIP or a range written start-dash-end;
                // spaces around an entry and around its dash are trimmed.
                foreach (string sZip in sZipCode.Split(','))
                {

                    // Catches empty or blank entries between two commas, such as "100,,200" or
                    // "100, ,200".
                    if (String.IsNullOrWhiteSpace(sZip) == true)
                    {
                        return false;
                    }

                    //get pieces of string
                    if (sZip.IndexOf('-') > -1)
                    {
                        // Splits at the first dash only, so any further dash stays in the end part
                        // and is caught by the next check.
                        sSource = sZip.Substring(0, sZip.IndexOf('-')).Trim();
                        sDest = sZip.Substring(sZip.IndexOf('-') + 1).Trim();
                    }
                    else
                    {
                        // A single value is treated as a range from itself to itself; a 3-digit
                        // value still widens below, because the start and the end are padded
                        // differently.
                        sDest = sZip.Trim();
                        sSource = sDest;
                    }

                    //check for too many dashes
                    if (sDest.IndexOf('-') > -1)
                    {
                        // For "100-200-300" the end part is "200-300", which still contains a dash
                        // and is refused.
                        return false;
                    }

                    //length checks after trim
                    if (sSource.Length != 3 && sSource.Length != 5)
                    {
                        // Only 3-digit prefixes and full 5-digit ZIPs are accepted; a 4-digit
                        // value or a ZIP+4 is refused.
                        return false;
                    }

                    if (sDest.Length != 3 && sDest.Length != 5)
                    {
                        return false;
                    }

                    //make sure we have numbers only
                    foreach (char cDest in sDest)
                    {
                        // Char.IsDigit also accepts decimal digits outside ASCII; int.Parse below
                        // throws on those, and the catch turns that into false.
                        if (Char.IsDigit(cDest) == false)
                        {
                            return false;
                        }
                    }

                    //make sure we have numbers only
                    if (sDest != sSource)
                    {
                        // When the start and end text are identical, the end's digit check has
                        // already covered the start, so this loop runs only when they differ.
                        foreach (char cSource in sSource)
                        {
                            if (Char.IsDigit(cSource) == false)
                            {
                                return false;
                            }
                        }
                    }

                    //if we have 3 pad it
                    if (sSource.Length == 3)
                    {
                        // A 3-digit start becomes the first ZIP of that prefix: "100" becomes
                        // 10000.
                        sSource = sSource + "00";
                    }

                    if (sDest.Length == 3)
                    {
                        // A 3-digit end becomes the last ZIP of that prefix: "102" becomes 10299.
                        // So "100-102" covers 10000 through 10299, and a lone "100" covers 10000
                        // through 10099.
                        sDest = sDest + "99";
                    }

                    //convert to a number
                    iSourceZip = int.Parse(sSource);
                    // Both values have exactly five digits at this point, so the parse cannot
                    // overflow an int.
                    iDestZip = int.Parse(sDest);

                    // Descending ranges are rejected, e.g. "200-100" yields 20000 to 10099.
                    if (iSourceZip > iDestZip)
                    {
                        return false;
                    }


                    //see if ranges overlap
                    for (ii = 0; ii < oSourceItems.Count; ii++)
                    {
                        // Two closed ranges overlap when each starts no later than the other ends.
                        // With 10000–10299 already accepted, an entry "102" gives 10200–10299;
                        // 10299 ≥ 10000 and 10299 ≥ 10200, so the list fails. Adjacent ranges like
                        // 10000–10099 and 10100–10199 pass, and a repeated entry always overlaps
                        // its earlier copy.
                        if (iDestZip >= oSourceItems[ii] && oDestItems[ii] >= iSourceZip)
                        {
                            return false;
                        }
                    }

                    //save values so we can recheck remaining entries
                    oSourceItems.Add(iSourceZip);
                    // Ranges are stored only after passing every check, so later entries are
                    // compared only with accepted ranges.
                    oDestItems.Add(iDestZip);
                }
            }
            catch (Exception Exc)
            {
                // Any exception, such as a null argument or a parse failure, reports the input as
                // invalid.
                bValid = false;

                CaptureException(Exc);
            }

            return bValid;
        }

        /// <summary>
        /// Return details of a specific Mailfacility.
        /// </summary>
        /// <param name="iMailfacilityId">The USPS Mailfacility identifier.</param>
        /// <param name="iMailfacilitydiscountId">The Mailfacility discount identifier.</param>
        /// <param name="sMailclass">The desired mail class.</param>
        /// <param name="bPerNews">Periodicals Authorization eligibility.</param>
        /// <param name="sMailrate">The desired mail type.</param>
        /// <param name="sCategory">The desired mail category.</param>
        /// <param name="bSortPlt">Pallet candidate?</param>
        /// <param name="dtDropDate">Dropshipment date.</param>
        /// <returns>AQuaMailfacilityInfo object</returns>
        public AQuaMailfacilityInfo GetMailfacilityInfo(
            int iMailfacilityId,
            int iMailfacilitydiscountId,
            string sMailclass,
            bool bPerNews,
            string sMailrate,
            string sCategory,
            bool bSortPlt,
            DateTime dtDropDate)
        {
            // Null unless the service reply is converted without error.
            AQuaMailfacilityInfo oAQ = null;

            bool bLocked = false;
            try
            {
                ResetErr();
                // The license check runs before the lock, so its failure never leaves the lock
                // held.
                LicenseCheck();

                //give drop date at 6:00 pm instead of midnight (fix for responsedate
                //showing a date earlier
                dtDropDate = dtDropDate.Date.AddHours(18);

                // The drop date has already been normalized to 18:00, matching the other facility
                // lookups.
                if (LockWS())
                {
                    // Marks the lock as owned by this call.
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppXMLReturn oAXMLR;

                    try
                    {
                        // Sends the facility and discount identifiers with the class, rate,
                        // category, pallet flag and normalized date.
                        oAXMLR = moRemote.GetMailfacilityInfo(
                            gsUserName,
                            gsSession,
                            iMailfacilityId,
                            iMailfacilitydiscountId,
                            sMailclass,
                            bPerNews,
                            sMailrate,
                            sCategory,
                            bSortPlt,
                            dtDropDate);

                    }
                    catch (WebException)
                    {
                        // Switches to the other URL and repeats the request once; a second
                        // transport failure goes to the outer catch.
                        SwapURL();
                        oAXMLR = moRemote.GetMailfacilityInfo(
                            gsUserName,
                            gsSession,
                            iMailfacilityId,
                            iMailfacilitydiscountId,
                            sMailclass,
                            bPerNews,
                            sMailrate,
                            sCategory,
                            bSortPlt,
                            dtDropDate);
                    }

                    // Handles the reply's error and session key before reading its value.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);

                    // Wraps the facility detail payload.
                    oAQ = new AQuaMailfacilityInfo(oAXMLR.Value);
                }
            }
            catch (Exception Exc)
            {
                // Releases only a lock taken by this call.
                if (bLocked)
                    UnlockWS();
                CaptureException(Exc);
            }

            return oAQ;
        } //GetMailfacilityInfo




        /// <summary>
        /// Find a Publication Authorization Form (PAF) in A-Qua.
        /// </summary>
        /// <param name="iPDocID">Database identifier.</param>
        /// <param name="iListID">Database identifier. Maildat availability list for selected publisher and PAF.</param>
        /// <param name="sPAFType">Flat or Advance.</param>
        /// <param name="bActive">Find active forms only. Speeds up searching.</param>
        /// <param name="bRecent">Find recently used forms.</param>
        /// <param name="iOwnerID">Plant ID that can use this selection.</param>
        /// <param name="sPAFName">Name of PAF to search for.</param>
        /// <param name="sListName">List name to search for.</param>
        /// <returns>AQuaFindPAF object</returns>
        public AQuaFindPAF FindPAF(
            int iPDocID,
            int iListID,
            string sPAFType,
            bool bActive,
            bool bRecent,
            int iOwnerID,
            string sPAFName,
            string sListName)
        {
            // Null unless a reply is converted.
            AQuaFindPAF oAQ = null;

            bool bLocked = false;
            try
            {
                ResetErr();
                // Unlike the facility lookups, no drop date is involved, so there is no date
                // normalization here.
                LicenseCheck();

                // Waits for the WS lock; without it the method returns null without calling the
                // service.
                if (LockWS())
                {
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppXMLReturn oAXMLR;

                    try
                    {
                        // Sends the document, list, PAF type, active and recent flags, owner ID
                        // and the name filters.
                        oAXMLR = moRemote.FindPAF(
                            gsUserName,
                            gsSession,
                            iPDocID,
                            iListID,
                            sPAFType,
                            bActive,
                            bRecent,
                            iOwnerID,
                            sPAFName,
                            sListName);

                    }
                    catch (WebException)
                    {
                        // One retry on the other service URL after a transport failure.
                        SwapURL();
                        oAXMLR = moRemote.FindPAF(
                            gsUserName,
                            gsSession,
                            iPDocID,
                            iListID,
                            sPAFType,
                            bActive,
                            bRecent,
                            iOwnerID,
                            sPAFName,
                            sListName);
                    }

                    // Handles the reply's error and session key first.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);

                    // Wraps the PAF search payload.
                    oAQ = new AQuaFindPAF(oAXMLR.Value);
                }
            }
            catch (Exception Exc)
            {
                // Releases the lock only if this call holds it.
                if (bLocked)
                    UnlockWS();
                CaptureException(Exc);
            }

            return oAQ;
        } //FindPAF



        /// <summary>
        /// Same search as FindPAF, but it passes a PAF company name where FindPAF passes an owner
        /// ID, calls the service's FindPAF2, and wraps the reply in the same AQuaFindPAF type; it
        /// returns null on failure.
        /// </summary>
        public AQuaFindPAF FindPAF2(
            int iPDocID,
            int iListID,
            string sPAFType,
            bool bActive,
            bool bRecent,
            string sPAFCompany,
            string sPAFName,
            string sListName)
        {
            // Null unless a reply is converted.
            AQuaFindPAF oAQ = null;

            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();

                // Takes the WS lock before contacting the service.
                if (LockWS())
                {
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppXMLReturn oAXMLR;

                    try
                    {
                        // The company name takes the owner ID's place in the argument list.
                        oAXMLR = moRemote.FindPAF2(
                            gsUserName,
                            gsSession,
                            iPDocID,
                            iListID,
                            sPAFType,
                            bActive,
                            bRecent,
                            sPAFCompany,
                            sPAFName,
                            sListName);

                    }
                    catch (WebException)
                    {
                        // One retry on the other URL after a transport failure.
                        SwapURL();
                        oAXMLR = moRemote.FindPAF2(
                            gsUserName,
                            gsSession,
                            iPDocID,
                            iListID,
                            sPAFType,
                            bActive,
                            bRecent,
                            sPAFCompany,
                            sPAFName,
                            sListName);
                    }

                    // Handles the reply's error and session key first.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);

                    // Both PAF searches produce the same wrapper type.
                    oAQ = new AQuaFindPAF(oAXMLR.Value);
                }
            }
            catch (Exception Exc)
            {
                // Releases only a lock taken here.
                if (bLocked)
                    UnlockWS();
                CaptureException(Exc);
            }

            return oAQ;
        } //FindPAF2

        /// <summary>
        /// Get a PAF's Account Management values.
        /// </summary>
        /// <param name="iPDocID">Database identifier.</param>
        /// <returns>AQuaFlatPAFAM object</returns>
        public AQuaFlatPAFAM GetFlatPAFAccountManagement(int iPDocID)
        {
            // Null unless the reply is converted.
            AQuaFlatPAFAM oAQ = null;

            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();

                // Takes the WS lock; without it the method returns null.
                if (LockWS())
                {
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppXMLReturn oAXMLR;

                    try
                    {
                        // Only the document identifier is sent with the user and session.
                        oAXMLR = moRemote.GetFlatPAFAccountManagement(
                            gsUserName,
                            gsSession,
                            iPDocID);

                    }
                    catch (WebException)
                    {
                        // Retries once on the other URL.
                        SwapURL();
                        oAXMLR = moRemote.GetFlatPAFAccountManagement(
                            gsUserName,
                            gsSession,
                            iPDocID);
                    }

                    // Handles the reply's error and session key first.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);

                    // Wraps the account management payload.
                    oAQ = new AQuaFlatPAFAM(oAXMLR.Value);
                }
            }
            catch (Exception Exc)
            {
                // Releases only a lock taken here.
                if (bLocked)
                    UnlockWS();
                CaptureException(Exc);
            }

            return oAQ;
        } //GetFlatPAFAccountManagement

        /// <summary>
        /// Load the A-Qua payer methods available to this user.
        /// </summary>
        /// <returns>True on success, false on error.</returns>
        public bool GetPaymentOptions()
        {
            // Tracks lock ownership for the catch block, as in the other wrappers.
            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();

                // Without the lock the cached pay methods stay unchanged, and the result depends
                // on whatever error state LockWS left.
                if (LockWS())
                {
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppXMLReturn oAXMLR;

                    try
                    {
                        // Only the user name and session are sent.
                        oAXMLR = moRemote.GetPaymentOptions(gsUserName, gsSession);

                    }
                    catch (WebException)
                    {
                        // Retries once on the other service URL.
                        SwapURL();
                        oAXMLR = moRemote.GetPaymentOptions(gsUserName, gsSession);
                    }

                    // Handles the reply's error and session key first.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);

                    // The cached pay methods are replaced only when the reply reports error number
                    // 0; otherwise the previously stored object, if any, remains available through
                    // PaymentOptions.
                    if (oAXMLR.AppError.Number == 0)
                    {
                        // Stored in the field that PaymentOptions returns.
                        moAQuaPayMethod = new AQuaPayMethod(oAXMLR.Value);
                    }
                }
            }
            catch (Exception Exc)
            {
                if (bLocked)
                    UnlockWS();
                // Captured errors make HasErr true, which becomes a false return below.
                CaptureException(Exc);
            }

            // Success is reported through the error state, not through the reply contents.
            return !HasErr;
        } //GetPaymentOptions




        /// <summary>
        /// Return A-Qua pay methods available to this user.
        /// </summary>
        /// <returns>AQuaPayMethod object</returns>
        public AQuaPayMethod PaymentOptions
        {
            get
            {
                // Returns the object stored by the last successful GetPaymentOptions call; reading
                // this property does not contact the service.
                return moAQuaPayMethod;
            }
        }



        /// <summary>
        /// Calculate the Intelligent Mail Service Type (for reporting).
        /// </summary>
        /// <param name="sMailClass">Mail class</param>
        /// <param name="sMailRate">Mail rate type</param>
        /// <param name="sCategory">Mail category</param>
        /// <param name="iAddressCorrectionTypeID">Address correction used, if any</param>
        /// <param name="sImbLevel">Level used to generate Intelligent Mail barcode data</param>
        /// <param name="bTracing">Does the barcode provide End of Mail Tracing?</param>
        /// <returns>Formatted value of Service Type</returns>
        public string CalculateIMServiceType(
            string sMailClass,
            string sMailRate,
            string sCategory,
            int iAddressCorrectionTypeID,
            string sImbLevel,
            bool bTracing)
        {
            // Empty string is returned when the lock is not obtained or any step fails.
            string sValue = "";

            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();

                // Waits for the WS lock before contacting the service.
                if (LockWS())
                {
                    bLocked = true;
                    // This call returns a string reply type rather than the XML reply used by the
                    // lookups above.
                    SolleVo.AQua.Remote.AQuaRemote.AppStringReturn oAXMLR;

                    try
                    {
                        // Sends the class, rate, category, address correction type, barcode level
                        // and tracing flag.
                        oAXMLR = moRemote.CalculateIMServiceType(
                            gsUserName,
                            gsSession,
                            sMailClass,
                            sMailRate,
                            sCategory,
                            iAddressCorrectionTypeID,
                            sImbLevel,
                            bTracing);

                    }
                    catch (WebException)
                    {
                        // Retries once on the other service URL.
                        SwapURL();
                        oAXMLR = moRemote.CalculateIMServiceType(
                            gsUserName,
                            gsSession,
                            sMailClass,
                            sMailRate,
                            sCategory,
                            iAddressCorrectionTypeID,
                            sImbLevel,
                            bTracing);
                    }

                    // Handles the reply's error and session key first.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);

                    // The formatted service type is returned as the service produced it.
                    sValue = oAXMLR.Value;
                }
            }
            catch (Exception Exc)
            {
                if (bLocked)
                    UnlockWS();
                // Exceptions are captured, and the empty string set above is returned.
                CaptureException(Exc);
            }

            return sValue;
        } //CalculateIMServiceType

        #endregion


        #region Pallet Scheme Methods

        /// <summary>
        /// Loads the pallet data set once per instance from the assembly's embedded XML resource;
        /// later calls return the cached flag immediately. Any failure to read the resource
        /// propagates to the caller, as there is no catch here.
        /// </summary>
        private bool PalletDataLoad()
        {
            string sFilepath;
            StreamReader oSR;

            // Already loaded, so the cached data set is reused without reading the resource again.
            if (mbPalletDataLoaded == true)
            {
                return mbPalletDataLoaded;
            }

            // Manifest resource name built from the namespace, folder and file name; renaming or
            // moving the embedded file changes this name.
            sFilepath = "SolleVo.AQua.Remote.Resources_FW.pallet_data.xml";

            // If no resource has this name, the stream is null and the StreamReader constructor
            // throws.
            oSR = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(sFilepath));

            mdsPalletData = new DataSet();

            // ReadSchema applies the schema stored in the XML file to build the tables and their
            // columns before loading rows.
            mdsPalletData.ReadXml(oSR, XmlReadMode.ReadSchema);

            // Set only after a successful read, so a failed load is attempted again on the next
            // call.
            mbPalletDataLoaded = true;

            return true;
        }

        /// <summary>
        /// Determine mailing/palletization scheme.
        /// </summary>
        /// <param name="sMailclass">Mail class</param>
        /// <param name="sCategory">Mail category</param>
        /// <param name="sPltCnt">ON - onboard, T - no sortation, P - primary sortation, S - secondary sortation.</param>
        /// <param name="sMailrate">Rate classification.</param>
        /// <param name="dWeight">Piece weight in lb.</param>
        /// <returns></returns>
        public string DeterminePalletScheme(string sMailclass, string sCategory, string sPltCnt, string sMailrate, decimal dWeight)
        {
            // Null means no scheme; it is returned for blank inputs and for any combination not
            // handled below.
            string sScheme = null;

            // A blank mail class, category or pallet count returns null before the pallet data is
            // loaded.
            if (String.IsNullOrWhiteSpace(sMailclass) == true)
            {
                return sScheme;
            }

            if (String.IsNullOrWhiteSpace(sCategory) == true)
            {
                return sScheme;
            }

            if (String.IsNullOrWhiteSpace(sPltCnt) == true)
            {
                return sScheme;
            }

            // The scheme is chosen only when the pallet data is available.
            if (PalletDataLoad() == true)
            {
                if (sPltCnt == null)
                {
                    sPltCnt = "";
                }

                // The mail class is compared case-insensitively through ToUpper, while category,
                // pallet count and rate are matched exactly and case-sensitively.
                switch (sMailclass.ToUpper())
                {

                    case "FIRST":

                        // First-Class mail has a scheme only with pallet count T, and only for
                        // letters, postcards and flats.
                        if (sPltCnt == "T")
                        {
                            switch (sCategory)
                            {
                                case cCategoryLetterMachinable: //"Letter - machinable":
                                case cCategoryLetterNonMachinable: //"Letter - non-machinable":
                                case cCategoryPostcard: //"Postcard":
                                case cCategoryDoublePostcard: //"Double postcard":

                                    sScheme = "1LP";

                                    break;

                                case cCategoryFlat: //"Flat":

                                    sScheme = "1FP";

                                    break;
                            }
                        }

                        break;

                    case "PER":

                        switch (sPltCnt)
                        {

                            case "T":
                                // Periodicals with count T map letters to 2LP and flats to 2FP;
                                // other categories get no scheme.
                                if (sCategory == cCategoryLetterMachinable ||  sCategory == cCategoryLetterNonMachinable)
                                {
                                    sScheme = "2LP";
                                }
                                else if (sCategory == cCategoryFlat)
                                {
                                    sScheme = "2FP";
                                }
                                break;

                            case "P":
                                // Periodicals with count P have a scheme only for flats.
                                if (sCategory == cCategoryFlat)
                                {
                                    sScheme = "2PP";
                                }
                                break;
                        }

                        break;

                    case "STD":

                        // For STD, the category selects which pallet counts give a scheme; any
                        // other count leaves null.
                        switch (sCategory)
                        {

                            case cCategoryLetterMachinable: //"Letter - machinable":
                            case cCategoryLetterNonMachinable: //"Letter - non-machinable":
                                if (sPltCnt == "T")
                                {
                                    sScheme = "3LP";
                                }
                                break;

                            case cCategoryFlat: //"Flat":
                                if (sPltCnt == "T")
                                {
                                    sScheme = "3FP";
                                }

                                // A flat with T gets 3FP and with P gets 3PP; the two checks
                                // cannot both match.
                                if (sPltCnt == "P")
                                {
                                    sScheme = "3PP";
                                }
                                break;

                            case cCategoryNonstandardParcel: //"Nonstandard parcel":
                            case cCategoryIrregularParcelUniform: //"Irregular parcel - uniform":
                            case cCategoryIrregularParcelNonUniform: //"Irregular parcel - non-uniform":
                                // Nonstandard and irregular parcels accept only P or S counts.
                                if (sPltCnt == "P")
                                {
                                    sScheme = "3IP";
                                }
                                else if (sPltCnt == "S")
                                {
                                    sScheme = "3ISP";
                                }
                                break;

                            case cCategoryParcel: //"Parcel":
                            case cCategoryHeavyPrintedMatterParcel: //"Heavy Printed Matter parcel":
                                // Parcels and heavy printed matter parcels use the 3MP family
                                // instead of 3IP.
                                if (sPltCnt == "P")
                                {
                                    sScheme = "3MP";
                                }
                                else if (sPltCnt == "S")
                                {
                                    sScheme = "3MSP";
                                }
                                break;

                            case cCategoryMarketingParcel: //"Marketing parcel":
                                // Marketing parcels choose a family by piece weight: 3.4 lb with P
                                // gives 3IP, while exactly 3.5 lb falls to the else branch and
                                // with P gives 3MP.
                                if (dWeight < 3.5m)
                                {
                                    if (sPltCnt == "P")
                                    {
                                        sScheme = "3IP";
                                    }
                                    else if (sPltCnt == "S")
                                    {
                                        sScheme = "3ISP";
                                    }
                                }
                                else
                                {
                                    if (sPltCnt == "P")
                                    {
                                        sScheme = "3MP";
                                    }
                                    else if (sPltCnt == "S")
                                    {
                                        sScheme = "3MSP";
                                    }
                                }
                                break;
                        }

                        break;

                    case "PSVC":

                        switch (sCategory)
                        {

                            case cCategoryFlat: //"Flat":

                                // For PSVC flats with P, BPM gives 4PP, MEDIA and LIBRARY are set
                                // to null explicitly, and any other rate also leaves null.
                                if (sPltCnt == "P")
                                {
                                    switch (sMailrate)
                                    {
                                        case "BPM":

                                            sScheme = "4PP";

                                            break;

                                        case "MEDIA":
                                        case "LIBRARY":

                                            sScheme = null;

                                            break;
                                    }
                                }
                                else if (sPltCnt == "S")
                                {
                                    // With S, every rate gets 4SP except MEDIA and LIBRARY, which
                                    // are reset to null just below.
                                    sScheme = "4SP";

                                    if (sMailrate == "MEDIA" || sMailrate == "LIBRARY")
                                    {
                                        sScheme = null;
                                    }
                                }
                                break;

                            case cCategoryParcel: //"Parcel":

                                if (sPltCnt == "P")
                                {
                                    // PSVC parcels with P: each listed rate has its own scheme,
                                    // and an unlisted rate leaves null.
                                    switch (sMailrate)
                                    {
                                        case "BPM":

                                            sScheme = "4MBP";

                                            break;

                                        case "MEDIA":
                                        case "LIBRARY":

                                            sScheme = null;

                                            break;

                                        case "PARPOST":

                                            sScheme = "4PCLPLT";

                                            break;

                                        case "PSLW":

                                            sScheme = "4PSLWMPP";

                                            break;
                                    }                                    
                                }

                                else if (sPltCnt == "S")
                                {

                                    // With S, MEDIA and LIBRARY give null, PSLW has its own
                                    // scheme, and every other rate, including a null rate, gets
                                    // 4MSP.
                                    switch (sMailrate)
                                    {
                                        case "MEDIA":
                                        case "LIBRARY":

                                            sScheme = null;

                                            break;

                                        case "PSLW":

                                            sScheme = "4PSLWMSP";

                                            break;

                                        default:

                                            sScheme = "4MSP";

                                            break;
                                    }
                                }

                                break;

                            case cCategoryNonstandardParcel: //"Nonstandard parcel":
                            case cCategoryIrregularParcelUniform: //"Irregular parcel - uniform":
                            case cCategoryIrregularParcelNonUniform: //"Irregular parcel - non-uniform":

                                // Nonstandard and irregular PSVC parcels with P have schemes only
                                // for PARPOST and PSLW.
                                if (sPltCnt == "P")
                                {
                                    switch (sMailrate)
                                    {
                                        case "PARPOST":

                                            sScheme = "4PSIP";

                                            break;

                                        case "PSLW":

                                            sScheme = "4PSLWIPP";

                                            break;

                                    }
                                }
                                else if (sPltCnt == "S")
                                {
                                    // With S only PSLW has a scheme.
                                    if (sMailrate == "PSLW")
                                    {
                                        sScheme = "4PSLWIPSP";
                                    }
                                }

                                break;

                        }
                        break;
                }
            }

            // An unknown mail class falls through every case and returns null.
            return sScheme;
        }

        /// <summary>
        /// Get pallet machine name from machine id.
        /// </summary>
        /// <param name="sPalletScheme">Pallet scheme id.</param>
        /// <returns>Pallet scheme name</returns>
        public string GetPalletSchemeName(string sPalletScheme)
        {
            // Null when the data is unavailable, the table is absent, no row matches, or the name
            // is DBNull.
            string sValue = null;
            DataRow[] oRows;

            if (PalletDataLoad() == true)
            {
                // A data set without a scheme table returns null instead of throwing.
                if (mdsPalletData.Tables.Contains("scheme") == true)
                {
                    // Builds a DataTable filter expression; single quotes are doubled so a quote
                    // in the id stays inside the literal (O'X becomes 'O''X'), and a null id is
                    // searched as an empty string.
                    oRows = mdsPalletData.Tables["scheme"].Select("scheme_id='" + (sPalletScheme ?? "").Replace("'", "''") + "'");

                    if (oRows != null)
                    {
                        if (oRows.Length > 0)
                        {
                            // Only the first matching row is used, and a DBNull name is returned
                            // as null.
                            if (oRows[0]["scheme_name"] != System.DBNull.Value)
                            {
                                sValue = (string)oRows[0]["scheme_name"];
                            }
                        }
                    }
                }
            }

            return sValue;
        }

        /// <summary>
        /// Get list of advanced pallet options.
        /// </summary>
        /// <param name="sPalletScheme"></param>
        /// <returns></returns>
        public List<AQPresortPalletAdvancedItem> GetPalletAdvancedOptions(string sPalletScheme)
        {
            // Null is returned only if PalletDataLoad reports false; a scheme with no matching
            // rows gives an empty list.
            if (PalletDataLoad() == true)
            {
                List<AQPresortPalletAdvancedItem> advanced = new List<AQPresortPalletAdvancedItem>();

                // Both tables are turned into XML documents so that LINQ to XML can join them;
                // each conversion writes the table's rows under a root element.
                XDocument schemepallet = DataTableToXDocument(mdsPalletData.Tables["scheme_pallet"]);
                // The join below expects that root to be named pallet_data and each row element to
                // carry its table name.
                XDocument pallet = DataTableToXDocument(mdsPalletData.Tables["pallet"]);



                //join
                var joinedRows = from schemePalletRow in schemepallet.Elements("pallet_data").Elements("scheme_pallet")
                              join palletRow in pallet.Element("pallet_data").Elements("pallet")
                              on new { pallet_id = (string)schemePalletRow.Element("pallet_id") } equals
                                 new { pallet_id = (string)palletRow.Element("pallet_id") }
                              where (string)schemePalletRow.Element("scheme_id") == sPalletScheme
                              orderby (string)schemePalletRow.Element("sort_order")
                              select new
                              {
                                  // Rows are joined on pallet_id, filtered by scheme_id and
                                  // ordered by sort_order as text, so "10" sorts before "2". Each
                                  // cast to long requires the element to be present; a missing
                                  // element makes the cast throw, and nothing here catches it.
                                  available = (long)palletRow.Element("available"),
                                  sort_order = (string)schemePalletRow.Element("sort_order"),
                                  pallet_id = (string)schemePalletRow.Element("pallet_id"),
                                  label = (string)schemePalletRow.Element("label"),
                                      create_field = (string)palletRow.Element("create"),
                                      min_weight_field = (string)palletRow.Element("min_weight_field"),
                                      max_weight_field = (string)palletRow.Element("max_weight_field"),
                                      min_layers_field = (string)palletRow.Element("min_layers_field"),
                                      max_layers_field = (string)palletRow.Element("max_layers_field"),

                                      min_weight_default = (long)palletRow.Element("min_weight_default"),
                                      min_weight_range_low = (long)palletRow.Element("min_weight_range_low"),
                                        min_weight_low_warning = (long)palletRow.Element("min_weight_low_warning"),
                                      min_weight_range_high = (long)palletRow.Element("min_weight_range_high"),
                                         min_weight_high_warning = (long)palletRow.Element("min_weight_high_warning"),

                                      max_weight_default = (long)palletRow.Element("max_weight_default"),
                                      max_weight_range_low = (long)palletRow.Element("max_weight_range_low"),
                                      max_weight_range_high = (long)palletRow.Element("max_weight_range_high"),

                                      min_layers_default = (long)palletRow.Element("min_layers_default"),
                                      min_layers_range_low = (long)palletRow.Element("min_layers_range_low"),
                                      min_layers_range_high = (long)palletRow.Element("min_layers_range_high"),

                                      max_layers_default = (long)palletRow.Element("max_layers_default"),
                                      max_layers_range_low = (long)palletRow.Element("max_layers_range_low"),
                                      max_layers_range_high = (long)palletRow.Element("max_layers_range_high"),
                              };



                // The query is deferred and runs here, so any cast exception surfaces from this
                // loop.
                foreach (var result in joinedRows)
                {
                    // Copies each joined row into the public item type field by field.
                    AQPresortPalletAdvancedItem item = new AQPresortPalletAdvancedItem()
                    {
                        Available = result.available,
                        SortOrder = result.sort_order,
                        PalletId = result.pallet_id,
                        Label = result.label,
                        CreateField = result.create_field,
                        MinWeightField = result.min_weight_field,
                        MaxWeightField = result.max_weight_field,
                        MinLayersField = result.min_layers_field,
                        MaxLayersField = result.max_layers_field,

                        MinWeightDefault = result.min_weight_default,
                        MinWeightRangeLow = result.min_weight_range_low,
                        MinWeightLowWarning = result.min_weight_low_warning,
                        MinWeightRangeHigh = result.min_weight_range_high,
                        MinWeightHighWarning = result.min_weight_high_warning,

                        MaxWeightDefault = result.max_weight_default,
                        MaxWeightRangeLow = result.max_weight_range_low,
                        MaxWeightRangeHigh = result.max_weight_range_high,

                        MinLayersDefault = result.min_layers_default,
                        MinLayersRangeLow = result.min_layers_range_low,
                        MinLayersRangeHigh = result.min_layers_range_high,

                        MaxLayersDefault = result.max_layers_default,
                        MaxLayersRangeLow = result.max_layers_range_low,
                        MaxLayersRangeHigh = result.max_layers_range_high,
                    };

                    // Items keep the sort order produced by the query.
                    advanced.Add(item);
                    
                }
                    // Returns the filled list, which may be empty.
                    return advanced;
            }

            // Reached only when the pallet data reports as not loaded.
            return null;
        }

        /// <summary>
        /// Serializes a DataTable to XML in memory and parses the result into an XDocument.
        /// </summary>
        private static XDocument DataTableToXDocument(DataTable table)
        {
            using (var stream = new MemoryStream())
            {
                // DataTable.WriteXml cannot serialize a table without a name, so an unnamed table
                // is given a placeholder name; this renames the caller's table.
                if (string.IsNullOrEmpty(table.TableName))
                    table.TableName = "temp_table";

                // Writes the rows without an inline schema.
                table.WriteXml(stream);
                // Rewinds the stream so the reader starts at the beginning of what was just
                // written.
                stream.Position = 0;
                // XDocument.Load reads the whole stream before the using block disposes it.
                return XDocument.Load(System.Xml.XmlReader.Create(stream));
            }
        }


        #endregion


        #region Private Methods and Fields

        /// <summary>
        /// Defaults resource-file retrieval to threaded mode.
        /// </summary>
        private bool mbGetResourceFileThreaded = true;

        /// <summary>
        /// Holds the list of pending resource file requests.  As they are retrieved
        /// from the USPS server, remove them from the list.
        /// </summary>
        private Dictionary<string, Thread> _pendingResourceFileRequests = new Dictionary<string, Thread>();

        private string msErrMsg = "";

        /// <summary>
        /// Backing field for DisplayMessages; messages are shown unless turned off.
        /// </summary>
        private bool mbDisplayMessages = true;

        /// <summary>
        /// Keep the connection alive?
        /// </summary>
        private bool mbKeepAlive = true;

        /// <summary>
        /// Local file path to upload.
        /// </summary>
        private string msUploadFilePath = "";

        /// <summary>
        /// The unique token identifying the upload request.
        /// </summary>
        private string msUploadToken = "";

        /// <summary>
        /// The File ID assigned by AQua that should be used in subsequent calls. Filled by uploading.
        /// </summary>
        private int miUploadFileID = -1;

        /// <summary>
        /// Resource ID from USPS server. Filled by uploading.
        /// </summary>
        private int miUploadID = -1;

        /// <summary>
        /// Was the upload done in a thread?
        /// </summary>
        private bool mbFileTransferThreaded = true;

        /// <summary>
        /// The unique token identifying the download request.
        /// </summary>
        private string msDownloadToken = "";

        /// <summary>
        /// Directory to hold application data like resources.
        /// </summary>
        private string msAppDataPath = "";





        private byte[] sk = new byte[16];
        private byte[] si = new byte[16];
        private byte[] spk = new byte[32];
        private byte[] spi = new byte[16];
        private byte[] spk2 = new byte[32];
        private byte[] spi2 = new byte[16];



        /// <summary>
        /// Default data directory for common lists data.
        /// </summary>
        private string msCommonListsCacheDir = "";

        /// <summary>
        /// Default file name for the common lists cache; the directory field above starts empty.
        /// </summary>
        private string msCommonListsCacheFile = "CommonLists.cache";

        /// <summary>
        /// Constructor using default service options.
        /// </summary>
        public AQRemote()
        {
            // Registers the embedded-assembly resolver before initialization, so any assembly load
            // that InitAQuaRemote triggers already goes through it.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            // Default options supply the service URLs, the timeout and the proxy settings.
            _serviceOptions = new ServiceOptions();

            // Errors from initialization are recorded in ErrNo and ErrMsg rather than thrown from
            // the constructor.
            InitAQuaRemote();
        }

        /// <summary>
        /// Constructor using the given service options.
        /// </summary>
        /// <param name="serviceOptions">Service URLs, timeout and proxy settings.</param>
        public AQRemote(ServiceOptions serviceOptions)
        {
            // Same resolver registration as the default constructor.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);            

            // The supplied options object is kept and read again by SwapURL and InitAQuaRemote.
            _serviceOptions = serviceOptions;

            // Builds the proxy and keep-alive timer from the supplied options.
            InitAQuaRemote();
        }

        /// <summary>
        /// Resolve assemblies that are embedded as manifest resources of this assembly.
        /// </summary>
        private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Turns a full assembly name into its simple file name, e.g. "Foo.Bar, Version=...,
            // Culture=neutral" becomes "Foo.Bar.dll".
            String resourceName = new System.Reflection.AssemblyName(args.Name).Name + ".dll";
            // Takes the first manifest resource whose name ends with that file name, so a resource
            // under any namespace prefix matches.
            string resource = Array.Find(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames(), element => element.EndsWith(resourceName));

            if (resource != null && resource.Length > 0)
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
                {
                    // Reads the embedded DLL into memory and loads it from the byte array.
                    Byte[] assemblyData = new Byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    return Assembly.Load(assemblyData);
                }
            }
            else
            {
                // Returning null lets the runtime continue its normal resolution and report the
                // failure itself.
                return null;
            }
        }

        /// <summary>
        /// Change URL to backup
        /// </summary>
        private void SwapURL()
        {
            // Each call flips between the two URLs, so repeated transport failures alternate
            // primary, secondary, primary.
            gbUseSecondaryURL = !gbUseSecondaryURL;

            if (gbUseSecondaryURL == true)
            {
                // The new URL takes effect for every later request, not just the retry.
                Url = _serviceOptions.ServiceSecondaryUrl;
            }
            else
            {
                Url = _serviceOptions.ServicePrimaryUrl;
            }
        }

        /// <summary>
        /// Initialize AQuaRemote objects. Called from constructors.
        /// </summary>
        /// <returns>
        /// Zero on successful completion, 2 on error.
        /// The error message will contain a description of the error.
        /// </returns>
        private int InitAQuaRemote()
        {
            // 0 on success, 2 when any step throws.
            int iRC = 0;

            try
            {
                // Starts on whichever URL the secondary flag currently selects.
                if (gbUseSecondaryURL == true)
                {
                    gsUrl = _serviceOptions.ServiceSecondaryUrl;
                }
                else
                {
                    gsUrl = _serviceOptions.ServicePrimaryUrl;
                }

                // Creates the service proxy; all remote wrappers go through this object.
                moRemote = new SolleVo.AQua.Remote.AQuaRemote.Remote();

                if (moRemote == null)
                {
                    throw new Exception("Remote library was not instantiated.");
                }

                // The user agent and URL are set before any request is made.
                moRemote.UserAgent = UserAgent;
                moRemote.Url = gsUrl;
                // The service timeout is given in seconds and converted to milliseconds: 30
                // becomes 30000.
                Timeout = _serviceOptions.ServiceTimeout * 1000;

                int iPos = 6;
                int iPosnew = 1;

                while (iPosnew > 0)
                {
                    iPosnew = gsUrl.IndexOf("/", iPos + 1);

                    if (iPosnew > 0)
                    {
                        iPos = iPosnew;
                    }
                }

                if (iPos > 8)
                {
                    gsURLBase = gsUrl.Substring(0, iPos + 1);
                }

                string proxyuri = _serviceOptions.ProxyUri;
                string proxyname = _serviceOptions.ProxyUsername;
                string proxypass = _serviceOptions.ProxyPassword;
                string proxydomain = _serviceOptions.ProxyDomain;

                // A proxy is configured when either a proxy address or a proxy user name is
                // present.
                if (proxyuri.Length > 0 || proxyname.Length > 0)
                {                    
                    SetProxy(proxyuri, proxyname, proxypass, proxydomain);
                }

                // The timer callback must exist before KeepAlive is assigned, because the setter
                // creates the timer only when this delegate is non-null.
                timerDelegate = new TimerCallback(TimerTick);

                if (mbKeepAlive == true)
                {
                    // Assigning the property runs its setter, which starts the keep-alive timer.
                    KeepAlive = mbKeepAlive;
                }

            }
            catch (Exception Exc)
            {
                // Any failure sets code 2 and keeps the exception message.
                iRC = 2;
                ErrMsg = Exc.Message;
            }

            // ErrNo is written on both paths, so success leaves it at 0.
            ErrNo = iRC;

            return iRC;
        } //InitAQuaRemote





        /// <summary>
        /// Path to store library supporting files, like resources and upload files.
        /// </summary>
        public string AppDataPath
        {
            get
            {
                // An unset or blank path falls back to an "A-Qua Library" folder under the user's
                // roaming application data; assigning a blank value restores this default.
                if (string.IsNullOrWhiteSpace(msAppDataPath) == true)
                {
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "A-Qua Library");
                }
                else
                {
                    return msAppDataPath;
                }
            }

            set
            {
                msAppDataPath = value;
            }
        }

        public Icon WindowIcon
        {
            get
            {
                return gWindowIcon;
            }

            set
            {
                gWindowIcon = value;
            }
        }

        /// <summary>
        /// Is the user logged into A-Qua?
        /// </summary>
        public bool IsLoggedIn
        {
            get
            {
                // Logged in means the session string is non-null and non-empty.
                if (gsSession == null)
                {
                    return false;
                }

                return gsSession.Length > 0;
            }
        }



        /// <summary>
        /// Enable or disable message display.
        /// </summary>
        public bool DisplayMessages
        {
            get
            {
                return mbDisplayMessages;
            }

            set
            {
                // Backing field read by the rest of the class when deciding whether to show
                // messages.
                mbDisplayMessages = value;
            }
        }


        /// <summary>
        /// Collects login messages from USPS.
        /// </summary>
        public SolleVo.AQua.Remote.AQuaRemote.AppMessage2[] LoginMessages { get; set; } = null;

        /// <summary>
        /// Keep the connection alive with USPS?
        /// </summary>
        public bool KeepAlive
        {
            get
            {
                return mbKeepAlive;
            }

            set
            {
                // The setter both stores the flag and starts or stops the timer, so assigning true
                // again restarts the timer.
                mbKeepAlive = value;

                if (mbKeepAlive == true)
                {
                    // Any existing timer is disposed before a new one is created, so only one
                    // keep-alive timer runs.
                    if (moTimer != null)
                    {
                        moTimer.Dispose();
                    }

                    if (timerDelegate != null)
                    {
                        // First tick after 60 seconds, then every 60 seconds until TimerTick
                        // changes the period.
                        moTimer = new System.Threading.Timer(timerDelegate, null, 60000, 60000);
                    }
                }
                else
                {
                    // Turning keep-alive off disposes the timer and clears the reference.
                    if (moTimer != null)
                    {
                        moTimer.Dispose();
                        moTimer = null;
                    }
                }
            }
        }





        /// <summary>
        /// Keep the connection alive between customer and A-Qua.
        /// </summary>
        private void TimerTick(object state)
        {
            // Runs on a timer thread; it does nothing unless keep-alive is on and a session
            // exists.
            if (mbKeepAlive == true && IsLoggedIn == true)
            {
                if (mbLock == true)
                {
                    // While a request holds the WS lock, the session touch is postponed and
                    // retried every 2 seconds.
                    moTimer.Change(2000, 2000);
                }
                else
                {
                    // The touch is made without raising errors; after success the period stretches
                    // to 5 minutes (300000 ms). A failed touch leaves the current period
                    // unchanged.
                    if (TouchSessionX(false) == true)
                    {
                        moTimer.Change(300000, 300000);
                    }
                }
            }
        }




        /// <summary>
        /// Lock the remote access Web service so only one request at a time can access it.
        /// </summary>
        private bool LockWS()
        {
            // The parameterless form always raises an error when the lock cannot be obtained.
            return LockWS(true);
        }

        /// <summary>
        /// Lock the WS.
        /// </summary>
        /// <param name="bRaiseError">Should an error be displayed if this method cannot obtain a lock?</param>
        private bool LockWS(bool bRaiseError)
        {
            // A free lock is taken immediately.
            if (mbLock == false)
            {
                mbLock = true;
            }
            else
            {
                // A held lock is rechecked after 1, 5, 30 and 30 more seconds, stopping at the
                // first check that finds it free, so the longest wait is 66 seconds.
                Thread.Sleep(1000);

                if (mbLock == true)
                {
                    Thread.Sleep(5000);
                    if (mbLock == true)
                    {
                        Thread.Sleep(30000);
                        if (mbLock == true)
                        {
                            Thread.Sleep(30000);
                        }
                    }
                }

                // Takes the lock if it became free during the waits.
                if (mbLock == false)
                {
                    mbLock = true;
                }
                else
                {
                    // Still locked after the waits: with bRaiseError the call records error 65032
                    // and either throws AQRemoteException or returns false.
                    if (bRaiseError == true)
                    {
                        ErrNo = 65032;
                        ErrMsg = "Cannot obtain WS lock. Application may be busy.";

                        // Callers in this file catch the thrown exception, and because their
                        // bLocked is still false, they do not release the other request's lock.
                        if (mbThrowExceptions == true)
                        {
                            throw new AQRemoteException("(65032) Cannot obtain WS lock. Application may be busy.");
                        }

                        return false;
                    }
                }
            }

            return mbLock;
        } //LockWS





        /// <summary>
        /// Unlock the remote access Web service so another request can use it.
        /// </summary>
        private void UnlockWS()
        {
            // Clears the single lock flag so the next LockWS call can take it.
            if (mbLock == true)
            {
                mbLock = false;
            }
        } //UnlockWS

        /// <summary>
        /// Is the WS lock in place?
        /// </summary>
        private bool IsWSLocked
        {
            get
            {
                // Reports the flag without waiting or changing it.
                return mbLock;
            }
        }






        /// <summary>
        /// Set the customer's password.
        /// </summary>
        /// <param name="sUser">Customer username</param>
        /// <param name="sPass">The old password.</param>
        /// <param name="sNewPass">The new password.</param>
        public bool ChangePassword(string sUser, string sPass, string sNewPass)
        {
            // Tracks lock ownership for the catch block.
            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();

                if (LockWS())
                {
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppIntegerReturn oAXMLR;

                    try
                    {
                        // Sends the given user name rather than the stored one, together with the
                        // current session and the old and new passwords.
                        oAXMLR = moRemote.ChangePassword(sUser, gsSession, sPass, sNewPass);

                    }
                    catch (WebException)
                    {
                        // Retries once on the other URL after a transport failure.
                        SwapURL();
                        oAXMLR = moRemote.ChangePassword(sUser, gsSession, sPass, sNewPass);
                    }

                    // The integer reply value is not used; only its error and session key are
                    // processed.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);
                }
            }
            catch (Exception Exc)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(Exc);
            }

            // True when no error was recorded during the call.
            return !HasErr;
        } //ChangePassword

        /// <summary>
        /// Forcibly log off a user from a prior session.
        /// </summary>
        /// <param name="sUser">Customer username</param>
        /// <param name="sPass">Customer password</param>
        /// <returns>True on successful return. False on error.</returns>
        public bool ForceLogout(string sUser, string sPass, string sAppKey)
        {
            // Tracks lock ownership for the catch block.
            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();

                if (LockWS())
                {
                    bLocked = true;
                    SolleVo.AQua.Remote.AQuaRemote.AppIntegerReturn oAXMLR;

                    try
                    {
                        // Sends the user, password and application key without the session, since
                        // the target is a prior session.
                        oAXMLR = moRemote.ForceLogout(sUser, sPass, sAppKey);

                    }
                    catch (WebException)
                    {
                        // Retries once on the other URL after a transport failure.
                        SwapURL();
                        oAXMLR = moRemote.ForceLogout(sUser, sPass, sAppKey);
                    }

                    // The reply's error and session key are processed; its integer value is
                    // ignored.
                    ConvertAppErrorUnlockSession(oAXMLR.AppError, oAXMLR.SessionKey);
                }
            }
            catch (Exception Exc)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(Exc);
            }

            // True when no error was recorded during the call.
            return !HasErr;
        } //ForceLogout

        #endregion
    }
}
