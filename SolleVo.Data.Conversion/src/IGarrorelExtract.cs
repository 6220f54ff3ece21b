using System;
using System.Runtime.InteropServices;

namespace SolleVo.Data.Conversion
{
    /// <summary>
    /// Interface IGarrorelExtract
    /// </summary>
    [Guid("84CBF495-3FB2-48ee-BD6F-F28F186CE710")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGarrorelExtract
    {
        /// <summary>
        /// Copies a range of bytes from one file to another.
        /// </summary>
        /// <param name="sInFile">The name of the input file path.</param>
        /// <param name="sOutFile">The name of the output file path.</param>
        /// <param name="iRecSize">The fixed-length of the part of the input file record to read. The default is 0 which copies the whole input file record.</param>
        /// <param name="sRecOffset">Relative byte offset of the first input file record to read or '*' to read all input file records.</param>
        /// <param name="sRecCount">The relative byte offset of the last input file record to read or '*' to read all input file records.</param>
        /// <param name="iTailBytes">The number of bytes at the end of the current record to skip before reading the current record.</param>
        /// <param name="sErrMsg">String to accept error message.</param>
        /// <returns>True if processing was successful.</returns>
        bool FileSubsetCOM(string sInFile, string sOutFile, int iRecSize
            , string sRecOffset, string sRecCount, int iTailBytes, ref string sErrMsg);

    }
}
