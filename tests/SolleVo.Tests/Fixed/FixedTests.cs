/*
 * Tests fixed-width files. FixedWriter writes records laid out by the Fmt text, and FixedReader
 * reads them back with a FixedHeader that Layout builds from the same text. Write is the shared
 * fixture with three records. The tests read values back, index and filter, cut the last record
 * short, and check the error cases. Each instance uses its own temp folder, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using SolleVo.Data;
using SolleVo.Data.Fixed;
using Xunit;

namespace SolleVo.Tests.Fixed
{
  public class FixedTests : IDisposable
  {
    /// <summary>
    /// Each line is a name, a width, a type letter and, for N and Y, the decimals. The widths add
    /// up to 4+10+8+1+8+29+8+2+2 = 72, the record length the file-size check expects.
    /// </summary>
    private const string Fmt = "ID,4,I\r\nNAME,10,C\r\nAMT,8,N,2\r\nOK,1,L\r\nDAY,8,D\r\nSTAMP,29,T\r\nPRICE,8,Y,2\r\nRAW,2,B\r\nEOR,2,B\r\n";

    private readonly string dir = Path.Combine(Path.GetTempPath(), "fixedtests_" + Guid.NewGuid().ToString("N"));

    public FixedTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    private string Write(string name)
    {
      var path = Path.Combine(dir, name);
      using (var w = new FixedWriter(path, true, true))
      {
        w.Header.ReadFmt(Fmt);
        for (int i = 1; i <= 3; i++)
        {
          var r = w.Header.NewRecord();
          r.SetValue("ID", i * 10);
          r.SetValue("NAME", "name" + i);
          r.SetValue("AMT", i * 1.25);
          r.SetValue("OK", i != 2);
          r.SetValue("DAY", new DateTime(2020, 3, i));
          // STAMP is set to the local time of a -05:00 instant and reads back as that same
          // instant.
          r.SetValue("STAMP", new DateTimeOffset(2021, 4, 5, 6, 7, i, TimeSpan.FromHours(-5)).LocalDateTime);
          r.SetValue("PRICE", "" + (i + 0.5));
          r.SetBinaryValue("RAW", new byte[] { 1, (byte)i });
          w.AddRecord(r);
        }
        Assert.Equal(3, w.RecordCount);
      }
      return path;
    }

    private static FixedHeader Layout()
    {
      var h = new FixedHeader(true);
      h.ReadFmt(Fmt);
      return h;
    }

    [Fact]
    public void FileWrittenWithLayoutReadsBack()
    {
      var path = Write("a.txt");
      // Three records of 72 bytes each give 216 bytes. ReadAllLines still finds exactly 3 lines.
      Assert.Equal(3 * 72, new FileInfo(path).Length);
      Assert.Equal(3, File.ReadAllLines(path).Length);
      using (var r = new FixedReader(path, Layout(), true))
      {
        Assert.Equal(Fmt, r.Header.GetFmt());
        var recs = r.ToList();
        Assert.Equal(3, recs.Count);
        var x = recs[1];
        Assert.Equal(20, x.IntegerValue("ID"));
        Assert.Equal("name2", x.StringValue("NAME"));
        Assert.Equal(2.50m, x.NumberValue("AMT"));
        // Value returns the raw right-aligned 8-wide text. The comma replace lets the check pass
        // in a culture that uses a decimal comma.
        Assert.Equal("    2.50", x.Value("AMT").Replace(',', '.'));
        Assert.False(x.BooleanValue("OK"));
        Assert.True(recs[2].BooleanValue("OK"));
        // StringValue of a Date field gives the stored yyyyMMdd text, while DateTimeOffsetValue
        // parses that text into a date.
        Assert.Equal("20200302", x.StringValue("DAY"));
        Assert.Equal(new DateTime(2020, 3, 2), x.DateTimeOffsetValue("DAY").DateTime);
        Assert.Equal(new DateTimeOffset(2021, 4, 5, 6, 7, 2, TimeSpan.FromHours(-5)), x.DateTimeOffsetValue("STAMP"));
        Assert.Equal(2.5, x.DoubleCurrencyValue("PRICE"));
        Assert.Equal(new byte[] { 1, 2 }, x.BinaryValue("RAW"));
      }
    }

    [Fact]
    public void FilterAndIndexFindRecords()
    {
      var path = Write("b.txt");
      using (var r = new FixedReader(path, Layout(), true))
      {
        IDataReader dr = r;
        r.CreateIndex("NAME", true);
        // GetIndexMatches is reached through the IDataReader interface, and its results are cast
        // back to FixedRecord.
        Assert.Equal(30, dr.GetIndexMatches("NAME", "name3").Cast<FixedRecord>().Single().IntegerValue("ID"));
        r.CreateIndex("ID", true);
        Assert.Equal("name1", dr.GetIndexMatches("ID", 10).Cast<FixedRecord>().Single().StringValue("NAME"));
        r.ApplyFilter(x => x.BooleanValue("OK"));
        // After the filter, enumeration yields only records with OK true: IDs 10 and 30.
        Assert.Equal(new[] { 10, 30 }, r.Select(x => x.IntegerValue("ID")).ToArray());
      }
    }

    [Fact]
    public void LastRecordWithoutItsFillerKeepsItsNumberCountAndIndex()
    {
      var path = Write("d.txt");
      var bytes = File.ReadAllBytes(path);
      // Dropping the last 2 bytes leaves the third record without its EOR bytes. It is still
      // numbered 3, counted and indexed.
      File.WriteAllBytes(path, bytes.Take(bytes.Length - 2).ToArray());
      using (var r = new FixedReader(path, Layout(), true))
      {
        IDataReader dr = r;
        Assert.Equal(new[] { 1, 2, 3 }, r.Select(x => x.RecordNo).ToArray());
        Assert.Equal(3, r.RecordCount);
        r.CreateIndex("NAME", true);
        Assert.Equal(30, dr.GetIndexMatches("NAME", "name3").Cast<FixedRecord>().Single().IntegerValue("ID"));
      }
    }

    [Fact]
    public void DateTimeFieldSetFromTextKeepsItsTime()
    {
      var r = Layout().NewRecord();
      // Text that carries a time sets STAMP without losing the 14:05:09.
      r.SetValue("STAMP", "2024-03-15 14:05:09");
      Assert.Equal(new DateTime(2024, 3, 15, 14, 5, 9), r.DateTimeOffsetValue("STAMP").DateTime);
    }

    [Fact]
    public void ValueTooLongForBinaryFieldThrows()
    {
      var r = Layout().NewRecord();
      // Three bytes do not fit the 2-byte RAW field.
      Assert.Throws<FixedException>(() => r.SetBinaryValue("RAW", new byte[] { 1, 2, 3 }));
    }

    [Fact]
    public void MissingFileAndPartialRecordsAreReported()
    {
      var missing = Path.Combine(dir, "none.txt");
      // With the trailing true, a missing file throws. Without it, ErrNo becomes 100. Five extra
      // bytes leave a partial record, which makes opening throw.
      Assert.Throws<FixedException>(() => new FixedReader(missing, Layout(), true));
      using (var r = new FixedReader(missing, Layout()))
        Assert.Equal(100, r.ErrNo);
      var path = Write("c.txt");
      File.AppendAllText(path, "12345");
      Assert.Throws<FixedPartialRecordsException>(() => new FixedReader(path, Layout(), true));
    }
  }
}
