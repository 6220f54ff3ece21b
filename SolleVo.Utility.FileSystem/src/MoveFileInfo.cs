using System;

namespace SolleVo.Utility.FileSystem
{
    /// <summary>
    /// Result to be used as a delegate result to return an exception and error message. Success if
    /// false IF there was an exception error message for the move file operation.
    /// </summary>
    public class MoveFileInfo
    {
        public bool Success { get; internal set; }

        public long Length { get; internal set; }

        public string SourceFile { get; internal set; }
        public string DestinationFile { get; internal set; }
        public string ErrorMessage { get; internal set; }
        public byte[] SourceFileHash { get; internal set; }
        public string SourceFileHashBase64
        {
            get
            {
                // Null rather than an empty string when no hash was taken, such as a move that
                // failed before copying.
                if (SourceFileHash != null && SourceFileHash.Length > 0)
                    return Convert.ToBase64String(SourceFileHash);
                return null;
            }
        }
    }
    
}
