/*
 * Round-trips DBF tables through DbfWriter and DbfReader, inside a temp folder per instance that
 * Dispose deletes recursively. WriteVfp is the shared fixture: it declares one field of each type,
 * writes three live records and one deleted record, and returns the path. Tests then read that
 * file back, clone it, index it and filter it. Other tests build headers directly to check layout
 * text, field limits and error reporting.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using SolleVo.Data;
using SolleVo.Data.Dbf;
using Xunit;

namespace SolleVo.Tests.Dbf
{
  public class DbfTests : IDisposable
  {
    /// <summary>
    /// The GUID in the folder name keeps test instances apart, since xUnit creates a new class
    /// instance for every test.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "dbftests_" + Guid.NewGuid().ToString("N"));

    public DbfTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    private string WriteVfp(string name)
    {
      var path = Path.Combine(dir, name);
      using (var w = new DbfWriter(path, true, DbfVersion.VFP, true))
      {
        w.Header.AddField("NAME", FieldType.Character, 10, 0);
        w.Header.AddField("AMOUNT", FieldType.Numeric, 8, 2);
        w.Header.AddField("OK", FieldType.Logical, 1, 0);
        w.Header.AddField("BORN", FieldType.Date, 8, 0);
        w.Header.AddField("QTY", FieldType.Integer, 4, 0);
        w.Header.AddField("PRICE", FieldType.Currency, 8, 4);
        w.Header.AddField("RATE", FieldType.Double, 8, 3);
        w.Header.AddField("STAMP", FieldType.DateTime, 8, 0);
        // The trailing true on NOTE is what the DBNull stored in record 2 and the later IsNull
        // checks depend on.
        w.Header.AddField("NOTE", FieldType.Character, 5, 0, true);
        for (int i = 1; i <= 3; i++)
        {
          var r = w.Header.NewRecord();
          r.SetValue(0, "name" + i);
          // Casting the decimal to object picks the object overload, giving AMOUNT values 1.25,
          // 2.50 and 3.75.
          r.SetValue(1, (object)(i * 1.25m));
          r.SetValue(2, i % 2 == 1);
          r.SetValue(3, new DateTime(2020, 1, i));
          r.SetValue(4, i * 100);
          r.SetValue(5, (object)(i + 0.5m));
          r.SetValue(6, i / 4.0);
          r.SetValue(7, new DateTime(2021, 2, 3, 4, 5, i));
          if (i == 2) r.SetValue(8, DBNull.Value, null); else r.SetValue(8, "n" + i);
          w.AddRecord(r);
        }
        var gone = w.Header.NewRecord();
        gone.SetValue(0, "gone");
        // The deleted record still counts in RecordCount, making 4, but default enumeration skips
        // it, leaving 3 records.
        w.AddDeletedRecord(gone);
      }
      return path;
    }

    [Fact]
    public void VfpTableWithEveryTypeReadsBack()
    {
      var path = WriteVfp("all.dbf");
      using (var r = new DbfReader(path, FileShare.Read, true))
      {
        Assert.Equal(DbfVersion.VFP, r.Header.Version);
        Assert.Equal(4, r.RecordCount);
        var recs = r.Cast<DbfRecord>().ToList();
        Assert.Equal(3, recs.Count);
        var x = recs[1];
        Assert.Equal("name2", x.StringValue("NAME"));
        Assert.Equal(2.50m, x.NumberValue("AMOUNT"));
        Assert.False(x.BooleanValue("OK"));
        Assert.Equal(new DateTime(2020, 1, 2), (DateTime)x.DateValue("BORN"));
        Assert.Equal(200, x.IntegerValue("QTY"));
        Assert.Equal(2.5m, x.CurrencyValue("PRICE"));
        Assert.Equal(0.5, x.DoubleValue("RATE"));
        Assert.Equal(new DateTime(2021, 2, 3, 4, 5, 2), (DateTime)x.DbfDateTimeValue("STAMP"));
        Assert.True(x.IsNull("NOTE"));
        Assert.False(recs[0].IsNull("NOTE"));
        Assert.Equal("n1", recs[0].StringValue("NOTE"));
        Assert.True(recs[0].BooleanValue("OK"));
        // The Double field RATE appears in the layout text with type letter N and its 3 decimals.
        Assert.Contains("RATE,8,N,3", r.Header.GetFmt());
      }
    }

    [Fact]
    public void NumericFieldsUseAPointInAnyCulture()
    {
      var written = WriteVfp("point.dbf");
      // de-DE uses a comma for decimals. Even so, reading still yields 2.50, and a file written
      // under de-DE still stores '    1.25' with a point, right-aligned in the 8-wide field.
      TestCulture.WithCulture("de-DE", () =>
      {
        using (var r = new DbfReader(written, FileShare.Read, true))
          Assert.Equal(2.50m, r.Cast<DbfRecord>().ElementAt(1).NumberValue("AMOUNT"));
        Assert.Contains("    1.25", Encoding.ASCII.GetString(File.ReadAllBytes(WriteVfp("comma.dbf"))));
      });
    }

    [Fact]
    public void VfpHeaderWithSystemFieldAndBackLinkLoadsBack()
    {
      var h = new DbfHeader(DbfVersion.VFP9, true);
      h.AddField("A", FieldType.Character, 5, 0, true);
      // The declared widths add up to 8, yet RecordLength is 10, so each record carries 2 bytes
      // beyond its fields.
      h.AddField("SYSF", FieldType.Character, 3, 0, false, false, false, 0, 0, true);
      h.BackLink = "  data.dbc";
      h.Encoding = Encoding.GetEncoding(437);
      Assert.Equal(10, h.RecordLength);
      // Clone keeps code page 437. Rebuilding a header from HeaderArray keeps the VFP9 version.
      Assert.Equal(437, h.Clone().Encoding.CodePage);
      Assert.Equal(DbfVersion.VFP9, new DbfHeader(h.HeaderArray, true).Version);
    }

    [Fact]
    public void CloneCopiesNullsAndDeletedRecords()
    {
      var src = WriteVfp("src.dbf");
      var dst = Path.Combine(dir, "dst.dbf");
      // CloneDBF carries over the deleted row and the null NOTE. IgnoreDeleted is switched off so
      // enumeration shows all 4 records.
      DbfWriter.CloneDBF(src, dst);
      using (var r = new DbfReader(dst, FileShare.Read, true))
      {
        Assert.Equal(DbfVersion.VFP, r.Header.Version);
        r.Header.IgnoreDeleted = false;
        var recs = r.Cast<DbfRecord>().ToList();
        Assert.Equal(4, recs.Count);
        Assert.True(recs[3].IsDeleted);
        Assert.Equal("gone", recs[3].StringValue("NAME"));
        Assert.False(recs[2].IsDeleted);
        Assert.True(recs[1].IsNull("NOTE"));
      }
    }

    [Fact]
    public void AppendToDbaseFileAndSkipDeleted()
    {
      var path = Path.Combine(dir, "app.dbf");
      using (var w = new DbfWriter(path, true, DbfVersion.Fox2x, true))
      {
        // Each layout line is a name, a width, a type letter and, for N, the decimals. GetFmt
        // later writes the same text back.
        w.Header.ReadFmt("CODE,4,C\r\nVAL,6,N,1\r\nFLAG,1,L\r\nDAY,8,D\r\n");
        var r = w.Header.NewRecord();
        r.SetValue("CODE", "A1");
        r.SetValue("VAL", 12.5);
        r.SetValue("FLAG", true);
        r.SetValue("DAY", new DateTime(2019, 12, 31));
        w.AddRecord(r);
        var d = w.Header.NewRecord();
        d.SetValue("CODE", "GONE");
        w.AddDeletedRecord(d);
      }
      // Opening with false keeps the existing rows, so the file ends with 3 records, including the
      // deleted one.
      using (var w = new DbfWriter(path, false, DbfVersion.Fox2x, true))
      {
        var r = w.Header.NewRecord();
        r.SetValue("CODE", "B2");
        r.SetValue("VAL", -3.0);
        w.AddRecord(r);
      }
      using (var r = new DbfReader(path, FileShare.Read, true))
      {
        Assert.Equal(3, r.RecordCount);
        var live = r.Cast<DbfRecord>().Select(x => x.StringValue("CODE")).ToArray();
        Assert.Equal(new[] { "A1", "B2" }, live);
        // Records takes a zero-based position and returns deleted records too, which enumeration
        // skips.
        var first = r.Records(0);
        Assert.Equal(12.5m, first.NumberValue("VAL"));
        Assert.True(first.BooleanValue("FLAG"));
        Assert.Equal(new DateTime(2019, 12, 31), (DateTime)first.DateValue("DAY"));
        Assert.True(r.Records(1).IsDeleted);
        Assert.Equal(-3.0m, r.Records(2).NumberValue("VAL"));
        // FLAG was never set on the appended record, so it reads as blank.
        Assert.True(r.Records(2).IsBlank("FLAG"));
        Assert.Equal("CODE,4,C\r\nVAL,6,N,1\r\nFLAG,1,L\r\nDAY,8,D\r\n", r.Header.GetFmt());
      }
    }

    [Fact]
    public void FilterAndIndexFindRecords()
    {
      var path = WriteVfp("idx.dbf");
      using (var r = new DbfReader(path, FileShare.Read, true))
      {
        // Built with false, the NAME index still matches 'NAME3' to the record stored as 'name3'.
        r.CreateIndex("NAME", false);
        Assert.Equal(new[] { 3 }, r.GetIndexMatches("NAME", "NAME3").Select(x => x.IntegerValue("QTY") / 100).ToArray());
        r.CreateIndex("QTY", true);
        Assert.Equal("name2", r.GetIndexMatches("QTY", 200).Single().StringValue("NAME"));
        // The filter limits later enumeration to records with OK true. OK is true for odd i, so
        // name1 and name3 remain.
        r.ApplyFilter(x => x.BooleanValue("OK"));
        Assert.Equal(new[] { "name1", "name3" }, r.Cast<DbfRecord>().Select(x => x.StringValue("NAME")).ToArray());
      }
    }

    [Fact]
    public void BadFieldsAreRefused()
    {
      var h = new DbfHeader(DbfVersion.Fox2x, true);
      Assert.Throws<DbfFieldException>(() => h.AddField("LONG", FieldType.Character, 255, 0));
      Assert.Throws<DbfHeaderException>(() => h.AddField("QTY", FieldType.Integer, 4, 0));
      // The layout exception is internal to the part.
      Assert.Equal("DbfFmtException", Assert.ThrowsAny<Exception>(() => h.ReadFmt("X,5,Z")).GetType().Name);
      Assert.Equal("DbfFmtException", Assert.ThrowsAny<Exception>(() => h.ReadFmt("X,five,C")).GetType().Name);
      // The failed AddField and ReadFmt calls leave no field in the header.
      Assert.Empty(h.Fields);
    }

    [Fact]
    public void MissingFileFails()
    {
      var path = Path.Combine(dir, "none.dbf");
      // With the trailing true, a missing file throws. The plain constructor instead sets ErrNo to
      // 100.
      Assert.Throws<DbfFileIOException>(() => new DbfReader(path, FileShare.Read, true));
      using (var r = new DbfReader(path))
        Assert.Equal(100, r.ErrNo);
    }

    [Fact]
    public void ValueTooLongForFieldIsRefused()
    {
      var h = new DbfHeader(DbfVersion.Fox2x, true);
      h.AddField("C", FieldType.Character, 3, 0);
      var r = h.NewRecord();
      // A 4-character string in a 3-wide Character field throws instead of being cut.
      Assert.Throws<DbfFieldLengthException>(() => r.SetValue("C", "abcd"));
    }
  }
}
