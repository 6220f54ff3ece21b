/*
 * Tests delimited text files. DelimWriter writes a header line and records, DelimReader parses
 * them back, and a DelimRecord can also be built without any file. ReadAll drains a reader by
 * calling NextRecord until it returns null. Each instance works in its own temp folder, which
 * Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolleVo.Data;
using SolleVo.Data.Delim;
using Xunit;

namespace SolleVo.Tests.Delim
{
  public class DelimTests : IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "delimtests_" + Guid.NewGuid().ToString("N"));

    public DelimTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    private static List<DelimRecord> ReadAll(DelimReader r)
    {
      var list = new List<DelimRecord>();
      DelimRecord rec;
      while ((rec = r.NextRecord()) != null) list.Add(rec);
      return list;
    }

    [Fact]
    public void WrittenFileReadsBackWithQuotingAndHeaderLine()
    {
      var path = Path.Combine(dir, "a.csv");
      using (var w = new DelimWriter(path, true))
      {
        w.Header.FieldDelimiter = ",";
        w.Header.AddField("ID");
        w.Header.AddField(new DelimField("NAME", FieldType.String));
        w.Header.AddField("AMOUNT");
        w.Header.AddField("OK");
        w.Header.AddField("DAY");
        for (int i = 1; i <= 3; i++)
        {
          var r = new DelimRecord(w.Header);
          r.AddField(i);
          // Record 2's NAME holds both the comma delimiter and double quotes, so it reads back
          // unchanged only if quoting and escaping both work.
          r.AddField(i == 2 ? "Smith, \"Jr\"" : "n" + i);
          r.AddField(i * 1.5);
          r.AddField(i != 2);
          // The date is written as ISO 8601 date-only text, and the read-back compares only its
          // Date part.
          r.AddField(new DateTime(2020, 3, i), DateTimeStringFormat.ISO8601Date);
          w.AddRecord(r);
        }
      }
      // No header is passed, so the first line of the file supplies the field names that Names
      // lists.
      using (var r = new DelimReader(path, ",", "\r\n", "\"", DelimQuoteText.QuoteIfNeeded))
      {
        Assert.Equal(0, r.ErrNo);
        Assert.Equal(new[] { "ID", "NAME", "AMOUNT", "OK", "DAY" }, Names(r.Header));
        var recs = ReadAll(r);
        Assert.Equal(3, recs.Count);
        Assert.Equal("Smith, \"Jr\"", recs[1].StringValue("NAME"));
        Assert.Equal(2, recs[1].IntegerValue("ID"));
        Assert.Equal(3.0, recs[1].DoubleValue("AMOUNT"));
        Assert.False(recs[1].BooleanValue("OK"));
        Assert.True(recs[2].BooleanValue("OK"));
        Assert.Equal(new DateTime(2020, 3, 3), recs[2].DateTimeOffsetValue("DAY").Date);
      }
    }

    private static string[] Names(DelimHeader h)
    {
      var names = new List<string>();
      foreach (DelimField f in h.Fields) names.Add(f.FieldName);
      return names.ToArray();
    }

    [Fact]
    public void GivenHeaderReadsFromFirstLine()
    {
      var path = Path.Combine(dir, "b.txt");
      // Because a header is given, line one is data. Row 1 quotes a pipe, row 2 has an empty S and
      // a doubled quote that reads as one, and row 3 has only two fields, so T is null.
      File.WriteAllText(path, "1|\"a|b\"|x\n2||\"q\"\"\"\n3|c");
      var h = new DelimHeader(new[] { "N", "S", "T" }) { FieldDelimiter = "|", RecordDelimiter = "\n" };
      using (var r = new DelimReader(path, h))
      {
        var recs = ReadAll(r);
        Assert.Equal(3, recs.Count);
        Assert.Equal("a|b", recs[0].Value("S"));
        Assert.Equal("", recs[1].Value("S"));
        Assert.Equal("q\"", recs[1].Value("T"));
        Assert.Equal(3, recs[2].IntegerValue("N"));
        Assert.True(recs[2].IsNull("T"));
      }
    }

    [Fact]
    public void GivenQuoteCharacterAndFieldCountAreKept()
    {
      var path = Path.Combine(dir, "q.csv");
      File.WriteAllText(path, "A,B\r\n'x,y',z\r\n");
      using (var r = new DelimReader(path, ",", "\r\n", "'", DelimQuoteText.QuoteIfNeeded))
        Assert.Equal("x,y", ReadAll(r)[0].Value("A"));

      // The last argument fixes the field count at 2. Only 'b,c' is quoted in the record text,
      // because only it contains the delimiter.
      var rec = new DelimRecord(",", "\r\n", "\"", DelimQuoteText.QuoteIfNeeded, 2);
      rec.AddField("a");
      rec.AddField("b,c");
      Assert.Equal(2, rec.FieldCount);
      Assert.Equal("a,\"b,c\"", rec.Record);
    }

    [Fact]
    public void RowWithTooManyFieldsThrows()
    {
      var path = Path.Combine(dir, "c.txt");
      File.WriteAllText(path, "1,2,3\r\n");
      var h = new DelimHeader(new[] { "A", "B" }) { FieldDelimiter = "," };
      using (var r = new DelimReader(path, h))
        Assert.Throws<DelimMaxFieldsException>(() => r.NextRecord());
    }

    [Fact]
    public void MissingOrExistingFileIsReported()
    {
      var missing = Path.Combine(dir, "none.csv");
      using (var r = new DelimReader(missing, ",", "\r\n", "\"", DelimQuoteText.QuoteIfNeeded))
        Assert.Equal(100, r.ErrNo);
      var existing = Path.Combine(dir, "there.csv");
      File.WriteAllText(existing, "x");
      using (var w = new DelimWriter(existing, false))
        Assert.Equal(100, w.ErrNo);
      Assert.Equal("x", File.ReadAllText(existing));
    }
  }
}
