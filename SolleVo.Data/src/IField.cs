using System;

namespace SolleVo.Data
{
  /// <summary>
  /// The numeric values are distinct from the one-letter codes. Undefined is 0, and EOR uses 99.
  /// </summary>
  public enum FieldType
  {
    Undefined = 0,
    _NullFlags = -1,
    Character = 1,
    Numeric = 2,
    Boolean = 3,
    Date = 4,
    Integer = 5,
    Currency = 6,
    Double = 7,
    DateTime = 8,
    Blob = 9,
    Binary = 10,
    EOR = 99,

    // Types that a switch lists beside the ones above, so they need values of their own.
    Float = 11,
    CharacterBinary = 12,
    VarChar = 13,
    General = 14,
    Note = 16,
    BigNumeric = 17,
    Short = 18,
    Long = 19,

    // Other spellings of the types above.
    Number = Numeric,
    Logical = Boolean,
    Bool = Boolean,
    String = Character,
    Int = Integer,
    AutoInc = Integer,
    LongInteger = Integer,
    Integer64 = Integer,
    CurrencyVfp = Currency,
    Time = DateTime,
    Memo = Blob,
    MemoPointer = Blob,
    VarBinary = Binary,
    DummyFiller = EOR,
    NewLine = EOR,
    Unknown = Undefined,
    Unassigned = Undefined,
    // The DBF null flags column is kept as Undefined by DbfHeader.
    NullFlags = Undefined,
    NullFlag = Undefined,
    RECORD_FLAG = Undefined,
  }

  /// <summary>
  /// FieldPrecision is written to the layout text only for Numeric, Currency and Double.
  /// </summary>
  public interface IField
  {
    String FieldName { get; set; }
    FieldType FieldType { get; set; }
    Int32 FieldLength { get; set; }
    Int32 FieldPrecision { get; set; }
  }
}
