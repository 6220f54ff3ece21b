/*
 * Copies a contiguous run of fixed-length records from one file to another. FileSubset checks the
 * requested range against the input length and appends each problem to sErrMsg. It copies only
 * when every check passed. FileSubsetCOM turns text arguments into numbers, delegates to
 * FileSubset and catches any exception into the same message.
 */
using SolleVo.Data.Fixed;
using System;
using System.IO;

namespace SolleVo.Data.Conversion
{

    public class Extract : IGarrorelExtract
    {
        public static bool FileSubset(string sInFile, string sOutFile, int iRecSize, long iRecOffset, long iRecCount, int iTailBytes, ref string sErrMsg)
        {
            bool bRet = true;
            if (sErrMsg == null) { sErrMsg = ""; }

            FileStream fs = null;
            try
            {
                fs = new FileStream(sInFile, FileMode.Open, FileAccess.Read);
            }
            catch (Exception ex)
            {
                sErrMsg += ex.Message + "\r\n";
                bRet = false;
            }

            if (fs == null)
            {
                return bRet;
            }

            // A positive iTailBytes is taken as a count of trailing records and overrides both
            // offset and count: a 1000-byte file of 100-byte records holds 10 records, so
            // iTailBytes 3 copies records 7 to 9.
            if (iTailBytes > 0)
            {
                iRecOffset = Convert.ToInt64(System.Math.Floor((decimal)((fs.Length / iRecSize) - iTailBytes)));
                iRecCount = iTailBytes;
            }

            // All three checks run, so several messages can accumulate; offset 8 and count 5 with
            // 100-byte records in a 1000-byte file fail only the last check, since 1300 > 1000.
            if (fs.Length < iRecSize)
            {
                sErrMsg += "Record Size > File Length" + "\r\n";
                bRet = false;
            }

            if (fs.Length < (iRecOffset * iRecSize))
            {
                sErrMsg += "Offset * Record Size > File Length" + "\r\n";
                bRet = false;
            }

            if (fs.Length < ((iRecOffset * iRecSize) + (iRecCount * iRecSize)))
            {
                sErrMsg += "(Offset * Record Size) + (Record Count * Record Size) > File Length" + "\r\n";
                bRet = false;
            }

            if (bRet == true)
            {
                BinaryWriter bwWrite = null;
                try
                {
                    // The output is created, replacing any existing file, only after the range
                    // checks pass.
                    bwWrite = new BinaryWriter(new FileStream(sOutFile, FileMode.Create, FileAccess.Write));
                }
                catch (Exception ex)
                {
                    sErrMsg += ex.Message + "\r\n";
                    bRet = false;
                }

                if (bwWrite == null)
                {
                    fs.Close();
                    return bRet;
                }

                fs.Position = iRecOffset * iRecSize;
                byte[] aRow = new byte[iRecSize];
                long lSize = 0;
                lSize = fs.Read(aRow, 0, iRecSize);
                // Stops once the requested count is copied or a read returns 0 bytes.
                while (lSize > 0 && iRecCount > 0)
                {
                    bwWrite.Write(aRow);
                    iRecCount = iRecCount - 1;
                    lSize = fs.Read(aRow, 0, iRecSize);
                }
                bwWrite.Flush();
                bwWrite.Close();
            }

            fs.Close();
            return bRet;
        }

        /// <summary>
        /// FileSubset for COM callers, with the offset and count given as text: "*" as the offset
        /// starts at the first record, and "*" as the count takes every record from the offset on.
        /// </summary>
        public bool FileSubsetCOM(string sInFile, string sOutFile, int iRecSize, string sRecOffset, string sRecCount, int iTailBytes, ref string sErrMsg)
        {
            try
            {
                // A non-numeric offset or count makes Convert.ToInt64 throw, which is reported
                // through sErrMsg. With count "*", a 1000-byte file, 100-byte records and offset 2
                // give 8 records; a missing file or a record size of 0 gives 0.
                long iRecOffset = sRecOffset.Trim() == "*" ? 0 : Convert.ToInt64(sRecOffset);
                long iRecCount = sRecCount.Trim() != "*" ? Convert.ToInt64(sRecCount)
                    : (iRecSize > 0 && File.Exists(sInFile) ? new FileInfo(sInFile).Length / iRecSize - iRecOffset : 0);
                return FileSubset(sInFile, sOutFile, iRecSize, iRecOffset, iRecCount, iTailBytes, ref sErrMsg);
            }
            catch (Exception ex)
            {
                sErrMsg += ex.Message + "\r\n";
                return false;
            }
        }
    }
}
