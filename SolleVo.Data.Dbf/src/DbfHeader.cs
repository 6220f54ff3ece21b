using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Text;

namespace SolleVo.Data.Dbf
{
    /// <summary>
    /// Database Header
    /// </summary>
    public class DbfHeader : IHeader
    {
        IFieldsCollection IHeader.Fields => Fields;

        public DbfFieldsCollection Fields = new DbfFieldsCollection();
        internal DbfFieldsCollection SystemFields = new DbfFieldsCollection();
        internal int NullFlagsIndex = -1;
        internal int[] NullMap = new int[255];

        public bool IgnoreDeleted = true;

        internal static readonly Encoding DefaultEncoding = GetEncoding(DefaultCodePage);
        private Encoding oEncoding = DefaultEncoding;

        private int iRecordCount;
        private int iRecordCountMax = 1000000000;
        private int iDataOffset;
        private int iRecordLength;

        /// <summary>
        /// Represents the DateTime stamp of most recent header update
        /// </summary>
        public DateTime LastUpdate = DateTime.Now;

        public string BackLink = "";

        private string sErrMsg = "";
        private readonly bool mbVerbose = true;

        public const int DefaultCodePage = 1252;
        public DbfCodePage CodePage;
        public DbfVersion Version = DbfVersion.Fox2x;
        private int iErrNo = 0;

        /// <summary>
        /// Creates a DBF header class, default settings are the lowest common denominator
        /// </summary>
        /// <param name="version">dBase version to use for this header</param>
        public DbfHeader(DbfVersion version, bool throwExceptions)
        {
            StructureLocked = false;
            Version = version;
            ThrowExceptions = throwExceptions;

            Fields.OnFieldsCollectionChange += Fields_OnFieldsCollectionChange;
        }

        private void Fields_OnFieldsCollectionChange(IFieldsCollection fields)
        {
            RecalculateHeader();
        }

        /// <summary>
        /// Build a header based on the given byte array
        /// </summary>
        /// <param name="byHeader"></param>
        public DbfHeader(byte[] byHeader, bool throwExceptions)
        {
            ThrowExceptions = throwExceptions;
            LoadHeaderArray(byHeader);

            Fields.OnFieldsCollectionChange += Fields_OnFieldsCollectionChange;
        }

        /// <summary>
        /// Read database header, record count, and fields
        /// </summary>
        /// <param name="fsDbf"></param>
        public DbfHeader(FileStream fsDbf, bool throwExceptions)
        {
            ThrowExceptions = throwExceptions;
            try
            {
                int n = 0;
                byte[] byHeader = new byte[32];
                fsDbf.Seek(0, SeekOrigin.Begin);
                n = fsDbf.Read(byHeader, 0, 32);
                if (n == 32)
                {
                    LoadHeaderArray(byHeader);

                    int iFcount = 0; // Number of fields loaded
                    n = fsDbf.Read(byHeader, 0, 32);
                    int r = 1; // Offset of field from record start
                    var bZeroFieldOffsets = false; // Field Offsets all zero -> FoxPro bug, cope

                    // Read all field headers
                    // 0X0D = 13 = End of field definitions
                    while ((fsDbf.Position < iDataOffset))
                    {
                        // A field descriptor must start with a letter or an underscore (95).
                        // Anything else, including the 0x0D terminator or a short read, ends the
                        // field list without failing the load.
                        if (n != 32 || (!Char.IsLetter((char)byHeader[0]) && (byHeader[0] != 95)))
                        {
                            // This is not a fatal error as null flags
                            // fields seem to produce the same corruption.
                            break; // Use what we have so far - this may be ok
                        }

                        var fld = new DbfField(byHeader, r);
                        // In VFP tables, a descriptor with type byte '0' and a value of 5 at byte
                        // 18 is taken as the null flags system field. It is tracked by its index
                        // in SystemFields rather than treated as a user field.
                        if (Version.IsVFP() && byHeader[11] == '0' && byHeader[18] == 5)
                        {
                            // Avoid multiple null flags fields - unlikely, but a corruption could
                            // cause the null flags to be misread as a field.
                            if (NullFlagsIndex >= 0)
                            {
                                sErrMsg = "Multiple Null Flags field detected.";
                                iErrNo = (int)ConvertReturnCodes.DBFNotLimitedFeatures3;
                                ThrowIfEnabled(new DbfNotLimitedFeatures3Exception(sErrMsg));
                                break;
                            }

                            // Index into SystemFields
                            NullFlagsIndex = SystemFields.Count;
                        }
                        else
                        {
                            // Test for invalid field types
                            if (Version.IsVFP())
                            {
                                if (fld.FieldType == FieldType.Undefined || fld.FieldType == FieldType.Unassigned)
                                {
                                    sErrMsg = "Field types must be C, N, I, Y, B, D, T or L.";
                                    iErrNo = (int)ConvertReturnCodes.DBFNotLimitedFeatures3;
                                    ThrowIfEnabled(new DbfNotLimitedFeatures3Exception(sErrMsg));
                                    break;
                                }
                            }
                            if (!Version.IsVFP())
                            {
                                if (fld.FieldType.VFPOnly())
                                {
                                    sErrMsg = "Field types must be C, N, D or L.";
                                    iErrNo = (int)ConvertReturnCodes.DBFNotLimitedFeatures3;
                                    ThrowIfEnabled(new DbfNotLimitedFeatures3Exception(sErrMsg));
                                    break;
                                }
                            }
                        }
                        iFcount += 1;
                        if (iFcount > 255) // Academic - 16 bit iDataOffset can't support this
                        {
                            sErrMsg = "Field count exceeds DBF maximum, or BufferWrites headers are corrupt.";
                            iErrNo = (int)ConvertReturnCodes.DBFIncompleteHeader;
                            ThrowIfEnabled(new DbfIncompleteHeaderException(sErrMsg));
                            break;
                        }

                        // 1st field given as having zero offset -> all have zero offsets (except VFP Null flags)
                        if (iFcount == 1 && (fld.FieldOffset != 1))
                        {
                            bZeroFieldOffsets = true;
                        }

                        // Work around for broken FoxPro DBFs - offsets are all zero - rather than delete a file, we'll try it this way
                        if (bZeroFieldOffsets || fld.FieldOffset <= 0)
                        {
                            // r begins at 1 for the delete flag byte and grows by each field's
                            // length. With fields of lengths 10 and 8, the offsets come out as 1
                            // and 11.
                            fld.FieldOffset = r;
                        }

                        // Add to the appropriate collection
                        if (fld.FieldSystem)
                        {
                            SystemFields.Add(fld);
                        }
                        else
                        {
                            Fields.Add(fld);
                        }
                        r += fld.FieldLength;

                        n = fsDbf.Read(byHeader, 0, 32);     // Ready for next record
                    }

                    // Ensure file pointer at start of table data
                    fsDbf.Seek(-(n - 1), SeekOrigin.Current);

                    // Identify null fields 
                    if (NullFlagsIndex >= 0)
                    {
                        mapNullBits();
                    }

                    // Check expected record length versus actual
                    if (r > iRecordLength)
                    {
                        sErrMsg = "Field lengths exceed record length.";
                        iErrNo = (int)ConvertReturnCodes.DBFNotValid;
                        ThrowIfEnabled(new DbfNotValidException(sErrMsg));
                    }
                }
                else
                {
                    sErrMsg = "Not enough bytes to constitute a valid header.";
                    iErrNo = (int)ConvertReturnCodes.DBFIncompleteHeader;
                    ThrowIfEnabled(new DbfIncompleteHeaderException(sErrMsg));
                }
            }
            catch (Exception ex) when (ex is DbfIncompleteHeaderException || ex is DbfNotValidException || ex is DbfNotLimitedFeatures3Exception)
            {
                throw;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message;
                if (mbVerbose)
                {
                    sErrMsg += "\r\n" + ex.StackTrace;
                }

                iErrNo = (int)ConvertReturnCodes.GenericFailure;

                if (ThrowExceptions)
                {
                    if (ex is DbfException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new DbfException(ex.Message);
                    }
                }
                else
                {
                    // When exceptions are off, a load failure closes the caller's stream. The
                    // header keeps whatever it parsed and reports the problem through ErrMsg and
                    // ErrNo.
                    fsDbf.Close();
                    fsDbf.Dispose();
                }
            }

            // The handler is attached only after loading, so adding the loaded fields does not
            // trigger RecalculateHeader. The offsets and record length read from the file are
            // kept.
            Fields.OnFieldsCollectionChange += Fields_OnFieldsCollectionChange;
        }

        private void ThrowIfEnabled(Exception ex)
        {
            if (ThrowExceptions)
            {
                // Capture().Throw() raises the exception with its stack preserved. Callers receive
                // the specific Dbf exception type, not a wrapper.
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }

        public bool StructureLocked { get; set; }

        /// <summary>
        /// Number of records
        /// </summary>
        public int RecordCount
        {
            get { return iRecordCount; }
            set { iRecordCount = value; }
        }

        /// <summary>
        /// Start of records as byte offset
        /// </summary>
        public int DataOffset => iDataOffset;

        /// <summary>
        /// Length of each record (includes 1 byte del marker)
        /// </summary>
        public int RecordLength => iRecordLength;

        /// <summary>
        /// Sets from a number indicating country and language
        /// </summary>
        public Encoding Encoding
        {
            get { return oEncoding; }
            set
            {
                if (!StructureLocked)
                {
                    if (value != null)
                    {
                        oEncoding = value;
                        CodePage = oEncoding.ToDbfCodePage();
                    }
                }
            }
        }

        /// <summary>
        /// The largest number of records that may in total comprise this table
        /// </summary>
        public int RecordCountMax => iRecordCountMax;

        /// <summary>
        /// Error information from header load
        /// </summary>
        public string ErrMsg => sErrMsg;

        public int ErrNo => iErrNo;

        public bool ThrowExceptions { get; set; }

        public void LoadHeaderArray(byte[] byHeader)
        {
            // 0x03 = Database created by FoxBASE in FoxPro 2 or later (not Hi-8 ASCII)
            // 0x30 = Database created by FoxBASE in FoxPro 2 or later (not Hi-8 ASCII) + VFP Database Container (DBC)
            // 0x31 = Database created by FoxBASE in FoxPro 2 or later (not Hi-8 ASCII) + VFP Database Container (DBC) + VFP Auto Increment Field
            // 0xF5 = Database created by FoxBASE in FoxPro 2 or later (not Hi-8 ASCII) + FoxPro2 Memo file
            // 0x83 = Database created by dBase III+ and greater

            switch (byHeader[0])
            {
                case 0x03:
                case 0x30:
                case 0x31:
                case 0x32:
                case 0x83:
                case 0xF5:
                    Version = (DbfVersion)byHeader[0];
                    break;
                default:
                    Version = DbfVersion.Unsupported;
                    sErrMsg = "Not a dBase III(+)/VFP file. Version number something other than 0x03h or 0x30h or 0x31h.";
                    iErrNo = (int)ConvertReturnCodes.DBFNotLimitedFeatures3;
                    ThrowIfEnabled(new DbfNotLimitedFeatures3Exception(sErrMsg));
                    break;
            }

            // Record length
            var r = byHeader[10] + (byHeader[11] * 256);
            if (r < 2)
            {
                sErrMsg = "Record length too short.";
                iErrNo = (int)ConvertReturnCodes.DBFNotLimitedFeatures3;
                ThrowIfEnabled(new DbfNotLimitedFeatures3Exception(sErrMsg));
            }
            // The length is stored even when it was rejected, because with exceptions off the load
            // goes on.
            iRecordLength = r;

            // Data start
            iDataOffset = byHeader[8] + (byHeader[9] * 256);

            // Number of DB records
            var j = byHeader[4] + (byHeader[5] * 256) + (byHeader[6] * 65536) + (byHeader[7] * 16777216);
            // An empty table is legal, so this only records a message and an error number and
            // never throws.
            if (j < 1)
            {
                sErrMsg = "No records in the database.";
                iErrNo = (int)ConvertReturnCodes.DBFNoRecords;
            }
            iRecordCount = j;

            // Encoding value differentiates between ANSI and OEM types
            var (codePage, encoding) = DbfCodePageExtensions.FromCodePageByte(byHeader[29], DefaultEncoding);
            CodePage = codePage;
            this.oEncoding = encoding;
            if (CodePage == DbfCodePage.Unsupported)
            {
                sErrMsg = "Code page is not one of the limited US options.";
                iErrNo = (int)ConvertReturnCodes.DBFNotLimitedFeatures3;
                ThrowIfEnabled(new DbfNotLimitedFeatures3Exception(sErrMsg));
            }

            // Byte 31 must be zero unless the code page byte is 0x1B.
            if (byHeader[31] != 0x00 && byHeader[29] != 0x1B)
            {
                // 0x1B = Don't set yet, until we've checked the VFP header...
                // Header should be null terminated
                sErrMsg = "Header is not correctly null terminated.";
                iErrNo = (int)ConvertReturnCodes.DBFIncompleteHeader;
                ThrowIfEnabled(new DbfIncompleteHeaderException(sErrMsg));
            }
        }

        /// <summary>
        /// Create a copy of the header structure
        /// </summary>
        /// <returns></returns>
        public DbfHeader Clone()
        {
            // First create header
            var hdrReturn = new DbfHeader(Version, ThrowExceptions);
            hdrReturn.Encoding = oEncoding;
            hdrReturn.CodePage = CodePage;

            // Create each field
            foreach (var fld in Fields)
            {
                hdrReturn.AddField(fld.FieldName, fld.FieldType, fld.FieldLength, fld.FieldPrecision, fld.FieldNullable, fld.FieldBinary,
                                   fld.FieldAutoinc, fld.FieldAutoincNext, fld.FieldAutoincStep);
            }

            return hdrReturn;
        }

        /// <summary>
        /// Calculate and return the header length, in bytes
        /// </summary>
        public int HeaderLength
        {
            get
            {
                if (Version.IsVFP())
                {
                    // FoxPro supports extra ("system") fields
                    return Math.Max(32 + (Fields.Count * 32) + (SystemFields.Count * 32) + 1 + 263, iDataOffset);
                }
                // With 3 fields, the size is 32 + 96 + 1 = 129 bytes, or the loaded data offset if
                // that is larger.
                return Math.Max(32 + (Fields.Count * 32) + 1, iDataOffset);
            }
        }

        /// <summary>
        /// Build a byte array to represent this structure
        /// </summary>
        public byte[] HeaderArray
        {
            get
            {
                var byHeader = new byte[HeaderLength];

                // header[0] = type of database
                switch(Version)
                {
                    case DbfVersion.Fox2x:
                        byHeader[0] = 0x03;
                        break;
                    case DbfVersion.VFP:
                        byHeader[0] = 0x30;
                        break;
                    case DbfVersion.VFPAutoIncrement:
                        byHeader[0] = 0x31;
                        break;
                    case DbfVersion.VFP9:
                        byHeader[0] = 0x32;
                        break;
                    case DbfVersion.dBASEIIIMemo:
                        byHeader[0] = 0x83;
                        break;
                    case DbfVersion.Fox2xMemo:
                        byHeader[0] = 0xf5;
                        break;
                }

                // The header stores the year as an offset from 1900 in a single byte, so 2024 is
                // written as 124.
                byHeader[1] = (byte)(LastUpdate.Year - 1900);
                byHeader[2] = (byte)LastUpdate.Month;
                byHeader[3] = (byte)LastUpdate.Day;

                // 4-7 number of records in DBF file
                BitConverter.GetBytes(iRecordCount).CopyTo(byHeader, 4);

                // header[8..9]   = offset from header to 1st record
                // header[8..9]   = total length of header
                BitConverter.GetBytes((short)HeaderLength).CopyTo(byHeader, 8);

                // offset from 32 to 1st field = 8
                // header[10..11] = record length, including del flag
                BitConverter.GetBytes((short)iRecordLength).CopyTo(byHeader, 10);

                // header[29]     = indicates ANSI or OEM file; allows Xn,Xd
                byHeader[29] = (byte)CodePage;

                // Fields
                var fi = 0;
                var si = 0;
                // This merges the two collections in ascending FieldOffset order, so descriptors
                // appear in the same order as their bytes within the record. Slot position is (fi
                // + si) * 32 + 32, which places descriptors contiguously after the 32-byte fixed
                // part.
                while (fi < Fields.Count || si < SystemFields.Count)
                {
                    // Get from regular field collection
                    if (fi < Fields.Count && si < SystemFields.Count)
                    {
                        // Allow system fields to be snuck into the records so long as they are placed last
                        if (Fields[fi].FieldOffset < SystemFields[si].FieldOffset)
                        {
                            Fields[fi].FieldArray.CopyTo(byHeader, (fi * 32) + (si * 32) + 32);
                            fi++;
                        }
                        else
                        {
                            SystemFields[si].FieldArray.CopyTo(byHeader, (fi * 32) + (si * 32) + 32);
                            si++;
                        }
                    }
                    else if (si < SystemFields.Count)
                    {
                        SystemFields[si].FieldArray.CopyTo(byHeader, (fi * 32) + (si * 32) + 32);
                        si++;
                    }
                    else
                    {
                        Fields[fi].FieldArray.CopyTo(byHeader, (fi * 32) + (si * 32) + 32);
                        fi++;
                    }
                }
                // Last byte of header marker
                byHeader[(32) + (Fields.Count * 32) + (SystemFields.Count * 32)] = 0x0D;

                // VFP header terminator plus Backlink
                if (Version.IsVFP())
                {
                    // The back link is written after the 0x0D terminator into the 263-byte VFP
                    // area, using the platform default encoding rather than the table's encoding.
                    Encoding.Default.GetBytes(BackLink.Trim().Substring(0, Math.Min(BackLink.Trim().Length, 262)).ToCharArray()).CopyTo(byHeader, 32 + (Fields.Count * 32) + (SystemFields.Count * 32) + 0x01);
                }

                return byHeader;
            }
        }

        /// <summary> 
        /// Create a new record conforming to this header structure 
        /// </summary> 
        public DbfRecord NewRecord()
        {
            return new DbfRecord(this, false);
        }

        IRecord IHeader.NewRecord() => NewRecord();

        /// <summary>
        /// Returns the record number from the position currently held in the stream.
        /// Returns zero when the record number cannot be determined and/or the position argument is negative.     
        /// The first record starts at zero.
        /// </summary>
        /// <param name="fileStreamPosition">Position in the file stream</param>
        internal long FileStreamRecordNumber(long fileStreamPosition)
        {
            // Any position before the end of the first record maps to record 0. Otherwise the
            // position is divided by the record length after the header. With a header of 129 and
            // a record length of 20, position 169 gives (169 - 129) / 20 = 2.
            if (this.HeaderLength < 1 || this.RecordLength < 1 || fileStreamPosition < 32)
            {
                return 0;
            }

            if (fileStreamPosition < (this.HeaderLength + this.RecordLength))
            {
                return 0;
            }
            else
            {
                return (fileStreamPosition - this.HeaderLength) / this.RecordLength;
            }
        }

        public void AddField(string name, FieldType fieldType, int length, int precision)
        {
            // The binary flag follows the field type's own requirement. Nullable, autoincrement
            // and system are all off.
            AddField(name, fieldType, length, precision, false, fieldType.RequireBinary(), false, 0, 0, false);
        }

        /// <summary>
        /// Add a field to this header structure, an ArgumentException will be thrown if anything is amiss with the field
        /// </summary>
        public void AddField(string name, FieldType fieldType, int length, int precision, bool nullable)
        {
            AddField(name, fieldType, length, precision, nullable, fieldType.RequireBinary(), false, 0, 0, false);
        }

        /// <summary>
        /// Add a field to this header structure, an ArgumentException will be thrown if anything is amiss with the field
        /// </summary>
        public void AddField(string name, FieldType fieldType, int length, int precision, bool nullable, bool binary, bool autoincrement)
        {
            // Autoincrement fields added through this overload start at 1 and step by 1.
            AddField(name, fieldType, length, precision, nullable, binary, autoincrement, 1, 1, false);
        }

        /// <summary>
        /// Add a field to this header structure, an ArgumentException will be thrown if anything is amiss with the field
        /// </summary>
        public void AddField(string name, FieldType fieldType, int length, int precision, bool nullable, bool binary, bool autoincrement, int autoincrement_next, int autoincrement_step)
        {
            AddField(name, fieldType, length, precision, nullable, binary, autoincrement, autoincrement_next, autoincrement_step, false);
        }

        /// <summary>
        /// Add a field to this header structure, an ArgumentException will be thrown if anything is amiss with the field
        /// </summary>
        public void AddField(string name, FieldType fieldType, int length, int precision, bool nullable, bool binary, bool autoincrement, int autoincrement_next, int autoincrement_step, bool system)
        {
            // Calculate field offset
            var fldOffset = 1;

            foreach (var fld in Fields)
            {
                fldOffset += fld.FieldLength;
            }
            // Null flags are excluded
            foreach (var sf in SystemFields)
            {
                if (sf.FieldType != FieldType.Undefined)
                {
                    fldOffset += sf.FieldLength;
                }
            }

            AddField(new DbfField(name, fieldType, length, precision, fldOffset, nullable, binary, autoincrement, autoincrement_next, autoincrement_step, system));
        }

        /// <summary>
        /// Add a field 
        /// </summary>
        public void AddField(DbfField item)
        {
            if (StructureLocked)
            {
                throw new DbfHeaderException("Header structure is locked, cannot add a new field.");
            }

            // There are at most 255 descriptors in total, counting user and system fields.
            if (Fields.Count + SystemFields.Count >= 255)
            {
                throw new DbfHeaderException("Maximum fields per record met, no more fields can be added.");
            }

            // The first nullable field forces a null flags system field, which takes a descriptor
            // slot of its own. So one more slot must still be free.
            if (item.FieldNullable && this.NullFlagsIndex < 0 && (Fields.Count + SystemFields.Count) >= 254)
            {
                throw new DbfHeaderException("Maximum fields per record met, no more fields can be added.");
            }

            if (item.FieldType.VFPOnly() && !Version.IsVFP())
            {
                throw new DbfHeaderException(item.FieldType.GetName() + " fields are not allowed in a non-VFP table.");
            }

            // Set table version
            if (item.FieldType == FieldType.AutoInc && item.FieldAutoinc && Version == DbfVersion.VFP)
            {
                Version = DbfVersion.VFPAutoIncrement;
            }

            // A second null flags field is refused while one already exists.
            if (item.FieldType == FieldType.Undefined && NullFlagsIndex >= 0)
            {
                throw new DbfHeaderException("Table cannot have multiple Null Flag fields.");
            }

            // Only these types are accepted. Other types, including VarBinary added by ReadFmt's Q
            // lines, are rejected here.
            switch (item.FieldType)
            {
                case FieldType.Undefined: // Null flags
                case FieldType.Character: // 'C'
                case FieldType.Numeric: // 'N'
                case FieldType.Logical: // 'L'
                case FieldType.Date: // 'D'
                // VFP extensions
                case FieldType.AutoInc: // 'I'
                case FieldType.CurrencyVfp: // 'Y'
                case FieldType.Double: // 'B'
                case FieldType.Time: // 'T'
                case FieldType.VarChar: // 'V'
                    break;
                default:
                    throw new DbfHeaderException("Undefined field type.");
            }
            // No duplicate names
            foreach (var fld in Fields)
            {
                if (fld.FieldName == item.FieldName)
                {
                    throw new DbfHeaderException("Duplicate fieldname " + item.FieldName + " detected.");
                }
            }
            foreach (var fld in SystemFields)
            {
                if (fld.FieldType != FieldType.Undefined)
                {
                    if (fld.FieldName == item.FieldName)
                    {
                        throw new DbfHeaderException("Duplicate fieldname " + item.FieldName + " detected.");
                    }
                }
            }

            // Isolate null flags into separate list
            if (item.FieldSystem)
            {
                // A system field of type Undefined (a null flags field) is not stored.
                // RecalculateHeader builds that field itself from the nullable count.
                if (item.FieldType != FieldType.Undefined)
                {
                    // The field is rebuilt from its descriptor bytes, so the header holds its own
                    // object and not the caller's.
                    SystemFields.Add(new DbfField(item.FieldArray, item.FieldOffset));
                }
            }
            else
            {
                Fields.Add(new DbfField(item.FieldArray, item.FieldOffset));
            }

            RecalculateHeader();
        }

        /// <summary>
        /// Must be run after all field changes
        /// </summary> 
        public void RecalculateHeader()
        {
            // Count fields that are nullable
            var iNofld = 0;
            foreach (var field in Fields)
            {
                if (field.FieldNullable)
                {
                    iNofld++;
                }
            }
            foreach (var field in SystemFields)
            {
                if (field.FieldNullable)
                {
                    iNofld++;
                }
            }

            // Remove previous nullflags
            if (NullFlagsIndex >= 0)
            {
                // The old null flags field is removed before offsets are reassigned. Otherwise its
                // length would be counted twice once the new one is appended.
                SystemFields.Remove(SystemFields[NullFlagsIndex]);
                NullFlagsIndex = -1;
            }

            // Recalculate field offsets and iRecordLength
            // delete char for each row
            iRecordLength = 1;

            foreach (var field in Fields)
            {
                field.FieldOffset = iRecordLength;
                iRecordLength += field.FieldLength;
            }

            foreach (var field in SystemFields)
            {
                field.FieldOffset = iRecordLength;
                iRecordLength += field.FieldLength;
            }

            // CalcSize our little null bitbuffer...
            if (iNofld > 0)
            {
                // Add nullflags field (array of bits)
                SystemFields.Add(new DbfField("_NullFlags", FieldType.Undefined, (iNofld - 1) / 8 + 1, 0, iRecordLength, false, true, false, 0, 0, true));
                // Calc new record length
                iRecordLength += ((iNofld - 1) / 8 + 1);
                NullFlagsIndex = SystemFields.Count - 1;
            }

            if (iRecordLength > 65500)
            {
                throw new DbfHeaderException("Record length is too large.");
            }

            // The whole file must stay under int.MaxValue bytes, which caps the record count. A
            // record length of 100 with a header of 129 allows 21474835 records. The cap of
            // 1000000000 applies when records are short.
            iRecordCountMax = (int.MaxValue - HeaderLength - 1) / iRecordLength;

            if (iRecordCountMax > 1000000000)
            {
                iRecordCountMax = 1000000000;
            }

            mapNullBits();
        }

        /// <summary>
        /// Take the fields and map a pointer to the actual bytes in null flag field
        /// </summary>
        public void mapNullBits()
        {
            var bitNo = 0;
            // NullMap gives each user field its 1-based bit number within the null flags bytes,
            // counting nullable fields in order. Fields that are not nullable get 0. The array has
            // room for the 255 field maximum.
            for (var j = 0; j < 255; j++)
            {
                // Only user fields are mapped here, while RecalculateHeader also counts nullable
                // system fields when sizing the flags.
                if (j < Fields.Count && Fields[j].FieldNullable)
                {
                    NullMap[j] = ++bitNo;
                }
                else
                {
                    NullMap[j] = 0;
                }
            }
        }

        /// <summary>
        /// Add field to this header 
        /// </summary>
        public void AddField(IField item)
        {
            // This overload uses only the name, type, length and precision. Nullable, binary and
            // autoincrement settings on the source field are dropped.
            AddField(item.FieldName, item.FieldType, item.FieldLength, item.FieldPrecision);
        }

        /// <summary>
        /// Specify .fmt file to read fmt from disk
        /// </summary>
        public void ReadFmtFromFile(string path)
        {
            ReadFmt(System.IO.File.ReadAllText(path));
        }

        /// <summary>
        /// Take formatted text and apply to DBF, text used is
        /// [Fieldname], [Length], [Field type], [Precision]
        /// Field type definition C=Character, L=Logical, N=Numeric, Y=Currency, D=Date, T=Time, I=Integer, B=Binary, Q=VarBinary
        /// </summary>
        public void ReadFmt(string fmt)
        {
            using (var reader = new StringReader(fmt))
            {
                var strLine = reader.ReadLine();
                while (strLine != null)
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(strLine))
                        {
                            strLine = reader.ReadLine();
                            continue;
                        }

                        var info = strLine.Split(",".ToCharArray());
                        // Each line needs at least name, length and type. Precision is optional
                        // and defaults to 0, and blank lines are skipped.
                        if (info != null && info.Length > 2 && info[0] != null && info[1] != null && info[2] != null)
                        {
                            var field = info[0].Trim();
                            var length = Convert.ToInt32(info[1]);
                            var fieldtype = info[2].Trim().ToUpperInvariant();
                            var precision = 0;
                            if (info.Length > 3 && !string.IsNullOrWhiteSpace(info[3]))
                            {
                                precision = Convert.ToInt32(info[3]);
                            }
                            switch (fieldtype)
                            {
                                case "C":
                                    AddField(field, FieldType.Character, length, 0);
                                    break;
                                case "L":
                                    // A logical field length of zero or less is replaced by 1.
                                    if (length > 0)
                                    {
                                        AddField(field, FieldType.Logical, length, 0);
                                    }
                                    else
                                    {
                                        AddField(field, FieldType.Logical, 1, 0);
                                    }
                                    break;
                                case "N":
                                    AddField(field, FieldType.Numeric, length, precision);
                                    break;
                                case "Y":
                                    AddField(field, FieldType.CurrencyVfp, length, precision);
                                    break;
                                case "D":
                                    AddField(field, FieldType.Date, length, 0);
                                    break;
                                case "T":
                                    AddField(field, FieldType.Time, length, 0);
                                    break;
                                case "I":
                                    AddField(field, FieldType.AutoInc, length, 0);
                                    break;
                                case "B":
                                    // A B or Q line named EOR, in any case, is skipped and not
                                    // added as a field.
                                    if (field.ToUpper() != "EOR")
                                    {
                                        AddField(field, FieldType.Character, length, 0, false, true, false);
                                    }
                                    break;
                                case "Q":
                                    if (field.ToUpper() != "EOR")
                                    {
                                        AddField(field, FieldType.VarBinary, length, 0);
                                    }
                                    break;
                                default:
                                    throw new DbfFmtException("Unknown format data type (" + fieldtype + ") in line: " + strLine);
                            }
                        }
                        else
                        {
                            throw new DbfFmtException("Invalid Format Specification: " + strLine);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure on a line, including a bad number or a rejected AddField,
                        // is rethrown as DbfFmtException with the offending line attached. Fields
                        // added from earlier lines stay in place.
                        throw new DbfFmtException("Invalid Format Specification: " + strLine + "\r\n" + ex.Message);
                    }
                    // next
                    strLine = reader.ReadLine();
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Obtain a formatted .fmt style string representing this header structure, i.e. [Fieldname], [Length], [Type], [Precision]
        /// </summary>
        public string GetFmt()
        {
            var fmt = "";
            foreach (var fld in Fields)
            {
                switch (fld.FieldType)
                {
                    case FieldType.Character:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",C" + "\r\n");
                        break;
                    case FieldType.Logical:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",L" + "\r\n");
                        break;
                    case FieldType.Numeric:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",N," + fld.FieldPrecision + "\r\n");
                        break;
                    case FieldType.CurrencyVfp:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",Y," + fld.FieldPrecision + "\r\n");
                        break;
                    case FieldType.Date:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",D" + "\r\n");
                        break;
                    case FieldType.Time:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",T" + "\r\n");
                        break;
                    // Double fields are written back as N, so a round trip through ReadFmt turns
                    // them into Numeric.
                    case FieldType.Double:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",N," + fld.FieldPrecision + "\r\n");
                        break;
                    case FieldType.AutoInc:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",I" + "\r\n");
                        break;
                    case FieldType.VarBinary:
                    // VarChar and VarBinary are both written as B, which ReadFmt reads back as
                    // binary Character fields.
                    case FieldType.VarChar:
                        fmt += (fld.FieldName + "," + fld.FieldLength + ",B" + "\r\n");
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            return fmt;
        }

        /// <summary>
        /// Write this structure into a .fmt file
        /// </summary>
        /// <param name="path"></param>
        public void WriteFmtToFile(string path)
        {
            System.IO.File.WriteAllText(path, GetFmt());
        }

        /// <summary>
        /// Get the ANSI encoding type for ANSI code page
        /// </summary>
        public static Encoding GetEncoding(int codepage = DefaultCodePage)
        {
            // First, try to get the encoding using the CP### approach
            try
            {
                // This succeeds only for encodings built into the runtime, unless a provider has
                // already been registered.
                return Encoding.GetEncoding(codepage);
            }
            catch
            {
                // ignored
            }

            // CP913, for example, is not a standard .NET Encoding type and is instead provided by this library.
            try
            {
                // This provider supplies the code pages from System.Text.Encoding.CodePages
                // without needing global registration. If both lookups fail, the result falls back
                // to code page 1252.
                return CodePagesEncodingProvider.Instance.GetEncoding(codepage) ?? DefaultEncoding;
            }
            catch
            {
                // Ignored
            }

            return DefaultEncoding;
        }

        public void RemoveField(string name)
        {
            // RecalculateHeader is also triggered by the collection change event, so offsets and
            // the null flags are rebuilt before the next field change.
            Fields.Remove(Fields[name]);
            RecalculateHeader();
        }

        public void RemoveField(IField item)
        {
            Fields.Remove(Fields[item.FieldName]);
            RecalculateHeader();
        }
    }
}
