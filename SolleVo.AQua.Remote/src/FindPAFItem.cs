/*
 * Represents one FindPAF entry from a response, together with the FindPAFLists entries that
 * AQuaFindPAF matched to it by pdoc_id. Scalar properties query the stored node with the findpafns
 * prefix on every read. The list collection, by contrast, is built once in the constructor, so its
 * set of entries is fixed from then on.
 */
using System;
using System.Xml;
using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    public class FindPAFItem
    {
        private XmlNode mxnFindPAF;
        /// <summary>
        /// Built in the constructor and never reassigned; a null node list gives an empty
        /// collection.
        /// </summary>
        private AQuaFindPAFLists moFindPAFLists;

        public FindPAFItem(XmlNode xnFindPAFItem, XmlNodeList xnlFindPAFLists)
        {
            mxnFindPAF = xnFindPAFItem;
            moFindPAFLists = new AQuaFindPAFLists(xnlFindPAFLists);
        }

        /// <summary>
        /// This is the same pdoc_id that AQuaFindPAF used to select the nodes behind
        /// FindPAFListsResults.
        /// </summary>
        public int PDocID
        {
            get { return XmlUtil.NodeIntVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pdoc_id", true); }
        }

        public bool CopyOnFile
        {
            get { return XmlUtil.NodeBoolVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":copyonfile", true); }
        }

        public string PAFName
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafname", true); }
        }

        public int PAFCompanyID
        {
            get { return XmlUtil.NodeIntVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":paf_company_id", true); }
        }

        public string PAFCompany
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafcompany", true); }
        }

        public string PAFCity
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafcity", true); }
        }

        public string PAFState
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafstate", true); }
        }

        public string PAFZIP
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafzip", true); }
        }

        /// <summary>
        /// PAFDate is read through NodeDateVal as a DateTime, which is a value type, so this never
        /// returns null.
        /// </summary>
        public DateTime PAFDate
        {
            get { return XmlUtil.NodeDateVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafdate", true); }
        }

        /// <summary>
        /// Both expiry values come back as strings, not as DateTime like PAFDate.
        /// </summary>
        public string DateExpire
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":date_expire", true); }
        }

        public string DateExpire2
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":date_expire2", true); }
        }

        public string LicenseeName
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAF, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":licensee_name", true); }
        }

        /// <summary>
        /// Returns the same instance each time, so an Add or Remove through it changes what later
        /// callers see.
        /// </summary>
        public AQuaFindPAFLists FindPAFListsResults
        {
            get { return moFindPAFLists; }
        }
    }
}
