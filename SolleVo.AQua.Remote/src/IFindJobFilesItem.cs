namespace SolleVo.AQua.Remote
{
   /// <summary>
   /// Describes one record returned by a Find Job Files search.
   /// </summary>
   /// <remarks>
   /// Used in search data entities as part of searching for job files.
   /// Abstract interface.
   /// 
   /// Note that there are no set-ting methods in this interface.
   /// The variable IDs must be accessible via Web Service and the classes that inherit
   /// this this interface must be making the calls.
   /// </remarks>
   public interface IFindJobFilesItem
   {
      /// <summary>
      /// AQJobID.
      /// </summary>
      int JobID
      {
         // Get-only; implementations fill this from service results instead of letting callers set
         // it.
         get;
      }

      /// <summary>
      /// File ID for this file.
      /// </summary>
      /// <remarks>AQFileID.FileID, integer</remarks>
      int FileID
      {
         get;
      }

      /// <summary>
      /// Job File Description.
      /// </summary>
      /// <remarks>AQFileID.Description, varchar 60</remarks>
      string Description
      {
         get;
      }

      /// <summary>
      /// Job File status text.
      /// </summary>
      /// <remarks>AdFile_RS.FILE_STAT, varchar 16.
      /// This field will be ignored when searching.
      /// </remarks>
      string FileStat
      {
         // Text is for display only and is ignored in searches, so filter on FileStatID instead.
         get;
      }

      /// <summary>
      /// Job File status as integer. 
      /// </summary>
      /// <remarks>AQFileID.FileStat, integer</remarks>
      int FileStatID
      {
         get;
      }

      /// <summary>
      /// If true, the job has been cancelled; otherwise not. User has confirmed the cancel.
      /// </summary>
      /// <remarks>AQFileID.AwaitingCancel, tinyint</remarks>
      bool AwaitingCancel
      {
         // Stored as tinyint and exposed as bool, so any nonzero stored value reads as true.
         get;
      }

      /// <summary>
      /// Remote Filename is used and only used if a file was transferred through Remote Upload.
      /// If the file was handed to our offices by any other route, this should be left empty.
      /// If a file is switched from Remote Upload to Manual, change this to empty.
      /// </summary>
      /// <remarks>AdFile_RS.REMOTE_FILENAME, varchar 128</remarks>
      string RemoteFilename
      {
         // Empty for files delivered by any route other than remote upload, so callers must handle
         // an empty string here.
         get;
      }

      /// <summary>
      /// Actual quantity. 
      /// </summary>
      /// <remarks>AQFileID.ActualQuantity, integer</remarks>
      int ActualQuantity
      {
         // This is the counted quantity, unlike the job's estimated quantity.
         get;
      }
   }
}
