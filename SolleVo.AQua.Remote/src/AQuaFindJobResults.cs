using System.Collections;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
	/// <summary>
	/// Represents the A-Qua FindJobResults collection
	/// </summary>
	public class AQuaFindJobResults : CollectionBase
	{
        /// <summary>
        /// The prefix to use for the FindJob XML namespace
        /// </summary>
        internal static string gsNsPrefix = "findjobns";
        /// <summary>
        /// The A-Qua XML namespace URI for the FindJob
        /// </summary>
        internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/FindJob-1.1";

        /// <summary>
        /// Initializes an instance of the AQuaFindJobResults class
        /// </summary>
        /// <param name="xnFindJob"> 
        ///     Xml node containing one or more A-Qua FindJob result calls
        /// </param>
        public AQuaFindJobResults(XmlNode xnFindJob)
        {
            // Requires at least one child node; otherwise the collection stays empty.
            if (xnFindJob != null && xnFindJob.ChildNodes.Count > 0)
            {
                XmlNodeList xnlFindJobResults = XmlUtil.NodeLists(xnFindJob, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":FindJob");
                for (int i = 0; i < xnlFindJobResults.Count; i++)
                {
                    // The job_id from each FindJob element links it to its file records.
                    int iJobID = XmlUtil.NodeIntVal(xnlFindJobResults.Item(i), gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":job_id");
                    // Builds a predicate on the numeric id, e.g. job 42 gives
                    // .//findjobns:FindJobFiles[findjobns:job_id=42]; the files are looked up over
                    // the whole reply node, not inside the job element.
                    string sJobXPath = ".//" + gsNsPrefix + ":FindJobFiles" + "[" + gsNsPrefix + ":job_id=" + iJobID + "]";
                    // A job with no matching FindJobFiles gets an empty node list, so its file
                    // collection is empty rather than null.
                    XmlNodeList xnlFindJobFiles = XmlUtil.NodeLists(xnFindJob, gsNsPrefix, gsNsURI, sJobXPath);
                    // Two FindJob entries sharing one job_id would both get the same file set.
                    this.Add(new FindJobItem(xnlFindJobResults.Item(i), xnlFindJobFiles));
                }
            }
        }

        /// <summary>
        /// Adds a FindJobResults item to the list.
        /// </summary>
        /// <param name="oFindJobItem"> 
        /// An instance of the FindJobItem class 
        /// representing a A-Qua FindJobResults response
        /// </param>
        /// <returns>The FindJobItem added to the list.</returns>
        public FindJobItem Add(FindJobItem oFindJobItem)
        {
            List.Add(oFindJobItem);
            return oFindJobItem;
        }
        /// <summary>
        /// Removes a FindJobItem from the list.
        /// </summary>
        /// <param name="oFindJobItem"> 
        /// An instance of the FindJobItem class 
        /// representing a A-Qua FindJobResults response
        /// </param>
        public void Remove(FindJobItem oFindJobItem)
        {
            List.Remove(oFindJobItem);
        }
        /// <summary>
        /// Gets or sets the item stored at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to get or set.</param>
        public FindJobItem this[int index]
        {
            get { return ((FindJobItem)(List[index])); }
            set { List[index] = value; }
        }
	}
}
