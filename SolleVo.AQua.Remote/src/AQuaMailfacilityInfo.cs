/*
 * Reads mail-facility records out of an XML response. AQuaMailfacilityInfo searches a root node
 * for every MailfacilityInfo element and wraps each one in a MailfacilityInfoItem. An item keeps
 * only its node, and each property runs a fresh prefixed XPath query through XmlUtil on every
 * read. Nothing is cached, so changes to the node show up in later reads. Both types use the
 * namespace prefix and URI held as static fields on AQuaMailfacilityInfo.
 */
using System.Collections;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    public class MailfacilityInfoItem
    {
        /// <summary>
        /// The element every property queries; it is set once by the constructor and never
        /// replaced.
        /// </summary>
        private XmlNode mxnMailfacilityInfo;

        /// <summary>
        /// The node is stored as given, with no null check.
        /// </summary>
        public MailfacilityInfoItem(XmlNode xnMailfacilityInfoItem)
        {
            mxnMailfacilityInfo = xnMailfacilityInfoItem;
        }
        /// <summary>
        /// Each path starts with .//, so the element is matched at any depth below the stored node,
        /// not only as a direct child. The XML element names differ from the property names in
        /// places; for example, EntryAddress reads entry_addr.
        /// </summary>
        public int MailfacilityId
        {
            get { return XmlUtil.NodeIntVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":mailfacility_id", true); }
        }

        /// <summary>
        /// Nonstandard, IsPublic and Inactive go through NodeBoolVal, so how the element text maps
        /// to a bool is decided inside XmlUtil.
        /// </summary>
        public bool Nonstandard
        {
            get { return XmlUtil.NodeBoolVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":nonstandard", true); }
        }

        public bool IsPublic
        {
            get { return XmlUtil.NodeBoolVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":is_public", true); }
        }

        /// <summary>
        /// CompanyId and Company are separate elements: the id is read through NodeIntVal and the
        /// name comes back as a string.
        /// </summary>
        public int CompanyId
        {
            get { return XmlUtil.NodeIntVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":company_id", true); }
        }

        public string Company
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":company", true); }
        }

        public string EntryName
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":entry_name", true); }
        }

        /// <summary>
        /// Discount is returned as a string, not parsed as a number.
        /// </summary>
        public string Discount
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":discount", true); }
        }

        /// <summary>
        /// Entry, physical and mailing addresses each come as five separate elements: address,
        /// city, state, ZIP and ZIP4. ZIP4 is its own element and is not split out of the ZIP
        /// value.
        /// </summary>
        public string EntryAddress
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":entry_addr", true); }
        }

        public string EntryCity
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":entry_city", true); }
        }

        public string EntryState
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":entry_state", true); }
        }

        public string EntryZIP
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":entry_zip", true); }
        }

        public string EntryZIP4
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":entry_zip4", true); }
        }

        public string PhysicalAddress
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":physical_addr", true); }
        }

        public string PhysicalCity
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":physical_city", true); }
        }

        public string PhysicalState
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":physical_state", true); }
        }

        public string PhysicalZIP
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":physical_zip", true); }
        }

        public string PhysicalZIP4
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":physical_zip4", true); }
        }

        public string MailingAddress
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":mailing_addr", true); }
        }

        public string MailingCity
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":mailing_city", true); }
        }

        public string MailingState
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":mailing_state", true); }
        }

        public string MailingZIP
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":mailing_zip", true); }
        }

        public string MailingZIP4
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":mailing_zip4", true); }
        }

        /// <summary>
        /// Phone, LogisticsPhone, CommercialPhone and Fax are read as plain strings, and no format
        /// is applied to them here.
        /// </summary>
        public string Phone
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":phone", true); }
        }

        public string LogisticsPhone
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":logistics_phone", true); }
        }

        public string CommercialPhone
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":commercial_phone", true); }
        }

        public string Fax
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":fax", true); }
        }

        public bool Inactive
        {
            get { return XmlUtil.NodeBoolVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":inactive", true); }
        }

        /// <summary>
        /// Unlike the other fields, these two ask for the mixed-case names ZIP_Range and
        /// Default_Range. XML names are case-sensitive, so the case in the path must match the
        /// element exactly.
        /// </summary>
        public string ZIPRange
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":ZIP_Range", true); }
        }

        public string DefaultRange
        {
            get { return XmlUtil.NodeStringVal(mxnMailfacilityInfo, AQuaMailfacilityInfo.gsNsPrefix, AQuaMailfacilityInfo.gsNsURI, ".//" + AQuaMailfacilityInfo.gsNsPrefix + ":Default_Range", true); }
        }
    }
    /// <summary>
    /// A list of MailfacilityInfoItem built from a response root. CollectionBase supplies Count,
    /// Clear and enumeration, and this class adds typed Add, Remove and indexing.
    /// </summary>
    public class AQuaMailfacilityInfo : CollectionBase
    {
        /// <summary>
        /// Every MailfacilityInfoItem property reads these on each access. The fields are not
        /// readonly, so reassigning them changes how existing items resolve their queries.
        /// </summary>
        internal static string gsNsPrefix = "mfins";
        internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/MailfacilityInfo";

        public AQuaMailfacilityInfo(XmlNode xnMailfacilityInfo)
        {
            // A null root, or one with no children, yields an empty collection without running the
            // query.
            if (xnMailfacilityInfo != null && xnMailfacilityInfo.ChildNodes.Count > 0)
            {
                // Matching is by element name anywhere below the root, so MailfacilityInfo
                // elements at any depth are collected, in the order the node list gives them.
                XmlNodeList xnlMailfacilityInfo = XmlUtil.NodeLists(xnMailfacilityInfo, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":MailfacilityInfo", true);
                for (int iCnt = 0; iCnt < xnlMailfacilityInfo.Count; iCnt++)
                {
                    Add(new MailfacilityInfoItem(xnlMailfacilityInfo.Item(iCnt)));
                }
            }
        }

        /// <summary>
        /// Returns the same item so a caller can add it and keep a reference in one step.
        /// CollectionBase rejects null with an ArgumentNullException.
        /// </summary>
        public MailfacilityInfoItem Add(MailfacilityInfoItem oMailfacilityInfoItem)
        {
            List.Add(oMailfacilityInfoItem);
            return oMailfacilityInfoItem;
        }

        /// <summary>
        /// CollectionBase throws an ArgumentException if the item is not in the list. Items are
        /// matched with Equals, which for this class is reference equality.
        /// </summary>
        public void Remove(MailfacilityInfoItem oMailfacilityInfoItem)
        {
            List.Remove(oMailfacilityInfoItem);
        }

        /// <summary>
        /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException; the setter replaces
        /// the entry in place.
        /// </summary>
        public MailfacilityInfoItem this[int index]
        {
            get { return (MailfacilityInfoItem)List[index]; }
            set { List[index] = value; }
        }
    }
}
