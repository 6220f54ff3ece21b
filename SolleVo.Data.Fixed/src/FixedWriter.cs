/*
 * Appends fixed-length records to a file, back to back. The constructor opens the file and creates
 * an empty FixedHeader. If that fails, it stores the message and the FileIO code, and throws only
 * when ThrowExceptions is set. Each AddRecord sets the header's StructureLocked flag, checks the
 * record's length, writes its bytes and counts it. Close or Dispose flushes and releases the
 * stream.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using SolleVo.Data;

namespace SolleVo.Data.Fixed
{
	public class FixedWriter : IDisposable, IDataWriter
	{
		private const int BufferSize = 131072;

		private int miRecordCount;

		public readonly int ErrNo;
		public readonly string ErrMsg = "";

		private readonly FileStream fsFixed;

		public FixedHeader Header;

		public bool ThrowExceptions { get; set; }

		public long RecordCount => miRecordCount;

		int IDataWriter.ErrNo => ErrNo;
		string IDataWriter.ErrMsg => ErrMsg;

		IHeader IDataWriter.Header => Header;

		public FixedWriter(string FixedPath, bool OverwriteExistingFile) : this(FixedPath, OverwriteExistingFile, false) { }

		public FixedWriter(string FixedPath, bool OverwriteExistingFile, bool throwExceptions)
		{
			ThrowExceptions = throwExceptions;
			try
			{
				if (OverwriteExistingFile)
					fsFixed = new FileStream(FixedPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, BufferSize);
				else
					fsFixed = new FileStream(FixedPath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read, BufferSize);
				Header = new FixedHeader(throwExceptions);
			}
			catch (Exception ex)
			{
				ErrMsg = ex.Message;
				// ErrNo and ErrMsg are readonly, so this catch is the only place that sets them.
				ErrNo = (int)ConvertReturnCodes.FileIO;
				ThrowIfEnabled(new FixedException(ErrMsg));
			}
		}

		public void AddRecord(FixedRecord record)
		{
			AddRecord(record.RecordArray);
		}

		public void AddRecord(byte[] byRecord)
		{
			if (!Header.StructureLocked)
				Header.StructureLocked = true;
			// Records are written with nothing between them, so one record of the wrong length
			// would misalign every later record. This throws whatever ThrowExceptions says.
			if (byRecord.Length != Header.RecordLength)
				throw new Exception("Record length does not match");

			fsFixed.Write(byRecord, 0, byRecord.Length);
			miRecordCount++;
		}

		public void Flush()
		{
			if (fsFixed != null)
				fsFixed.Flush();
		}

		private void ThrowIfEnabled(Exception ex)
		{
			if (ThrowExceptions)
				ExceptionDispatchInfo.Capture(ex).Throw();
		}

		public void Close()
		{
			if (fsFixed != null)
			{
				if (fsFixed.CanWrite && fsFixed.Length > 0)
					fsFixed.Flush();
				fsFixed.Close();
				fsFixed.Dispose();
			}
		}

		public void Dispose()
		{
			if (fsFixed != null)
				Close();
		}

		void IDataWriter.AddRecord(IRecord record)
		{
			// The exact type must match, so a subclass of FixedRecord is rejected.
			if (record.GetType() == typeof(FixedRecord))
				AddRecord(((FixedRecord)record));
			else
				throw new ArgumentException($"{record.GetType()} is not a supported type for AddRecord");
		}
	}
}
