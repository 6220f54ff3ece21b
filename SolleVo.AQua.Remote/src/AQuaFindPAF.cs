/*
 * Turns a FindPAF response node into a list of FindPAFItem objects. For each FindPAF element it
 * reads pdoc_id. It then selects every FindPAFLists element under the same root whose pdoc_id
 * equals that value, and hands both to the new item.
 */
using System.Collections;
using System.Xml;
using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    public class AQuaFindPAF : CollectionBase
    {
        internal static string gsNsPrefix = "findpafns";
        internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/FindPAF";

        public AQuaFindPAF(XmlNode xnFindPAF)
        {
            if (xnFindPAF != null && xnFindPAF.HasChildNodes)
            {
                XmlNodeList xnlFindPAF = XmlUtil.NodeLists(xnFindPAF, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":FindPAF", true);
                for (int iFind = 0; iFind < xnlFindPAF.Count; iFind++)
                {
                    int iPAFId = XmlUtil.NodeIntVal(xnlFindPAF.Item(iFind), gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":pdoc_id", true);
                    // For pdoc_id 17 this builds .//findpafns:FindPAFLists[findpafns:pdoc_id=17].
                    // The search starts at the root, not at the FindPAF element, so lists are
                    // paired by id only, and two FindPAF entries sharing an id get the same lists.
                    string sFindPAFLists = ".//" + gsNsPrefix + ":FindPAFLists[" + gsNsPrefix + ":pdoc_id=" + iPAFId.ToString() + "]";
                    XmlNodeList xnlFindPAFList = XmlUtil.NodeLists(xnFindPAF, gsNsPrefix, gsNsURI, sFindPAFLists, true);
                    Add(new FindPAFItem(xnlFindPAF.Item(iFind), xnlFindPAFList));
                }
            }
        }

        public FindPAFItem Add(FindPAFItem oFindPAFItem)
        {
            List.Add(oFindPAFItem);
            return oFindPAFItem;
        }

        public void Remove(FindPAFItem oFindPAFItem)
        {
            List.Remove(oFindPAFItem);
        }

        public FindPAFItem this[int index]
        {
            get { return (FindPAFItem)List[index]; }
            set { List[index] = value; }
        }
    }
}
