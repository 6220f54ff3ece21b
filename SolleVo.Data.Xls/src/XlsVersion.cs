/*
 * Workbook versions as ints, with -1 for Unsupported.
 */
namespace SolleVo.Data.Xls
{
   public enum XlsVersion : int
   {
      Unsupported    = -1,

      Excel97to2003  =  0,
      /// <summary>
      /// Alias sharing value 0, so it equals Excel97to2003.
      /// </summary>
      XLS            =  0,

      Excel2007      =  1,
      XLSX           =  1,

      Excel2010      = 2,

      Excel2013      = 3,

      Excel2016      = 4,
   }
}
