using System;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
	/// <summary> A mail facility item descendent from a presort item. </summary>
	public class AQuaJobPresortMailfacilityItem
    {
        /// <summary>
        /// This is a live node in the job document; every getter and setter reads or writes it
        /// directly.
        /// </summary>
        private XmlNode mxnMailfacility;
		
		/// <summary> Constructor. </summary>
		/// <param name="xnFindMailfacilityItem">   An Xml.Node object. </param>
        public AQuaJobPresortMailfacilityItem(XmlNode xnFindMailfacilityItem)
        {
            mxnMailfacility = xnFindMailfacilityItem;
        }

		/// <summary> Gets or sets the HasChanges status for this element. </summary>
		/// <value> The HasChanges value. </value>
        public AQuaHasChanges HasChanges
        {
            get
            {
                // A missing attribute or any value other than these three lowercase strings maps
                // to None. The comparison is case-sensitive.
                switch (GetXmlAttrib("hasChanges"))
                {
                    case "added":
                        return AQuaHasChanges.Added;
                    case "modified":
                        return AQuaHasChanges.Modified;
                    case "deleted":
                        return AQuaHasChanges.Deleted;
                    default:
                        return AQuaHasChanges.None;
                }
            }
            set
            {
                string strHasChanges = "none";
                switch (value)
                {
                    case AQuaHasChanges.Added:
                        strHasChanges = "added";
                        break;
                    case AQuaHasChanges.Modified:
                        strHasChanges = "modified";
                        break;
                    case AQuaHasChanges.Deleted:
                        strHasChanges = "deleted";
                        break;
                    default:
                        strHasChanges = "none";
                        break;
                }
                // The value is written only if the attribute already exists. Otherwise the state
                // silently stays as it was.
                SetXmlAttrib("hasChanges", strHasChanges);
            }
        }

		/// <summary> Gets the identifier for the presort mailfacility. </summary>
		/// <value> The identifier for the presort mailfacility. </value>
        public int PresortMailfacilityId
        {
            get { return GetXmlInt("presort_mailfacility_id"); }
        }

		/// <summary> Gets the identifier for the mail facility. </summary>
		/// <value> The identifier for the mail facility. </value>
        public int MailfacilityId
        {
            get { return GetXmlInt("mailfacility_id"); }
        }

		/// <summary> Gets the identifier for the mailfacility discount. </summary>
		/// <value> The identifier for the mailfacility discount. </value>
        public int MailfacilitydiscountId
        {
            get { return GetXmlInt("mailfacilitydiscount_id"); }
        }

		/// <summary> Gets or sets the entry order. </summary>
		/// <value> The entry order. </value>
        public int EntryOrder
        {
            get { return GetXmlInt("blockorder"); }
            set { SetXmlValue("blockorder", value); }
        }

		/// <summary> Gets or sets identifier for the override mailfacility discount. </summary>
		/// <value> The identifier for the override mailfacility discount. </value>
        public int OverrideMailfacilityDiscountId
        {
            // The default of 0 applies only when the child element is absent; empty content is
            // handled by NodeIntVal.
            get { return GetXmlInt("override_mailfacilitydiscount_id", 0); }
            set { SetXmlValue("override_mailfacilitydiscount_id", value); }
        }

		/// <summary> Gets or sets the override range. </summary>
		/// <value> The override range. </value>
        public string OverrideRange
        {
            // Returns an empty string only when the element is absent, unlike Discount and the
            // entry fields, which use the single-argument lookup.
            get { return GetXmlString("override_range", ""); }
            set { SetXmlValue("override_range", value); }
        }

		/// <summary> Gets the discount. </summary>
		/// <value> The discount. </value>
        public string Discount
        {
            get { return GetXmlString("discount"); }
        }

		/// <summary> Gets the name of the entry. </summary>
		/// <value> The name of the entry. </value>
        public string EntryName
        {
            get { return GetXmlString("entry_name"); }
        }

		/// <summary> Gets the entry city. </summary>
		/// <value> The entry city. </value>
        public string EntryCity
        {
            get { return GetXmlString("entry_city"); }
        }

		/// <summary> Gets the state of the entry. </summary>
		/// <value> The state of the entry. </value>
        public string EntryState
        {
            get { return GetXmlString("entry_state"); }
        }

		/// <summary> Gets the entry zip. </summary>
		/// <value> The entry zip. </value>
        public string EntryZIP
        {
            get { return GetXmlString("entry_zip"); }
        }

		/// <summary> Creates an XPath string to the specified child element. </summary>
		/// <param name="childNodeName">    Name of the child node. </param>
		/// <returns>   The XPath string to the specified child element. </returns>
        internal string XPath(string childNodeName)
        {
            //  returns an XPath to childNodeName element
            return ".//jobns:" + childNodeName;
        }

		/// <summary> Creates an XPath string to the specified attribute. </summary>
		/// <param name="attribName">   Name of the attribute. </param>
		/// <returns>   The XPath string to the specified attribute. </returns>
        internal string XPathAttrib(string attribName)
        {
            //  returns an XPath to attribName attribute
            return "./@jobns:" + attribName;
        }

		/// <summary> Child node exists. </summary>
		/// <param name="childNodeName">    Name of the child node. </param>
		/// <param name="childNode">        [in,out] If the child node exists, the Xml.Node element to
		/// 								get. </param>
		/// <returns>   true if it succeeds, false if it fails. </returns>
        private bool GetNodeIfExists(string childNodeName, ref XmlNode childNode)
        {
            //  looks for the childNodeName element;
            //  if found, tucks it into childNode and returns true
            return XmlUtil.IsNode(mxnMailfacility, "jobns", AQuaJob.gsNsURI, ".//jobns:" + childNodeName, true, ref childNode);
        }

		/// <summary> Attribute node exists. </summary>
		/// <param name="attribNodeName">   Name of the attribute node. </param>
		/// <param name="attribNode">       [in,out] If the child node exists, the Xml.Node element to
		/// 								get. </param>
		/// <returns>   true if it succeeds, false if it fails. </returns>
        private bool GetAttribNodeIfExists(string attribNodeName, ref XmlNode attribNode)
        {
            //  looks for the attribNodeName attribute;
            //  if found, tucks it into attribNode and returns true
            return XmlUtil.IsNode(mxnMailfacility, "jobns", AQuaJob.gsNsURI, "./@jobns:" + attribNodeName, true, ref attribNode);
        }

		/// <summary> Gets XML string. </summary>
		/// <param name="childNodeName">    Name of the child node. </param>
		/// <returns>   The XML string. </returns>
        internal string GetXmlString(string childNodeName)
        {
            // ".//" searches all descendants, so the first matching element anywhere inside the
            // block is used, not only a direct child.
            return XmlUtil.NodeStringVal(mxnMailfacility, "jobns", AQuaJob.gsNsURI, XPath(childNodeName), true);
        }

		/// <summary> Gets XML string. </summary>
		/// <param name="childNodeName">    Name of the child node. </param>
		/// <param name="defaultVal">       The default value. </param>
		/// <returns>   The XML string. </returns>
        internal string GetXmlString(string childNodeName, string defaultVal)
        {
            System.Xml.XmlNode xnChildNode = null;
            // The existence check lets a missing element return the caller's default instead of
            // whatever XmlUtil returns for a missing node.
            if (GetNodeIfExists(childNodeName, ref xnChildNode))
                return XmlUtil.NodeStringVal(xnChildNode);
            else
                return defaultVal;
        }

		/// <summary> Gets XML int. </summary>
		/// <param name="childNodeName">    Name of the child node. </param>
		/// <returns>   The XML int. </returns>
        internal int GetXmlInt(string childNodeName)
        {
            return XmlUtil.NodeIntVal(mxnMailfacility, "jobns", AQuaJob.gsNsURI, XPath(childNodeName), true);
        }

		/// <summary> Gets XML int. </summary>
		/// <param name="childNodeName">    Name of the child node. </param>
		/// <param name="defaultVal">       The default value. </param>
		/// <returns>   The XML int. </returns>
        internal int GetXmlInt(string childNodeName, int defaultVal)
        {
            System.Xml.XmlNode xnChildNode = null;
            if (GetNodeIfExists(childNodeName, ref xnChildNode))
                return XmlUtil.NodeIntVal(xnChildNode);
            else
                return defaultVal;
        }

		/// <summary> Sets an XML value. </summary>
		/// <param name="childNodeName">    Name of the child node. </param>
		/// <param name="value">            The value. </param>
        internal void SetXmlValue(string childNodeName, string value)
        {
            System.Xml.XmlNode xnChildNode = null;
            if (GetNodeIfExists(childNodeName, ref xnChildNode))
            {
                XmlUtil.SetNodeVal(value, ref xnChildNode);
                // An item already marked added or deleted keeps that state, and only an unchanged
                // item becomes modified. For example, changing blockorder on an added item leaves
                // it "added".
                if (HasChanges == AQuaHasChanges.None)
                    HasChanges = AQuaHasChanges.Modified;
            }
        }

		/// <summary> Sets an XML value. </summary>
		/// <param name="childNodeName">    Name of the child node. </param>
		/// <param name="value">            The value. </param>
        internal void SetXmlValue(string childNodeName, int value)
        {
            System.Xml.XmlNode xnChildNode = null;
            // A missing child element means neither the value nor the change state is touched.
            if (GetNodeIfExists(childNodeName, ref xnChildNode))
            {
                XmlUtil.SetNodeVal(value, ref xnChildNode);
                if (HasChanges == AQuaHasChanges.None)
                    HasChanges = AQuaHasChanges.Modified;
            }
        }

		/// <summary> Gets XML attribute. </summary>
		/// <param name="attribNodeName">   Name of the attribute node. </param>
		/// <returns>   The XML attribute. </returns>
        internal string GetXmlAttrib(string attribNodeName)
        {
            return XmlUtil.NodeStringVal(mxnMailfacility, "jobns", AQuaJob.gsNsURI, XPathAttrib(attribNodeName), true);
        }

		/// <summary> Sets XML attribute. </summary>
		/// <param name="attribNodeName">   Name of the attribute node. </param>
		/// <param name="value">            The value. </param>
        internal void SetXmlAttrib(string attribNodeName, string value)
        {
            XmlNode xnAttRib = null;
            // If the attribute is missing this does nothing, so setting HasChanges never creates
            // the attribute.
            if (GetAttribNodeIfExists(attribNodeName, ref xnAttRib))
            {
                XmlUtil.SetNodeVal(value, ref xnAttRib);
            }
        }
    }
}
