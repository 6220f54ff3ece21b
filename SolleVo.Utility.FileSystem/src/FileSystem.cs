using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace SolleVo.Utility.FileSystem
{
    public static class FileSystem
    {
        /// <summary>
        /// Check to see if a file is already open
        /// </summary>
        /// <param name="sFile"></param>
        public static bool IsFileOpen(string sFile)
        {
            // Starts pessimistic so any path through the try that does not reach the open reports
            // the file as busy.
            bool returnValue = true;
            // A missing file counts as not open, so callers must check existence separately.
            if (!System.IO.File.Exists(sFile))
                return false;
            try
            {
                // Opening with FileShare.None fails if any other handle is held, which is the
                // whole test; a read-only or access-denied file also lands in the catch and reads
                // as open.
                using (FileStream fs = System.IO.File.Open(sFile, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    fs.Close();
                    returnValue = false;
                }
            }
            catch (Exception ex)
            {
                returnValue = true;
            }
            return returnValue;
        }
        /// <summary>
        /// Return full file and directory name regardless of how the file is formatted
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sWorkingDir"></param>
        public static string FullPath(string sPath, string sWorkingDir)
        {
            // Matches a drive root such as "C:\" or a UNC prefix such as "\\server\share";
            // anything else is treated as relative to the working directory.
            Regex eRegExpAbs = new Regex("^([a-zA-Z]:\\\\)|(^\\\\\\\\([a-z]|[A-Z]|[0-9]|[\\s]|[:])+\\\\([a-z]|[A-Z]|[0-9]))");
            //Get absolute path if a relative path was sent in
            if (eRegExpAbs.Match(sPath).Success == false)
            {
                //Workaround for bug in the CurrentDirectory when invoked with too long a string.
                if (sWorkingDir == null || sWorkingDir == "" || sWorkingDir == "." || sWorkingDir == ".\\")
                    sWorkingDir = Directory.GetCurrentDirectory();
                // Path.Combine returns sPath unchanged if it is rooted in a form the regex missed,
                // such as "\dir".
                sPath = Path.Combine(sWorkingDir, sPath);
            }
            //Remove parent references one at a time.
            Regex eRegExpParentRef = new Regex("(\\\\([^\\\\/:\\*\\?\\|<>])+\\\\[\\.][\\.]\\\\)");
            // Collapses one "\name\..\" at a time and rescans, so "C:\a\b\..\..\c" becomes
            // "C:\a\..\c" and then "C:\c".
            for (Match eMatch = eRegExpParentRef.Match(sPath, 0); eMatch.Success; eMatch = eRegExpParentRef.Match(sPath))
                sPath = eRegExpParentRef.Replace(sPath, "\\", 1);
            //Now remove redundant "current directory" references
            sPath = sPath.Replace(".\\", "");
            return sPath;
        }
        /// <summary>
        /// Check to see if the file has a lock file. Assumes ".lock" needs to be added to the sFile string.
        /// </summary>
        /// <param name="sFile"></param>
        public static bool FileHasLockFile(string sFile)
        {
            return FileHasLockFile(sFile, false);
        }
        /// <summary>
        /// Check to see if the file has a lock file.
        /// </summary>
        /// <param name="sFile"></param>
        public static bool FileHasLockFile(string sFile, bool bFilepathContainsLockExtension)
        {
            if (!bFilepathContainsLockExtension)
                sFile = sFile + ".lock";
            return System.IO.File.Exists(sFile);
        }
        /// <summary>
        /// Check to see if the file has a lock file. Returns the elapesed time (in seconds) since the lock file was created, -1 means error or no lockfile. Assumes ".lock" needs to be added to the sFile string.
        /// </summary>
        /// <param name="sFile"></param>
        public static double GetLockFileAge(string sFile)
        {
            return GetLockFileAge(sFile, false);
        }
        /// <summary>
        /// Check to see if the file has a lock file. Returns the elapesed time (in seconds) since the lock file was created, -1 means error or no lockfile.
        /// </summary>
        /// <param name="sFile"></param>
        public static double GetLockFileAge(string sFile, bool bFilepathContainsLockExtension)
        {
            double returnValue = -1;
            if (!bFilepathContainsLockExtension)
                sFile = sFile + ".lock";
            if (FileHasLockFile(sFile, true) && !IsFileOpen(sFile))
                return DateTime.Now.Subtract(File.GetLastWriteTime(sFile)).TotalSeconds;
            return returnValue;
        }
        /// <summary>
        /// Copy a directory with all of its contents (including sub-folders) to another directory
        /// </summary>
        /// <param name="sSourcePath"></param>
        /// <param name="sDestPath"></param>
        /// <returns>true if copy was successful</returns>
        public static bool CopyDirectory(string sSourcePath, string sDestPath)
        {
            bool returnValue = true;

            try
            {
                // The trailing separator lets later lines build child paths by plain
                // concatenation.
                if (!sDestPath.EndsWith(System.Convert.ToString(Path.DirectorySeparatorChar)))
                    sDestPath = sDestPath + Path.DirectorySeparatorChar;
                if (!Directory.Exists(sDestPath))
                    Directory.CreateDirectory(sDestPath);
                foreach (string fileSystemObject in Directory.GetFileSystemEntries(sSourcePath))
                {
                    if (Directory.Exists(fileSystemObject))
                    {
                        // Recursion stops at the first failed subfolder, leaving earlier copies in
                        // place.
                        bool bSuccess = CopyDirectory(fileSystemObject, sDestPath + Path.GetFileName(fileSystemObject));
                        if (!bSuccess)
                            return bSuccess;
                    }
                    else
                    {
                        //Check if existing destination file is read-only. How silly....
                        if (File.Exists(sDestPath + Path.GetFileName(fileSystemObject)))
                        {
                            // File.Copy with overwrite fails on a read-only target, so the flag is
                            // cleared first.
                            if ((File.GetAttributes(sDestPath + Path.GetFileName(fileSystemObject)) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                File.SetAttributes(sDestPath + Path.GetFileName(fileSystemObject), FileAttributes.Normal);
                        }
                        // The copy carries the source's read-only attribute to the destination.
                        File.Copy(fileSystemObject, sDestPath + Path.GetFileName(fileSystemObject), true);
                        //Check if source file was read-only also... and change back
                        if ((File.GetAttributes(fileSystemObject) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            File.SetAttributes(sDestPath + Path.GetFileName(fileSystemObject), FileAttributes.Normal);
                    }
                }
            }
            catch (Exception ex)
            {
                returnValue = false;
                // Rethrowing with "throw ex" resets the stack trace to this line.
                throw ex;
            }

            return returnValue;
        }
        /// <summary>
        /// Move a directory with all of its contents (including sub-folders) to another directory
        /// </summary>
        /// <param name="sSourcePath"></param>
        /// <param name="sDestPath"></param>
        /// <returns>true if copy was successful</returns>
        public static bool MoveDirectory(string sSourcePath, string sDestPath)
        {
            bool returnValue = true;

            try
            {
                // The source is deleted only after the whole tree copied, so a failure leaves the
                // source intact.
                if (CopyDirectory(sSourcePath, sDestPath))
                {
                    // The copy leaves the source's read-only flags, which Directory.Delete refuses.
                    foreach (string file in Directory.GetFiles(sSourcePath, "*", SearchOption.AllDirectories))
                        File.SetAttributes(file, FileAttributes.Normal);
                    Directory.Delete(sSourcePath, true);
                }
                else
                    returnValue = false;
            }
            catch (Exception ex)
            {
                returnValue = false;
                throw ex;
            }

            return returnValue;
        }
        /// <summary>
        /// Delete all files and folders in the specified folder path 
        /// </summary>
        /// <param name="sPath"></param>
        public static ErrorResult ClearDirectory(string sPath)
        {
            // A blank or missing folder counts as already empty and reports success.
            if (string.IsNullOrWhiteSpace(sPath) || !Directory.Exists(sPath))
                return new ErrorResult { Success = true, ErrorMessage = "", Exception = null};

            //remove directories
            foreach (string sDirectory in Directory.GetDirectories(sPath))
            {
                try
                {
                    // Stops at the first folder or file that cannot be deleted; items handled
                    // before it stay deleted.
                    Directory.Delete(sDirectory, true);
                }
                catch (Exception ex)
                {
                    return new ErrorResult { Success = false, ErrorMessage = ex.Message, Exception = ex };
                }
            }
            //remove files
            foreach (string sFile in Directory.GetFiles(sPath))
            {
                try
                {
                    File.Delete(sFile);
                }
                catch (Exception ex)
                {
                    return new ErrorResult { Success = false, ErrorMessage = ex.Message, Exception = ex };
                }
            }
            return new ErrorResult { Success = true, ErrorMessage = "", Exception = null };
        }
        /// <summary>
        /// Delete the lock file. Assumes ".lock" needs to be added to the sFile string.
        /// </summary>
        /// <param name="sFile"></param>
        public static bool DeleteLockFile(string sFile)
        {
            return DeleteLockFile(sFile, false);
        }
        /// <summary>
        /// Delete the lock file
        /// </summary>
        /// <param name="sFile"></param>
        public static bool DeleteLockFile(string sFile, bool bFilepathContainsLockExtension)
        {
            if (!bFilepathContainsLockExtension)
                sFile = sFile + ".lock";
            // A lock file still held open by another process is left in place and reported as not
            // deleted.
            if (FileHasLockFile(sFile, true) && !IsFileOpen(sFile))
            {
                File.Delete(sFile);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Create a lock file with a message. Assumes ".lock" needs to be added to the sFile string.
        /// </summary>
        /// <param name="sFile"></param>
        public static bool CreateLockFile(string sFile, string sMessage)
        {
            return CreateLockFile(sFile, false, sMessage);
        }
        /// <summary>
        /// Create a lock file with a message.
        /// </summary>
        /// <param name="sFile"></param>
        public static bool CreateLockFile(string sFile, bool bFilepathContainsLockExtension, string sMessage)
        {
            return CreateLockFile(sFile, bFilepathContainsLockExtension, sMessage, -1);
        }

        /// <summary>
        /// Create a lock file with a message. Will attempt to validate the existance of the file and its contents after the validateMilliseconds have elapsed, if greater than 0.
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="bFilepathContainsLockExtension"></param>
        /// <param name="sMessage"></param>
        /// <param name="iValidateMilliseconds"></param>
        public static bool CreateLockFile(string sFile, bool bFilepathContainsLockExtension, string sMessage, int iValidateMilliseconds)
        {
            bool returnValue = false;

            if (!bFilepathContainsLockExtension)
                sFile = sFile + ".lock";
            // Creation is refused if the lock already exists, so only one caller wins; the
            // exists-then-write gap is not atomic.
            if (!FileHasLockFile(sFile, true) && !IsFileOpen(sFile))
            {
                try
                {
                    // StreamWriter creates or truncates the file, so a rival writing in the same
                    // moment could overwrite this message.
                    using (StreamWriter sw = new StreamWriter(sFile))
                    {
                        sw.Write(sMessage);
                        sw.Flush();
                        sw.Close();
                    }

                    // The sleep and read-back detect a rival that replaced the lock after it was
                    // written: the read-back message must match exactly.
                    if (iValidateMilliseconds > 0)
                    {
                        //Validate the lock file
                        Thread.Sleep(iValidateMilliseconds);

                        if (!FileHasLockFile(sFile, true))
                            return false;

                        if (!(ReadLockFile(sFile, true) == sMessage))
                            return false;

                        returnValue = true;
                    }

                    else {
                        returnValue = true;
                    }
                }
                catch(IOException ex)
                {
                    // Every IOException yields false; the message checks do not change the
                    // outcome.
                    if (ex.Message.ToLower().Contains(sFile.ToLower()) &&
                        ex.Message.ToLower().Contains("because it is being used by another process"))
                    {
                        returnValue = false;
                    }
                    else if (ex.Message.ToLower().Contains("the directory name is invalid"))
                    {
                        returnValue = false;
                    }
                    returnValue = false;
                }
                return returnValue;
            }
                
            return false;
        }
        /// <summary>
        /// Read the contents of a lock file. Assumes ".lock" needs to be added to the sFile string.
        /// </summary>
        /// <param name="sFile"></param>
        public static string ReadLockFile(string sFile)
        {
            return ReadLockFile(sFile, false);
        }
        /// <summary>
        /// Read the contents of a lock file.
        /// </summary>
        /// <param name="sFile"></param>
        public static string ReadLockFile(string sFile, bool bFilepathContainsLockExtension)
        {
            string returnValue = null;

            if (!bFilepathContainsLockExtension)
                sFile = sFile + ".lock";
            //Check to see if the reader already has the file open - this might cause a crash so, let's be safe.
            if (FileHasLockFile(sFile, true) && !IsFileOpen(sFile))
            {
                // Returns null when there is no lock or it is held open, which callers must treat
                // as unreadable.
                using (StreamReader sr = new StreamReader(sFile))
                {
                    returnValue = sr.ReadToEnd();
                    sr.Close();
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Move a file.
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="destinationFile"></param>
        public static MoveFileInfo MoveFile(string sourceFile, string destinationFile, string instanceIdentifier, string additionalIdentifier)
        {
            // Defaults: overwrite, 10 attempts, 100 ms apart, so up to about one second of
            // waiting.
            return MoveFile(sourceFile, destinationFile, instanceIdentifier, additionalIdentifier, true, 10, 100);
        }
        /// <summary>
        /// Move a file
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="destinationFile"></param>
        /// <param name="overwrite"></param>
        /// <param name="retries"></param>
        /// <param name="retrySleepMilliseconds"></param>
        public static MoveFileInfo MoveFile(string sourceFile, string destinationFile, string instanceIndentifier, string additionalIdentifier, bool overwrite, int retries, int retrySleepMilliseconds, string lockFileSplitter = "\r\n", int lockFileMaxAge = 600)
        {
            MoveFileInfo returnValue = new MoveFileInfo();
            returnValue.SourceFile = sourceFile;
            returnValue.DestinationFile = destinationFile;

            // The instance identifier is written into the lock file and later used to recognise
            // our own locks, so it cannot be blank.
            if (string.IsNullOrWhiteSpace(instanceIndentifier))
            {
                returnValue.ErrorMessage = "Instance Identifier is blank or missing.";
                return returnValue;
            }
            if (string.IsNullOrWhiteSpace(additionalIdentifier))
            {
                additionalIdentifier = "";
            }

            try
            {
                //Check for cases that shouldn't trigger proceeding...
                if (Directory.Exists(sourceFile))
                {
                    returnValue.ErrorMessage = "Invalid path. Source path is a directory and not a file.";
                    return returnValue;
                }
                if (Directory.Exists(destinationFile))
                {
                    returnValue.ErrorMessage = "Invalid path. Destination path is a directory and not a file.";
                    return returnValue;
                }
                if (!File.Exists(sourceFile))
                {
                    returnValue.ErrorMessage = "File does not exist. Source file does not exist, so cannot move.";
                    return returnValue;
                }
                if (File.Exists(destinationFile) && !overwrite)
                {
                    returnValue.ErrorMessage = "File already exists. Destination file already exists, and overwrite is set to false.";
                    return returnValue;
                }

                //Attempt to delete destination file first...
                byte[] preCopyOriginalHash = null;
                // The destination is removed up front so the copy loop can use its existence as
                // the success signal.
                if (File.Exists(destinationFile) & overwrite)
                {
                    File.Delete(destinationFile);
                    if (File.Exists(destinationFile))
                    {
                        returnValue.ErrorMessage = "Destination file exists and overwrite was set to true. Could not delete destination file.";
                        return returnValue;
                    }
                }

                //See if we can create a lock file
                //Make multiple attempts just in case there is a huge rush of file activity...
                for (int i = 0; i < retries && !File.Exists(destinationFile); i++)
                {
                    // delete the lock file if it can be deleted
                    if (FileHasLockFile(sourceFile) && !IsFileOpen(sourceFile))
                    {
                        // A lock is only cleared when it is ours by identifier or older than
                        // lockFileMaxAge seconds.
                        if (LockFileCanBeDeleted(sourceFile, instanceIndentifier, additionalIdentifier, lockFileSplitter, lockFileMaxAge))
                        {
                            DeleteLockFile(sourceFile);
                        }
                    }

                    if (!FileHasLockFile(sourceFile) && !IsFileOpen(sourceFile) )
                    {
                        // Lock contents are "instance, additional, UTC timestamp" joined by the
                        // splitter, the three-part layout LockFileCanBeDeleted expects.
                        if (CreateLockFile(sourceFile, instanceIndentifier + lockFileSplitter + additionalIdentifier + lockFileSplitter + DateTime.UtcNow.ToString("o")))
                        {
                            // Hashing before the copy lets a later rehash show whether the source
                            // changed while it was copied.
                            preCopyOriginalHash = GenerateSHA256(sourceFile);

                            //Copy the file
                            File.Copy(sourceFile, destinationFile);

                            if (File.Exists(destinationFile) )
                                break;
                        }
                    }

                    //Failed on this go-round
                    //Wait for a little bit
                    System.Threading.Thread.Sleep(retrySleepMilliseconds);
                }

                if (!File.Exists(destinationFile))
                {
                    returnValue.ErrorMessage = "File was not moved.";
                    return returnValue;
                }

                //Hash the source file again
                byte[] newOriginalHash = GenerateSHA256(sourceFile);
                // A changed source is recorded but not fatal; the destination is still compared
                // against the newer hash.
                if (preCopyOriginalHash != null && newOriginalHash != null && !preCopyOriginalHash.SequenceEqual(newOriginalHash))
                {
                    returnValue.ErrorMessage = "Source file hash is different after copying. The file may have changed during the move.";
                }
                returnValue.SourceFileHash = preCopyOriginalHash;

                //Check for file corruption during the move
                byte[] destinationHash = GenerateSHA256(destinationFile);

                // Both hashes are taken after the copy, so a match means the destination equals
                // the source as it now stands.
                if (CompareHashes(newOriginalHash, destinationHash))
                {
                    returnValue.Success = true;
                    FileInfo originalFileInfo = new FileInfo(sourceFile);
                    // Length is read before the delete because FileInfo needs the file to exist.
                    returnValue.Length = originalFileInfo.Length;

                    File.Delete(sourceFile);
                    if (File.Exists(sourceFile))
                    {
                        returnValue.ErrorMessage = returnValue.ErrorMessage + "File was copied to the destination, but source file could not be deleted.";
                    }
                }
                else
                {
                    returnValue.ErrorMessage = returnValue.ErrorMessage + "Hash mismatch error. Corrupted file will be deleted.";
                    // On mismatch the copy is removed and the source kept, so nothing is lost.
                    File.Delete(destinationFile);
                    return returnValue;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even after a throw, so a lock we created is removed on every exit path.
                if (FileHasLockFile(sourceFile) && LockFileCanBeDeleted(sourceFile, instanceIndentifier, additionalIdentifier, lockFileSplitter, lockFileMaxAge))
                {
                    FileSystem.DeleteLockFile(sourceFile);
                }
                else if (FileHasLockFile(sourceFile))
                {
                    returnValue.ErrorMessage = returnValue.ErrorMessage + " File has a lock file that cannot be removed.";
                }
            }
            return returnValue;

        }

        /// <summary>
        /// Only a lock with at least three splitter-separated parts is ever considered deletable;
        /// empty or foreign-format locks are kept.
        /// </summary>
        private static bool LockFileCanBeDeleted(string sourceFile, string instanceIdentifier, string additionalIdentifier, string lockFileSplitter = "\r\n", int lockFileMaxAge = 600)
        {
            string lockFileContents = ReadLockFile(sourceFile);

            string[] splitLockFileContents = null;
            if (!string.IsNullOrWhiteSpace(lockFileContents))
            {
                splitLockFileContents = lockFileContents.Split(new string[] { lockFileSplitter }, StringSplitOptions.None);
            }

            if (splitLockFileContents != null && splitLockFileContents.Length > 2)
            {
                string lockFileInstanceIdentifier = splitLockFileContents[0];
                string lockFileAdditionalIdentifier = splitLockFileContents[1];

                if (lockFileInstanceIdentifier.Equals(instanceIdentifier, StringComparison.OrdinalIgnoreCase) 
                    && lockFileAdditionalIdentifier.Equals(additionalIdentifier, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // Age is truncated to whole seconds; -1 (unreadable or open lock) never exceeds a
                // non-negative max age.
                if ((int)FileSystem.GetLockFileAge(sourceFile) > lockFileMaxAge) //guard against stuck lock files
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compute a file's SHA256 hash.
        /// </summary>
        /// <param name="filename"></param>
        private static byte[] GenerateSHA256(string filename)
        {
            byte[] returnValue = null;

            // Opened read-only with read sharing, so a file open for writing elsewhere makes this throw.
            using (FileStream fileStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                returnValue = SHA256.Create().ComputeHash(fileStream);
                fileStream.Close();
                fileStream.Dispose();
            }

            return returnValue;
        }

        private static bool CompareHashes(byte[] originalHash, byte[] destinationHash)
        {
            if (originalHash.SequenceEqual(destinationHash))
                return true;
            else
                return false;
        }

        public static ErrorResult DeleteFile(string sPath)
        {
            // An invalid path is reported as success, the same as a file that does not exist.
            if (!FileSystemPath.PathIsValid( sPath, PathRestrictionLevel.Loose))
                return new ErrorResult { Success = true, ErrorMessage = "", Exception = null };

            if (!File.Exists(sPath))
                return new ErrorResult { Success = true, ErrorMessage = "", Exception = null };

            try
            {
                File.Delete(sPath);
            }
            catch (Exception ex)
            {
                return new ErrorResult { Success = false, ErrorMessage = ex.Message, Exception = ex };
            }
            // A delete can return without error yet leave the file, so existence is checked again.
            if (File.Exists(sPath))
            {
                return new ErrorResult { Success = false, ErrorMessage = "Failed to delete " + sPath, Exception = null }; ;
            }

            return new ErrorResult { Success = true, ErrorMessage = "", Exception = null };
        }

        public static string[] GetFileListFIFO(string directoryPath, string searchPattern, bool unlockedOnly)
        {
            // Returns null rather than an empty array when the folder is missing or yields no
            // files.
            string[] returnValue = null;

            if (Directory.Exists(directoryPath))
            {
                // Keyed by last write time so values come out oldest first.
                SortedList<DateTime, string> sortedPathList = new SortedList<DateTime, string>();

                //Add all files into the sortedPathList
                //Skip any locked files
                foreach (string file in Directory.EnumerateFiles(directoryPath, searchPattern))
                {
                    string fullPath = Path.Combine(directoryPath, Path.GetFileName(file));
                    try
                    {
                        if (unlockedOnly)
                        {
                            if (File.Exists(fullPath) && !FileSystem.FileHasLockFile(fullPath))
                            {
                                //Check timestamp. Important for sorting list. Files with a duplicate timestamp are skipped
                                DateTime lastWriteDateTime = File.GetLastWriteTime(fullPath);
                                // SortedList.Add throws on a duplicate timestamp; the catch below
                                // drops that file silently.
                                sortedPathList.Add(lastWriteDateTime, fullPath);
                            }
                        }
                        else
                        {
                            if (File.Exists(fullPath))
                            {
                                //Check timestamp. Important for sorting list. Files with a duplicate timestamp are skipped
                                DateTime lastWriteDateTime = File.GetLastWriteTime(fullPath);
                                sortedPathList.Add(lastWriteDateTime, fullPath);
                            }
                        }
                    }
                    catch
                    {
                        //Don't sweat it, just leave it out.
                    }
                }

                //Do we have any files?
                if (sortedPathList.Count > 0)
                {
                    returnValue = new string[sortedPathList.Count];
                    sortedPathList.Values.CopyTo(returnValue, 0);
                }
            }

            //Done
            return returnValue;
        }
    }
}
