/*
 * Validates, analyzes and converts dBase III and Visual FoxPro DBF files into SQLite tables. The
 * converter-interface entry points first peek at the header version through XBaseVersion, then
 * route to a dBase III or a VFP variant of validation or analysis. Conversion sends both families
 * to the same SQLite writer. Analysis fills Stats.RecStats with one column entry per DBF field
 * plus any appended columns, and the SQLite create and append paths read those entries, so an
 * analysis must run before conversion or appending. Most methods report failure in Stats.ErrNo and
 * Stats.ErrMsg and return the same nonzero code, with zero meaning success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolleVo.Data.Expressions;
using SolleVo.Data.Dbf;
using System.Data.SQLite;
using System.ComponentModel;

namespace SolleVo.Data.Conversion
{
	/// <summary>
	/// Converter for DBF input; options and statistics come from the base class and are shared by
	/// every method below, so results of one call are visible to the next.
	/// </summary>
	public class DbfConvert : ConvertBase, IFileConverter
	{
		public event ConvertBase.ProgressHandler AnalyzeProgress;
		public event ConvertBase.ProgressHandler WriteProgress;



		public DbfConvert(ConvertOptions options, OutputStats stats) : base(options, stats) {} 


																/// <summary>
																/// XBase3Validate will determine whether the input file
																/// is a valid DBF file.
																/// </summary>



		public int XBase3Validate() { return XBase3Validate(this.Options, this.Stats); }
		/// <summary>
		/// Stores the flag on the shared Options before validating, so it stays set for later calls
		/// that read DbfDoNotErrorOnUnsupportedFieldType.
		/// </summary>
		public int XBase3Validate(bool bDoNotErrorOnUnsupportedFieldType)
		{
			Options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType = bDoNotErrorOnUnsupportedFieldType;
			return XBase3Validate(this.Options, this.Stats);
		}
		/// <summary>
		/// Checks the raw header bytes without a DBF reader and returns 0 when the file passes. On
		/// failure it returns 100 if the file cannot be opened, 122 for a wrong version byte, 110
		/// or 111 for structural problems, 109 for header or size mismatches, and 1 for an
		/// exception.
		/// </summary>
		public static int XBase3Validate(ConvertOptions options, OutputStats stats)
		{
			FileStream oIn = null;
			try {oIn = new FileStream(options.InputFile, FileMode.Open, FileAccess.Read);}
			catch(Exception fe) { stats.ErrMsg = fe.Message; stats.ErrNo = 100; return 100; } // file not found
			// Only the first 131072 bytes are examined; field descriptors beyond that are never
			// reached because the loop also stops when the bytes read run out.
			byte[] abHeader = new byte[131072];
			try
			{
				// A single Read may return fewer bytes than requested; iBytesRead is later
				// decremented per descriptor so the loop never walks past what was actually read.
				int iBytesRead = oIn.Read(abHeader, 0, 131072);
				int iHeaderPos = 0;
				if (iBytesRead>32) // minimum size of header
				{
					// Without the relaxed option only a version byte of 3 passes; the next check
					// lets the relaxed option also accept 0x83 and 0xF5.
					if (abHeader[0] != 3 &&
						!options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType)
					{
						stats.ErrMsg = "Not a dBase III(+) file. Version number something other than 0x03h.";
						stats.ErrNo = 122;
						return 122;
					}
					if (abHeader[0] != 3 &&
						options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType && 
						abHeader[0] != 0x83 && 
						abHeader[0] != 0xF5)
					{
						stats.ErrMsg = "Not a dBase III(+) file. Version number something other than 0x03h.";
						stats.ErrNo = 122;
						return 122;
					}
					// Record length is a little-endian 16-bit value in bytes 10 and 11; for
					// example 0x20, 0x01 gives 32 + 256 = 288.
					int iRecLen = abHeader[10] + abHeader[11]*256;
					if (iRecLen < 2)
					{
						stats.ErrMsg = "Record length too short.";
						stats.ErrNo = 110;
						return 110;
					}
					// Record count is a little-endian 32-bit value in bytes 4 to 7; for example
					// 0xE8, 0x03, 0, 0 gives 232 + 768 = 1000. An empty table fails here with 110.
					int iRecCnt = abHeader[4] + abHeader[5]*256 + abHeader[6]*65536 + abHeader[7]*16777216;
					if (iRecCnt < 1)
					{
						stats.ErrMsg = "No records in the database.";
						stats.ErrNo = 110;
						return 110;
					}
					// When header byte 28 is 1, a .cdx file with the same base name must sit
					// beside the input file, unless the relaxed option is set.
					if (abHeader[28] == 1 && 
						!options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType &&
						!System.IO.File.Exists(Path.Combine(Path.GetDirectoryName(options.InputFile), Path.GetFileNameWithoutExtension(options.InputFile)) + ".cdx"))
					{
						stats.ErrMsg = "Missing CDX file.";
						stats.ErrNo = 110;
						return 110;
					}
					// Byte 29 must be one of 0, 1, 2, 3, 4 or 27; any other value fails with 110.
					if (abHeader[29] != 0 && abHeader[29] != 1 && abHeader[29] != 2 && abHeader[29] != 3 && abHeader[29] != 4 && abHeader[29] != 27)
					{
						stats.ErrMsg = "Code page is not one of the limited US options.";
						stats.ErrNo = 110;
						return 110;
					}
					// Byte 31 must be zero, except when byte 29 is 27, which skips this check.
					if (abHeader[31]!=0 && abHeader[29]!=27)
					{
						stats.ErrMsg = "Header is not correctly null terminated.";
						stats.ErrNo = 109;
						return 109;
					}
					// Header size from bytes 8 and 9 bounds the descriptor scan and feeds the file
					// size check below.
					int iHdrSize = abHeader[8] + abHeader[9]*256;
					int iFldCount = 0;
					// Starts at 1 so the summed field lengths include the one-byte deletion flag
					// that begins each DBF record.
					int iFldLen = 1;
					iHeaderPos += 32;
					iBytesRead -= 32;
					// Each field descriptor is 32 bytes starting at offset 32. The scan stops when
					// the next descriptor would reach the declared header size or when fewer than
					// 32 unread bytes remain.
					while (iBytesRead > 32 && iHeaderPos+32<iHdrSize)
					{
						if (options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType)
						{
							// Byte 11 of a descriptor is the field type; the relaxed option adds
							// Memo to the Character, Numeric, Date and Logical types accepted in
							// the else branch.
							if (abHeader[iHeaderPos+11] != 0x43 && abHeader[iHeaderPos+11] != 0x4E && abHeader[iHeaderPos+11] != 0x44 && abHeader[iHeaderPos+11] != 0x4C && abHeader[iHeaderPos+11] != 0x4D)
							{
								stats.ErrMsg = "Field types must be Character, Numeric, Date, Logical or Memo.";
								stats.ErrNo = 110;
								return 110;
							}
						}
						else
						{
							if (abHeader[iHeaderPos+11] != 0x43 && abHeader[iHeaderPos+11] != 0x4E && abHeader[iHeaderPos+11] != 0x44 && abHeader[iHeaderPos+11] != 0x4C)
							{
								stats.ErrMsg = "Field types must be Character, Numeric, Date or Logical.";
								stats.ErrNo = 110;
								return 110;
							}
						}
						iFldCount++;
						// Byte 16 of a descriptor is the field length, a single byte, added to the
						// running record width.
						iFldLen += abHeader[iHeaderPos+16];
						if (iFldCount > 254)
						{
							stats.ErrMsg = "Field count exceeds DBF maximum, or field headers are corrupt.";
							stats.ErrNo = 109;
							return 109;
						}
						// Looks at the first byte of the following descriptor; if it is not a
						// letter or underscore, such as the header terminator, the current field
						// is counted as the last one.
						if (!Char.IsLetter((char)abHeader[32+iHeaderPos]) && abHeader[32+iHeaderPos] != '_')
						{
							iHeaderPos += 32;
							iBytesRead -= 32;
							break;
						}
						iHeaderPos += 32;
						iBytesRead -= 32;
					}
					// With fields of 10 and 8 bytes the sum is 19, so a declared record length of
					// 18 fails with 111.
					if (iFldLen > iRecLen)
					{
						stats.ErrMsg = "Field lengths exceed record length.";
						stats.ErrNo = 111;
						return 111;
					}
					// Expected size is header plus records plus one trailing byte; a file with or
					// without that last byte passes. For a 97-byte header and 1000 records of 19
					// bytes, lengths 19098 and 19097 are both accepted.
					int iCalculatedSize = iHdrSize + iRecCnt*iRecLen + 1;
					if (iCalculatedSize != oIn.Length && iCalculatedSize-1 != oIn.Length)
					{
						stats.ErrMsg = "File size differs from calculated file size.";
						stats.ErrNo = 109;
						return 109;
					}
				}
				else
				{
					stats.ErrMsg = "Not enough bytes to constitute a valid header.";
					stats.ErrNo = 109;
					return 109;
				}
			}
			catch(Exception e)
			{
				stats.ErrMsg = e.Message;
				if (options.Verbose) stats.ErrMsg += "\r\n" + e.StackTrace;
				stats.ErrNo = 1;
				return 1;
			}
			finally
			{
				// Runs on every path after the stream is open, including the early returns inside
				// the try.
				oIn.Close();
			}
			return 0;
		}

		public int XBaseVFPValidate() { return XBaseVFPValidate(this.Options, this.Stats); }
		public int XBaseVFPValidate(bool bDoNotErrorOnUnsupportedFieldType)
		{
			Options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType = bDoNotErrorOnUnsupportedFieldType;
			return XBaseVFPValidate(this.Options, this.Stats);
		}
		/// <summary>
		/// Same byte-level checks as the dBase III validator, but with VFP rules: version byte 0x30
		/// or 0x31, code page byte 0, 1, 3 or 27, an unconditional zero at byte 31, a wider set of
		/// field types under the relaxed option, and a minimum header size. Most failures return
		/// 120.
		/// </summary>
		public static int XBaseVFPValidate(ConvertOptions options, OutputStats stats)
		{
			FileStream oIn = null;
			try {oIn = new FileStream(options.InputFile, FileMode.Open, FileAccess.Read);}
			catch(Exception fe) { stats.ErrMsg = fe.Message; stats.ErrNo = 100; return 100; } // file not found
			byte[] abHeader = new byte[131072];
			try
			{
				int iBytesRead = oIn.Read(abHeader, 0, 131072);
				int iHeaderPos = 0;
				if (iBytesRead>32) // minimum size of header
				{
					if (abHeader[0] != 0x30 && abHeader[0] != 0x31)
					{
						stats.ErrMsg = "Not a VFP file. Version number something other than 0x30h, 0x31h.";
						stats.ErrNo = 120;
						return 120;
					}
					int iRecLen = abHeader[10] + abHeader[11]*256;
					if (iRecLen < 2)
					{
						stats.ErrMsg = "Record length too short.";
						stats.ErrNo = 120;
						return 120;
					}
					int iRecCnt = abHeader[4] + abHeader[5]*256 + abHeader[6]*65536 + abHeader[7]*16777216;
					if (iRecCnt < 1)
					{
						stats.ErrMsg = "No records in the database.";
						stats.ErrNo = 120;
						return 120;
					}
					if (abHeader[28] == 1 && 
						!options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType &&
						!System.IO.File.Exists(Path.Combine(Path.GetDirectoryName(options.InputFile), Path.GetFileNameWithoutExtension(options.InputFile)) + ".cdx"))
					{
						stats.ErrMsg = "Missing CDX file.";
						stats.ErrNo = 120;
						return 120;
					}
					if (abHeader[29] !=0 && abHeader[29] !=1 && abHeader[29] !=27 && abHeader[29] !=3)
					{
						stats.ErrMsg = "Code page is not one of the limited US options.";
						stats.ErrNo = 120;
						return 120;
					}
					if (abHeader[31]!=0)
					{
						stats.ErrMsg = "Header is not correctly null terminated.";
						stats.ErrNo = 109;
						return 109;
					}
					int iHdrSize = abHeader[8] + abHeader[9]*256;
					int iFldCount = 0;
					int iFldLen = 1;
					iHeaderPos += 32;
					iBytesRead -= 32;
					while (iBytesRead > 32 && iHeaderPos+32<iHdrSize)
					{
						if (options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType)
						{
							// The relaxed option accepts the VFP types listed in the trailing
							// comments; without it only Character, Numeric, Date and Logical pass.
							if (
								abHeader[iHeaderPos+11] != 0x43 &&		// Character
								abHeader[iHeaderPos+11] != 0x4E &&		// Number
								abHeader[iHeaderPos+11] != 0x44 &&		// Date
								abHeader[iHeaderPos+11] != 0x4C &&		// Logical
								abHeader[iHeaderPos+11] != 0x4D &&		// Memo
								abHeader[iHeaderPos+11] != 0x46 &&		// Float
								abHeader[iHeaderPos+11] != 0x42 &&		// Double
								abHeader[iHeaderPos+11] != 0x50 &&		// Picture
								abHeader[iHeaderPos+11] != 0x59 &&		// Currency
								abHeader[iHeaderPos+11] != 0x54 &&		// DateTime
								abHeader[iHeaderPos+11] != 0x49 &&		// Integer
								abHeader[iHeaderPos+11] != 0x4F &&		// Double
								abHeader[iHeaderPos+11] != 0x2B && 	// Broken Access <1.1
								abHeader[iHeaderPos+11] != 0x30)		// Blob
							{
								stats.ErrMsg = "Field types must be Character, Numeric, Date, Logical, Float, Double, Currency, DateTime, or Integer.";
								stats.ErrNo = 120;
								return 120;
							}
						}
						else
						{
							if (abHeader[iHeaderPos+11] != 0x43 && abHeader[iHeaderPos+11] != 0x4E && abHeader[iHeaderPos+11] != 0x44 && abHeader[iHeaderPos+11] != 0x4C)
							{
								stats.ErrMsg = "Field types must be Character, Numeric, Date or Logical.";
								stats.ErrNo = 120;
								return 120;
							}
						}
						iFldCount++;
						iFldLen += abHeader[iHeaderPos+16];
						if (iFldCount > 254)
						{
							stats.ErrMsg = "Field count exceeds DBF maximum, or field headers are corrupt.";
							stats.ErrNo = 109;
							return 109;
						}
						if (!Char.IsLetter((char)abHeader[32+iHeaderPos]) && abHeader[32+iHeaderPos] != '_')
						{
							iHeaderPos += 32;
							iBytesRead -= 32;
							break;
						}
						iHeaderPos += 32;
						iBytesRead -= 32;
					}
					if (iFldLen > iRecLen)
					{
						stats.ErrMsg = "Field lengths exceed record length.";
						stats.ErrNo = 111;
						return 111;
					}
					// Minimum header is the 32-byte prefix, 32 bytes per field and a terminator
					// byte; with 5 fields that is 193, and any larger declared size passes because
					// extra header bytes are allowed.
					int iHdrStrucSize = 32 + iFldCount*32 + 1;	// can't include backlink information because we don't know it yet and will lead to loop if included.
					if (iHdrSize < iHdrStrucSize)
					{
						stats.ErrMsg = "Header structure length does not look correct.";
						stats.ErrNo = 109;
						return 109;
					}
					int iCalculatedSize = iHdrSize + iRecCnt*iRecLen + 1;
					if (iCalculatedSize != oIn.Length && iCalculatedSize-1 != oIn.Length)
					{
						stats.ErrMsg = "File size differs from calculated file size.";
						stats.ErrNo = 109;
						return 109;
					}
				}
				else
				{
					stats.ErrMsg = "Not enough bytes to constitute a valid header.";
					stats.ErrNo = 109;
					return 109;
				}
			}
			catch(Exception e)
			{
				stats.ErrMsg = e.Message;
				if (options.Verbose) stats.ErrMsg += "\r\n" + e.StackTrace;
				stats.ErrNo = 1;
				return 1;
			}
			finally
			{
				oIn.Close();
			}
			return 0;
		}

		/// <summary>
		/// Builds column statistics from the DBF field list without reading records. Each field's
		/// length, name, type and precision becomes an output column, a clone of each becomes an
		/// input column, and columns from Options.AppendFields are then added. Record length totals
		/// are derived, default names are applied, and the report is generated unless only
		/// sampling. Returns 0, a reader error number, or 1 on exception.
		/// </summary>
		public int AnalyzeXBase3()
		{
			DbfReader oDbf = new DbfReader(Options.InputFile);
			if (oDbf == null)
			{
				Stats.ErrMsg = "Could not create DBF Reader";
				Stats.ErrNo = 1;
				return 1;
			}
			if (oDbf.ErrNo != 0)
			{
				Stats.ErrNo = oDbf.ErrNo;
				Stats.ErrMsg = oDbf.ErrMsg;
				return Stats.ErrNo;
			}
			oDbf.Header.IgnoreDeleted = false;

			try
			{
				int i = 0;
				int iMaxFields = oDbf.Header.Fields.Count;

				// A fresh array replaces any left from an earlier analysis.
				Stats.FirstMaxRow = new Int32[1024];

				// Replaces any earlier RecStats, so column stats from a previous input file do not
				// carry over.
				Stats.RecStats = new RecordStats(iMaxFields);		// set up RecordStats Object to keep Field Statistics
				for (i = 0; i < iMaxFields; i++)
				{
					Stats.RecStats.OutputColumnStats[i].Width = oDbf.Header.Fields[i].FieldLength;
					Stats.RecStats.OutputColumnStats[i].InputWidth = oDbf.Header.Fields[i].FieldLength;
					Stats.RecStats.OutputColumnStats[i].ColumnName = oDbf.Header.Fields[i].FieldName;
					Stats.RecStats.OutputColumnStats[i].FieldDataType = oDbf.Header.Fields[i].FieldType;
					Stats.RecStats.OutputColumnStats[i].FieldPrecision = oDbf.Header.Fields[i].FieldPrecision;
					Stats.RecStats.OutputColumnStats[i].RecordCount = oDbf.Header.RecordCount;
				}
				// Input stats are cloned before appended columns are added, so InputColumnStats
				// holds only the fields present in the DBF file, indexed by their input position.
				Stats.RecStats.InputColumnStats.Clear();
				foreach (RecordColumnStats prcs in Stats.RecStats.OutputColumnStats)
				{
					prcs.OrigColumnName = prcs.ColumnName;
					Stats.RecStats.InputColumnStats.Add(prcs.Clone());
				}

				// The spec is comma-separated entries of the form
				// name:typeWidth.precision:N:default. For example "SEQ:N10.2:N" gives column SEQ
				// of type N, width 10, precision 2, numbered. Entries with fewer than two colon
				// pieces are skipped silently.
				if (Options.AppendFields.Length > 0)
				{
					string[] sAppends = Options.AppendFields.Split(",".ToCharArray(),1024);
					for (i = 0; i < sAppends.Length; i++)
					{
						// Splitting into at most 4 pieces leaves any further colons inside the
						// default value.
						string[] sPieces = sAppends[i].Split(":".ToCharArray(),4);
						if (sPieces != null && sPieces.Length >= 2)
						{
							RecordColumnStats ORCS = new RecordColumnStats();
							ORCS.Appended = true;
							for (int ii=0; ii<sPieces.Length; ii++)
							{
								switch (ii)
								{
									case 0:		// append field name
										ORCS.ColumnName = sPieces[ii].Trim();
										break;
									case 1:		// datatype settings
										string sDataType = "";
										if (sPieces[ii] != null && sPieces[ii].Trim().Length > 0)
										{
											sPieces[ii] = sPieces[ii].Trim();
											// Leading non-digit characters form the type letters,
											// and the remaining digits are the width; "CODE:5" has
											// no letters, so the type falls back to "C" with width
											// 5.
											while (sPieces[ii].Length > 0 && !Char.IsDigit(sPieces[ii], 0))
											{
												sDataType += sPieces[ii].Substring(0,1);
												sPieces[ii] = sPieces[ii].Remove(0,1);
											}
											if (sDataType.Length < 1)
												sDataType = "C";
											ORCS.FieldDataType = sDataType.ToFieldType();
											if (sPieces[ii].Length > 0)
											{
												string[] sWidths = sPieces[ii].Split(".".ToCharArray(), 2);
												if (sWidths != null && sWidths.Length >= 1)
												{
													// A width or precision that is not an integer makes
													// Convert.ToInt32 throw, which ends the analysis
													// with return code 1.
													ORCS.Width = Convert.ToInt32(sWidths[0]);
													if (sWidths.Length > 1)
														ORCS.FieldPrecision = Convert.ToInt32(sWidths[1]);
												}
											}
										}
										break;
									case 2:		// numbered setting
										// Any N in the third piece, in either case, marks the
										// column for sequential numbering on write.
										if (sPieces[ii].ToUpper().IndexOf("N") >= 0)
											ORCS.Numbered = true;
										break;
									case 3:		// default value
										ORCS.DefaultValue = sPieces[ii];
										break;
								}
							}
							// An entry without a name or with zero width is not added; ErrNo
							// becomes -1 and the message is appended, but analysis continues and
							// still returns 0.
							if (ORCS.ColumnName.Length > 0 && ORCS.Width > 0)
							{
								Stats.RecStats.AddColumn(ORCS, false);
							}
							else
							{
								Stats.ErrMsg += "Appended column does not meet minimum requirements";
								Stats.ErrNo = -1;
							}
						}
					}
				}

				Stats.RecStats.NonemptyColumns = 0;
				Stats.RecStats.RecordLengthTruncated = 0;
				Stats.RecStats.RecordLengthFound = 0;
				// For widths 10, 300 and 0 this yields 2 nonempty columns, a truncated length of
				// 10 + 254 + 0 = 264 and a found length of 310.
				for (i = 1; i <= Stats.RecStats.OutputColumnStats.Count; i++)
				{
					Stats.RecStats.NonemptyColumns += (Stats.RecStats.OutputColumnStats[i-1].Width > 0) ? 1 : 0;
					Stats.RecStats.RecordLengthTruncated += (Stats.RecStats.OutputColumnStats[i-1].Width <= 254) ? Stats.RecStats.OutputColumnStats[i-1].Width : 254;
					Stats.RecStats.RecordLengthFound += Stats.RecStats.OutputColumnStats[i-1].Width;
				}
				Stats.NumberOfColumns = Stats.RecStats.OutputColumnStats.Count;
				// The truncated length is used only for DBF output with TruncateData set. Unless
				// blank columns are omitted, one byte is added for each original column that is
				// empty.
				Stats.RecStats.RecordLength = (Options.OutputFileType == FileType.FileTypeCodes.DBF && Options.DbfOptions.TruncateData ? Stats.RecStats.RecordLengthTruncated : Stats.RecStats.RecordLengthFound)
					+ (Options.OmitBlankColumns? 0 : Stats.RecStats.OutputColumnStats.OriginalColumnCount() - Stats.RecStats.OutputColumnStats.OriginalNonemptyColumns());
				DefaultFieldnames(Stats);

				if (!Options.AnalysisOptions.SampleOnly) // not sample only
					Stats.GenerateReport(Options);
			}
			catch (Exception oEx)
			{
				Stats.ErrMsg = oEx.Message;
				if (Options.Verbose) Stats.ErrMsg += "\r\n" + oEx.StackTrace;
				Stats.ErrNo = 1;
				return 1;
			}
			finally
			{
				// Runs after a successful analysis as well as after an exception.
				oDbf.Close();
				oDbf.Dispose();
			}

			return 0;
		}

		/// <summary>
		/// Same steps as AnalyzeXBase3, applied to VFP files; the reader supplies the wider VFP
		/// field types, and the column stats and appended-column rules are identical.
		/// </summary>
		public int AnalyzeXBaseVFP()
		{
			DbfReader oDbf = new DbfReader(Options.InputFile);
			if (oDbf == null)
			{
				Stats.ErrMsg = "Could not create DBF Reader";
				Stats.ErrNo = 1;
				return 1;
			}
			if (oDbf.ErrNo != 0)
			{
				Stats.ErrNo = oDbf.ErrNo;
				Stats.ErrMsg = oDbf.ErrMsg;
				return Stats.ErrNo;
			}
			oDbf.Header.IgnoreDeleted = false;

			try
			{
				int i = 0;
				int iMaxFields = oDbf.Header.Fields.Count;

				Stats.FirstMaxRow = new Int32[1024];

				Stats.RecStats = new RecordStats(iMaxFields);		// set up RecordStats Object to keep Field Statistics
				for (i = 0; i < iMaxFields; i++)
				{
					Stats.RecStats.OutputColumnStats[i].Width = oDbf.Header.Fields[i].FieldLength;
					Stats.RecStats.OutputColumnStats[i].InputWidth = oDbf.Header.Fields[i].FieldLength;
					Stats.RecStats.OutputColumnStats[i].ColumnName = oDbf.Header.Fields[i].FieldName;
					Stats.RecStats.OutputColumnStats[i].FieldDataType = oDbf.Header.Fields[i].FieldType;
					Stats.RecStats.OutputColumnStats[i].FieldPrecision = oDbf.Header.Fields[i].FieldPrecision;
					Stats.RecStats.OutputColumnStats[i].RecordCount = oDbf.Header.RecordCount;
				}
				Stats.RecStats.InputColumnStats.Clear();
				foreach (RecordColumnStats prcs in Stats.RecStats.OutputColumnStats)
				{
					prcs.OrigColumnName = prcs.ColumnName;
					Stats.RecStats.InputColumnStats.Add(prcs.Clone());
				}

                if (Options.AppendFields.Length > 0)
				{
					string[] sAppends = Options.AppendFields.Split(",".ToCharArray(),1024);
					for (i = 0; i < sAppends.Length; i++)
					{
						string[] sPieces = sAppends[i].Split(":".ToCharArray(),4);
						if (sPieces != null && sPieces.Length >= 2)
						{
							RecordColumnStats ORCS = new RecordColumnStats();
							ORCS.Appended = true;
							for (int ii=0; ii<sPieces.Length; ii++)
							{
								switch (ii)
								{
									case 0:		// append field name
										ORCS.ColumnName = sPieces[ii].Trim();
										break;
									case 1:		// datatype settings
										string sDataType = "";
										if (sPieces[ii] != null && sPieces[ii].Trim().Length > 0)
										{
											sPieces[ii] = sPieces[ii].Trim();
											while (sPieces[ii].Length > 0 && !Char.IsDigit(sPieces[ii], 0))
											{
												sDataType += sPieces[ii].Substring(0,1);
												sPieces[ii] = sPieces[ii].Remove(0,1);
											}
											if (sDataType.Length < 1)
												sDataType = "C";
											ORCS.FieldDataType = sDataType.ToFieldType();
											if (sPieces[ii].Length > 0)
											{
												string[] sWidths = sPieces[ii].Split(".".ToCharArray(), 2);
												if (sWidths != null && sWidths.Length >= 1)
												{
													ORCS.Width = Convert.ToInt32(sWidths[0]);
													if (sWidths.Length > 1)
														ORCS.FieldPrecision = Convert.ToInt32(sWidths[1]);
												}
											}
										}
										break;
									case 2:		// numbered setting
										if (sPieces[ii].ToUpper().IndexOf("N") >= 0)
											ORCS.Numbered = true;
										break;
									case 3:		// default value
										ORCS.DefaultValue = sPieces[ii];
										break;
								}
							}
							if (ORCS.ColumnName.Length > 0 && ORCS.Width > 0)
							{
								Stats.RecStats.AddColumn(ORCS, false);
							}
							else
							{
								Stats.ErrMsg += "Appended column does not meet minimum requirements";
								Stats.ErrNo = -1;
							}
						}
					}
				}

				Stats.RecStats.NonemptyColumns = 0;
				Stats.RecStats.RecordLengthTruncated = 0;
				Stats.RecStats.RecordLengthFound = 0;
				for (i = 1; i <= Stats.RecStats.OutputColumnStats.Count; i++)
				{
					Stats.RecStats.NonemptyColumns += (Stats.RecStats.OutputColumnStats[i-1].Width > 0) ? 1 : 0;
					Stats.RecStats.RecordLengthTruncated += (Stats.RecStats.OutputColumnStats[i-1].Width <= 254) ? Stats.RecStats.OutputColumnStats[i-1].Width : 254;
					Stats.RecStats.RecordLengthFound += Stats.RecStats.OutputColumnStats[i-1].Width;
				}
				Stats.NumberOfColumns = Stats.RecStats.OutputColumnStats.Count;
				Stats.RecStats.RecordLength = (Options.OutputFileType == FileType.FileTypeCodes.DBF && Options.DbfOptions.TruncateData ? Stats.RecStats.RecordLengthTruncated : Stats.RecStats.RecordLengthFound)
					+ (Options.OmitBlankColumns? 0 : Stats.RecStats.OutputColumnStats.OriginalColumnCount() - Stats.RecStats.OutputColumnStats.OriginalNonemptyColumns());
				DefaultFieldnames(Stats);

				if (!Options.AnalysisOptions.SampleOnly) // not sample only
					Stats.GenerateReport(Options);
			}
			catch (Exception oEx)
			{
				Stats.ErrMsg = oEx.Message;
				if (Options.Verbose) Stats.ErrMsg += "\r\n" + oEx.StackTrace;
				Stats.ErrNo = 1;
				return 1;
			}
			finally
			{
				oDbf.Close();
				oDbf.Dispose();
			}

			return 0;
		}

		/// <summary>
		/// dBase III files take the same SQLite path as VFP files.
		/// </summary>
		public int XBase3ToSQLite(string sTableName)
		{
			return XBaseToSQLite(sTableName);
		}

		/// <summary>
		/// Recreates the target table and optionally a companion structure table named tableName.s,
		/// then copies records through XBaseToSQLiteWrite. It requires Stats.RecStats from a prior
		/// analysis; without one the access throws and the method returns 1. If no output file is
		/// set, nothing is written and 0 is returned.
		/// </summary>
		public int XBaseToSQLite(string sTableName)
		{
			this.Stats.RecordsConverted = 0;
			SolleVo.Data.Dbf.DbfReader oDbf = new SolleVo.Data.Dbf.DbfReader(Options.InputFile);
			if (oDbf == null)
			{
				Stats.ErrMsg = "Could not create DBF Reader";
				Stats.ErrNo = 1;
				return 1;
			}
			if (oDbf.ErrNo != 0)
			{
				Stats.ErrNo = oDbf.ErrNo;
				Stats.ErrMsg = oDbf.ErrMsg;
				return Stats.ErrNo;
			}
			oDbf.Header.IgnoreDeleted = false;

			try
			{
				int iMaxCol = Stats.RecStats.OutputColumnStats.Count;
				int c = 1;
				// Every column mapped to an input field must have one of the listed types; any
				// other type returns 121 before the database is touched. Appended columns have
				// InputPosition below zero and skip this check.
				while (c <= iMaxCol)
				{
					if (Stats.RecStats.OutputColumnStats[c-1].InputPosition >= 0)
					{
						switch (oDbf.Header.Fields[Stats.RecStats.OutputColumnStats[c-1].InputPosition].FieldType)
						{
							case FieldType.Character:
							case FieldType.Numeric:
							case FieldType.Boolean:
							case FieldType.Date:
							case FieldType.Blob:
							case FieldType.DateTime:
							case FieldType.Double:
							case FieldType.Integer:
							case FieldType.Currency:
							case FieldType.Float:
								c++;
								continue;
							default:
								oDbf.Close();
								Stats.ErrMsg = "Unsupported field type";
								Stats.ErrNo = 121;
								return 121;
						}
					}
					c++;
				}

				if (Options.OutputFile.Length > 0)
				{
					// Unless blank columns are omitted, each zero-width column is widened to 1 and
					// counted, so it appears in CREATE TABLE and in the INSERT instead of being
					// left out.
					if (Options.OmitBlankColumns == false)
					{
						for (c = 1; c <= iMaxCol; c++)
						{
							if (Stats.RecStats.OutputColumnStats[c-1].Width < 1)	// width one is created since there can, in fact, be width zero in output file.
							{
								Stats.RecStats.OutputColumnStats[c-1].Width = 1;
								Stats.RecStats.RecordLengthFound++;
								Stats.RecStats.NonemptyColumns++;	// important to let system know that this is not really an empty column
							}
						}
					}

					SQLiteConnection oOCnn = ConvertBase.OpenConnection(Options.OutputFile);
					SQLiteCommand oCmd = new SQLiteCommand(oOCnn);
					try
					{
						// SQLite applies a page size only before the database file gets its first
						// content, so this has no effect on a file that already holds tables.
						oCmd.CommandText = "PRAGMA page_size = 32768";
						oCmd.ExecuteNonQuery();

						c = 1;
						// Names are double-quoted with embedded quotes doubled by QuoteName, so a
						// table named a"b becomes "a""b".
						oCmd.CommandText = @"DROP TABLE IF EXISTS """ + QuoteName(sTableName) + @"""";
						oCmd.ExecuteNonQuery();
						if (Options.SQLiteOptions.CreateSQLiteStructureTable)
						{
							oCmd.CommandText = @"DROP TABLE IF EXISTS """ + QuoteName(sTableName) + @".s""";
							oCmd.ExecuteNonQuery();
							oCmd.CommandText = @"CREATE TABLE """ + QuoteName(sTableName) + @".s"" (columnpos INTEGER, columnname TEXT, origname TEXT, columntype TEXT, xbasetype TEXT, length INTEGER, precision INTEGER, fillcnt INTEGER, recordcnt INTEGER)";
							oCmd.ExecuteNonQuery();
						}

						string sSql;
						sSql = @"CREATE TABLE """ + QuoteName(sTableName) + @""" (";
						SQLiteCommand oStrucCmd = new SQLiteCommand(oOCnn);
						// The INSERT uses positional placeholders, so values bind in the order the
						// parameters are added below, not by their variable names.
						string strucSql = @"INSERT INTO """ + QuoteName(sTableName) + @".s"" (columnpos, columnname, origname, columntype, xbasetype, length, precision, fillcnt, recordcnt) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";
						oStrucCmd.CommandText = strucSql;
						SQLiteParameter strCpos = oStrucCmd.CreateParameter();
						SQLiteParameter strCname = oStrucCmd.CreateParameter();
						SQLiteParameter strOname = oStrucCmd.CreateParameter();
						SQLiteParameter strXbType = oStrucCmd.CreateParameter();
						SQLiteParameter strCtype = oStrucCmd.CreateParameter();
						SQLiteParameter strWidth = oStrucCmd.CreateParameter();
						SQLiteParameter strPrec = oStrucCmd.CreateParameter();
						SQLiteParameter strFillCt = oStrucCmd.CreateParameter();
						SQLiteParameter strRecCt = oStrucCmd.CreateParameter();
						oStrucCmd.Parameters.Add(strCpos);
						oStrucCmd.Parameters.Add(strCname);
						oStrucCmd.Parameters.Add(strOname);
						// The type-name parameter is added before the xBase-type parameter to
						// match the columntype, xbasetype order of the INSERT.
						oStrucCmd.Parameters.Add(strCtype);
						oStrucCmd.Parameters.Add(strXbType);
						oStrucCmd.Parameters.Add(strWidth);
						oStrucCmd.Parameters.Add(strPrec);
						oStrucCmd.Parameters.Add(strFillCt);
						oStrucCmd.Parameters.Add(strRecCt);

						c = 1;
						while (c <= iMaxCol)
						{
							// Zero-width columns are left out of both CREATE TABLE and the
							// structure table.
							if (Stats.RecStats.OutputColumnStats[c-1].Width > 0)
							{
								if (!sSql.EndsWith("(")) sSql += @", ";
								switch (Stats.RecStats.OutputColumnStats[c-1].FieldDataType)
								{
									// Logical becomes INTEGER; Numeric, Double, Currency and Float
									// become REAL; Date, DateTime, Character, Memo and any other
									// type become TEXT.
									case FieldType.Logical:
										sSql += @"""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @""" INTEGER";
										break;
									case FieldType.Integer:
										// An integer primary key becomes INTEGER PRIMARY KEY, with
										// AUTOINCREMENT added only when the SQLite option asks for
										// it.
										if (Stats.RecStats.OutputColumnStats[c-1].IntegerPrimaryKey)
										{
											if (Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey)
												sSql += @"""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @""" INTEGER PRIMARY KEY AUTOINCREMENT";
											else
												sSql += @"""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @""" INTEGER PRIMARY KEY";
										}
										else
											sSql += @"""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @""" INTEGER";
										break;
									case FieldType.Numeric:
									case FieldType.Double:
									case FieldType.Currency:
									case FieldType.Float:
										sSql += @"""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @""" REAL";
										break;
									case FieldType.Date:
										sSql += @"""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @""" TEXT";
										break;
									case FieldType.DateTime:
										sSql += @"""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @""" TEXT";
										break;
									case FieldType.Character:
									case FieldType.Memo:
									default:
										sSql += @"""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @""" TEXT";
										break;
								}
								// Each structure row records the column's 1-based output position,
								// so skipped zero-width columns leave gaps in columnpos.
								strCpos.Value = c.ToString();
								strCname.Value = Stats.RecStats.OutputColumnStats[c-1].ColumnName;
								strOname.Value = Stats.RecStats.OutputColumnStats[c-1].ColumnName;
								if (Stats.RecStats.OutputColumnStats[c-1].InputPosition >= 0)
								{
									strCtype.Value = Stats.RecStats.OutputColumnStats[c-1].FieldDataType.SqlTypeName();
									strXbType.Value = Stats.RecStats.OutputColumnStats[c-1].FieldDataType.ToChar().ToString();
									strPrec.Value = Stats.RecStats.OutputColumnStats[c-1].FieldPrecision;
								}
								else
								{
									strCtype.Value = Stats.RecStats.OutputColumnStats[c-1].FieldDataType.SqlTypeName();
									strXbType.Value = Stats.RecStats.OutputColumnStats[c-1].FieldDataType.ToChar().ToString();
									strPrec.Value = Stats.RecStats.OutputColumnStats[c-1].FieldPrecision;
								}
								strWidth.Value = Stats.RecStats.OutputColumnStats[c-1].Width.ToString();
								strFillCt.Value = Stats.RecStats.OutputColumnStats[c-1].FillCount.ToString();
								strRecCt.Value = Stats.RecStats.OutputColumnStats[c-1].RecordCount.ToString();

								// The parameters are filled either way; the structure row is only
								// inserted when the structure table exists.
								if (Options.SQLiteOptions.CreateSQLiteStructureTable)
									oStrucCmd.ExecuteNonQuery();
							}
							c++;
						}
						oStrucCmd.Dispose();
						oCmd.CommandText = sSql + ")";
						oCmd.ExecuteNonQuery();
					}
					finally
					{
						oCmd.Dispose();
						// The schema connection is closed before the writer opens its own
						// connection to the same file.
						oOCnn.Close();
						oOCnn.Dispose();
					}
					// The reader has not been advanced yet, so the writer starts from the first
					// record.
					XBaseToSQLiteWrite(ref oDbf, sTableName, iMaxCol);
				}
			}
			catch (Exception oEx)
			{
				Stats.ErrMsg = oEx.Message;
				if (Options.Verbose) Stats.ErrMsg += "\r\n" + oEx.StackTrace;
				Stats.ErrNo = 1;
				return 1;
			}
			finally
			{
				oDbf.Close();
				oDbf.Dispose();
			}
			return 0;
		}

		/// <summary>
		/// Adds records to an existing table without dropping it. It requires analysis stats,
		/// checks the file's columns against the table with ValidateSQLiteAppendStructure, and
		/// continues numbered columns from the highest stored value. Returns 0, 121 for an
		/// unsupported field type, or 1 if a mismatch or any other exception occurs.
		/// </summary>
		public int XBaseAppendToSQLite(string sTableName)
		{
			this.Stats.RecordsConverted = 0;
			SolleVo.Data.Dbf.DbfReader oDbf = new SolleVo.Data.Dbf.DbfReader(Options.InputFile);
			if (oDbf == null)
			{
				Stats.ErrMsg = "Could not create DBF Reader";
				Stats.ErrNo = 1;
				return 1;
			}
			if (oDbf.ErrNo != 0)
			{
				Stats.ErrNo = oDbf.ErrNo;
				Stats.ErrMsg = oDbf.ErrMsg;
				return Stats.ErrNo;
			}
			oDbf.Header.IgnoreDeleted = false;

			try
			{
				int iMaxCol = Stats.RecStats.OutputColumnStats.Count;
				int c = 1;

				while (c <= iMaxCol)
				{
					if (Stats.RecStats.OutputColumnStats[c-1].InputPosition >= 0)
					{
						switch (oDbf.Header.Fields[Stats.RecStats.OutputColumnStats[c-1].InputPosition].FieldType)
						{
							case FieldType.Character:
							case FieldType.Numeric:
							case FieldType.Boolean:
							case FieldType.Date:
							case FieldType.Blob:
							case FieldType.DateTime:
							case FieldType.Double:
							case FieldType.Integer:
							case FieldType.Currency:
							case FieldType.Float:
								c++;
								continue;
							default:
								oDbf.Close();
								Stats.ErrMsg = "Unsupported field type";
								Stats.ErrNo = 121;
								return 121;
						}
					}
					c++;
				}

				if (Options.OutputFile.Length > 0)
				{
					if (Options.OmitBlankColumns == false)
					{
                        for (c = 1; c <= iMaxCol; c++)
						{
							if (Stats.RecStats.OutputColumnStats[c-1].Width < 1)	// width one is created since there can, in fact, be width zero in output file.
							{
								Stats.RecStats.OutputColumnStats[c-1].Width = 1;
								Stats.RecStats.RecordLengthFound++;
								Stats.RecStats.NonemptyColumns++;	// important to let system know that this is not really an empty column
							}
						}
					}

					int iStartIdx = 1;
					SQLiteConnection oOCnn = ConvertBase.OpenConnection(Options.OutputFile);
					try
					{
						c = 1;
						if (ConvertBase.ValidateSQLiteAppendStructure(Options, Stats, sTableName, iMaxCol) == false)
						   throw new Exception("Input file structure does not match existing database structure.");

						// Only columns of positive width that are either auto-increment integer
						// primary keys or numbered non-key columns take part in the continuation.
						for (c = 1; c <= iMaxCol; c++)
							if (Stats.RecStats.OutputColumnStats[c-1].Width > 0 &&
								((Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey && Stats.RecStats.OutputColumnStats[c-1].IntegerPrimaryKey) ||
								(!Stats.RecStats.OutputColumnStats[c-1].IntegerPrimaryKey && Stats.RecStats.OutputColumnStats[c-1].Numbered)))
							{
								// ifnull turns an empty table's NULL maximum into 0.
								using (SQLiteCommand oMaxCmd = new SQLiteCommand(@"SELECT ifnull(max(""" + QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @"""), 0) FROM """ + QuoteName(sTableName) + @"""", oOCnn))
								{
									Int32 iIdx = 1;

									if (oMaxCmd.ExecuteScalar() != null) iIdx = Convert.ToInt32(oMaxCmd.ExecuteScalar());
									// With a stored maximum of 41, LastNumberedVal becomes 41 and
									// the first written record gets 42; a maximum of 0 is below
									// iStartIdx, so the existing LastNumberedVal is kept.
									if (iIdx >= iStartIdx) Stats.RecStats.OutputColumnStats[c-1].LastNumberedVal = iIdx;
								}
							}
					}
					finally
					{
						oOCnn.Close();
						oOCnn.Dispose();
					}
					XBaseToSQLiteWrite(ref oDbf, sTableName, iMaxCol);
				}
			}
			catch (Exception oEx)
			{
				Stats.ErrMsg = oEx.Message;
				if (Options.Verbose) Stats.ErrMsg += "\r\n" + oEx.StackTrace;
				Stats.ErrNo = 1;
				return 1;
			}
			finally
			{
				oDbf.Close();
				oDbf.Dispose();
			}
			return 0;
		}

		/// <summary>
		/// Builds one positional INSERT for all output columns of positive width and runs it once
		/// per non-empty record.
		/// </summary>
		private int XBaseToSQLiteWrite(ref SolleVo.Data.Dbf.DbfReader oDbf, string sTableName, int iNumOutputCols)
		{
			int c = 1;
			// All inserts share one transaction that is committed only at the end; if an exception
			// escapes, disposing the uncommitted transaction rolls it back, so no partial rows
			// remain.
			using (SQLiteConnection oOCnn = ConvertBase.OpenConnection(Options.OutputFile))
			using (SQLiteTransaction oTrans = oOCnn.BeginTransaction())
			using (SQLiteCommand oCmd = new SQLiteCommand(oOCnn))
			{
				string sSqlOut = @"INSERT INTO """ + QuoteName(sTableName) + @""" (";
				string sValOut = "";
				for (c = 1; c <= iNumOutputCols; c++)
				{
					// Columns of width 0 are not in the table, as CREATE TABLE leaves them out.
					if (Stats.RecStats.OutputColumnStats[c-1].Width < 1) continue;
					if (!sSqlOut.EndsWith("("))
					{
						sSqlOut += ", ";
						sValOut += ", ";
					}
					sSqlOut += @"""" +  QuoteName(Stats.RecStats.OutputColumnStats[c-1].ColumnName) + @"""";
					// A character column narrowed below its input width is cut in SQL; with width
					// 20 and input width 40 the placeholder becomes substr(?, 1, 20).
					if (Stats.RecStats.OutputColumnStats[c-1].Width < Stats.RecStats.OutputColumnStats[c-1].InputWidth &&
						Stats.RecStats.OutputColumnStats[c-1].FieldDataType == FieldType.Character)
						sValOut += "substr(?, 1, " + Stats.RecStats.OutputColumnStats[c-1].Width.ToString() + ")";
					else
						sValOut += "?";
				}
				sSqlOut += ") VALUES (" + sValOut + ")";
				oCmd.CommandText = sSqlOut;

				// One parameter per output column; only those of positive width are bound, in the
				// same order as the column list.
				SQLiteParameter[] oParam = new SQLiteParameter[iNumOutputCols];
				// Every output column gets a parameter so it can be indexed by column, but
				// zero-width columns are not attached to the command, keeping the bound parameters
				// aligned with the column list.
				for (c = 1; c <= iNumOutputCols; c++)
				{
					oParam[c-1] = new SQLiteParameter();
					if (Stats.RecStats.OutputColumnStats[c-1].Width > 0) oCmd.Parameters.Add(oParam[c-1]);
				}

				// Loops once per header record count; each pass reads the next record in file
				// order.
				for (int ir=0; ir<oDbf.Header.RecordCount; ir++)
				{
					bool bIsEmpty = true;
					DbfRecord oRec = oDbf.NextRecord();
					for (int ic = 0; ic < iNumOutputCols; ic++)
					{
						// Non-negative values index the DBF field and InputColumnStats; negative
						// values mark appended columns.
						int iInputPosition = Stats.RecStats.OutputColumnStats[ic].InputPosition;
						object oVal = null;

						if (iInputPosition >= 0)
						{
							try
							{
								// The value is read by the input field's type and then converted
								// to the output column's type, so a column whose output type
								// differs from its DBF type is converted here.
								switch (Stats.RecStats.InputColumnStats[iInputPosition].FieldDataType)
								{
									case FieldType.Integer:
										oVal = oRec.IntegerValue(iInputPosition);
										break;
									case FieldType.Logical:
										oVal = oRec.BooleanValue(iInputPosition);
										break;
									case FieldType.Currency:
										oVal = oRec.CurrencyValue(iInputPosition);
										break;
									case FieldType.Double:
									case FieldType.Float:
										oVal = oRec.DoubleValue(iInputPosition);
										break;
									case FieldType.Date:
										// Blank dates and date-times stay null rather than being
										// converted.
										if (!oRec.IsBlankDate(iInputPosition))
											oVal = oRec.DateValue(iInputPosition).Datetime;
										break;
									case FieldType.DateTime:
										if (!oRec.IsBlankDateTime(iInputPosition))
											oVal = oRec.DbfDateTimeValue(iInputPosition).Datetime;
										break;
									case FieldType.Memo:
									case FieldType.Character:
									default:
										oVal = oRec.Value(iInputPosition);
										break;
								}
							}
							catch (Exception) { oVal = null; }


							oVal = ConvertBase.ToSQLiteFieldType(oVal, Stats.RecStats.OutputColumnStats[ic].FieldDataType, 0L);

							// A record counts as non-empty once any mapped column gives a
							// non-empty string; appended or merge values alone never make a record
							// non-empty.
							if (bIsEmpty)
							{
								if (oVal != null && oVal.ToString().Length > 0)
									bIsEmpty = false;
							}
						}
						else if(Stats.RecStats.OutputColumnStats[ic].Appended &&
								(Stats.RecStats.OutputColumnStats[ic].Numbered ||
								(Stats.RecStats.OutputColumnStats[ic].DefaultValue != null &&
								(Stats.RecStats.OutputColumnStats[ic].DefaultValue.Length > 0))))
						{
							if (Stats.RecStats.OutputColumnStats[ic].Numbered)
							{
								switch (Stats.RecStats.OutputColumnStats[ic].FieldDataType)
								{
									case FieldType.Integer:
										// Numbering uses the record index, including skipped empty
										// records, so with LastNumberedVal 0 the record at index 4
										// gets 5 even if an earlier record was skipped.
										oVal = ir + Stats.RecStats.OutputColumnStats[ic].LastNumberedVal + 1;
										break;
									case FieldType.Double:
									case FieldType.Currency:
									case FieldType.Float:
										oVal = (double)(ir + Stats.RecStats.OutputColumnStats[ic].LastNumberedVal + 1);
										break;
									default:
										oVal = (ir + Stats.RecStats.OutputColumnStats[ic].LastNumberedVal + 1).ToString();
										break;
								}
							}
							else
							{
								oVal = Stats.RecStats.OutputColumnStats[ic].DefaultValue;
								// A default longer than the column is cut; "ABCDEF" in a width-4
								// column becomes "ABCD".
								if (Stats.RecStats.OutputColumnStats[ic].DefaultValue.Length > Stats.RecStats.OutputColumnStats[ic].Width)
									oVal = Stats.RecStats.OutputColumnStats[ic].DefaultValue.Substring(0, Stats.RecStats.OutputColumnStats[ic].Width);
							}

						}
                        else if(Stats.RecStats.OutputColumnStats[ic].FieldDataType == FieldType.Character &&
                                Stats.RecStats.OutputColumnStats[ic].OrigColumnName == "SmartMailerMergeField" &&
								Options.ListOfMergeDefinitions.Count > 0)
						{
							// Every definition whose name matches is evaluated on the record, so
							// when several match, the last one sets the value.
							foreach (MergeDefinition oDef in Options.ListOfMergeDefinitions)
							{
								if (oDef.MergeName == Stats.RecStats.OutputColumnStats[ic].OrigColumnName)
									oVal = oDef.CalculateMergeField(oRec);
							}
						}

						// Each column's parameter is reassigned for every record, so no value
						// carries over from the previous record.
						oParam[ic].Value = oVal;
					}
					// Records whose mapped columns are all empty are neither inserted nor counted
					// in RecordsConverted.
					if (!bIsEmpty)
					{
						// parse city block if necessary
						if (Options.LastLineOptions.ParseCSZFields)
							ConvertBase.ParseCSZField(Options, ref oParam);
						if (Options.LastLineOptions.ParseZipFields)
							ConvertBase.ParseZipField(Options, ref oParam);
						oCmd.ExecuteNonQuery();
						Stats.RecordsConverted++;
						for (c = 1; c <= iNumOutputCols; c++)
						{
							oParam[c-1].Value = "";
						}
					}
				}
				oTrans.Commit();
			}
			return 0;
		}

// helper functions

		private static string QuoteName(string sName)
		{
			// Doubles embedded double quotes for use inside a quoted identifier; null gives an
			// empty string.
			return sName == null ? "" : sName.Replace(@"""", @"""""");
		}

		/// <summary>
		/// XBaseVersion
		/// 
		/// Will peek at the version of the input file.  Returns -1 if the version
		/// cannot be read.
		/// </summary>
		/// <returns>-1 or the version number</returns>

		public DbfVersion XBaseVersion()
		{
			// Unsupported is returned whenever the header cannot be parsed.
			DbfVersion iVersion = DbfVersion.Unsupported;
			// The stream is opened outside the try, so a missing or locked file throws to the
			// caller instead of setting ErrNo.
			FileStream oTmp = new FileStream(this.Options.InputFile, FileMode.Open, FileAccess.Read);

			try
			{
				// On a parse failure, ErrNo is set to 100 with the exception message and the
				// version stays Unsupported.
				DbfHeader dbfH = new DbfHeader(oTmp, true);
				iVersion = dbfH.Version;
			}
			catch(Exception eTmp)
			{
				Stats.ErrMsg = eTmp.Message;
				Stats.ErrNo = 100;
			}
			finally
			{
				oTmp.Close();
				oTmp.Dispose();
			}
			return iVersion;
		}


		/// <summary>
		/// ValidateBasicStructure - should be sufficient for determining whether or not a file is a valid DBF.
		/// </summary>

		public int ValidateBasicStructure()
		{
			// Fox2x, Fox2xMemo and dBASEIIIMemo use the dBase III checks; VFP, VFPAutoIncrement
			// and VFP9 use the VFP checks; any other version returns 121.
			DbfVersion oVersion = this.XBaseVersion();
			if (oVersion == DbfVersion.Fox2x ||
				oVersion == DbfVersion.Fox2xMemo ||
				oVersion == DbfVersion.dBASEIIIMemo)
				return this.XBase3Validate();
			else if (oVersion == DbfVersion.VFP ||
					 oVersion == DbfVersion.VFPAutoIncrement ||
					 oVersion == DbfVersion.VFP9)
				return this.XBaseVFPValidate();

			return 121;
		}

#region IFileConverter Members

		public int DetermineParameters()
		{
			// no special determination necessary for DBF files
			return 0;
		}

		public int AnalyzeContents()
		{
			// Uses the same version routing as ValidateBasicStructure, returning 121 for versions
			// outside both families.
			DbfVersion oVersion = this.XBaseVersion();
			if (oVersion == DbfVersion.Fox2x ||
				oVersion == DbfVersion.Fox2xMemo ||
				oVersion == DbfVersion.dBASEIIIMemo)
				return this.AnalyzeXBase3();
			else if (oVersion == DbfVersion.VFP ||
					 oVersion == DbfVersion.VFPAutoIncrement ||
					 oVersion == DbfVersion.VFP9)
				return this.AnalyzeXBaseVFP();
			return 121;
		}

		public int ConvertFile()
		{
			// DBF output returns 0 without writing anything, SQLite output converts into the
			// configured table, and any other output type throws NotSupportedException.
			DbfVersion oVersion = this.XBaseVersion();
			if (oVersion == DbfVersion.Fox2x ||
				oVersion == DbfVersion.Fox2xMemo ||
				oVersion == DbfVersion.dBASEIIIMemo)
			{
				switch (this.Options.OutputFileType)
				{
					case FileType.FileTypeCodes.DBF:
						return 0;
					case FileType.FileTypeCodes.SQLite:
						return this.XBase3ToSQLite(Options.SQLiteOptions.TableName);
					default:
						throw new NotSupportedException();
				}
			}
			else if (oVersion == DbfVersion.VFP ||
					 oVersion == DbfVersion.VFPAutoIncrement ||
					 oVersion == DbfVersion.VFP9)
			{
				switch (this.Options.OutputFileType)
				{
					case FileType.FileTypeCodes.DBF:
						return 0;
					case FileType.FileTypeCodes.SQLite:
						return this.XBaseToSQLite(Options.SQLiteOptions.TableName);
					default:
						throw new NotSupportedException();
				}
			}
			return 121;
		}

		public int AppendData()
		{
			// Only SQLite supports appending, and no version check is made here; the append path
			// relies on the earlier analysis and the structure check.
			if (this.Options.OutputFileType == FileType.FileTypeCodes.SQLite)
			{
				return this.XBaseAppendToSQLite(Options.SQLiteOptions.TableName);
			}
			else
				throw new NotSupportedException();
		}

#endregion

	} // dbfconvert
}
