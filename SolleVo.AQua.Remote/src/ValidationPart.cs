namespace SolleVo.AQua.Remote
{
   /// <summary>
   /// Specifies which part of a job's specification to validate, used with
   /// Validate() method.
   /// </summary>
   /// <remarks>
   /// Can be passed for Job or specific "focus" objects such as JobFile or
   /// JobProcess classes.
   /// </remarks>
   public enum ValidationPart : int
   {
      /// <summary>
      /// Validate everything about this job. This job should not be in pending.
      /// </summary>
      All = 0,

      /// <summary>
      /// Validate things dictated by spec fields. This job should not be in pending.
      /// </summary>
      Spec = 10,

      /// <summary>
      ///  Validate things dictated by file fields. This job should not be in pending.
      /// </summary>
      File = 20,

      /// <summary>
      ///  Validate things dictated by CASS. This job should be in pending.
      /// </summary>
      CASS = 30,

      /// <summary>
      /// Validate things dictated by COA. This job should be in pending.
      /// </summary>
      COA = 40,

      /// <summary>
      /// Validate things dictated by COA specification information. 
      /// This job should be in pending.
      /// </summary>
      COA_Spec = 41,
      /// <summary>
      /// Validate things dictated by COA PAF information. This job should be in pending.
      /// </summary>
      COA_PAF = 42,
      /// <summary>
      /// Validate things dictated by COA but in a disconnected way. Used primarily
      /// to see whether a passed-in list is available or not, usually with 
      /// check-before-upload pattern or intended for use by another job.
      /// This job should be in pending.
      /// </summary>
      COA_Disconnected = 43,

      /// <summary>
      /// Validate things dictated by DSF processes. This job should be in pending.
      /// </summary>
      DSF = 50,
      /// <summary>
      /// Validate things dictated by DSF specification information. This job should be
      /// in pending.
      /// </summary>
      DSF_Spec = 51,
      /// <summary>
      /// Validate things dictated by DSF PAF information. This job should be in pending.
      /// </summary>
      DSF_PAF = 52,

      /// <summary>
      /// Validate things dictated by Match Processing. This job should be in pending.
      /// </summary>
      Match = 60,

      /// <summary>
      /// Validate things dictated by Suppress. This job should be in pending.
      /// </summary>
      Suppress = 70,

      /// <summary>
      /// Validate things dictated by Certified Mail Processing (new in 2019).
      /// This job should be in Pending.
      /// </summary>
      CertifiedMail = 79,

      /// <summary>
      /// Validate things dictated by all Presort Processes. This job should be in pending.
      /// </summary>
      Presort = 80,

      /// <summary>
      /// Validate things dictated by presort general choices. This job should be in pending.
      /// </summary>
      Presort_General = 81,

      /// <summary>
      /// Validate things dictated by presort mailpiece choices. This job should be in pending.
      /// </summary>
      Presort_Mailpiece = 82,

      /// <summary>
      /// Validate things dictated by presort sort option choices. This job should be in pending.
      /// </summary>
      Presort_SortOptions = 83,

      /// <summary>
      /// Validate things dictated by periodicals presort choices. This job should be in pending.
      /// </summary>
      Presort_Periodicals = 84,

      /// <summary>
      /// Validate things dictated by presort MailDAT choices only. This job should be in pending.
      /// </summary>
      Presort_MailDat = 85,

      /// <summary>
      /// Validate things dictated by presort IMb choices only. This job should be in pending.
      /// </summary>
      Presort_IMB = 86,

      /// <summary>
      /// Validate things dictated by presort mailfacility choices only. This job should be in pending.
      /// </summary>
      Presort_MailFacility = 87,

      /// <summary>
      /// Validate things dictated by presort choices but in a disconnected fashion.
      /// Used primarily to see whether a presort is likely to succeed before uploading.
      /// </summary>
      Presort_Disconnected = 88
   };
}
