/*
 * Converts text, numbers, booleans and dates used as record field values, and raises its own
 * exception types when a value will not convert. Each exception class is a parameterless subclass
 * of FormatException or OverflowException, so a caller can catch either base type or the one for a
 * specific target. The static DataTypeConversion methods parse text with the current culture and
 * fall back to a second form where one is coded: a decimal parse for integers, a compact yyyyMMdd
 * form for dates, and a numeric test for booleans. Dates are written through the
 * DateTimeStringFormat enum and the pattern constants held in the class.
 */
using System;
using System.Text;

namespace SolleVo.Data
{
  public class DoubleFormatException:FormatException
  {
    public DoubleFormatException()
    {
    }
  }

  public class DoubleOverflowException : OverflowException
  {
    public DoubleOverflowException() { }
    
  }

  public  class BooleanFormatException:FormatException
  {
    public BooleanFormatException()
    {
    }
  }

  public class DateTimeFormatException : FormatException
  {
    public DateTimeFormatException() { }
  }

  public class DateTimeOverflowException : OverflowException
  {
    public DateTimeOverflowException() { }
  }

  public class IntegerFormatException: FormatException
  {
    public IntegerFormatException()
    {
    }
  }

  public  class IntegerOverflowException:OverflowException
  {
    public  IntegerOverflowException()
    {
    }
  }

  public class LongIntegerFormatException : FormatException
  {
    public LongIntegerFormatException() { }
  }

  public class LongIntegerOverflowException : OverflowException
  {
    public LongIntegerOverflowException() { }
  }

  public class DoubleCurrencyFormatException:FormatException
  {
    public DoubleCurrencyFormatException()
    {
    }
  }

  public class DoubleCurrencyOverflowException:OverflowException
  {
    public DoubleCurrencyOverflowException()
    {
    }
  }

  public class DataTypeConversion
  {
    #region Date Format Strings
    /// <summary>
    /// In these custom patterns '/' stands for the current culture's date separator while '-' is
    /// literal, so the slash forms can print another separator under a non-US culture.
    /// </summary>
    private const string csUSSlashDateFormat = "MM/dd/yyyy";            // 07/04/2005
    private const string csUSDashDateFormat = "MM-dd-yyyy";           // 07-04-2005
    private const string csRFC1123DateFormat = "d MMM yyyy";          // 4 Jul 2005
    private const string csISO8601DateFormat = "yyyy-MM-dd";          // 2005-07-04
    /// <summary>
    /// hh with tt gives a 12-hour clock with the culture's AM/PM designator, and fff adds
    /// milliseconds, so 9:04 in the morning prints as 09:04:00.000 AM.
    /// </summary>
    private const string csUSSlashDateLongTimeFormat = "MM/dd/yyyy hh:mm:ss.fff tt";   // 07/04/2005 09:04:00 AM
    private const string csUSDashDateLongTimeFormat = "MM-dd-yyyy hh:mm:ss.fff tt";   //      07-04-2005 09:04:00 AM
    /// <summary>
    /// The pattern ends in a space because ToString appends the numeric offset right after it.
    /// </summary>
    private const string csRFC1123DateLongTimeFormat = "d MMM yyyy HH:mm:ss "; //      4 Jul 2005 09:04:00 
    /// <summary>
    /// The escaped T is written as a literal letter, and zzz writes the offset as a signed
    /// hours:minutes pair such as -05:00.
    /// </summary>
    private const string csISO8601DateLongTimeFormat = @"yyyy-MM-dd\THH:mm:ss.fffzzz";   //      '2005-07-04T09:04:00.000-00:00'
    private const string csUSSlashDateShortTimeFormat = "MM/dd/yyyy hh:mm tt";
    private const string csUSDashDateShortTimeFormat = "MM-dd-yyyy hh:mm tt";
    private const string csyyyyMMddFormat = "yyyyMMdd";                 // 20050704
    /// <summary>
    /// HH is the 24-hour clock, giving 14 digits such as 20050704140400 for 2 PM.
    /// </summary>
    private const string csFoxProTimestampFormat = "yyyyMMddHHmmss";    // 20050704090400
    /// <summary>
    /// For a DateTimeOffset, K writes the offset in the same signed hours:minutes form as zzz.
    /// </summary>
    private const string csRFC3339Format = @"yyyy-MM-dd\THH:mm:ss.fffK";  // 2005-07-04T09:04:00.000-05:00
    private const string csyyyyMMdd_HHmmss_fffFormat = "yyyyMMdd_HHmmss_fff"; // 20050704_090400_000
    #endregion

    /// <summary>
    /// Parses with the current culture's number format; null, blank or non-numeric text raises
    /// DoubleFormatException instead of the framework's FormatException.
    /// </summary>
    public static double ToDouble(string input)
    {
      var d = 0.0;
      if (Double.TryParse(input, out d)) return d;
      throw new DoubleFormatException();
    }

    /// <summary>
    /// Matches a fixed word list first, then falls back to reading a number, which is true when
    /// non-zero: "2" and "-0.5" give true, "0.00" gives false.
    /// </summary>
    public static Boolean ToBoolean(string input)
    {
      // Null is rejected here because the switch below calls Trim on the input.
      if (input == null) throw new BooleanFormatException();
      // Trimming and upper-casing let " yes " and "y" reach the same case.
      switch (input.Trim().ToUpper())
      {
        case "TRUE":
        case "T":
        case "YES":
        case "Y":
        case "1":
        case "-1":
        case "X":
          return true;
        case "FALSE":
        case "F":
        case "NO":
        case "N":
        case "0":
        // An empty or all-blank string trims to "" and counts as false rather than as a format
        // error.
        case "":
          return false;
      }
      // Double.TryParse accepts surrounding white space by default, so the untrimmed input still
      // parses here.
      var d = 0.0;
      if (Double.TryParse(input, out d)) return (d > 0 || d < 0);
      throw new BooleanFormatException();
    }

    /// <summary>
    /// The date part comes from the parsed value's own clock time, not from a conversion to local
    /// time.
    /// </summary>
    public static DateTime ToDate(string input)
    {
      return ToDateTimeOffset(input).Date;
    }

    public static DateTimeOffset ToDateTimeOffset(string input)
    {
      DateTimeOffset d;
      // The general parse uses the current culture and gives text without an offset the local
      // offset.
      if (DateTimeOffset.TryParse(input, out d)) return d;
      // The compact yyyyMMdd form that ToString writes for dates is read back as a local date.
      if (DateTimeOffset.TryParseExact(input, csyyyyMMddFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out d)) return d;
      throw new DateTimeFormatException();
    }

    /// <summary>
    /// Tries an exact integer parse, then a decimal parse rounded half to even: "42" returns 42,
    /// "2.5" returns 2, "3.5" returns 4. "3000000000" parses as a decimal, but the cast to int
    /// throws OverflowException, which becomes IntegerOverflowException; exponent text such as
    /// "1E3" fails both parses and raises IntegerFormatException.
    /// </summary>
    public static int ToInt32(string input)
    {
      try
      {
        var i = 0;
        if (Int32.TryParse(input, out i))
          return i;

        decimal d = 0;
        if (Decimal.TryParse(input, out d))
          return (int)Math.Round(d);
        throw new IntegerFormatException();
      }
      catch (OverflowException) { throw new IntegerOverflowException(); }
    }

    /// <summary>
    /// Same two-step parse as the string ToInt32 with long as the target, raising the same Integer
    /// exception types on failure.
    /// </summary>
    public static long ToInt64(string input)
    {
      try
      {
        var l = (Int64)0;
        if (Int64.TryParse(input, out l))
          return l;

        decimal d = 0;
        if (Decimal.TryParse(input, out d))
          return (long)Math.Round(d);
        throw new IntegerFormatException();
      }
      catch (OverflowException) { throw new IntegerOverflowException(); }
    }

    /// <summary>
    /// Accepts a value only if it lies within about ±1E+11 and has at most four decimal places,
    /// which is checked by scaling by 10000 and looking for a fraction: "1.5" scales to 15000 and
    /// passes, while "0.12345" scales to a value with a fraction and raises
    /// DoubleCurrencyOverflowException.
    /// </summary>
    public static double ToDoubleCurrency(string input)
    {
      try
      {
        var d = 0.0;
        if (Double.TryParse(input, out d))
        {
          // The bounds sit one ten-thousandth inside ±1E+11.
          const double max = 1E+11 - 1E-4;
          const double min = -1E+11 + 1E-4;
          if (d > max || d < min)
            throw new DoubleCurrencyOverflowException();
          // The scaled value is written in the invariant culture, so a fraction shows as '.'.
          // Exponent output such as "1E-05" contains no '.' and is not caught here.
          if ((d * 10000).ToString(System.Globalization.CultureInfo.InvariantCulture).IndexOf('.') != -1)
            throw new DoubleCurrencyOverflowException();
          return d;
        }
        // Text that is not a number raises DoubleCurrencyFormatException; range and scale failures
        // raise the overflow type instead.
        throw new DoubleCurrencyFormatException();
      }
      catch (OverflowException) { throw new DoubleCurrencyOverflowException(); }
    }

    public static string ToString(double input)
    {
      return input.ToString();
    }

    /// <summary>
    /// Builds a custom numeric pattern of scale-1 optional digits, one required digit and precision
    /// optional decimals. Scale 5 and precision 2 give "####0.##", so 1234.567 prints "1234.57" and
    /// 1.5 prints "1.5"; scale 1 and precision 0 give "0". The leading # placeholders add no
    /// padding and do not limit the integer digits.
    /// </summary>
    public static string ToString(double input, int scale, int precision)
    {
      var sb = new StringBuilder();
      if (scale > 1)
        sb.Append('#', scale - 1);
      if (precision > 0)
      {
        sb.Append("0.");
        sb.Append('#', precision);
      }
      else
      {
        sb.Append("0");
      }
      return input.ToString(sb.ToString());
    }

    /// <summary>
    /// Rounds half to even before the checked cast, so 2.5 gives 2 and 3.5 gives 4; values outside
    /// int range, infinities and NaN throw OverflowException in the checked cast, which is rethrown
    /// as IntegerOverflowException.
    /// </summary>
    public static int ToInt32(double input)
    {
      try
      {
        return checked((int)Math.Round(input));
      }
      catch (OverflowException) { throw new IntegerOverflowException(); }
    }

    /// <summary>
    /// Same as the int version, with long as the target range.
    /// </summary>
    public static long ToInt64(double input)
    {
      try
      {
        return checked((long)Math.Round(input));
      }
      catch (OverflowException) { throw new IntegerOverflowException(); }
    }

    /// <summary>
    /// Same range and four-decimal checks as the string overload, without the parse step.
    /// </summary>
    public static double ToDoubleCurrency(double input)
    {
      try
      {
        const double max = 1E+11 - 1E-4;
        const double min = -1E+11 + 1E-4;
        if (input > max || input < min)
          throw new DoubleCurrencyOverflowException();
        if ((input * 10000).ToString(System.Globalization.CultureInfo.InvariantCulture).IndexOf('.') != -1)
          throw new DoubleCurrencyOverflowException();
        return input;
      }
      catch (OverflowException) { throw new DoubleCurrencyOverflowException(); }
    }

    public static string ToString(Boolean input)
    {
      return input.ToString();
    }

    public static Int32 ToInt32(Boolean input)
    {
      return input ? 1 : 0;
    }

    public static Int64 ToInt64(Boolean input)
    {
      return input ? 1 : 0;
    }

    /// <summary>
    /// Uses the current culture's short date pattern and drops the time part.
    /// </summary>
    public static string ToString(DateTime value)
    {
      return value.ToShortDateString();
    }

    /// <summary>
    /// The DateTimeOffset constructor takes the offset from the value's Kind: a UTC value gets a
    /// zero offset, and a local or unspecified one gets the local offset. The other overload then
    /// does the formatting.
    /// </summary>
    public static string ToString(DateTime value, DateTimeStringFormat format)
    {
      return ToString(new DateTimeOffset(value), format);
    }

    public static string ToString(DateTimeOffset value)
    {
      return ToString(value, DateTimeStringFormat.SystemShortDate);
    }

    /// <summary>
    /// Most cases format the value's local clock time. RFC1123DateTime, ISO8601DateTime and RFC3339
    /// keep the value's own clock time and offset, FoxProTimestampStringDateInUTC uses UTC, and
    /// UTCAsLocalTimeISO reads the clock time as UTC. ISO8601 shares its value with ISO8601DateTime
    /// and is handled by that case.
    /// </summary>
    public static string ToString(DateTimeOffset value, DateTimeStringFormat format)
    {
      switch (format)
      {
        case DateTimeStringFormat.SystemShortDate:
          return value.LocalDateTime.ToShortDateString();
        case DateTimeStringFormat.SystemLongDate:
          return value.LocalDateTime.ToLongDateString();
        case DateTimeStringFormat.USSlashDate:
          return value.LocalDateTime.ToString(csUSSlashDateFormat);
        case DateTimeStringFormat.USDashDate:
          return value.LocalDateTime.ToString(csUSDashDateFormat);
        case DateTimeStringFormat.RFC1123Date:
          return value.LocalDateTime.ToString(csRFC1123DateFormat);
        case DateTimeStringFormat.ISO8601Date:
          return value.LocalDateTime.ToString(csISO8601DateFormat);
        case DateTimeStringFormat.SystemShortDateLongTime:
          // The system forms follow the current culture's date and time patterns, so their text
          // changes with the culture.
          return value.LocalDateTime.ToShortDateString() + " " + value.LocalDateTime.ToLongTimeString();
        case DateTimeStringFormat.SystemLongDateLongTime:
          return value.LocalDateTime.ToLongDateString() + " " + value.LocalDateTime.ToLongTimeString();
        case DateTimeStringFormat.USSlashDateLongTime:
          return value.LocalDateTime.ToString(csUSSlashDateLongTimeFormat);
        case DateTimeStringFormat.USDashDateLongTime:
          return value.LocalDateTime.ToString(csUSDashDateLongTimeFormat);
        case DateTimeStringFormat.RFC1123DateTime:
          // A zero offset is written as "-0000"; others as a signed "hhmm", so -05:30 is "-0530".
          return value.ToString(csRFC1123DateLongTimeFormat) + (value.Offset.Hours == 0 && value.Offset.Minutes == 0 ? "-0000" : (value.Offset < TimeSpan.Zero ? "-" : "+") + value.Offset.ToString("hhmm"));
        case DateTimeStringFormat.ISO8601DateTime:
          return value.ToString(csISO8601DateLongTimeFormat);
        case DateTimeStringFormat.SystemShortDateShortTime:
          return value.LocalDateTime.ToShortDateString() + " " + value.LocalDateTime.ToShortTimeString();
        case DateTimeStringFormat.SystemLongDateShortTime:
          return value.LocalDateTime.ToLongDateString() + " " + value.LocalDateTime.ToShortTimeString();
        case DateTimeStringFormat.USSlashDateShortTime:
          return value.LocalDateTime.ToString(csUSSlashDateShortTimeFormat);
        case DateTimeStringFormat.USDashDateShortTime:
          return value.LocalDateTime.ToString(csUSDashDateShortTimeFormat);
        case DateTimeStringFormat.yyyyMMdd:
          return value.LocalDateTime.ToString(csyyyyMMddFormat);
        case DateTimeStringFormat.FoxProTimestampStringDateInUTC:
          return value.UtcDateTime.ToString(csFoxProTimestampFormat);
        case DateTimeStringFormat.RFC3339:
          // Differs from ISO8601DateTime only in using K for the offset.
          return value.ToString(csRFC3339Format);
        case DateTimeStringFormat.yyyyMMdd_hhmmss_fff:
          // Written with a 24-hour clock, as the name carries no AM/PM part.
          return value.LocalDateTime.ToString(csyyyyMMdd_HHmmss_fffFormat);
        case DateTimeStringFormat.UTCAsLocalTimeISO:
          // The clock time is taken as UTC and shown in local time.
          return new DateTimeOffset(value.DateTime, TimeSpan.Zero).ToLocalTime().ToString(csISO8601DateLongTimeFormat);
        // Reached by values not declared in DateTimeStringFormat, such as 0 or an arbitrary cast
        // integer.
        default:
          throw new Exception("DateTimeStringFormat not known.");
      }
    }

    public static DateTime ToDate(DateTime input)
    {
      return input.Date;
    }

    /// <summary>
    /// DateTimeOffset.Date takes the date in the value's own offset: 4 July 23:00 at -05:00 gives 4
    /// July even where local time has already reached 5 July.
    /// </summary>
    public static DateTime ToDate(DateTimeOffset input)
    {
      return input.Date;
    }

    public static string ToString(long value)
    {
      return value.ToString();
    }

    /// <summary>
    /// Any non-zero value is true, the same rule ToBoolean applies to numeric text.
    /// </summary>
    public static Boolean ToBoolean(long value)
    {
      return (value != 0);
    }

    /// <summary>
    /// Every long fits the double range, but magnitudes above 2^53 round to the nearest
    /// representable double, so 9007199254740993 becomes 9007199254740992.
    /// </summary>
    public static double ToDouble(long value)
    {
      try
      {
        return (double)value;
      }
      catch (OverflowException) { throw new DoubleOverflowException(); }
    }

    public static string ToString(int value)
    {
      return value.ToString();
    }

    public static Boolean ToBoolean(int value)
    {
      return (value != 0);
    }

    public static double ToDouble(int value)
    {
      try
      {
        return (double)value;
      }
      catch (OverflowException) { throw new DoubleOverflowException(); }
    }

    /// <summary>
    /// Uses the current culture and keeps the decimal's stored scale, so 1.50m gives "1.50" where
    /// the culture uses a period.
    /// </summary>
    public static string ToString(decimal value)
    {
      return Convert.ToString(value);
    }
  }
}
