using System;
using System.Text;
using System.IO;

namespace SolleVo.Data.Delim
{	
	/// <summary>
	/// Replacement delimited file writer.
	/// </summary>	
	public class DelimWriter: IDisposable
	{
		private int miFieldCount = 0;
		private int miRecordLength = 0;
		private string errMsg = "";
		private int errNo = 0;
		private System.IO.Stream DelimStream;
		public DelimHeader Header;

		private bool mbVerbose = true;

		public bool BufferWrites = true;
		public bool HasHeaderRow = true;

		private Encoding _textEncoding = Encoding.Default;
		public Encoding TextEncoding { get { return _textEncoding; } set {_textEncoding = value; } }

		private void RegisterCodePages()
		{
			// The code-pages provider must be registered before GetEncoding(1252), because .NET
			// Standard does not include Windows-1252 otherwise. The .NET Framework (and Mono) has the
			// code pages built in; see DelimReader.RegisterCodePages.
#if !NETFRAMEWORK
			Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
#endif
		}
		public DelimWriter(string delimPath, bool overwriteExistingFile)
		{
			RegisterCodePages();
			_textEncoding = Encoding.GetEncoding(1252);
			InitDelimWriter(delimPath, overwriteExistingFile, _textEncoding);
		}
		public DelimWriter(string delimPath, bool overwriteExistingFile, Encoding textEncoding)
		{
			RegisterCodePages();
			InitDelimWriter(delimPath, overwriteExistingFile, textEncoding);
		}
		
		private void InitDelimWriter(string delimPath, bool overwriteExistingFile, Encoding textEncoding)
		{
			TextEncoding = textEncoding;
			// Open failures are not thrown; they leave ErrMsg and ErrNo set and DelimStream and
			// Header null, so callers must check ErrNo before writing.
			try
			{
				if (overwriteExistingFile)
				{
					DelimStream = new System.IO.FileStream(delimPath, FileMode.Create, FileAccess.ReadWrite);
				}
				else
				{
					// CreateNew throws when the file already exists, which is reported through
					// ErrNo as FileIO.
					DelimStream = new System.IO.FileStream(delimPath, FileMode.CreateNew, FileAccess.ReadWrite);
				}
				Header = new DelimHeader();
			}
			catch (Exception error)
			{
				errMsg = error.Message;
				errNo = (int) ConvertReturnCodes.FileIO;
			}
		}

		public DelimWriter(System.IO.Stream stream)
		{
			RegisterCodePages();
			_textEncoding = Encoding.GetEncoding(1252);
			InitDelimWriter(stream, _textEncoding);
		}
		public DelimWriter(System.IO.Stream stream, Encoding textEncoding)
		{
			RegisterCodePages();
			InitDelimWriter(stream, textEncoding);
		}
		private void InitDelimWriter(System.IO.Stream stream, Encoding textEncoding)
		{
			// A null encoding keeps the current TextEncoding, which is Encoding.Default unless a
			// constructor has already set it.
			if (textEncoding != null)
			{
				TextEncoding = textEncoding;
			}
			try
			{
				DelimStream = stream;
				Header = new DelimHeader();
			}
			catch (Exception error)
			{
				errMsg = error.Message;
				errNo = (int)ConvertReturnCodes.FileIO;
			}
		}
		public void WriteHeader()
		{
			if (Header.OutputHeaderLine == false)
			{
				return;
			}

			if (Header.StructureLocked)
			{
				throw new DelimException("Cannot change header; header structure is locked.");
			}

			if (Header.Fields.Count < 1)
			{
				throw new DelimException("Header contains no fields, cannot write.");
			}
				
			// The header is always written at the start of the stream, so calling this after
			// records exist overwrites their first bytes; the stream must be seekable.
			DelimStream.Position = 0;
			string header = "";
			int fieldNo = 0;

			foreach (DelimField fld in Header.Fields)
			{
				string fieldName = fld.FieldName;
				switch (Header.QuoteText)
				{
					case DelimQuoteText.Quote:
						if (fieldName.Contains(Header.QuoteCharacter))
						{
							fieldName = fieldName.Replace(Header.QuoteCharacter, Header.QuoteCharacter + Header.QuoteCharacter);
						}
						fieldName = Header.QuoteCharacter + fieldName + Header.QuoteCharacter;
						break;
					case DelimQuoteText.QuoteIfNeeded:
						if (fieldName.Contains(Header.FieldDelimiter))
						{
							if (fieldName.Contains(Header.QuoteCharacter))
							{
								fieldName = fieldName.Replace(Header.QuoteCharacter, Header.QuoteCharacter + Header.QuoteCharacter);
							}
							fieldName = Header.QuoteCharacter + fieldName + Header.QuoteCharacter;
						}
						else if (fieldName.Contains(Header.QuoteCharacter))
						{
							// A name containing a quote but no delimiter is still wrapped, so the
							// doubled quotes read back as escaped. With a double-quote character,
							// ab"c becomes "ab""c".
							fieldName = fieldName.Replace(Header.QuoteCharacter, Header.QuoteCharacter + Header.QuoteCharacter);
							fieldName = Header.QuoteCharacter + fieldName + Header.QuoteCharacter;
						}
						break;
				}
				
				fieldNo++;
				if (fieldNo < Header.Fields.Count)
				{
					header = header + fieldName + Header.FieldDelimiter;
				}
				else
				{
					header = header + fieldName;
				}
			}
			// The record delimiter is replaced in the whole joined line, including quoted names,
			// so a name cannot split the header row.
			if (Header.RecordDelimiterReplaceCheck)
			{
				if (header.Contains(Header.RecordDelimiter))
				{
					header = header.Replace(Header.RecordDelimiter, Header.RecordDelimiterReplaceCharacter);
				}
			}
			byte[] bytes = _textEncoding.GetBytes(header + Header.RecordDelimiter);
			DelimStream.Write(bytes, 0, bytes.Length);
			// Locking fixes the field count from the first header write; a second call throws
			// because the structure is locked.
			if (Header.StructureLocked == false)
			{
				miFieldCount = Header.Fields.Count;
				Header.StructureLocked = true;
			}
			DelimStream.Flush();
			// Returns to the end so that records appended next follow the header instead of
			// overwriting it.
			DelimStream.Position = DelimStream.Length;
		}
		
		public void AddRecord(DelimRecord record)
		{
			AddRecord(record.Record);
		}
		
		public void AddRecord(string sRecord)
		{
			// The first record triggers the header write when a header row is wanted, so the
			// header precedes all data.
			if(Header.StructureLocked == false && HasHeaderRow == true)
			{
				WriteHeader();
			}

			// The record text is written as given, with no quoting or delimiter checks, and only
			// the record delimiter is appended.
			byte[] bytes = _textEncoding.GetBytes(sRecord + Header.RecordDelimiter);
			
			DelimStream.Write(bytes,0,bytes.Length);
			
			Header.RecordCount++;
		}
		
		public void Flush()
		{
			if (DelimStream != null)
			{
				DelimStream.Flush();
			}
		}
		
		public void Close()
		{
			if (DelimStream != null)
			{
				if (DelimStream.CanWrite)
				{
					DelimStream.Flush();
				}
				DelimStream.Close();
				DelimStream.Dispose();
			}
		}

		public string ErrMsg
		{
			get
			{
				return errMsg;
			}
		}

		public int ErrNo
		{
			get
			{
				return errNo;
			}
		}

		/// <summary>
		/// This method is part of the IDisposable interface.
		/// Clients should use this method to ensure proper object clean-up code is executed
		/// when finished with object.				  
		/// </summary>
		public void Dispose()
		{
			if (DelimStream != null)
			{			
				Close();
			}
		}
	}

	public enum DelimQuoteText
	{
		NoQuote = 0,
		Quote = 1,
		QuoteIfNeeded = 2
	}

	public enum ConvertReturnCodes
	{
		Success = 0,
		GenericFailure = 1,
		FileIO = 100
	}
}
