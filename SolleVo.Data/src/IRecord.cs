/*
 * Declares one record of field values, read and written through typed accessors. Each getter and
 * setter has one overload taking a field position and one taking a field name, Fields describes
 * the record's layout, and RecordNo gives the record's number.
 */
using System;

namespace SolleVo.Data
{
  public interface IRecord
  {
    IFieldsCollection Fields { get; }
    int RecordNo { get; }
    byte[] BinaryValue(Int32 index);
    byte[] BinaryValue(string fieldname);
    Boolean BooleanValue(Int32 index);
    Boolean BooleanValue(string fieldname);
    /// <summary>
    /// Dates are read only as DateTimeOffset but can be written as either DateTime or
    /// DateTimeOffset.
    /// </summary>
    DateTimeOffset DateTimeOffsetValue(Int32 index);
    DateTimeOffset DateTimeOffsetValue(string fieldname);
    double DoubleCurrencyValue(Int32 index);
    double DoubleCurrencyValue(string fieldname);
    double DoubleValue(Int32 index);
    double DoubleValue(string fieldname);
    string FixedStringValue(Int32 index);
    string FixedStringValue(string fieldname);
    Int32 IntegerValue(Int32 index);
    Int32 IntegerValue(string fieldname);
    Int64 LongIntegerValue(Int32 index);
    Int64 LongIntegerValue(string fieldname);
    decimal NumberValue(Int32 index);
    decimal NumberValue(string fieldname);
    string StringValue(Int32 index);
    string StringValue(string fieldname);
    string Value(Int32 index);
    string Value(string fieldname);
    /// <summary>
    /// Binary data has its own setter name, since a byte array passed to SetValue would bind to the
    /// Object overload.
    /// </summary>
    void SetBinaryValue(Int32 fieldIndex, byte[] value);
    void SetValue(Int32 fieldIndex, Boolean value);
    void SetValue(Int32 fieldIndex, DateTime value);
    void SetValue(Int32 fieldIndex, DateTimeOffset value);
    void SetValue(Int32 fieldIndex, double value);
    void SetValue(Int32 fieldIndex, Int32 value);
    void SetValue(Int32 fieldIndex, Int64 value);
    /// <summary>
    /// With a null argument, C# chooses the string overload over this one, since string is the more
    /// specific type.
    /// </summary>
    void SetValue(Int32 fieldIndex, Object value);
    void SetValue(Int32 fieldIndex, string value);
    void SetBinaryValue(string fieldname, byte[] value);
    void SetValue(string fieldname, Boolean value);
    void SetValue(string fieldname, DateTime value);
    void SetValue(string fieldname, DateTimeOffset value);
    void SetValue(string fieldname, double value);
    void SetValue(string fieldname, Int32 value);
    void SetValue(string fieldname, Int64 value);
    void SetValue(string fieldname, Object value);
    void SetValue(string fieldname, string value);
  }
}
