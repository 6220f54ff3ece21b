/*
 * Uploads a local file and downloads job output or resource files over HTTP multipart POSTs to
 * pages under gsURLBase, using tokens and schemas obtained from web-service calls on moRemote.
 * Each web-service call first takes a lock with LockWS, retries once after SwapURL when a
 * WebException occurs, passes its result through ConvertAppErrorUnlockSession, and calls UnlockWS
 * in its error handlers if the lock was taken. A transfer runs either on the caller's thread or on
 * a worker thread (thUpload, thDownload, or one thread per resource request kept in
 * _pendingResourceFileRequests). Threaded callers learn the outcome through the completion events
 * and the UploadFileComplete and DownloadJobComplete flags, and can stop a transfer with the
 * ThreadAbort methods. A server-side failure arrives as a custom response header plus an
 * <AppError> fragment, whose number and message are copied into ErrNo and ErrMsg.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;


namespace SolleVo.AQua.Remote
{
    public partial class AQRemote
    {
        /// <summary>
        /// Chooses how GetResourceFile runs: true starts a new worker thread for each request, and
        /// false downloads on the caller's thread and reports the server result directly.
        /// </summary>
        public  bool ResourceFileThreaded { get { return mbGetResourceFileThreaded; } set { mbGetResourceFileThreaded = value; } }

        /// <summary>
        /// Sends the token, file ID and file bytes as one multipart POST and returns true on
        /// success, false when any handler ran. UploadFileCompleted is raised in every path that
        /// finishes normally. When threaded with progress enabled, the request goes to the
        /// progress-tracking page with a fresh miUploadID, which CheckUploadProgress later polls
        /// with the same ID.
        /// </summary>
        internal bool UploadFileToServer(string sFilePath, string sToken, int iFileID)
        {
            bool bOk = true;
            HttpWebRequest oReq = null;
            HttpWebResponse oResp = null;
            Stream oReqStream = null;
            FileStream oFS = null;
            
            try
            {
                string sFileName = Path.GetFileName(sFilePath);
                if ((mbFileTransferThreaded) && (mbEnableUploadProgress))
                {
                    miUploadID = RandomInt();
                    oReq = (HttpWebRequest)WebRequest.Create(gsURLBase + "Up/ul.aspx?NeatUpload_PostBackID=" + miUploadID.ToString());
                    oReq.Method = "POST";
                }
                else
                {
                    oReq = (HttpWebRequest)WebRequest.Create(gsURLBase + "Transfer/FileUpload.aspx");
                    oReq.Method = "POST";
                }
                // The option is in seconds and Timeout takes milliseconds, so an option of 300
                // gives 300000.
                oReq.Timeout = _serviceOptions.FileTransferTimeout * 1000;
                oReq.UserAgent = moRemote.UserAgent;

                if (_serviceOptions.FileTransferChunked)
                {
                    // With write buffering off and chunked sending on, the body streams out as it
                    // is written instead of being held in memory until the request completes.
                    oReq.AllowWriteStreamBuffering = false;
                    oReq.SendChunked = _serviceOptions.FileTransferChunked;
                }

                StringBuilder sbPacket = new StringBuilder();

                oFS = File.OpenRead(sFilePath);

                // The 512 KiB buffer serves both the boundary scan and the copy into the request
                // stream.
                int iChunkSz = 524288;
                byte[] byBuffer = new byte[iChunkSz];
                int iRead = 1;
                bool bFoundBoundry = false;
                string sContentBoundry = "";
                // Chooses a boundary that does not occur in the file: a new random boundary is
                // built and the whole file is scanned chunk by chunk; on a hit the file is rewound
                // and the loop tries a new one.
                do
                {
                    string sBoundry = RandomString(10) + "_LOR";
                    byte[] byBoundry = Encoding.Default.GetBytes(sBoundry);
                    string sEndBoundary = "TON_" + RandomString(10);
                    byte[] byEndBoundary = Encoding.Default.GetBytes(sBoundry);
                    // The boundary in the header is the two random halves joined, about 28
                    // characters, for example "ab12cd34ef_GARROREL_9x8y7z6w5v".
                    sContentBoundry = sBoundry + sEndBoundary;

                    oReq.ContentType = "multipart/form-data; boundary=" + sContentBoundry;

                    bool bFound = false;
                    iRead = oFS.Read(byBuffer, 0, iChunkSz);
                    while (iRead > 0)
                    {
                        // On a short final read, the unused tail of the buffer is zeroed so that
                        // bytes left over from the previous chunk cannot produce a false match.
                        if (iRead < iChunkSz)
                            new byte[iChunkSz - iRead].CopyTo(byBuffer, iRead);

                        if (byArrayIndexOf(byBuffer, byBoundry) >= 0 || byArrayIndexOf(byBuffer, byEndBoundary) >= 0)
                        {
                            bFound = true;
                            oFS.Position = 0;
                            break;
                        }
                        iRead = oFS.Read(byBuffer, 0, iChunkSz);
                    }
                    if (!bFound)
                        bFoundBoundry = true;

                } while (!bFoundBoundry);

                // The body holds three parts in order, Token, FileID and File; the file bytes
                // follow the blank line after the File part's headers, and the closing delimiter
                // is written after them.
                sbPacket.Append("--" + sContentBoundry + "\r\n");
                sbPacket.Append("Content-Disposition: form-data; name=\"Token\"\r\n\r\n");
                sbPacket.Append(sToken + "\r\n");
                sbPacket.Append("--" + sContentBoundry + "\r\n");
                sbPacket.Append("Content-Disposition: form-data; name=\"FileID\"\r\n\r\n");
                sbPacket.Append(iFileID.ToString() + "\r\n");
                sbPacket.Append("--" + sContentBoundry + "\r\n");
                sbPacket.Append("Content-Disposition: form-data; name=\"File\"; filename=\"" + sFileName + "\"\r\n");
                sbPacket.Append("Content-type: application/octet-stream\r\n");
                sbPacket.Append("Content-Transfer-Encoding: binary\r\n\r\n");

                byte[] byPacketPre = null;
                byte[] byPacketPost = null;

                // Encoding.Default is the system ANSI code page, so the token and file name are
                // sent in that encoding.
                byPacketPre = Encoding.Default.GetBytes(sbPacket.ToString());
                oReqStream = oReq.GetRequestStream();
                oReqStream.Write(byPacketPre, 0, byPacketPre.Length);

                // The boundary scan may have read the file to its end, so the position is reset
                // before the bytes are copied.
                oFS.Position = 0;
                iRead = oFS.Read(byBuffer, 0, iChunkSz);
                while (iRead > 0)
                {
                    oReqStream.Write(byBuffer, 0, iRead);
                    // DoEvents lets pending window messages run between chunks when the upload
                    // runs on a UI thread.
                    Application.DoEvents();
                    iRead = oFS.Read(byBuffer, 0, iChunkSz);
                }
                oFS.Close();

                // The closing delimiter is the boundary with a trailing "--", on its own line
                // after the file data.
                byPacketPost = Encoding.Default.GetBytes("\r\n--" + sContentBoundry + "--\r\n");
                oReqStream.Write(byPacketPost, 0, byPacketPost.Length);
                oReqStream.Close();

                // A successful HTTP status can still carry an application error. The server
                // signals this with an "garrorel-apperror: true" header and an <AppError> XML
                // fragment in the body.
                oResp = (HttpWebResponse)oReq.GetResponse();
                //Check to see if there was an application error 
                for (int iHdr = 0; iHdr <= oResp.Headers.Count - 1; iHdr++)
                {
                    // Header names and values are compared in lower case, so any casing of the
                    // error header and of "true" is recognised.
                    if (oResp.Headers.Keys.Get(iHdr).ToLower() == "garrorel-apperror" && oResp.Headers.Get(iHdr).ToLower() == "true")
                    {
                        StreamReader oRead = new StreamReader(oResp.GetResponseStream());
                        string sRtn = oRead.ReadToEnd();
                        oRead.Close();
                        if (sRtn == null) break;
                        int iStart = sRtn.IndexOf("<AppError>");
                        // Adding 11, the length of "</AppError>", moves the end index past the
                        // closing tag so that the substring includes it.
                        int iEnd = sRtn.IndexOf("</AppError>") + 11;
                        // A break here leaves the header loop without throwing, so the upload then
                        // takes the success path.
                        if (iStart <= 0 || iEnd <= 0) break;
                        XmlDocument oXRtn = new XmlDocument();
                        oXRtn.LoadXml(sRtn.Substring(iStart, iEnd - iStart));
                        string sErrorNumber = oXRtn.SelectSingleNode("//Number").InnerText;

                        // ErrNo and ErrMsg are set only when the number text is an integer; the
                        // exception below is thrown in either case.
                        if (Utility.Common.IsInteger(sErrorNumber))
                        {
                            ErrNo = Convert.ToInt32(sErrorNumber);
                            ErrMsg = oXRtn.SelectSingleNode("//Message").InnerText;
                            bOk = false;
                        }
                        // This exception is caught by the general handler below, which calls
                        // CaptureException, returns false and raises UploadFileCompleted(false).
                        throw new Exception("(" + oXRtn.SelectSingleNode("//Number").InnerText + ") " + oXRtn.SelectSingleNode("//Message").InnerText);
                    }
                }
                oResp.Close();
                mbUploadFileComplete = true;
                bOk = true;
                if (UploadFileCompleted != null) UploadFileCompleted(true);
            }
            catch (WebException oEx)
            {
                try
                {
                    CaptureWebException(oEx);
                }
                catch (Exception ee)
                {
                    // On a worker thread there is no caller to catch an exception rethrown from
                    // the capture, so it is rethrown only in the unthreaded case.
                    if (!FileTransferThreaded)
                        throw ee;
                }
                bOk = false;

                mbUploadFileComplete = true;
                if (UploadFileCompleted != null) UploadFileCompleted(false);
            }
            catch (ThreadAbortException oEx)
            {
                // Reached when UploadFileThreadAbort aborts the upload thread. The runtime raises
                // ThreadAbortException again when this handler ends, so the return below is not
                // reached on an aborted thread.
                bOk = false;
                if (mbFileTransferThreaded)
                {
                    ErrNo = 60012; //A-Qua file transfer aborted.
                    ErrMsg = oEx.Message;
                    // Only a file whose path ends in "-enc" is deleted, and only when encryption
                    // was on.
                    if ((mbEncryptFile) && (File.Exists(msUploadFilePath)) && (msUploadFilePath.EndsWith("-enc", StringComparison.CurrentCultureIgnoreCase)))
                        File.Delete(msUploadFilePath);
                }
                mbUploadFileComplete = true;
                if (UploadFileCompleted != null) UploadFileCompleted(false);
            }
            catch (Exception oEx)
            {
                try
                {
                    CaptureException(oEx);
                }
                catch (Exception ee)
                {
                    if (!FileTransferThreaded)
                        throw ee;
                }
                bOk = false;
                mbUploadFileComplete = true;
                if (UploadFileCompleted != null) UploadFileCompleted(false);
            }
            finally
            {
                if (oReqStream != null)
                    oReqStream.Close();
                if (oResp != null)
                    oResp.Close();
                if (oFS != null)
                    oFS.Close();
            }
            return bOk;
        }

        /// <summary>
        /// Aborts a running upload thread and waits with Join so that its handlers and finally
        /// block close the file before a zipped temporary file at msUploadFilePath is deleted.
        /// </summary>
        public  void UploadFileThreadAbort()
        {
            if ((FileTransferThreaded) && (thUpload != null) && thUpload.IsAlive)
            {
                thUpload.Abort();
                thUpload.Join();
                if ((mbZipFile) && (msUploadFilePath != null ) && (msUploadFilePath.Length > 0) && (File.Exists(msUploadFilePath)))
                    File.Delete(msUploadFilePath);
            }
        }

        /// <summary>
        /// Polls the server for the progress of the upload identified by miUploadID and returns
        /// null when a check is already running or the request fails. mbCheckingProgress blocks a
        /// second call that arrives while one is in progress, for example through DoEvents.
        /// </summary>
        public UploadProgress CheckUploadProgress()
        {
            UploadProgress oProgress = null;
            if (!mbCheckingProgress)
            {
                // The registry value is read only while the timeout is still 0. A missing key or a
                // value under 4000 gives 4000, so after the first call the value is at least 4000
                // and is not read again.
                if (miProgressTimeout == 0)
                {
                    RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\SolleVo\A-Qua Remote");
                    if (regKey != null)
                        miProgressTimeout = Convert.ToInt32(regKey.GetValue("UploadProgressTimeout", 4000));
                    if (miProgressTimeout < 4000)
                        miProgressTimeout = 4000;
                }
                mbCheckingProgress = true;
                HttpWebResponse oResp = null;
                try
                {
                    HttpWebRequest oReq = (HttpWebRequest)WebRequest.Create(gsURLBase + "Up/Progress.aspx?postBackID=" + miUploadID.ToString());
                    // Each failed poll adds 200 ms to the timeout: after 3 failures with the
                    // default, it is 4000 + 3 * 200 = 4600 ms.
                    oReq.Timeout = miProgressTimeout + (miProgressFailureCount * 200);

                    oResp = (HttpWebResponse)oReq.GetResponse();
                    StreamReader oRead = new StreamReader(oResp.GetResponseStream());
                    string sRtn = oRead.ReadToEnd();
                    oRead.Close();
                    if (sRtn != null)
                    {
                        XmlDocument oXRtn = new XmlDocument();
                        oXRtn.LoadXml(sRtn);
                        oProgress = new UploadProgress(oXRtn.SelectSingleNode("//progress"));
                    }
                }
                catch (Exception)
                {
                    // A failure only increments the counter and leaves the result null; the error
                    // is not captured.
                    miProgressFailureCount++;
                }
                finally
                {
                    if (oResp != null)
                        oResp.Close();
                }
                mbCheckingProgress = false;
            }
            return oProgress;
        }

        /// <summary>
        /// Set true by UploadFileToServer on success and by each of its handlers that runs to its
        /// end.
        /// </summary>
        public  bool UploadFileComplete { get { return mbUploadFileComplete; } }

        public  event DownloadJobCompletedDelegate DownloadJobCompleted;
        public  event DownloadJobProgressDelegate DownloadJobProgress;
        /// <summary>
        /// Returns the job's job_stat_id, or a server application error number, 60025 when a web
        /// request fails, 2 for other errors, or 0 when LockWS does not grant the lock. The job
        /// schema is fetched first when none is cached or the last fetch was before today.
        /// </summary>
        public  int CheckJobStatus(int iJobId)
        {
            int iResult = 0;
            bool bLocked = false;
            try
            {
                // If job schema is not defined or it's a past the day and we have not tried to refresh it.
                if ((gsJobSchema == null || gsJobSchema.Length < 1) || (gdtJobSchemaFetchedLast.Date < DateTime.Now.Date))
                {
                    if (LockWS())
                    {
                        bLocked = true;
                        AQuaRemote.AppXMLReturn oXRtn = null;
                        try
                        {
                            // If this call throws a WebException, SwapURL switches the base URL
                            // and the call is made once more; a second WebException reaches the
                            // outer handler.
                            oXRtn = moRemote.GetSchema(gsUserName, gsSession, "job");
                        }
                        catch (WebException)
                        {
                            SwapURL();
                            oXRtn = moRemote.GetSchema(gsUserName, gsSession, "job");
                        }
                        ConvertAppErrorUnlockSession(oXRtn.AppError, oXRtn.SessionKey);
                        gsJobSchema = oXRtn.Value.OuterXml;
                        // Recording the fetch time limits schema refreshes to at most one a day as
                        // long as fetches succeed.
                        gdtJobSchemaFetchedLast = DateTime.Now;
                    }
                }

                if (LockWS())
                {
                    bLocked = true;
                    AQuaRemote.AppXMLReturn oXRtn = null;
                    try
                    {
                        oXRtn = moRemote.GetJobPart(gsUserName, gsSession, iJobId, "jobbase");
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        oXRtn = moRemote.GetJobPart(gsUserName, gsSession, iJobId, "jobbase");
                    }
                    ConvertAppErrorUnlockSession(oXRtn.AppError, oXRtn.SessionKey);
                    // An application error number that is still nonzero after
                    // ConvertAppErrorUnlockSession is returned as the result instead of a status.
                    if (oXRtn.AppError.Number != 0)
                        return oXRtn.AppError.Number;

                    // The status is read with the "jobns" prefix bound to the job schema
                    // namespace, at the XPath that AQuaJob builds for job_stat_id.
                    iResult = Utility.Xml.XmlUtil.NodeIntVal(oXRtn.Value.OuterXml, "jobns", 
                        "http://ws.sollevo.com/A-Qua/Schema/Job", AQuaJob.XPath(XmlSection.Job, "job_stat_id"));
                }
            }
            catch (WebException oEx)
            {
                if (bLocked)
                    UnlockWS();
                iResult = 60025;  //Connection to A-Qua failed, see inner exception.
                CaptureWebException(oEx);
            }
            catch (Exception oEx)
            {
                if (bLocked)
                    UnlockWS();
                iResult = 2; //internal Error
                CaptureException(oEx);
            }

            return iResult;
        }

        public  bool DownloadJob(string sFilePath)
        {
            return DownloadJob(sFilePath, false, "");
        }
        /// <summary>
        /// Downloads the current job's output to sFilePath, optionally unzipping it into
        /// sExtractPath. The path, unzip flag and extract path are stored in fields because the
        /// threaded path and DownloadJobFromServer read them from there. In threaded mode this
        /// returns true as soon as the thread starts, and the result arrives through
        /// DownloadJobCompleted.
        /// </summary>
        public  bool DownloadJob(string sFilePath, bool bUnZipPackage, string sExtractPath)
        {
            int iOk = 0;
            bool bRtn = true;
            mbDownloadJobComplete = false;
            gsOutFile = sFilePath;
            mbUnZipPackage = bUnZipPackage;
            gsExtractPath = sExtractPath;
            bool bLocked = false;
            try
            {
                // Only a job whose JobStatID is 3 is downloaded; any other status sets error 65063
                // and returns false without calling the server.
                if (Job.JobStatID == 3)
                {
                    bool bContinue = true;
                    int iLoopCnt = 0;
                    int iMaxDownRetries = _serviceOptions.DownloadRetries;
                    int iDownSleepInterval= _serviceOptions.DownloadRetryInterval; 
                    // The loop ends when LockWS fails, with its error. When the lock is obtained,
                    // it retries only for server codes 60007 and 65102.
                    while (bContinue)
                    {
                        if (LockWS())
                        {
                            bLocked = true;
                            AQuaRemote.AppStringReturn oXRtn = null;
                            // When a JobKey is set, the token request also carries the key and the
                            // client's user agent.
                            if (JobKey != null)
                            {
                                string sRequestHeader = "";
                                sRequestHeader = moRemote.UserAgent;
                                try
                                {
                                    oXRtn = moRemote.GetDownloadTokenWithKey(gsUserName, gsSession, Job.JobID, JobKey, sRequestHeader);
                                }
                                catch (WebException)
                                {
                                    SwapURL();
                                    oXRtn = moRemote.GetDownloadTokenWithKey(gsUserName, gsSession, Job.JobID, JobKey, sRequestHeader);
                                }

                            }
                            else
                            {
                                try
                                {
                                    oXRtn = moRemote.GetDownloadToken(gsUserName, gsSession, Job.JobID);
                                }
                                catch (WebException)
                                {
                                    SwapURL();
                                    oXRtn = moRemote.GetDownloadToken(gsUserName, gsSession, Job.JobID);
                                }
                            }
                            ConvertAppErrorUnlockSession(oXRtn.AppError, oXRtn.SessionKey);
                            // The output folder is created if missing, so FileStream can create
                            // the file in it later.
                            if (!Directory.Exists(Path.GetDirectoryName(gsOutFile)))
                                Directory.CreateDirectory(Path.GetDirectoryName(gsOutFile));

                            // The token goes into msDownloadToken before the thread starts,
                            // because DownloadJobThreaded takes no arguments and reads it from
                            // that field.
                            if (mbFileTransferThreaded){
                                bContinue = false;
                                msDownloadToken = oXRtn.Value;
                                ThreadStart thStart = new ThreadStart(DownloadJobThreaded);
                                thDownload = new Thread(thStart);
                                thDownload.Name = "AQuaDownloadThread" + Job.JobID.ToString();
                                thDownload.Start();
                            }else
                            {
                                try
                                {
                                    iOk = DownloadJobFromServer(gsOutFile, oXRtn.Value, Job.JobID);
                                }
                                catch
                                {
                                    // DownloadJobFromServer sets ErrNo from the server before
                                    // throwing, so these two codes become a retry result while any
                                    // other error is rethrown.
                                    if ((ErrNo == 60007 || ErrNo == 65102))
                                    {
                                        iOk = ErrNo;
                                    }
                                    else
                                      throw;
                                }
                                iLoopCnt++;
                                // Each retry takes the lock again and fetches a new token. With
                                // DownloadRetries 3 and an interval of 5, the fourth failure with
                                // 60007 or 65102 makes iLoopCnt 4, which is above 3, so there are
                                // at most four attempts and three 5 s sleeps.
                                if ((iOk == 60007 || iOk == 65102) && (iLoopCnt <= iMaxDownRetries)) //File is in use by another process or File is being prepared for download, Try Again Later.
                                {
                                    Thread.Sleep(iDownSleepInterval*1000);
                                }
                                else
                                    bContinue = false;
                            }

                            if (iOk != 0)
                                bRtn = false;
                        }
                        else
                        {
                            bContinue = false;
                            bRtn = false;
                        }
                    }
                }
                else
                {
                    ErrNo = 65063;
                    ErrMsg = "Job Status Mismatch";
                    bRtn = false;
                }
            }
            catch (WebException oEx)
            {
                if (bLocked)
                    UnlockWS();
                CaptureWebException(oEx);
                bRtn = false;
            }
            catch (Exception oEx)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(oEx);
                bRtn = false;
            }
            return bRtn;
        }

        /// <summary>
        /// Thread entry for a threaded job download; it reads gsOutFile and msDownloadToken, which
        /// DownloadJob set before starting it, and swallows the abort raised by
        /// DownloadFileThreadAbort.
        /// </summary>
        private  void DownloadJobThreaded()
        {
            try
            {
                DownloadJobFromServer(gsOutFile, msDownloadToken, Job.JobID);
            }
            catch (ThreadAbortException){}
        }

        /// <summary>
        /// Posts the token and job ID, streams the response body into sFilePath, and returns 0 on
        /// success or an error code. The completion event and the DownloadJobComplete flag are
        /// updated in every path that finishes normally.
        /// </summary>
        internal int DownloadJobFromServer(string sFilePath, string sToken, int iJobID)
        {
            int iOk = 0;
            Stream oReqStream = null;
            HttpWebResponse oResp = null;
            BinaryReader oBinRead = null;
            BinaryWriter oBinWrite = null;
            try
            {
                string sURL = gsURLBase + "Transfer/FileDownload.aspx";
                DateTime dtStart = DateTime.Now;
                HttpWebRequest oReq = (HttpWebRequest)WebRequest.Create(sURL);
                oReq.Timeout = _serviceOptions.FileTransferTimeout * 1000;
                oReq.UserAgent = moRemote.UserAgent;
                // A fixed boundary is used because the body holds only the token and job ID, never
                // file data.
                string sBoundry = "7DJxb_GARROREL_wwB7e";
                oReq.ContentType = "multipart/form-data; boundary=" + sBoundry;
                oReq.Method = "POST";

                StringBuilder sbPacket = new StringBuilder();
                sbPacket.Append("--" + sBoundry + "\r\n");
                sbPacket.Append("Content-Disposition: form-data; name=\"Token\"\r\n\r\n");
                sbPacket.Append(sToken + "\r\n");
                sbPacket.Append("--" + sBoundry + "\r\n");
                sbPacket.Append("Content-Disposition: form-data; name=\"JobID\"\r\n\r\n");
                sbPacket.Append(iJobID.ToString() + "\r\n");
                sbPacket.Append("--" + sBoundry + "--\r\n");

                byte[] bySend = null;
                bySend = Encoding.Default.GetBytes(sbPacket.ToString());
                oReqStream = oReq.GetRequestStream();
                oReqStream.Write(bySend, 0, bySend.Length);
                oReqStream.Close();

                oResp = (HttpWebResponse)oReq.GetResponse();

                int iContentLength = 0;
                for (int iHdr = 0; iHdr <= oResp.Headers.Count - 1; iHdr++)
                {
                    if (oResp.Headers.Keys.Get(iHdr).ToLower() == "garrorel-apperror" && oResp.Headers.Get(iHdr).ToLower() == "true")
                    {
                        StreamReader oRead = new StreamReader(oResp.GetResponseStream());
                        string sRtn = oRead.ReadToEnd();
                        oRead.Close();
                        if (sRtn == null) break;
                        int iStart = sRtn.IndexOf("<AppError>");
                        int iEnd = sRtn.IndexOf("</AppError>") + 11;
                        if (iStart <= 0 || iEnd <= 0) break;
                        XmlDocument oXRtn = new XmlDocument();
                        oXRtn.LoadXml(sRtn.Substring(iStart, iEnd - iStart));
                        string sErrorNumber = oXRtn.SelectSingleNode("//Number").InnerText;

                        if (Utility.Common.IsInteger(sErrorNumber))
                        {
                            iOk = Convert.ToInt32(sErrorNumber);
                            ErrNo = Convert.ToInt32(sErrorNumber);
                            ErrMsg = oXRtn.SelectSingleNode("//Message").InnerText;
                        }
                        throw new AQDownloadException("(" + oXRtn.SelectSingleNode("//Number").InnerText + ") " + oXRtn.SelectSingleNode("//Message").InnerText);
                    }
                    else if (oResp.Headers.Keys.Get(iHdr).ToLower() == "content-length")
                    {
                        iContentLength = Convert.ToInt32(oResp.Headers.Get(iHdr));
                    }
                }
                
                oBinRead = new BinaryReader(oResp.GetResponseStream());
                int iChunkSz = 65536;
                byte[] byBuffer = new byte[iChunkSz];
                // FileMode.Create overwrites any existing file, and FileShare.None keeps other
                // handles off it until the writer is closed.
                oBinWrite = new BinaryWriter(new FileStream(sFilePath, FileMode.Create, FileAccess.Write, FileShare.None));
                int iRead = iChunkSz;
                long lTotal = 0;

                // The first chunk is read before the loop, and the loop handles every later read.
                // The final zero-byte read writes nothing but still triggers one more progress
                // callback.
                iRead = oBinRead.Read(byBuffer, 0, iChunkSz);
                lTotal += iRead;
                oBinWrite.Write(byBuffer, 0, iRead);
                // The callback gets the bytes so far, the content length and the Seconds component
                // of the elapsed time.
                if (DownloadJobProgress != null) DownloadJobProgress((int)lTotal, iContentLength, new TimeSpan(DateTime.Now.Ticks - dtStart.Ticks).Seconds);
                Application.DoEvents();
                while (iRead > 0)
                {
                    iRead = oBinRead.Read(byBuffer, 0, iChunkSz);
                    lTotal += iRead;
                    oBinWrite.Write(byBuffer, 0, iRead);
                    if (DownloadJobProgress != null) DownloadJobProgress((int)lTotal, iContentLength, new TimeSpan(DateTime.Now.Ticks - dtStart.Ticks).Seconds);

                    Application.DoEvents();
                }
                oBinRead.Close();
                oBinWrite.Flush();
                oBinWrite.Close();
                oResp.Close();

                // Unzipping runs only after a clean download; its return code becomes the method's
                // result, and the job's output password is passed to it.
                if ((mbUnZipPackage) && (iOk == 0))
                {
                    iOk = UncompressFile(sFilePath, gsExtractPath,Job.JobSpec.OutputPassword);
                }
                mbDownloadJobComplete = true;
                if (DownloadJobCompleted != null) DownloadJobCompleted(iOk == 0);
            }
            catch (WebException oEx)
            {
                iOk = 60025; //Connection to A-Qua failed, see inner exception.
                try
                {
                    CaptureWebException(oEx);
                }
                catch (Exception ee)
                {
                    if (!FileTransferThreaded)
                        throw ee;
                }
                mbDownloadJobComplete = true;
                if (DownloadJobCompleted != null) DownloadJobCompleted(false);
            }
            catch (AQDownloadException)
            {
                if (mbThrowExceptions && (!FileTransferThreaded))
                    throw;
                mbDownloadJobComplete = true;
                if (DownloadJobCompleted != null) DownloadJobCompleted(false);
            }
            catch (Exception oEx)
            {
                iOk = 2; //internal Error
                try
                {
                    CaptureException(oEx);
                }
                catch (Exception ee)
                {
                    if (!FileTransferThreaded)
                        throw ee;
                }
                mbDownloadJobComplete = true;
                if (DownloadJobCompleted != null) DownloadJobCompleted(false);
            }
            finally
            {
                if (oReqStream != null)
                    oReqStream.Close();
                if (oResp != null)
                    oResp.Close();
                if (oBinRead != null)
                    oBinRead.Close();
                if (oBinWrite != null)
                    oBinWrite.Close();
            }
            return iOk;
        }

        /// <summary>
        /// DownloadJob resets this to false before each download, and DownloadJobFromServer sets it
        /// true when it finishes.
        /// </summary>
        public  bool DownloadJobComplete { get { return mbDownloadJobComplete; } }

        /// <summary>
        /// Unlike UploadFileThreadAbort, this does not wait for the thread to end before returning.
        /// </summary>
        public  void DownloadFileThreadAbort()
        {
            if ((FileTransferThreaded) && (thDownload != null) && thDownload.IsAlive)
            {
                thDownload.Abort();
            }
        }
        /// <summary>
        /// The seed uses miRndCnt like RandomString but does not advance it; the result is in the
        /// range 0 to Int32.MaxValue - 1.
        /// </summary>
        private  int RandomInt()
        {
            return new Random((int)DateTime.Now.Ticks + miRndCnt).Next(Int32.MaxValue);
        }
        /// <summary>
        /// Builds a string of digits, upper-case letters and lower-case letters a to y. Next(48,
        /// 122) gives codes 48 to 121, and the skipped ranges 58-64 and 91-96 drop the punctuation
        /// between those groups.
        /// </summary>
        private  string RandomString(int iNumChars)
        {
            string Rtn = "";

            Random oRnd = new Random((int)DateTime.Now.Ticks + miRndCnt);
            int iNext;

            int i = 0;
            // Advancing miRndCnt by the length changes the seed of the next call, so two calls
            // within the same clock tick still produce different strings.
            miRndCnt += iNumChars;
            while (i < iNumChars)
            {
                iNext = oRnd.Next(48, 122);
                if ((iNext >= 58 && iNext <= 64) || (iNext >= 91 && iNext <= 96)) continue;
                Rtn += ((char)iNext).ToString();
                i++;
            }
            return Rtn;
        }
        /// <summary>
        /// Returns the index of the first occurrence of bySearch in byArray, or -1. For example,
        /// searching {2,3} in {1,2,3,2,3} finds the byte 2 at index 1, checks that index 2 holds 3,
        /// and returns 1.
        /// </summary>
        private  int byArrayIndexOf(byte[] byArray, byte[] bySearch)
        {
            if (bySearch.Length > byArray.Length) return -1;
            int iFnd = Array.IndexOf(byArray, bySearch[0]);
            while (iFnd >= 0)
            {
                // A candidate too close to the end to hold the whole pattern ends the search,
                // because every later candidate is closer still.
                if (byArray.Length - (bySearch.Length + iFnd) < 0)
                    return -1;

                if (iFnd == byArray.Length - 1 && bySearch.Length == 1)
                    return iFnd;

                for (int iLoopCnt = 1; iLoopCnt < bySearch.Length; iLoopCnt++)
                {
                    if (byArray[iFnd + iLoopCnt] != bySearch[iLoopCnt])
                    {
                        // On a mismatch, the search moves to the next occurrence of the first byte
                        // after the current candidate.
                        iFnd = Array.IndexOf(byArray, bySearch[0], iFnd + 1);
                        break;
                    }
                    else
                    {
                        if (iLoopCnt + 1 == bySearch.Length)
                            return iFnd;
                    }
                }
            }
            return iFnd;
        }

        public  event GetResourceFileCompletedDelegate GetResourceFileCompleted;
        /// <summary>
        /// Returns the server's list of resource files, or null when the lock is not obtained or
        /// any step fails; errors are recorded through CaptureException.
        /// </summary>
        public  AQuaResourceFilesList GetResourceFilesList()
        {
            AQuaResourceFilesList resourceFiles = null;

            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();
                if (LockWS())
                {
                    bLocked = true;
                    AQuaRemote.AppXMLReturn aqr = null;
                    try
                    {
                        aqr = moRemote.GetResourceFilesList(gsUserName, gsSession);
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        aqr = moRemote.GetResourceFilesList(gsUserName, gsSession);
                    }

                    ConvertAppErrorUnlockSession(aqr.AppError, aqr.SessionKey);
                    resourceFiles = new AQuaResourceFilesList(aqr.Value);
                }
            }
            catch (Exception ex)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(ex);
            }

            return resourceFiles;
        }

        /// <summary>
        /// Returns a download token for the named resource, or an empty string on failure. A null
        /// or blank version is sent as an empty string.
        /// </summary>
        private  string GetResourceFileToken(string sResourceName, string sResourceVersion, string sResourceHash)
        {
            string resourceToken = "";
            string resourceVersion = (String.IsNullOrWhiteSpace(sResourceVersion) ? "" : sResourceVersion);

            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();
                if (LockWS())
                {
                    bLocked = true;
                    AQuaRemote.AppStringReturn aqr = null;
                    try
                    {
                        aqr = moRemote.GetResourceFileToken(gsUserName, gsSession, sResourceName, resourceVersion, sResourceHash);
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        aqr = moRemote.GetResourceFileToken(gsUserName, gsSession, sResourceName, resourceVersion, sResourceHash);
                    }

                    ConvertAppErrorUnlockSession(aqr.AppError, aqr.SessionKey);
                    resourceToken = aqr.Value;
                }
            }
            catch (Exception ex)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(ex);
            }

            return resourceToken;
        }
        /// <summary>
        /// Fetches a resource file, first getting a token when authRequired is set. In threaded
        /// mode this returns true once the worker starts, and at most one live transfer per
        /// RequestKey is allowed; a second request for the same key is refused with an exception,
        /// which is captured, and the method returns false.
        /// </summary>
        public  bool GetResourceFile(string sFilePath, /* set to true if AQua server to use default name */bool bServerAssignedFileName, string sResourceName, string sResourceVersion, string sResourceHash, bool authRequired = false)
        {
            int iOk = 0;
            bool bRtn = true;
            try
            {
                string sResourceToken = "";
                if (authRequired)
                {
                    sResourceToken = GetResourceFileToken(sResourceName, sResourceVersion, sResourceHash);
                }

                ResourceFileRequest resourceFileRequest = new ResourceFileRequest()
                {
                    ResourceFilePath = sFilePath,
                    ServerAssignedFileName = bServerAssignedFileName,
                    ResourceName = sResourceName,
                    ResourceVersion = sResourceVersion,
                    ResourceHash = sResourceHash,
                    ResourceToken = sResourceToken
                };

                if (mbGetResourceFileThreaded)
                {
                    if (_pendingResourceFileRequests.ContainsKey(resourceFileRequest.RequestKey))
                    {
                        // transfer was requested 
                        Thread pendingThread = _pendingResourceFileRequests[resourceFileRequest.RequestKey];
                        if (pendingThread != null && pendingThread.IsAlive)
                        {
                            // transfer is still being processed.
                            throw new AQRemoteException("Failed to retrieve " + sResourceName + ", a transfer is already in progress.");
                        }
                        else
                        {
                            // no longer in progress, so remove it before re-request.
                            _pendingResourceFileRequests.Remove(resourceFileRequest.RequestKey);
                        }
                    }

                    Thread thDownload = new Thread(new ParameterizedThreadStart(GetResourceFileThreaded));
                    thDownload.Name = "GetResourceFileThread" + sResourceName;
                    thDownload.Start(resourceFileRequest);
                    _pendingResourceFileRequests.Add(resourceFileRequest.RequestKey, thDownload);
                }
                else
                {
                    // In unthreaded mode, any nonzero result from the server download makes the
                    // method return false.
                    iOk = GetResourceFileFromServer(resourceFileRequest);
                }

                if (iOk != 0)
                    bRtn = false;
            }
            catch (WebException oEx)
            {
                CaptureWebException(oEx);
                bRtn = false;
            }
            catch (Exception oEx)
            {
                CaptureException(oEx);
                bRtn = false;
            }
            return bRtn;
        }

        /// <summary>
        /// Entry point for ParameterizedThreadStart; any argument that is not a ResourceFileRequest
        /// is ignored.
        /// </summary>
        private  void GetResourceFileThreaded(object data)
        {
            if (data is ResourceFileRequest)
            {
                ResourceFileRequest resourceFileRequest = (ResourceFileRequest)data;
                GetResourceFileThreaded(resourceFileRequest);
            }
        }

        private  void GetResourceFileThreaded(ResourceFileRequest resourceFileRequest)
        {
            try
            {
                GetResourceFileFromServer(resourceFileRequest);
            }
            catch (ThreadAbortException) 
            {
            }
            finally
            {
                // The entry is removed when the worker ends, whether normally or by abort, so a
                // later request for the same resource can start a new transfer.
                if (_pendingResourceFileRequests != null)
                {
                    _pendingResourceFileRequests.Remove(resourceFileRequest.RequestKey);
                }
            }
        }

    }
}
