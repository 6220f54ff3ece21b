using System.Collections;
using System.Xml;

namespace SolleVo.AQua.Remote
{
	/// <summary>
	/// Represents the A-Qua FindJobFiles collection
	/// </summary>
	public class AQuaFindJobFiles : CollectionBase
	{
        /// <summary>
        /// Initializes an instance of the AQuaFindJobFiles class
        /// </summary>
        /// <param name="xnlFindJobFiles"> 
        ///     Xml node list containing one or more A-Qua FindJobFiles results
        /// </param>
        public AQuaFindJobFiles(XmlNodeList xnlFindJobFiles)
        {
            // A null list gives an empty collection, so FindJobItem can always pass whatever
            // lookup result it gets.
            if (xnlFindJobFiles != null)
            {
                for (int i = 0; i < xnlFindJobFiles.Count; i++)
                {
                    // Items keep the order of the node list handed in.
                    this.Add(new FindJobFilesItem(xnlFindJobFiles.Item(i)));
                }
            }
        }

        /// <summary>
        /// Adds a FindJobFiles item to the list.
        /// </summary>
        /// <param name="oFindJobFilesItem"> 
        /// An instance of the FindJobFilesItem class 
        /// representing a A-Qua FindJobFiles response
        /// </param>
        /// <returns>The FindJobFilesItem added to the list.</returns>
        public FindJobFilesItem Add(FindJobFilesItem oFindJobFilesItem)
        {
            // Neither null nor duplicate items are rejected.
            List.Add(oFindJobFilesItem);
            return oFindJobFilesItem;
        }
        /// <summary>
        /// Removes a FindJobFilesItem from the list.
        /// </summary>
        /// <param name="oFindJobFilesItem"> 
        /// An instance of the FindJobFilesItem class 
        /// representing a A-Qua FindJobFiles response
        /// </param>
        public void Remove(FindJobFilesItem oFindJobFilesItem)
        {
            // An item that is not in the list causes CollectionBase to throw.
            List.Remove(oFindJobFilesItem);
        }
        /// <summary>
        /// Gets or sets the item stored at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to get or set.</param>
        public FindJobFilesItem this[int index]
        {
            // The cast fails if a different type got in through IList.
            get { return ((FindJobFilesItem)(List[index])); }
            set { List[index] = value; }
        }

    }
}
