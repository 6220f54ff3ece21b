/*
 * Wraps one result item of a PAF list search and reads its child elements on demand through
 * XmlUtil, in the same way as the flat PAF wrapper but with list and expiry fields. It has no
 * namespace fields of its own and builds every expression from AQuaFindPAF's internal prefix and
 * URI. The item node must therefore use that namespace, and any change to those fields changes
 * every lookup here.
 */
using System;
using System.Xml;
using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    public class FindPAFListsItem
    {
        /// <summary>
        /// Reference to the item element; the constructor assigns it without checks and nothing
        /// else changes it.
        /// </summary>
        private XmlNode mxnFindPAFLists;

        public FindPAFListsItem(XmlNode xnFindPAFListsItem)
        {
            mxnFindPAFLists = xnFindPAFListsItem;
        }

        /// <summary>
        /// Produces ".//" plus AQuaFindPAF's prefix plus ":pdoc_id", which matches that element at
        /// any depth under the item.
        /// </summary>
        public int PDocID
        {
            get { return XmlUtil.NodeIntVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pdoc_id", true); }
        }

        public string PAFName
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafname", true); }
        }

        public string PAFCompany
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafcompany", true); }
        }

        public DateTime PAFDate
        {
            get { return XmlUtil.NodeDateVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":pafdate", true); }
        }

        /// <summary>
        /// Returned as raw text, unlike PAFDate, which goes through NodeDateVal, so callers must
        /// parse the expiry date themselves.
        /// </summary>
        public string DateExpire
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":date_expire", true); }
        }

        /// <summary>
        /// The second expiry value, also returned as unparsed text.
        /// </summary>
        public string DateExpire2
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":date_expire2", true); }
        }

        /// <summary>
        /// ListID and Frequency are, with PDocID, the int fields; their conversion happens inside
        /// NodeIntVal.
        /// </summary>
        public int ListID
        {
            get { return XmlUtil.NodeIntVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":list_id", true); }
        }

        public string ListCode
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":list_code", true); }
        }

        public string ListName
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":list_name", true); }
        }

        public int Frequency
        {
            get { return XmlUtil.NodeIntVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":frequency", true); }
        }

        public string BALACompanyList
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":bala_company_list", true); }
        }

        public string VendorDesc
        {
            get { return XmlUtil.NodeStringVal(mxnFindPAFLists, AQuaFindPAF.gsNsPrefix, AQuaFindPAF.gsNsURI, ".//" + AQuaFindPAF.gsNsPrefix + ":vendor_desc", true); }
        }
    }
}
