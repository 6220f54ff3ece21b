/*
 * Opens a workbook read-only through Syncfusion XlsIO and builds an XlsHeader from the workbook's
 * version. It scans every worksheet once to record its trimmed used area, first row and flags,
 * then hands out one row at a time as an XlsRecord. A constructor runs initXlsReader, which runs
 * tryOpen, loadWorksheetInfo and then setWorksheet. The Header's Row cursor, Worksheet and offsets
 * are shared state: setWorksheet and loadFieldNames write them, and NextRecord reads and advances
 * them. Failures are recorded in ErrNo and ErrMsg and are rethrown only when ThrowExceptions is
 * set, so callers that don't throw must check ErrNo.
 */
using System;
using System.IO;
using System.Linq;

namespace SolleVo.Data.Xls {
    public class XlsReader : IDisposable {
        /// <summary>
        /// Zero means no error. Any failure during init leaves at least 1 here. tryOpen may set a
        /// specific ConvertReturnCodes value first, and init keeps that value.
        /// </summary>
        private int miErrNo;
        private string msErrMsg = string.Empty;
        private bool mbThrowExceptions;
        private bool mbEvaluateFormulas = true;

        public int ErrNo { get { return miErrNo; } set { miErrNo = value; } }
        public string ErrMsg { get { return msErrMsg; } set { msErrMsg = value; } }
        public bool ThrowExceptions { get { return mbThrowExceptions; } set { mbThrowExceptions = value; } }

        private XlsHeader mHeader;
        public XlsHeader Header { get { return mHeader; } set { mHeader = value; } }

        public bool EvaluateFormulas { get { return mbEvaluateFormulas; } set { mbEvaluateFormulas = value; } }

        /// <summary>
        /// Reads the flags that loadWorksheetInfo computed. Before any load the collection is
        /// empty, so the result is false.
        /// </summary>
        public bool HasCellErrors {
            get { foreach (XlsWorksheetInfo sheet in mWorksheetInfo) { if (sheet.HasCellErrors) { return true; } } return false; }
        }

        public bool HasMacros {
            get { return mWorkbook != null && mWorkbook.HasMacros; }
        }

        public bool HasMergedCells {
            get { foreach (XlsWorksheetInfo sheet in mWorksheetInfo) { if (sheet.HasMergedCells) { return true; } } return false; }
        }

        /// <summary>
        /// Starts empty, and loadWorksheetInfo replaces it as a whole, so entries line up with
        /// worksheet indexes.
        /// </summary>
        private XlsWorksheetInfoCollection mWorksheetInfo = new XlsWorksheetInfoCollection();
        public XlsWorksheetInfoCollection WorksheetInfo { get { return mWorksheetInfo; } }

        private Syncfusion.XlsIO.ExcelEngine mExcelEngine;
        private Syncfusion.XlsIO.IWorkbook mWorkbook;
        private Syncfusion.XlsIO.IWorksheet mCurrentSheet;
        /// <summary>
        /// Absolute 1-based index of the last row and last column in the current sheet's trimmed
        /// used area (offset plus count). NextRecord stops at the row bound and reads columns up to
        /// the column bound.
        /// </summary>
        private int miCurrentRows;
        private int miCurrentCols;

        /// <summary>
        /// Close and Dispose do the same thing: both dispose the engine that holds the workbook.
        /// </summary>
        public void Close() {
            mExcelEngine.Dispose();
        }

        public void Dispose() {
            mExcelEngine.Dispose();
        }

        public XlsReader(string XlsPath, bool bThrowExceptions, bool bEvaluateFormulas) {
            initXlsReader(XlsPath, bThrowExceptions, bEvaluateFormulas);
        }

        public XlsReader(string XlsPath) {
            initXlsReader(XlsPath, false, true);
        }

        /// <summary>
        /// The flags are stored before anything can throw, so the catch block can decide whether to
        /// rethrow. If tryOpen already set ErrNo, its specific code is kept.
        /// </summary>
        internal void initXlsReader(string XlsPath, bool bThrowExceptions, bool bEvaluateFormulas) {
            try {
                mbThrowExceptions = bThrowExceptions;
                mbEvaluateFormulas = bEvaluateFormulas;

                mExcelEngine = new Syncfusion.XlsIO.ExcelEngine();
                mExcelEngine.ThrowNotSavedOnDestroy = false;
                tryOpen(XlsPath);
                // The engine is new and has opened only one file, so that workbook is at index 0.
                mWorkbook = mExcelEngine.Excel.Workbooks[0];
                Header = new XlsHeader(XlsVersionExtensions.ToXlsVersion(mWorkbook.Version));
                Header.OffsetCol = 0;
                Header.OffsetRow = 0;
                // The 1904 date system flag is copied so the header carries how the workbook's
                // date serial numbers are based.
                Header.Date1904 = mWorkbook.Date1904;
                loadWorksheetInfo();
                // Uses sheet 0's used-area offsets with NoHeaderRow, so the zero offsets set just
                // above are replaced by where the data actually starts.
                setWorksheet(0);
            }
            catch (Exception e)
            {
                ErrMsg = e.Message; if (ErrNo == 0) { ErrNo = 1; } if (mbThrowExceptions) { throw e; }
            }
        }

        public XlsReader(string XlsPath, XlsFieldsCollection fields, bool bThrowExceptions, bool bEvaluateFormulas) {
            initXlsReader(XlsPath, fields, bThrowExceptions, bEvaluateFormulas);
        }

        public XlsReader(string XlsPath, XlsFieldsCollection fields) {
            initXlsReader(XlsPath, fields, false, true);
        }
 
        /// <summary>
        /// Same steps as the overload without fields, except that the new header starts from the
        /// caller's field list.
        /// </summary>
        internal void initXlsReader(string XlsPath, XlsFieldsCollection fields, bool bThrowExceptions, bool bEvaluateFormulas) {
            try {
                mbThrowExceptions = bThrowExceptions;
                mbEvaluateFormulas = bEvaluateFormulas;

                mExcelEngine = new Syncfusion.XlsIO.ExcelEngine();
                mExcelEngine.ThrowNotSavedOnDestroy = false;
                tryOpen(XlsPath);
                mWorkbook = mExcelEngine.Excel.Workbooks[0];
                Header = new XlsHeader(XlsVersionExtensions.ToXlsVersion(mWorkbook.Version), fields);
                Header.OffsetCol = 0;
                Header.OffsetRow = 0;
                Header.Date1904 = mWorkbook.Date1904;
                loadWorksheetInfo();
                setWorksheet(0);
            }
            catch (Exception e)
            {
                ErrMsg = e.Message; if (ErrNo == 0) { ErrNo = 1; } if (mbThrowExceptions) { throw e; }
            }
        }

         public XlsReader(string XlsPath, XlsHeader header, bool bThrowExceptions, bool bEvaluateFormulas) {
            initXlsReader(XlsPath, header, bThrowExceptions, bEvaluateFormulas);
        }

        public XlsReader(string XlsPath, XlsHeader header) {
            initXlsReader(XlsPath, header, false, true);
        }
 
        /// <summary>
        /// The caller's header is used as given, and then mutated by reads (Row, Worksheet,
        /// offsets), unless the workbook's version is newer. In that case a fresh header of the
        /// workbook's version takes over the caller's fields, offsets and header-line flag.
        /// </summary>
        internal void initXlsReader(string XlsPath, XlsHeader header, bool bThrowExceptions, bool bEvaluateFormulas) {
            try {
                mbThrowExceptions = bThrowExceptions;
                mbEvaluateFormulas = bEvaluateFormulas;

                mExcelEngine = new Syncfusion.XlsIO.ExcelEngine();
                mExcelEngine.ThrowNotSavedOnDestroy = false;
                tryOpen(XlsPath);
                mWorkbook = mExcelEngine.Excel.Workbooks[0];
                // The comparison relies on the declared order of the XlsVersion members.
                if (XlsVersionExtensions.ToXlsVersion(mWorkbook.Version) > header.Version) {
                    Header = new XlsHeader(XlsVersionExtensions.ToXlsVersion(mWorkbook.Version), header.Fields);
                    Header.OffsetCol = header.OffsetCol;
                    Header.OffsetRow = header.OffsetRow;
                    Header.OutputHeaderLine = header.OutputHeaderLine;
                } else {
                    Header = header;
                }
                Header.Date1904 = mWorkbook.Date1904;
                loadWorksheetInfo();
                // Unlike the other inits, this keeps the caller's offsets rather than the
                // used-area offsets. It never chooses LoadHeaderRowFieldNames, so the field names
                // the caller supplied are not overwritten.
                setWorksheet(0, Header.OutputHeaderLine ? XlsHeaderRowOption.SkipHeaderRow : XlsHeaderRowOption.NoHeaderRow, Header.OffsetRow, Header.OffsetCol);
            }
            catch (Exception e)
            {
                ErrMsg = e.Message; if (ErrNo == 0) { ErrNo = 1; } if (mbThrowExceptions) { throw e; }
            }
        }

        /// <summary>
        /// For each sheet, takes UsedRange with formatting-only cells left out and turns it into a
        /// 0-based left and top plus a width and height. It then drops blank trailing rows, then
        /// blank trailing columns. Leading blank rows and columns are kept. For example, a used
        /// range of B3:D10 gives left 1, top 2, w 3 and h 8. If B10:D10 is blank, h drops to 7.
        /// </summary>
        private void loadWorksheetInfo() {
            if (mWorkbook == null) { return; }
            mWorksheetInfo = new XlsWorksheetInfoCollection();
            for (int s = 0; s < mWorkbook.Worksheets.Count; s++) {
                Syncfusion.XlsIO.IWorksheet sheet = mWorkbook.Worksheets[s];
                sheet.UsedRangeIncludesFormatting = false;
                Syncfusion.XlsIO.IRange used = null;
                int left = 0;
                int top = 0;
                int w = 0;
                int h = 0;
                try {
                    if (sheet.UsedRange != null) {
                        used = sheet.UsedRange;
                        left = used.Column - 1;
                        top = used.Row - 1;
                        w = used.Columns.Length;
                        h = used.Rows.Length;
                    }
                }
                catch { }
                if (w <= 0) { h = 0; left = 0; top = 0; }
                // Range arguments are 1-based (first row, first column, last row, last column), so
                // row top + h is the bottom row of the current area.
                while (h > 0 && sheet.Range[top + h, left + 1, top + h, left + w].IsBlank) { h--; }
                if (h <= 0) { w = 0; left = 0; top = 0; }
                // Tests column left + w down the rows that remain after row trimming.
                while (w > 0 && sheet.Range[top + 1, left + w, top + h, left + w].IsBlank) { w--; }
                // A one-cell area is kept only if its cell holds something. An area of one or zero
                // cells with that cell blank becomes size zero.
                if (w <= 1 && h <= 1 && sheet.Range[top + 1, left + 1].IsBlank) {
                    w = 0;
                    h = 0;
                    left = 0;
                    top = 0;
                }

                // First-row cells are stored as follows: formula or error cells as an empty
                // string, blank cells as null, and other cells as Text, or as Value when Text is
                // null.
                string[] firstRow = new string[w];
                for (int n = 1; n <= w; n++) {
                    Syncfusion.XlsIO.IRange cr = sheet.Range[top + 1, left + n];
                    // Header candidates that are formulas or errors become empty strings.
                    if (
                        cr.HasFormula
                        || cr.IsError
                        || cr.HasFormulaErrorValue
                        ) { firstRow[n - 1] = string.Empty; } else if (cr.IsBlank) { firstRow[n - 1] = null; } else if (cr.Text != null) {
                            firstRow[n - 1] = cr.Text;
                        }
                        else {
                            firstRow[n - 1] = cr.Value;
                        }
                }
                // Scans the untrimmed used range and stops at the first cell holding an error
                // value.
                bool hce = false;
                if (used != null) {
                    foreach (Syncfusion.XlsIO.IRange cr in used.Cells) {
                        if (cr.HasFormulaErrorValue || cr.IsError) { hce = true; break; }
                    }
                }
                // This flag records only whether MergedCells returned null; it does not count the
                // merged areas.
                bool hmc = sheet.MergedCells != null;
                mWorksheetInfo.Add(new XlsWorksheetInfo(s, sheet.Name, left, w, top, h, firstRow, hce, hmc));
            }
        }

        /// <summary>
        /// Reads names from the row and column where the header currently places the data.
        /// </summary>
        public void loadFieldNames(int worksheetIndex) {
            loadFieldNames(worksheetIndex, Header.OffsetRow, Header.OffsetCol);
        }

        public void loadFieldNames(int worksheetIndex, int rowOffset) {
            loadFieldNames(worksheetIndex, rowOffset, 0);
        }

        /// <summary>
        /// Reads one row of the sheet as field names, replacing names by position and adding fields
        /// as needed. Offsets are absolute sheet offsets clamped to the used area's far edge, and the
        /// column span runs to the right edge of the used area.
        /// </summary>
        public void loadFieldNames(int worksheetIndex, int rowOffset, int colOffset) {
            if (worksheetIndex >= WorksheetInfo.Count) { throw new XlsException("Specified worksheet not found"); }
            // Offsets are clamped to the far edge of the used area. For example, with RowOffset 2
            // and UsedRows 5, a rowOffset of 9 becomes 7. That reads sheet row 8, just below the
            // area.
            if (rowOffset < 0) { rowOffset = 0; } else if (rowOffset >= WorksheetInfo[worksheetIndex].RowOffset + WorksheetInfo[worksheetIndex].UsedRows) { rowOffset = WorksheetInfo[worksheetIndex].RowOffset + WorksheetInfo[worksheetIndex].UsedRows; }
            if (colOffset < 0) { colOffset = 0; } else if (colOffset >= WorksheetInfo[worksheetIndex].ColOffset + WorksheetInfo[worksheetIndex].UsedCols) { colOffset = WorksheetInfo[worksheetIndex].ColOffset + WorksheetInfo[worksheetIndex].UsedCols; }
            // The width runs from colOffset to the right edge of the used area. For example,
            // ColOffset 1 with UsedCols 3 and colOffset 0 gives w = 4, which reads columns A
            // through D. A colOffset clamped to the edge gives w = 0, so no names are read.
            int w = WorksheetInfo[worksheetIndex].ColOffset + WorksheetInfo[worksheetIndex].UsedCols - colOffset;
            Syncfusion.XlsIO.IWorksheet sheet = mWorkbook.Worksheets[worksheetIndex];
            string[] fullRow = new string[w];
            for (int i = 1; i <= w; i++) {
                Syncfusion.XlsIO.IRange cr = sheet.Range[rowOffset + 1, colOffset + i];
                // Formula cells give their result only when EvaluateFormulas is on. Error cells
                // and blank cells become empty names here, whereas the first-row scan stores blank
                // cells as null.
                if (
                    (cr.HasFormula && !EvaluateFormulas)
                    || cr.IsError
                    || cr.HasFormulaErrorValue
                    ) { fullRow[i - 1] = string.Empty; } else if (cr.IsBlank) { fullRow[i - 1] = string.Empty; } else if (cr.Text != null) {
                        fullRow[i - 1] = cr.Text;
                    }
                    else if (cr.DisplayText == null) { fullRow[i - 1] = cr.ToString(); } else if (cr.HasNumber || cr.HasDateTime || cr.HasBoolean || cr.HasFormulaNumberValue || cr.HasFormulaDateTime || cr.HasFormulaBoolValue || cr.HasFormulaStringValue) {
                        fullRow[i - 1] = cr.DisplayText;
                    } else {
                        fullRow[i - 1] = cr.ToString();
                    }
            }

            // Names are matched to fields by position. Existing fields are renamed in place, and
            // fields beyond the current count are appended.
            for (int i = 0; i < fullRow.Length; i++) {
                if (Header.Fields.Count <= i) {
                    Header.AddField(fullRow[i]);
                } else {
                    Header.Fields[i].FieldName = fullRow[i];
                }
            }
            // Fields past the end of the row are kept but given empty names, so the field count
            // never shrinks here.
            for (int i = fullRow.Length; i < Header.Fields.Count; i++) {
                Header.Fields[i].FieldName = string.Empty;
            }
            // When the names come from the sheet being read and the cursor is still on the name
            // row, the cursor moves to row 2 so that NextRecord does not return the names as data.
            if (worksheetIndex == Header.Worksheet && Header.Row <= 1) { Header.Row = 2; }
        }

        /// <summary>
        /// Resets the cursor to row 1 and selects the sheet, then stores the offsets before any
        /// header handling. The LoadHeaderRowFieldNames branch reads names at these offsets and,
        /// because Header.Worksheet already matches, also moves the cursor to row 2. An index past
        /// the end returns false and changes nothing.
        /// </summary>
        public bool setWorksheet(int worksheetIndex, XlsHeaderRowOption headerOption, int rowOffset, int colOffset) {
            if (worksheetIndex >= WorksheetInfo.Count) { return false; }
            Header.Row = 1;
            Header.Worksheet = worksheetIndex;

            mCurrentSheet = mWorkbook.Worksheets[worksheetIndex];

            Header.OffsetCol = colOffset;
            Header.OffsetRow = rowOffset;

            // The column bound comes from the used area alone, so a colOffset only moves the first
            // column that is read.
            miCurrentCols = mWorksheetInfo[worksheetIndex].ColOffset + mWorksheetInfo[worksheetIndex].UsedCols;
            miCurrentRows = mWorksheetInfo[worksheetIndex].RowOffset + mWorksheetInfo[worksheetIndex].UsedRows;
            if (headerOption == XlsHeaderRowOption.SkipHeaderRow) {
                Header.Row = 2;
                Header.OutputHeaderLine = true;
            } else if (headerOption == XlsHeaderRowOption.LoadHeaderRowFieldNames) {
                loadFieldNames(worksheetIndex);
                Header.OutputHeaderLine = true;
            } else {
                Header.OutputHeaderLine = false;
            }
            return true;
        }

        public bool setWorksheet(int worksheetIndex, XlsHeaderRowOption headerOption, int rowOffset) {
            return setWorksheet(worksheetIndex, headerOption, rowOffset, 0);
        }

        /// <summary>
        /// This overload reads mWorksheetInfo before the bounds check, so worksheetIndex must be in
        /// range or the collection indexer throws instead of the method returning false. The same
        /// holds for the single-argument overload.
        /// </summary>
        public bool setWorksheet(int worksheetIndex, XlsHeaderRowOption headerOption) {
            return setWorksheet(worksheetIndex, headerOption, mWorksheetInfo[worksheetIndex].RowOffset, mWorksheetInfo[worksheetIndex].ColOffset);
        }

        public bool setWorksheet(int worksheetIndex) {
            return setWorksheet(worksheetIndex, XlsHeaderRowOption.NoHeaderRow, mWorksheetInfo[worksheetIndex].RowOffset, mWorksheetInfo[worksheetIndex].ColOffset);
        }

        /// <summary>
        /// Maps opening failures to error state. Some library exceptions are rethrown unchanged.
        /// Record-data, stream and XML reading errors and FormatException are wrapped in
        /// XlsFileFormatException. An IOException sets the FileIO code, and any other exception
        /// sets XLSUnsupportedFileFormat and is wrapped.
        /// </summary>
        private void tryOpen(string XlsPath) {
            try {
                mExcelEngine.Excel.Workbooks.OpenReadOnly(XlsPath);
            }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.InvalidRangeException e) { ErrMsg = e.Message; ErrNo = 1; throw e; }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.LargeBiffRecordDataException e) { ErrMsg = e.Message; ErrNo = 1; throw e; }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.ParseException e) { ErrMsg = e.Message; ErrNo = 1; throw e; }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.ReadOnlyException e) { ErrMsg = e.Message; ErrNo = 1; throw e; }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.SmallBiffRecordDataException e) { ErrMsg = e.Message; ErrNo = 1; throw new XlsFileFormatException(e.Message, e); }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.UnexpectedRecordException e) { ErrMsg = e.Message; ErrNo = 1; throw e; }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.WrongBiffRecordDataException e) { ErrMsg = e.Message; ErrNo = 1; throw new XlsFileFormatException(e.Message, e); }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.WrongBiffStreamFormatException e) { ErrMsg = e.Message; ErrNo = 1; throw new XlsFileFormatException(e.Message, e); }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.WrongBiffStreamPartException e) { ErrMsg = e.Message; ErrNo = 1; throw new XlsFileFormatException(e.Message, e); }
            catch (Syncfusion.XlsIO.Implementation.Exceptions.XmlReadingException e) { ErrMsg = e.Message; ErrNo = 1; throw new XlsFileFormatException(e.Message, e); }
            catch (IOException e) { ErrMsg = e.Message; ErrNo = (int)ConvertReturnCodes.FileIO; throw e; }
            catch (FormatException e) { ErrMsg = e.Message; ErrNo = 1; throw new XlsFileFormatException(e.Message, e); }
            catch (Exception e) {
                // These four known messages get a "Not a supported Excel format." prefix in
                // ErrMsg. Both branches set the same error code.
                if (e.Message == "Can't open storage on LockBytes." || e.Message == "Value cannot be null.\r\nParameter name: root" || e.Message == "Specified argument was out of the range of valid values." || e.Message == "File does not contain workbook stream") {
                    ErrMsg = "Not a supported Excel format. " + e.Message; ErrNo = (int)ConvertReturnCodes.XLSUnsupportedFileFormat; throw new XlsFileFormatException(ErrMsg, e);
                } else {
                    ErrMsg = e.Message; ErrNo = (int)ConvertReturnCodes.XLSUnsupportedFileFormat; throw new XlsFileFormatException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Skips the header row only when the current sheet was set up with a header line.
        /// </summary>
        public XlsRecord NextRecord() {
            return NextRecord(Header.OutputHeaderLine);
        }

        public XlsRecord NextRecord(bool skipHeaderRow) {
            // The single & evaluates both sides, which gives the same result as && here.
            if (Header.Row <= 1 & skipHeaderRow) { Header.Row = 2; }
            // Both values are 1-based in effect. For example, OffsetRow 2 and Row 2 give sheet row
            // 4, which is the second row of an area starting at row 3.
            int rrow = Header.OffsetRow + Header.Row;
            // A null return marks the end of the used area. Later calls keep returning null until
            // setWorksheet resets the cursor.
            if (rrow > miCurrentRows) { return null; }
            Header.Row++;
            // The cursor advances before the record is built. The record covers one row, from
            // OffsetCol + 1 through the used-area column bound.
            return new XlsRecord(Header, mCurrentSheet.Range[rrow, Header.OffsetCol + 1, rrow, miCurrentCols].Cells, mbEvaluateFormulas);
        }
    }
}
