// Stand-in for the Xceed.FileSystem types that SolleVo.AQua.Remote calls (the Xceed library is not
// served): a file and a folder on disk, and the base types a zipped file shares with them. Zip work
// is handed to DotNetZip.
using System.IO;

namespace Xceed.FileSystem
{
    public abstract class AbstractFile
    {
    }

    public abstract class AbstractFolder
    {
    }

    public class DiskFile : AbstractFile
    {
        public DiskFile(string fullName)
        {
            FullName = Path.GetFullPath(fullName);
        }

        internal string FullName { get; }

        /// <summary>
        /// Copies this file's content into a zip archive as one entry.
        /// </summary>
        public void CopyTo(AbstractFile destination, bool replaceExistingFiles)
        {
            using (FileStream oSource = new FileStream(FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                ((Xceed.Zip.ZippedFile)destination).Write(oSource, replaceExistingFiles);
        }
    }

    public class DiskFolder : AbstractFolder
    {
        public DiskFolder(string fullName)
        {
            FullName = Path.GetFullPath(fullName);
        }

        internal string FullName { get; }
    }
}
