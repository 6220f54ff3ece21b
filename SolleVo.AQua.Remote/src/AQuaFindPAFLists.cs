/*
 * Wraps each node of a given node list in a FindPAFListsItem, keeping list order; a null list
 * leaves the collection empty. FindPAFItem builds one from the nodes AQuaFindPAF matched by
 * pdoc_id.
 */
using System.Collections;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    public class AQuaFindPAFLists : CollectionBase
    {
        public AQuaFindPAFLists(XmlNodeList xnlFindPAFLists)
        {
            if (xnlFindPAFLists != null)
            {
                for (int i = 0; i < xnlFindPAFLists.Count; i++)
                {
                    Add(new FindPAFListsItem(xnlFindPAFLists.Item(i)));
                }
            }
        }

        /// <summary>
        /// Returns the item passed in so the caller can keep using it.
        /// </summary>
        public FindPAFListsItem Add(FindPAFListsItem oFindPAFListsItem)
        {
            List.Add(oFindPAFListsItem);
            return oFindPAFListsItem;
        }

        public void Remove(FindPAFListsItem oFindPAFListsItem)
        {
            List.Remove(oFindPAFListsItem);
        }

        public FindPAFListsItem this[int index]
        {
            get { return (FindPAFListsItem)List[index]; }
            set { List[index] = value; }
        }
    }
}
