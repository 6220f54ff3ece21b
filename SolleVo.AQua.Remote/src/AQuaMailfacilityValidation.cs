/*
 * Reads mail-facility validation results, either from an XML response or from values supplied in
 * code. AQuaMailfacilityValidation collects every MailfacilityValidation element under a root and
 * wraps each one in a MailfacilityValidationItem. Each item works in one of two modes. When built
 * with a node, its properties query that node with the mfvns prefix; when built from plain values,
 * they return the stored fields. Whether the node is present, not which constructor was used,
 * decides the mode each getter takes.
 */
using System.Collections;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    public class AQuaMailfacilityValidation : CollectionBase
    {
        internal static string gsNsPrefix = "mfvns";
        internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/MailfacilityValidation";

        /// <summary>
        /// A null root, or one without children, leaves the collection empty. Otherwise every
        /// MailfacilityValidation element at any depth below the root becomes one item.
        /// </summary>
        public AQuaMailfacilityValidation(XmlNode xnMailfacilityValidation)
        {
            if (xnMailfacilityValidation != null && xnMailfacilityValidation.ChildNodes.Count > 0)
            {
                XmlNodeList xnlMailfacilityValidation = XmlUtil.NodeLists(xnMailfacilityValidation, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":MailfacilityValidation", true);
                for (int iCnt = 0; iCnt < xnlMailfacilityValidation.Count; iCnt++)
                {
                    Add(new MailfacilityValidationItem(xnlMailfacilityValidation.Item(iCnt)));
                }
            }
        }

        /// <summary>
        /// Returns the added item so it can be used straight away.
        /// </summary>
        public MailfacilityValidationItem Add(MailfacilityValidationItem oMailfacilityValidationItem)
        {
            List.Add(oMailfacilityValidationItem);
            return oMailfacilityValidationItem;
        }

        public void Remove(MailfacilityValidationItem oMailfacilityValidationItem)
        {
            List.Remove(oMailfacilityValidationItem);
        }

        public MailfacilityValidationItem this[int index]
        {
            get { return (MailfacilityValidationItem)List[index]; }
            set { List[index] = value; }
        }
    }
    public class MailfacilityValidationItem
    {
        /// <summary>
        /// When this is non-null, every getter reads from it and the underscore fields below are
        /// ignored.
        /// </summary>
        private XmlNode mxnMailfacilityValidation;
        private int _MailfacilityId;
        private int _MailfacilitydiscountId;
        private int _Blockorder;
        private int _ErrorCode;
        /// <summary>
        /// Starts as an empty string, so an item made from a null node reports an empty message and
        /// zero for each number.
        /// </summary>
        private string _ErrorMessage = "";

        public MailfacilityValidationItem(XmlNode xnMailfacilityValidationItem)
        {
            mxnMailfacilityValidation = xnMailfacilityValidationItem;
        }

        /// <summary>
        /// Builds an item with no node, so every getter returns the value passed here. For example,
        /// (12, 3, 1, 7, "text") gives MailfacilityId 12 and ErrorCode 7.
        /// </summary>
        public MailfacilityValidationItem(int iMailfacilityId, int iMailfacilitydiscountId, int iBlockorder, int iErrorCode, string sErrorMessage)
        {
            _MailfacilityId = iMailfacilityId;
            _MailfacilitydiscountId = iMailfacilitydiscountId;
            _Blockorder = iBlockorder;
            _ErrorCode = iErrorCode;
            _ErrorMessage = sErrorMessage;
        }
        /// <summary>
        /// Every getter follows the same pattern: query the node if there is one, otherwise return
        /// the backing field. Passing null to the node constructor therefore falls through to the
        /// field defaults.
        /// </summary>
        public int MailfacilityId
        {
            get
            {
                if (mxnMailfacilityValidation != null)
                    return XmlUtil.NodeIntVal(mxnMailfacilityValidation, AQuaMailfacilityValidation.gsNsPrefix, AQuaMailfacilityValidation.gsNsURI, ".//" + AQuaMailfacilityValidation.gsNsPrefix + ":mailfacility_id", true);
                else
                    return _MailfacilityId;
            }
        }
        public int MailfacilitydiscountId
        {
            get
            {
                if (mxnMailfacilityValidation != null)
                    return XmlUtil.NodeIntVal(mxnMailfacilityValidation, AQuaMailfacilityValidation.gsNsPrefix, AQuaMailfacilityValidation.gsNsURI, ".//" + AQuaMailfacilityValidation.gsNsPrefix + ":mailfacilitydiscount_id", true);
                else
                    return _MailfacilitydiscountId;
            }
        }
        public int Blockorder
        {
            get
            {
                if (mxnMailfacilityValidation != null)
                    return XmlUtil.NodeIntVal(mxnMailfacilityValidation, AQuaMailfacilityValidation.gsNsPrefix, AQuaMailfacilityValidation.gsNsURI, ".//" + AQuaMailfacilityValidation.gsNsPrefix + ":blockorder", true);
                else
                    return _Blockorder;
            }
        }
        public int ErrorCode
        {
            get
            {
                if (mxnMailfacilityValidation != null)
                    return XmlUtil.NodeIntVal(mxnMailfacilityValidation, AQuaMailfacilityValidation.gsNsPrefix, AQuaMailfacilityValidation.gsNsURI, ".//" + AQuaMailfacilityValidation.gsNsPrefix + ":error_code", true);
                else
                    return _ErrorCode;
            }
        }
        /// <summary>
        /// Read with NodeStringVal, unlike the four integer getters above, which use NodeIntVal.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                if (mxnMailfacilityValidation != null)
                    return XmlUtil.NodeStringVal(mxnMailfacilityValidation, AQuaMailfacilityValidation.gsNsPrefix, AQuaMailfacilityValidation.gsNsURI, ".//" + AQuaMailfacilityValidation.gsNsPrefix + ":error_message", true);
                else
                    return _ErrorMessage;
            }
        }
    }
}
