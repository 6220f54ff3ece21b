namespace SolleVo.AQua.Remote
{
   /// <summary>
   /// Possible values for validation status.
   /// </summary>
   /// <remarks>
   /// Internal use, used as part of child of GetInfo and as parent of Import. Both direction.
   /// </remarks>
   public enum AQuaValidationStatus : int
   {
      /// <summary>
      /// Values rise with severity from Valid at 1 to Error at 4; Undefined is 0, the default of an
      /// unset field of this type.
      /// </summary>
      Undefined = 0,
      Valid = 1,
      Informational = 2,
      Warning = 3,
      Error = 4
   };
}
