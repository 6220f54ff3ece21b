/*
 * Describes one column of a DBF table and converts it to and from the 32-byte field descriptor.
 * The descriptor holds the name in bytes 0-10, the type char at 11, the offset at 12-15, the
 * length at 16, the precision at 17, the flag byte at 18, and the auto-increment next value and
 * step at 19-23. Both constructors run the same checks on length, precision and flags, throwing
 * DbfFieldException on the first failure, and FieldArray writes the result back out. The class
 * also holds a lookup from key values to record positions, which InitializeIndex must create
 * before AddToIndex or GetIndexMatches is used.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SolleVo.Data.Dbf;

public class DbfField : IField
{
    #region declarations

    /// <summary>
    /// These flags are readonly, so only the constructors set them, and FieldArray writes them back
    /// as they were settled there.
    /// </summary>
    public readonly bool FieldSystem;
    public readonly bool FieldNullable;
    public readonly bool FieldAutoinc;
    public readonly int FieldAutoincNext;
    public readonly int FieldAutoincStep;
    private FieldType fieldType;

    #endregion

    #region Properties

    public string FieldName { get; set; } = "";

    public FieldType FieldType
    {
        get { return fieldType; }
        set
        {
            // CharacterBinary is never stored as a type; it becomes Character with FieldBinary
            // set, so the getter never returns CharacterBinary.
            if (value == FieldType.CharacterBinary) { fieldType = FieldType.Character; FieldBinary = true; return; }
            fieldType = value;
        }
    }

    public int FieldOffset { get; set; }
    public int FieldLength { get; set; }
    public int FieldPrecision { get; set; }
    public bool FieldBinary { get; private set; }

    public string FieldTypeChar
    {
        get
        {
            return DbfFieldTypeExtensions.ToChar(FieldType).ToString();
        }
    }

    public byte[] FieldArray
    {
        get
        {
            // Bytes not written below stay zero, so a short name is zero-padded to 11 bytes.
            byte[] byReturn = new byte[32];
            char[] charray = FieldName.ToCharArray();
            for (int c = 0; c < 11; c++)
            {
                if (charray.Length <= c) { break; }
                // Each char is cast straight to a byte, so only its low 8 bits are kept.
                byReturn[c] = (byte)charray[c];
            }

            byReturn[11] = (byte)DbfFieldTypeExtensions.ToChar(FieldType);
            // BitConverter uses the machine's byte order, while the byte constructor reads these
            // four bytes least significant first.
            BitConverter.GetBytes(FieldOffset).CopyTo(byReturn, 12);
            // Length and precision are each cast to one byte, so values above 255 lose their high
            // bits.
            byReturn[16] = (byte)FieldLength;
            byReturn[17] = (byte)FieldPrecision;
            // Flag bits are 1 system, 2 nullable, 4 binary and 8 auto-increment. Nullable is left
            // out for an Integer auto-increment field with a step of 1-255, and binary is set
            // whenever the type requires it. A nullable binary Integer without auto-increment
            // gives 2+4 = 6.
            byReturn[18] = (byte)(((FieldSystem == true) ? 1 : 0) +
                                  (((FieldNullable && !(FieldType == FieldType.Integer && FieldAutoinc && ((1 <= FieldAutoincStep) && (FieldAutoincStep <= 255)))) ? 2
                                          : 0) +
                                   (((DbfFieldTypeExtensions.AllowBinary(FieldType) && FieldBinary) || DbfFieldTypeExtensions.RequireBinary(FieldType)) ? 4
                                       : 0) +
                                   (((FieldType == FieldType.Integer) && FieldAutoinc) ? 8 : 0)));

            if (FieldAutoinc)
            {
                // A step outside 1-255 is written as 1.
                BitConverter.GetBytes(FieldAutoincNext).CopyTo(byReturn, 19);
                if ((1 <= FieldAutoincStep) && (FieldAutoincStep <= 255))
                { byReturn[23] = (byte)FieldAutoincStep; }
                else
                { byReturn[23] = 1; }
            }
            else
            {
                BitConverter.GetBytes(0).CopyTo(byReturn, 19);
                byReturn[23] = 0;
            }

            return byReturn;
        }
    }

    #endregion Properties

    #region Constructor

    public DbfField(byte[] byFieldDef, int iDefaultOffset)
    {
        // Field name is first 11 bytes, trimmed
        int c;
        // The name ends at the first zero byte or after 11 bytes, whichever comes first.
        for (c = 0; c < 11; c++) { if (byFieldDef[c] == 0) { break; } }
        FieldName = Encoding.Default.GetString(byFieldDef, 0, c);
        // validName allows at most 10 characters, so an 11-byte name with no zero byte is rejected
        // unless it ends in spaces.
        if (!validName(FieldName))
        { throw new DbfFieldException("Invalid field name: " + FieldName); }

        // Field type is char 11.
        FieldType = DbfFieldTypeExtensions.ToDbfFieldType(byFieldDef[11]);

        // byte 12-15: field offset
        FieldOffset = byFieldDef[12] + (byFieldDef[13] * 256) +
                      (byFieldDef[14] * 65536) + (byFieldDef[15] * 16777216);
        // The offset bytes are read least significant first. The stored offset is then replaced by
        // iDefaultOffset whenever iDefaultOffset is below 65500, or when it is 0 or 94 and
        // iDefaultOffset is positive; only otherwise is it checked against 0-65499.
        if (((FieldOffset == 0 || FieldOffset == 94) && (iDefaultOffset > 0))
            || (iDefaultOffset < 65500))
        {
            FieldOffset = iDefaultOffset;
        }
        else
        {
            if ((FieldOffset < 0) || (FieldOffset > 65499))
            {
                throw new DbfFieldException(string.Format("Invalid offset: {0}", FieldOffset));
            }
        }

        // The length comes from a single byte, so it is 0-255, and offset plus length may not pass
        // 65500.
        FieldLength = byFieldDef[16];
        if (FieldOffset + FieldLength > 65500)
        { throw new DbfFieldException("Invalid offset+length, exceeds max record length."); }

        // Types without precision keep precision 0, so byte 17 is ignored for them.
        if (DbfFieldTypeExtensions.AllowPrecision(FieldType))
            FieldPrecision = byFieldDef[17];

        switch (FieldType)
        {
            case FieldType.Character:
            {
                if (FieldLength > 254) { throw new DbfFieldException("Field (" + FieldName + ") is too long. Character fields cannot exceed " + 254 + " characters."); }
                if (FieldLength < 1) { throw new DbfFieldException("Field (" + FieldName + ") cannot have zero length."); }
                break;
            }
            case FieldType.Number:
            {
                if (FieldLength > 20) { throw new DbfFieldException("Field (" + FieldName + ") is too long. Numeric fields can only be " + 20 + " characters including the sign and decimal point."); }
                if (FieldLength < 1) { throw new DbfFieldException("Field (" + FieldName + ") cannot have zero length."); }
                // The decimals need one more character beyond them: length 5 allows precision up
                // to 4, while precision 5 fails because 5+1 > 5.
                if (FieldPrecision > 0 && (FieldPrecision + 1) > FieldLength) { throw new DbfFieldException("Decimal precision is too large for field (" + FieldName + ") length."); }
                break;
            }
            case FieldType.Currency:
            {
                if (FieldLength != DbfFieldTypeExtensions.FixedLength(FieldType))
                {
                    throw new DbfFieldException(FieldTypeExtensions.GetName(FieldType)
                                                + " fields must have a length of "
                                                + DbfFieldTypeExtensions.FixedLength(FieldType) + ".");
                }

                // A stored precision of 0 on a currency field is taken as 4; any other value than
                // 4 is rejected.
                if (FieldPrecision == 0) { FieldPrecision = 4; }

                if (FieldPrecision != 4)
                {
                    throw new DbfFieldException(FieldTypeExtensions.GetName(FieldType)
                                                + " fields must have a precision of 4.");
                }

                break;
            }
            case FieldType.DateTime:
            case FieldType.Date:
            case FieldType.Logical:
            case FieldType.Integer:
            case FieldType.Double:
            case FieldType.Binary:
            {
                // Fixed-size types must have exactly the length that
                // DbfFieldTypeExtensions.FixedLength gives for their type.
                if (FieldLength != DbfFieldTypeExtensions.FixedLength(FieldType))
                {
                    throw new DbfFieldException(FieldTypeExtensions.GetName(FieldType)
                                                + " fields must have a length of "
                                                + DbfFieldTypeExtensions.FixedLength(FieldType) + ".");
                }

                break;
            }
            case FieldType.RECORD_FLAG:
            case FieldType.Memo:
            {
                if (FieldLength < 1)
                { throw new DbfFieldException("Field (" + FieldName + ") cannot have zero length."); }
                break;
            }
            default:
                throw new DbfFieldException("Undefined field type.");
        }

        // This runs after the type switch, so it also covers Currency's defaulted value; every
        // type that has precision is held to 0-18.
        if (FieldPrecision > 18)
        { throw new DbfFieldException(string.Format("Decimal precision cannot exceed {0} for field ({1}).", 18, FieldName)); }
        if (FieldPrecision < 0)
        { throw new DbfFieldException("Decimal precision cannot be negative for field (" + FieldName + ")."); }

        //'Do the heavy maths for the field flags. This is the byte
        //'as a combination of bit significant values:
        //'Bit 0: System Field
        //'Bit 1: Nullable
        //'Bit 2: Binary
        //'Bit 3: AutoIncrement Enabled. Valid for all field types. In some cases shortens the validity of other byte values, but the autoinc fields are the ONLY ones to have these enabled.
        //'So, for example, if a field is "nullable" AND "binary" AND an "autoincrement" AND not a "system" field, its flag byte is this:
        //'2^1 + 2^2 + 2^3
        if (byFieldDef[18] > 15)
        {
            // A flag byte above 15 has bits outside the four known ones, so its bits are not used.
            // All flags are cleared, auto-increment is inferred from an Integer field with a
            // non-zero step byte, and system is inferred from the RECORD_FLAG type.
            FieldBinary = FieldAutoinc = FieldNullable = FieldSystem = false;
            if (FieldType == FieldType.Integer && byFieldDef[23] != 0) { FieldAutoinc = true; }
            if (FieldType == FieldType.RECORD_FLAG) { FieldSystem = true; }
        }
        else
        {
            // Each bit sets one flag; for example, a byte of 12 (8+4) sets auto-increment and
            // binary.
            FieldSystem = (byFieldDef[18] & 1) == 1 ? true : false;
            FieldNullable = (byFieldDef[18] & 2) == 2 ? true : false;
            FieldBinary = (byFieldDef[18] & 4) == 4 ? true : false;
            FieldAutoinc = (byFieldDef[18] & 8) == 8 ? true : false;
        }

        // The type's rules override the stored binary bit: it is forced on where required and
        // cleared where not allowed.
        if (DbfFieldTypeExtensions.RequireBinary(FieldType)) { FieldBinary = true; }
        else
        {
            if (!DbfFieldTypeExtensions.AllowBinary(FieldType)) { FieldBinary = false; }
        }

        if (FieldAutoinc)
        {
            // The next value is bytes 19-22, least significant first; the step is a single byte,
            // so only zero fails the step check below.
            FieldAutoincNext = byFieldDef[19] + (byFieldDef[20] * 256) +
                               (byFieldDef[21] * 65536) + (byFieldDef[22] * 16777216);
            FieldAutoincStep = byFieldDef[23];
            if ((FieldType != FieldType.Integer) || !FieldBinary)
            { throw new DbfFieldException("Cannot specify a non-Integer type field as AutoIncrement."); }
            if (FieldNullable) { throw new DbfFieldException("Cannot specify a nullable fields as AutoIncrement."); }
            if (FieldAutoincStep <= 0)
            { throw new DbfFieldException("Cannot specify a zero or negative AutoIncrement step value."); }
        }
        else
        {
            FieldAutoincNext = 0;
            FieldAutoincStep = 0;
        }

        if (FieldType == FieldType.RECORD_FLAG)
        {
            // The record flag column must be a system, binary, non-nullable field without
            // auto-increment.
            if (!FieldSystem || !FieldBinary || FieldNullable || FieldAutoinc)
            { throw new DbfFieldException("Illegal Field Type"); }
        }
    }

    public DbfField(string name,
                    FieldType fieldType,
                    int length,
                    int precision,
                    int offset,
                    bool nullable,
                    bool binary,
                    bool autoincrement,
                    int autoincrement_next,
                    int autoincrement_step,
                    bool system)
    {
        // Length is checked before trimming, so padding counts here; validName then limits the
        // trimmed name to 10 characters.
        if (name.Length > 11) { throw new DbfFieldException("Field name is too long."); }
        FieldName = name.Trim();
        if (!validName(FieldName)) { throw new DbfFieldException("invalid field name"); }
        // Non-system names are upper-cased with the current culture; system names keep their case.
        if (!system) { FieldName = FieldName.ToUpper(); }

        FieldType = fieldType;

        if (offset < 1) { throw new DbfFieldException("invalid offset."); }
        if (offset > 65499)
        { throw new DbfFieldException("invalid offset."); }
        FieldOffset = offset;

        if ((length < 0) || (length > 255)) { throw new DbfFieldException("Invalid length."); }
        FieldLength = length;
        // When the length is 0 and the type has a fixed length, that fixed length is used instead.
        if (FieldLength == 0 && DbfFieldTypeExtensions.FixedLength(FieldType) != 0)
        { FieldLength = DbfFieldTypeExtensions.FixedLength(FieldType); }

        if (FieldOffset + FieldLength > 65500)
        { throw new DbfFieldException("invalid offset."); }

        // Precision is stored only for types that allow it; the rest keep 0 whatever is passed.
        if (DbfFieldTypeExtensions.AllowPrecision(FieldType))
        {
            if ((precision < 0) || (precision > 255))
            { throw new DbfFieldException("Invalid precision."); }

            FieldPrecision = precision;
        }

        switch (FieldType)
        {
            case FieldType.Character:
            {
                if (FieldLength > 254)
                { throw new DbfFieldException("Field is too long. Character fields cannot exceed " + 254 + " characters."); }
                if (FieldLength < 1)
                { throw new DbfFieldException("Field cannot have zero length."); }
                break;
            }
            case FieldType.Number:
            {
                if (FieldLength > 20)
                { throw new DbfFieldException("Field is too long. Numeric fields can only be " + 20 + " characters including the sign and decimal point."); }
                if (FieldLength < 1)
                { throw new DbfFieldException("Field cannot have zero length."); }
                if (FieldPrecision > 0 && (FieldPrecision + 1) > FieldLength)
                { throw new DbfFieldException("Decimal precision is too large for field length."); }
                break;
            }
            case FieldType.Currency:
            {
                if (FieldLength != DbfFieldTypeExtensions.FixedLength(FieldType))
                {
                    throw
                        new DbfFieldException(FieldTypeExtensions.GetName(FieldType) + " fields must have a length of " + DbfFieldTypeExtensions.FixedLength(FieldType) + ".");
                }

                if (FieldPrecision == 0) { FieldPrecision = 4; }

                if (FieldPrecision != 4)
                {
                    throw
                        new DbfFieldException(FieldTypeExtensions.GetName(FieldType) + " fields must have a precision of 4.");
                }

                break;
            }
            case FieldType.DateTime:
            case FieldType.Date:
            case FieldType.Logical:
            case FieldType.Integer:
            case FieldType.Double:
            case FieldType.Binary:
            {
                if (FieldLength != DbfFieldTypeExtensions.FixedLength(FieldType))
                {
                    throw new DbfFieldException(FieldTypeExtensions.GetName(FieldType) + " fields must have a length of " + DbfFieldTypeExtensions.FixedLength(FieldType) + ".");
                }

                break;
            }
            case FieldType.RECORD_FLAG:
            {
                if (FieldLength < 1) { throw new DbfFieldException("Field cannot have zero length."); }
                break;
            }
            default:
                throw new DbfFieldException("Undefined field type.");
        }

        if (FieldPrecision > 18)
        { throw new DbfFieldException("Decimal precision cannot exceed " + 18 + "."); }
        if (FieldPrecision < 0)
        { throw new DbfFieldException("Decimal precision cannot be negative."); }

        FieldSystem = system;
        FieldNullable = nullable;
        FieldBinary = binary;
        FieldAutoinc = autoincrement;

        // As in the byte constructor, the type's binary rule overrides the argument, so an
        // auto-increment Integer passes the binary check below only if its type allows or requires
        // binary.
        if (DbfFieldTypeExtensions.RequireBinary(FieldType)) { FieldBinary = true; }
        else
        {
            if (!DbfFieldTypeExtensions.AllowBinary(FieldType)) { FieldBinary = false; }
        }

        if (FieldAutoinc)
        {
            FieldAutoincNext = autoincrement_next;
            if (autoincrement)
            {
                // This check accepts 0-255, and the step <= 0 check below then narrows it to
                // 1-255.
                if (autoincrement_step < 0 || autoincrement_step > 255)
                {
                    throw
                        new DbfFieldException("Autoincrement Integer fields must have a step between " + 1 + " and " + 255 + ".");
                }
            }

            FieldAutoincStep = autoincrement_step;
            //'Autoincrement fields must be of type Integer and be declared as binary.
            if ((FieldType != FieldType.Integer) || !FieldBinary)
            { throw new DbfFieldException("Cannot specify a non-Integer type field as AutoIncrement."); }

            if (FieldNullable) { throw new DbfFieldException("Cannot specify a nullable fields as AutoIncrement."); }

            if (FieldAutoincStep <= 0)
            { throw new DbfFieldException("Cannot specify a zero or negative AutoIncrement step value."); }
        }
        else
        {
            FieldAutoincNext = 0;
            FieldAutoincStep = 0;
        }

        if (FieldType == FieldType.RECORD_FLAG)
        {
            if (!FieldSystem || !FieldBinary || FieldNullable || FieldAutoinc)
            { throw new DbfFieldException("Illegal Field Type"); }
        }
    }

    #endregion Constructor

    #region Non-Public Functions

    /// <summary>
    /// Accepts 1-10 characters after trailing spaces are removed; the name must start with a letter
    /// or underscore, followed by letters, digits or underscores, and char.IsLetter accepts any
    /// Unicode letter. "_A1" passes and "1AB" fails; leading spaces are not trimmed, so " A" fails
    /// on its first character.
    /// </summary>
    public static bool validName(string name)
    {
        if (name.TrimEnd().Length > 10) { return false; }
        if (name.TrimEnd().Length <= 0) { return false; }

        var namearray = name.TrimEnd().ToCharArray();
        if (!char.IsLetter(namearray[0])) { if (namearray[0] != '_') { return false; } }

        for (int c = 1; c < namearray.Length; c++)
        {
            if (!char.IsLetter(namearray[c]))
            { if (!char.IsDigit(namearray[c])) { if (namearray[c] != '_') { return false; } } }
        }

        return true;
    }

    /// <summary>
    /// Maps a key value to the positions of every record holding it; InitializeIndex creates only
    /// one of the two dictionaries.
    /// </summary>
    internal Dictionary<string, List<int>> KeyStringIndex;

    internal Dictionary<long, List<int>> KeyLongIndex;

    /// <summary>
    /// Integer fields and Number fields with no decimals get the long-keyed index. All others get a
    /// string index compared with the invariant culture, ignoring case when caseSensitive is false.
    /// </summary>
    internal void InitializeIndex(bool caseSensitive = true)
    {
        if ((FieldType == FieldType.Number && FieldPrecision == 0) ||
            (FieldType == FieldType.Integer))
        {
            KeyLongIndex = new Dictionary<long, List<int>>();
            return;
        }

        if (caseSensitive)
        {
            KeyStringIndex =
                new Dictionary<string, List<int>>(StringComparer.InvariantCulture);
            return;
        }

        {
            KeyStringIndex =
                new Dictionary<string, List<int>>(StringComparer.InvariantCultureIgnoreCase);
        }
    }

    /// <summary>
    /// A repeated key appends to its list, so positions keep insertion order. A null key makes the
    /// dictionary throw ArgumentNullException, a kind of ArgumentException, which is caught, so
    /// that record is not indexed. The dictionary itself must already exist via InitializeIndex.
    /// </summary>
    internal void AddToIndex(string key, int recordPosition)
    {
        try
        {
            if (!KeyStringIndex.ContainsKey(key))
            { KeyStringIndex.Add(key, new List<int>(new[] { recordPosition })); }
            else
            { KeyStringIndex[key].Add(recordPosition); }
        }
        catch (ArgumentException)
        {
        }
    }

    internal void AddToIndex(long key, int recordPosition)
    {
        try
        {
            if (!KeyLongIndex.ContainsKey(key))
            { KeyLongIndex.Add(key, new List<int>(new[] { recordPosition })); }
            else
            { KeyLongIndex[key].Add(recordPosition); }
        }
        catch (ArgumentException)
        {
        }
    }

    /// <summary>
    /// Picks the dictionary the same way InitializeIndex does and converts the value with
    /// Convert.ToInt64 or Convert.ToString. On a hit, the list returned is the one stored in the
    /// index, so changing it changes the index; a miss gets a new empty list.
    /// </summary>
    internal List<int> GetIndexMatches(object value)
    {
        if ((FieldType == FieldType.Number && FieldPrecision == 0) ||
            (FieldType == FieldType.Integer))
        {
            if (KeyLongIndex.TryGetValue(Convert.ToInt64(value), out List<int> matches))
            { return matches; }
        }
        else
        {
            if (KeyStringIndex.TryGetValue(Convert.ToString(value), out List<int> matches))
            { return matches; }
        }

        return new List<int>(); // return blank list.
    }

    #endregion Non-Public Functions
}
