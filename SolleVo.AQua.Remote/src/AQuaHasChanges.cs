namespace SolleVo.AQua.Remote
{
   /// <summary>
   /// Possible values for reporting whether the document has changes.
   /// </summary>
   /// <remarks>
   /// Internal use, used only when communicating with Web Service.
   /// Not used in Import or Export.
   /// May be used by other A-Qua applications to do GetInfo.
   /// </remarks>
   public enum AQuaHasChanges : int
   {
      /// <summary>
      /// The record has been deleted from this object.
      /// When used by the Web Service, the Import command will delete either the file
      /// record itself or the specified child record.
      /// </summary>
      Deleted = 4,

      /// <summary>
      /// The record is new. It is known to not be in the SQL database.
      /// When used by the Web Service, the Import command will add the indicated record.
      /// </summary>
      Added = 2,

      /// <summary>
      /// The record may have been modified. Attempt to update it when convenient, or
      /// replace with Deleted or None before submitting the document.
      /// </summary>
      /// <remarks>
      /// The record is not necessarily new or old; the program has not necessarily
      /// seen whether the record might exist in SQL. Import can create (with force)
      /// or update (if present). This value is safe but not recommended for efficiency.
      /// </remarks>
      Modified = 3,

      /// <summary>
      /// The record has not been modified.
      /// The given property or child record need not be included in an Import command.
      /// The Web Service will ignore any properties or child records marked as unmodified.
      /// The object itself may be removed.
      /// </summary>
      None = 1            // the record exists and has not been modified (not needed for import)
   };
}
