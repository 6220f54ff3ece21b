using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
	/// <summary>
	/// Container for an A-Qua FindJobFiles result
	/// </summary>
    public class FindJobFilesItem : IFindJobFilesItem
	{
        private XmlNode mxnFindJobFiles;

        /// <summary>
        /// Initializes an instance of the FindJobFilesItem class
        /// </summary>
        /// <param name="xnFindJobFilesItem"> 
        ///     Xml node containing A-Qua FindJobFiles result
        /// </param>
        public FindJobFilesItem(XmlNode xnFindJobFilesItem)
        {
            // Reads reuse the FindJob namespace, so file records must sit under that same URI.
            mxnFindJobFiles = xnFindJobFilesItem;
        }
        /// <summary>
        /// Gets an int containing the JobID
        /// </summary>
        public int JobID
        {
            // This job_id must equal the parent job's id, because that is the key the records were
            // selected on.
            get { return XmlUtil.NodeIntVal(mxnFindJobFiles, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":job_id"); }
        }
        /// <summary>
        /// Gets an int containing the FileID
        /// </summary>
        public int FileID
        {
            get { return XmlUtil.NodeIntVal(mxnFindJobFiles, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":file_id"); }
        }
        /// <summary>
        /// Gets a string containing the Description
        /// </summary>
        public string Description
        {
            get { return XmlUtil.NodeStringVal(mxnFindJobFiles, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":description"); }
        }
        /// <summary>
        /// Gets a string containing the FileStatus
        /// </summary>
        public string FileStat
        {
            get { return XmlUtil.NodeStringVal(mxnFindJobFiles, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":file_stat"); }
        }
        /// <summary>
        /// Gets an int containing the FileStatusID
        /// </summary>
        public int FileStatID
        {
            get { return XmlUtil.NodeIntVal(mxnFindJobFiles, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":file_stat_id"); }
        }
        /// <summary>
        /// Gets a boolean indicating whether this job file is awaiting cancellation
        /// </summary>
        public bool AwaitingCancel
        {
            // Missing or unparseable values resolve according to XmlUtil.NodeBoolVal.
            get { return XmlUtil.NodeBoolVal(mxnFindJobFiles, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":awaiting_cancel"); }
        }
        /// <summary>
        /// Gets a string containing the RemoteFileName
        /// </summary>
        public string RemoteFilename
        {
            get { return XmlUtil.NodeStringVal(mxnFindJobFiles, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":remote_filename"); }
        }
        /// <summary>
        /// Gets an int containing the Actual Quantity of the mail pieces uploaded
        /// </summary>
        public int ActualQuantity
        {
            // A count of uploaded mail pieces, read as an int, so a value beyond int range cannot
            // be represented.
            get { return XmlUtil.NodeIntVal(mxnFindJobFiles, AQuaFindJobResults.gsNsPrefix, AQuaFindJobResults.gsNsURI, ".//" + AQuaFindJobResults.gsNsPrefix + ":actual_quantity"); }
        }
    }
}
