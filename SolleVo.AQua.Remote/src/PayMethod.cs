using System.Collections;
using System.Web.Services;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote {
    /// <summary>
    /// Collection class for Pay Methods
    /// </summary>
	public class AQuaPayMethod : CollectionBase {
        internal static string gsNsPrefix = "payns";
        internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/PayMethod-draft-1.0";

        /// <summary>
        /// Constructor for collection
        /// </summary>
        public AQuaPayMethod(XmlNode xnPayMethod) {
            // A null node or one without children leaves the collection empty instead of failing,
            // so callers can pass a missing reply section.
            if (xnPayMethod != null && xnPayMethod.ChildNodes.Count > 0) {
                // Both the prefix and its URI are passed because XPath cannot match namespaced
                // elements by local name alone, and the prefix in the query must be the one bound
                // to that URI.
                XmlNodeList xnlPayMethods = XmlUtil.NodeLists(xnPayMethod, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":PayMethodOptions", true);

                // Items are added in document order, so index 0 is the first PayMethodOptions
                // element found beneath the node.
                for (int i = 0; i < xnlPayMethods.Count; i++) {
                    Add(new PayMethodItem(xnlPayMethods.Item(i)));
                }
            }
        }

        /// <summary>
        /// Add a pay method to collection
        /// </summary>
        /// <param name="oPayMethodItem"></param>
        /// <returns>Item that was added to collection</returns>
        public PayMethodItem Add(PayMethodItem oPayMethodItem) {
            List.Add(oPayMethodItem);
            return oPayMethodItem;
        }

        /// <summary>
        /// Remove an item from collection
        /// </summary>
        /// <param name="oPayMethodItem">item to be removed</param>
        public void Remove(PayMethodItem oPayMethodItem) {
            List.Remove(oPayMethodItem);
        }

        /// <summary>
        /// Indexer for collection items
        /// </summary>
        public PayMethodItem this[int index] {
            get { return (PayMethodItem)List[index]; }
            set { List[index] = value; }
        }
    }

    /// <summary>
    /// Class for pay method items returned by WS5
    /// </summary>
    public class PayMethodItem {
        private XmlNode mxnPayMethod;

        /// <summary>
        /// Constructor from xmlNode
        /// </summary>
        public PayMethodItem(XmlNode xnPayMethodItem) {
            // Only the node is kept, and each property reads it again on every get, so later
            // changes to the node show through.
            mxnPayMethod = xnPayMethodItem;
        }

        /// <summary>
        /// Pay method ID
        /// </summary>
        public int PayMethodID {
            // The ".//" query searches all descendants, so a nested element with the same name can
            // be returned instead of a direct child.
            get { return XmlUtil.NodeIntVal(mxnPayMethod, AQuaPayMethod.gsNsPrefix, AQuaPayMethod.gsNsURI, ".//" + AQuaPayMethod.gsNsPrefix + ":pay_method_id", true); }
        }

        /// <summary>
        /// Secondary pay ID
        /// </summary>
        public int SecondaryPayID {
            get { return XmlUtil.NodeIntVal(mxnPayMethod, AQuaPayMethod.gsNsPrefix, AQuaPayMethod.gsNsURI, ".//" + AQuaPayMethod.gsNsPrefix + ":secondary_pay_id", true); }
        }

        /// <summary>
        /// Pay method description
        /// </summary>
        public string PayMethodDesc {
            get { return XmlUtil.NodeStringVal(mxnPayMethod, AQuaPayMethod.gsNsPrefix, AQuaPayMethod.gsNsURI, ".//" + AQuaPayMethod.gsNsPrefix + ":pay_method_desc", true); }
        }

        /// <summary>
        /// Whether Secondary ID is required
        /// </summary>
        public int SecondIDReqd {
            // Returned as an int flag rather than a bool, so callers compare against the service's
            // numeric values.
            get { return XmlUtil.NodeIntVal(mxnPayMethod, AQuaPayMethod.gsNsPrefix, AQuaPayMethod.gsNsURI, ".//" + AQuaPayMethod.gsNsPrefix + ":second_id_reqd", true); }
        }

        /// <summary>
        /// Whether a billing remark is required
        /// </summary>
        public int BillingRemarkReqd {
            get { return XmlUtil.NodeIntVal(mxnPayMethod, AQuaPayMethod.gsNsPrefix, AQuaPayMethod.gsNsURI, ".//" + AQuaPayMethod.gsNsPrefix + ":billing_remark_reqd", true); }
        }
    }
}
