/*
 * Round-trips data through XlsWriter and XlsReader for both the .xls (HSSF) and .xlsx (XSSF)
 * formats. It also feeds the reader workbooks built directly with NPOI to check offsets, the 1904
 * date system, sheet info, header-row options, formulas, blank cells and error numbers. Each test
 * gets its own folder under the temp path, made by the constructor and removed by Dispose. xUnit
 * builds a new instance per test, so files never collide. MakeOffsetBook builds the shared offset
 * workbook, and Save writes any NPOI workbook to disk.
 */
using System;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using SolleVo.Data;
using SolleVo.Data.Xls;
using Xunit;

namespace SolleVo.Tests.Xls
{
  public class XlsTests : IDisposable
  {
    private readonly string mDir = Path.Combine(Path.GetTempPath(), "xls-" + Guid.NewGuid().ToString("N"));

    public XlsTests()
    {
      Directory.CreateDirectory(mDir);
    }

    public void Dispose()
    {
      // Removes the folder and every file written in it, recursively.
      Directory.Delete(mDir, true);
    }

    [Theory]
    [InlineData(XlsVersion.Excel97to2003, ".xls")]
    [InlineData(XlsVersion.Excel2007, ".xlsx")]
    public void WrittenRecordsReadBackWithTheirTypes(XlsVersion version, string ext)
    {
      string path = Path.Combine(mDir, "orders" + ext);
      DateTime day = new DateTime(2020, 2, 29);
      XlsWriter w = new XlsWriter(path, true, version, "Orders");
      // ErrNo 0 means the new file was opened for writing.
      Assert.Equal(0, w.ErrNo);
      w.Header.AddField("Name", FieldType.Character, 10);
      w.Header.AddField("Qty", FieldType.Integer, 5);
      w.Header.AddField("Price", FieldType.Double, 8, 2);
      w.Header.AddField("Day", FieldType.Date, 10);
      w.Header.AddField("Paid", FieldType.Boolean, 1);
      // Writes the field names as a first row before the records.
      w.Header.OutputHeaderLine = true;
      w.AddRecord(new XlsRecord(w.Header, new object[] { "Ann", 3, 12.5, day, true }));
      w.AddRecord(new XlsRecord(w.Header, new object[] { "Bob", 40, 0.25, day.AddDays(1), false }));
      w.Close();

      // Reading with the writer's own field list gives each column its written type.
      using (XlsReader r = new XlsReader(path, w.Header.Fields, true, true))
      {
        Assert.Equal(version, r.Header.Version);
        Assert.Equal("Orders", r.WorksheetInfo[0].Name);
        // The name row reads back in lower case.
        Assert.Equal(new[] { "name", "qty", "price", "day", "paid" }, r.WorksheetInfo[0].FirstRow);
        // Skipping the header row makes the first NextRecord return the first data row.
        r.setWorksheet(0, XlsHeaderRowOption.SkipHeaderRow);
        XlsRecord a = r.NextRecord();
        Assert.Equal("Ann", a.StringValue(0));
        Assert.Equal(3, a.IntegerValue(1));
        Assert.Equal(12.5, a.NumberValue(2));
        Assert.Equal(day, a.DateValue(3));
        Assert.True(a.BooleanValue(4));
        // The Integer field's cell holds a double; IntegerValue converts it, and GetValue does
        // not.
        Assert.IsType<double>(a.GetValue(1));
        // Date and Boolean cells come back as DateTime and bool, not as numbers.
        Assert.IsType<DateTime>(a.GetValue(3));
        Assert.IsType<bool>(a.GetValue(4));
        XlsRecord b = r.NextRecord();
        Assert.Equal("Bob", b.StringValue(0));
        Assert.False(b.BooleanValue(4));
        // Null marks the end of the sheet after the second record.
        Assert.Null(r.NextRecord());
      }
    }

    [Fact]
    public void HeaderLineFollowsTheWritersOffsets()
    {
      string path = Path.Combine(mDir, "offset.xls");
      XlsWriter w = new XlsWriter(path, true, XlsVersion.Excel97to2003, "S");
      w.Header.AddField("Name", FieldType.Character, 10);
      // Offsets are zero-based: the name row goes to row 2 and the first field to column 1.
      w.Header.OffsetRow = 2;
      w.Header.OffsetCol = 1;
      w.Header.OutputHeaderLine = true;
      w.AddRecord(new XlsRecord(w.Header, new object[] { "Ann" }));
      w.Close();

      using (XlsReader r = new XlsReader(path))
      {
        // With no header given, the reader finds the name row and both offsets from the used area
        // alone.
        Assert.Equal(new[] { "name" }, r.WorksheetInfo[0].FirstRow);
        Assert.Equal(2, r.WorksheetInfo[0].RowOffset);
        Assert.Equal(1, r.WorksheetInfo[0].ColOffset);
      }
    }

    [Fact]
    public void SuppliedHeaderKeepsItsOffsetsAndHeaderLineAndTakesTheDateSystem()
    {
      string path = Path.Combine(mDir, "dated.xlsx");
      XSSFWorkbook book = new XSSFWorkbook();
      // Sets the workbook's 1904 date flag, so day serials count from that system's base.
      book.GetCTWorkbook().workbookPr.date1904 = true;
      ISheet sheet = book.CreateSheet("S");
      // A cell at A1 makes the used area start at A1, so reading the right rows depends on the
      // header's offsets, not on the used area.
      sheet.CreateRow(0).CreateCell(0).SetCellValue("title");
      IRow names = sheet.CreateRow(2);
      names.CreateCell(1).SetCellValue("name");
      names.CreateCell(2).SetCellValue("day");
      IRow row = sheet.CreateRow(3);
      row.CreateCell(1).SetCellValue("Ann");
      // Day serial 1 in the date column.
      row.CreateCell(2).SetCellValue(1);
      Save(book, path);

      XlsHeader header = new XlsHeader(XlsVersion.Excel2007);
      header.AddField("name", XlsFieldType.Character, 10);
      header.AddField("day", XlsFieldType.Date, 10);
      header.OffsetRow = 2;
      header.OffsetCol = 1;
      // With the header line set, the row at offset 2 is taken as names, and the first record is
      // the row after it.
      header.OutputHeaderLine = true;
      using (XlsReader r = new XlsReader(path, header, true, true))
      {
        XlsRecord ann = r.NextRecord();
        Assert.Equal("Ann", ann.StringValue(0));
        // Serial 1 reads as one day past the 1904 base, so the reader took the date system from
        // the workbook.
        Assert.Equal(new DateTime(1904, 1, 2), ann.DateValue(1));
      }
    }

    [Fact]
    public void NewSheetIsAddedToAnExistingWorkbook()
    {
      string path = Path.Combine(mDir, "book.xls");
      XlsWriter first = new XlsWriter(path, true, XlsVersion.Excel97to2003, "Data");
      first.Header.AddField("City", FieldType.Character, 12);
      first.AddRecord(new XlsRecord(first.Header, new object[] { "Lyon" }));
      first.Close();

      // Passing false keeps the existing workbook; the requested name is already taken, so the
      // sheet is added as "Data0" at index 1.
      XlsWriter second = new XlsWriter(path, false, XlsVersion.Excel97to2003, "Data");
      Assert.Equal(0, second.ErrNo);
      Assert.Equal(1, second.Header.Worksheet);
      second.Header.AddField("Zip", FieldType.Numeric, 5);
      second.AddRecord(new XlsRecord(second.Header, new object[] { 69001 }));
      second.Close();

      using (XlsReader r = new XlsReader(path))
      {
        Assert.Equal(new[] { "Data", "Data0" }, r.WorksheetInfo.Select(s => s.Name));
        // A new reader starts on sheet 0.
        Assert.Equal("Lyon", r.NextRecord().GetValue(0));
        r.setWorksheet(1);
        // The integer written into the Numeric field reads back as a double.
        Assert.Equal(69001.0, r.NextRecord().GetValue(0));
      }
    }

    [Fact]
    public void SheetInfoGivesTheUsedAreaBlankSheetsAndMergedCells()
    {
      string path = MakeOffsetBook();
      using (XlsReader r = new XlsReader(path))
      {
        XlsWorksheetInfo filled = r.WorksheetInfo[0];
        // Data starts at C3, so both offsets are 2 and the used area is three rows by three
        // columns; the styled empty cell and the merged area below do not enlarge it.
        Assert.Equal(2, filled.RowOffset);
        Assert.Equal(2, filled.ColOffset);
        Assert.Equal(3, filled.UsedRows);
        Assert.Equal(3, filled.UsedCols);
        Assert.Equal(new[] { "id", "name", "amount" }, filled.FirstRow);
        Assert.True(filled.HasMergedCells);
        XlsWorksheetInfo empty = r.WorksheetInfo[1];
        // A sheet with no cells is not valid and is left out of ValidSheets.
        Assert.False(empty.isValidSheet);
        Assert.False(empty.HasMergedCells);
        Assert.Single(r.WorksheetInfo.ValidSheets);
        // The reader reports merged cells even though only the first sheet has them.
        Assert.True(r.HasMergedCells);
        Assert.False(r.HasCellErrors);
      }
    }

    [Fact]
    public void AreasAwayFromA1AreReadFromTheirOwnCells()
    {
      string path = Path.Combine(mDir, "away.xls");
      HSSFWorkbook book = new HSSFWorkbook();
      // Row 0 on sheet "Row" has cells only in columns B and C.
      IRow first = book.CreateSheet("Row").CreateRow(0);
      first.CreateCell(1).SetCellValue("id");
      first.CreateCell(2).SetCellValue(5);
      book.CreateSheet("One").CreateRow(2).CreateCell(2).SetCellValue("x");
      Save(book, path);

      using (XlsReader r = new XlsReader(path))
      {
        // The first row starts at the first used column, and the number 5 comes back as text.
        Assert.Equal(new[] { "id", "5" }, r.WorksheetInfo[0].FirstRow);
        XlsWorksheetInfo one = r.WorksheetInfo[1];
        // A lone cell at C3 gives a used area of one row.
        Assert.Equal(1, one.UsedRows);
        Assert.Equal(new[] { "x" }, one.FirstRow);
        r.setWorksheet(1, XlsHeaderRowOption.LoadHeaderRowFieldNames);
        // Loading field names from that one-cell row gives a single field named after it.
        Assert.Equal(new[] { "x" }, r.Header.Fields.Select(f => f.FieldName));
      }
    }

    [Fact]
    public void HeaderRowOptionsAndOffsetsChooseTheRowsAndColumnsRead()
    {
      string path = MakeOffsetBook();
      using (XlsReader r = new XlsReader(path))
      {
        // No header row and no fields: the name row is the first record, every cell kept.
        XlsRecord names = r.NextRecord();
        Assert.Equal(3, names.ColumnCount);
        Assert.Equal(new object[] { "id", "name", "amount" }, Enumerable.Range(0, 3).Select(names.GetValue));

        // Each setWorksheet call restarts reading at the top of the sheet; skipping the name row
        // makes the id 1 the first value.
        r.setWorksheet(0, XlsHeaderRowOption.SkipHeaderRow);
        Assert.Equal(1.0, r.NextRecord().GetValue(0));

        r.setWorksheet(0, XlsHeaderRowOption.LoadHeaderRowFieldNames);
        // The names become fields, so values can be fetched by name.
        Assert.Equal(new[] { "id", "name", "amount" }, r.Header.Fields.Select(f => f.FieldName));
        XlsRecord ann = r.NextRecord();
        Assert.Equal("Ann", ann.GetValue("name"));
        Assert.Equal(10.5, ann.GetValue("amount"));

        // Explicit offsets override the detected ones: row 4, column 3 start at the last data
        // row's name cell, so field 0 is the name, field 1 the amount, and no record follows.
        r.setWorksheet(0, XlsHeaderRowOption.NoHeaderRow, 4, 3);
        XlsRecord bob = r.NextRecord();
        Assert.Equal("Bob", bob.GetValue(0));
        Assert.Equal(7.25, bob.GetValue(1));
        Assert.Null(r.NextRecord());
      }
    }

    [Fact]
    public void FormulaCellsGiveTheirResultOnlyWhenEvaluated()
    {
      string path = Path.Combine(mDir, "calc.xlsx");
      XSSFWorkbook book = new XSSFWorkbook();
      ISheet sheet = book.CreateSheet("Calc");
      IRow head = sheet.CreateRow(0);
      head.CreateCell(0).SetCellValue("qty");
      head.CreateCell(1).SetCellValue("total");
      IRow row = sheet.CreateRow(1);
      row.CreateCell(0).SetCellValue(4);
      // A2 holds 4, so the formula gives 4 × 2.5 = 10.
      row.CreateCell(1).SetCellFormula("A2*2.5");
      Save(book, path);

      using (XlsReader r = new XlsReader(path, true, true))
      {
        r.setWorksheet(0, XlsHeaderRowOption.SkipHeaderRow);
        XlsRecord rec = r.NextRecord();
        // With the last constructor flag true, the formula's result is returned.
        Assert.Equal(10.0, rec.GetValue(1));
        Assert.True(rec.HasFormula(1));
        Assert.False(rec.HasFormula(0));
      }
      using (XlsReader r = new XlsReader(path, true, false))
      {
        r.setWorksheet(0, XlsHeaderRowOption.SkipHeaderRow);
        XlsRecord rec = r.NextRecord();
        // With that flag false, the cell reads as the "#FORMULA" marker, though HasFormula still
        // reports the formula.
        Assert.Equal("#FORMULA", rec.GetValue(1));
        Assert.True(rec.HasFormula(1));
      }
    }

    [Fact]
    public void MissingOrNonExcelFileGivesItsErrorNumber()
    {
      XlsReader missing = new XlsReader(Path.Combine(mDir, "none.xls"));
      // A missing file leaves the FileIO code rather than throwing.
      Assert.Equal((int)ConvertReturnCodes.FileIO, missing.ErrNo);
      missing.Dispose();

      string text = Path.Combine(mDir, "list.xls");
      // A comma-separated text file under an .xls name.
      File.WriteAllText(text, "id,name\n1,Ann\n");
      XlsReader notExcel = new XlsReader(text);
      Assert.Equal((int)ConvertReturnCodes.XLSUnsupportedFileFormat, notExcel.ErrNo);
      notExcel.Dispose();
      // With both flags set, the same file makes the constructor throw instead of setting ErrNo.
      Assert.Throws<XlsFileFormatException>(() => new XlsReader(text, true, true));
    }

    [Fact]
    public void SetValuePastTheLastCellGrowsTheRecord()
    {
      XlsHeader header = new XlsHeader(XlsVersion.Excel2007);
      header.AddField("a", XlsFieldType.Character, 5);
      XlsRecord rec = new XlsRecord(header, new object[] { "x" });
      // Columns past the header's fields have no field type to enforce.
      rec.EnforceFieldType = true;
      // Index 3 is past the one field, so the record grows to four columns.
      rec.SetValue(3, 2.5);
      Assert.Equal(4, rec.ColumnCount);
      // The new column's type follows the double stored in it.
      Assert.Equal(XlsFieldType.Numeric, rec.XlsType(3));
      Assert.False(rec.HasFormula(3));
      Assert.Equal(2.5, rec.GetValue(3));
      // The text form follows the current culture's number formatting, hence the comparison with
      // ToString.
      Assert.Equal(2.5.ToString(), rec.Value(3));
      // A cell left null, given or passed over, reads as an empty string, as a DBNull one does.
      Assert.Equal("", rec.Value(2));
      // A null given to the constructor also reads as an empty string.
      Assert.Equal("", new XlsRecord(header, new object[] { null }).StringValue(0));
    }

    [Theory]
    [InlineData(".xls")]
    [InlineData(".xlsx")]
    public void BlankNumericAndDateCellsReadAsTheirFieldsNullValue(string ext)
    {
      string path = Path.Combine(mDir, "blanks" + ext);
      IWorkbook book = ext == ".xls" ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
      ISheet sheet = book.CreateSheet("People");
      IRow names = sheet.CreateRow(0);
      names.CreateCell(0).SetCellValue("amount");
      names.CreateCell(1).SetCellValue("born");
      names.CreateCell(2).SetCellValue("name");
      IRow row = sheet.CreateRow(1);
      // Cells created but never given a value are blank.
      row.CreateCell(0);
      row.CreateCell(1);
      row.CreateCell(2).SetCellValue("Ann");
      Save(book, path);

      XlsHeader header = new XlsHeader(XlsVersion.Excel2007);
      header.AddField("amount", XlsFieldType.Numeric, 10);
      header.AddField("born", XlsFieldType.Date, 10);
      header.AddField("name", XlsFieldType.Character, 10);
      // With a header of Numeric, Date and Character fields, the blank cells read as those fields'
      // null values.
      using (XlsReader r = new XlsReader(path, header.Fields, true, true))
      {
        r.setWorksheet(0, XlsHeaderRowOption.SkipHeaderRow);
        XlsRecord rec = r.NextRecord();
        Assert.Equal(0.0, rec.NumberValue(0));
        // GetValue itself returns the Date field's null value, a DateTime with zero ticks.
        Assert.Equal(new DateTime(0), rec.GetValue(1));
        Assert.Equal("Ann", rec.StringValue(2));
      }
      // One DBNull value for a three-field header; the Numeric field reads as zero through both
      // getters.
      XlsRecord nulls = new XlsRecord(header, new object[] { DBNull.Value });
      Assert.Equal(0.0, nulls.NumberValue(0));
      Assert.Equal(0L, nulls.LongValue(0));
    }

    /// <summary>
    /// Sheet "Filled" holds a name row and two data rows at C3:E5, an empty formatted cell below
    /// them and a merged area; sheet "Empty" holds nothing.
    /// </summary>
    private string MakeOffsetBook()
    {
      string path = Path.Combine(mDir, "offset.xls");
      HSSFWorkbook book = new HSSFWorkbook();
      ISheet sheet = book.CreateSheet("Filled");
      object[][] rows = {
        new object[] { "id", "name", "amount" },
        new object[] { 1.0, "Ann", 10.5 },
        new object[] { 2.0, "Bob", 7.25 },
      };
      for (int r = 0; r < rows.Length; r++)
      {
        IRow row = sheet.CreateRow(r + 2);
        for (int c = 0; c < rows[r].Length; c++)
        {
          ICell cell = row.CreateCell(c + 2);
          // The rows hold only strings and doubles, so strings become text cells and the rest
          // become numeric cells.
          if (rows[r][c] is string s) { cell.SetCellValue(s); } else { cell.SetCellValue((double)rows[r][c]); }
        }
      }
      ICellStyle bold = book.CreateCellStyle();
      bold.SetFont(book.CreateFont());
      // A styled cell with no value at row 7, column 2.
      sheet.CreateRow(7).CreateCell(2).CellStyle = bold;
      // Zero-based rows 9 to 10 in column 6, a merged area two cells tall.
      sheet.AddMergedRegion(new CellRangeAddress(9, 10, 6, 6));
      // A second sheet left with no rows.
      book.CreateSheet("Empty");
      Save(book, path);
      return path;
    }

    private static void Save(IWorkbook book, string path)
    {
      // FileMode.Create truncates any earlier file at the same path before the workbook is
      // written.
      using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
      {
        book.Write(fs, true);
      }
    }
  }
}
