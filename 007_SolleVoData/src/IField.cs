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
