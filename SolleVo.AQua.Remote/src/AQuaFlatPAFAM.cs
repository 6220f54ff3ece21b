/*
 * Wraps one XML element from a flat PAF response and exposes its child values as typed, read-only
 * properties. The constructor only stores the node. Every getter builds an XPath expression from
 * the shared prefix and an element name, then passes node, prefix, URI and expression to XmlUtil,
 * so each read queries the XML again and nothing is cached. The values form a document and
 * customer pair, a PAF block, a first agent block and a second agent block. Each property's type
 * is set by which XmlUtil method it calls: int, date or string.
 */
using System;
using System.Xml;
using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Keeps a reference to the node it was given, not a copy, so later changes to that XML
    /// document show up in later property reads.
    /// </summary>
    public class AQuaFlatPAFAM
    {
        /// <summary>
        /// The element that every property queries; it is set once in the constructor and never
        /// reassigned, and a null node is stored without any check.
        /// </summary>
        private XmlNode mxnFlatPAF;
        /// <summary>
        /// Prefix used inside every XPath expression; it is internal static and not readonly, so
        /// changing it affects all instances at once and must stay matched with gsNsURI.
        /// </summary>
        internal static string gsNsPrefix = "gfpamns";
        /// <summary>
        /// Passed with the prefix on every call so the prefix in the expressions can be tied to
        /// this URI; the response's elements must be in this namespace for the names to line up.
        /// </summary>
        internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/GetFlatPafAM";

        /// <summary>
        /// Stores the node only; no element is read until a property is accessed.
        /// </summary>
        public AQuaFlatPAFAM(XmlNode xnFlatPAFItem)
        {
            mxnFlatPAF = xnFlatPAFItem;
        }

        /// <summary>
        /// The pattern every property follows: here the expression becomes ".//gfpamns:pdoc_id",
        /// and the leading .// lets the element sit at any depth below the stored node, not only as
        /// a direct child.
        /// </summary>
        public int PDocID
        {
            get { return XmlUtil.NodeIntVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pdoc_id", true); }
        }

        /// <summary>
        /// Returned as an int through NodeIntVal; converting the customer_id text is left to
        /// XmlUtil and is not done here.
        /// </summary>
        public int CustomerID
        {
            get { return XmlUtil.NodeIntVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":customer_id", true); }
        }

        /// <summary>
        /// The property name differs from its element, which is named own.
        /// </summary>
        public string OwnerOrBALA
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":own", true); }
        }

        public string ListInfo
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":list_info", true); }
        }

        public string PAFName
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafname", true); }
        }

        public string PAFCompany
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafcompany", true); }
        }

        /// <summary>
        /// The only date-typed member of this class; NodeDateVal turns the pafdate text into a
        /// DateTime, while the address and contact fields stay as raw strings.
        /// </summary>
        public DateTime PAFDate
        {
            get { return XmlUtil.NodeDateVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafdate", true); }
        }

        public string PAFType
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":paftype", true); }
        }
        public string PAFAddress
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafaddress", true); }
        }
        public string PAFUrban
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafurban", true); }
        }
        public string PAFCity
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafcity", true); }
        }
        public string PAFState
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafstate", true); }
        }
        /// <summary>
        /// ZIP and ZIP4 come from separate elements and are not joined here, so a caller who wants
        /// the full code must concatenate them.
        /// </summary>
        public string PAFZIP
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafzip", true); }
        }
        public string PAFZIP4
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafzip4", true); }
        }
        public string PAFPhone
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafphone", true); }
        }
        public string PAFTitle
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":paftitle", true); }
        }
        public string PAFNAICS
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafnaics", true); }
        }
        public string PAFPostalID
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafpostalid", true); }
        }
        public string PAFCRID
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafcrid", true); }
        }
        /// <summary>
        /// Reads the element pafparentcomp, whose shortened name does not match the property name.
        /// </summary>
        public string PAFParentCompany
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafparentcomp", true); }
        }
        public string PAFEmail
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pafemail", true); }
        }

        /// <summary>
        /// The agent block repeats the PAF block's name, address and contact fields, plus type,
        /// from agt-prefixed elements; it has no date, postal ID, CRID or parent company.
        /// </summary>
        public string AgtCompany
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtcompany", true); }
        }

        public string AgtName
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtname", true); }
        }

        public string AgtAddress
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtaddress", true); }
        }
        public string AgtUrban
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agturban", true); }
        }
        public string AgtCity
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtcity", true); }
        }
        public string AgtState
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtstate", true); }
        }
        public string AgtZIP
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtzip", true); }
        }
        public string AgtZIP4
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtzip4", true); }
        }
        public string AgtPhone
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtphone", true); }
        }
        public string AgtTitle
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agttitle", true); }
        }
        public string AgtNAICS
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtnaics", true); }
        }
        public string AgtEmail
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agtemail", true); }
        }
        public string AgtType
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agttype", true); }
        }

        /// <summary>
        /// The second agent block repeats the first block's thirteen properties with agt2 in place
        /// of agt in each element name; since the names differ, the .// search in one block never
        /// picks up values from the other.
        /// </summary>
        public string Agt2Company
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2company", true); }
        }

        public string Agt2Name
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2name", true); }
        }

        public string Agt2Address
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2address", true); }
        }
        public string Agt2Urban
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2urban", true); }
        }
        public string Agt2City
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2city", true); }
        }
        public string Agt2State
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2state", true); }
        }
        public string Agt2ZIP
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2zip", true); }
        }
        public string Agt2ZIP4
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2zip4", true); }
        }
        public string Agt2Phone
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2phone", true); }
        }
        public string Agt2Title
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2title", true); }
        }
        public string Agt2NAICS
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2naics", true); }
        }
        public string Agt2Email
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2email", true); }
        }
        /// <summary>
        /// The last property; adding a field means writing one more getter in this same form,
        /// because no list or map of element names exists to extend.
        /// </summary>
        public string Agt2Type
        {
            get { return XmlUtil.NodeStringVal(mxnFlatPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":agt2type", true); }
        }
    }
}
