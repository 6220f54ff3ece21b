namespace SolleVo.Data.Xls
{
   /// <summary>
   /// Result codes for a conversion run; the values are numeric codes, not sequential.
   /// </summary>
   public enum ConvertReturnCodes : int
   {
      Success = 0,                  // SUCCESS

      GenericFailure = 1,           // Error with no further details

      FileIO = 100,                 // Could not create output file due to some reason, such as output path not existing, invalid file name, insufficient privileges.

      XLSUnsupportedFileFormat = 113
   }
}
