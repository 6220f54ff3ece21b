// Stand-in for Syncfusion.XlsIO, a paid package that can't be used here: only the types and members
// that SolleVo.Data.Xls calls, written from those callers. NPOI does the work (HSSF for .xls,
// XSSF for .xlsx).
using System;
using System.Globalization;
using NPOI.SS.UserModel;

namespace Syncfusion.XlsIO {
    /// <summary>
    /// An area of a sheet, rows and columns numbered from 1. The tests and values speak of the area's
    /// top-left cell; IsBlank speaks of the whole area. Formula results are worked out from the
    /// workbook's values.
    /// </summary>
    public interface IRange {
        int Row { get; }
        int Column { get; }
        IRange[] Rows { get; }
        IRange[] Columns { get; }
        /// <summary>
        /// Every cell of the area, row by row.
        /// </summary>
        IRange[] Cells { get; }
        IRange this[int row, int column] { get; }
        IRange this[int row, int column, int lastRow, int lastColumn] { get; }

        bool IsBlank { get; }
        bool HasFormula { get; }
        bool IsError { get; }
        bool HasFormulaErrorValue { get; }
        bool HasNumber { get; }
        bool HasDateTime { get; }
        bool HasBoolean { get; }
        bool IsBoolean { get; }
        bool HasString { get; }
        bool HasFormulaNumberValue { get; }
        bool HasFormulaDateTime { get; }
        bool HasFormulaBoolValue { get; }
        bool HasFormulaStringValue { get; }

        /// <summary>
        /// A text cell's text; null for any other cell.
        /// </summary>
        string Text { get; set; }
        /// <summary>
        /// The value as its number format shows it.
        /// </summary>
        string DisplayText { get; }
        /// <summary>
        /// The value as plain text; a formula as its text after "=".
        /// </summary>
        string Value { get; }
        /// <summary>
        /// The value as an object: text, a number (dates too), a boolean, or a formula's result.
        /// </summary>
        object Value2 { get; }
        double Number { get; set; }
        DateTime DateTime { get; set; }
        bool Boolean { get; set; }
        double FormulaNumberValue { get; }
        DateTime FormulaDateTime { get; }
        bool FormulaBoolValue { get; }
        string FormulaStringValue { get; }
        string NumberFormat { get; set; }
        CellStyle CellStyle { get; }
        /// <summary>
        /// The width of the area's first column, in characters.
        /// </summary>
        double ColumnWidth { get; set; }
        void AutofitColumns();
    }

    /// <summary>
    /// A one-cell range that ResetRowColumn moves, for writing many cells.
    /// </summary>
    public interface IMigrantRange : IRange {
        void ResetRowColumn(int row, int column);
    }

    public class CellStyle {
        private readonly CellFont mFont;
        internal CellStyle(CellFont font) { mFont = font; }
        public CellFont Font { get { return mFont; } }
    }

    public class CellFont {
        private readonly double mdSize;
        internal CellFont(double size) { mdSize = size; }
        public NativeFont GenerateNativeFont() { return new NativeFont((float)mdSize); }
    }

    /// <summary>
    /// The measures of a cell's font that the callers use.
    /// </summary>
    public class NativeFont {
        private readonly float mfSize;
        internal NativeFont(float size) { mfSize = size; }
        public float SizeInPoints { get { return mfSize; } }
    }

    internal class CellRange : IMigrantRange {
        private readonly Worksheet mSheet;
        private int miRow;
        private int miColumn;
        private int miLastRow;
        private int miLastColumn;

        internal CellRange(Worksheet sheet, int row, int column, int lastRow, int lastColumn) {
            mSheet = sheet;
            miRow = System.Math.Min(row, lastRow);
            miLastRow = System.Math.Max(row, lastRow);
            miColumn = System.Math.Min(column, lastColumn);
            miLastColumn = System.Math.Max(column, lastColumn);
        }

        public int Row { get { return miRow; } }
        public int Column { get { return miColumn; } }

        public IRange[] Rows {
            get {
                IRange[] rows = new IRange[miLastRow - miRow + 1];
                for (int r = 0; r < rows.Length; r++) { rows[r] = new CellRange(mSheet, miRow + r, miColumn, miRow + r, miLastColumn); }
                return rows;
            }
        }

        public IRange[] Columns {
            get {
                IRange[] columns = new IRange[miLastColumn - miColumn + 1];
                for (int c = 0; c < columns.Length; c++) { columns[c] = new CellRange(mSheet, miRow, miColumn + c, miLastRow, miColumn + c); }
                return columns;
            }
        }

        public IRange[] Cells {
            get {
                int width = miLastColumn - miColumn + 1;
                IRange[] cells = new IRange[(miLastRow - miRow + 1) * width];
                for (int i = 0; i < cells.Length; i++) {
                    cells[i] = new CellRange(mSheet, miRow + i / width, miColumn + i % width, miRow + i / width, miColumn + i % width);
                }
                return cells;
            }
        }

        public IRange this[int row, int column] { get { return new CellRange(mSheet, row, column, row, column); } }

        public IRange this[int row, int column, int lastRow, int lastColumn] {
            get { return new CellRange(mSheet, row, column, lastRow, lastColumn); }
        }

        public void ResetRowColumn(int row, int column) {
            miRow = miLastRow = row;
            miColumn = miLastColumn = column;
        }

        #region Tests

        public bool IsBlank {
            get {
                ISheet sheet = mSheet.Sheet;
                int last = System.Math.Min(miLastRow, sheet.LastRowNum + 1);
                for (int r = miRow; r <= last; r++) {
                    IRow row = sheet.GetRow(r - 1);
                    if (row == null) { continue; }
                    foreach (ICell cell in row.Cells) {
                        if (cell.ColumnIndex + 1 >= miColumn && cell.ColumnIndex + 1 <= miLastColumn && !isBlank(cell)) { return false; }
                    }
                }
                return true;
            }
        }

        public bool HasFormula { get { return type == CellType.Formula; } }
        public bool IsError { get { return type == CellType.Error; } }
        public bool HasFormulaErrorValue { get { return resultType == CellType.Error; } }
        public bool HasNumber { get { return type == CellType.Numeric && !isDate(cell, cell.NumericCellValue); } }
        public bool HasDateTime { get { return type == CellType.Numeric && isDate(cell, cell.NumericCellValue); } }
        public bool HasBoolean { get { return type == CellType.Boolean; } }
        public bool IsBoolean { get { return type == CellType.Boolean; } }
        public bool HasString { get { return type == CellType.String; } }
        public bool HasFormulaNumberValue { get { return resultType == CellType.Numeric && !isDate(cell, FormulaNumberValue); } }
        public bool HasFormulaDateTime { get { return resultType == CellType.Numeric && isDate(cell, FormulaNumberValue); } }
        public bool HasFormulaBoolValue { get { return resultType == CellType.Boolean; } }
        public bool HasFormulaStringValue { get { return resultType == CellType.String; } }

        #endregion

        #region Values

        public string Text {
            get { return type == CellType.String ? cell.StringCellValue : null; }
            set { newCell().SetCellValue(value); }
        }

        public string DisplayText {
            get {
                ICell c = cell;
                if (c == null) { return string.Empty; }
                if (c.CellType != CellType.Formula) { return mSheet.Workbook.Formatter.FormatCellValue(c); }
                switch (resultType) {
                    case CellType.Numeric:
                        return mSheet.Workbook.Formatter.FormatRawCellContents(FormulaNumberValue, c.CellStyle.DataFormat, c.CellStyle.GetDataFormatString(), mSheet.Workbook.Date1904);
                    case CellType.String: return FormulaStringValue;
                    case CellType.Boolean: return FormulaBoolValue ? "TRUE" : "FALSE";
                    case CellType.Error: return errorText(result(c).ErrorValue);
                    default: return string.Empty;
                }
            }
        }

        public string Value {
            get {
                ICell c = cell;
                switch (type) {
                    case CellType.String: return c.StringCellValue;
                    case CellType.Numeric:
                        return isDate(c, c.NumericCellValue) ? DateTime.ToString() : c.NumericCellValue.ToString(CultureInfo.CurrentCulture);
                    case CellType.Boolean: return c.BooleanCellValue ? "TRUE" : "FALSE";
                    case CellType.Error: return errorText(c.ErrorCellValue);
                    case CellType.Formula: return "=" + c.CellFormula;
                    default: return string.Empty;
                }
            }
        }

        public object Value2 {
            get {
                ICell c = cell;
                switch (type) {
                    case CellType.String: return c.StringCellValue;
                    case CellType.Numeric: return c.NumericCellValue;
                    case CellType.Boolean: return c.BooleanCellValue;
                    case CellType.Error: return errorText(c.ErrorCellValue);
                    case CellType.Formula:
                        switch (resultType) {
                            case CellType.Numeric: return FormulaNumberValue;
                            case CellType.String: return FormulaStringValue;
                            case CellType.Boolean: return FormulaBoolValue;
                            case CellType.Error: return errorText(result(c).ErrorValue);
                            default: return string.Empty;
                        }
                    default: return string.Empty;
                }
            }
        }

        public double Number {
            get { return type == CellType.Numeric ? cell.NumericCellValue : double.NaN; }
            set { newCell().SetCellValue(value); }
        }

        public DateTime DateTime {
            get { return type == CellType.Numeric ? DateUtil.GetJavaDate(cell.NumericCellValue, mSheet.Workbook.Date1904) : DateTime.MinValue; }
            // In this stub the date is stored only as its serial number: NPOI's
            // SetCellValue(DateTime) does not give the cell a date number format, so HasDateTime
            // reads it back as a plain number. Syncfusion's DateTime setter also applies a date
            // number format to the cell.
            set { newCell().SetCellValue(value); }
        }

        public bool Boolean {
            get { return type == CellType.Boolean && cell.BooleanCellValue; }
            set { newCell().SetCellValue(value); }
        }

        public double FormulaNumberValue {
            get { return resultType == CellType.Numeric ? result(cell).NumberValue : double.NaN; }
        }

        public DateTime FormulaDateTime {
            get { return resultType == CellType.Numeric ? DateUtil.GetJavaDate(FormulaNumberValue, mSheet.Workbook.Date1904) : DateTime.MinValue; }
        }

        public bool FormulaBoolValue {
            get { return resultType == CellType.Boolean && result(cell).BooleanValue; }
        }

        public string FormulaStringValue {
            get { return resultType == CellType.String ? result(cell).StringValue : null; }
        }

        public string NumberFormat {
            get { ICell c = cell; return c == null ? "General" : c.CellStyle.GetDataFormatString(); }
            set { newCell().CellStyle = mSheet.Workbook.StyleFor(value); }
        }

        /// <summary>
        /// Only the font size of the top-left cell's style comes back here, or the workbook's first
        /// style when the cell is empty. Syncfusion's CellStyle is the full style, and its font's
        /// GenerateNativeFont gives a System.Drawing.Font rather than a size-only object.
        /// </summary>
        public CellStyle CellStyle {
            get {
                NPOI.SS.UserModel.IWorkbook book = mSheet.Workbook.Book;
                ICell c = cell;
                ICellStyle style = c != null ? c.CellStyle : book.GetCellStyleAt(0);
                return new CellStyle(new CellFont(style.GetFont(book).FontHeightInPoints));
            }
        }

        /// <summary>
        /// NPOI counts column widths in 1/256ths of a character.
        /// </summary>
        public double ColumnWidth {
            get { return mSheet.Sheet.GetColumnWidth(miColumn - 1) / 256.0; }
            set { mSheet.Sheet.SetColumnWidth(miColumn - 1, value * 256); }
        }

        public void AutofitColumns() {
            for (int c = miColumn; c <= miLastColumn; c++) {
                mSheet.Sheet.AutoSizeColumn(c - 1);
            }
        }

        public override string ToString() {
            return Value;
        }

        #endregion

        #region Cells

        /// <summary>
        /// The top-left cell, or null where nothing was ever put.
        /// </summary>
        private ICell cell {
            get {
                IRow row = mSheet.Sheet.GetRow(miRow - 1);
                return row == null ? null : row.GetCell(miColumn - 1);
            }
        }

        private ICell newCell() {
            ISheet sheet = mSheet.Sheet;
            IRow row = sheet.GetRow(miRow - 1) ?? sheet.CreateRow(miRow - 1);
            mSheet.Workbook.Changed();
            return row.GetCell(miColumn - 1) ?? row.CreateCell(miColumn - 1);
        }

        private CellType type {
            get {
                ICell c = cell;
                return isBlank(c) ? CellType.Blank : c.CellType;
            }
        }

        /// <summary>
        /// The kind of a formula's result; Unknown when the cell holds no formula.
        /// </summary>
        private CellType resultType {
            get { return type == CellType.Formula ? result(cell).CellType : CellType.Unknown; }
        }

        /// <summary>
        /// A formula's result, or, where NPOI can't work it out, the result stored in the file.
        /// </summary>
        private CellValue result(ICell c) {
            CellValue v = mSheet.Workbook.Evaluate(c);
            if (v != null) { return v; }
            switch (c.CachedFormulaResultType) {
                case CellType.Numeric: return new CellValue(c.NumericCellValue);
                case CellType.String: return new CellValue(c.StringCellValue);
                case CellType.Boolean: return CellValue.ValueOf(c.BooleanCellValue);
                case CellType.Error: return CellValue.GetError(c.ErrorCellValue);
                default: return new CellValue(string.Empty);
            }
        }

        /// <summary>
        /// A number counts as a date where the cell's number format shows a date or time.
        /// </summary>
        private static bool isDate(ICell c, double value) {
            return DateUtil.IsADateFormat(c.CellStyle.DataFormat, c.CellStyle.GetDataFormatString()) && DateUtil.IsValidExcelDate(value);
        }

        internal static bool isBlank(ICell c) {
            return c == null || c.CellType == CellType.Blank || (c.CellType == CellType.String && c.StringCellValue.Length == 0);
        }

        private static string errorText(int code) {
            return FormulaError.ForInt(code).String;
        }

        #endregion
    }
}
