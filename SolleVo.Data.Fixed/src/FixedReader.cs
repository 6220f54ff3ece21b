namespace SolleVo.Data.Fixed
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.ExceptionServices;

    /// <summary>
    /// Main Fixed Class.Reader
    /// </summary>
    public class FixedReader : IDisposable, IDataReader
    {
        #region Constructors
        /// <summary>
        /// 128 KB FileStream buffer, so reading records one at a time does not hit the disk for
        /// every record.
        /// </summary>
        private const int BufferSize = 128 * 1024;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="FixedPath">Path of the fixed length file</param>
        /// <param name="header">Header describing the record layout</param>
        public FixedReader(string FixedPath, FixedHeader header) : this(FixedPath, header, false) { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="FixedPath">Path of the fixed length file</param>
        /// <param name="header">Header describing the record layout</param>
        /// <param name="throwExceptions">If true, exceptions will be thrown for any errors.</param>
        public FixedReader(string FixedPath, FixedHeader header, bool throwExceptions)
        {
            ThrowExceptions = throwExceptions;
            try
            {
                fsFixed = new FileStream(FixedPath, FileMode.Open, FileAccess.Read, FileShare.Read, BufferSize);
                miStartOfData = 0;
                _fileStreamLength = fsFixed.Length;
                // Whole records only: a 1001-byte file with 100-byte records gives 10, and the
                // trailing byte is never reachable through Records.
                _maxRecords = _fileStreamLength / header.RecordLength;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrNo = (int)ConvertReturnCodes.FileIO;
                // With ThrowExceptions off this returns, fsFixed stays null, and only ErrMsg and
                // ErrNo report the failure.
                ThrowAfterCleaning(new FixedException(ErrMsg));
            }
            if (fsFixed != null)
            {
                try
                {
                    Header = header;
                    // A length that is not a multiple of RecordLength is allowed only for a
                    // trailing end-of-file byte or a last record missing just its filler.
                    if (fsFixed.Length % Header.RecordLength != 0)
                    {
                        // One spare byte may be a single end-of-file marker; it is accepted only
                        // if that last byte is 26.
                        if (fsFixed.Length % Header.RecordLength == 1)
                        {
                            // ok, the fixed file MIGHT have EOF in it.  Let's see.
                            var oldPos = fsFixed.Position;
                            // The position is saved and restored so the check leaves the stream
                            // where it was.
                            fsFixed.Position = fsFixed.Length - 1;
                            var b = fsFixed.ReadByte();
                            fsFixed.Position = oldPos;
                            if (b == 26)
                            {
                                mbHasEOF = true;
                            }
                        }
                        if (!mbHasEOF)
                        {
                            // When the layout ends in a filler, the last record may lack it;
                            // adding the filler length back must reach a whole number of records.
                            if (Header.Fields[Header.Fields.Count - 1].FieldType == FieldType.DummyFiller || Header.Fields[Header.Fields.Count - 1].FieldName == "EOR")
                            {
                                // hmmm, the last field is a dummy filler presumed to be an EOR marker used by
                                // other fixed reader apps.  We'll inspect for partial last record that may result.
                                if ((fsFixed.Length + Header.Fields[Header.Fields.Count - 1].FieldLength) % Header.RecordLength != 0)
                                {
                                    // if the last field is a dummy filler, we'll check to make sure padding is allowed
                                    ErrMsg = "File size is not evenly divisible by record size, there may be partial records.";
                                    ErrNo = (int)ConvertReturnCodes.FixedPartialRecords;
                                    ThrowAfterCleaning(new FixedPartialRecordsException(ErrMsg));
                                }
                                else
                                {
                                    // The last record lacks only its filler, and still counts.
                                    _maxRecords += 1;
                                }
                            }
                            else
                            {
                                ErrMsg = "File size is not evenly divisible by record size, there may be partial records.";
                                ErrNo = (int)ConvertReturnCodes.FixedPartialRecords;
                                ThrowAfterCleaning(new FixedPartialRecordsException(ErrMsg));
                            }
                        }
                    }
                }
                catch (Exception ex)
                when (!(ex is FixedPartialRecordsException))
                {
                    ErrMsg = ex.Message;
                    if (mbVerbose)
                    {
                        ErrMsg += "\r\n" + ex.StackTrace;
                    }
                    ErrNo = 1;
                    ThrowAfterCleaning(new FixedException(ErrMsg));
                    // Reached only when ThrowExceptions is off, since the call above rethrows
                    // after disposing when it is on.
                    fsFixed.Close();
                    fsFixed.Dispose();
                }
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets a value whether is end of file.
        /// </summary>
        public bool EOF
        {
            get
            {
                if (mbHasEOF)
                {
                    // With a trailing end-of-file byte, sitting on that last byte also counts as
                    // the end.
                    return (fsFixed.Position == fsFixed.Length || fsFixed.Position == fsFixed.Length - 1);
                }
                else
                {
                    return (fsFixed.Position == fsFixed.Length);
                }
            }
        }
        /// <summary>
        /// Gets the physical record position.
        /// </summary>
        public long RecordPosition
        {
            get
            {
                if (EOF)
                {
                    // At the end this and RecNo both return -1 rather than a
                    // position.
                    return mlEOF;
                }
                else
                {
                    return fsFixed.Position / Header.RecordLength;
                }
            }
        }
        /// <summary>
        /// Gets the record number in the file.
        /// </summary>
        public long RecNo
        {
            get
            {
                if (EOF)
                {
                    return mlEOF;
                }
                else
                {
                    // One-based: the stream at byte 0 gives record number 1.
                    return fsFixed.Position / Header.RecordLength + 1;
                }
            }
        }
        /// <summary>
        /// Error number of the last failure
        /// </summary>
        public readonly int ErrNo;
        /// <summary>
        /// Gets the previous record position.
        /// </summary>
        public int PreviousRecordPosition
        {
            get
            {
                if (fsFixed.Position == 0)
                {
                    return 0;
                }
                else
                {
                    // Integer division of the stream position: after reading record 0 of 100-byte
                    // records the position is 100, giving 1.
                    return (int)(fsFixed.Position / Header.RecordLength);
                }
            }
        }
        /// <summary>
        /// Gets the next record position
        /// returns -1 if eof
        /// </summary>
        public int NextRecordPosition
        {
            get
            {
                if (EOF)
                {
                    return -1;
                }
                return PreviousRecordPosition + 1;
            }
        }

        /// <summary>
        /// Gets the total record count.
        /// </summary>
        public long RecordCount
        {
            get
            {
                // Whole records, and a last record missing only its filler; a trailing
                // end-of-file byte is not counted.
                return _maxRecords;
            }
        }

        /// <summary>
        /// Truncates to int for the interface; a count above int.MaxValue would wrap.
        /// </summary>
        int IDataReader.RecordCount => (int)RecordCount;

        int IDataReader.ErrNo => ErrNo;

        string IDataReader.ErrMsg => ErrMsg;

        IHeader IDataReader.Header => Header;

        /// <inheritdoc/>
        public bool ThrowExceptions { get; set; }

        #endregion
        #region Methods
        /// <summary>
        /// Retrieves records by index
        /// </summary>
        /// <param name="index">index of the record to return</param>
        /// <returns><see cref="FixedRecord"/></returns>
        public FixedRecord Records(int index)
        {
            // Computed in long so a large index times RecordLength does not overflow int before
            // the range check.
            long offset = miStartOfData + (long)index * Header.RecordLength;
            // Every out-of-range index throws here whatever ThrowExceptions is set to.
            if (index >= 0 && index < _maxRecords && offset >= 0 && offset < _fileStreamLength)
            {
                // Random access moves the shared stream, so a following NextRecord continues after
                // this record.
                fsFixed.Seek(offset, SeekOrigin.Begin);
                return LoadRecord();
            }
            else
            {
                throw new FixedException($"Record index ({index}) is outside the range for the reader. Offset: {offset}, Stream length: {fsFixed.Length}");
            }
        }
        /// <summary>
        /// Applies a filter to the <see cref="NextRecord"/> method than can be used to select records based on a predicate
        /// </summary>
        /// <param name="filter">Predicate for filter</param>
        public void ApplyFilter(Func<FixedRecord, bool> filter)
        {
            MatchesFilter = filter;
        }

        void IDataReader.ApplyFilter(Func<IRecord, bool> filter)
        {
            // The interface filter is adapted here; it receives FixedRecord instances.
            ApplyFilter(filter);
        }
        /// <summary>
        /// Retrieves next record.
        /// </summary>
        /// <returns><see cref="FixedRecord"/></returns>
        public FixedRecord NextRecord()
        {
            FixedRecord returnRecord;
            // Records that fail the filter are skipped and the stream keeps moving until one
            // passes or the file ends.
            do
            {
                returnRecord = LoadRecord();
                if (returnRecord == null)
                {
                    // no more records to read
                    return null;
                }
                if (MatchesFilter == null)
                {
                    return returnRecord;
                }
            } while (!MatchesFilter(returnRecord)); // bust out as soon as we return a record that passes the filter test
            return returnRecord;
        }

        /// <summary>
        /// Reads from the stream to load a <see cref="FixedRecord"/>
        /// </summary>
        /// <returns><see cref="FixedRecord"/></returns>
        private FixedRecord LoadRecord()
        {
            // A fresh buffer for each record, so a returned record never shares bytes with one
            // read later.
            var buffer = new byte[Header.RecordLength];
            var iRead = fsFixed.Read(buffer, 0, Header.RecordLength);
            // A short read away from the end is not rejected here and yields a record built from a
            // zero-padded buffer.
            if (iRead != Header.RecordLength && EOF)
            {
                if (iRead == 0)
                {
                    return null;
                }
                else if (iRead == 1 && mbHasEOF)
                {
                    return null;
                }
                else if ((Header.Fields[Header.Fields.Count - 1].FieldType != FieldType.DummyFiller
                        && Header.Fields[Header.Fields.Count - 1].FieldName != "EOR")
                    || iRead < Header.RecordLength - Header.Fields[Header.Fields.Count - 1].FieldLength
                    || iRead >= Header.RecordLength)
                {
                    // Return null for a partial read, unless only the dummy filler is missing
                    return null;
                }
            }

            // The number is taken from where the read started, so it is this record's index plus
            // one, the same one-based number that CreateIndex turns back into a position with
            // RecordNo - 1.
            return new FixedRecord(buffer, Header.Fields, (int)((fsFixed.Position - iRead) / Header.RecordLength) + 1, Header.Encoding);
        }

        /// <summary>
        /// Returns to the top of the file.
        /// </summary>
        public void GoTop()
        {
            if (fsFixed != null)
            {
                // Resets only the position; a filter set through ApplyFilter stays in force.
                fsFixed.Position = miStartOfData;
            }
        }
        /// <inheritdoc/>
        public IEnumerator<FixedRecord> GetEnumerator()
        {
            // Each enumeration restarts from the top and shares the reader's stream, so two
            // enumerations at once disturb each other.
            GoTop();
            FixedRecord rec;
            while ((rec = NextRecord()) != null)
            {
                yield return rec;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator<IRecord> System.Collections.Generic.IEnumerable<IRecord>.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// With ThrowExceptions off this does nothing, so the caller must check ErrNo and ErrMsg.
        /// </summary>
        private void ThrowAfterCleaning(Exception ex)
        {
            if (ThrowExceptions)
            {
                Dispose();
                // ExceptionDispatchInfo keeps the exception's original stack trace when it is
                // thrown.
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }

        /// <summary>
        /// Closes the FixedReader
        /// </summary>
        public void Close()
        {
            if (fsFixed != null)
            {
                fsFixed.Close();
                fsFixed.Dispose();
            }
        }

        /// <summary>
        /// Disposes underlying data structures on normal exit
        /// </summary>
        public void Dispose()
        {
            if (fsFixed != null)
            {
                fsFixed.Close();
                fsFixed.Dispose();
            }
        }
        IRecord IDataReader.NextRecord()
        {
            return NextRecord();
        }

        IRecord IDataReader.Records(int index)
        {
            return Records(index);
        }
        ///<inheritdoc/>
        IEnumerable<IRecord> IDataReader.GetIndexMatches(string fieldName, object value)
        {
            var field = Header.Fields[fieldName];
            if (field == null)
            {
                throw new FixedFieldNotFoundException("Field (" + fieldName + ") not found");
            }
            // Positions come from the index built by CreateIndex; with no index the field's
            // dictionary is null and the lookup throws.
            var posList = field.GetIndexMatches(value);
            foreach (var pos in posList)
            {
                // Each match seeks the shared stream, so enumerating matches moves the reader's
                // position.
                yield return Records(pos);
            }

        }
        ///<inheritdoc/>
        IEnumerable<IRecord> IDataReader.GetIndexMatches(int fieldIndex, object value)
        {
            var field = Header.Fields[fieldIndex];
            if (field == null)
            {
                throw new FixedFieldNotFoundException($"Field index ({fieldIndex}) not found");
            }
            var posList = field.GetIndexMatches(value);
            foreach (var pos in posList)
            {
                yield return Records(pos);
            }
        }

        ///<inheritdoc/>
        public void CreateIndex(string fieldName, bool caseSensitive)
        {
            // The name must be found by FieldIndexOf; the index number then selects the field.
            var fieldIndex = Header.Fields.FieldIndexOf(fieldName);
            CreateIndex(fieldIndex, caseSensitive);
        }
        ///<inheritdoc/>
        public void CreateIndex(int fieldIndex, bool caseSensitive)
        {

            var field = Header.Fields[fieldIndex];
            // Rebuilding resets the field's index, so records are indexed once per call.
            field.InitializeIndex(caseSensitive);
            GoTop(); // just in case
            FixedRecord rec;
            // Goes through NextRecord, so an active filter leaves unmatched records out of the
            // index.
            while ((rec = NextRecord()) != null)
            {
                // RecordNo is one-based, so subtracting 1 gives the zero-based position Records
                // expects.
                var curPos = rec.RecordNo - 1;
                if (field.FieldType == FieldType.Number && field.FieldPrecision == 0)
                {
                    // The double is truncated toward zero, so a stored 12.9 is indexed as 12.
                    field.AddToIndex((long)rec.DoubleValue(fieldIndex), curPos);
                }
                else if (field.FieldType == FieldType.Integer64)
                {
                    field.AddToIndex(rec.LongIntegerValue(fieldIndex), curPos);
                }
                else
                {
                    field.AddToIndex(rec.StringValue(fieldIndex), curPos);
                }
            }
            // The read position is reset to the top, not to where it was before the call.
            GoTop(); // put us back where we started
        }

        #endregion
        #region Private Variables

        private readonly bool mbHasEOF;
        private readonly FileStream fsFixed;
        /// <summary>
        /// -1 is the value returned for positions and counts at end of file.
        /// </summary>
        private const long mlEOF = -1;

        private long _fileStreamLength;
        private long _maxRecords;
        private Func<FixedRecord, bool> MatchesFilter;

        /// <summary>
        /// Offset of the first record in the file
        /// </summary>
        private long miStartOfData = -1L;
        /// <summary>
        /// Error message of the last failure
        /// </summary>
        public readonly string ErrMsg = "";
        /// <summary>
        /// Reserved for internal testing
        /// </summary>
        private readonly bool mbVerbose = true;
        /// <summary>
        /// Header describing the record layout
        /// </summary>
        public FixedHeader Header;
        #endregion
    }
}
