/*
 * Three header row choices as ints; default zero is NoHeaderRow.
 */
namespace SolleVo.Data.Xls
{
   public enum XlsHeaderRowOption : int
   {
      NoHeaderRow = 0,
      SkipHeaderRow = 1,
      LoadHeaderRowFieldNames = 2
   }
}
