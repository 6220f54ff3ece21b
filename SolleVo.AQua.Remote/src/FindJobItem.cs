using System;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
	/// <summary>
	/// Container for an A-Qua FindJob result
	/// </summary>
    public class FindJobItem : IFindJobItem
	{
        /// <summary>
        /// Every scalar property is read fresh from this node on each access; no value is cached.
        /// </summary>
        private XmlNode mxnFindJob;
        /// <summary>
        /// Built once in the constructor, so FindJobFilesResults always returns the same instance,
        /// and changes to it persist across reads.
        /// </summary>
        private AQuaFindJobFiles moFindJobFiles;

        /// <summary>
        /// Initializes an instance of the FindJobItem class
        /// </summary>
        /// <param name="xnFindJobItem"> 
        ///     Xml node containing A-Qua FindJob result
        /// </param>
        /// <param name="xnlFindJobFiles"> 
        ///     Xml node containing one or more A-Qua FindJobFiles
        /// </param>
        public FindJobItem(XmlNode xnFindJobItem, XmlNodeList xnlFindJobFiles)
        {
            mxnFindJob = xnFindJobItem;
            // The file list is wrapped at construction time, unlike the scalar fields, which are
            // read lazily.
            moFindJobFiles = new AQuaFindJobFiles(xnlFindJobFiles);
        }
        /// <summary>
        /// Gets an int containing the JobID
        /// </summary>
        public int JobID
        {
            // Reads the same job_id that AQuaFindJobResults used to select this job's files.
            get { return XmlUtil.NodeIntVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":job_id"); }
        }
        /// <summary>
        /// Gets a string containing the name of the company this job belongs to
        /// </summary>
        public string Company
        {
            get { return XmlUtil.NodeStringVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":company"); }
        }
        /// <summary>
        /// Gets a string containing the partial JobCode
        /// </summary>
        public string JobCode
        {
            // Returns the text as given; it is not combined with anything else here.
            get { return XmlUtil.NodeStringVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":job_code"); }
        }
        /// <summary>
        /// Gets a string containing the JobName
        /// </summary>
        public string JobName
        {
            get { return XmlUtil.NodeStringVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":job_name"); }
        }
        /// <summary>
        /// Gets an int containing the JobStatusID
        /// </summary>
        public int JobStatID
        {
            // The numeric id and the JobStat text come from separate elements, so nothing here
            // keeps them consistent.
            get { return XmlUtil.NodeIntVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":job_stat_id"); }
        }
        
        /// <summary>
        /// Gets a string containing the JobStatus
        /// </summary>
        public string JobStat
        {
            get { return XmlUtil.NodeStringVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":job_stat"); }
        }
        /// <summary>
        /// Gets an int containing the RunStatusID
        /// </summary>
        public int RunStatID
        {
            get { return XmlUtil.NodeIntVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":run_stat_id"); }
        }
        /// <summary>
        /// Gets a string containing the RunStatus
        /// </summary>
        public string RunStat
        {
            get { return XmlUtil.NodeStringVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":run_stat"); }
        }
        /// <summary>
        /// Gets a string containing the Priority this job was set
        /// </summary>
        public string Priority
        {
            // Kept as a string, not parsed into a number, so any ordering or range is left to the
            // caller.
            get { return XmlUtil.NodeStringVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":priority"); }
        }
        /// <summary>
        /// Gets a boolean that indicates if the job should be run against
        /// CASS certification
        /// </summary>
        public bool DoCass
        {
            get { return XmlUtil.NodeBoolVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":do_cass"); }
        }
        /// <summary>
        /// Gets a boolean that indicates if the job should be run against
        /// COA certification
        /// </summary>
        public bool DoCoa
        {
            get { return XmlUtil.NodeBoolVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":do_coa"); }
        }
       /// <summary>
        /// Gets a boolean that indicates if a DSF report should be generated
        /// for the job
        /// </summary>
        public bool DoDsf
        {
            // The element name is dsf, not do_dsf as the other option flags are named; changing
            // the pattern breaks this lookup.
            get { return XmlUtil.NodeBoolVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":dsf"); }
        }
        /// <summary>
        /// Gets a boolean that indicates if the job should be run against
        /// match to address suppression files
        /// </summary>
        public bool DoMatch
        {
            get { return XmlUtil.NodeBoolVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":do_match"); }
        }
        /// <summary>
        /// Gets a boolean that indicates if the job should be run against
        /// suppression files
        /// </summary>
        public bool DoSuppress
        {
            get { return XmlUtil.NodeBoolVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":do_suppress"); }
        }
        /// <summary>
        /// Gets a boolean that indicates if the job should be run against
        /// certified mail seed generation
        /// </summary>
        public bool DoCertifiedMail
        {
            get { return XmlUtil.NodeBoolVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":do_certified_mail"); }
        }
        /// <summary>
        /// Gets a boolean that indicates if the job should be run against
        /// presort certification
        /// </summary>
        public bool DoPresort
        {
            get { return XmlUtil.NodeBoolVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":do_presort"); }
        }
        /// <summary>
        /// Gets a DateTime that indicates the date the job was modified
        /// </summary>
        public DateTime Modified
        {
            // Parsing and the fallback for a missing or bad date depend entirely on
            // XmlUtil.NodeDateVal.
            get { return XmlUtil.NodeDateVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":modified"); }
        }
        /// <summary>
        /// Gets a DateTime that indicates the job date
        /// </summary>
        public DateTime JobDate
        {
            get { return XmlUtil.NodeDateVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":job_date"); }
        }
        /// <summary>
        /// Gets a string that indicates the job date expression
        /// </summary>
        public string JobDateExpr
        {
            // Raw expression text, kept apart from the parsed JobDate; the two are not reconciled.
            get { return XmlUtil.NodeStringVal(mxnFindJob, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":job_date_expr"); }
        }
        /// <summary>
        /// Gets a AQuaFindJobFiles result
        /// </summary>
        public AQuaFindJobFiles FindJobFilesResults
        {
            get { return moFindJobFiles; }
        }
    }
}
