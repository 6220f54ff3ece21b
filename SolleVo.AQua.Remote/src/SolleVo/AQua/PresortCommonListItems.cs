/*
 * Exposes XML lists of postage payment options and component weight sources to COM clients as
 * typed collections. Each collection constructor searches a supplied node for matching descendant
 * elements and wraps each match in an item object. The item keeps only the XmlNode reference, and
 * its properties look up child element text through XmlUtil on every read. Both collection/item
 * pairs follow the same pattern, differing only in element names.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using Xceed.Zip;
using LDU = SolleVo.Utility;


namespace SolleVo.AQua
{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface for this type; the
    /// ProgId is the name COM clients use to create it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ldAQuaR.PresortPostagePaymentOption")]
    public class AQuaPresortPostagePaymentOption : CollectionBase
    {
        public AQuaPresortPostagePaymentOption(XmlNode xnPresortPostagePaymentOption)
        {
            // A null node, or one with no child nodes, skips the search and leaves the collection
            // empty, so callers never get null and need not check.
            if (xnPresortPostagePaymentOption != null && xnPresortPostagePaymentOption.ChildNodes.Count > 0)
            {
                // The ".//" XPath matches PresortPostagePaymentOption elements at any depth below
                // the given node, not only direct children, using the shared CommonListItems
                // prefix and namespace URI.
                XmlNodeList xnlPresortPostagePaymentOptionList = LDU.Xml.XmlUtil.NodeLists(
                    xnPresortPostagePaymentOption
                    ,CommonListItems.gsNsPrefix
                    ,CommonListItems.gsNsURI
                    ,@".//" + CommonListItems.gsNsPrefix + @":PresortPostagePaymentOption"
                    ,true);

                for (int i = 0; i < xnlPresortPostagePaymentOptionList.Count; i++)
                {
                    // Items go through the typed Add, so the constructor fills the list the same
                    // way outside callers do.
                    this.Add(new PresortPostagePaymentOptionItem(xnlPresortPostagePaymentOptionList.Item(i)));
                }
            }
        }

        public PresortPostagePaymentOptionItem Add(PresortPostagePaymentOptionItem oPresortPostagePaymentOptionItem)
        {
            // The underlying list accepts duplicates; returning the argument lets a caller add an
            // item and keep using it in one expression.
            List.Add(oPresortPostagePaymentOptionItem);
            return oPresortPostagePaymentOptionItem;
        }

        public void Remove(PresortPostagePaymentOptionItem oPresortPostagePaymentOptionItem)
        {
            // Removal matches by Equals, which this item type does not override, so only the same
            // instance is removed. CollectionBase throws ArgumentException if it is absent.
            List.Remove(oPresortPostagePaymentOptionItem);
        }

        //Returns the object at a specific index.
        public PresortPostagePaymentOptionItem this[int index]
        {
            get
            {
                // An index outside 0..Count-1 throws ArgumentOutOfRangeException from the
                // underlying list.
                return ((PresortPostagePaymentOptionItem)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ldAQuaR.PresortPostagePaymentOptionItem")]
    public class PresortPostagePaymentOptionItem
    {
        /// <summary>
        /// Stays null if the item was constructed from a null node.
        /// </summary>
        private XmlNode mxnPresortPostagePaymentOption = null;

        public PresortPostagePaymentOptionItem(XmlNode xnPresortPostagePaymentOptionItem)
        {
            this.mxnPresortPostagePaymentOption = xnPresortPostagePaymentOptionItem;
        }

        public string PresortPostagePaymentOptionCode
        {
            get
            {
                // The value is read again from the stored node on every get, so later edits to the
                // XML show up in later reads.
                return LDU.Xml.XmlUtil.NodeStringVal(this.mxnPresortPostagePaymentOption
                    , CommonListItems.gsNsPrefix
                    , CommonListItems.gsNsURI
                    , @".//" + CommonListItems.gsNsPrefix + @":postage_payment_option_code"
                    , true);
            }
        }




        public string PresortPostagePaymentOption
        {
            get
            {
                return LDU.Xml.XmlUtil.NodeStringVal(this.mxnPresortPostagePaymentOption
                    , CommonListItems.gsNsPrefix
                    , CommonListItems.gsNsURI
                    , @".//" + CommonListItems.gsNsPrefix + @":postage_payment_option"
                    , true);
            }
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ldAQuaR.PresortComponentWeightSource")]
    public class AQuaPresortComponentWeightSource : CollectionBase
    {
        /// <summary>
        /// Same search-and-wrap construction as the payment option collection, matching
        /// PresortComponentWeightSource elements; a null or childless node gives an empty
        /// collection.
        /// </summary>
        public AQuaPresortComponentWeightSource(XmlNode xnPresortComponentWeightSource)
        {
            if (xnPresortComponentWeightSource != null && xnPresortComponentWeightSource.ChildNodes.Count > 0)
            {
                XmlNodeList xnlPresortComponentWeightSourceList = LDU.Xml.XmlUtil.NodeLists(
                    xnPresortComponentWeightSource
                    ,CommonListItems.gsNsPrefix
                    ,CommonListItems.gsNsURI
                    ,@".//" + CommonListItems.gsNsPrefix + @":PresortComponentWeightSource"
                    ,true);

                for (int i = 0; i < xnlPresortComponentWeightSourceList.Count; i++)
                {
                    this.Add(new PresortComponentWeightSourceItem(xnlPresortComponentWeightSourceList.Item(i)));
                }
            }
        }

        public PresortComponentWeightSourceItem Add(PresortComponentWeightSourceItem oPresortComponentWeightSourceItem)
        {
            List.Add(oPresortComponentWeightSourceItem);
            return oPresortComponentWeightSourceItem;
        }

        public void Remove(PresortComponentWeightSourceItem oPresortComponentWeightSourceItem)
        {
            List.Remove(oPresortComponentWeightSourceItem);
        }

        //Returns the object at a specific index.
        public PresortComponentWeightSourceItem this[int index]
        {
            get
            {
                // Throws InvalidCastException only if an entry is not this item type, which the
                // typed Add and setter prevent.
                return ((PresortComponentWeightSourceItem)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ldAQuaR.PresortComponentWeightSourceItem")]
    public class PresortComponentWeightSourceItem
    {
        /// <summary>
        /// Shared by both properties below; each reads a different child element from this one
        /// node.
        /// </summary>
        private XmlNode mxnPresortComponentWeightSource = null;

        public PresortComponentWeightSourceItem(XmlNode xnPresortComponentWeightSourceItem)
        {
            this.mxnPresortComponentWeightSource = xnPresortComponentWeightSourceItem;
        }

        public string PresortComponentWeightSourceCode
        {
            get
            {
                // Like the payment option code, this searches all descendants of the stored node
                // rather than direct children only.
                return LDU.Xml.XmlUtil.NodeStringVal(this.mxnPresortComponentWeightSource
                    , CommonListItems.gsNsPrefix
                    , CommonListItems.gsNsURI
                    , @".//" + CommonListItems.gsNsPrefix + @":component_weight_source_code"
                    , true);
            }
        }




        public string PresortComponentWeightSource
        {
            get
            {
                return LDU.Xml.XmlUtil.NodeStringVal(this.mxnPresortComponentWeightSource
                    , CommonListItems.gsNsPrefix
                    , CommonListItems.gsNsURI
                    , @".//" + CommonListItems.gsNsPrefix + @":component_weight_source"
                    , true);
            }
        }
    }
}
