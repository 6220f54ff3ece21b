/*
 * Turns an A-Qua FindMailfacility XML response into a typed collection: the constructor selects
 * the FindMailfacility elements under the given node and wraps each in a FindMailfacilityItem, in
 * the order returned.
 */
using System.Xml;
using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    public class AQuaFindMailfacility : System.Collections.ObjectModel.Collection<FindMailfacilityItem>
    {
        internal static string gsNsPrefix = "findepns";
        internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/FindMailfacility";

        /// <summary>
        /// Initializes an instance of AQuaFindMailfacility
        /// </summary>
        /// <param name="xnFindMailfacility">
        /// Xml node containing one or more instances of A-Qua FindMailfacility
        /// </param>
        public AQuaFindMailfacility(XmlNode xnFindMailfacility)
        {
            // A null node, or one without children, leaves the collection empty instead of
            // throwing.
            if (xnFindMailfacility != null && xnFindMailfacility.ChildNodes.Count > 0)
            {
                // The ".//" path matches FindMailfacility elements at any depth below the node,
                // not just its direct children.
                XmlNodeList xnlFindMailfacility = XmlUtil.NodeLists(xnFindMailfacility, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":FindMailfacility");
                for (int i = 0; i < xnlFindMailfacility.Count; i++)
                {
                    this.Add(new FindMailfacilityItem(xnlFindMailfacility.Item(i)));
                }
            }
        }
    }
}
