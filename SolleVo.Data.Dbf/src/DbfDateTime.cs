/*
 * Holds a DBF date-time as a day number plus milliseconds into the day, kept in step with a .NET
 * DateTime. From a DateTime, SetValue counts days from 1899-12-30 and adds that date's day number.
 * From raw numbers, it rebuilds the DateTime and marks the value blank when the day falls before
 * what DateTime can hold. ToString renders either form; for early day numbers it shifts forward by
 * 400-year cycles to format, then writes the real year back into the text.
 */
using System;

namespace SolleVo.Data.Dbf;

public class DbfDateTime
{
    /// <summary>
    /// Day number of 1899-12-30; every conversion here counts days from this anchor.
    /// </summary>
    private const int ci18991230 = 2415019;
    /// <summary>
    /// Day number of 0001-01-01, the earliest date DateTime holds, 693593 days before the anchor
    /// above.
    /// </summary>
    private const int ci00010101 = 1721426;
    private int iDayNumber;
    private int iMillisecond;
    private DateTime tDateTime = new(0);
    private bool bIsBlank = true;

    public DbfDateTime() { }

    public DbfDateTime(DateTime Datetime) { SetValue(Datetime); }

    public DbfDateTime(int DayNumber, int Millisecond) { SetValue(DayNumber, Millisecond); }

    /// <summary>
    /// Rounds to the nearest whole second: a time at .700 gains 300 ms and reaches the next second,
    /// while one at .300 loses 300 ms.
    /// </summary>
    private DateTime round(DateTime t) =>
        t.AddMilliseconds(500 - t.AddMilliseconds(500).Millisecond);

    public DateTime Datetime
    {
        get { return tDateTime; }
    }

    public int DayNumber
    {
        get { return iDayNumber; }
    }

    public int Millisecond
    {
        get { return iMillisecond; }
    }

    public bool IsBlank
    {
        get { return bIsBlank; }
    }

    public void SetValue(DateTime value)
    {
        //'find days between 12/30/1899
        long days = (long)(value - new DateTime(1899, 12, 30)).TotalDays;
        iDayNumber = (int)days + ci18991230;
        // Only the time of day is kept here, because the date part is already in the day number.
        iMillisecond = (int)value.TimeOfDay.TotalMilliseconds;
        tDateTime = value;
        bIsBlank = false;
    }

    public void SetValue(int DayNumber, int Millisecond)
    {
        iDayNumber = DayNumber;
        iMillisecond = Millisecond;
        // The raw numbers stay set even when blank, so ToString can still render empty or early
        // dates.
        if (iDayNumber <= 0) { tDateTime = new DateTime(0); bIsBlank = true; return; }
        if (iDayNumber < ci00010101) { tDateTime = new DateTime(0); bIsBlank = true; return; }
        tDateTime = new DateTime(1899, 12, 30).AddDays(iDayNumber - ci18991230)
            .AddMilliseconds(iMillisecond);
        bIsBlank = false;
    }

    public override string ToString() => ToString("MM/dd/yyyy hh:mm:ss tt");

    public string ToString(string format)
    {
        DateTime dtx;
        if (!bIsBlank)
        {
            dtx = round(tDateTime);
            return dtx.ToString(format);
        }

        dtx = new(0);

        if (iDayNumber >= ci00010101)
        {
            dtx = new DateTime(1899, 12, 30).AddDays(iDayNumber - ci18991230)
                .AddMilliseconds(iMillisecond);
            dtx = round(dtx);
            return dtx.ToString(format);
        }

        if (iDayNumber < 0) { return ""; }

        // Zero day and zero time formats a sample date whose digits are all 0, 1 or 2, then blanks
        // those digits, leaving only the format's separators and literal text.
        if (iDayNumber == 0 && iMillisecond == 0)
        {
            dtx = new DateTime(2222, 2, 22);
            dtx = dtx.AddHours(11);

            return dtx.ToString(format).Replace('0', ' ').Replace('2', ' ').Replace("1", "");
        }

        int sdays = 146097; // 400 years
        // Shifts forward by whole 400-year cycles, after which the Gregorian calendar repeats, so
        // the date lands in DateTime's range; the day before 0001-01-01 gets offset 1 and formats
        // as 31 December of year 400.
        int yoffset = (int)Math.Ceiling((ci00010101 - (decimal)iDayNumber) / sdays);

        int shiftedDayNumber = (iDayNumber + yoffset * sdays);
        dtx = new DateTime(1899, 12, 30).AddDays(shiftedDayNumber - ci18991230)
            .AddMilliseconds(iMillisecond);
        dtx = round(dtx);
        string dt2 = dtx.ToString(format);
        string yy = dtx.Year.ToString().Trim().PadLeft(4, '0');
        // Without a four-digit year in the text, the true year cannot be put back, so an empty
        // string is returned.
        if (!dt2.Contains(yy)) { return ""; }

        // Undoes the shift on the year: year 400 with offset 1 becomes 0, written as 0000.
        int ynew = dtx.Year - yoffset * 400;

        string yynew;
        if (-1000 < ynew && ynew < 0)
        { yynew = "-" + (-ynew).ToString().Trim().PadLeft(4, '0'); }
        else
        { yynew = ynew.ToString().Trim().PadLeft(4, '0'); }

        dt2 = dt2.Substring(0, dt2.IndexOf(yy)) + yynew +
              dt2.Substring(dt2.IndexOf(yy) + yy.Length);
        return dt2;
    }

    public static implicit operator DateTime(DbfDateTime d) => d.tDateTime;

    public static implicit operator DbfDateTime(DateTime d) => new(d);
}
