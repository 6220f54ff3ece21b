using System;
using System.IO;
using System.Runtime.ExceptionServices;

namespace SolleVo.Data.Dbf
{
    /// <summary>
    /// Simple example class for writing a dBase III file using low level file reads and writes.
    /// Uses the <c>DbfHeader</c> class for most header processing.
    /// </summary>
    public class DbfWriter : IDisposable, IDataWriter
    {
        #region Properties

        public string ErrMsg
        {
            get { return sErrMsg; }
        }

        public int ErrNo
        {
            get { return iErrNo; }
        }

        /// <summary>
        /// If true, Exceptions will be thrown when invalid values or unexpected conditions
        /// are encountered during write operations.
        /// </summary>
        public bool ThrowExceptions
        {
            get;

            set;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DbfWriter"/> class.
        /// 
        /// Internal default value for <see cref="ThrowExceptions"/> property is false.
        /// </summary>
        /// <param name="DbfPath">Path for dBase file.</param>
        /// <param name="OverwriteExistingFile">If true, any existing Dbf file at <paramref name="DbfPath"/> will be overwritten.</param>
        /// <param name="version"><see cref="DbfVersion"/> to be written to the default header. Ignored when an existing file is appended to.</param>
        public DbfWriter(string DbfPath, bool OverwriteExistingFile, DbfVersion version)
            : this(DbfPath, OverwriteExistingFile, version, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DbfWriter"/> class.
        /// </summary>
        /// <param name="DbfPath">Path for dBase file.</param>
        /// <param name="OverwriteExistingFile">If true, any existing Dbf file at <paramref name="DbfPath"/> will be overwritten.</param>
        /// <param name="version"><see cref="DbfVersion"/> to be written to the default header. Ignored when an existing file is appended to.</param>
        /// <param name="throwExceptions">If true, Exceptions will be thrown when invalid values or unexpected conditions
        /// are encountered during write operations.</param>
        public DbfWriter(string DbfPath, bool OverwriteExistingFile, DbfVersion version, bool throwExceptions)
        {
            ThrowExceptions = throwExceptions;

            try
            {
                // VFP9 is rejected here even though IsVFP treats it as a VFP version, so only the
                // other known versions can be written.
                if (version == DbfVersion.Unsupported || version == DbfVersion.VFP9)
                {
                    throw new DbfHeaderException("Unsupported DBF version");
                }

                // Create truncates any existing file, so the header built below starts from an
                // empty stream; otherwise the existing header is parsed and records are appended
                // after it.
                if (OverwriteExistingFile || !File.Exists(DbfPath))
                {
                    fsDbf = new FileStream(DbfPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, BufferSize);
                    Header = new DbfHeader(version, throwExceptions);
                }
                else
                {
                    //Open, parse header and go to end
                    fsDbf = new FileStream(DbfPath, FileMode.Open, FileAccess.ReadWrite);
                    Header = new DbfHeader(fsDbf, throwExceptions);

                    //Remove Dbf terminator if present. We'll add it back on Close().
                    if ((Header.DataOffset + (Header.RecordCount * Header.RecordLength) + 1) == fsDbf.Length)
                    {
                        // Close always writes a fresh 0x1A terminator, so one left here would sit
                        // between the old and new records.
                        fsDbf.SetLength(fsDbf.Length - 1);
                    }

                    //Seek to end of file. with filestream, appending new records can now be done with Write methods
                    fsDbf.Seek(0, SeekOrigin.End);
                }
            }
            catch (Exception ex)
            {
                // With ThrowExceptions false the failure is only recorded in ErrMsg and ErrNo, and
                // the writer is left with a null stream or header.
                sErrMsg = ex.Message;
                iErrNo = (int)ConvertReturnCodes.FileIO;
                ThrowAfterCleaning(new DbfFileIOException(ex.Message));
            }
        }

        /// <summary>
        /// Returns the current record number of the filestream in a 1-index basis.
        /// </summary>
        public int RecNo 
        { 
            get 
            {
                // A constructor failure can leave the stream null; reporting 0 keeps this getter
                // from throwing.
                if(fsDbf == null) 
                { 
                    return 0; 
                } 
                // A negative index returns 0; every record index is shifted to a 1-based number.
                int position = (int)Header.FileStreamRecordNumber(fsDbf.Position);
                if (position < 0)
                {
                    return 0;
                }
                return position + 1;
            }
        }

        IHeader IDataWriter.Header => Header;

        long IDataWriter.RecordCount => RecordCount;

        /// <summary>
        /// Returns the number of records currently in the file, using the filestream length as the end of the file.
        /// </summary>
        public int RecordCount 
        {
            get
            {
                if(fsDbf == null)
                {
                    return 0;
                }
                // Counts records from the stream length, so bytes written but not yet reflected in
                // Header.RecordCount are included.
                return (int)Header.FileStreamRecordNumber(fsDbf.Length);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Write current DbfVersion header property to file filestream.
        /// Any changes to <see cref="Header"/> will not take effect in inspections of the <see cref="DbfWriter"/>
        /// before this method is called.
        /// 
        /// In most cases, this method does not need to be explicitly called to write the header, as the first write of
        /// a record through <see cref="AddRecord(byte[])"/> will write the header.
        /// 
        /// After the <see cref="DbfHeader"/> StructureLocked property is true, this method will throw an exception
        /// if it attempt to make changes to header length, field count or record length. Header.RecordCount is allowed
        /// to be updated after records are added.
        /// </summary>
        public void WriteHeader()
        {
            
            // Once records exist, changing header length, field count or record length would
            // misalign every record already written.
            if (Header.StructureLocked)
            {
                if (miHeaderLength != Header.HeaderLength || miFieldCount != Header.Fields.Count || miRecordLength != Header.RecordLength)
                {
                    throw new DbfHeaderException("Cannot change header; header structure is locked.");
                }
            }

            if (Header.Fields.Count < 1)
            {
                throw new DbfHeaderException("Header contains no fields, cannot write.");
            }

            // The header is always rewritten at offset 0 so that the record count stays correct;
            // the stream is returned to the end afterwards for appending.
            fsDbf.Position = 0;
            fsDbf.Write(Header.HeaderArray, 0, Header.HeaderLength);

            // The sizes captured on the first write become the reference that every later
            // WriteHeader call is checked against.
            if (!Header.StructureLocked)
            {
                //lock the header structure, no further changes allowed
                miHeaderLength = Header.HeaderLength;
                miFieldCount = Header.Fields.Count;
                miRecordLength = Header.RecordLength;
                Header.StructureLocked = true;
            }

            fsDbf.Flush();
            fsDbf.Position = fsDbf.Length; //SEEK to end
        }

        /// <summary>
        /// Adds the given record to the filestream.
        /// </summary>
        public void AddRecord(DbfRecord record)
        {
            AddRecord(record.RecordArray);
        }

        /// <summary>
        /// Marks the record (as created by <see cref="DbfRecord"/>) as deleted, then adds it to the filestream.
        /// </summary>
        /// <param name="record">Record to be deleted.</param>
        public void AddDeletedRecord(DbfRecord record)
        {
            byte[] byRecord = record.RecordArray;
            // The record array is modified in place, so the caller's DbfRecord also becomes marked
            // as deleted.
            byRecord[0] = 0x2A; //DBF Spec: record deleted flag - 0x2A for deleted, ' ' for not deleted
            AddRecord(byRecord);
        }

        /// <summary>
        /// Adds the given record to the filestream. If no header has been previously written, writes one first.
        /// Increments the record count in the file.
        /// 
        /// For position in file, uses the current position of the filestream.
        /// </summary>
        /// <param name="byRecord">Array of bytes which make up the dbf record to be written.
        /// This method does not perform inspection for correctness of the dbf record
        /// other than to validate the array is the correct length for the record length
        /// contained in the header.</param>
        public void AddRecord(byte[] byRecord)
        {
            // The first record forces the header out, which locks the structure; adding fields
            // after this point makes the next WriteHeader throw.
            if (!Header.StructureLocked)
            {
                //if no header has been, write one with current state of Header property
                WriteHeader();
            }

            //This model requires all records to be written to the same length as defined by the header.
            if (byRecord.Length != Header.RecordLength)
            {
                throw new DbfRecordLengthException("Record length does not match");
            }

            // The record is written before the count and limit checks, so a record that exceeds
            // the maximum is already in the stream when the exception is thrown.
            fsDbf.Write(byRecord, 0, byRecord.Length);
            Header.RecordCount++; //update count in header, must rewrite header later if we want to see updated count
            if (Header.RecordCount > Header.RecordCountMax)
            {
                throw new DbfMaxRecordsException("Exceeded maximum allowed records.");
            }

            // When true, the header is rewritten after every record, which keeps the on-disk count
            // current at the cost of one seek and one flush per record.
            if (WriteHeaderAfterChange)
            {
                WriteHeader();
            }
        }

        ///Usings ExceptionDispatchInfo to preserve the original stack trace of the thrown exception. 
        /// We want to Dispose the class even if we aren't rethrowing an exception, so this method does not rethrow 
        /// an exception through throw;.
        private void ThrowAfterCleaning(Exception ex)
        {
            // When ThrowExceptions is false this does nothing, and the caller has to inspect ErrNo
            // instead.
            if (ThrowExceptions)
            {
                //dispose and rethrow
                Dispose();
                // Capture keeps the stack trace of the original exception rather than starting a
                // new one here.
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }

        /// <summary>
        /// Write all buffered records to the associated filestream, 
        /// and causes all local buffers to be written to the filestream.
        /// 
        /// Does not change the length of the file or close the filestream.
        /// </summary>
        /// <exception cref="IOException">I/O error has occurred (see FileStream.Flush())</exception>
        public void Flush()
        {
            if (fsDbf != null)
            {
                fsDbf.Flush();
            }
        }

        /// <summary>
        /// Writes a closing character for the file, then frees all resources associated with the filestream. 
        /// </summary>
        public void Close()
        {
            if (fsDbf != null)
            {
                // A zero-length file never had a header written, and a header that failed to parse
                // cannot be rewritten, so neither the terminator nor a header rewrite is attempted.
                if (fsDbf.CanWrite && fsDbf.Length > 0 && Header != null)
                {
                    // Without per-record header writes, the record count on disk is stale until
                    // this rewrite; it throws if there are no fields.
                    if (!WriteHeaderAfterChange)
                    {
                        //must rewrite the header for correct record count.
                        WriteHeader();
                    }
                    //add last line terminator 0x1A
                    byte[] byLineTerminator = new byte[1];
                    byLineTerminator[0] = 0x1A;
                    // WriteHeader leaves the position at the end, so the 0x1A terminator lands
                    // after the last record.
                    fsDbf.Write(byLineTerminator, 0, byLineTerminator.Length);
                    fsDbf.Flush();
                }
                fsDbf.Close();
                fsDbf.Dispose();
            }
        }

        public void Dispose()
        {
            // Close is reached only when the stream exists; a writer whose constructor failed has
            // nothing to release.
            if (fsDbf != null)
            {
                Close();
            }
        }

        /// <summary>
        /// Clones a DBF file. Convenience function provided with DbfWriter wraps DbfReader in this application.
        /// Each field value is read as its corresponding .NET type and written back with the matching set method,
        /// so field values may be altered in the new file due to precision limitations of the cast functions.
        /// </summary>
        /// <param name="SourcePath">Full path of DBF file to clone</param>
        /// <param name="TargetPath">Full path of DBF file to write with cloned contents</param>
        /// <param name="preserveUnderlyingValues">Not used.</param>
        public static void CloneDBF(string SourcePath, string TargetPath, bool preserveUnderlyingValues = false)
        {
            DbfReader dbfIn = new DbfReader(SourcePath, FileShare.Read, true);
            const bool overwriteExistingFile = true;
            // throwExceptions is true, so a failure to open the target throws instead of leaving a
            // half-built writer.
            DbfWriter dbfOut = new DbfWriter(TargetPath, overwriteExistingFile, dbfIn.Header.Version, true);
            // The header is replaced before any record is added, so the cloned structure is what
            // gets locked on the first write.
            dbfOut.Header = dbfIn.Header.Clone();
            // Turning this off on the source header makes NextRecord also return deleted rows, and
            // IsDeleted carries the flag over to the copy.
            dbfIn.Header.IgnoreDeleted = false; //to copy deleted records also
            dbfIn.GoTop();
            DbfRecord recordRead;

            while ((recordRead = dbfIn.NextRecord()) != null)
            {
                DbfRecord recordWrite = new DbfRecord(dbfOut.Header, recordRead.IsDeleted);
                for (int i = 0; i < dbfIn.Header.Fields.Count; i++)
                {
                    if (recordRead.IsNull(i))
                    {
                        // Nulls are written as DBNull together with the raw underlying value, so
                        // the null marker is copied rather than a converted value.
                        recordWrite.SetValue(i, DBNull.Value, recordRead.GetValue(i, true));
                    }
                    else
                    {
                        switch (dbfIn.Header.Fields[i].FieldType)
                        {
                            case FieldType.Character:
                                recordWrite.SetValue(i, recordRead.StringValue(i));
                                break;
                            case FieldType.Logical:
                                recordWrite.SetValue(i, recordRead.BooleanValue(i));
                                break;
                            case FieldType.Date:
                                recordWrite.SetValue(i, recordRead.DateValue(i));
                                break;
                            case FieldType.DateTime:
                                recordWrite.SetValue(i, recordRead.DbfDateTimeValue(i));
                                break;
                            case FieldType.Numeric:
                                // The object cast selects the generic SetValue overload for the
                                // numeric value.
                                recordWrite.SetValue(i, (object)recordRead.NumberValue(i));
                                break;
                            case FieldType.Integer:
                                recordWrite.SetValue(i, recordRead.IntegerValue(i));
                                break;
                            case FieldType.Currency:
                                recordWrite.SetValue(i, (object)recordRead.CurrencyValue(i));
                                break;
                            case FieldType.Double:
                                recordWrite.SetValue(i, recordRead.DoubleValue(i));
                                break;
                            case FieldType.Binary:
                                // Binary fields go through SetBinaryValue so that their bytes are
                                // passed unchanged.
                                recordWrite.SetBinaryValue(i, recordRead.BinaryValue(i));
                                break;
                            default:
                                recordWrite.SetValue(i, recordRead.Value(i));
                                break;
                        }
                    }
                }
                dbfOut.AddRecord(recordWrite);
            }

            // The reader and writer are not disposed if an exception is thrown inside the loop.
            dbfOut.Close();
            dbfOut.Dispose();
            dbfIn.Close();
            dbfIn.Dispose();
        }

        /// <summary>
        /// Adds the given <see cref="IRecord"/> to the filestream.
        /// Convenience method. Method throws an ArgumentException unless the underlying type of the
        /// <see cref="IRecord"/> interface is <see cref="DbfRecord"/>.
        /// </summary>
        void IDataWriter.AddRecord(IRecord record)
        {
            // The comparison is an exact type match, so classes derived from DbfRecord are
            // rejected as well.
            if (record.GetType() != typeof(DbfRecord))
            {
                throw new ArgumentException($"{record.GetType()} is not a supported type for AddRecord");
            }
            else
            {
                AddRecord((DbfRecord)record);
            }
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// 128 KiB write buffer; it is used only when a new file is created, not when an existing
        /// one is opened.
        /// </summary>
        private const int BufferSize = 131072;
        readonly private FileStream fsDbf;
        private string sErrMsg = "";
        private int iErrNo = (int)ConvertReturnCodes.Success;
        public bool BufferWrites = true;
        private int miHeaderLength;
        private int miFieldCount;
        private int miRecordLength;
        /// <summary>
        /// Defaults to false, so the header on disk is refreshed only by Close or an explicit
        /// WriteHeader call.
        /// </summary>
        public bool WriteHeaderAfterChange = false;
        public DbfHeader Header;

        #endregion Fields
    }
}
