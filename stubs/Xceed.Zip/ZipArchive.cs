// Stand-in for Xceed.Zip.ZipArchive (the Xceed library is not served): a zip file on disk, read
// and written through DotNetZip, which also opens password-protected (ZipCrypto and AES) entries.
using System.IO;
using Ionic.Zip;
using Xceed.FileSystem;

namespace Xceed.Zip
{
    public class ZipArchive : AbstractFolder
    {
        private readonly DiskFile moZipFile;

        /// <summary>
        /// Opens the archive held in a disk file; a missing file gets a new, empty archive.
        /// </summary>
        public ZipArchive(AbstractFile zipFile)
        {
            moZipFile = (DiskFile)zipFile;
            if (!File.Exists(moZipFile.FullName))
            {
                using (ZipFile oZip = new ZipFile())
                    oZip.Save(moZipFile.FullName);
            }
        }

        /// <summary>
        /// The password used to read encrypted entries; null reads them without one.
        /// </summary>
        public string DefaultDecryptionPassword { get; set; }

        /// <summary>
        /// Extracts the archive's files into a disk folder, with their folders when recursive,
        /// else only the files at the archive's top level.
        /// </summary>
        public void CopyFilesTo(AbstractFolder destinationFolder, bool recursive, bool replaceExistingFiles)
        {
            string sDest = ((DiskFolder)destinationFolder).FullName;
            Directory.CreateDirectory(sDest);
            using (ZipFile oZip = ZipFile.Read(moZipFile.FullName))
            {
                if (DefaultDecryptionPassword != null)
                    oZip.Password = DefaultDecryptionPassword;
                foreach (ZipEntry oEntry in oZip)
                {
                    if (!recursive && (oEntry.IsDirectory || oEntry.FileName.Contains("/")))
                        continue;
                    oEntry.Extract(sDest, replaceExistingFiles ? ExtractExistingFileAction.OverwriteSilently : ExtractExistingFileAction.Throw);
                }
            }
        }
    }
}
