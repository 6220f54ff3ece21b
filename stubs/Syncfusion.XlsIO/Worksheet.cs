// Stand-in for Syncfusion.XlsIO, a paid package that can't be used here: only the types and members
// that SolleVo.Data.Xls calls, written from those callers. NPOI does the work (HSSF for .xls,
// XSSF for .xlsx).
using System.Collections;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Syncfusion.XlsIO {
    /// <summary>
    /// Rows and columns are numbered from 1.
    /// </summary>
    public interface IWorksheet {
        string Name { get; set; }
        /// <summary>
        /// Whether cells that only carry formatting widen UsedRange (the default).
        /// </summary>
        bool UsedRangeIncludesFormatting { get; set; }
        /// <summary>
        /// The merged areas, or null when the sheet has none.
        /// </summary>
        IRange[] MergedCells { get; }
        /// <summary>
        /// The smallest area holding every used cell; A1 on an empty sheet.
        /// </summary>
        IRange UsedRange { get; }
        /// <summary>
        /// The whole sheet; its indexers give cells and areas by sheet row and column.
        /// </summary>
        IRange Range { get; }
        /// <summary>
        /// One entry per column of the sheet, index 0 for column 1.
        /// </summary>
        IRange[] Columns { get; }
        /// <summary>
        /// One cell that is moved around the sheet to write values.
        /// </summary>
        IMigrantRange MigrantRange { get; }
    }

    /// <summary>
    /// Finds its NPOI sheet by position on each use, because the workbook under it is replaced when
    /// its version changes.
    /// </summary>
    internal class Worksheet : IWorksheet {
        private readonly Workbook mWorkbook;
        private readonly int miIndex;

        internal Worksheet(Workbook workbook, int index) {
            mWorkbook = workbook;
            miIndex = index;
            UsedRangeIncludesFormatting = true;
        }

        internal Workbook Workbook { get { return mWorkbook; } }
        internal ISheet Sheet { get { return mWorkbook.Book.GetSheetAt(miIndex); } }

        public string Name {
            get { return mWorkbook.Book.GetSheetName(miIndex); }
            set { mWorkbook.Book.SetSheetName(miIndex, value); }
        }

        public bool UsedRangeIncludesFormatting { get; set; }

        public IRange[] MergedCells {
            get {
                ISheet sheet = Sheet;
                if (sheet.NumMergedRegions == 0) { return null; }
                IRange[] areas = new IRange[sheet.NumMergedRegions];
                for (int i = 0; i < areas.Length; i++) {
                    CellRangeAddress a = sheet.GetMergedRegion(i);
                    areas[i] = new CellRange(this, a.FirstRow + 1, a.FirstColumn + 1, a.LastRow + 1, a.LastColumn + 1);
                }
                return areas;
            }
        }

        public IRange UsedRange {
            get {
                int top = int.MaxValue, left = int.MaxValue, bottom = -1, right = -1;
                IEnumerator rows = Sheet.GetRowEnumerator();
                while (rows.MoveNext()) {
                    IRow row = (IRow)rows.Current;
                    foreach (ICell cell in row.Cells) {
                        if (!UsedRangeIncludesFormatting && CellRange.isBlank(cell)) { continue; }
                        if (row.RowNum < top) { top = row.RowNum; }
                        if (row.RowNum > bottom) { bottom = row.RowNum; }
                        if (cell.ColumnIndex < left) { left = cell.ColumnIndex; }
                        if (cell.ColumnIndex > right) { right = cell.ColumnIndex; }
                    }
                }
                if (bottom < 0) { return new CellRange(this, 1, 1, 1, 1); }
                return new CellRange(this, top + 1, left + 1, bottom + 1, right + 1);
            }
        }

        public IRange Range {
            get {
                NPOI.SS.SpreadsheetVersion v = mWorkbook.Book.SpreadsheetVersion;
                return new CellRange(this, 1, 1, v.MaxRows, v.MaxColumns);
            }
        }

        public IRange[] Columns {
            get {
                NPOI.SS.SpreadsheetVersion v = mWorkbook.Book.SpreadsheetVersion;
                IRange[] columns = new IRange[v.MaxColumns];
                for (int c = 1; c <= columns.Length; c++) {
                    columns[c - 1] = new CellRange(this, 1, c, v.MaxRows, c);
                }
                return columns;
            }
        }

        public IMigrantRange MigrantRange { get { return new CellRange(this, 1, 1, 1, 1); } }
    }
}
