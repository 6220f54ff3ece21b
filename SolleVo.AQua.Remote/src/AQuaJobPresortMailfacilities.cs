using System;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
	/// <summary>	Manages all the Presort Mailfacility sections for the specified job.</summary>
	public class AQuaJobPresortMailfacilities
    {
        /// <summary>
        /// Rebuilt from the job XML after every add, so it wraps exactly the facility nodes that
        /// are currently in Job.gxdJob.
        /// </summary>
        private AQuaJobPresortMailfacilityItems moMailfacilityItems;
        /// <summary>
        /// Stays null until DeleteExistingFacilities records a block. The add methods use it to
        /// choose between placing the node with XmlUtil.InsertNode and inserting it directly after
        /// the old blocks.
        /// </summary>
        private XmlNode xnLastOldEp = null;

        /// <summary>
        /// Supplies both documents used here. gxdJob holds the live facility blocks, and gxdExample
        /// holds the template block that additions are cloned from.
        /// </summary>
        private AQuaJob Job;

		/// <summary> Constructor. </summary>
		/// <param name="CurrentJob">   The current job. </param>
        public AQuaJobPresortMailfacilities(AQuaJob CurrentJob)
        {
            Job = CurrentJob;
            // The items wrap the live job nodes, so the collection must be built before any
            // RemoveFacility call reads it.
            initAQuaJobPresortMailfacilities();
        }
		
		
		/// <summary> Initialise the AQua job presort mailfacilities. </summary>
        private void initAQuaJobPresortMailfacilities()
        {
            XmlNodeList xnlTemp = null;
            // With no JobPresortMailfacility element, an empty collection is still created, so
            // callers can read Count and MaxExistingEntryOrder, which stays 0.
            if (XmlUtil.IsNodeList(Job.gxdJob, "jobns", AQuaJob.gsNsURI, "/jobns:JobDS/jobns:JobPresortMailfacility", false, ref xnlTemp))
            {
                //  pass along the entire block and let the collection handle the parsing
                moMailfacilityItems = new AQuaJobPresortMailfacilityItems(xnlTemp);
            }
            else {
                //  handle the (hopefully rare) situation of no facilities
                moMailfacilityItems = new AQuaJobPresortMailfacilityItems();
            }
        }

		/// <summary>
		///     Sets all existing mailfacility sections to show that they've been deleted. This is used
		///     when the existing facility content is to be replaced with new content.
		/// </summary>
        public void DeleteExistingFacilities()
        {
            XmlNodeList xnlMailfacilities = null;
            XmlNode xnHasChanges = null;
            // The leading colon lets this be appended to the "./@jobns" prefix, giving
            // "./@jobns:hasChanges".
            string strHasChangesXPath = ":hasChanges";
            if (XmlUtil.IsNodeList(Job.gxdJob, "jobns", AQuaJob.gsNsURI, "/jobns:JobDS/jobns:JobPresortMailfacility", false, ref xnlMailfacilities))
            {
                // Every block that carries a hasChanges attribute is marked, including blocks
                // already marked added. The last block is recorded only when the final block in
                // document order has the attribute; otherwise later additions go through
                // InsertNode.
                for (int i = 0; i <= xnlMailfacilities.Count - 1; i++)
                {
                    if (XmlUtil.IsNode(xnlMailfacilities.Item(i), "jobns", AQuaJob.gsNsURI, "./@jobns" + strHasChangesXPath, false, ref xnHasChanges))
                    {
                        //  mark the entire block as "deleted"
                        XmlUtil.SetNodeVal("deleted", ref xnHasChanges);
                        //  keep track of the last old block so we can insert new blocks after them
                        if (i == xnlMailfacilities.Count - 1)
                            xnLastOldEp = xnlMailfacilities.Item(i);
                    }
                }
            }
        }

		/// <summary>
		///     Adds a new Mailfacility section by cloning an existing section and replacing the
		///     values as they are entered so that our xml stays well formed.
		/// </summary>
		/// <param name="iJobID">                   The Job identifier. </param>
		/// <param name="iPresortMailfacilityId">   Identifier for the presort mailfacility. </param>
		/// <param name="iPresortID">               Identifier for the presort. </param>
		/// <param name="iMailFacilityId">          Identifier for the mail facility. </param>
		/// <param name="iDiscountId">              Identifier for the discount. </param>
		/// <param name="iEntryOrder">              The entry order. </param>
        public void AddFacility(int iJobID, int iPresortMailfacilityId, int iPresortID, int iMailFacilityId, int iDiscountId, int iEntryOrder)
        {
            System.Xml.XmlNode xnNewMailfacilityEp = null;
            System.Xml.XmlNode xnExampleEp = null;

            // This is compared against LocalName, so the template attribute is found whatever
            // prefix it carries.
            string strHasChangesAttrib = "hasChanges";
            // With no template block in gxdExample, nothing is added, no error is raised, and the
            // collection is not rebuilt.
            if (XmlUtil.IsNode(Job.gxdExample, "jobns", AQuaJob.gsNsURI, "/jobns:JobDS/jobns:JobPresortMailfacility", false, ref xnExampleEp))
            {
                //  create a new job element 
                xnNewMailfacilityEp = xnExampleEp.Clone();

                System.Xml.XmlNode xnAttribute = null;
                int i = 0;
                //  the new job has a hasChanges attribute - loop through the attributes until you find it
                for (i = 0; i <= xnNewMailfacilityEp.Attributes.Count - 1; i++)
                {
                    xnAttribute = xnNewMailfacilityEp.Attributes.Item(i);
                    //  when we find it, set it to "added"
                    if (xnAttribute.LocalName == strHasChangesAttrib)
                    {
                        XmlUtil.SetNodeVal("added", ref xnAttribute);
                        break;
                    }
                }
                //  loop until you find all nodes and then replace their content with the actual values
                for (i = 0; i <= xnNewMailfacilityEp.ChildNodes.Count - 1; i++)
                {
                    xnAttribute = xnNewMailfacilityEp.ChildNodes.Item(i);
                    switch (xnAttribute.LocalName.ToLower())
                    {
                        case "job_id":
                            XmlUtil.SetNodeVal(iJobID, ref xnAttribute);
                            break;
                        case "presort_mailfacility_id":
                            XmlUtil.SetNodeVal(iPresortMailfacilityId, ref xnAttribute);
                            break;
                        case "presort_id":
                            XmlUtil.SetNodeVal(iPresortID, ref xnAttribute);
                            break;
                        case "mailfacility_id":
                            XmlUtil.SetNodeVal(iMailFacilityId, ref xnAttribute);
                            break;
                        case "mailfacilitydiscount_id":
                            XmlUtil.SetNodeVal(iDiscountId, ref xnAttribute);
                            break;
                        case "blockorder":
                            XmlUtil.SetNodeVal(iEntryOrder, ref xnAttribute);
                            break;
                        case "modified":
                            // Local time is written, not UTC.
                            XmlUtil.SetNodeVal(DateTime.Now, ref xnAttribute);
                            break;
                    }
                }
                //  remove child nodes that aren't needed on a new job
                AQuaJob.RemoveChildNodes(ref xnNewMailfacilityEp, new string[] { "override_mailfacilitydiscount_id", "override_range", "file_stat_id", "entry_name", "entry_city", "entry_state", "entry_zip", "discount"});
                //  if there were no existing content blocks, then insert the node
                if (XmlUtil.IsNodeNull(xnLastOldEp))
                    XmlUtil.InsertNode(ref Job.gxdJob, Job.gxdExample, "/jobns:JobDS/jobns:JobPresortMailfacility", "/jobns:JobDS", true, xnNewMailfacilityEp);
                else
                    //  otherwise insert this new node after the last existing node
                    xnLastOldEp.ParentNode.InsertAfter(Job.gxdJob.ImportNode(xnNewMailfacilityEp, true), xnLastOldEp);

                //  reinit our existing blocks
                initAQuaJobPresortMailfacilities();
            }
        }

		/// <summary>
		///     Adds a new Mailfacility section by cloning an existing section and replacing the
		///     values as they are entered so that our xml stays well formed.
		/// </summary>
		/// <param name="iJobID">                           The Job identifier. </param>
		/// <param name="iPresortMailfacilityId">           Identifier for the presort mailfacility. </param>
		/// <param name="iPresortID">                       Identifier for the presort. </param>
		/// <param name="iMailFacilityId">                  Identifier for the mail facility. </param>
		/// <param name="iDiscountId">                      Identifier for the discount. </param>
		/// <param name="iEntryOrder">                      The entry order. </param>
		/// <param name="iOverrideMailfacilityDiscountId">  Identifier for the override mailfacility
		/// 												discount. </param>
		/// <param name="sOverrideRange">                   The override range. </param>
		/// <param name="sEntryName">                       Name of the entry. </param>
		/// <param name="sEntryCity">                       The entry city. </param>
		/// <param name="sEntryState">                      State of the entry. </param>
		/// <param name="sEntryZIP">                        The entry zip. </param>
		/// <param name="sDiscount">                        The discount. </param>
        public void AddFacility(int iJobID, int iPresortMailfacilityId, int iPresortID, int iMailFacilityId, int iDiscountId, int iEntryOrder, int iOverrideMailfacilityDiscountId, string sOverrideRange, string sEntryName, string sEntryCity, string sEntryState, string sEntryZIP, string sDiscount)
        {
            System.Xml.XmlNode xnNewMailfacilityEp = null;
            System.Xml.XmlNode xnExampleEp = null;

            string strHasChangesAttrib = "hasChanges";
            // The same template rule applies: with no template block, nothing is added and the
            // collection is not rebuilt.
            if (XmlUtil.IsNode(Job.gxdExample, "jobns", AQuaJob.gsNsURI, "/jobns:JobDS/jobns:JobPresortMailfacility", false, ref xnExampleEp))
            {
                //  create a new job element 
                xnNewMailfacilityEp = xnExampleEp.Clone();

                System.Xml.XmlNode xnAttribute = null;
                int i = 0;
                //  the new job has a hasChanges attribute - loop through the attributes until you find it
                for (i = 0; i <= xnNewMailfacilityEp.Attributes.Count - 1; i++)
                {
                    xnAttribute = xnNewMailfacilityEp.Attributes.Item(i);
                    //  when we find it, set it to "added"
                    if (xnAttribute.LocalName == strHasChangesAttrib)
                    {
                        XmlUtil.SetNodeVal("added", ref xnAttribute);
                        break;
                    }
                }
                //  loop until you find all nodes and then replace their content with the actual values
                for (i = 0; i <= xnNewMailfacilityEp.ChildNodes.Count - 1; i++)
                {
                    xnAttribute = xnNewMailfacilityEp.ChildNodes.Item(i);
                    switch (xnAttribute.LocalName.ToLower())
                    {
                        case "job_id":
                            XmlUtil.SetNodeVal(iJobID, ref xnAttribute);
                            break;
                        case "presort_mailfacility_id":
                            XmlUtil.SetNodeVal(iPresortMailfacilityId, ref xnAttribute);
                            break;
                        case "presort_id":
                            XmlUtil.SetNodeVal(iPresortID, ref xnAttribute);
                            break;
                        case "mailfacility_id":
                            XmlUtil.SetNodeVal(iMailFacilityId, ref xnAttribute);
                            break;
                        case "mailfacilitydiscount_id":
                            XmlUtil.SetNodeVal(iDiscountId, ref xnAttribute);
                            break;
                        case "blockorder":
                            XmlUtil.SetNodeVal(iEntryOrder, ref xnAttribute);
                            break;
                        case "modified":
                            XmlUtil.SetNodeVal(System.DateTime.Now, ref xnAttribute);
                            break;
                    }
                }
                //  set the additional details of a general facility
                string strNodeName, strXPath;
                strNodeName = "";
                strXPath = "";
                strNodeName = "override_mailfacilitydiscount_id";
                strXPath = XmlUtil.XPathReplacePrefix("./" + strNodeName, "jobns");
                if (XmlUtil.IsNode(xnNewMailfacilityEp, "jobns", AQuaJob.gsNsURI, strXPath, false, ref xnAttribute))
                {
                    XmlUtil.SetNodeVal(iOverrideMailfacilityDiscountId, ref xnAttribute);
                }
                strNodeName = "override_range";
                strXPath = XmlUtil.XPathReplacePrefix("./" + strNodeName, "jobns");
                if (XmlUtil.IsNode(xnNewMailfacilityEp, "jobns", AQuaJob.gsNsURI, strXPath, false, ref xnAttribute))
                {
                    XmlUtil.SetNodeVal(sOverrideRange, ref xnAttribute);
                }
                strNodeName = "entry_name";
                strXPath = XmlUtil.XPathReplacePrefix("./" + strNodeName, "jobns");
                if (XmlUtil.IsNode(xnNewMailfacilityEp, "jobns", AQuaJob.gsNsURI, strXPath, false, ref xnAttribute))
                {
                    XmlUtil.SetNodeVal(sEntryName, ref xnAttribute);
                }
                strNodeName = "entry_city";
                strXPath = XmlUtil.XPathReplacePrefix("./" + strNodeName, "jobns");
                if (XmlUtil.IsNode(xnNewMailfacilityEp, "jobns", AQuaJob.gsNsURI, strXPath, false, ref xnAttribute))
                {
                    XmlUtil.SetNodeVal(sEntryCity, ref xnAttribute);
                }
                strNodeName = "entry_state";
                strXPath = XmlUtil.XPathReplacePrefix("./" + strNodeName, "jobns");
                if (XmlUtil.IsNode(xnNewMailfacilityEp, "jobns", AQuaJob.gsNsURI, strXPath, false, ref xnAttribute))
                {
                    XmlUtil.SetNodeVal(sEntryState, ref xnAttribute);
                }
                strNodeName = "entry_zip";
                strXPath = XmlUtil.XPathReplacePrefix("./" + strNodeName, "jobns");
                if (XmlUtil.IsNode(xnNewMailfacilityEp, "jobns", AQuaJob.gsNsURI, strXPath, false, ref xnAttribute))
                {
                    XmlUtil.SetNodeVal(sEntryZIP, ref xnAttribute);
                }
                strNodeName = "discount";
                strXPath = XmlUtil.XPathReplacePrefix("./" + strNodeName, "jobns");
                if (XmlUtil.IsNode(xnNewMailfacilityEp, "jobns", AQuaJob.gsNsURI, strXPath, false, ref xnAttribute))
                {
                    XmlUtil.SetNodeVal(sDiscount, ref xnAttribute);
                }

                //  if there were no existing content blocks, then insert the node
                if (XmlUtil.IsNodeNull(xnLastOldEp))
                    XmlUtil.InsertNode(ref Job.gxdJob, Job.gxdExample, "/jobns:JobDS/jobns:JobPresortMailfacility", true, xnNewMailfacilityEp);
                else
                    //  otherwise insert this new node after the last existing node
                    xnLastOldEp.ParentNode.InsertAfter(Job.gxdJob.ImportNode(xnNewMailfacilityEp, true), xnLastOldEp);

                //  reinit our existing blocks
                initAQuaJobPresortMailfacilities();
            }
        }

		/// <summary> Removes a facility. </summary>
		/// <param name="iPresortMailfacilityId">   Identifier for the presort mailfacility. </param>
		/// <param name="iMailFacilityId">          Identifier for the mail facility. </param>
		/// <param name="iDiscountId">              Identifier for the discount. </param>
        public void RemoveFacility(int iPresortMailfacilityId, int iMailFacilityId, int iDiscountId)
        {
            // Matching uses only the facility and discount IDs, and presort_mailfacility_id is not
            // compared, so every entry with that pair is handled.
            for(int i = 0; i < moMailfacilityItems.Count; i++)
            {
                if (moMailfacilityItems[i].MailfacilityId == iMailFacilityId && moMailfacilityItems[i].MailfacilitydiscountId == iDiscountId)
                {
                    // An ID below 1 means the block was never saved, so it is removed outright.
                    // Saved blocks stay in place and are marked deleted so the save can process
                    // them.
                    if (moMailfacilityItems[i].PresortMailfacilityId < 1)
                    {
                        //  if no existing recid, delete it from our collection and the xml
                        RemoveFacilityXml(moMailfacilityItems[i].PresortMailfacilityId, moMailfacilityItems[i].MailfacilityId, moMailfacilityItems[i].MailfacilitydiscountId);
                        moMailfacilityItems.RemoveAt(i);
                    }
                    else
                    {
                        //  otherwise, mark the entire block as deleted
                        moMailfacilityItems[i].HasChanges = AQuaHasChanges.Deleted;
                    }
                }
            }
        }

		/// <summary> Removes the facility. </summary>
		/// <param name="oMailfacilityItem">    The mailfacility item. </param>
        public void RemoveFacility(AQuaJobPresortMailfacilityItem oMailfacilityItem)
        {
            for (int i = 0; i < moMailfacilityItems.Count; i++)
            {
                // Matching is by reference identity, not by equal IDs, so only this exact object
                // is affected.
                if (ReferenceEquals(moMailfacilityItems[i], oMailfacilityItem))
                {
                    if (oMailfacilityItem.PresortMailfacilityId < 1)
                    {
                        RemoveFacilityXml(oMailfacilityItem.PresortMailfacilityId, oMailfacilityItem.MailfacilityId, oMailfacilityItem.MailfacilitydiscountId);
                        moMailfacilityItems.RemoveAt(i);
                    }
                    else
                    {
                        moMailfacilityItems[i].HasChanges = AQuaHasChanges.Deleted;
                    }
                }
            }
        }

		/// <summary> Removes the facility xml. </summary>
		/// <param name="iPresortMailfacilityId">   Identifier for the presort mailfacility. </param>
		/// <param name="iMailFacilityId">          Identifier for the mail facility. </param>
		/// <param name="iDiscountId">              Identifier for the discount. </param>
        private void RemoveFacilityXml(int iPresortMailfacilityId, int iMailFacilityId, int iDiscountId)
        {
            XmlNode xnMailfacilityItem = null;
            // This selects the first block matching all three IDs, and nothing happens if none
            // match. The IDs are ints, so ToString puts plain digits into the XPath predicate.
            if (XmlUtil.IsNode(Job.gxdJob, "jobns", AQuaJob.gsNsURI, "/jobns:JobDS/jobns:JobPresortMailfacility" + "[jobns:presort_mailfacility_id=" + iPresortMailfacilityId.ToString() + " and jobns:mailfacility_id=" + iMailFacilityId.ToString() + " and jobns:mailfacilitydiscount_id=" + iDiscountId.ToString() + "]", true, ref xnMailfacilityItem))
            {
                // Only the XML node is removed here; the caller removes the collection entry.
                xnMailfacilityItem.ParentNode.RemoveChild(xnMailfacilityItem);
            }
        }

		/// <summary> Gets the mailfacility items. </summary>
		/// <value> The mailfacility items. </value>
        public AQuaJobPresortMailfacilityItems MailfacilityItems
        {
            // This returns the live collection. It is replaced on every add, so references held
            // across AddFacility no longer track the job.
            get { return moMailfacilityItems;}
        }
    }
}
