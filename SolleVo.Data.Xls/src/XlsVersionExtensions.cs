/*
 * Maps each XlsVersion to a default file extension and a sheet size limit, and converts between
 * XlsVersion and Syncfusion's ExcelVersion. The four versions from 2007 onward share the .xlsx
 * extension and the 1,048,576-row by 16,384-column limit. Every other member, Unsupported
 * included, falls to .xls with 65,536 rows and 256 columns. Conversion is not symmetric: an
 * unknown ExcelVersion becomes Unsupported, and Unsupported converts back to Excel97to2003.
 */
using Syncfusion.XlsIO;

namespace SolleVo.Data.Xls {
    public static class XlsVersionExtensions {

        public static string DefaultFileExt(this XlsVersion t) {
            switch (t) {
                case XlsVersion.Excel2007:
                case XlsVersion.Excel2010:
                case XlsVersion.Excel2013:
                case XlsVersion.Excel2016: return ".xlsx";
                default: return ".xls";
            }
        }

        public static int MaxRows(this XlsVersion t) {
            switch (t) {
                case XlsVersion.Excel2007:
                case XlsVersion.Excel2010:
                case XlsVersion.Excel2013:
                case XlsVersion.Excel2016: return 1048576;
                default: return 65536;
            }
        }

        public static int MaxCols(this XlsVersion t) {
            switch (t) {
                case XlsVersion.Excel2007:
                case XlsVersion.Excel2010:
                case XlsVersion.Excel2013:
                case XlsVersion.Excel2016: return 16384;
            default: return 256;
            }
        }

        /// <summary>
        /// Not an extension method. XlsReader calls it with the opened workbook's Version to build
        /// its header.
        /// </summary>
        public static XlsVersion ToXlsVersion(ExcelVersion v) {
            switch (v) {
                case ExcelVersion.Excel97to2003: return XlsVersion.Excel97to2003;
                case ExcelVersion.Excel2007: return XlsVersion.Excel2007;
                case ExcelVersion.Excel2010: return XlsVersion.Excel2010;
                case ExcelVersion.Excel2013: return XlsVersion.Excel2013;
                case ExcelVersion.Excel2016: return XlsVersion.Excel2016;
                default: return XlsVersion.Unsupported;
            }
        }

        /// <summary>
        /// Any member without its own case, such as Unsupported, maps to the 97–2003 format.
        /// </summary>
        public static ExcelVersion ToExcelVersion(this XlsVersion t) {
            switch (t) {
                case XlsVersion.Excel97to2003 : return ExcelVersion.Excel97to2003;
                case XlsVersion.Excel2007 : return ExcelVersion.Excel2007;
                case XlsVersion.Excel2010 : return ExcelVersion.Excel2010;
                case XlsVersion.Excel2013 : return ExcelVersion.Excel2013;
                case XlsVersion.Excel2016 : return ExcelVersion.Excel2016;
                default: return ExcelVersion.Excel97to2003;
            }
        }
    }
}
