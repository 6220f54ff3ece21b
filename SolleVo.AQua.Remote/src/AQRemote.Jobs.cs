/*
 * Moves AQua jobs between client and server, downloads resource files and checks jobs before use.
 * GetJob and SaveJob follow one sequence: reset errors, check the licence, make sure the job
 * schema fetched today is cached, lock the web service, call it, and retry once on the other URL
 * after a WebException. They then pass the reply's AppError and SessionKey to
 * ConvertAppErrorUnlockSession and rebuild moAQuaJob from the reply. GetResourceFileFromServer
 * posts a hand-built multipart form and either writes the reply to disk or turns an embedded
 * AppError into the error state. Validate gathers annotation results and hand-written presort,
 * pallet and mail-facility checks into one AQuaValidationResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using SolleVo.AQua.Remote.AQuaRemote;
using SolleVo.Presort.Imb;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// The loaded job, its reading and saving, the file description sent with an upload, resource
    /// file transfer and job validation.
    /// </summary>
    public partial class AQRemote
    {
        #region Job

        /// <summary>
        /// The job last read by GetJob or saved by SaveJob; null until then.
        /// </summary>
        public AQuaJob Job
        {
            get { return moAQuaJob; }
        }

        /// <summary>
        /// Reads a whole job (or template) from the server into Job. The job schema is fetched
        /// first when it is missing or was fetched before today.
        /// </summary>
        public bool GetJob(int iJobID)
        {
            // bLocked records whether LockWS succeeded, so the catch block unlocks only a lock
            // this call took.
            bool bLocked = false;
            try
            {
                // Clearing errors first makes the final !HasErr reflect only this call.
                ResetErr();
                LicenseCheck();

                // Short-circuits: when no schema can be had, LockWS is never called and no job is
                // requested.
                if (RefreshJobSchema() && LockWS())
                {
                    bLocked = true;
                    AppXMLReturn oXRtn;
                    // A WebException on the first attempt switches URLs through SwapURL and
                    // retries once; a second failure goes to the outer catch, which unlocks.
                    try
                    {
                        oXRtn = moRemote.GetJob(gsUserName, gsSession, iJobID);
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        oXRtn = moRemote.GetJob(gsUserName, gsSession, iJobID);
                    }
                    // The reply's error and session key are handed on whether or not the call
                    // succeeded; Job is replaced only when the error number is 0, so a failed read
                    // leaves the previous Job in place.
                    ConvertAppErrorUnlockSession(oXRtn.AppError, oXRtn.SessionKey);
                    if (oXRtn.AppError.Number == 0)
                        moAQuaJob = LoadJob(oXRtn.Value);
                }
            }
            catch (Exception exc)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(exc);
            }
            // Success means no error was recorded, not that a job was loaded.
            return !HasErr;
        }

        /// <summary>
        /// Saves Job to the server and reloads it from the reply, which carries the ids the server
        /// set (e.g. the new job file's file_id).
        /// </summary>
        public bool SaveJob()
        {
            // The public save always clears earlier errors; SaveJobX(false) lets a caller keep
            // errors that are already recorded.
            return SaveJobX(true);
        }

        /// <summary>
        /// Same flow as GetJob, but the request carries the root element of Job's XML document;
        /// with no Job loaded, the resulting NullReferenceException lands in the outer catch, which
        /// unlocks.
        /// </summary>
        private bool SaveJobX(bool bResetErr)
        {
            bool bLocked = false;
            try
            {
                if (bResetErr)
                    ResetErr();
                LicenseCheck();

                if (RefreshJobSchema() && LockWS())
                {
                    bLocked = true;
                    AppXMLReturn oXRtn;
                    try
                    {
                        oXRtn = moRemote.SaveJob(gsUserName, gsSession, moAQuaJob.gxdJob.DocumentElement);
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        oXRtn = moRemote.SaveJob(gsUserName, gsSession, moAQuaJob.gxdJob.DocumentElement);
                    }
                    ConvertAppErrorUnlockSession(oXRtn.AppError, oXRtn.SessionKey);
                    // moAQuaJob is rebuilt as a new object from the reply, so a reference to the
                    // old AQuaJob held elsewhere no longer follows Job.
                    if (oXRtn.AppError.Number == 0)
                        moAQuaJob = LoadJob(oXRtn.Value);
                }
            }
            catch (Exception exc)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(exc);
            }
            return !HasErr;
        }

        /// <summary>
        /// Fetches the job schema like CheckJobStatus does. True when a schema is at hand.
        /// </summary>
        private bool RefreshJobSchema()
        {
            // Fetches when the cached schema is null or empty, or when the last fetch fell on an
            // earlier calendar day by the local clock; e.g. fetched at 23:59 yesterday, it is
            // fetched again at 00:01 today.
            if ((gsJobSchema == null || gsJobSchema.Length < 1) || (gdtJobSchemaFetchedLast.Date < DateTime.Now.Date))
            {
                // Takes its own lock. A false return makes the caller skip its own LockWS and
                // request.
                if (!LockWS())
                    return false;
                AppXMLReturn oXRtn;
                // Both the first call and the retry unlock before rethrowing, because the callers
                // have not yet set bLocked and would not unlock.
                try
                {
                    oXRtn = moRemote.GetSchema(gsUserName, gsSession, "job");
                }
                catch (WebException)
                {
                    SwapURL();
                    try
                    {
                        oXRtn = moRemote.GetSchema(gsUserName, gsSession, "job");
                    }
                    catch
                    {
                        UnlockWS();
                        throw;
                    }
                }
                catch
                {
                    UnlockWS();
                    throw;
                }
                ConvertAppErrorUnlockSession(oXRtn.AppError, oXRtn.SessionKey);
                // An AppError leaves the old schema and fetch time untouched, so the next call
                // tries again.
                if (oXRtn.AppError.Number != 0)
                    return false;
                // The fetch time is set only after a successful fetch, and the schema is kept as
                // the returned node's outer XML text.
                gsJobSchema = oXRtn.Value.OuterXml;
                gdtJobSchemaFetchedLast = DateTime.Now;
            }
            return true;
        }

        /// <summary>
        /// ImportNode with deep set to true copies the reply node into a new XmlDocument, so the
        /// AQuaJob holds its own document rather than a node of the web reply's document.
        /// </summary>
        private static AQuaJob LoadJob(XmlNode xnJobDS)
        {
            XmlDocument xdJob = new XmlDocument();
            xdJob.AppendChild(xdJob.ImportNode(xnJobDS, true));
            return new AQuaJob(xdJob);
        }

        #endregion

        #region Uploaded file description

        /// <summary>
        /// Field definitions sent with the next uploaded file.
        /// </summary>
        public string FieldDef
        {
            get { return gsFieldDef; }
            set { gsFieldDef = value; }
        }

        /// <summary>
        /// Input format name (e.g. DBF, FIXED, COMMA) sent with the next uploaded file.
        /// </summary>
        public string InputFormat
        {
            get { return gsInputFormat; }
            set { gsInputFormat = value; }
        }

        /// <summary>
        /// "true" or "false" when the next uploaded file's first row is or is not a header; null or
        /// blank leaves it unsaid.
        /// </summary>
        public string InputHasHeader
        {
            get { return gsInputHasHeader; }
            set { gsInputHasHeader = value; }
        }

        /// <summary>
        /// Column layout of the next uploaded file, as ConfigFileSupplement.ValidInputLayout reads it.
        /// </summary>
        public string InputLayout
        {
            get { return gsInputLayout; }
            set { gsInputLayout = value; }
        }

        #endregion

        #region Errors

        /// <summary>
        /// Records a zip failure under the generic error code with the message prefixed "Zip error:
        /// ", and rethrows only when mbThrowExceptions is set.
        /// </summary>
        private void CaptureXCeedException(Exception ex)
        {
            this.ErrNo = ciGenericErrorCode;
            this.ErrMsg = "Zip error: " + ex.Message;
            if (mbThrowExceptions == true)
            {
                throw ex;
            }
        }

        #endregion

        #region Resource files

        /// <summary>
        /// False while GetResourceFileFromServer runs and set true in its finally block, so code
        /// watching from elsewhere can poll it.
        /// </summary>
        public bool GetResourceFileComplete { get { return mbGetResourceFileComplete; } }

        /// <summary>
        /// Fetches one resource file from Transfer/FileDownload.aspx (multipart fields Token,
        /// ResourceName, ResourceVersion, ResourceHash). With a server-assigned name the request's
        /// path is a folder and the file takes the name the reply gives, else the resource name.
        /// Returns 0 on success, the server AppError number, 60025 for a connection failure, or 2
        /// for an internal error; GetResourceFileCompleted is raised on every path.
        /// </summary>
        private int GetResourceFileFromServer(ResourceFileRequest oRequest)
        {
            int iOk = 0;
            HttpWebResponse oResp = null;
            mbGetResourceFileComplete = false;
            try
            {
                HttpWebRequest oReq = (HttpWebRequest)WebRequest.Create(gsURLBase + "Transfer/FileDownload.aspx");
                // FileTransferTimeout is in seconds and Timeout in milliseconds; e.g. 300 gives
                // 300000 ms.
                oReq.Timeout = _serviceOptions.FileTransferTimeout * 1000;
                oReq.UserAgent = moRemote.UserAgent;
                // Delimits the form parts; the text must not occur inside any field value.
                string sBoundry = "7DJxb_GARROREL_wwB7e";
                oReq.ContentType = "multipart/form-data; boundary=" + sBoundry;
                oReq.Method = "POST";

                StringBuilder sbPacket = new StringBuilder();
                // Each field is written as a boundary line, a Content-Disposition header, a blank
                // line and the value; a null value is sent as empty text, and the closing boundary
                // ends with two dashes.
                foreach (KeyValuePair<string, string> oField in new[] {
                    new KeyValuePair<string, string>("Token", oRequest.ResourceToken),
                    new KeyValuePair<string, string>("ResourceName", oRequest.ResourceName),
                    new KeyValuePair<string, string>("ResourceVersion", oRequest.ResourceVersion),
                    new KeyValuePair<string, string>("ResourceHash", oRequest.ResourceHash) })
                {
                    sbPacket.Append("--" + sBoundry + "\r\n");
                    sbPacket.Append("Content-Disposition: form-data; name=\"" + oField.Key + "\"\r\n\r\n");
                    sbPacket.Append((oField.Value ?? "") + "\r\n");
                }
                sbPacket.Append("--" + sBoundry + "--\r\n");

                // The whole body is encoded with Encoding.Default and written before GetResponse
                // sends the request.
                byte[] bySend = Encoding.Default.GetBytes(sbPacket.ToString());
                using (Stream oReqStream = oReq.GetRequestStream())
                    oReqStream.Write(bySend, 0, bySend.Length);

                oResp = (HttpWebResponse)oReq.GetResponse();

                // The server signals a refusal with this header set to "true", compared without
                // regard to case; the body then holds an AppError XML fragment instead of the
                // file.
                if (string.Equals(oResp.Headers["garrorel-apperror"], "true", StringComparison.OrdinalIgnoreCase))
                {
                    string sRtn;
                    using (StreamReader oRead = new StreamReader(oResp.GetResponseStream()))
                        sRtn = oRead.ReadToEnd();
                    // The cut runs from the opening tag to the end of the closing tag, 11 being
                    // the length of "</AppError>"; e.g. a start of 5 and a closing tag at 40 give
                    // Substring(5, 46), which ends at index 50.
                    int iStart = sRtn.IndexOf("<AppError>");
                    int iEnd = sRtn.IndexOf("</AppError>");
                    if (iStart < 0 || iEnd < 0)
                        throw new AQRemoteException("The server refused the resource file without saying why.");
                    XmlDocument oXRtn = new XmlDocument();
                    oXRtn.LoadXml(sRtn.Substring(iStart, iEnd + 11 - iStart));
                    // A Number that is not an integer becomes 60000.
                    ConvertAppError(new AppError
                    {
                        Number = Utility.Common.IsInteger(oXRtn.SelectSingleNode("//Number").InnerText) ? Convert.ToInt32(oXRtn.SelectSingleNode("//Number").InnerText) : 60000,
                        Message = oXRtn.SelectSingleNode("//Message").InnerText
                    });
                    // Returns whatever ErrNo holds after ConvertAppError; if ConvertAppError
                    // throws, the general catch below returns 2 instead.
                    iOk = ErrNo;
                }
                else
                {
                    string sFilePath = oRequest.ResourceFilePath;
                    // Here ResourceFilePath is a folder. The name comes from the
                    // Content-Disposition filename, or from the resource name when the header or
                    // its filename is absent; e.g. filename="a.zip" gives folder\a.zip.
                    if (oRequest.ServerAssignedFileName)
                    {
                        string sName = null;
                        string sDisposition = oResp.Headers["Content-Disposition"];
                        if (!string.IsNullOrEmpty(sDisposition))
                            sName = new System.Net.Mime.ContentDisposition(sDisposition).FileName;
                        // Trim removes quotes left around the name, and Path.GetFileName drops any
                        // directory part, so the file lands directly in the folder.
                        sFilePath = Path.Combine(sFilePath, Path.GetFileName(string.IsNullOrEmpty(sName) ? oRequest.ResourceName : sName.Trim('"')));
                    }
                    // GetFullPath resolves a relative path against the current directory first, so
                    // even a bare file name yields a folder to check.
                    string sFolder = Path.GetDirectoryName(Path.GetFullPath(sFilePath));
                    if (!Directory.Exists(sFolder))
                        Directory.CreateDirectory(sFolder);
                    // FileMode.Create overwrites an existing file, and the reply is streamed
                    // straight to disk rather than held in memory.
                    using (Stream oIn = oResp.GetResponseStream())
                    using (FileStream oOut = new FileStream(sFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                        oIn.CopyTo(oOut);
                }
            }
            catch (WebException oEx)
            {
                // 60025 marks a connection failure. If CaptureWebException throws, the exception
                // is swallowed when the download runs threaded; otherwise it propagates after the
                // finally block runs.
                iOk = 60025;
                try { CaptureWebException(oEx); }
                catch { if (!mbGetResourceFileThreaded) throw; }
            }
            catch (Exception oEx)
            {
                // Any other failure returns 2, including a refusal whose body has no AppError.
                if (iOk == 0)
                    iOk = 2;
                try { CaptureException(oEx); }
                catch { if (!mbGetResourceFileThreaded) throw; }
            }
            finally
            {
                if (oResp != null)
                    oResp.Close();
                // Setting the flag and raising the event in finally reports every outcome: success
                // is iOk == 0, sent with the current ErrNo and ErrMsg.
                mbGetResourceFileComplete = true;
                if (GetResourceFileCompleted != null)
                    GetResourceFileCompleted(iOk == 0, oRequest.ResourceName, oRequest.ResourceVersion, ErrNo, ErrMsg);
            }
            return iOk;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Checks a job for the parts asked for (an empty or zero entry means All): the data
        /// annotations of every job part whose service is on, the input file description, the
        /// Certified Mail mailer ids, the presort ZIP Codes, the piece size against the sacks, the
        /// advanced pallet weights and layers against the pallet rules, and the job's mail
        /// facilities as the server finds and validates them.
        /// </summary>
        public AQuaValidationResult Validate(AQuaJob TestJob, ValidationPart[] parts)
        {
            // The result is returned even when an exception stops the checks part way, so it then
            // holds only the checks made before it.
            AQuaValidationResult oResult = new AQuaValidationResult();
            try
            {
                ResetErr();

                // oSpec's Do flags gate each service: a part whose service is off is skipped even
                // when it is asked for.
                AQuaJobSpec oSpec = TestJob.JobSpec;
                // The job's own annotations are checked only for Spec, while the spec's
                // annotations are also checked for either DSF part.
                if (ValidationPart.Spec.IncludedIn(parts))
                    AddItems(oResult, TestJob.ValidateDataAnnotations());
                if (AnyIncludedIn(parts, ValidationPart.Spec, ValidationPart.DSF_Spec, ValidationPart.DSF_PAF))
                    AddItems(oResult, oSpec.ValidateDataAnnotations());
                if (ValidationPart.File.IncludedIn(parts))
                {
                    AddItems(oResult, TestJob.JobFile.ValidateDataAnnotations());
                    oResult.AddValidation(ConfigFileSupplement.ValidateInputFormat(TestJob.JobFile.InputFormat, TestJob.JobFile.InputHasHeader, TestJob.JobFile.InputLayout));
                }
                if (oSpec.DoCASS && ValidationPart.CASS.IncludedIn(parts))
                    AddItems(oResult, TestJob.JobCASS.ValidateDataAnnotations());
                if (oSpec.DoCOA && AnyIncludedIn(parts, ValidationPart.COA_Spec, ValidationPart.COA_PAF))
                    AddItems(oResult, TestJob.JobCOA.ValidateDataAnnotations());
                if (oSpec.DoMatch && ValidationPart.Match.IncludedIn(parts))
                    AddItems(oResult, TestJob.JobMatch.ValidateDataAnnotations());
                if (oSpec.DoSuppress && ValidationPart.Suppress.IncludedIn(parts))
                    AddItems(oResult, TestJob.JobSuppress.ValidateDataAnnotations());
                if (oSpec.DoCertifiedMail && ValidationPart.CertifiedMail.IncludedIn(parts))
                {
                    AQuaJobCertifiedMail oCM = TestJob.JobCertifiedMail;
                    AddItems(oResult, oCM.ValidateDataAnnotations());
                    // The owner and piece mailer ids pass an extra false argument that the main
                    // mailer id call leaves at its default.
                    oResult.AddCertifiedMailMailerIdValidation(MailerId.Create(oCM.MailerId), "Mailer ID", AQuaValidationLocation.JobCertifiedMail_MailerId);
                    oResult.AddCertifiedMailMailerIdValidation(MailerId.Create(oCM.OwnerMailerId), "Owner Mailer ID", AQuaValidationLocation.JobCertifiedMail_OwnerMailerId, false);
                    oResult.AddCertifiedMailMailerIdValidation(MailerId.Create(oCM.PieceMailerId), "Piece Mailer ID", AQuaValidationLocation.JobCertifiedMail_PieceMailerId, false);
                }
                // Asking for any one of these six presort parts runs every presort check below,
                // not just the one asked for.
                if (oSpec.DoPresort && AnyIncludedIn(parts, ValidationPart.Presort_General, ValidationPart.Presort_Mailpiece, ValidationPart.Presort_SortOptions,
                    ValidationPart.Presort_Periodicals, ValidationPart.Presort_MailDat, ValidationPart.Presort_IMB))
                {
                    AQuaJobPresort oPresort = TestJob.JobPresort;
                    AddItems(oResult, oPresort.ValidateDataAnnotations());
                    // Each ZIP has its own error number, 66121, 66130 or 66139.
                    ValidatePresortZip(oResult, oPresort.MailerZip, "Mailer", 66121, AQuaValidationLocation.JobPresort_MailerZip);
                    ValidatePresortZip(oResult, oPresort.OwnerZip, "Owner", 66130, AQuaValidationLocation.JobPresort_OwnerZip);
                    ValidatePresortZip(oResult, oPresort.PermitZip, "Permit holder", 66139, AQuaValidationLocation.JobPresort_PermitZip);
                    ValidateSackSize(oResult, oPresort);
                    // Advanced pallet limits are checked only when the job both sorts to pallets
                    // and uses advanced pallet settings.
                    if (oPresort.SortPlt && oPresort.PalletAdvanced)
                        ValidatePalletAdvanced(oResult, TestJob);
                }
                // Mail facilities form a part of their own; asking for the presort parts above
                // does not run this check.
                if (oSpec.DoPresort && ValidationPart.Presort_MailFacility.IncludedIn(parts))
                    ValidateMailfacilities(oResult, TestJob);
            }
            catch (Exception exc)
            {
                CaptureException(exc);
            }
            return oResult;
        }

        /// <summary>
        /// True as soon as any candidate is in parts; IncludedIn decides how an empty list counts.
        /// </summary>
        private static bool AnyIncludedIn(ValidationPart[] parts, params ValidationPart[] candidates)
        {
            foreach (ValidationPart part in candidates)
            {
                if (part.IncludedIn(parts))
                    return true;
            }
            return false;
        }

        private static void AddItems(AQuaValidationResult oResult, IEnumerable<AQuaValidationItem> items)
        {
            foreach (AQuaValidationItem item in items)
                oResult.AddValidation(item);
        }

        private static void ValidatePresortZip(AQuaValidationResult oResult, string sZip, string sWho, int iErrNo, AQuaValidationLocation location)
        {
            if (NonblankZipIsInvalid(sZip))
                oResult.AddValidation(AQuaValidationStatus.Error, 0, iErrNo, sWho + " ZIP Code is not a valid 5- or 9-digit ZIP Code.", location);
        }

        /// <summary>
        /// A piece (weight in ounces, volume in cubic inches) must fit the sack SackType picks for it.
        /// </summary>
        private void ValidateSackSize(AQuaValidationResult oResult, AQuaJobPresort oPresort)
        {
            // e.g. 6 × 11.5 × 0.25 gives 17.25 cubic inches.
            decimal dVolume = oPresort.Height * oPresort.Length * oPresort.Thickness;
            // A missing dimension or weight makes a zero value, so the check is skipped rather
            // than flagged.
            if (dVolume <= 0 || oPresort.Weight <= 0)
                return;
            // Weight is stored in ounces and divided by 16 before SackType gets it; e.g. 24 oz
            // becomes 1.5.
            string sSack = SackType(oPresort.Weight / 16m, dVolume);
            if (dVolume > SackVolume(sSack))
                oResult.AddValidation(AQuaValidationStatus.Error, 0, ciGenericErrorCode,
                    "A piece of " + dVolume.ToString("0.##") + " cubic inches is larger than a sack (" + sSack + ", " + SackVolume(sSack) + " cubic inches).",
                    AQuaValidationLocation.JobPresort_Dimensions);
        }

        /// <summary>
        /// Each of the job's facilities (but those marked deleted) is found as FindMailfacility
        /// finds it and its find row checked; the list then goes to ValidateMailfacilityList, whose
        /// rows become MailFacilityItems, and each row the server refuses is an error.
        /// </summary>
        private void ValidateMailfacilities(AQuaValidationResult oResult, AQuaJob oJob)
        {
            AQuaJobPresort oPresort = oJob.JobPresort;
            List<string> lsList = new List<string>();
            foreach (AQuaJobPresortMailfacilityItem oFacility in oJob.JobPresortMailfacilities.MailfacilityItems)
            {
                // Deleted rows are left out of both the find checks and the list sent for
                // validation.
                if (oFacility.HasChanges == AQuaHasChanges.Deleted)
                    continue;
                int iDiscount = oFacility.MailfacilitydiscountId;
                // Each entry is "facilityId:discountId", joined below with commas, e.g.
                // "123:2,456:1".
                lsList.Add(oFacility.MailfacilityId + ":" + iDiscount);
                // The discount id makes exactly one of the five flags true; an id outside 1 to 5
                // sends all five as false.
                AQuaFindMailfacility oFound = FindMailfacility(oFacility.EntryZIP, "", iDiscount == 1, iDiscount == 2, iDiscount == 3, iDiscount == 4, iDiscount == 5,
                    oPresort.Mailclass, oPresort.PerNews, oPresort.Mailrate, oPresort.RequestedCategory, oPresort.SortPlt, oPresort.DropDate, 0);
                // A failed find stops the whole check, keeping the rows already added and skipping
                // the list check.
                if (oFound == null || HasErr)
                    return;
                // Only the found row with the same facility id is validated; if none matches, that
                // facility adds nothing here.
                foreach (FindMailfacilityItem oItem in oFound)
                    if (oItem.MailfacilityId == oFacility.MailfacilityId)
                        AddItems(oResult, oItem.Validate());
            }
            if (lsList.Count == 0)
                return;
            AQuaMailfacilityValidation oChecked = ValidateMailfacilityList(string.Join(",", lsList.ToArray()), oPresort.Mailclass, oPresort.PerNews,
                oPresort.Mailrate, oPresort.RequestedCategory, oPresort.SortPlt, oPresort.DropDate);
            if (oChecked == null || HasErr)
                return;
            // MailFacilityItems is set only when the list check succeeded.
            oResult.MailFacilityItems = oChecked;
            foreach (MailfacilityValidationItem oRow in oChecked)
                if (oRow.ErrorCode != 0)
                    oResult.AddValidation(AQuaValidationStatus.Error, 0, oRow.ErrorCode, oRow.ErrorMessage, AQuaValidationLocation.JobPresortMailfacilityItem_MailfacilityId);
        }

        /// <summary>
        /// Each pallet level the job builds must keep its weights and layers inside the ranges of
        /// the pallet rules for the job's scheme, and a value outside the warning levels warns.
        /// </summary>
        private void ValidatePalletAdvanced(AQuaValidationResult oResult, AQuaJob oJob)
        {
            AQuaJobPresort oPresort = oJob.JobPresort;
            // Weight is passed divided by 16, as for SackType; with no scheme, nothing is checked.
            string sScheme = DeterminePalletScheme(oPresort.Mailclass, oPresort.RequestedCategory, oPresort.PltCtn, oPresort.Mailrate, oPresort.Weight / 16m);
            if (sScheme == null)
                return;

            foreach (AQPresortPalletAdvancedItem item in GetPalletAdvancedOptions(sScheme))
            {
                // A level that the scheme does not offer, or whose create field is off in the job,
                // is skipped.
                if (item.Available != 1 || !GetPresortFieldBoolVal(oJob, item.CreateField))
                    continue;

                // Only minimum weight has warning levels of its own; maximum weight and the layer
                // counts pass their range bounds as warning bounds, so those give errors and never
                // warnings.
                CheckPalletValue(oResult, oJob, item.Label, "minimum weight", item.MinWeightField, item.MinWeightRangeLow, item.MinWeightRangeHigh, item.MinWeightLowWarning, item.MinWeightHighWarning);
                CheckPalletValue(oResult, oJob, item.Label, "maximum weight", item.MaxWeightField, item.MaxWeightRangeLow, item.MaxWeightRangeHigh, item.MaxWeightRangeLow, item.MaxWeightRangeHigh);
                CheckPalletValue(oResult, oJob, item.Label, "minimum layers", item.MinLayersField, item.MinLayersRangeLow, item.MinLayersRangeHigh, item.MinLayersRangeLow, item.MinLayersRangeHigh);
                CheckPalletValue(oResult, oJob, item.Label, "maximum layers", item.MaxLayersField, item.MaxLayersRangeLow, item.MaxLayersRangeHigh, item.MaxLayersRangeLow, item.MaxLayersRangeHigh);

                // A blank maximum field skips the cross-check, and a minimum above its maximum is
                // flagged on both fields.
                if (!string.IsNullOrEmpty(item.MaxWeightField)
                    && GetPresortFieldIntVal(oJob, item.MinWeightField) > GetPresortFieldIntVal(oJob, item.MaxWeightField))
                    oResult.AddValidation(AQuaValidationStatus.Error, 0, ciGenericErrorCode,
                        item.Label + " pallet minimum weight is above its maximum weight.",
                        GetPalletAdvancedValidationLocation(item.MinWeightField), GetPalletAdvancedValidationLocation(item.MaxWeightField));
                if (!string.IsNullOrEmpty(item.MaxLayersField)
                    && GetPresortFieldIntVal(oJob, item.MinLayersField) > GetPresortFieldIntVal(oJob, item.MaxLayersField))
                    oResult.AddValidation(AQuaValidationStatus.Error, 0, ciGenericErrorCode,
                        item.Label + " pallet minimum layers are above its maximum layers.",
                        GetPalletAdvancedValidationLocation(item.MinLayersField), GetPalletAdvancedValidationLocation(item.MaxLayersField));
            }
        }

        /// <summary>
        /// A blank field name means the level has no such setting, so nothing is checked. A value
        /// outside the range is an error; a value inside the range but outside the warning bounds
        /// warns. E.g. with a range of 0 to 2500 and warning bounds of 250 to 2200, 100 warns and
        /// 3000 is an error.
        /// </summary>
        private void CheckPalletValue(AQuaValidationResult oResult, AQuaJob oJob, string sLabel, string sWhat, string sField,
            long lRangeLow, long lRangeHigh, long lLowWarning, long lHighWarning)
        {
            if (string.IsNullOrEmpty(sField))
                return;
            int iValue = GetPresortFieldIntVal(oJob, sField);
            AQuaValidationLocation location = GetPalletAdvancedValidationLocation(sField);
            if (iValue < lRangeLow || iValue > lRangeHigh)
                oResult.AddValidation(AQuaValidationStatus.Error, 0, ciGenericErrorCode,
                    sLabel + " pallet " + sWhat + " must be from " + lRangeLow + " to " + lRangeHigh + ".", location);
            else if (iValue < lLowWarning || iValue > lHighWarning)
                oResult.AddValidation(AQuaValidationStatus.Warning, 0, ciGenericErrorCode,
                    sLabel + " pallet " + sWhat + " of " + iValue + " is outside the usual " + lLowWarning + " to " + lHighWarning + ".", location);
        }

        #endregion
    }
}
