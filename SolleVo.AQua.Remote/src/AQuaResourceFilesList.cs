using System.Collections;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    /// <summary>
	/// Represents the A-Qua ResourceFilesList collection
	/// </summary>
    public class AQuaResourceFilesList : CollectionBase
    {
        /// <summary>
        /// The prefix to use for the ResourceFilesList XML namespace
        /// </summary>
        internal static string gsNsPrefix = "rflns";
        /// <summary>
        /// The A-Qua XML namespace URI for the GetResourceFilesList
        /// </summary>
        internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/ResourceFilesList";

        /// <summary>
        /// Initializes an instance of the ResourceFilesList class
        /// </summary>
        /// <param name="xnlGetResourceFilesList"> 
        ///     Xml node containing one or more A-Qua GetResourceFilesList calls
        /// </param>
        public AQuaResourceFilesList(XmlNode xnlGetResourceFilesList)
        {
            // A null or childless node gives an empty list instead of throwing.
            if (xnlGetResourceFilesList != null && xnlGetResourceFilesList.HasChildNodes)
            {
                // The prefix is bound to gsNsURI just for this query, so a reply with the same
                // local names under another namespace matches nothing.
                XmlNodeList xnlResourceFilesList = XmlUtil.NodeLists(xnlGetResourceFilesList, gsNsPrefix, gsNsURI, ".//" + gsNsPrefix + ":ResourceFilesList");
                for (int i = 0; i < xnlResourceFilesList.Count; i++)
                {
                    // Items keep the document order of the matched ResourceFilesList elements.
                    this.Add(new ResourceFilesListItem(xnlResourceFilesList.Item(i)));
                }
            }
        }

        /// <summary>
        /// Adds a GetResourceFilesList item to the list.
        /// </summary>
        /// <param name="oResourceFilesListItem"> 
        /// An instance of the ResourceFilesListItem class 
        /// representing a A-Qua GetResourceFilesList response
        /// </param>
        /// <returns>The ResourceFilesListItem added to the list.</returns>
        public ResourceFilesListItem Add(ResourceFilesListItem oResourceFilesListItem)
        {
            // CollectionBase does not reject null or duplicates, so the same item can be added
            // more than once.
            List.Add(oResourceFilesListItem);
            return oResourceFilesListItem;
        }
        /// <summary>
        /// Removes a ResourceFilesListItem from the list.
        /// </summary>
        /// <param name="oResourceFilesListItem"> 
        /// An instance of the ResourceFilesListItem class 
        /// representing a A-Qua GetResourceFilesList response
        /// </param>
        public void Remove(ResourceFilesListItem oResourceFilesListItem)
        {
            // Removes only the first equal entry; CollectionBase throws ArgumentException if the
            // item is absent.
            List.Remove(oResourceFilesListItem);
        }
        /// <summary>
        /// Gets or sets the item stored at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to get or set.</param>
        public ResourceFilesListItem this[int index]
        {
            // The cast throws InvalidCastException if a foreign type was put in through the
            // non-generic IList.
            get { return ((ResourceFilesListItem)(List[index])); }
            set { List[index] = value; }
        }

    }
}
