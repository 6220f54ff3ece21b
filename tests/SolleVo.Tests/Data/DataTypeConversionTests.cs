/*
 * Exercises the static DataTypeConversion helpers. These turn text or numbers into dates, doubles,
 * currency doubles, integers and booleans, and format dates and doubles back as text. Each test
 * calls the helpers directly and shares no state. The culture test runs its checks under de-DE
 * through TestCulture.WithCulture.
 */
using System;
using SolleVo.Data;
using Xunit;

namespace SolleVo.Tests.Data
{
  public class DataTypeConversionTests
  {
    [Fact]
    public void TextConvertsToTypesAndDatesToText()
    {
      // ToDate keeps only the date: the 17:45 in the text is dropped, so the result equals
      // midnight on 5 March 2024.
      Assert.Equal(new DateTime(2024, 3, 5), DataTypeConversion.ToDate("2024-03-05 17:45"));
      Assert.Equal(-12.5, DataTypeConversion.ToDouble("-12.5"));
      Assert.Equal(12.3456, DataTypeConversion.ToDoubleCurrency("12.3456"));
      Assert.Equal(42L, DataTypeConversion.ToInt64("42"));
      Assert.True(DataTypeConversion.ToBoolean(" yes "));
      var d = new DateTime(2005, 7, 4, 21, 4, 0);
      Assert.Equal("07/04/2005", DataTypeConversion.ToString(d, DateTimeStringFormat.USSlashDate));
      // The dash format uses a 12-hour clock with an AM/PM marker, so 21:04 comes out as 09:04 PM.
      Assert.Equal("07-04-2005 09:04 PM", DataTypeConversion.ToString(d, DateTimeStringFormat.USDashDateShortTime));
      Assert.Equal("2005-07-04T09:04:00.000-05:00",
        DataTypeConversion.ToString(new DateTimeOffset(2005, 7, 4, 9, 4, 0, TimeSpan.FromHours(-5)), DateTimeStringFormat.ISO8601DateTime));
      // RFC 1123 text here has no leading zero on the day. The offset is written as four digits
      // with no colon: -5:30 becomes -0530, and +2 hours becomes +0200.
      Assert.Equal("4 Jul 2005 09:04:00 -0530",
        DataTypeConversion.ToString(new DateTimeOffset(2005, 7, 4, 9, 4, 0, new TimeSpan(-5, -30, 0)), DateTimeStringFormat.RFC1123DateTime));
      Assert.Equal("4 Jul 2005 09:04:00 +0200",
        DataTypeConversion.ToString(new DateTimeOffset(2005, 7, 4, 9, 4, 0, TimeSpan.FromHours(2)), DateTimeStringFormat.RFC1123DateTime));
      Assert.Equal("3.1", DataTypeConversion.ToString(3.1, 5, 2));
      Assert.Equal("3", DataTypeConversion.ToString(3.14159, 1, 0));
    }

    /// <summary>
    /// Numeric text is read by value, so 2.5 is true and 0.0 is false. The leading space in ' No'
    /// is ignored.
    /// </summary>
    [Theory]
    [InlineData("2.5", true)]
    [InlineData("0.0", false)]
    [InlineData(" No", false)]
    public void BooleanText(string text, bool expected)
    {
      Assert.Equal(expected, DataTypeConversion.ToBoolean(text));
    }

    [Fact]
    public void BadTextThrowsTheTypedExceptions()
    {
      Assert.Throws<BooleanFormatException>(() => DataTypeConversion.ToBoolean("maybe"));
      Assert.Throws<BooleanFormatException>(() => DataTypeConversion.ToBoolean(null));
      Assert.Throws<DoubleFormatException>(() => DataTypeConversion.ToDouble("1,2,x"));
      Assert.Throws<DateTimeFormatException>(() => DataTypeConversion.ToDateTimeOffset("13/45/2020"));
      Assert.Throws<IntegerFormatException>(() => DataTypeConversion.ToInt32("x"));
      // Out-of-range input raises the overflow exception, not the format one, whether it is text
      // or the double 1e10.
      Assert.Throws<IntegerOverflowException>(() => DataTypeConversion.ToInt32("3000000000"));
      Assert.Throws<IntegerOverflowException>(() => DataTypeConversion.ToInt32(1e10));
      Assert.Throws<DoubleCurrencyFormatException>(() => DataTypeConversion.ToDoubleCurrency("abc"));
      Assert.Throws<DoubleCurrencyOverflowException>(() => DataTypeConversion.ToDoubleCurrency("1E+11"));
    }

    [Fact]
    public void DecimalTextRoundsHalfToEven()
    {
      // Fractional text is rounded half to even: 2.5 gives 2, 3.5 gives 4 and -3.5 gives -4.
      Assert.Equal(2, DataTypeConversion.ToInt32("2.5"));
      Assert.Equal(4, DataTypeConversion.ToInt32("3.5"));
      Assert.Equal(-4L, DataTypeConversion.ToInt64("-3.5"));
    }

    [Fact]
    public void CurrencyAllowsFourDecimalsInAnyCulture()
    {
      // Under de-DE the comma is the decimal separator. Four decimals are accepted. A fifth raises
      // the currency overflow exception, whether it comes as text or as the double 0.00001.
      TestCulture.WithCulture("de-DE", () =>
      {
        Assert.Equal(12.3456, DataTypeConversion.ToDoubleCurrency("12,3456"));
        Assert.Throws<DoubleCurrencyOverflowException>(() => DataTypeConversion.ToDoubleCurrency("12,34567"));
        Assert.Throws<DoubleCurrencyOverflowException>(() => DataTypeConversion.ToDoubleCurrency(0.00001));
      });
    }
  }
}
