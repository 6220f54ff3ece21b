/*
 * End-to-end tests of file conversion. Each test builds its input in a fresh ConversionFolder and
 * runs FileConvert, or SQLiteConvert and Extract directly. It then reads the output back through
 * DbfReader, NPOI, SQLite or plain file reads to check names, widths and values. The tests cover
 * type and delimiter detection, CSV, DBF, Excel and fixed-width inputs, SQLite append, computed
 * merge fields, report and statistics files, and record-range extraction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using SolleVo.Data;
using SolleVo.Data.Conversion;
using SolleVo.Data.Dbf;
using SolleVo.Data.Xls;
using Xunit;
using static SolleVo.Tests.Conversion.ConversionFolder;

namespace SolleVo.Tests.Conversion
{
  public class ConversionJobTests
  {
    [Fact]
    public void DetectsKindAndDelimiters()
    {
      using (var t = new ConversionFolder())
      {
        var fc = new FileConvert();
        // Three pipe-separated lines ending in a bare '\n' are expected to give '|' as field
        // delimiter and the single byte 10 as record delimiter.
        Assert.Equal(0, fc.DetermineFileType(t.Write("p.txt", "A|B|C\nx|y|z\n1|2|3\n")));
        Assert.Equal(FileType.FileTypeCodes.Delimited, fc.Options.InputFileType);
        Assert.Equal((byte)'|', fc.Options.DelimOptions.FieldDelimiter);
        Assert.Equal(new byte[] { 10 }, fc.Options.DelimOptions.RecordDelimiter);
      }
    }

    [Fact]
    public void CsvToDbf()
    {
      using (var t = new ConversionFolder())
      {
        var fc = To(t.Path("p.dbf"), FileType.FileTypeCodes.DBF);
        Ok(fc, Run(fc, t.Write("p.csv", PeopleCsv)));
        // No header option was set; the header is expected to be detected, so three records are
        // converted, not four.
        Assert.True(fc.Options.HasHeaderRow);
        Assert.Equal(3, fc.Stats.RecordsConverted);
        using (var r = new DbfReader(t.Path("p.dbf")))
        {
          Assert.Equal(new[] { "NAME", "CITY", "STATE", "ZIP" }, r.Header.Fields.Cast<SolleVo.Data.IField>().Select(f => f.FieldName).ToArray());
          // NAME is trimmed because DBF character fields are padded to the column width; ZIP
          // values already fill their five places.
          var rows = r.Select(rec => rec.StringValue(0).Trim() + "/" + rec.StringValue(3)).ToList();
          Assert.Equal(new[] { "Ann Lee/62701", "Bob Stone/45402", "Cara Diaz/89501" }, rows);
        }
        // A fresh FileConvert checks that the DBF just written is itself detected as DBF.
        fc = new FileConvert();
        Assert.Equal(0, fc.DetermineFileType(t.Path("p.dbf")));
        Assert.Equal(FileType.FileTypeCodes.DBF, fc.Options.InputFileType);
      }
    }

    [Fact]
    public void CsvToFixedTextWithLayout()
    {
      using (var t = new ConversionFolder())
      {
        var fc = To(t.Path("p.txt"), FileType.FileTypeCodes.Fixed);
        Ok(fc, Run(fc, t.Write("p.csv", PeopleCsv)));
        // Columns are padded to the widest value, with no separator and no break between records.
        // NAME is 9 wide, CITY 11, STATE 2 and ZIP 5, so each record is 27 characters long.
        Assert.StartsWith("Ann Lee  SpringfieldIL62701Bob StoneDayton     OH45402", File.ReadAllText(t.Path("p.txt")));
        // The layout is written beside the output as p.fmt, one 'name,width,type' line per column.
        Assert.Equal("NAME,9,C\r\nCITY,11,C\r\nSTATE,2,C\r\nZIP,5,C\r\n", File.ReadAllText(t.Path("p.fmt")));
      }
    }

    [Fact]
    public void CsvToSQLiteThenAppend()
    {
      using (var t = new ConversionFolder())
      {
        string csv = t.Write("p.csv", PeopleCsv), db = t.Path("p.sqlite");
        var fc = To(db, FileType.FileTypeCodes.SQLite, "people");
        Ok(fc, Run(fc, csv));
        // A new FileConvert runs the same CSV into the same table with append. The table then
        // holds six rows, with the appended ones last, while this run counts only its own three.
        fc = To(db, FileType.FileTypeCodes.SQLite, "people");
        Ok(fc, Run(fc, csv, append: true));
        Assert.Equal(3, fc.Stats.RecordsConverted);
        var rows = Query(db, "SELECT NAME, ZIP FROM people");
        Assert.Equal(6, rows.Rows.Count);
        Assert.Equal("Cara Diaz", rows.Rows[5]["NAME"]);
        // A second table, 'people.s', is expected beside the data with four rows; its dotted name
        // needs the double quotes in SQL.
        Assert.Equal(4, Query(db, "SELECT * FROM \"people.s\"").Rows.Count);
      }
    }

    [Fact]
    public void DbfToSQLite()
    {
      using (var t = new ConversionFolder())
      {
        // p.dbf is first built from the sample CSV, so the DBF reading side is what this test
        // checks.
        Assert.Equal(0, Run(To(t.Path("p.dbf"), FileType.FileTypeCodes.DBF), t.Write("p.csv", PeopleCsv)));
        string db = t.Path("p.db");
        var fc = To(db, FileType.FileTypeCodes.SQLite, "people");
        Ok(fc, Run(fc, t.Path("p.dbf")));
        // CITY is trimmed because the value comes from a padded DBF character field.
        Assert.Equal("Reno", Query(db, "SELECT CITY FROM people WHERE STATE='NV'").Rows[0][0].ToString().Trim());
      }
    }

    [Fact]
    public void ExcelToDbf()
    {
      using (var t = new ConversionFolder())
      {
        string xlsx = t.Path("p.xls");
        // A 97-2003 workbook is written with a header row of field names and then two records.
        using (var w = new XlsWriter(xlsx, true, XlsVersion.Excel97to2003))
        {
          w.Header.AddField("NAME", FieldType.Character, 20);
          w.Header.AddField("QTY", FieldType.Numeric, 5);
          w.WriteHeader();
          w.AddRecord(new XlsRecord(w.Header, new object[] { "Ann", 3.0 }));
          w.AddRecord(new XlsRecord(w.Header, new object[] { "Bob", 12.0 }));
          w.Close();
        }
        var fc = To(t.Path("x.dbf"), FileType.FileTypeCodes.DBF);
        // With HasHeaderRow the first sheet row gives the field names; with Verbose on, the report
        // is expected to list them.
        fc.Options.HasHeaderRow = true;
        fc.Options.Verbose = true;
        Ok(fc, Run(fc, xlsx));
        Assert.Equal(FileType.FileTypeCodes.Excel, fc.Options.InputFileType);
        Assert.Contains("NAME", fc.Stats.Report);
        using (var r = new DbfReader(t.Path("x.dbf")))
        {
          Assert.Equal("NAME", r.Header.Fields[0].FieldName);
          Assert.Equal(new[] { "Ann", "Bob" }, r.Select(rec => rec.StringValue(0).Trim()).ToArray());
        }
      }
    }

    [Fact]
    public void ExcelToFixedTextFromTheSheetWithData()
    {
      using (var t = new ConversionFolder())
      {
        string xls = t.Path("p.xls");
        // This first writer creates the file with an 'Empty' sheet that gets no header and no
        // rows. The second writer, called with false, adds a 'Data' sheet to the same file.
        using (var w = new XlsWriter(xls, true, XlsVersion.Excel97to2003, "Empty"))
        {
          w.Header.AddField("X", FieldType.Character, 5);
          w.Close();
        }
        using (var w = new XlsWriter(xls, false, XlsVersion.Excel97to2003, "Data"))
        {
          w.Header.AddField("NAME", FieldType.Character, 20);
          w.Header.AddField("QTY", FieldType.Numeric, 5);
          w.WriteHeader();
          w.AddRecord(new XlsRecord(w.Header, new object[] { "Ann", 3.0 }));
          w.AddRecord(new XlsRecord(w.Header, new object[] { "Bob", 12.0 }));
          w.Close();
        }
        var fc = To(t.Path("x.txt"), FileType.FileTypeCodes.Fixed);
        fc.Options.HasHeaderRow = true;
        Ok(fc, Run(fc, xls));
        // The converter is expected to choose the sheet at index 1, the one with rows, over the
        // empty first sheet.
        Assert.Equal(1, fc.Options.XlsOptions.SheetIndex);
        // NAME gets width 3 ('Ann') and QTY width 2 ('12'), so the records are 'Ann3 ' and
        // 'Bob12', with no break between them.
        Assert.Equal("Ann3 Bob12", File.ReadAllText(t.Path("x.txt")));
      }
    }

    [Fact]
    public void FixedWithLayoutToSQLite()
    {
      using (var t = new ConversionFolder())
      {
        // The layout shares the input's base name, and each line gives a name, a width, a type
        // and, for AMT, a decimal count. EOR (type B) is 2 wide, which covers each record's CRLF:
        // 3 + 6 + 2 = 11 bytes.
        t.Write("f.fmt", "CODE,3,C\r\nAMT,6,N,2\r\nEOR,2,B\r\n");
        string input = t.Write("f.dat", "AB1  1.50\r\nCD2 12.25\r\n");
        var fc = To(t.Path("f.sqlite"), FileType.FileTypeCodes.SQLite, "f");
        // The input kind is set by hand, so detection is skipped and the converter's steps are
        // called directly.
        fc.Options.InputFile = input;
        fc.Options.InputFileType = FileType.FileTypeCodes.Fixed;
        IFileConverter c = fc.GetConverter();
        Ok(fc, c.ValidateBasicStructure());
        Ok(fc, c.AnalyzeContents());
        Ok(fc, c.ConvertFile());
        var rows = Query(t.Path("f.sqlite"), "SELECT * FROM f");
        Assert.Equal(2, rows.Rows.Count);
        // The end-of-record field is no column.
        Assert.Equal(2, rows.Columns.Count);
        Assert.Equal("CD2", rows.Rows[1]["CODE"]);
        // '12.25' in six places with two decimals reads back as the number 12.25.
        Assert.Equal(12.25, Convert.ToDouble(rows.Rows[1]["AMT"]));
      }
    }

    /// <summary>
    /// Rows go out with an added column computed by an expression over two input columns.
    /// </summary>
    [Theory]
    [InlineData(FileType.FileTypeCodes.DBF, "o.dbf")]
    [InlineData(FileType.FileTypeCodes.Delimited, "o.csv")]
    [InlineData(FileType.FileTypeCodes.Fixed, "o.txt")]
    [InlineData(FileType.FileTypeCodes.Excel, "o.xls")]
    public void SQLiteRowsOutWithMergeField(FileType.FileTypeCodes type, string name)
    {
      using (var t = new ConversionFolder())
      {
        // The rows to export come from an in-memory DataTable, and the column statistics below are
        // filled in by hand, so no analysis step runs.
        var table = new DataTable();
        table.Columns.Add("FIRST");
        table.Columns.Add("LAST");
        table.Rows.Add("Ann", "Lee");
        table.Rows.Add("Bob", "Stone");
        DataRow[] rows = table.Select();

        var fc = To(t.Path(name), type);
        fc.Options.HasHeaderRow = true;
        // Forcing the 97-2003 format lets the Excel case be read back below with NPOI's
        // HSSFWorkbook.
        fc.Options.XlsOptions.WriteVersion = XlsVersion.Excel97to2003;
        fc.Options.ListOfMergeDefinitions.Add(new MergeDefinition { MergeName = "FULL", Expression = "[FIRST] + ' ' + [LAST]" });
        var rs = fc.Stats.RecStats;
        foreach (string col in new[] { "FIRST", "LAST" })
        {
          // The input list gets a clone and the output list the original, so the two lists share
          // no object. InputPosition is the column's index: 0, then 1.
          var cs = new RecordColumnStats { ColumnName = col, Width = 10, FieldDataType = FieldType.Character, InputPosition = rs.InputColumnStats.Count };
          rs.InputColumnStats.Add(cs.Clone());
          rs.OutputColumnStats.Add(cs);
        }
        // FULL has no input position: its values come from the merge expression, and a width of 20
        // leaves room for 'Bob Stone'.
        rs.OutputColumnStats.Add(new RecordColumnStats { ColumnName = "FULL", OrigColumnName = "FULL", Width = 20, FieldDataType = FieldType.Character });

        var sc = new SQLiteConvert(fc.Options, fc.Stats);
        var kinds = new Dictionary<string, int>();
        int rc;
        switch (type)
        {
          case FileType.FileTypeCodes.DBF:
            // Only the DBF path is validated before exporting.
            Assert.Equal(0, sc.ValidateSQLiteToDbf());
            // rows goes by ref, so the export can hand back a different array.
            rc = sc.ExportSQLiteToDbf(ref rows, DbfVersion.Fox2x, kinds);
            break;
          case FileType.FileTypeCodes.Delimited:
            rc = sc.ExportSQLiteToDelim(ref rows, kinds);
            break;
          case FileType.FileTypeCodes.Fixed:
            rc = sc.ExportSQLiteToFixed(ref rows, kinds);
            break;
          default:
            rc = sc.ExportSQLiteToExcel(ref rows, kinds);
            break;
        }
        Assert.True(rc == 0, fc.Stats.ErrMsg);

        string second;
        switch (type)
        {
          case FileType.FileTypeCodes.DBF:
            // Record 1 is the second record and field 2 is FULL, both counted from zero.
            using (var r = new DbfReader(t.Path(name))) second = r.Records(1).StringValue(2).Trim();
            break;
          case FileType.FileTypeCodes.Excel:
            using (var s = File.OpenRead(t.Path(name)))
              second = new NPOI.HSSF.UserModel.HSSFWorkbook(s).GetSheetAt(0).GetRow(2).GetCell(2).StringCellValue;
            break;
          default:
            // For delimited and fixed output, the last line holds the second record.
            second = File.ReadAllLines(t.Path(name)).Last();
            break;
        }
        Assert.Contains("Bob Stone", second);
      }
    }

    [Fact]
    public void ReportAndXmlStatsFile()
    {
      using (var t = new ConversionFolder())
      {
        var fc = To(t.Path("p.dbf"), FileType.FileTypeCodes.DBF);
        fc.Options.ReportFile = t.Path("p.rpt");
        fc.Options.StatsFile = t.Path("p.xml");
        string reported = null;
        fc.Stats.ReportCreated += s => reported = s;
        fc.Options.Verbose = true;
        // Over a thousand rows, so the progress events are raised while nothing listens to them.
        Ok(fc, Run(fc, t.Write("p.csv", PeopleCsv + string.Concat(Enumerable.Repeat("Dan Poe,Troy,NY,12180\r\n", 1200)))));
        // The 1203 records are the 3 sample rows plus 1200 repeats. The report pads CITY to 11
        // characters, then puts a tab and its width.
        Assert.Contains("CITY       \t11", fc.Stats.Report);
        Assert.Contains("1203 records", File.ReadAllText(t.Path("p.rpt")));
        // The ReportCreated handler receives the same text as Stats.Report.
        Assert.Equal(fc.Stats.Report, reported);

        // The XML statistics file is read after an explicit GenerateStatsReport call; it should
        // name the CSV input and list CITY.
        fc.Stats.GenerateStatsReport(fc.Options);
        var xml = System.Xml.Linq.XDocument.Load(t.Path("p.xml"));
        Assert.Equal(t.Path("p.csv"), xml.Descendants().First(e => e.Name.LocalName == "input_filename").Value);
        Assert.Contains(xml.Descendants(), e => e.Value == "CITY");
      }
    }

    [Fact]
    public void ExtractCopiesARecordRange()
    {
      using (var t = new ConversionFolder())
      {
        string input = t.Write("r.dat", "AAAA\nBBBB\nCCCC\nDDDD\n");
        string err = null;
        // Each record is 5 bytes ('AAAA' and '\n'). With 1 and 2, the second and third records are
        // copied.
        Assert.True(Extract.FileSubset(input, t.Path("o1.dat"), 5, 1, 2, 0, ref err));
        Assert.Equal("BBBB\nCCCC\n", File.ReadAllText(t.Path("o1.dat")));
        // With zeros for the range and 1 as the last number, only the last record is copied.
        Assert.True(Extract.FileSubset(input, t.Path("o2.dat"), 5, 0, 0, 1, ref err));
        Assert.Equal("DDDD\n", File.ReadAllText(t.Path("o2.dat")));
        IGarrorelExtract com = new Extract();
        // The COM entry takes the range as text; '2' to '*' copies from the third record to the
        // end.
        Assert.True(com.FileSubsetCOM(input, t.Path("o3.dat"), 5, "2", "*", 0, ref err));
        Assert.Equal("CCCC\nDDDD\n", File.ReadAllText(t.Path("o3.dat")));
      }
    }
  }
}
