using System;

namespace SolleVo.Data.Xls
{
   /// <summary>
   /// Date and DateTime are separate values; DateValue accepts both.
   /// </summary>
   public enum XlsFieldType : int
   {
      Undefined      = 0, // XLS type not defined.

      Character      = 1, // Maps to XLS Character.
      Numeric        = 2, // Maps to XLS Number.  
      /// <summary>
      /// Cells of this type hold .NET bool values once read from a workbook.
      /// </summary>
      Boolean        = 3, // Maps to XLS Boolean type which is typically a True/False Character.

      Date           = 4, // Maps to XLS Date type.
      DateTime       = 8, // Maps to XLS date and time values.
   }
}
