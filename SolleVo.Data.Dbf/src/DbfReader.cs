/*
 * Reads fixed-length records from a dBase file that is opened read-only, either one after another
 * or by record index. The constructor opens the stream and builds a DbfHeader from it. It then
 * seeks to the data offset and checks the file length against the size the header predicts.
 * Depending on ThrowExceptions, failures are either kept in ErrMsg and ErrNo or thrown. NextRecord
 * reads through LoadRecord, skips deleted records when the header asks for that, and applies the
 * optional filter. CreateIndex fills a per-field index that GetIndexMatches resolves through
 * Records. Every call moves the same FileStream position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace SolleVo.Data.Dbf
{
    public class DbfReader :
        IDisposable, IDataReader, IEnumerable<IRecord>
    {
        #region class-level variables

        /// <summary>
        /// Stays -1 when the constructor returns before seeking to the data, which makes RecNo
        /// return -1.
        /// </summary>
        private readonly int miStartOfData = -1;
        private string sErrMsg = "";
        private int iErrNo = 0;
        private readonly bool mbVerbose = true;
        /// <summary>
        /// Passed as the FileStream buffer size (128 KiB).
        /// </summary>
        private const int BufferSize = 131072;

        #endregion class-level variables

        #region -- Properties --

        private readonly FileStream fsDbf;
        public DbfHeader Header;

        #region -- Error Handling --
        public string ErrMsg => sErrMsg;

        public int ErrNo => iErrNo;

        public bool ThrowExceptions { get; set; }

        #endregion -- Error Handling --

        #region -- File Counters --

        /// <summary>
        /// Returns the record number of the record just processed, always 1 more than the FilePosition
        /// </summary>
        public int RecNo
        {
            get
            {
                // Returns -1 if the stream is missing, the data start is unknown, or the position
                // is still inside the 32-byte header area.
                if (fsDbf == null || miStartOfData < 1 || Header.RecordLength < 1 || fsDbf.Position < 32)
                  return -1;
                // Gives how many records have been consumed, with 1 as the minimum. With data
                // starting at 100 and length 50, positions 100 to 149 give 1 and 150 gives
                // (150-100)/50 = 1. After the second record has been read, the position is 200 and
                // the result is 2.
                if (fsDbf.Position < miStartOfData + Header.RecordLength)
                  return 1;
                return (int) ((fsDbf.Position - miStartOfData) / Header.RecordLength);
            }
        }

        /// <summary>
        /// Returns the location of the record that has been read last
        /// </summary>
        public int PreviousRecordPosition
        {
            get
            {
              if (fsDbf == null)
                return 0;
              // Maps the current stream position to a record number through the header and
              // truncates it to int.
              return (int) Header.FileStreamRecordNumber(fsDbf.Position);
            }
        }


        /// <summary>
        /// Returns a flag indicating whether there are unprocessed records remaining in the file
        /// </summary>
        private bool EOF
        {
            get
            {
                // Counts as end of file when less than one full record remains, so a trailing byte
                // after the last record is not read as a record.
                if (fsDbf.Position == fsDbf.Length ||
                    fsDbf.Position + Header.RecordLength > fsDbf.Length)
                    return true;
                return false;
            }
        }

        #endregion -- File Counters --

        /// <summary>
        /// Returns the location of the next record
        /// </summary>
        public int NextRecordPosition => EOF ? -1 : PreviousRecordPosition + 1;

        #region -- Implement IFileReader --

        IHeader IDataReader.Header => Header;

        #endregion -- Implement IFileReader --

        /// <summary>
        /// Returns the record count from the dBase header
        /// </summary>
        public int RecordCount => Header.RecordCount;

        #endregion -- ^^^^^^^^^^^^ --

        #region -- Constructors --

        /// <summary>
        /// Defaults to exclusive access, with errors recorded rather than thrown.
        /// </summary>
        public DbfReader(string DbfPath) : this(DbfPath, FileShare.None, false)
        {
        }

        public DbfReader(string DbfPath, FileShare fileShare, bool throwExceptions)
        {
            ThrowExceptions = throwExceptions;
            try
            {
                fsDbf = new FileStream(DbfPath, FileMode.Open, FileAccess.Read, fileShare, BufferSize);
            }
            catch (Exception e)
            {
                // The reader is left unopened and Header stays unassigned. The cause is kept in
                // ErrMsg with the FileIO code.
                sErrMsg = e.Message;
                iErrNo = (int)ConvertReturnCodes.FileIO;
                if (fsDbf != null)
                {
                    fsDbf.Close();
                    fsDbf.Dispose();
                }
                if (ThrowExceptions)
                  throw new DbfFileIOException(e.Message);
                return;
            }

            Header = new DbfHeader(fsDbf, throwExceptions);
            try
            {
                // Header errors in the range 500 to 599 are skipped. Any other positive code is
                // copied and stops the data setup below.
                if (Header.ErrNo != 0 && Header.ErrNo > 0)
                  // skip memo errors, because there is no memo support presently
                  if (Header.ErrNo < 500 || Header.ErrNo >= 600)
                  {
                      iErrNo = Header.ErrNo;
                      sErrMsg = Header.ErrMsg;
                  }
                if (iErrNo == 0)
                {
                    fsDbf.Seek(Header.DataOffset, SeekOrigin.Begin);
                    miStartOfData = (int) fsDbf.Position;
                    // need off by one
                    int predictedSize = Header.DataOffset + (Header.RecordCount*Header.RecordLength) + 1;
                    if (predictedSize != fsDbf.Length && predictedSize - 1 != fsDbf.Length)
                    {
                        sErrMsg = "File size differs from calculated file size.";
                        iErrNo = (int)ConvertReturnCodes.DBFIncompleteHeader; 
                        // Throws only when ThrowExceptions is set. Otherwise execution continues
                        // and the stream is closed further down because iErrNo is now nonzero.
                        ThrowAfterCleaning(new DbfIncompleteHeaderException(sErrMsg));
                    }
                }
            }
            catch (DbfIncompleteHeaderException) { throw; }
            catch (Exception e)
            {
                // Any other failure is recorded with the generic code. In verbose mode the stack
                // trace is appended to ErrMsg.
                sErrMsg = e.Message;
                if (mbVerbose)
                    sErrMsg += ("\r\n" + e.StackTrace);
                iErrNo = (int)ConvertReturnCodes.GenericFailure;
                ThrowAfterCleaning(new DbfException(e.Message));
            }

            // On any recorded error the stream is closed, so the object exists but cannot read.
            if (iErrNo != 0 && fsDbf != null)
            {
                fsDbf.Close();
                fsDbf.Dispose();
            }
        }

        #endregion -- Constructors --

        #region -- Methods --

        #region -- Records --

        public DbfRecord Records(int index) 
        {
            // Computed in long so a large index cannot overflow. Example: start 264, length 50,
            // index 3 gives 264 + 150 = 414.
            long requiredpos = miStartOfData + (long)index * Header.RecordLength;
            if (index < 0 || index >= Header.RecordCount || requiredpos < 0 || requiredpos >= int.MaxValue)
              throw new DbfFileIOException($"Record index ({index}) is outside the range for the reader. Offset: {requiredpos}, RecordCountMax: {Header.RecordCountMax}");

            // Moves the shared position, so a later NextRecord continues right after this record.
            fsDbf.Seek(requiredpos, SeekOrigin.Begin);
            return LoadRecord();
        }

        /// <summary>
        /// A null filter accepts every record.
        /// </summary>
        private Func<DbfRecord, bool> MatchesFilter;
        public void ApplyFilter(Func<DbfRecord, bool> filter)
        {
            MatchesFilter = filter;
        }

        void IDataReader.ApplyFilter(Func<IRecord, bool> filter)
        {
            // The IRecord filter is passed on as the DbfRecord filter through delegate
            // contravariance.
            this.ApplyFilter(filter);
        }

        public DbfRecord NextRecord()
        {
            // Keeps reading until a record passes the deleted check and the filter, or until
            // LoadRecord returns null at the end of the data.
            while (true)
            {
                var nextRecord = LoadRecord();
                if (nextRecord == null)
                    return null;
                if (Header.IgnoreDeleted)
                    if (nextRecord.IsDeleted)
                        continue;
                if (MatchesFilter == null || MatchesFilter(nextRecord))
                    return nextRecord;
            }
        }

        private DbfRecord LoadRecord()
        {
            byte[] dataRecord = new byte[Header.RecordLength];
            // A short read at the end of the file yields null, which ends NextRecord and
            // enumeration.
            if (fsDbf.Read(dataRecord, 0, Header.RecordLength) != Header.RecordLength)
                return null;
            // PreviousRecordPosition is taken after the read, so it reflects the position just
            // past this record.
            return new DbfRecord(dataRecord, Header.Fields, Header.SystemFields, Header.NullFlagsIndex, Header.NullMap, PreviousRecordPosition, Header.Encoding);
        }

        public void GoTop()
        {
            if (fsDbf != null)
            {
                // When deleted records are ignored, this scans forward to the first record whose
                // flag byte is 32 and then steps back one record so the next read returns it. If
                // no such record exists, the position returns to the start of data.
                fsDbf.Position = miStartOfData;
                if (Header.IgnoreDeleted)
                {
                    byte[] dataRecord = new byte[Header.RecordLength];
                    if (fsDbf.Read(dataRecord, 0, Header.RecordLength) != Header.RecordLength)
                    {
                        fsDbf.Position = miStartOfData;
                        return;
                    }
                    while (dataRecord[0] != 32)
                      if (fsDbf.Read(dataRecord, 0, Header.RecordLength) != Header.RecordLength)
                      {
                          fsDbf.Position = miStartOfData;
                          return;
                      }
                    // Steps back because the loop has already consumed the first non-deleted
                    // record.
                    fsDbf.Position -= Header.RecordLength;
                }
            }
        }
        #endregion -- Records --

        #region -- GetEnumerator --

        public IEnumerator<DbfRecord> GetEnumerator()
        {
            // Each enumeration restarts at the top. Enumerators and direct calls share one
            // position, so interleaving them changes what each one sees.
            GoTop();

            DbfRecord record;
            while ((record = NextRecord()) != null)
            {
                yield return record;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator<IRecord> IEnumerable<IRecord>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region -- Dispose, Close, and Clean Up on Throwing an Exception --

        /// <summary>
        /// Does nothing when ThrowExceptions is false, which leaves the error only in ErrNo and
        /// ErrMsg. Otherwise it releases the stream before throwing.
        /// </summary>
        private void ThrowAfterCleaning(Exception ex)
        {
            if (ThrowExceptions)
            {
                Dispose();
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }

        public void Close()
        {
            if (fsDbf != null)
            {
                fsDbf.Close();
                fsDbf.Dispose();
            }
        }

        /// <summary>
        /// Does the same as Close: releases the stream if one was opened.
        /// </summary>
        public void Dispose()
        {
            if (fsDbf != null)
            {
                fsDbf.Close();
                fsDbf.Dispose();
            }
        }

        #endregion -- Dispose, Close, and Clean Up on Throwing an Exception --

        #region -- Implment IDataReader --

        IRecord IDataReader.NextRecord()
        {
            return NextRecord();
        }

        IRecord IDataReader.Records(int index)
        {
            return Records(index);
        }

        public IEnumerable<DbfRecord> GetIndexMatches(string fieldName, object value)
        {
            // Because this is an iterator, the lookup and the not-found exception only happen once
            // enumeration starts.
            DbfField fld = Header.Fields[fieldName];
            if (fld == null) 
              throw new DbfFieldNotFoundException("Field (" + fieldName + ") not found.");
            List<int> indexMatches = fld.GetIndexMatches(value);
            // Each match is fetched with Records, which repositions the shared stream for every
            // yielded record.
            foreach (int index in indexMatches)
              yield return Records(index);
        }

        public IEnumerable<DbfRecord> GetIndexMatches(int fieldIndex, object value)
        {
            // Cast so the integer indexer of Collection is used rather than the name lookup.
            DbfField fld = ((Collection<DbfField>)Header.Fields)[fieldIndex];
            if (fld == null)
              throw new DbfFieldNotFoundException($"Field index ({fieldIndex}) not found.");
            List<int> indexMatches = fld.GetIndexMatches(value);
            foreach (int index in indexMatches)
              yield return Records(index);
        }

        IEnumerable<IRecord> IDataReader.GetIndexMatches(string fieldName, object value)
        {
            return GetIndexMatches(fieldName, value);
        }

        IEnumerable<IRecord> IDataReader.GetIndexMatches(int fieldIndex, object value)
        {
            return GetIndexMatches(fieldIndex, value);
        }

        public void CreateIndex(string fieldName, bool caseSensitive)
        {
            int fieldIndex = Header.Fields.FieldIndexOf(fieldName, true);
            CreateIndex(fieldIndex, caseSensitive);
        }

        public void CreateIndex(int fieldIndex, bool caseSensitive)
        {
            DbfField fld = ((Collection<DbfField>)Header.Fields)[fieldIndex];
            // After the index is initialized, every record that NextRecord returns is added.
            // Records skipped as deleted or rejected by the current filter are not indexed.
            fld.InitializeIndex(caseSensitive);
            this.GoTop();
            DbfRecord record;
            while ((record = NextRecord()) != null)
            {
                // RecordNo is 1-based. Subtracting one gives the 0-based index that Records
                // expects.
                int recordNo = record.RecordNo - 1;
                // Integer numeric fields (precision 0) are indexed as long by truncating the
                // double value. Long integer fields use their own value, and every other type is
                // indexed as a string.
                if (fld.FieldType == FieldType.Numeric && fld.FieldPrecision == 0)
                    fld.AddToIndex((long)record.DoubleValue(fieldIndex), recordNo);
                else if (fld.FieldType == FieldType.LongInteger)
                    fld.AddToIndex(record.LongIntegerValue(fieldIndex), recordNo);
                else
                    fld.AddToIndex(record.StringValue(fieldIndex), recordNo);
            }
            // Leaves the position at the top so the next read starts from the first record.
            this.GoTop();
        }

        #endregion

        #endregion
    }
}
