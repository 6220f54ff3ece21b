/*
 * Holds workbook facts from an Excel read; OutputStats.GenerateStatsReport reads WorksheetInfo,
 * SheetCount and the three flags, and WorksheetInfo starts as null, unlike the two empty arrays.
 */
using SolleVo.Data.Xls;

namespace SolleVo.Data.Conversion
{
    public class XlsStats
    {
        public int[] SheetsUsed { get; internal set; } = new int[0];
        public string[] SheetNames { get; internal set; } = new string[0];
        public XlsWorksheetInfoCollection WorksheetInfo { get; internal set; }
        public int SheetsUsedCount { get; internal set; }
        public int SheetCount { get; internal set; }
        public bool HasMacros { get; internal set; }
        public bool HasMergedCells { get; internal set; }
        public bool HasCellErrors { get; internal set; }
    }
}
