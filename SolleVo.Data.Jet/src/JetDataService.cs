/*
 * Wraps a single JetReader behind a service interface: OpenReader creates the reader for a
 * database path, SelectTable or SelectQuery choose what to read, and GetHeader, GetTableInfo,
 * NextRecord or NextRecordChunk read from it. Each public data call clears the error state first
 * and afterwards copies the reader's ErrNo and ErrMsg. Callers therefore check HasErr, ErrNo and
 * ErrMsg after a call rather than catching exceptions. Each data call also stamps LastAction. A
 * background timer compares LastAction with the idle limit and, once the limit has passed, closes
 * the reader and raises terminateService.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Data.OleDb;

namespace SolleVo.Data.Jet
{
    public class JetDataService : IJetDataService
    {
        /// <summary>
        /// Raised with no arguments by TerminateService after the reader has been closed and
        /// disposed.
        /// </summary>
        public delegate void TerminateEventHandler();
        public event TerminateEventHandler terminateService;

        /// <summary>
        /// The one reader this service uses. It is null until OpenReader succeeds and is set back
        /// to null when an open fails.
        /// </summary>
        private JetReader jr;

        /// <summary>
        /// Path of the open database. isReaderOpen needs both this path and jr to be set.
        /// </summary>
        private String msJetDbPath;

        /// <summary>
        /// Time of the last public data call. TerminateTest measures idle time from this value.
        /// </summary>
        private DateTime LastAction;
        private System.Threading.Timer timerTerminate;
        /// <summary>
        /// Idle limit in minutes. Zero or a negative value turns idle shutdown off.
        /// </summary>
        private int miIdleTerminateMinutes = 5;

        /// <summary>
        /// 0 means no error. 60000 is the number this class assigns to an exception it catches when
        /// no reader error was already recorded.
        /// </summary>
        private int miErrNo = 0;
        private String msErrMsg = "";

        public JetDataService()
        {
            LastAction = DateTime.Now;
            System.Threading.TimerCallback tCB = new System.Threading.TimerCallback(TerminateTest);
            // The timer first fires 30000 ms after construction and then every 30000 ms, so
            // shutdown can happen up to 30 seconds after the idle limit has passed.
            timerTerminate = new System.Threading.Timer(tCB, null, 30000, 30000);
        }

        public int ErrNo()
        {
            return miErrNo;
        }

        public String ErrMsg()
        {
            return msErrMsg;
        }

        public bool HasErr()
        {
            return miErrNo != 0;
        }

        /// <summary>
        /// Copies only when a reader exists. With jr null, the current values are left unchanged.
        /// </summary>
        private void CopyErrState()
        {
            if (jr != null)
            {
                miErrNo = jr.ErrNo;
                msErrMsg = jr.ErrMsg;
            }
        }

        private void ResetErr()
        {
            miErrNo = 0;
            msErrMsg = "";
        }


        /// <summary>
        /// Takes effect at the next timer tick. A value of 0 or less disables idle shutdown.
        /// </summary>
        public void SetIdleShutdownInterval(int value)
        {
            miIdleTerminateMinutes = value;
        }


        /// <summary>
        /// Runs on a thread-pool thread each time the timer fires. Example: with the default 5
        /// minutes and LastAction at 10:00:00, a tick at 10:05:10 finds the limit passed. It
        /// disposes the timer to stop further checks and then shuts down.
        /// </summary>
        public void TerminateTest(object status)
        {
            if (miIdleTerminateMinutes > 0 && DateTime.Now > LastAction.AddMinutes(miIdleTerminateMinutes))
            {
                timerTerminate.Dispose();
                TerminateService();
            }
        }


        /// <summary>
        /// Closes and disposes the reader if there is one, then raises terminateService when a
        /// handler is attached. The timer is not stopped here; only TerminateTest disposes it.
        /// </summary>
        public void TerminateService()
        {
            if (jr != null)
            {
                jr.Close();
                jr.Dispose();
            }
            if (terminateService != null)
            {
                terminateService();
            }
        }

        /// <summary>
        /// Returns true only when the reader was constructed and reports ErrNo 0. On any failure
        /// both the reader and the path are cleared, so isReaderOpen then returns false.
        /// </summary>
        public bool OpenReader(string sDbPath)
        {
            LastAction = DateTime.Now;
            ResetErr();
            bool bSuccess = false;

            try
            {
                jr = new JetReader(sDbPath);
                // Set before any further reader call. CopyErrState then captures whatever error
                // the constructor recorded.
                jr.ThrowExceptions = false;
                CopyErrState();
                msJetDbPath = sDbPath;
                bSuccess = true;
            }
            catch (Exception ex)
            {
                // If no error number is set yet, the exception becomes error 60000. Otherwise the
                // recorded error is kept and the exception message is appended to it.
                if (!HasErr())
                {
                    miErrNo = 60000;
                    msErrMsg = ex.Message;
                }
                else
                {
                    CopyErrState();
                    msErrMsg += "\r\n Additional Exception:" + ex.Message;
                }
                bSuccess = false;

                msJetDbPath = null;
                jr = null;
            }

            // A reader that was built but reports an error counts as a failed open, so it is
            // closed and discarded.
            if (jr == null)
            {
                bSuccess = false;
            }
            else if (jr.ErrNo != 0)
            {
                bSuccess = false;
                jr.Close();
                jr.Dispose();
                msJetDbPath = null;
                jr = null;
            }

            return bSuccess;
        }


        public bool isReaderOpen()
        {
            if (String.IsNullOrWhiteSpace(msJetDbPath))
                return false;

            if (jr != null)
                return true;

            return false;
        }

        /// <summary>
        /// With no reader open, this returns false without calling the reader, and ErrNo stays 0.
        /// </summary>
        public bool SelectTable(string sTableName)
        {
            LastAction = DateTime.Now;
            bool bSuccess = false;
            ResetErr();

            if (isReaderOpen())
            {
                bSuccess = jr.SelectTable(sTableName);
                CopyErrState();
            }

            return bSuccess;
        }

        public bool SelectQuery(string sQueryString)
        {
            LastAction = DateTime.Now;
            bool bSuccess = false;
            ResetErr();

            if (isReaderOpen())
            {
                bSuccess = jr.SelectQuery(sQueryString);
                CopyErrState();
            }

            return bSuccess;
        }

        /// <summary>
        /// Returns null both when no reader is open (ErrNo 0) and when reading TableInfo throws
        /// (ErrNo set). Use HasErr to tell these cases apart.
        /// </summary>
        public JetTableInfoCollection GetTableInfo()
        {
            LastAction = DateTime.Now;
            ResetErr();

            try
            {
                if (isReaderOpen())
                {
                    return jr.TableInfo;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                if (!HasErr())
                {
                    miErrNo = 60000;
                    msErrMsg = ex.Message;
                }
                else
                {
                    CopyErrState();
                    msErrMsg += "\r\n Additional Exception:" + ex.Message;
                }
                return null;
            }
        }

        public JetHeader GetHeader()
        {
            LastAction = DateTime.Now;
            ResetErr();

            try
            {
                if (isReaderOpen())
                {
                    return jr.Header;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                if (!HasErr())
                {
                    miErrNo = 60000;
                    msErrMsg = ex.Message;
                }
                else
                {
                    CopyErrState();
                    msErrMsg += "\r\n Additional Exception:" + ex.Message;
                }
                return null;
            }
        }

        /// <summary>
        /// Unlike the other read methods, this one does not check isReaderOpen. With jr null, the
        /// resulting NullReferenceException is caught and reported as error 60000. A null result
        /// from the reader is passed straight through.
        /// </summary>
        public JetRecord NextRecord()
        {
            LastAction = DateTime.Now;
            ResetErr();

            try
            {
                return jr.NextRecord();
            }
            catch (Exception ex)
            {
                if (!HasErr())
                {
                    miErrNo = 60000;
                    msErrMsg = ex.Message;
                }
                else
                {
                    CopyErrState();
                    msErrMsg += "\r\n Additional Exception:" + ex.Message;
                }
            }
            return null;
        }

       /// <summary>
       /// Collects up to iNumRecs records and stops early at the first null from the reader. A
       /// value of 0 or less gives an empty list. Example: iNumRecs 100 with 40 rows left returns
       /// 40 records. If a read throws, the records gathered so far are still returned, with the
       /// error set.
       /// </summary>
       public List<JetRecord> NextRecordChunk(int iNumRecs)
        {
            LastAction = DateTime.Now;
            ResetErr();
            List<JetRecord> CRStored = new List<JetRecord>();

            try
            {
                for (int i = 0; i < iNumRecs; i++)
                {
                    JetRecord CRCurrent = jr.NextRecord();
                    if (CRCurrent != null)
                    {
                        CRStored.Add(CRCurrent);
                    }
                    else
                    {
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                if (!HasErr())
                {
                    miErrNo = 60000;
                    msErrMsg = ex.Message;
                }
                else
                {
                    CopyErrState();
                    msErrMsg += "\r\n Additional Exception:" + ex.Message;
                }
            }
            return CRStored;
        }

        public String GetOleDbDrivers()
        {
            LastAction = DateTime.Now;
            ResetErr();

            // Provider enumeration runs before the try block, so an exception from GetElements
            // reaches the caller instead of being stored in ErrNo.
            System.Data.OleDb.OleDbEnumerator oleDbEnumerator = new System.Data.OleDb.OleDbEnumerator();
            DataTable dataTable = oleDbEnumerator.GetElements();
            StringBuilder SB = new StringBuilder();
            try
            {
                // Each provider becomes one line: its SOURCES_NAME, two spaces, then its
                // SOURCES_CLSID.
                foreach (DataRow R in dataTable.Rows)
                {
                    SB.Append(R["SOURCES_NAME"].ToString());
                    SB.Append("  ");
                    SB.AppendLine(R["SOURCES_CLSID"].ToString());
                }
            }
            catch (Exception ex)
            {
                if (!HasErr())
                {
                    miErrNo = 60000;
                    msErrMsg = ex.Message;
                }
                else
                {
                    CopyErrState();
                    msErrMsg += "\r\n Additional Exception:" + ex.Message;
                }
            }


            return SB.ToString();
        }


    }
}
