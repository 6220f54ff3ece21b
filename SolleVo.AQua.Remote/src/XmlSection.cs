namespace SolleVo.AQua.Remote
{
   /// <summary>
   /// Identifies the section type, when writing XML or reading XML data.
   /// </summary>
   /// <remarks>
   /// Internal use, used between AQjob and ADxJobDatareader.
   /// </remarks>
   internal enum XmlSection : int
   {
      /// <summary>
      /// Undefined value
      /// </summary>
      Undefined = 0,

      /// <summary>
      /// In job element
      /// </summary>
      Job = XmlSection.JobBase,

      /// <summary>
      /// in job element, but only those items joined to aqjob.
      /// Used when looking for all the jobs available in Remote System Retrieve.
      /// </summary>
      JobBase = 1,

      /// <summary>
      /// in jobpayment element
      /// </summary>
      JobPayment = 2,

      /// <summary>
      /// in jobspec element
      /// </summary>
      JobSpec = 3,

      /// <summary>
      /// in jobfile element
      /// </summary>
      JobFile = 4,

      /// <summary>
      /// in jobfilepaf element
      /// </summary>
      JobFilePAF = 5,

      /// <summary>
      /// in jobcass element
      /// </summary>
      JobCASS = 6,

      /// <summary>
      /// in jobcoa element
      /// </summary>
      JobCOA = 7,

      /// <summary>
      /// in jobmatch element
      /// </summary>
      JobMatch = 8,

      /// <summary>
      /// in jobsuppress element
      /// </summary>
      JobSuppress = 9,

      /// <summary>
      /// in jobtele element
      /// </summary>
      JobTele = 10,

      /// <summary>
      /// in jobcertifiedmail element
      /// </summary>
      JobCertifiedMail = 11,

      /// <summary>
      /// in jobpresort element
      /// </summary>
      JobPresort = 12,

      /// <summary>
      /// in jobpresortmailfacility element
      /// </summary>
      JobPresortMailFacility = 13,

      /// <summary>
      /// in joblabel element
      /// </summary>
      JobLabel = 14
   };
}
