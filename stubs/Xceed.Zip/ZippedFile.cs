// Stand-in for Xceed.Zip.ZippedFile (the Xceed library is not served): one entry of a zip file on
// disk, written through DotNetZip.
using System.IO;
using Ionic.Zip;
using Xceed.FileSystem;

namespace Xceed.Zip
{
    public class ZippedFile : AbstractFile
    {
        private readonly DiskFile moZipFile;
        private readonly string msName;

        public ZippedFile(AbstractFile zipFile, string name)
        {
            moZipFile = (DiskFile)zipFile;
            msName = name;
        }

        /// <summary>
        /// Stores the content as this entry, compressed, replacing an entry of the same name when
        /// asked to.
        /// </summary>
        internal void Write(Stream content, bool replaceExistingFiles)
        {
            using (ZipFile oZip = File.Exists(moZipFile.FullName) ? ZipFile.Read(moZipFile.FullName) : new ZipFile())
            {
                if (oZip.ContainsEntry(msName) && !replaceExistingFiles)
                    throw new IOException("The zipped file already exists: " + msName);
                oZip.UpdateEntry(msName, content);
                oZip.Save(moZipFile.FullName);
            }
        }
    }
}
