// Stand-in for Syncfusion.XlsIO, a paid package that can't be used here: only the types and members
// that SolleVo.Data.Xls calls, written from those callers. NPOI does the work (HSSF for .xls,
// XSSF for .xlsx).
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Syncfusion.XlsIO {
    /// <summary>
    /// File formats a workbook is written in: Excel97to2003 is the binary .xls format, the others
    /// the .xlsx format.
    /// </summary>
    public enum ExcelVersion {
        Excel97to2003,
        Excel2007,
        Excel2010,
        Excel2013,
        Excel2016
    }

    /// <summary>
    /// How Open reads an existing file. The format is always found from the file's content.
    /// </summary>
    public enum ExcelOpenType {
        UserResolution
    }

    /// <summary>
    /// Holds the application object and the workbooks it opened. Dispose lets them all go.
    /// </summary>
    public class ExcelEngine : IDisposable {
        private readonly Application mExcel = new Application();

        public Application Excel { get { return mExcel; } }

        /// <summary>
        /// Whether Dispose may complain about unsaved changes. The callers turn it off; this
        /// stand-in never complains.
        /// </summary>
        public bool ThrowNotSavedOnDestroy { get; set; }

        public void Dispose() {
            mExcel.Workbooks.Clear();
        }
    }

    public class Application {
        private readonly WorkbookCollection mWorkbooks;

        internal Application() {
            mWorkbooks = new WorkbookCollection(this);
        }

        public WorkbookCollection Workbooks { get { return mWorkbooks; } }

        /// <summary>
        /// The workbook last opened, created or activated; Save writes this one.
        /// </summary>
        internal Workbook ActiveWorkbook { get; set; }

        /// <summary>
        /// Writes the active workbook to the path, replacing any file there.
        /// </summary>
        public void Save(string path) {
            ActiveWorkbook.Save(path);
        }
    }

    public class WorkbookCollection {
        private readonly Application mApplication;
        private readonly List<Workbook> mBooks = new List<Workbook>();

        internal WorkbookCollection(Application application) {
            mApplication = application;
        }

        public IWorkbook this[int index] { get { return mBooks[index]; } }

        /// <summary>
        /// A new workbook with the given number of empty sheets, named Sheet1, Sheet2 and so on. It
        /// is an .xls workbook until its Version is set.
        /// </summary>
        public IWorkbook Create(int sheetCount) {
            HSSFWorkbook book = new HSSFWorkbook();
            for (int i = 1; i <= sheetCount; i++) {
                book.CreateSheet("Sheet" + i);
            }
            return add(new Workbook(mApplication, book, ExcelVersion.Excel97to2003));
        }

        public IWorkbook Open(string path, ExcelOpenType openType) {
            return add(load(path));
        }

        public IWorkbook OpenReadOnly(string path) {
            return add(load(path));
        }

        internal void Clear() {
            mBooks.Clear();
            mApplication.ActiveWorkbook = null;
        }

        private IWorkbook add(Workbook book) {
            mBooks.Add(book);
            mApplication.ActiveWorkbook = book;
            return book;
        }

        /// <summary>
        /// The file is read into memory first, so it is not held open and the workbook can be
        /// saved back to the same path.
        /// </summary>
        private Workbook load(string path) {
            byte[] bytes = File.ReadAllBytes(path);
            NPOI.SS.UserModel.IWorkbook book = WorkbookFactory.Create(new MemoryStream(bytes));
            return new Workbook(mApplication, book, book is HSSFWorkbook ? ExcelVersion.Excel97to2003 : ExcelVersion.Excel2007);
        }
    }
}
