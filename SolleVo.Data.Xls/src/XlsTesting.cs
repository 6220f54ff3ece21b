/*
 * Compares two workbook files and returns true only when every check passes. The checks run in
 * this order: workbook version (read through XlsReader), sheet count, then for each sheet its
 * name, used-range corners, and each cell's value type, text and value. Each failed check prints
 * its reason to the console and returns false at once. Both workbooks are opened in a single
 * engine, and the using block disposes that engine on every path.
 */
using System;
using Syncfusion.XlsIO;
using Syncfusion.Calculate;
using System.Linq;

namespace SolleVo.Data.Xls {
    public class XlsTesting {
        public bool XlsCompare(string sFile1, string sFile2) {
            using (ExcelEngine excelEng = new ExcelEngine()) {
                //The first sample method of opening the excel workbook
                IWorkbook workbook = excelEng.Excel.Workbooks.Open(sFile1);

                IWorkbook workbook1 = excelEng.Excel.Workbooks.Open(sFile2);

                // Each file is opened a second time here only so the header versions can be
                // compared.
                XlsReader r1 = new XlsReader(sFile1);
                XlsReader r2 = new XlsReader(sFile2);
                if (r1.Header.Version != r2.Header.Version) {
                    Console.WriteLine("Versions are not the same");
                    Console.WriteLine("Workbook1 = " + r1.Header.Version.ToString() + ", Workbook2 = " + r2.Header.Version.ToString());
                    return false;
                }
                r1.Close();
                r2.Close();
                r1.Dispose();
                r2.Dispose();


                //Gets the count of worksheets present in excel
                int count1 = workbook.Worksheets.Count;

                //Gets the count of worksheets present in excel
                int count2 = workbook1.Worksheets.Count;
                if (count1 != count2) {
                    Console.WriteLine("Number of sheets are different");
                    return false;
                }
                for (int i = 0; i < count1; i++) {
                    IWorksheet firstWorksheet = workbook.Worksheets[i];
                    IWorksheet secondWorksheet = workbook1.Worksheets[i];

                    if (!firstWorksheet.Name.Equals(secondWorksheet.Name)) {
                        Console.WriteLine("Sheets at position " + i + " have different names.");
                        return false;
                    }

                    // Checking the last row and column here, and the first row and column below,
                    // makes both used ranges cover the same rectangle. That lets the cell loop use
                    // only the first sheet's bounds.
                    if (firstWorksheet.UsedRange.LastColumn != secondWorksheet.UsedRange.LastColumn || firstWorksheet.UsedRange.LastRow != secondWorksheet.UsedRange.LastRow) {
                        Console.WriteLine("Sheets at position " + i + " differ in their last column or last row");
                        return false;
                    }

                    if (firstWorksheet.UsedRange.Rows.First().Row != secondWorksheet.UsedRange.Rows.First().Row || firstWorksheet.UsedRange.Columns.First().Column != secondWorksheet.UsedRange.Columns.First().Column) {
                        Console.WriteLine("Sheets at position " + i + " differ in their first column or first row");
                        return false;
                    }

                    // This walks every row and column of the used area, from its first to its last
                    // row and column.
                    for (int j = firstWorksheet.UsedRange.Row; j <= firstWorksheet.UsedRange.LastRow; j++) {

                        for (int k = firstWorksheet.UsedRange.Column; k <= firstWorksheet.UsedRange.LastColumn; k++) {
                            // Writes a trace line for each cell. The column number is joined
                            // directly to the value's type name with no separator.
                            Console.WriteLine("Sheet1cellVal =  col " + k + firstWorksheet.GetValueRowCol(j, k).GetType().ToString());
                            Console.WriteLine("Sheet2cellVal =  col " + k + secondWorksheet.GetValueRowCol(j, k).GetType().ToString());
                            if (!firstWorksheet.GetValueRowCol(j, k).GetType().Equals(secondWorksheet.GetValueRowCol(j, k).GetType())) {
                                Console.WriteLine("Sheets at position " + i + " and cell at (row,col) '" + j + "," + k + "' have different types.");
                                return false;
                            }
                            // Strings get an ordinal text comparison first, so a difference only
                            // in case reports its own message before the general value check.
                            if (firstWorksheet.GetValueRowCol(j, k).GetType().Equals(typeof(System.String))) {
                                if (!(string.Equals(firstWorksheet.GetText(j, k), secondWorksheet.GetText(j, k), StringComparison.Ordinal))) {
                                    Console.WriteLine("The casing are not the same");
                                    return false;
                                }
                            }
                            // The types already match, so Equals compares two boxed values of one
                            // type. For example, 1.0 and 1.0 as doubles are equal.
                            if (!firstWorksheet.GetValueRowCol(j, k).Equals(secondWorksheet.GetValueRowCol(j, k))) {
                                Console.WriteLine("Sheets at position " + i + " and cell at (row,col) '" + j + "," + k + "' have different values.");
                                return false;
                            }
                        }
                    }
                }

                //Closing the workbooks
                workbook.Close();
                workbook1.Close();
            }
            return true;
        }

    }
}
