/*
 * Checks a license and loads the shared common lists for AQRemote, either from the web service or
 * from a gzip-compressed XML cache file on disk. SetLicense sets mbLicensed, and LicenseCheck
 * throws unless it is true, so SetLicense must succeed before either GetCommonLists overload can
 * do anything. The dated overload reads the cache when it is fresh enough and otherwise falls back
 * to the parameterless overload. That overload fetches from the server and rewrites the cache.
 * Errors are recorded through ResetErr and CaptureException, and each public method returns
 * !HasErr rather than throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;


namespace SolleVo.AQua.Remote {
    public partial class AQRemote {
        #region AQua.Remote Specific Properties/Variables/Methods

        public bool SetLicense(string sLicenseeName, string sLicenseKey) {
            try {
                ResetErr();
                // The flag is cleared first, so a failed or throwing check never leaves an earlier
                // valid license in force.
                mbLicensed = false;

                var  oRSA = new RSACryptoServiceProvider();
                // The key text is base64 of an XML fragment, and only its Modulus and Exponent
                // elements are read, so only a public key is imported. A missing element throws
                // and lands in the catch.
                var xe = XElement.Parse(Encoding.ASCII.GetString(Convert.FromBase64String(KeyUtility.GetKey())));
                var oParam = new System.Security.Cryptography.RSAParameters { 
                    Modulus = Convert.FromBase64String(xe.Element("Modulus").Value), 
                    Exponent = Convert.FromBase64String(xe.Element("Exponent").Value) };
                oRSA.ImportParameters(oParam);

                var  oHasher = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                // The name is encoded with the system default code page, so the same key only
                // verifies if it was signed over the same bytes.
                var  oData = System.Text.Encoding.Default.GetBytes(sLicenseeName);
                var  oSig = Convert.FromBase64String(sLicenseKey);
                // VerifyData hashes the name with SHA1 and checks the base64-decoded signature
                // against that hash with the imported key.
                mbLicensed = oRSA.VerifyData(oData, oHasher, oSig);
            } catch {
                //Assume an exception is the same as InValid
                mbLicensed = false;
                CaptureException(new AQRemoteException("License set failure"));
            }

            // Both conditions are needed: a recorded error still yields false even if mbLicensed
            // were somehow true.
            return !HasErr && mbLicensed;
        }

        /// <summary>
        /// This is called at the start of each public entry point, and the thrown exception is
        /// caught and recorded by the caller's own catch.
        /// </summary>
        private void LicenseCheck() {
            if (!mbLicensed) {
                throw new AQRemoteException("License check failure");
            }
        }

        public string CommonListsCacheDir {
            get {
                return msCommonListsCacheDir;
            }
            set {
                msCommonListsCacheDir = value;
            }
        }

        /// <summary>
        /// Returns an empty string when the directory or file name is unset or the directory does
        /// not exist, so callers can test for emptiness instead of handling a bad path.
        /// </summary>
        public string CommonListsCache {
            get {
                if (string.IsNullOrWhiteSpace(msCommonListsCacheDir)
                    || string.IsNullOrWhiteSpace(msCommonListsCacheFile)
                    || !System.IO.Directory.Exists(msCommonListsCacheDir)) {
                    return string.Empty;
                } else {
                    return System.IO.Path.Combine(msCommonListsCacheDir, msCommonListsCacheFile);
                }
            }
        }

        public bool GetCommonLists() {
            //Update the CommonListItems before calling a Str conversion function
            bool bLocked = false;
            try {
                ResetErr();
                LicenseCheck();
                // The bLocked flag remembers whether LockWS succeeded, so the catch only releases
                // a lock that was actually taken.
                if (LockWS()) {
                    bLocked = true;
                    AQuaRemote.AppXMLReturn GetCommonListsResult = null;
                    try {
                        GetCommonListsResult = moRemote.GetCommonListItems(gsUserName, gsSession);
                    } catch (System.Net.WebException) {
                        // On a network failure the service URL is switched and the call is retried
                        // once. A second failure goes to the outer catch.
                        SwapURL();
                        GetCommonListsResult = moRemote.GetCommonListItems(gsUserName, gsSession);
                    }
                    ConvertAppErrorUnlockSession(GetCommonListsResult.AppError, GetCommonListsResult.SessionKey);
                    moAQuaCommonLists = new CommonListItems(GetCommonListsResult.Value);

                    // write the file to cache
                    var sCommonListsCache = CommonListsCache;
                    // Path.ChangeExtension leaves an empty path empty, so the check below skips
                    // caching when no cache location is configured.
                    var sCommonListsTemp = System.IO.Path.ChangeExtension(sCommonListsCache, "tmp");
                    if (!string.IsNullOrWhiteSpace(sCommonListsCache) && !string.IsNullOrWhiteSpace(sCommonListsTemp)) {
                        try {
                            if (System.IO.File.Exists(sCommonListsTemp)) {
                                System.IO.File.Delete(sCommonListsTemp);
                            }
                            var oDoc = new System.Xml.XmlDocument();
                            oDoc.AppendChild(oDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                            oDoc.AppendChild(oDoc.ImportNode(GetCommonListsResult.Value, true));
                            using (var oFS = new System.IO.FileStream(sCommonListsTemp, System.IO.FileMode.Create)) {
                                // The true argument leaves the FileStream open, and the outer
                                // using closes it after the gzip data is finished.
                                using (var oGZ = new System.IO.Compression.GZipStream(oFS, System.IO.Compression.CompressionMode.Compress, true)) {
                                    using (var oXW = new System.Xml.XmlTextWriter(oGZ, null)) {
                                        oDoc.WriteTo(oXW);
                                        // Flushing and closing the writer before GZipStream is
                                        // disposed pushes all XML into the compressor, so the file
                                        // ends with a complete gzip stream.
                                        oXW.Flush();
                                        oXW.Close();
                                    }
                                }
                            }
                            if (System.IO.File.Exists(sCommonListsTemp)) {
                                // The document is written to the temp file first and only then
                                // copied over the cache, so a failed write never replaces an
                                // existing good cache.
                                System.IO.File.Copy(sCommonListsTemp, sCommonListsCache, true);
                                System.IO.File.Delete(sCommonListsTemp);
                            }
                        } catch {
                        } finally {
                            // The temp file survives here only if copying or deleting failed. It
                            // is then promoted only when no cache exists yet, and it is always
                            // removed afterwards.
                            if (!string.IsNullOrWhiteSpace(sCommonListsTemp) && System.IO.File.Exists(sCommonListsTemp)) {
                                if (!string.IsNullOrWhiteSpace(sCommonListsCache) && !System.IO.File.Exists(sCommonListsCache)) {
                                    System.IO.File.Copy(sCommonListsTemp, sCommonListsCache);
                                }
                                try {
                                    System.IO.File.Delete(sCommonListsTemp);
                                } catch {
                                }
                            }
                        }
                    }
                }

            } catch (Exception ex) {
                // The lock is released only on failure, and only when LockWS had succeeded.
                if (bLocked)
                    UnlockWS();
                CaptureException(ex);
            }
            return !HasErr;
        }

        public bool GetCommonLists(DateTime Refresh) {
            try {
                ResetErr();
                LicenseCheck();

                var sCommonListsCache = string.Empty;
                sCommonListsCache = CommonListsCache;
                if (!System.IO.File.Exists(sCommonListsCache)) {
                    sCommonListsCache = string.Empty;
                } else if (IsLoggedIn && System.IO.File.GetCreationTime(sCommonListsCache) < Refresh) {
                    sCommonListsCache = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(sCommonListsCache)) {
                    try {
                        using (var oFS = new System.IO.FileStream(sCommonListsCache, System.IO.FileMode.Open)) {
                            using (var oGZ = new System.IO.Compression.GZipStream(oFS, System.IO.Compression.CompressionMode.Decompress, true)) {
                                var  oDoc = new System.Xml.XmlDocument();
                                oDoc.Load(new System.Xml.XmlTextReader(oGZ) { XmlResolver = null });
                                // The saved document is the XML declaration followed by the root,
                                // so LastChild is the list root.
                                moAQuaCommonLists = new CommonListItems(oDoc.LastChild);
                            }
                        }
                    } catch {
                        // An unreadable or corrupt cache is treated like a missing one and
                        // triggers a server fetch.
                        sCommonListsCache = string.Empty;
                    }
                }

                if (string.IsNullOrWhiteSpace(sCommonListsCache)) {
                    return GetCommonLists();
                }


            } catch (Exception ex) {
                CaptureException(ex);
            }
            return !HasErr;


        }

        public CommonListItems CommonLists {
            get {
                return moAQuaCommonLists;
            }
        }
        public AQuaValidationResult Validate(AQuaJob TestJob) {
            // Delegates to the two-argument overload with a new one-element ValidationPart array,
            // whose single element holds the type's default value.
            return Validate(TestJob, new ValidationPart[1]);
        }

        #endregion
    }
}
