/*
 * Wraps a remote web service client (moRemote) with login, logout, session keep-alive, product-key
 * and machine-credential handling, plus error, URL, proxy and user-agent settings. Most service
 * calls follow one sequence: clear the error fields, run LicenseCheck, take LockWS, call the
 * service, call once more after SwapURL on a WebException, then pass the reply's AppError and
 * session key to ConvertAppErrorUnlockSession, which records the error, keeps the session on
 * success and calls UnlockWS. Exceptions land in ErrNo and ErrMsg through CaptureException and are
 * rethrown only when ThrowExceptions is set. Saved passwords go to the registry through ecString
 * and dcString, and machine credentials go to files that ValidateProductKey writes and
 * MachineLogin reads back to call Login2.
 */
namespace SolleVo.AQua.Remote
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Net.Cache;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using SolleVo.Utility;
    using SolleVo.Utility.Xml;
    using SolleVo.AQua.Remote.AQuaRemote;

    //*
    //* Wrapper class into A-Qua 3.0 and A-Qua 3.5 web services
    //*
    public partial class AQRemote
    {
        //*
        //* Log public User
        //*
        public bool Login(string sUser, string sPass, string sAppKey, string sVersion)
        {
            // bLocked records whether this call took the LockWS lock, so the catch block calls
            // UnlockWS only when this call took the lock.
            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();
                if (LockWS())
                {
                    bLocked = true;
                    AppLoginResponse oLoginResponse;
                    try
                    {
                        oLoginResponse = moRemote.Login(sUser, sPass, sAppKey, sVersion, "");
                    }
                    catch (WebException)
                    {
                        // On a network failure the client calls SwapURL and tries exactly once
                        // more; a second WebException goes to the outer catch, where
                        // CaptureException passes it to CaptureWebException to get a 61001–61020
                        // or 60025 code.
                        SwapURL();
                        oLoginResponse = moRemote.Login(sUser, sPass, sAppKey, sVersion, "");
                    }
                    // The user name is stored before the reply's error is checked, so it is kept
                    // even when the service reports a failed login.
                    gsUserName = sUser;
                    // Records the reply's error and calls UnlockWS; on code 0 it also stores the
                    // new session key, and with ThrowExceptions on a nonzero code it throws, which
                    // skips the URL and message handling below.
                    ConvertAppErrorUnlockSession(oLoginResponse.AppError, oLoginResponse.SessionKey);
                    // A nonempty service URL from the reply replaces the client URL; the Url
                    // setter recomputes gsURLBase from it, and an AppRoot that differs from that
                    // base (ignoring case) then overrides it.
                    if (oLoginResponse.AppURL.Service != null && oLoginResponse.AppURL.Service.Length > 0)
                    {
                        this.Url = oLoginResponse.AppURL.Service;
                        if (oLoginResponse.AppURL.AppRoot != null && oLoginResponse.AppURL.AppRoot.Length > 0
                                                                  && oLoginResponse.AppURL.AppRoot.ToLower() != gsURLBase.ToLower())
                        {
                            gsURLBase = oLoginResponse.AppURL.AppRoot;
                        }
                    }
                    // All messages are joined into one text, each with \n turned into \r\n and
                    // followed by a blank line, e.g. "A\nB" and "C" give
                    // "A\r\nB\r\n\r\nC\r\n\r\n".
                    if (oLoginResponse.AppMessages != null && oLoginResponse.AppMessages.Length > 0)
                    {
                        string sMessages = "";
                        for (int i = 0; i < oLoginResponse.AppMessages.Length; i++)
                        {
                            sMessages = sMessages + oLoginResponse.AppMessages[i].Message.Replace("\n", "\r\n") + "\r\n\r\n";
                        }
                        // With display off the text is reported through the error fields as code
                        // 60000, but only if no error is already set; HasErr then makes Login
                        // return false even though the session was opened.
                        if (mbDisplayMessages == true)
                        {
                            LoginMessages oDisplayMessages = new LoginMessages(sMessages);
                            if (gWindowIcon != null)
                            {
                                oDisplayMessages.Icon = gWindowIcon;
                            }
                            oDisplayMessages.ShowDialog();
                        }
                        else
                        {
                            if (this.ErrNo == 0)
                            {
                                this.ErrNo = 60000;
                                this.ErrMsg = this.ErrMsg + "Login messages: " + sMessages;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception can skip ConvertAppErrorUnlockSession, so the lock taken above is
                // released here.
                if (bLocked)
                    UnlockWS();
                CaptureException(ex);
            }
            // The result is only the absence of an error code; ErrNo and ErrMsg carry the details.
            return !HasErr;
        }


        /// <summary>
        /// Same lock, retry and URL handling as Login, but keeps the raw messages in LoginMessages
        /// and shows them one at a time by MessageType, recording snoozes in a tab-separated file
        /// named "messages" under AppDataPath.
        /// </summary>
        public bool Login2(string sUser, string sPass, string sAppKey, string sVersion)
        {
            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();
                if (LockWS())
                {
                    bLocked = true;
                    AppLoginResponse2 oLoginResponse;
                    try
                    {
                        oLoginResponse = moRemote.Login2(sUser, sPass, sAppKey, sVersion);
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        oLoginResponse = moRemote.Login2(sUser, sPass, sAppKey, sVersion);
                    }
                    gsUserName = sUser;
                    ConvertAppErrorUnlockSession(oLoginResponse.AppError, oLoginResponse.SessionKey);
                    if (oLoginResponse.AppURL.Service != null && oLoginResponse.AppURL.Service.Length > 0)
                    {
                        this.Url = oLoginResponse.AppURL.Service;
                        if (oLoginResponse.AppURL.AppRoot != null && oLoginResponse.AppURL.AppRoot.Length > 0
                                                                  && oLoginResponse.AppURL.AppRoot.ToLower() != gsURLBase.ToLower())
                        {
                            gsURLBase = oLoginResponse.AppURL.AppRoot;
                        }
                    }
                    // Set even when display is off, so callers can read and show the messages
                    // themselves.
                    this.LoginMessages = oLoginResponse.AppMessages;
                    if (mbDisplayMessages == true && (oLoginResponse.AppMessages != null && oLoginResponse.AppMessages.Length > 0))
                    {
                        // The file is keyed by MessageID; the second column holds a date written
                        // in round-trip ("o") format.
                        SimpleDictionaryFile oMessageSnoozeFile = new SimpleDictionaryFile(System.IO.Path.Combine(AppDataPath, "messages"), "\t");
                        for (int i = 0; i < oLoginResponse.AppMessages.Length; i++)
                        {
                            LoginMessages oDisplayMessages = null;
                            string[] snoozeEntry = null;
                            // Snooze length for type S when MessageData has no Snooze node.
                            int snoozeDays = 1;
                            // Message types other than I, R and S match no case and are not shown.
                            switch (oLoginResponse.AppMessages[i].MessageType)
                            {
                                case "I":
                                    snoozeEntry = oMessageSnoozeFile.Item(oLoginResponse.AppMessages[i].MessageID.ToString());
                                    if (snoozeEntry == null)
                                    {
                                        oDisplayMessages = new LoginMessages(oLoginResponse.AppMessages[i].Message.Replace("\n", "\r\n"), oLoginResponse.AppMessages[i].MessageType, oLoginResponse.AppMessages[i].MessageData);
                                        if (gWindowIcon != null)
                                        {
                                            oDisplayMessages.Icon = gWindowIcon;
                                        }
                                        if (oDisplayMessages.ShowDialog() == DialogResult.No)
                                        {
                                            // Remove then Add replaces an older entry for the same
                                            // ID, and WriteDictionary saves the file after each
                                            // answer.
                                            oMessageSnoozeFile.Remove(oLoginResponse.AppMessages[i].MessageID.ToString());
                                            oMessageSnoozeFile.Add(new string[] { oLoginResponse.AppMessages[i].MessageID.ToString(), DateTime.Now.ToString("o") });
                                            oMessageSnoozeFile.WriteDictionary();
                                        }
                                    }
                                    break;
                                // Type R is shown at every login, with no lookup in the file.
                                case "R":
                                    oDisplayMessages = new LoginMessages(oLoginResponse.AppMessages[i].Message.Replace("\n", "\r\n"), oLoginResponse.AppMessages[i].MessageType, oLoginResponse.AppMessages[i].MessageData);
                                    if (gWindowIcon != null)
                                    {
                                        oDisplayMessages.Icon = gWindowIcon;
                                    }
                                    oDisplayMessages.ShowDialog();
                                    break;
                                case "S":
                                    //* Snoozeable message
                                    snoozeEntry = oMessageSnoozeFile.Item(oLoginResponse.AppMessages[i].MessageID.ToString());
                                    // Type S shows again once the stored date has passed. Example:
                                    // Snooze 7 answered No on the 1st at 09:00 stores the 8th at
                                    // 09:00, so logins before then skip it.
                                    if (snoozeEntry == null || Convert.ToDateTime(snoozeEntry[1]) < DateTime.Now)
                                    {
                                        oDisplayMessages = new LoginMessages(oLoginResponse.AppMessages[i].Message.Replace("\n", "\r\n"), oLoginResponse.AppMessages[i].MessageType, oLoginResponse.AppMessages[i].MessageData);
                                        if (gWindowIcon != null)
                                        {
                                            oDisplayMessages.Icon = gWindowIcon;
                                        }
                                        if (oDisplayMessages.ShowDialog() == DialogResult.No)
                                        {
                                            // A Snooze node in the message's XML overrides the
                                            // default of one day.
                                            if (XmlUtil.IsNode(oLoginResponse.AppMessages[i].MessageData, "/MessageData/Snooze") == true)
                                            {
                                                snoozeDays = XmlUtil.NodeIntVal(oLoginResponse.AppMessages[i].MessageData, "/MessageData/Snooze");
                                            }
                                            oMessageSnoozeFile.Remove(oLoginResponse.AppMessages[i].MessageID.ToString());
                                            oMessageSnoozeFile.Add(new string[] { oLoginResponse.AppMessages[i].MessageID.ToString(), DateTime.Now.AddDays(snoozeDays).ToString("o") });
                                            oMessageSnoozeFile.WriteDictionary();
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception can skip the unlock in ConvertAppErrorUnlockSession, so the lock
                // taken above is released here.
                if (bLocked)
                    UnlockWS();
                CaptureException(ex);
            }
            return !HasErr;
        }

        /// <summary>
        /// Stores the user name, a Remember flag and the ecString-encrypted password under
        /// Software\&lt;name&gt;\A-Qua Remote in HKCU or HKLM. sPass must not be null, since its
        /// Length is read.
        /// </summary>
        public bool SaveLoginCredentials(string sUser, string sPass, string sApplicationRegistryName, bool bCurrentUser)
        {
            bool brc = false;
            // A null or empty application name falls back to a fixed default, and the other
            // registry methods here use the same fallback, so they find the same key.
            if (sApplicationRegistryName == null || sApplicationRegistryName.Length < 1)
            {
                sApplicationRegistryName = "SolleVo";
            }
            RegistryKey oKey = null;
            if (bCurrentUser == true)
            {
                // CreateSubKey opens the key or creates it, so this and the read-side methods
                // never fail on a missing key.
                oKey = Registry.CurrentUser.CreateSubKey(@"Software\" + sApplicationRegistryName + @"\A-Qua Remote");
            }
            else
            {
                oKey = Registry.LocalMachine.CreateSubKey(@"Software\" + sApplicationRegistryName + @"\A-Qua Remote");
            }
            if (oKey != null)
            {
                // An empty password saves Remember as false, which makes the reading methods treat
                // the entry as absent. SetValue stores the bool as the text "True" or "False".
                oKey.SetValue("Remember", (sPass.Length > 0));
                oKey.SetValue("UserName", sUser);
                // If encryption fails, ecString returns an empty string, and that empty string is
                // what gets stored.
                oKey.SetValue("Pass", ecString(sPass));
                brc = true;
            }
            if (oKey != null)
            {
                oKey.Close();
                oKey.Dispose();
            }
            return brc;
        }

        /// <summary>
        /// Logs in through Login only when Remember is true and UserName and Pass both exist;
        /// otherwise it returns false without touching ErrNo or ErrMsg.
        /// </summary>
        public bool LoginWithSavedCredentials(string sAppKey, string sVersion, string sApplicationRegistryName, bool bCurrentUser)
        {
            bool bRet = false;
            if (sApplicationRegistryName == null || sApplicationRegistryName.Length < 1)
            {
                sApplicationRegistryName = "SolleVo";
            }
            RegistryKey oKey = null;
            if (bCurrentUser == true)
            {
                oKey = Registry.CurrentUser.CreateSubKey(@"Software\" + sApplicationRegistryName + @"\A-Qua Remote");
            }
            else
            {
                oKey = Registry.LocalMachine.CreateSubKey(@"Software\" + sApplicationRegistryName + @"\A-Qua Remote");
            }
            if (oKey != null && oKey.GetValue("Remember") != null && Convert.ToBoolean(oKey.GetValue("Remember")) == true
                && oKey != null && oKey.GetValue("UserName") != null)
            {
                string sUsr = "";
                sUsr = Convert.ToString(oKey.GetValue("UserName"));
                if (oKey != null && oKey.GetValue("Pass") != null)
                {
                    // sk and si are assigned here, before the call below, because dcString reads
                    // them.
                    sk = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    si = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    // dcString returns an empty string on any decryption failure, and Login then
                    // runs with that empty password.
                    bRet = Login(sUsr, dcString(Convert.ToString(oKey.GetValue("Pass"))), sAppKey, sVersion);
                }
            }
            if (oKey != null)
            {
                oKey.Close();
                oKey.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// Checks only the Remember flag; whether UserName or Pass exist is not tested.
        /// </summary>
        public bool SavedLoginCredentialsExist(string sApplicationRegistryName, bool bCurrentUser)
        {
            bool bRet = false;
            if (sApplicationRegistryName == null || sApplicationRegistryName.Length < 1)
            {
                sApplicationRegistryName = "SolleVo";
            }
            RegistryKey oKey = null;
            if (bCurrentUser == true)
            {
                oKey = Registry.CurrentUser.CreateSubKey(@"Software\" + sApplicationRegistryName + @"\A-Qua Remote");
            }
            else
            {
                oKey = Registry.LocalMachine.CreateSubKey(@"Software\" + sApplicationRegistryName + @"\A-Qua Remote");
            }
            // Convert.ToBoolean accepts the "True"/"False" text that SaveLoginCredentials stored.
            if (oKey != null && oKey.GetValue("Remember") != null && Convert.ToBoolean(oKey.GetValue("Remember")) == true)
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Returns the saved user name, or an empty string when Remember is not true or no name is
        /// stored.
        /// </summary>
        public string GetSavedLoginCredentialUserName(string sApplicationRegistryName, bool bCurrentUser)
        {
            string sUserName = "";
            if (sApplicationRegistryName == null || sApplicationRegistryName.Length < 1)
            {
                sApplicationRegistryName = "SolleVo";
            }
            RegistryKey oKey = null;
            if (bCurrentUser == true)
            {
                oKey = Registry.CurrentUser.CreateSubKey(@"Software\" + sApplicationRegistryName + @"\A-Qua Remote");
            }
            else
            {
                oKey = Registry.LocalMachine.CreateSubKey(@"Software\" + sApplicationRegistryName + @"\A-Qua Remote");
            }
            if (oKey != null && oKey.GetValue("Remember") != null && Convert.ToBoolean(oKey.GetValue("Remember")) == true
                && oKey != null && oKey.GetValue("UserName") != null)
            {
                sUserName = Convert.ToString(oKey.GetValue("UserName"));
            }
            return sUserName;
        }

        /// <summary>
        /// Hands this instance by ref to the login dialog; the result is only whether the dialog
        /// closed with DialogResult.OK.
        /// </summary>
        public bool LoginDialog(string sUser, string sAppKey, string sVersion)
        {
            AQRemote myRem;
            myRem = this;
            dlgLogin dlg = new dlgLogin(ref myRem, sUser, sAppKey, sVersion);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        //* event for doing something when we log out
        public event System.EventHandler LoggingOut;

        /// <summary>
        /// The delegate is copied to a local so the null check and the call see the same handler
        /// list.
        /// </summary>
        protected virtual void OnLoggingOut(EventArgs e)
        {
            EventHandler handler = LoggingOut;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        //*
        //* Log public User Out
        //*
        public bool Logout()
        {
            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();
                if (LockWS())
                {
                    bLocked = true;
                    // Sends the current user and session; on a service error the local session is
                    // kept.
                    AppStringReturn oStringResponse = moRemote.Logout(gsUserName, gsSession);
                    ConvertAppErrorUnlockSession(oStringResponse.AppError, oStringResponse.SessionKey);
                }
            }
            catch (Exception x)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(x);
            }
            // Session and user are cleared only when the service accepted the logout; this
            // overload does not raise LoggingOut.
            if (HasErr)
            {
                return false;
            }
            else
            {
                gsSession = "";
                gsUserName = "";
                return true;
            }
        }

        /// <summary>
        /// Drops the local session without contacting the service, calls UnlockWS and raises
        /// LoggingOut. Because ResetErr runs first, it returns true unless a LoggingOut handler
        /// sets ErrNo.
        /// </summary>
        public bool Logout(bool AlwaysClearSession)
        {
            ResetErr();
            UnlockWS();
            gsSession = "";
            gsUserName = "";
            OnLoggingOut(EventArgs.Empty);
            return !HasErr;
        }
        //*
        //* Renew session to keep it alive
        //*
        public bool TouchSession()
        {
            // Always clears earlier errors before touching the session.
            return TouchSessionX(true);
        }

        /// <summary>
        /// With bResetErr false an earlier error stays in ErrNo unless this call overwrites it.
        /// </summary>
        private bool TouchSessionX(bool bResetErr)
        {
            bool bLocked = false;
            try
            {
                if (bResetErr == true)
                {
                    ResetErr();
                }
                LicenseCheck();
                // Returns false at once, without contacting the service, when not logged in.
                if (IsLoggedIn == false)
                {
                    return false;
                }
                AppIntegerReturn oIntResponse;

                if (LockWS() == true)
                {
                    bLocked = true;
                    // Up to five rounds, each calling the current URL and then, after SwapURL,
                    // once more. Setting k to 0 ends the loop on the first reply, because k-- then
                    // takes it below zero.
                    for (int k = 5; k > 0; k--)
                    {
                        try
                        {
                            oIntResponse = moRemote.TouchSession(gsUserName, gsSession);
                            ConvertAppErrorUnlockSession(oIntResponse.AppError, oIntResponse.SessionKey);
                            k = 0;
                        }
                        catch (WebException)
                        {
                            SwapURL();
                            try
                            {
                                oIntResponse = moRemote.TouchSession(gsUserName, gsSession);
                                ConvertAppErrorUnlockSession(oIntResponse.AppError, oIntResponse.SessionKey);
                                k = 0;
                            }
                            catch (WebException ne)
                            {
                                // Only the second failure in the last round (k == 1) gives up.
                                // Logout(true) runs before CaptureWebException because it calls
                                // ResetErr, which would otherwise wipe the network error.
                                if (k == 1)
                                {
                                    Logout(true);
                                    CaptureWebException(ne);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (bLocked)
                    UnlockWS();
                // CaptureException rethrows when ThrowExceptions is on; this inner catch decides
                // which rethrown errors leave the method.
                try
                {
                    CaptureException(ex);
                }
                catch (Exception bex)
                {
                    // 60025 and 61001–61020 are the codes CaptureWebException sets, so network
                    // errors are not rethrown: 60025 returns false, and the 61xxx range reaches
                    // return !HasErr, which is also false. Any other code rethrows.
                    if (this.ErrNo == 60025)
                    {
                        return false;
                    }
                    else
                    {
                        if (this.ErrNo < 61001 || this.ErrNo > 61020)
                        {
                            throw bex;
                        }
                    }
                }
            }
            return !HasErr;
        }

        //*
        //* Encrypt a string to be stored in the registry
        //*
        private string ecString(string sInput)
        {
            // Encrypts the ASCII bytes of sInput with AES at a 128-bit key size, using sk and si,
            // and returns Base64; any failure returns an empty string.
            string sRet;
            try
            {
                // Only characters 0–127 keep their value; ASCIIEncoding turns any other character
                // into '?'.
                ASCIIEncoding oEncoding = new ASCIIEncoding();
                byte[] bInput;
                Aes oAes = new AesCryptoServiceProvider();
                oAes.KeySize = 128;
                ICryptoTransform oEncrypt = oAes.CreateEncryptor(sk, si);
                MemoryStream oStream = new MemoryStream();
                CryptoStream oCryptoStream = new CryptoStream(oStream, oEncrypt, CryptoStreamMode.Write);
                bInput = oEncoding.GetBytes(sInput);
                oCryptoStream.Write(bInput, 0, bInput.Length);
                // FlushFinalBlock writes the padded last block; without it the stream would hold
                // an incomplete ciphertext.
                oCryptoStream.FlushFinalBlock();
                oCryptoStream.Close();
                // MemoryStream.ToArray still works after the CryptoStream has closed the
                // underlying stream.
                sRet = System.Convert.ToBase64String(oStream.ToArray());
            }
            catch
            {
                sRet = "";
            }
            return sRet;
        }
        //*
        //* Decrypt a string retrieved from registry
        //*
        private string dcString(string sInput)
        {
            // Reverses ecString: decodes the Base64, decrypts with sk and si, and reads the result
            // as ASCII, returning an empty string on any failure.
            string sRet;
            try
            {
                ASCIIEncoding oEncoding = new ASCIIEncoding();
                byte[] bInput;
                Aes oAes = new AesCryptoServiceProvider();
                oAes.KeySize = 128;
                ICryptoTransform oDecrypt = oAes.CreateDecryptor(sk, si);
                CryptoStream oCryptoStream = new CryptoStream(new MemoryStream(Convert.FromBase64String(sInput)), oDecrypt, CryptoStreamMode.Read);
                // Plaintext is never longer than its padded ciphertext, so a buffer the
                // ciphertext's length is enough; GetString uses only the count Read returns.
                bInput = new byte[Convert.FromBase64String(sInput).Length];
                sRet = oEncoding.GetString(bInput, 0, oCryptoStream.Read(bInput, 0, bInput.Length));
            }
            catch
            {
                sRet = "";
            }
            return sRet;
        }

        //*
        //* Encrypt a string for file
        //*
        private byte[] ecStringP(string sInput)
        {
            // Same scheme as ecString but with a 256-bit key size, spk and spi, and raw bytes
            // instead of Base64; returns null on failure.
            byte[] byRet = null;
            try
            {
                ASCIIEncoding oEncoding = new ASCIIEncoding();
                byte[] bInput;
                Aes oAes = new AesCryptoServiceProvider();
                oAes.KeySize = 256;
                ICryptoTransform oEncrypt = oAes.CreateEncryptor(spk, spi);
                MemoryStream oStream = new MemoryStream();
                CryptoStream oCryptoStream = new CryptoStream(oStream, oEncrypt, CryptoStreamMode.Write);
                bInput = oEncoding.GetBytes(sInput);
                oCryptoStream.Write(bInput, 0, bInput.Length);
                oCryptoStream.FlushFinalBlock();
                oCryptoStream.Close();
                byRet = oStream.ToArray();
            }
            catch
            {
                byRet = null;
            }
            return byRet;
        }

        private byte[] ecStringP2(string sInput)
        {
            // Same as ecStringP but with spk2 and spi2; CheckProductKey uses it for its file.
            byte[] byRet = null;
            try
            {
                ASCIIEncoding oEncoding = new ASCIIEncoding();
                byte[] bInput;
                Aes oAes = new AesCryptoServiceProvider();
                oAes.KeySize = 256;
                ICryptoTransform oEncrypt = oAes.CreateEncryptor(spk2, spi2);
                MemoryStream oStream = new MemoryStream();
                CryptoStream oCryptoStream = new CryptoStream(oStream, oEncrypt, CryptoStreamMode.Write);
                bInput = oEncoding.GetBytes(sInput);
                oCryptoStream.Write(bInput, 0, bInput.Length);
                oCryptoStream.FlushFinalBlock();
                oCryptoStream.Close();
                byRet = oStream.ToArray();
            }
            catch
            {
                byRet = null;
            }
            return byRet;
        }
        //*
        //* Decrypt a string from file
        //*
        private string dcStringP(byte[] byInput)
        {
            // Decrypts bytes written by ecStringP with spk and spi, returning an empty string on
            // failure.
            string sRet;
            try
            {
                ASCIIEncoding oEncoding = new ASCIIEncoding();
                byte[] bOutput;
                Aes oAes = new AesCryptoServiceProvider();
                oAes.KeySize = 256;
                ICryptoTransform oDecrypt = oAes.CreateDecryptor(spk, spi);
                CryptoStream oCryptoStream = new CryptoStream(new MemoryStream(byInput), oDecrypt, CryptoStreamMode.Read);
                // The buffer is as long as the ciphertext and GetString decodes all of it, so
                // unfilled bytes come out as trailing '\0' characters, which MachineLogin trims.
                bOutput = new byte[byInput.Length];
                oCryptoStream.Read(bOutput, 0, bOutput.Length);
                sRet = oEncoding.GetString(bOutput);
            }
            catch
            {
                sRet = "";
            }
            return sRet;
        }

        /// <summary>
        /// Write-only. A 32-byte array, matching the 256-bit key size of ecStringP and dcStringP,
        /// replaces spk; any other length is ignored without an error, and null throws on Length.
        /// </summary>
        public byte[] AltPKEnc
        {
            set
            {
                if (value.Length == 32)
                {
                    spk = value;
                }
            }
        }
        /// <summary>
        /// Write-only. A 32-byte array replaces spk2 for ecStringP2; other lengths are ignored.
        /// </summary>
        public byte[] AltPKEnc2
        {
            set
            {
                if (value.Length == 32)
                {
                    spk2 = value;
                }
            }
        }
        /// <summary>
        /// Write-only. A 16-byte array, the AES block size, replaces spi2; other lengths are
        /// ignored.
        /// </summary>
        public byte[] AltPIEnc2
        {
            set
            {
                if (value.Length == 16)
                {
                    spi2 = value;
                }
            }
        }
        //*
        //* public interface functions
        //*
        public string GetCompanyID()
        {
            // Returns the service's Value, or an empty string when the call throws.
            string sRet = string.Empty;
            bool bLocked = false;
            try
            {
                ResetErr();
                LicenseCheck();
                if (LockWS() == true)
                {
                    bLocked = true;
                    //* Execute
                    AppStringReturn oStringResponse;
                    try
                    {
                        oStringResponse = moRemote.GetCustomerIdAccountManagement(gsUserName, gsSession);
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        oStringResponse = moRemote.GetCustomerIdAccountManagement(gsUserName, gsSession);
                    }
                    ConvertAppErrorUnlockSession(oStringResponse.AppError, oStringResponse.SessionKey);
                    // Reached only if ConvertAppErrorUnlockSession did not throw; with
                    // ThrowExceptions off, Value is returned even when AppError was nonzero.
                    sRet = oStringResponse.Value;
                }
            }
            catch (Exception e)
            {
                if (bLocked)
                    UnlockWS();
                CaptureException(e);
            }
            return sRet;
        }

        /// <summary>
        /// Validates a product key for this machine, identified by its upper-cased machine name,
        /// and saves the returned credential encrypted in sCredentialFilePath for MachineLogin. It
        /// sends no user or session, so no login is needed.
        /// </summary>
        public bool ValidateProductKey(string sProductKey, string sAccountCode, string sCredentialFilePath)
        {
            bool bRet = false;
            try
            {
                string myCredential = System.Environment.MachineName.ToUpper();
                ResetErr();
                LicenseCheck();
                if (LockWS() == true)
                {
                    AppStringReturn oStringResponse;
                    try
                    {
                        oStringResponse = moRemote.ValidateProductKey("YOUR_PRODUCT_VALIDATION_KEY", sProductKey, sAccountCode, myCredential);
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        oStringResponse = moRemote.ValidateProductKey("YOUR_PRODUCT_VALIDATION_KEY", sProductKey, sAccountCode, myCredential);
                    }
                    ConvertAppErrorUnlockSession(oStringResponse.AppError, oStringResponse.SessionKey);
                    if (oStringResponse.AppError.Number == 0)
                    {
                        // This marker reply means no machine credential is issued, so any old file
                        // is deleted and the call still succeeds.
                        if (oStringResponse.Value == "**USE PASSWORD**")
                        {
                            if (File.Exists(sCredentialFilePath))
                                File.Delete(sCredentialFilePath);
                            bRet = true;
                        }
                        else
                        {
                            // Otherwise Value must be "user<TAB>password" with both parts
                            // nonempty; any other shape returns false without setting an error.
                            string[] sCredential = oStringResponse.Value.Split("\t".ToCharArray());
                            if (sCredential.Length == 2 && sCredential[0] != null && sCredential[1] != null && sCredential[0].Length > 0 && sCredential[1].Length > 0)
                            {
                                // A user ending in \<this machine name> is stored with a
                                // placeholder in its place. Example: "DOM\PC1" on machine PC1
                                // becomes "DOM\%%M_I%%", and MachineLogin puts the reading
                                // machine's name back.
                                if (sCredential[0].EndsWith(@"\" + myCredential))
                                {
                                    sCredential[0] = (sCredential[0].Substring(0, sCredential[0].Length - myCredential.Length)) + "%%M_I%%";
                                }
                                // The delete is needed because FileMode.CreateNew throws when the
                                // file already exists.
                                if (File.Exists(sCredentialFilePath))
                                    File.Delete(sCredentialFilePath);
                                using (FileStream f1 = new FileStream(sCredentialFilePath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                                {
                                    // If ecStringP returns null, reading bOut.Length throws, and
                                    // the catch records the error.
                                    byte[] bOut = ecStringP(sCredential[0] + "\t" + sCredential[1]);
                                    f1.Write(bOut, 0, bOut.Length);
                                    f1.Flush();
                                    f1.Close();
                                    Thread.Sleep(100);
                                }
                                bRet = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CaptureException(ex);
            }
            return bRet;
        }

        /// <summary>
        /// Checks a product key within the logged-in session. The AppError is handled inline rather
        /// than through ConvertAppErrorUnlockSession because code 1 counts as success here.
        /// </summary>
        public bool CheckProductKey(string sProductKey, string sUpdatedKey, string sFKFilePath)
        {
            bool bRet = false;
            try
            {
                string myCredential = System.Environment.MachineName.ToUpper();
                ResetErr();
                LicenseCheck();
                if (LockWS() == true)
                {
                    AppStringReturn oStringResponse;
                    try
                    {
                        oStringResponse = moRemote.CheckProductKey2(gsUserName, gsSession, sProductKey, sUpdatedKey, AQuaClientApplication.Adrack);
                    }
                    catch (WebException)
                    {
                        SwapURL();
                        oStringResponse = moRemote.CheckProductKey2(gsUserName, gsSession, sProductKey, sUpdatedKey, AQuaClientApplication.Adrack);
                    }
                    // Codes other than 0 and 1 are stored and the lock released, and 60003 or
                    // 65013 clear the session while logged in; with ThrowExceptions on, the thrown
                    // exception reaches the catch below.
                    if (oStringResponse.AppError.Number != 0 && oStringResponse.AppError.Number != 1)
                    {
                        this.ErrNo = oStringResponse.AppError.Number;
                        this.ErrMsg = oStringResponse.AppError.Message;
                        UnlockWS();
                        if ((oStringResponse.AppError.Number == 60003 || oStringResponse.AppError.Number == 65013) && IsLoggedIn == true)
                        {
                            gsSession = "";
                        }
                        if (mbThrowExceptions == true)
                        {
                            throw new AQRemoteException("(" + oStringResponse.AppError.Number.ToString() + ") " + oStringResponse.AppError.Message);
                        }
                    }
                    else
                    {
                        // Codes 0 and 1 both clear the error and keep the returned session key.
                        ErrNo = 0;
                        ErrMsg = "";
                        gsSession = oStringResponse.SessionKey;
                        UnlockWS();
                    }
                    if (oStringResponse.AppError.Number == 0)
                    {
                        // Code 0 writes the file, encrypted with ecStringP2, only for a nonblank
                        // Value; code 0 with a blank Value returns false.
                        if (String.IsNullOrWhiteSpace(oStringResponse.Value) == false)
                        {
                            if (File.Exists(sFKFilePath))
                                File.Delete(sFKFilePath);
                            using (FileStream f1 = new FileStream(sFKFilePath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                            {
                                byte[] bOut = ecStringP2(oStringResponse.Value);
                                f1.Write(bOut, 0, bOut.Length);
                                f1.Flush();
                                f1.Close();
                                Thread.Sleep(100);
                            }
                            bRet = true;
                        }
                    }
                    else
                    {
                        // Code 1 returns true without writing or deleting the file.
                        if (oStringResponse.AppError.Number == 1)
                        {
                            bRet = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CaptureException(ex);
            }
            return bRet;
        }

        /// <summary>
        /// Reads the file written by ValidateProductKey, decrypts it, restores the machine name and
        /// logs in through Login2. The file is opened outside any try, so a missing or locked file
        /// throws to the caller whatever ThrowExceptions is set to.
        /// </summary>
        public bool MachineLogin(string sCredentialFilePath, string sAppKey, string sVersion)
        {
            bool bRet = false;
            byte[] byKey = null;
            using (FileStream f1 = new FileStream(sCredentialFilePath, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                byKey = new byte[(int)f1.Length];
                f1.Read(byKey, 0, (int)f1.Length);
                f1.Close();
            }
            // Trailing '\0' characters left by dcStringP are trimmed before splitting on the tab.
            string[] sCredential = dcStringP(byKey).TrimEnd(new char[] { '\0' }).Split("\t".ToCharArray());
            // A file that decrypts to anything but two nonempty parts returns false without
            // setting an error.
            if (sCredential.Length == 2 && sCredential[0] != null && sCredential[1] != null && sCredential[0].Length > 0 && sCredential[1].Length > 0)
            {
                string myCredential = System.Environment.MachineName.ToUpper();
                // Example: "DOM\%%M_I%%" read on machine PC2 becomes "DOM\PC2", so the user name
                // follows the machine reading the file.
                if (sCredential[0].EndsWith(@"%%M_I%%"))
                {
                    sCredential[0] = (sCredential[0].Substring(0, sCredential[0].Length - ("%%M_I%%".Length))) + myCredential;
                }
                bRet = Login2(sCredential[0], sCredential[1], sAppKey, sVersion);
            }
            return bRet;
        }
        //*
        //*
        //* Class Properties
        //*
        //*
        //* Error Number
        //*
        public int ErrNo
        {
            get
            {
                return miErrNo;
            }
            set
            {
                miErrNo = value;
            }
        }
        //*
        //* Error Message
        //*
        public string ErrMsg
        {
            get
            {
                return msErrMsg;
            }
            set
            {
                msErrMsg = value;
            }
        }
        //*
        //* Error Indicator
        //*
        public bool HasErr
        {
            // True whenever ErrNo is nonzero, whatever ErrMsg holds; setting it false clears both
            // fields, and setting it true does nothing.
            get
            {
                return (miErrNo != 0);
            }
            set
            {
                if (value == false)
                {
                    miErrNo = 0;
                    msErrMsg = "";
                }
            }
        }
        //*
        //* Exception indicator
        //* Set this to true if exceptions are to be thrown from WebService errors.
        //* Set this to false if the error no/msg properties are to be used instead.
        //*
        public bool ThrowExceptions
        {
            get
            {
                return mbThrowExceptions;
            }
            set
            {
                mbThrowExceptions = value;
            }
        }
        //*
        //* Error Processing
        //*
        private void ConvertAppError(AppError oAppError)
        {
            // A missing AppError is treated as error 60000, so a reply without one still counts as
            // a failure.
            if (oAppError == null)
            {
                oAppError = new AppError();
                oAppError.Number = 60000;
                oAppError.Message = "Undefined Error";
            }
            this.ErrNo = oAppError.Number;
            if (oAppError.Number != 0)
            {
                this.ErrMsg = oAppError.Message;
                if (mbThrowExceptions == true)
                {
                    throw new AQRemoteException("(" + oAppError.Number.ToString() + ") " + oAppError.Message);
                }
            }
            else
            {
                this.ErrMsg = "";
            }
        }

        /// <summary>
        /// Like ConvertAppError, but also calls UnlockWS on both paths and stores sSession only
        /// when the code is 0.
        /// </summary>
        private void ConvertAppErrorUnlockSession(AppError oAppError, string sSession)
        {
            if (oAppError == null)
            {
                oAppError = new AppError();
                oAppError.Number = 60000;
                oAppError.Message = "Undefined Error";
            }
            this.ErrNo = oAppError.Number;
            if (oAppError.Number != 0)
            {
                this.ErrMsg = oAppError.Message;
                // UnlockWS runs before the possible throw, so the lock is released even when
                // ThrowExceptions is on.
                UnlockWS();
                // These two codes clear the stored session while logged in; other error codes keep
                // it.
                if ((oAppError.Number == 60003 || oAppError.Number == 65013) && IsLoggedIn == true)
                {
                    gsSession = "";
                }
                if (mbThrowExceptions == true)
                {
                    throw new AQRemoteException("(" + oAppError.Number.ToString() + ") " + oAppError.Message);
                }
            }
            else
            {
                this.ErrMsg = "";
                gsSession = sSession;
                UnlockWS();
            }
        }

        /// <summary>
        /// Maps any exception to ErrNo and ErrMsg, and rethrows the same object only when
        /// ThrowExceptions is on.
        /// </summary>
        private void CaptureException(Exception ex)
        {
            // Types are matched by their simple Name, so a subclass with another name takes the
            // general branch below.
            if (ex.GetType().Name == "WebException")
            {
                CaptureWebException((WebException)ex);
                return;
            }
            else
            {
                if (ex.GetType().Name != "AQRemoteException")
                {
                    this.ErrNo = 60000;
                    this.ErrMsg = ex.Message;
                }
                else
                {
                    // The "(code) message" text built in ConvertAppErrorUnlockSession carries the
                    // code, so 60003 and 65013 clear the session here too.
                    if (ex.Message.StartsWith("(60003)") || ex.Message.StartsWith("(65013)"))
                    {
                        if (IsLoggedIn == true)
                        {
                            gsSession = "";
                        }
                    }
                    // An AQRemoteException usually arrives after the error fields were set from
                    // the AppError, and those values are kept; 60000 is used only when the fields
                    // are empty.
                    if (this.ErrNo == 0 || this.ErrMsg == "")
                    {
                        this.ErrNo = 60000;
                        this.ErrMsg = ex.Message;
                    }
                }
            }
            if (mbThrowExceptions == true)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets ErrNo from the WebExceptionStatus name: each listed status gets its code from 61001
        /// to 61020, and any other status keeps 60025. Example: a Timeout status gives 61014, which
        /// TouchSessionX then treats as a network error.
        /// </summary>
        private void CaptureWebException(WebException webEx)
        {
            ErrNo = 60025;
            // ErrMsg joins the status name and the exception message, e.g. "Timeout: " followed by
            // the message text.
            ErrMsg = webEx.Status.ToString() + ": " + webEx.Message.ToString();
            switch (webEx.Status.ToString())
            {
                case "NameResolutionFailure":
                    ErrNo = 61001;
                    break;
                case "ConnectFailure":
                    ErrNo = 61002;
                    break;
                case "ReceiveFailure":
                    ErrNo = 61003;
                    break;
                case "SendFailure":
                    ErrNo = 61004;
                    break;
                case "PipelineFailure":
                    ErrNo = 61005;
                    break;
                case "RequestCanceled":
                    ErrNo = 61006;
                    break;
                case "ProtocolError":
                    ErrNo = 61007;
                    break;
                case "ConnectionClosed":
                    ErrNo = 61008;
                    break;
                case "TrustFailure":
                    ErrNo = 61009;
                    break;
                case "SecureChannelFailure":
                    ErrNo = 61010;
                    break;
                case "ServerProtocolViolation":
                    ErrNo = 61011;
                    break;
                case "KeepAliveFailure":
                    ErrNo = 61012;
                    break;
                case "Pending":
                    ErrNo = 61013;
                    break;
                case "Timeout":
                    ErrNo = 61014;
                    break;
                case "ProxyNameResolutionFailure":
                    ErrNo = 61015;
                    break;
                case "UnknownError":
                    ErrNo = 61016;
                    break;
                case "MessageLengthLimitExceeded":
                    ErrNo = 61017;
                    break;
                case "CacheEntryNotFound":
                    ErrNo = 61018;
                    break;
                case "RequestProhibitedByCachePolicy":
                    ErrNo = 61019;
                    break;
                case "RequestProhibitedByProxy":
                    ErrNo = 61020;
                    break;
            }
            if (mbThrowExceptions == true)
            {
                throw webEx;
            }
        }

        private void ResetErr()
        {
            ErrNo = 0;
            ErrMsg = "";
        }
        //*
        //*  Gets / Sets whether to use the secondary webservice URL if the primary fails
        //*
        public bool UseSecondaryURL
        {
            get { return gbUseSecondaryURL; }
            set { gbUseSecondaryURL = value; }
        }

        //*
        //* Set the URLs used for user account setups and password resets
        //*
        public string AccountSetupUrl
        {
            get { return gsAccountSetupUrl; }
            set { gsAccountSetupUrl = value; }
        }

        public string PasswordResetUrl
        {
            get { return gsPasswordResetUrl; }
            set { gsPasswordResetUrl = value; }
        }

        public string HelpUrlBase
        {
            get { return gsHelpUrlBase; }
            set { gsHelpUrlBase = value; }
        }

        //*
        //*  Gets / Sets the Webservice URL
        //*
        public string Url
        {
            get { return moRemote.Url; }
            set
            {
                moRemote.Url = value;
                int iPos = 6;
                int iPosNew = 1;
                while (iPosNew > 0)
                {
                    iPosNew = value.IndexOf("/", iPos + 1);
                    if (iPosNew > 0)
                    {
                        iPos = iPosNew;
                    }
                }
                // When no '/' follows the host, iPos stays at 6 or 7, so gsURLBase keeps its old
                // value.
                if (iPos > 8)
                {
                    gsURLBase = value.Substring(0, iPos + 1);
                }
            }
        }

        public int Timeout
        {
            get { return moRemote.Timeout; }
            set { moRemote.Timeout = value; }
        }

        /// <summary>
        /// Given in milliseconds, so 300000 is five minutes; the requests take it in whole
        /// seconds (ServiceOptions.FileTransferTimeout), rounded up.
        /// </summary>
        public int FileTransferTimeout
        {
            // Example: setting 1500 stores (1500 + 999) / 1000 = 2 seconds, which reads back as
            // 2000.
            get { return _serviceOptions.FileTransferTimeout * 1000; }
            set { _serviceOptions.FileTransferTimeout = (value + 999) / 1000; }
        }
        //*
        //* Gets / Sets the Webservice Proxy
        //*
        public System.Net.IWebProxy Proxy
        {
            get { return moRemote.Proxy; }
            set { moRemote.Proxy = value; }
        }
        //*
        //* Set the webservice proxy
        //*
        public void SetProxy(string Uri, string Username, string Password, string Domain)
        {
            // Credentials are attached only for a nonempty Username, and Domain is passed only
            // when nonempty; without credentials the proxy is still set.
            ResetErr();
            // WebProxy parses Uri here; an invalid address throws from this call, outside any try.
            System.Net.IWebProxy myProxy = new System.Net.WebProxy(Uri);
            if (Username != null)
            {
                if (Username.Length > 0)
                {
                    if (Domain != null)
                    {
                        if (Domain.Length > 0)
                        {
                            myProxy.Credentials = new System.Net.NetworkCredential(Username, Password, Domain);
                        }
                        else
                        {
                            myProxy.Credentials = new System.Net.NetworkCredential(Username, Password);
                        }
                    }
                    else
                    {
                        myProxy.Credentials = new System.Net.NetworkCredential(Username, Password);
                    }
                }
            }
            moRemote.Proxy = myProxy;
        }
        //*
        //* Disables the webservice proxy
        //*
        public void DisableProxy()
        {
            moRemote.Proxy = null;
        }
        //*
        //* Sets the webservice proxy to match system settings
        //*
        public void MatchSystemProxy()
        {
            // Uses the proxy configured in the operating system's settings.
            moRemote.Proxy = WebRequest.GetSystemWebProxy();
        }

        public string UserAgent
        {
            // Get the user agent string.  If found then return it as is, otherwise build a standard user agent string and return it
            get
            {
                // When none is stored, a string built with the product "default" is returned
                // without being stored.
                if (String.IsNullOrEmpty(gsUserAgent) == true)
                {
                    return BuildUserAgentString("default");
                }
                else
                {
                    return gsUserAgent;
                }
            }
            // Store the user agent string if one is sent in, otherwise store a standard user agent string
            set
            {
                try
                {
                    // Null becomes empty, and spaces, tabs, CR and LF are removed so the product
                    // is one token, e.g. "My App 2" becomes "MyApp2".
                    gsUserAgent = (String.IsNullOrEmpty(value) == true ? "" : value);
                    gsUserAgent = gsUserAgent.Replace(" ", "");
                    gsUserAgent = gsUserAgent.Replace("\t", "");
                    gsUserAgent = gsUserAgent.Replace("\r", "");
                    gsUserAgent = gsUserAgent.Replace("\n", "");
                }
                catch (Exception)
                {
                    //* Trap any error from the attempt to process the incoming string
                }
                // A null client throws a plain Exception carrying the current error fields, after
                // gsUserAgent has already been updated.
                if (moRemote == null)
                {
                    throw new Exception("Remote library could not be initialized.\r\n" +
                                        "(" + ErrNo.ToString() + ") " + ErrMsg);
                }
                else
                {
                    // The client gets the full built string, while gsUserAgent keeps only the
                    // cleaned product, which is what the getter returns.
                    moRemote.UserAgent = BuildUserAgentString(gsUserAgent);
                }
            }
        }

        /// <summary>
        /// Builds "name/version (OS text[ 64bit]) product". Example: OS text "Microsoft Windows NT
        /// 6.1.7601 Service Pack 1" becomes " Win  6.1.7601 SP1" after the replacements, then "Win
        /// 6.1.7601 SP1" once the double space is collapsed and the ends are trimmed.
        /// </summary>
        private string BuildUserAgentString(string product)
        {
            // Initialize library name
            string libraryName = "AQRem";

            // Initialize library version
            string libraryVersion = "";
            // If the version cannot be read it stays empty, and the string starts "AQRem/ (".
            try
            {
                // Try getting the library version from the assembly version, but don't worry if it doesn't work (it's informational only)
                libraryVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception)
            {
            }

            // Now build the user agent string in a form similar to
            //   AQRem/3.4.161.0 (Win 7 SP1 64bit) Text_Source
            return (String.IsNullOrEmpty(libraryName) == true ? "" : libraryName) + "/" + (String.IsNullOrEmpty(libraryVersion) == true ? "" : libraryVersion) +
                   " (" + System.Environment.OSVersion.VersionString.Replace("Microsoft", "").Replace("Windows", "Win").Replace("NT", "").Replace("Service Pack ", "SP").Replace("  ", " ").Trim() +
                    (System.Environment.Is64BitOperatingSystem == true ? " 64bit" : "") + ") " + product;
        }
    }
}
