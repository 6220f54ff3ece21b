/*
 * Builds the job's single input-file record and sends that file to the remote web service.
 * AssocFile copies the JobFile template row from Job.gxdExample into Job.gxdJob. It then adds
 * JobFilePAF rows through AssocJobFilePAF, each with a purpose letter worked out by comparing the
 * COA and DSF PAF strings with the caller's pdoc:list pair, and saves the job. UploadFile checks
 * the path, can zip the file and AES-encrypt it (wrapping the key and IV with RSA), and calls
 * AssocFile. Under LockWS it gets an upload token and sends the file inline, or through
 * UploadFileThreaded, which reads the upload settings from instance fields. Public methods route
 * errors to CaptureException and return false.
 */
using SolleVo.AQua.Remote.AQuaRemote;
using SolleVo.Utility.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using Xceed.FileSystem;
using Xceed.Zip;

namespace SolleVo.AQua.Remote
{
  public partial class AQRemote
  {
    private const string cCategoryLetterMachinable = "Letter - machinable";
    private const string cCategoryLetterNonMachinable = "Letter - non-machinable";
    private const string cCategoryFlat = "Flat";
    private const string cCategoryParcel = "Parcel";
    private const string cCategoryPostcard = "Postcard";
    private const string cCategoryDoublePostcard = "Double postcard";
    private const string cCategoryCMM = "CMM (Customized Market Mail)";
    private const string cCategoryIrregularParcelUniform = "Irregular parcel - uniform";
    private const string cCategoryIrregularParcelNonUniform = "Irregular parcel - non-uniform";
    private const string cCategoryMarketingParcel = "Marketing parcel";
    private const string cCategoryNonstandardParcel = "Nonstandard parcel";
    private const string cCategoryHeavyPrintedMatterParcel = "Heavy Printed Matter parcel";
    private const int ciWaitDownload = 30000;

    internal const int ciGenericErrorCode = 62000;

    private int miErrNo;
    private bool mbThrowExceptions;

    private bool mbLicensed;

    /// <summary>
    /// Static, so every AQRemote instance in the process shares the same common lists and pay
    /// method.
    /// </summary>
    internal static CommonListItems moAQuaCommonLists;
    internal static AQuaPayMethod moAQuaPayMethod;
    internal AQuaJob moAQuaJob;
    private bool mbGetResourceFileComplete;

    private System.Threading.Timer moTimer;
    private System.Threading.TimerCallback timerDelegate;
    private int miProgressTimeout;
    private int miProgressFailureCount;
    private bool mbLock;
    private ServiceOptions _serviceOptions;
    private bool mbZipFile;
    private bool mbEncryptFile;
    private bool mbUploadFileComplete;
    private bool mbDownloadJobComplete;
    private bool mbEnableUploadProgress;
    private bool mbCheckingProgress;
    private System.Threading.Thread thUpload;
    private System.Threading.Thread thDownload;

    private int miRndCnt;

    private bool mbPalletDataLoaded;
    private System.Data.DataSet mdsPalletData;

    private bool mbUnZipPackage;
    private string msJobKey;

    /// <summary>
    /// Returns false on any error, including a job that already has a JobFile row, because every
    /// throw lands in the catch below. PAF rows are added only after the file row has been
    /// inserted, and SaveJobX runs last.
    /// </summary>
    public bool AssocFile(string sFilePath, string sDescription, int iPDocID, int iListID, string sFieldDef, string strInputFormat = "", string strInputHasHeader = null, string sInputLayout = "")
    {
      bool bReturn = true;

      try
      {
        ResetErr();
        LicenseCheck();

        XmlNode oNode = null;
        XmlNodeList oNodeList = null;

        string sPath = Path.GetDirectoryName(sFilePath);
        string sFile = Path.GetFileName(sFilePath);

        // These limits are checked before any XML is touched, so a rejected name leaves Job.gxdJob
        // unchanged.
        if (sFile.Length > 150)
          throw new AQRemoteException("File name is too long.");

        if (sPath.Length > 255)
          throw new AQRemoteException("File path is too long.");

        //Only one file per job now...
        if (!XmlUtil.IsNodeList(Job.gxdJob, "jobns", "http://ws.sollevo.com/A-Qua/Schema/Job", "/jobns:JobDS/jobns:JobFile", false, ref oNodeList))
        {
          // If the example document has no JobFile template, nothing is inserted, but bReturn
          // stays true and SaveJobX still runs.
          if (XmlUtil.IsNode(Job.gxdExample, "jobns", "http://ws.sollevo.com/A-Qua/Schema/Job", "/jobns:JobDS/jobns:JobFile", false, ref oNode))
          {
            XmlNode oChild = null;

            // The hasChanges flag is an attribute, not a child element, so attributes are walked
            // separately from the child loop below.
            for (int ii = 0; ii < oNode.Attributes.Count; ii++)
            {
              oChild = oNode.Attributes.Item(ii);

              if (oChild.LocalName == "hasChanges")
                XmlUtil.SetNodeVal("added", ref oChild);
            }

            for (int ii = 0; ii < oNode.ChildNodes.Count; ii++)
            {
              oChild = oNode.ChildNodes.Item(ii);

              switch (oChild.LocalName.ToLower())
              {
                case "job_id":
                  XmlUtil.SetNodeVal(Job.JobID, ref oChild);
                  
                  break;

                case "file_id":
                  // A new row carries file id -1, and the PAF rows below are also given file id
                  // -1.
                  XmlUtil.SetNodeVal(-1, ref oChild);
                  break;

                case "description":
                  XmlUtil.SetNodeVal(sDescription, ref oChild);
                  break;

                case "remote_filename":
                  XmlUtil.SetNodeVal(sFile, ref oChild);
                  break;

                case "remote_filepath":
                  XmlUtil.SetNodeVal(sPath, ref oChild);
                  break;

                case "field_defs":
                    XmlUtil.SetNodeVal(sFieldDef, ref oChild);
                    break;

                case "input_format":
                    XmlUtil.SetNodeVal(strInputFormat, ref oChild);
                    break;

                case "input_has_header":
                    // ChildNodes is a live list, so after RemoveChild the next sibling moves into
                    // slot ii. The ii-- makes the loop read that slot again instead of skipping
                    // the sibling.
                    if (string.IsNullOrWhiteSpace(strInputHasHeader))
                    {
                        oNode.RemoveChild(oChild);
                        ii--;
                    }
                    else
                        XmlUtil.SetNodeVal(strInputHasHeader, ref oChild);
                    break;

                case "input_layout":
                    XmlUtil.SetNodeVal(sInputLayout, ref oChild);
                    break;

                case "awaiting_cancel":
                  XmlUtil.SetNodeVal(false, ref oChild);
                  break;

                case "modified":
                  XmlUtil.SetNodeVal(Job.gcsNullDate, ref oChild);
                  break;
              }
            }

            // These children are removed after the loop, so their removal cannot shift the indexes
            // the loop walks.
            AQuaJob.RemoveChildNodes(ref oNode, new string[] { "actual_quantity", "arrived", "file_stat_id" });

            XmlUtil.InsertNode(ref Job.gxdJob, Job.gxdExample, "/jobns:JobDS/jobns:JobFile", true, oNode);


            // Worked example: COAPaf "12:34" gives pdoc 12 and list 34. "12:0", "12" or "a:b"
            // throws, and the catch turns that into a false return.
            if (bReturn && Job.JobCOA.COAPaf != null && Job.JobCOA.COAPaf.Length > 0)
            {
              int iCOAPDocID = -1;
              int iCOAListID = -1;

              string[] aPAF = Job.JobCOA.COAPaf.Split(":".ToCharArray());

              if (aPAF.Length == 2
                  && SolleVo.Utility.Common.IsInteger(aPAF[0])
                  && SolleVo.Utility.Common.IsInteger(aPAF[1]))
              {
                if (Convert.ToInt32(aPAF[0]) < 1 || Convert.ToInt32(aPAF[1]) < 1)
                  throw new AQRemoteException("JobCOA.COAPaf value is in an invalid format.");

                iCOAPDocID = Convert.ToInt32(aPAF[0]);
                iCOAListID = Convert.ToInt32(aPAF[1]);
              }
              else
              {
                throw new AQRemoteException("JobCOA.COAPaf value is in an invalid format.");
              }


              if (bReturn)
              {
                // A separate COA row is added only when the caller gave no pair, or a pair
                // different from COAPaf. A matching pair is handled by the caller's own row
                // further down. The purpose is "B" when an active DSF uses the same PAF, "N" when
                // it uses a different one, and empty otherwise.
                if (iPDocID <= 0 || iListID <= 0 || Job.JobCOA.COAPaf != (iPDocID.ToString() + ":" + iListID.ToString()))
                {
                  string sPAFPurpose = "";

                  if (Job.JobSpec.DSFPaf != null && Job.JobSpec.DSFPaf.Length > 0 && Job.JobSpec.DoDSF)
                  {
                    if (Job.JobSpec.DSFPaf == Job.JobCOA.COAPaf)
                    {
                      sPAFPurpose = "B";
                    }
                    else
                    {
                      sPAFPurpose = "N";
                    }
                  }
                  // An empty purpose leaves the template's paf_purpose value in place.
                  bReturn = AssocJobFilePAF(-1, iCOAPDocID, iCOAListID, sPAFPurpose);

                }
              }
            }
            // The same parsing rules apply to DSFPaf. Its row is tagged "D" and is added only when
            // DoDSF is set and the caller's pair differs from DSFPaf.
            if (bReturn && Job.JobSpec.DSFPaf != null && Job.JobSpec.DSFPaf.Length > 0 && Job.JobSpec.DoDSF)
            {
              int iDsfPDocID = -1;
              int iDsfListID = -1;

              string[] aPAF = Job.JobSpec.DSFPaf.Split(":".ToCharArray());

              if (aPAF.Length == 2
                  && SolleVo.Utility.Common.IsInteger(aPAF[0])
                  && SolleVo.Utility.Common.IsInteger(aPAF[1]))
              {
                if (Convert.ToInt32(aPAF[0]) < 1 || Convert.ToInt32(aPAF[1]) < 1)
                  throw new AQRemoteException("JobSpec.DSFPaf value is in an invalid format.");

                iDsfPDocID = Convert.ToInt32(aPAF[0]);
                iDsfListID = Convert.ToInt32(aPAF[1]);
              }
              else
              {
                throw new AQRemoteException("JobSpec.DSFPaf value is in an invalid format.");
              }


              if (bReturn)
              {
                if (iPDocID <= 0 || iListID <= 0 || Job.JobSpec.DSFPaf != (iPDocID.ToString() + ":" + iListID.ToString()))
                {
                  bReturn = AssocJobFilePAF(-1, iDsfPDocID, iDsfListID, "D");
                }
              }
            }

            // The caller's own pair gets a purpose only when both DoCOA and DoDSF are set.
            // Examples: COA "5:7", DSF "5:7", pair 5:7 gives "B". COA "5:7", DSF "8:9", pair 8:9
            // gives "D". An empty COA, DSF "8:9" and pair 1:2 gives "N". COA "5:7" with no DSF and
            // pair 1:2 gives "D".
            if (bReturn && iPDocID > 0 && iListID > 0)
            {
              string sPAFPurpose = "";

              if (Job.JobSpec.DoCOA && Job.JobSpec.DoDSF)
              {
                if (Job.JobCOA.COAPaf != null && Job.JobCOA.COAPaf.Length > 0 &&
                      Job.JobSpec.DSFPaf != null && Job.JobSpec.DSFPaf.Length > 0 &&
                      Job.JobCOA.COAPaf == Job.JobSpec.DSFPaf &&
                      Job.JobCOA.COAPaf == iPDocID.ToString() + ":" + iListID.ToString()
                      )
                {
                  sPAFPurpose = "B";
                }
                else if (Job.JobCOA.COAPaf != null && Job.JobCOA.COAPaf.Length > 0 &&
                      Job.JobSpec.DSFPaf != null && Job.JobSpec.DSFPaf.Length > 0 &&
                      Job.JobCOA.COAPaf != Job.JobSpec.DSFPaf &&
                      Job.JobCOA.COAPaf == iPDocID.ToString() + ":" + iListID.ToString()
                      )
                {
                  sPAFPurpose = "N";
                }
                else if (Job.JobCOA.COAPaf != null && Job.JobCOA.COAPaf.Length > 0 &&
                    Job.JobSpec.DSFPaf != null && Job.JobSpec.DSFPaf.Length > 0 &&
                      Job.JobCOA.COAPaf != Job.JobSpec.DSFPaf &&
                      Job.JobSpec.DSFPaf == iPDocID.ToString() + ":" + iListID.ToString()
                      )
                {
                  sPAFPurpose = "D";
                }
                else if (Job.JobCOA.COAPaf == null || Job.JobCOA.COAPaf.Length == 0)
                {
                  if (Job.JobSpec.DSFPaf != null && Job.JobSpec.DSFPaf.Length > 0 &&
                      Job.JobSpec.DSFPaf != iPDocID.ToString() + ":" + iListID.ToString()
                      )
                  {
                    sPAFPurpose = "N";
                  }
                }
                else if (Job.JobCOA.COAPaf != null && Job.JobCOA.COAPaf.Length > 0)
                {
                  if (Job.JobSpec.DSFPaf == null || Job.JobSpec.DSFPaf.Length == 0)
                  {
                    if (Job.JobCOA.COAPaf != iPDocID.ToString() + ":" + iListID.ToString())
                    {
                      sPAFPurpose = "D";
                    }
                  }
                }
              }
              bReturn = AssocJobFilePAF(-1, iPDocID, iListID, sPAFPurpose);
            }
          }
        }
        else
        {
          throw new AQRemoteException("File already exists for this job. Cannot upload another.");
        }

        // The job is saved only when every PAF association above succeeded.
        if (bReturn)
          bReturn = SaveJobX(false);

      }
      catch (Exception exc)
      {
        CaptureException(exc);
        bReturn = false;
      }

      return bReturn;
    }



    /// <summary>
    /// Each call builds a new row from the JobFilePAF template and inserts it, with no lookup for
    /// an existing row with the same pdoc and list. If the template is missing, nothing is added
    /// and the call still returns true.
    /// </summary>
    public bool AssocJobFilePAF(int iFileID, int iPDocID, int iListID, string sPAFPurpose)
    {
      bool bReturn = true;

      try
      {
        ResetErr();
        LicenseCheck();

        XmlNode oNode = null;
        XmlNode oChild = null;



        if (XmlUtil.IsNode(Job.gxdExample, "jobns", "http://ws.sollevo.com/A-Qua/Schema/Job", "/jobns:JobDS/jobns:JobFilePAF", false, ref oNode))
        {
          oChild = null;

          for (int ii = 0; ii < oNode.Attributes.Count; ii++)
          {
            oChild = oNode.Attributes.Item(ii);

            if (oChild.LocalName == "hasChanges")
              XmlUtil.SetNodeVal("added", ref oChild);
          }

          for (int ii = 0; ii < oNode.ChildNodes.Count; ii++)
          {
            oChild = oNode.ChildNodes.Item(ii);

            switch (oChild.LocalName.ToLower())
            {
              case "job_id":
                XmlUtil.SetNodeVal(Job.JobID, ref oChild);
                break;

              case "file_id":
                XmlUtil.SetNodeVal(iFileID, ref oChild);
                break;

              case "pdoc_id":
                XmlUtil.SetNodeVal(iPDocID, ref oChild);
                break;

              case "list_id":
                XmlUtil.SetNodeVal(iListID, ref oChild);
                break;

              case "paf_purpose":
                // An empty purpose keeps the template value. A null purpose throws here, and the
                // catch returns false.
                if (sPAFPurpose.Length > 0)
                  XmlUtil.SetNodeVal(sPAFPurpose, ref oChild);
                break;

              case "modified":
                XmlUtil.SetNodeVal(Job.gcsNullDate, ref oChild);
                break;

            }

          }

          AQuaJob.RemoveChildNodes(ref oNode, new string[] { "list_owner_id" });

          XmlUtil.InsertNode(ref Job.gxdJob, Job.gxdExample, "/jobns:JobDS/jobns:JobFilePAF", true, oNode);

        }
      }
      catch (Exception exc)
      {
        CaptureException(exc);
        bReturn = false;
      }

      return bReturn;
    }


    /// <summary>
    /// When true, UploadFile starts a background thread for the transfer and returns before the
    /// file has been sent.
    /// </summary>
    public bool FileTransferThreaded
    {
      get { return mbFileTransferThreaded; }
      set { mbFileTransferThreaded = value; }
    }

    public string JobKey
    {
      get { return msJobKey; }
      set
      {
        msJobKey = value;
        // An empty string is stored as null, so UploadFile's null test treats it as no key and
        // asks for a plain upload token.
        if (msJobKey != null && msJobKey.Length == 0)
        {
          msJobKey = null;
        }
      }
    }

    public void GenerateNewJobKey()
    {
      // The key is 128 characters from RandomString, and it is sent with each keyed upload-token
      // request.
      JobKey = RandomString(128);
    }

    /// <summary>
    /// Returns 0 on success, and also when the input already has a .zip extension (compared
    /// case-insensitively), in which case the path is returned unchanged. Returns 2 when zipping
    /// fails. Example: JobID 4711 and C:\data\in.csv give C:\data\4711File.zip. If that folder has
    /// the ReadOnly attribute, the archive goes to the temp folder instead.
    /// </summary>
    internal int CompressFile(string sRemoteFilePath, string sFilePath, ref string sZippedFile)
    {
      int iResult = 0;

      if (Path.GetExtension(sFilePath).ToLower() == ".zip")
      {
        sZippedFile = sFilePath;
      }
      else
      {
        DirectoryInfo oPath = new DirectoryInfo(sRemoteFilePath);
        if ((oPath.Attributes & FileAttributes.ReadOnly) == 0)
        {
          sZippedFile = Path.Combine(sRemoteFilePath, Job.JobID.ToString() + "File.zip");
        }
        else
        {
          sZippedFile = Path.Combine(Path.GetTempPath(), Job.JobID.ToString() + "File.zip");
        }

        try
        {
          // The zip library's license key is set before any archive object is created.
          Licenser.LicenseKey = "YOUR-XCEED-LICENSE-KEY";

          DiskFile oZip = new DiskFile(sZippedFile);
          ZipArchive oDest = new ZipArchive(oZip);
          ZippedFile oDestFile = new ZippedFile(oZip, Path.GetFileName(sFilePath));
          DiskFile oSrcFile = new DiskFile(sFilePath);

          // The source is copied into the archive, which is created if it does not exist yet.
          oSrcFile.CopyTo(oDestFile, true);

          // Lets pending Windows Forms messages run once the copy has finished.
          Application.DoEvents();
        }
        catch (Exception exc)
        {
          iResult = 2;
          CaptureXCeedException(exc);
        }
      }

      return iResult;
    }

    /// <summary>
    /// Extracts the archive into sOutputPath. A decryption password is set only when one is given.
    /// Returns 0 on success or 2 after capturing the zip error.
    /// </summary>
    internal int UncompressFile(string sZippedFile, string sOutputPath, string sPassword)
    {
      int iResult = 0;

      try
      {
        Licenser.LicenseKey = "YOUR-XCEED-LICENSE-KEY";

        DiskFile oZip = new DiskFile(sZippedFile);
        DiskFolder oDest = new DiskFolder(sOutputPath);
        ZipArchive oSrc = new ZipArchive(oZip);

        if (sPassword != null)
        {
          oSrc.DefaultDecryptionPassword = sPassword;
        }

        oSrc.CopyFilesTo(oDest, true, true);
      }
      catch (Exception exc)
      {
        iResult = 2;
        CaptureXCeedException(exc);
      }

      return iResult;
    }



    public bool EnableUploadProgress
    {
      get { return mbEnableUploadProgress; }
      set { mbEnableUploadProgress = value; }
    }

    public event UploadFileCompletedDelegate UploadFileCompleted;

    /// <summary>
    /// Neither zips nor encrypts.
    /// </summary>
    public bool UploadFile(string sFilePath, string sDescription, int iPDocID, int iListID)
    {
      return UploadFile(sFilePath, sDescription, iPDocID, iListID, false);
    }
    /// <summary>
    /// Zips on request but does not encrypt.
    /// </summary>
    public bool UploadFile(string sFilePath, string sDescription, int iPDocID, int iListID, bool bZipFile)
    {
      return UploadFile(sFilePath, sDescription, iPDocID, iListID, bZipFile, false);
    }
    /// <summary>
    /// Order matters: zip, then encrypt, then AssocFile, then token, then transfer. The job record
    /// is written only after the local files have been prepared.
    /// </summary>
    public bool UploadFile(string sFilePath, string sDescription, int iPDocID, int iListID, bool bZipFile, bool bEncryptFile)
    {
      bool bReturn = true;
      string sZippedFile = null;
      // The caller's original path is kept so cleanup never deletes the file the caller passed in.
      gsInFile = sFilePath;
      mbUploadFileComplete = false;

      bool bLocked = false;
      try
      {
        if (!File.Exists(sFilePath))
          throw new AQRemoteException("File to upload does not exist.");

        string sPath = Path.GetDirectoryName(sFilePath);
        string sFile = Path.GetFileName(sFilePath);

        if (sFile.Length > 150)
          throw new AQRemoteException("File name is too long.");

        if (sPath.Length > 255)
          throw new AQRemoteException("File path is too long.");

        //If no description is given then make the file name the Job Description
        if (sDescription == null || sDescription.Length == 0)
        {
          sDescription = sFile;
        }
        // Example: a 100-character file name used as the description is cut to its first 80
        // characters.
        if (sDescription.Length > 80)
          sDescription = sDescription.Substring(0, 80);

        if (bZipFile)
        {
          int iResult;
          iResult = CompressFile(sPath, sFilePath, ref sZippedFile);
          // A zip failure returns false before AssocFile runs, so no job row is added.
          // CompressFile has already captured the error.
          if (iResult != 0)
            return false;
        }

        string sRSAEncryptedString = "";

        // Encrypts the zip when one was made, otherwise the original file, and writes the result
        // next to it with "-enc" appended.
        if (bEncryptFile)
        {
          string sAESEncryptFile = sFilePath;

          if (bZipFile && sZippedFile != null && sZippedFile.Length > 0 && File.Exists(sZippedFile))
          {
            sAESEncryptFile = sZippedFile;
          }

          byte[] byKey;
          byte[] byIV;
          AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider();

          // A 256-bit key is 32 bytes and the AES IV is 16 bytes. The combined buffer is 48 bytes:
          // the key at offsets 0 to 31 and the IV at 32 to 47.
          aesAlg.KeySize = 256;
          aesAlg.GenerateKey();
          aesAlg.GenerateIV();

          byKey = aesAlg.Key;
          byIV = aesAlg.IV;

          byte[] byEncryptedKey = new byte[byKey.Length + byIV.Length];
          byKey.CopyTo(byEncryptedKey, 0);
          byIV.CopyTo(byEncryptedKey, byKey.Length);

          // FileShare.None stops other processes from opening the source while it is being
          // encrypted.
          using (FileStream fsIn = new FileStream(sAESEncryptFile, FileMode.Open, FileAccess.Read, FileShare.None))
          {
            ICryptoTransform aesEncryptor = aesAlg.CreateEncryptor(byKey, byIV);
            using (FileStream fsOut = new FileStream(sAESEncryptFile + "-enc", FileMode.Create))
            {
              CryptoStream aesCS = new CryptoStream(fsOut, aesEncryptor, CryptoStreamMode.Write);

              // The file is read in 64 KiB chunks, and a final partial chunk is written with its
              // actual length. FlushFinalBlock then writes the padded last block.
              const int iBlockSize = 65536;
              int iBytes = 0;

              byte[] abyBuff = new byte[iBlockSize];

              iBytes = fsIn.Read(abyBuff, 0, iBlockSize);
              while (iBytes > 0)
              {
                aesCS.Write(abyBuff, 0, iBytes);
                iBytes = fsIn.Read(abyBuff, 0, iBlockSize);
              }

              fsIn.Position = 0;

              aesCS.FlushFinalBlock();
              aesCS.Close();
              fsOut.Close();
            }
          }

          // Only the holder of the matching RSA private key can recover the AES key and IV wrapped
          // with this public key.
          string strPublicKey = @"<RSAKeyValue><Modulus>weYToBkUHLMxQHrPGQmWw+Ea9PayIzO/jvfxdONLSgsaD7d7GiRh3h8kdl3zoQ3utPpFXXnDClwc6gg4etMA4WuIZHJ0wUD/XKYqzBpRHFxroD0EcrzHveHqw+pkVS/eGzpafcsTJKuyTv/PEilexfChAE1NYAh3habcZ3EQNjxYzuEGCpMZfm5ib+TR8S3vh6wvXd0teww+pjbWliFech5R9G5rg6OlAzSjTez14aOiRYDkic6/PZl27zPzZvPeyqHE2en5SvdC/GAeMIhjLjJMluwJLnEIpWyG+ODH0cpk45G6sYJyCmyFKR4jhHmsDf0BVc9WWLnnUE0z533TGw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
          RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

          var xml = System.Xml.Linq.XElement.Parse(strPublicKey);
          RSAParameters rsaKeyInfo = new RSAParameters
          {
            Modulus = Convert.FromBase64String(xml.Element("Modulus").Value),
            Exponent = Convert.FromBase64String(xml.Element("Exponent").Value)
          };
          rsa.ImportParameters(rsaKeyInfo);

          // The false argument selects PKCS#1 v1.5 padding. The Base64 result is sent with the
          // keyed token request.
          sRSAEncryptedString = Convert.ToBase64String(rsa.Encrypt(byEncryptedKey, false));
        }

        // AssocFile gets the original path, so the job records the caller's file name and folder,
        // not the zip or -enc path.
        bReturn = AssocFile(sFilePath, sDescription, iPDocID, iListID, FieldDef, InputFormat, InputHasHeader, InputLayout);
        
        if (bReturn)
        {
          AppStringReturn oToken;

          // If LockWS returns false, no token is requested and nothing is uploaded, and bReturn
          // stays true.
          if (LockWS())
          {
            bLocked = true;
            // Each token call is retried once after SwapURL. A second WebException goes to the
            // outer handler, which releases the lock.
            if (JobKey != null)
            {
              string userAgent = "";
              userAgent = moRemote.UserAgent;
              if (bEncryptFile)
              {
                try
                {
                  oToken = moRemote.GetUploadTokenWithKey2(gsUserName, gsSession, Job.JobID, Job.JobFile.FileID, JobKey, sRSAEncryptedString, userAgent);
                }
                catch (System.Net.WebException)
                {
                  SwapURL();
                  oToken = moRemote.GetUploadTokenWithKey2(gsUserName, gsSession, Job.JobID, Job.JobFile.FileID, JobKey, sRSAEncryptedString, userAgent);
                }
              }
              else
              {
                try
                {
                  oToken = moRemote.GetUploadTokenWithKey(gsUserName, gsSession, Job.JobID, Job.JobFile.FileID, JobKey, userAgent);
                }
                catch (System.Net.WebException)
                {
                  SwapURL();

                  oToken = moRemote.GetUploadTokenWithKey(gsUserName, gsSession, Job.JobID, Job.JobFile.FileID, JobKey, userAgent);
                }
              }
            }
            else
            {
              try
              {
                oToken = moRemote.GetUploadToken(gsUserName, gsSession, Job.JobID, Job.JobFile.FileID);
              }
              catch (System.Net.WebException)
              {
                SwapURL();

                oToken = moRemote.GetUploadToken(gsUserName, gsSession, Job.JobID, Job.JobFile.FileID);
              }

            }




            ConvertAppErrorUnlockSession(oToken.AppError, oToken.SessionKey);


            // Picks the file to send. Zip and encrypt sends the zip's -enc copy, zip alone sends
            // the zip, and encrypt alone sends the file's -enc copy. If the expected file does not
            // exist, the original path is kept. Example: C:\data\in.csv with both options for
            // JobID 4711 sends C:\data\4711File.zip-enc.
            if (bZipFile && sZippedFile != null && sZippedFile.Length > 0)
            {
              if (bEncryptFile && File.Exists(sZippedFile + "-enc"))
              {
                sFilePath = sZippedFile + "-enc";
              }
              if (!bEncryptFile && File.Exists(sZippedFile))
              {
                sFilePath = sZippedFile;
              }
            }
            else if (bEncryptFile && File.Exists(sFilePath + "-enc"))
            {
              sFilePath = sFilePath + "-enc";
            }

            if (mbFileTransferThreaded)
            {
              // ThreadStart takes no arguments, so the path, token, file id and flags are left in
              // fields for UploadFileThreaded to read.
              msUploadFilePath = sFilePath;
              msUploadToken = oToken.Value;
              miUploadFileID = Job.JobFile.FileID;
              mbZipFile = bZipFile;
              mbEncryptFile = bEncryptFile;

              System.Threading.ThreadStart delUpload = new System.Threading.ThreadStart(UploadFileThreaded);

              thUpload = new System.Threading.Thread(delUpload);
              thUpload.Name = "AQuaUploadThread" + miUploadFileID.ToString();
              thUpload.Start();
            }
            else
            {
              // Inline transfer, with cleanup done on this thread once the transfer returns.
              bReturn = UploadFileToServer(sFilePath, oToken.Value, Job.JobFile.FileID);

              if (bReturn && gbCleanup)
              {
                //Cleanup if workflow 
                if (bZipFile && sFilePath == sZippedFile && File.Exists(sZippedFile) && sZippedFile != gsInFile)
                  File.Delete(sZippedFile);
              }

              // The -enc copy is deleted even when the upload failed.
              if (bEncryptFile && File.Exists(sFilePath))
                if (sFilePath.EndsWith("-enc", StringComparison.CurrentCultureIgnoreCase))
                  File.Delete(sFilePath);

            }

          }
        }

      }
      catch (System.Net.WebException wexc)
      {
        // The lock is released only if this call took it.
        if (bLocked)
          UnlockWS();
        CaptureWebException(wexc);
        bReturn = false;
      }
      catch (Exception exc)
      {
        if (bLocked)
          UnlockWS();
        CaptureException(exc);
        bReturn = false;
      }

      return bReturn;
    }

    /// <summary>
    /// Runs on the upload thread. A ThreadAbortException is swallowed and leaves bReturn true, so
    /// the cleanup below still runs after an abort.
    /// </summary>
    private void UploadFileThreaded()
    {
      bool bReturn = true;

      try
      {
        bReturn = UploadFileToServer(msUploadFilePath, msUploadToken, miUploadFileID);
      }
      catch (System.Threading.ThreadAbortException)
      {
        //Thread ended by parent process
      }

      // The flag is read again when the transfer ends; if it was cleared meanwhile, no files are
      // deleted.
      if (mbFileTransferThreaded)
      {
        if (bReturn && gbCleanup)
        {
          //Cleanup if workflow 
          if (mbZipFile && !mbEncryptFile && File.Exists(msUploadFilePath) && msUploadFilePath != gsInFile)
            File.Delete(msUploadFilePath);
          else if (mbZipFile && mbEncryptFile &&
            msUploadFilePath.Length > 4 &&
            msUploadFilePath.EndsWith("-enc", StringComparison.CurrentCultureIgnoreCase) &&
            File.Exists(msUploadFilePath.Substring(0, msUploadFilePath.Length - 4))
            &&
            msUploadFilePath.Substring(0, msUploadFilePath.Length - 4) != gsInFile
            )
            File.Delete(msUploadFilePath.Substring(0, msUploadFilePath.Length - 4));
        }

        // The encrypted copy is deleted whether or not the upload succeeded, but only when its
        // name ends in "-enc".
        if (mbEncryptFile && File.Exists(msUploadFilePath))
          if (msUploadFilePath.EndsWith("-enc", StringComparison.CurrentCultureIgnoreCase))
          {
            try
            {
              File.Delete(msUploadFilePath);
            }
            catch (IOException exc)
            {
              // A sharing violation while deleting the encrypted copy is tolerated, so the file
              // can be left behind. Any other IO error is recorded on the upload thread.
              if (!exc.Message.Contains("because it is being used by another process"))
                CaptureException(exc);
            }
          }
      }
    }
  }
}
