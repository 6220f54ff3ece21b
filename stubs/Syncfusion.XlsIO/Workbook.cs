// Stand-in for Syncfusion.XlsIO, a paid package that can't be used here: only the types and members
// that SolleVo.Data.Xls calls, written from those callers. NPOI does the work (HSSF for .xls,
// XSSF for .xlsx).
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Syncfusion.XlsIO {
    public interface IWorkbook {
        /// <summary>
        /// Setting it chooses the file format the workbook is saved in.
        /// </summary>
        ExcelVersion Version { get; set; }
        bool Date1904 { get; }
        bool HasMacros { get; }
        WorksheetCollection Worksheets { get; }
        void Activate();
    }

    internal class Workbook : IWorkbook {
        private readonly Application mApplication;
        private readonly WorksheetCollection mWorksheets;
        private NPOI.SS.UserModel.IWorkbook mBook;
        private ExcelVersion mVersion;
        private IFormulaEvaluator mEvaluator;
        private readonly DataFormatter mFormatter = new DataFormatter();
        private Dictionary<string, ICellStyle> mStyles = new Dictionary<string, ICellStyle>();

        internal Workbook(Application application, NPOI.SS.UserModel.IWorkbook book, ExcelVersion version) {
            mApplication = application;
            mBook = book;
            mVersion = version;
            mWorksheets = new WorksheetCollection(this);
        }

        internal NPOI.SS.UserModel.IWorkbook Book { get { return mBook; } }
        internal DataFormatter Formatter { get { return mFormatter; } }

        public ExcelVersion Version {
            get { return mVersion; }
            set {
                bool binary = value == ExcelVersion.Excel97to2003;
                if (binary != (mBook is HSSFWorkbook)) {
                    // The format changes with the kind of NPOI workbook. The callers set the version
                    // right after Create, so only the sheets (by name) are carried over.
                    NPOI.SS.UserModel.IWorkbook book = binary ? (NPOI.SS.UserModel.IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
                    for (int i = 0; i < mBook.NumberOfSheets; i++) {
                        book.CreateSheet(mBook.GetSheetName(i));
                    }
                    mBook = book;
                    mStyles = new Dictionary<string, ICellStyle>();
                    mEvaluator = null;
                }
                mVersion = value;
            }
        }

        public bool Date1904 { get { return mBook.IsDate1904(); } }

        /// <summary>
        /// An .xlsm workbook, or an .xls one holding a VBA project storage.
        /// </summary>
        public bool HasMacros {
            get {
                XSSFWorkbook xssf = mBook as XSSFWorkbook;
                if (xssf != null) { return xssf.IsMacroEnabled(); }
                HSSFWorkbook hssf = (HSSFWorkbook)mBook;
                return hssf.Directory != null && hssf.Directory.HasEntry("_VBA_PROJECT_CUR");
            }
        }

        public WorksheetCollection Worksheets { get { return mWorksheets; } }

        public void Activate() {
            mApplication.ActiveWorkbook = this;
        }

        internal void Save(string path) {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write)) {
                mBook.Write(fs, true);
            }
        }

        /// <summary>
        /// A formula's result, worked out from the workbook's current values; null when NPOI can't
        /// work it out, and the value stored in the file is used instead.
        /// </summary>
        internal CellValue Evaluate(ICell cell) {
            if (mEvaluator == null) { mEvaluator = mBook.GetCreationHelper().CreateFormulaEvaluator(); }
            try {
                return mEvaluator.Evaluate(cell);
            }
            catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Called when a cell is written, so that no formula result is taken from before the change.
        /// </summary>
        internal void Changed() {
            mEvaluator = null;
        }

        /// <summary>
        /// One cell style per number format: an .xls workbook holds only about 4000 styles.
        /// </summary>
        internal ICellStyle StyleFor(string numberFormat) {
            ICellStyle style;
            if (!mStyles.TryGetValue(numberFormat, out style)) {
                style = mBook.CreateCellStyle();
                style.DataFormat = mBook.CreateDataFormat().GetFormat(numberFormat);
                mStyles.Add(numberFormat, style);
            }
            return style;
        }
    }

    public class WorksheetCollection {
        private readonly Workbook mWorkbook;
        private readonly List<Worksheet> mSheets = new List<Worksheet>();

        internal WorksheetCollection(Workbook workbook) {
            mWorkbook = workbook;
        }

        public int Count { get { return mWorkbook.Book.NumberOfSheets; } }

        public IWorksheet this[int index] {
            get {
                if (index < 0 || index >= Count) { throw new ArgumentOutOfRangeException("index"); }
                while (mSheets.Count < Count) { mSheets.Add(new Worksheet(mWorkbook, mSheets.Count)); }
                return mSheets[index];
            }
        }

        /// <summary>
        /// The sheet of that name, whatever its case, or null when there is none.
        /// </summary>
        public IWorksheet this[string name] {
            get {
                int index = mWorkbook.Book.GetSheetIndex(name);
                return index < 0 ? null : this[index];
            }
        }

        /// <summary>
        /// Adds an empty sheet at the end, named SheetN after the first N not yet taken.
        /// </summary>
        public IWorksheet Create() {
            int n = Count + 1;
            while (mWorkbook.Book.GetSheetIndex("Sheet" + n) >= 0) { n++; }
            mWorkbook.Book.CreateSheet("Sheet" + n);
            return this[Count - 1];
        }
    }
}
