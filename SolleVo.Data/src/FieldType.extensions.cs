/*
 * Maps FieldType values to display names, one-letter type codes and SQL column type names, and
 * maps those letters back to FieldType. The FieldType aliases share values with base members, so
 * each alias yields the base member's result: FieldType.Memo gives "Blob" and 'M'. The letter
 * mapping is not one-to-one. Double and Numeric both write 'N', and 'N' reads back as Numeric, so
 * a Double does not survive ToChar followed by ToFieldType.
 */
using System;
namespace SolleVo.Data
{
  public static class FieldTypeExtensions
  {
    public static string GetName(this FieldType t)
    {
      switch (t)
      {
        case FieldType.Character:
          return "Character";
        case FieldType.Numeric:
          return "Numeric";
        case FieldType.Boolean:
          return "Boolean";
        case FieldType.Date:
          return "Date";
        case FieldType.Integer:
          return "Integer";
        case FieldType.Currency:
          return "Currency";
        case FieldType.Double:
          return "Double";
        case FieldType.DateTime:
          return "DateTime";
        case FieldType.Blob:
          return "Blob";
        case FieldType.Binary:
          return "Binary";
        case FieldType.EOR:
          return "EOR";
        case FieldType._NullFlags:
          return "Null Flags";
        // Members without a case here, such as Undefined, Float or VarChar, fall through to
        // "Undefined".
        default:
          return "Undefined";
      }
    }

    public static char ToChar(this FieldType t)
    {
      switch (t)
      {
        case FieldType.Character:
          return 'C';
        case FieldType.Numeric:
          return 'N';
        case FieldType.Boolean:
          return 'L';
        case FieldType.Date:
          return 'D';
        case FieldType.Integer:
          return 'I';
        case FieldType.Currency:
          return 'Y';
        case FieldType.Double:
          return 'N';
        case FieldType.DateTime:
          return 'T';
        case FieldType.Blob:
          return 'M';
        case FieldType.Binary:
          return 'B';
        case FieldType.EOR:
          return 'R';
        // '0' does not read back as _NullFlags, because ToFieldType maps it to Undefined.
        case FieldType._NullFlags:
          return '0';
        default:
          return '\0';
      }
    }

    /// <summary>
    /// Returns null for Binary, EOR and any other type without a case, so a caller gets no SQL name
    /// for those.
    /// </summary>
    public static string SqlTypeName(this FieldType t)
    {

      switch (t)
      {
        case FieldType.Character:
          return "varchar";
        case FieldType.Numeric:
          return "numeric";
        case FieldType.Boolean:
          return "bit";
        case FieldType.Date:
          return "datetime";
        case FieldType.Integer:
          return "int";
        case FieldType.Currency:
          return "money";
        case FieldType.Double:
          return "float";
        case FieldType.DateTime:
          return "datetime";
        case FieldType.Blob:
          return "image";
        default:
          return null;
      }
    }

    /// <summary>
    /// True only for Numeric, Currency and Double, the same types whose fmt line carries a
    /// precision in GetFmt.
    /// </summary>
    public static bool AllowPrecision(this FieldType t)
    {
      switch (t)
      {
        case FieldType.Numeric:
        case FieldType.Currency:
        case FieldType.Double:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Upper- and lower-case letters give the same type, and 'F' is read as Numeric too; any other
    /// character gives Undefined.
    /// </summary>
    public static FieldType ToFieldType(this char c)
    {
      switch (c)
      {
        case 'C':
        case 'c':
          return FieldType.Character;
        case 'N':
        case 'n':
        case 'F':
        case 'f':
          return FieldType.Numeric;
        case 'L':
        case 'l':
          return FieldType.Boolean;
        case 'D':
        case 'd':
          return FieldType.Date;
        case 'I':
        case 'i':
          return FieldType.Integer;
        case 'Y':
        case 'y':
          return FieldType.Currency;
        case 'T':
        case 't':
          return FieldType.DateTime;
        case 'M':
        case 'm':
          return FieldType.Blob;
        case 'R':
        case 'r':
          return FieldType.EOR;
        case 'B':
        case 'b':
          return FieldType.Binary;
        default:
          return FieldType.Undefined;
      }
    }

    /// <summary>
    /// Not an extension method: the byte is taken as a character code, so 67 gives 'C' and
    /// Character.
    /// </summary>
    public static FieldType ToFieldType(byte b)
    {
      return ToFieldType((char)b);
    }

    /// <summary>
    /// Leading white space is skipped, and then only a single remaining character converts: "C "
    /// keeps its trailing space and gives Undefined. An empty or blank string has no first
    /// character, so the index throws IndexOutOfRangeException.
    /// </summary>
    public static FieldType ToFieldType(this string s)
    {
      return (s.TrimStart().Length>1?FieldType.Undefined:ToFieldType(s.TrimStart().ToCharArray()[0]));
    }
  }
}
