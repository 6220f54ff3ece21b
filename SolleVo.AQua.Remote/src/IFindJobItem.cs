using System;

namespace SolleVo.AQua.Remote
{
   /// <summary>
   /// Defines one job record returned by the result of a job search.
   /// </summary>
   /// <remarks>
   /// Used in search data entities as part of searching for jobs.
   /// 
   /// Some search options may not be available in all subclasses.
   /// 
   /// Restrictions:
   /// 
   /// Within the search:
   /// 
   /// The job date cannot be restricted relative to now.
   /// CASS, COA, or other processes are not directly filtered in a list box.
   /// Custom values and custom files are not directly filtered in a list box.
   /// 
   /// Companies that registered for more than one data source will not be able
   /// to select more than one data source at a time, but they can search for all
   /// of their jobs if no company is selected. That is, a company might have three
   /// companies, all of which use the format PJ nnnn, but the progression of
   /// numbers would go up to the next company. There is no means of picking
   /// which numbers to include or exclude.
   /// 
   /// </remarks>
   public interface IFindJobItem
   {
      /// <summary>
      /// AQJob ID for this job.
      /// </summary>
      /// <remarks>AQJob.JobID</remarks>
      int      JobID
      {
         // Key for the job; IFindJobFilesItem.JobID refers back to it.
         get;
      }

      /// <summary>
      /// Company for which the job was created.
      /// </summary>
      /// <remarks>AQJob.Company, varchar 60</remarks>
      string   Company
      {
         get;
      }

      /// <summary>
      /// Job Code. 
      /// </summary>
      /// <remarks>AQJob.JobCode, varchar 20.
      /// A very short job code, falls within same unique numbering as JobNo.
      /// Visible to customers, should be easy to interpret, should be short and
      /// understandable at a glance.</remarks>
      string JobCode
      {
         // Shares the job number sequence, so a job code is unique across companies that use the
         // same format.
         get;
      }


      /// <summary>
      /// Job Name. 
      /// </summary>
      /// <remarks>AQJob.name, varchar 30.
      /// This is the job name. 
      /// It has been used in the past to indicate the customer ID plus a spelled-out
      /// job code, and has been the default in the old QL-Pro systems.
      /// New software uses the new XM/XW jobs with XAS specs, and the names should be
      /// meaningful to the user's business process.
      /// </remarks>
      string   JobName
      {
         get;
      }

      /// <summary>
      /// Job status as integer.
      /// </summary>
      /// <remarks>AQJob.JobStat</remarks>
      int      JobStatID
      {
         // JobStatID and RunStatID are the values to compare; JobStat and RunStat are their
         // display text.
         get;
      }

      /// <summary>
      /// Job status text.
      /// </summary>
      /// <remarks>AdJob_RS.JOB_STAT, varchar 16</remarks>
      string   JobStat
      {
         get;
      }

      /// <summary>
      /// Run status as integer. 
      /// </summary>
      /// <remarks>AQJob.RunStat</remarks>
      int      RunStatID
      {
         get;
      }

      /// <summary>
      /// Run status text. 
      /// </summary>
      /// <remarks>AdJob_RS.RUN_STAT, varchar 16</remarks>
      string   RunStat
      {
         get;
      }

      /// <summary>
      /// Priority. 
      /// </summary>
      /// <remarks>AQJob.Priority, varchar 1. 
      /// Possible values "R", "Y", and "G" per ad_Constants (Remote)</remarks>
      string   Priority
      {
         // One character; expected values are "R", "Y" and "G", so compare as strings rather than
         // parse.
         get;
      }

      /// <summary>
      /// Returns the date+time when job was last modified.
      /// </summary>
      /// <remarks>
      /// SQL: adjob_rs.modified, datetime
      /// </remarks>
      DateTime Modified
      {
         // Time of last change, as distinct from JobDate, which is the creation time.
         get;
      }

      /// <summary>
      /// Arrived date.
      /// </summary>
      /// <remarks>AQJob.CreatedDatetime, datetime</remarks>
      DateTime JobDate
      {
         get;
      }

      /// <summary>
      /// Returns text telling how JobDate was computed.
      /// </summary>
      /// <remarks>
      /// SQL: Subquery on Priority.
      /// </remarks>
      string JobDateExpr
      {
         // Describes how JobDate was derived, for display; it is not a date value to parse.
         get;
      }

      /// <summary>
      /// Returns the matching job files for each file found.
      /// </summary>
      /// <remarks>
      /// Must use the overloaded FindJob method for this to be initialized and used.
      /// Only possible if CASS, COA, or Suppress are restricted in the search parameters.
      /// 
      /// SQL: aqfileid.fileid, aqfileid.description, aqfileid.filestat
      /// </remarks>
      AQuaFindJobFiles FindJobFilesResults
      {
         // Filled only by the overloaded FindJob search, and only when CASS, COA or Suppress is
         // restricted; otherwise callers should not rely on it.
         get;
      }
   }
}
