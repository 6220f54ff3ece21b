/*
 * Holds a fixed snapshot of one worksheet's trimmed used area, which XlsReader.loadWorksheetInfo
 * builds once per sheet. Offsets are 0-based and sizes are counts, so ColOffset + UsedCols is the
 * 1-based index of the last used column, and likewise for rows. The collection keeps sheets in
 * workbook order and can filter out sheets whose used area is empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace SolleVo.Data.Xls {
    public class XlsWorksheetInfo {
        private int miIndex;
        private string msName = "";
        private int miUsedCols;
        private int miUsedRows;
        private int miColOffset;
        private int miRowOffset;
        /// <summary>
        /// Entries are null for blank cells and empty strings for formula or error cells. Its
        /// length equals UsedCols.
        /// </summary>
        private string[] moFirstRow;
        private bool mbHasCellErrors;
        private bool mbHasMergedCells;

        public int Index { get { return miIndex; } }
        public string Name { get { return msName; } }
        public int UsedCols { get { return miUsedCols; } }
        public int UsedRows { get { return miUsedRows; } }
        public int ColOffset { get { return miColOffset; } }
        public int RowOffset { get { return miRowOffset; } }
        public string[] FirstRow { get { return moFirstRow; } }
        public bool HasCellErrors { get { return mbHasCellErrors; } }
        public bool HasMergedCells { get { return mbHasMergedCells; } }

        /// <summary>
        /// A sheet whose trimmed used area is empty in either direction has zero in both sizes, so
        /// it counts as invalid.
        /// </summary>
        public bool isValidSheet { get { return miUsedRows > 0 && miUsedCols > 0; } }
        
        /// <summary>
        /// The parameters come in the order left, width, top, height, which is not the order in
        /// which the fields are declared.
        /// </summary>
        public XlsWorksheetInfo(int index, string name, int left, int width, int top, int height,string[] firstRow, bool hasCellErrors, bool hasMergedCells) {
            miIndex = index;
            msName = name;
            miUsedCols = width;
            miUsedRows = height;
            miColOffset = left;
            miRowOffset = top;
            moFirstRow = firstRow;
            mbHasMergedCells = hasMergedCells;
            mbHasCellErrors = hasCellErrors;
        }
    }

    public class XlsWorksheetInfoCollection : Collection<XlsWorksheetInfo> {
        /// <summary>
        /// Builds a new collection on each call, over its own list from ToList, so later changes to
        /// this collection don't show in the result.
        /// </summary>
        public XlsWorksheetInfoCollection ValidSheets {
            get { return new XlsWorksheetInfoCollection(this.Where(delegate(XlsWorksheetInfo sheet) { return sheet.isValidSheet; }).ToList()); }
        }

        public XlsWorksheetInfoCollection(IList<XlsWorksheetInfo> sheets) : base(sheets) { }
        public XlsWorksheetInfoCollection() { }

    }
}
