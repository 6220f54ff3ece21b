/*
 * Runs FileConvert conversions end to end in a temporary ConversionFolder and checks the rules
 * they keep. The tests cover which inputs fail and with which code, and how header rows, ragged
 * rows, blank columns and long values are handled. They also check how field names change per
 * output type and how typed DBF values survive a pass through SQLite. Most tests build a
 * FileConvert for an output with To, run it on an input with Run, and read the result back through
 * DbfReader, Query or the output text. A return of 0 means success; any other value is a failure
 * whose text is kept in Stats.ErrMsg. The second class changes the process time zone, so it runs
 * in a collection with parallel runs turned off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SolleVo.Data.Conversion;
using SolleVo.Data.Dbf;
using Xunit;
using static SolleVo.Tests.Conversion.ConversionFolder;

namespace SolleVo.Tests.Conversion
{
  public class ConversionRuleTests
  {
    [Fact]
    public void MissingInputFileFails()
    {
      using (var t = new ConversionFolder())
      {
        // Running on a CSV that does not exist must fail and leave the input type at Undetermined.
        var fc = To(t.Path("o.dbf"), FileType.FileTypeCodes.DBF);
        Assert.NotEqual(0, Run(fc, t.Path("none.csv")));
        Assert.Equal(FileType.FileTypeCodes.Undetermined, fc.Options.InputFileType);

        // A missing SQLite input is set up by hand so that ValidateBasicStructure is reached
        // directly; it must return 100.
        fc.Options.InputFile = t.Path("none.db");
        fc.Options.InputFileType = FileType.FileTypeCodes.SQLite;
        fc.Options.SQLiteOptions.TableName = "t";
        Assert.Equal(100, fc.GetConverter().ValidateBasicStructure());
      }
    }

    [Fact]
    public void RaggedRowsFailUnlessAllowed()
    {
      using (var t = new ConversionFolder())
      {
        // Bob's row has two fields where the header has three, so the default run stops with 102
        // and sets FieldCntNotEqual.
        string csv = t.Write("r.csv", "NAME,CITY,STATE\r\nAnn,Reno,NV\r\nBob,Dayton\r\nCy,Troy,NY\r\n");
        var fc = To(t.Path("r.dbf"), FileType.FileTypeCodes.DBF);
        Assert.Equal(102, Run(fc, csv));
        Assert.True(fc.Stats.DelimStats.FieldCntNotEqual);

        fc = To(t.Path("r.dbf"), FileType.FileTypeCodes.DBF);
        // With the field count check turned off, the short row is kept, so the DBF holds all three
        // data rows.
        fc.Options.DelimOptions.ErrOnFieldCntNotEqual = false;
        Ok(fc, Run(fc, csv));
        using (var r = new DbfReader(t.Path("r.dbf")))
          Assert.Equal(3, r.Count());
      }
    }

    [Fact]
    public void HeaderRowIsDetectedOnlyWhenRowOneLooksLikeNames()
    {
      using (var t = new ConversionFolder())
      {
        var fc = To(t.Path("h.dbf"), FileType.FileTypeCodes.DBF);
        // ACCOUNT and ZIP are text above numeric rows, so row one is taken as field names.
        Ok(fc, Run(fc, t.Write("h.csv", "ACCOUNT,ZIP\r\n1001,62701\r\n1002,45402\r\n")));
        Assert.True(fc.Options.HasHeaderRow);

        fc = To(t.Path("n.dbf"), FileType.FileTypeCodes.DBF);
        // Every row here is numeric, so no header is found. The fields get the generated names
        // CFIELD1 and CFIELD2, and all three rows become records.
        Ok(fc, Run(fc, t.Write("n.csv", "1000,62700\r\n1001,62701\r\n1002,45402\r\n")));
        Assert.False(fc.Options.HasHeaderRow);
        using (var r = new DbfReader(t.Path("n.dbf")))
        {
          Assert.Equal(new[] { "CFIELD1", "CFIELD2" }, r.Header.Fields.Cast<SolleVo.Data.IField>().Select(f => f.FieldName).ToArray());
          Assert.Equal(3, r.Count());
        }
      }
    }

    [Fact]
    public void BlankColumnsAreOmittedOnlyWhenAsked()
    {
      using (var t = new ConversionFolder())
      {
        // NOTE is empty in both data rows, so it is the only column that can be left out.
        string csv = t.Write("b.csv", "NOTE,NAME,CITY\r\n,Ann,Reno\r\n,Bob,Troy\r\n");
        var fc = To(t.Path("b.sqlite"), FileType.FileTypeCodes.SQLite, "b");
        fc.Options.OmitBlankColumns = true;
        Ok(fc, Run(fc, csv));
        var rows = Query(t.Path("b.sqlite"), "SELECT * FROM b");
        Assert.Equal(new[] { "NAME", "CITY" }, rows.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).ToArray());
        Assert.Equal("Troy", rows.Rows[1]["CITY"]);
        // The non-RFC CSV path to SQLite is called directly and must give the same second-row
        // CITY.
        Ok(fc, ((DelimConvert)fc.Converter).Delim2SQLiteNonRfc(csv, t.Path("n.sqlite"), "n"));
        Assert.Equal("Troy", Query(t.Path("n.sqlite"), "SELECT CITY FROM n").Rows[1][0]);

        // Without OmitBlankColumns the DBF keeps NOTE, so it has three fields.
        fc = To(t.Path("b.dbf"), FileType.FileTypeCodes.DBF);
        Ok(fc, Run(fc, csv));
        using (var r = new DbfReader(t.Path("b.dbf")))
          Assert.Equal(3, r.Header.Fields.Count);

        // From DBF and fixed input, a first column given width 0 after the analysis is left out.
        t.Write("f.fmt", "NOTE,2,C\r\nNAME,3,C\r\nEOR,2,B\r\n");
        // The same check runs on the DBF just written and on a fixed file whose first two
        // characters are blank on every line. The fixed file is read with the f.fmt layout written
        // beside it.
        foreach (string input in new[] { t.Path("b.dbf"), t.Write("f.dat", "  Ann\r\n  Bob\r\n") })
        {
          fc = To(t.Path("o.sqlite"), FileType.FileTypeCodes.SQLite, "o");
          fc.Options.OmitBlankColumns = true;
          fc.Options.InputFile = input;
          fc.Options.InputFileType = input.EndsWith(".dbf") ? FileType.FileTypeCodes.DBF : FileType.FileTypeCodes.Fixed;
          IFileConverter c = fc.GetConverter();
          Ok(fc, c.ValidateBasicStructure());
          Ok(fc, c.AnalyzeContents());
          // The steps are called one by one so that the first output column's width can be set to
          // 0 between AnalyzeContents and ConvertFile; that width is what makes the column blank
          // here.
          fc.Stats.RecStats.OutputColumnStats[0].Width = 0;
          Ok(fc, c.ConvertFile());
          rows = Query(t.Path("o.sqlite"), "SELECT * FROM o");
          Assert.Equal("NAME", rows.Columns[0].ColumnName);
          // Trim allows for padding kept in the value.
          Assert.Equal("Bob", rows.Rows[1][0].ToString().Trim());
        }
      }
    }

    [Fact]
    public void LongValuesAreCutForDbfOnlyWithTruncateData()
    {
      using (var t = new ConversionFolder())
      {
        // One 300-character NOTE is followed by twenty short rows, so the long value is longer
        // than the 254-character field the DBF gets.
        string csv = t.Write("l.csv", "NAME,NOTE,CODE\r\nAnn," + new string('x', 300) + ",1\r\n" + string.Concat(Enumerable.Repeat("Bob,short,2\r\n", 20)));
        var fc = To(t.Path("l.dbf"), FileType.FileTypeCodes.DBF);
        fc.Options.DbfOptions.TruncateData = true;
        Ok(fc, Run(fc, csv));
        using (var r = new DbfReader(t.Path("l.dbf")))
        {
          // With TruncateData the field is capped at 254, and the value is cut to its first 254
          // characters.
          Assert.Equal(254, r.Header.Fields[1].FieldLength);
          Assert.Equal(new string('x', 254), r.Records(0).StringValue(1));
        }

        // Without TruncateData the same input must fail.
        fc = To(t.Path("l2.dbf"), FileType.FileTypeCodes.DBF);
        Assert.NotEqual(0, Run(fc, csv));
      }
    }

    [Fact]
    public void FieldNamesFollowTheOutputAndMode()
    {
      using (var t = new ConversionFolder())
      {
        // Each header holds one of three cases that every output renames differently: a space, a
        // leading digit and a hyphen.
        string csv = t.Write("f.csv", "Customer Name,2nd Line,Zip-Code\r\nAnn Lee,Apt 1,62701\r\nBob Stone,Unit 2,45402\r\n");
        var fc = To(t.Path("f.dbf"), FileType.FileTypeCodes.DBF);
        Ok(fc, Run(fc, csv));
        // DBF names are upper-cased, lose spaces and hyphens, and are cut to ten characters, as in
        // CUSTOMERNA; a name starting with a digit gets a T in front.
        using (var r = new DbfReader(t.Path("f.dbf")))
          Assert.Equal(new[] { "CUSTOMERNA", "T2NDLINE", "ZIPCODE" }, r.Header.Fields.Cast<SolleVo.Data.IField>().Select(f => f.FieldName).ToArray());

        fc = To(t.Path("f.txt"), FileType.FileTypeCodes.Fixed);
        // In LF mode the fixed layout keeps case and spaces but still drops the hyphen. Widths
        // follow the longest data value, not the header: Bob Stone gives 9 and Unit 2 gives 6.
        fc.Options.FieldnameMode = ConvertBase.FieldnameMode.LF;
        Ok(fc, Run(fc, csv));
        Assert.StartsWith("Customer Name,9,C\r\n2nd Line,6,C\r\nZipCode,5,C", File.ReadAllText(t.Path("f.fmt")));

        fc = To(t.Path("f.sqlite"), FileType.FileTypeCodes.SQLite, "f");
        Ok(fc, Run(fc, csv));
        // SQLite turns spaces and hyphens into underscores and puts an underscore before a leading
        // digit.
        var cols = Query(t.Path("f.sqlite"), "SELECT * FROM f").Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName);
        Assert.Equal(new[] { "Customer_Name", "_2nd_Line", "Zip_Code" }, cols.ToArray());
      }
    }

    [Fact]
    public void AppendNeedsTheSameColumnTypes()
    {
      using (var t = new ConversionFolder())
      {
        // One VFP record with Currency, Numeric and Double (B) fields is loaded twice into the
        // same table, the second time as an append.
        string dbf = t.Path("v.dbf"), db = t.Path("v.db");
        using (var w = new DbfWriter(dbf, true, DbfVersion.VFP))
        {
          w.Header.AddField("NAME", SolleVo.Data.FieldType.Character, 10, 0);
          w.Header.AddField("PRICE", SolleVo.Data.FieldType.Currency, 8, 4);
          w.Header.AddField("QTY", SolleVo.Data.FieldType.Numeric, 5, 1);
          w.Header.AddField("AMT", SolleVo.Data.FieldType.Double, 8, 2);
          w.WriteHeader();
          var rec = new DbfRecord(w.Header.Fields, w.Header.RecordLength);
          rec.SetValue(0, "Ann");
          rec.SetValue(1, 2.5);
          rec.SetValue(2, 1.5);
          rec.SetValue(3, 12.25);
          w.AddRecord(rec.RecordArray);
          w.Close();
        }
        for (int i = 0; i < 2; i++)
        {
          var fc = To(db, FileType.FileTypeCodes.SQLite, "v");
          fc.Options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType = true;
          Ok(fc, Run(fc, dbf, append: i == 1));
        }
        // Each sum is twice the single record: 2.5 + 2.5 for PRICE and 1.5 + 1.5 for QTY.
        Assert.Equal(5.0, Query(db, "SELECT SUM(PRICE) FROM v").Rows[0][0]);
        Assert.Equal(3.0, Query(db, "SELECT SUM(QTY) FROM v").Rows[0][0]);
        // The B (Double) column goes into a REAL column, so the file appends into the table it made.
        var amt = Query(db, "SELECT COUNT(*), SUM(AMT) FROM v WHERE typeof(AMT) = 'real'").Rows[0];
        Assert.Equal(2L, amt[0]);
        Assert.Equal(24.5, amt[1]);

        // Text columns do not go into the currency column.
        var text = To(db, FileType.FileTypeCodes.SQLite, "v");
        // A CSV whose PRICE holds text cannot append into the table made from the currency field,
        // so Run returns 1 and the error names the type clash.
        Assert.Equal(1, Run(text, t.Write("v.csv", "NAME,PRICE\r\nBob,abc\r\nCy,def\r\n"), append: true));
        Assert.Contains("different column type", text.Stats.ErrMsg);
      }
    }

    /// <summary>
    /// A structured table made from a VFP file goes out to DBF and to fixed text with each value
    /// converted to its field's type.
    /// </summary>
    [Fact]
    public void StructuredTableGoesOutWithItsTypes()
    {
      using (var t = new ConversionFolder())
      {
        string dbf = t.Path("v.dbf"), db = t.Path("v.db");
        using (var w = new DbfWriter(dbf, true, DbfVersion.VFP))
        {
          w.Header.AddField("NAME", SolleVo.Data.FieldType.Character, 5, 0);
          w.Header.AddField("QTY", SolleVo.Data.FieldType.Integer, 4, 0);
          w.Header.AddField("PRICE", SolleVo.Data.FieldType.Currency, 8, 4);
          w.Header.AddField("AMT", SolleVo.Data.FieldType.Numeric, 6, 2);
          w.Header.AddField("DUE", SolleVo.Data.FieldType.Date, 8, 0);
          w.Header.AddField("PAID", SolleVo.Data.FieldType.Boolean, 1, 0);
          w.Header.AddField("STAMP", SolleVo.Data.FieldType.DateTime, 8, 0);
          w.WriteHeader();
          var rec = new DbfRecord(w.Header.Fields, w.Header.RecordLength);
          rec.SetValue(0, "Ann");
          rec.SetValue(1, 7);
          rec.SetValue(2, 2.5);
          rec.SetValue(3, 12.25);
          rec.SetValue(4, new DateTime(2020, 1, 2));
          rec.SetValue(5, true);
          rec.SetValue(6, new DateTime(2020, 1, 2, 3, 4, 5));
          w.AddRecord(rec.RecordArray);
          w.Close();
        }
        // The VFP file is loaded into SQLite first, and table v then feeds both exports below.
        var fc = To(db, FileType.FileTypeCodes.SQLite, "v");
        fc.Options.DbfOptions.DbfDoNotErrorOnUnsupportedFieldType = true;
        Ok(fc, Run(fc, dbf));

        foreach (string name in new[] { "o.dbf", "o.txt" })
        {
          // The output type follows the extension. ValidateBasicStructure, AnalyzeContents and
          // ConvertFile are called one by one instead of through Run.
          fc = To(t.Path(name), name.EndsWith(".dbf") ? FileType.FileTypeCodes.DBF : FileType.FileTypeCodes.Fixed, "v");
          fc.Options.InputFile = db;
          fc.Options.InputFileType = FileType.FileTypeCodes.SQLite;
          IFileConverter c = fc.GetConverter();
          Ok(fc, c.ValidateBasicStructure());
          Ok(fc, c.AnalyzeContents());
          Ok(fc, c.ConvertFile());
        }
        using (var r = new DbfReader(t.Path("o.dbf")))
        {
          DbfRecord o = r.Records(0);
          // Each field is read back with the accessor for its type and compared with the value put
          // into the source record; Currency and Numeric come back as decimal.
          Assert.Equal(new object[] { "Ann", 7, 2.5m, 12.25m, new DateTime(2020, 1, 2), true, new DateTime(2020, 1, 2, 3, 4, 5) },
            new object[] { o.StringValue(0).Trim(), o.IntegerValue(1), o.CurrencyValue(2), o.NumberValue(3), o.DateValue(4).Datetime, o.BooleanValue(5), o.DbfDateTimeValue(6).Datetime });
        }
        // The fixed line packs the fields with no separator. NAME is padded to 5, QTY is
        // right-aligned in 4, PRICE has 4 decimals in 8 and AMT has 2 decimals in 6; the date
        // follows as 8 digits, then the date-time.
        Assert.StartsWith("Ann     7  2.5000 12.2520200102T", File.ReadAllText(t.Path("o.txt")));
      }
    }

    [Fact]
    public void FixedOutputEndsEachRecordWithTheChosenDelimiter()
    {
      using (var t = new ConversionFolder())
      {
        var fc = To(t.Path("p.txt"), FileType.FileTypeCodes.Fixed);
        fc.Options.RecordDelimiterFixedOutput = "CRLF";
        Ok(fc, Run(fc, t.Write("p.csv", PeopleCsv)));
        // The CRLF delimiter lets ReadAllLines split the records, while the fields inside a record
        // run together, padded to their widths.
        Assert.Equal("Bob StoneDayton     OH45402", File.ReadAllLines(t.Path("p.txt"))[1]);
      }
    }

    [Fact]
    public void DbfExportCheckRefusesABadFirstColumn()
    {
      // The stats are filled by hand so that only ValidateSQLiteToDbf runs; it must refuse a
      // numeric first column 30 wide with 115.
      var fc = To("o.dbf", FileType.FileTypeCodes.DBF);
      fc.Stats.RecStats.OutputColumnStats.Add(new RecordColumnStats { ColumnName = "AMOUNT", Width = 30, FieldDataType = SolleVo.Data.FieldType.Numeric });
      fc.Stats.RecStats.OutputColumnStats.Add(new RecordColumnStats { ColumnName = "NAME", Width = 5, FieldDataType = SolleVo.Data.FieldType.Character });
      Assert.Equal(115, new SQLiteConvert(fc.Options, fc.Stats).ValidateSQLiteToDbf());
    }

    [Fact]
    public void AFailedDbfExportReleasesItsFileAndKeepsItsError()
    {
      using (var t = new ConversionFolder())
      {
        var table = new DataTable();
        table.Columns.Add("FIRST");
        table.Rows.Add("Ann");
        DataRow[] rows = table.Select();
        // The first output can be created, while the second lies in a folder that does not exist;
        // both exports must fail.
        foreach (string output in new[] { t.Path("o.dbf"), Path.Combine(t.Path("none"), "o.dbf") })
        {
          var fc = To(output, FileType.FileTypeCodes.DBF);
          // FULL's expression names a kind that the empty dictionary passed below does not hold,
          // so it cannot be evaluated.
          fc.Options.ListOfMergeDefinitions.Add(new MergeDefinition { MergeName = "FULL", Expression = "{NOPE}" });
          var first = new RecordColumnStats { ColumnName = "FIRST", Width = 10, FieldDataType = SolleVo.Data.FieldType.Character };
          fc.Stats.RecStats.InputColumnStats.Add(first.Clone());
          fc.Stats.RecStats.OutputColumnStats.Add(first);
          fc.Stats.RecStats.OutputColumnStats.Add(new RecordColumnStats { ColumnName = "FULL", OrigColumnName = "FULL", Width = 20, FieldDataType = SolleVo.Data.FieldType.Character });
          Assert.NotEqual(0, new SQLiteConvert(fc.Options, fc.Stats).ExportSQLiteToDbf(ref rows, DbfVersion.Fox2x, new Dictionary<string, int>()));
          // The stored error must give the real cause, not a null-reference message.
          Assert.DoesNotContain("Object reference", fc.Stats.ErrMsg);
        }
        // Opening o.dbf with FileShare.None only succeeds if the failed export closed it.
        using (File.Open(t.Path("o.dbf"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
      }
    }

    [Fact]
    public void AChangedMergeExpressionIsEvaluatedWithTheKinds()
    {
      var table = new DataTable();
      table.Columns.Add("Q", typeof(int));
      DataRow row = table.Rows.Add(2);
      // Kinds map a name to a column position: QTY is column 0, which holds 2.
      var kinds = new Dictionary<string, int> { { "QTY", 0 } };
      var merge = new MergeDefinition { MergeName = "M", Expression = "{QTY} + 1" };
      Assert.Equal("3", merge.CalculateMergeField(row, kinds));
      // After the text changes, the result must follow the new expression, 2 * 5 = 10, not the one
      // evaluated first.
      merge.Expression = "{QTY} * 5";
      Assert.Equal("10", merge.CalculateMergeField(row, kinds));
    }

    [Fact]
    public void ExtractErrorsKeepEarlierMessagesAndReleaseTheInput()
    {
      using (var t = new ConversionFolder())
      {
        // The input is ten bytes: two lines of five, counting the line feed.
        string input = t.Write("r.dat", "AAAA\nBBBB\n");
        string err = null;
        // This call fails, and the exclusive open after it shows the input was closed on failure.
        Assert.False(Extract.FileSubset(input, t.Path("o.dat"), 5, 3, 1, 0, ref err));
        using (File.Open(input, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        // The second failure, caused by a missing output folder, must keep the first call's
        // message in err.
        Assert.False(Extract.FileSubset(input, Path.Combine(t.Path("none"), "o.dat"), 5, 0, 1, 0, ref err));
        Assert.Contains("> File Length", err);
      }
    }

    [Theory]
    [InlineData(DbfVersion.Fox2x)]
    [InlineData(DbfVersion.VFP)]
    public void DbfWhoseFieldsOverrunTheRecordIsRefused(DbfVersion version)
    {
      using (var t = new ConversionFolder())
      {
        string dbf = t.Path("w.dbf");
        using (var w = new DbfWriter(dbf, true, version, true))
        {
          w.Header.ReadFmt("NAME,10,C\r\nZIP,5,C\r\n");
          for (int i = 0; i < 2; i++)
          {
            var r = w.Header.NewRecord();
            r.SetValue("NAME", "Ann");
            w.AddRecord(r);
          }
        }
        // Half the record length and twice the records: the file size still agrees.
        var b = File.ReadAllBytes(dbf);
        b[10] = (byte)(b[10] / 2);
        b[4] = 4;
        File.WriteAllBytes(dbf, b);
        var fc = new FileConvert();
        // DetermineFileType must refuse the file with 111 and leave the input type Undetermined,
        // although the file size agrees with the header.
        Assert.Equal(111, fc.DetermineFileType(dbf));
        Assert.Equal(FileType.FileTypeCodes.Undetermined, fc.Options.InputFileType);
      }
    }

    [Fact]
    public void JetValidateSniffsTheAccessHeader()
    {
      using (var t = new ConversionFolder())
      {
        string mdb = t.Path("a.mdb");
        // The file is built from a four-byte prefix, the Jet signature text and zero padding, and
        // is taken as Jet.
        File.WriteAllBytes(mdb, new byte[] { 0, 1, 0, 0 }.Concat(System.Text.Encoding.ASCII.GetBytes("Standard Jet DB")).Concat(new byte[64]).ToArray());
        var fc = new FileConvert();
        Assert.Equal(0, fc.DetermineFileType(mdb));
        Assert.Equal(FileType.FileTypeCodes.Jet, fc.Options.InputFileType);

        // Plain text in a .mdb file is refused with 1, and the type found by the previous call is
        // reset to Undetermined.
        Assert.Equal(1, fc.DetermineFileType(t.Write("b.mdb", "not an access file at all")));
        Assert.Equal(FileType.FileTypeCodes.Undetermined, fc.Options.InputFileType);
      }
    }

    [Fact]
    public void JetLoadsToSQLiteReportAServiceThatCannotBeReached()
    {
      using (var t = new ConversionFolder())
      {
        var jc = new JetConvert(new ConvertOptions(), new OutputStats());
        jc.Options.InputFile = t.Path("a.mdb");
        jc.Options.OutputFile = t.Path("a.sqlite");
        // A program that serves nothing; no channel to the Jet service can be made here.
        jc.Options.JetOptions.JetDataServerPath = "/bin/true";
        // Both the load and the append return 1 when no Jet reader can be made.
        Assert.Equal(1, jc.Jet2SQLite("a"));
        Assert.Equal("Could not create Jet Reader", jc.Stats.ErrMsg);
        Assert.Equal(1, jc.JetAppendToSQLite("a"));
      }
    }
  }

  /// <summary>
  /// Parallel runs are off for this collection, so no other test runs while TZ is changed.
  /// </summary>
  [CollectionDefinition("Local time zone", DisableParallelization = true)]
  public class LocalTimeZoneCollection { }

  /// <summary>
  /// Runs alone, since it changes the process's local time zone.
  /// </summary>
  [Collection("Local time zone")]
  public class ConversionTimeZoneTests
  {
    [Fact]
    public void BlankDbfDateConvertsEastOfUtc()
    {
      // TZ is saved here and restored in finally; ClearCachedData makes TimeZoneInfo pick up the
      // zone both on entry and on restore.
      string tz = Environment.GetEnvironmentVariable("TZ");
      Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
      TimeZoneInfo.ClearCachedData();
      try
      {
        using (var t = new ConversionFolder())
        {
          using (var w = new DbfWriter(t.Path("d.dbf"), true, DbfVersion.Fox2x, true))
          {
            w.Header.ReadFmt("NAME,10,C\r\nDAY,8,D\r\n");
            var r = w.Header.NewRecord();
            r.SetValue("NAME", "Ann");
            r.SetValue("DAY", new DateTime(2020, 1, 2));
            w.AddRecord(r);
            r = w.Header.NewRecord();
            r.SetValue("NAME", "Bob");
            // Bob's DAY is never set, so his record holds a blank date.
            w.AddRecord(r);
          }
          var fc = To(t.Path("d.db"), FileType.FileTypeCodes.SQLite, "d");
          Ok(fc, Run(fc, t.Path("d.dbf")));
          // In a zone ahead of UTC the blank date must convert without error and come out as the
          // text of the minimum DateTime.
          Assert.Equal("0001-01-01", Query(t.Path("d.db"), "SELECT DAY FROM d WHERE NAME='Bob'").Rows[0][0]);
        }
      }
      finally
      {
        Environment.SetEnvironmentVariable("TZ", tz);
        TimeZoneInfo.ClearCachedData();
      }
    }
  }
}
