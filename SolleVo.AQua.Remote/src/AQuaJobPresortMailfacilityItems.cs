using System.Collections;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
	/// <summary>
	///     Manages a collection of facilities for a single presort to assist with displays in the
	///     application.
	/// </summary>
	public class AQuaJobPresortMailfacilityItems : CollectionBase
	{
		/// <summary>
		/// Stays 0 for a null or empty list and never goes below 0. For example, entries with
		/// orders -2 and -1 still report 0.
		/// </summary>
		private int iMaxEntryOrder;

		/// <summary> Gets the maximum existing entry order. </summary>
		/// <value> The maximum existing entry order. </value>
        public int MaxExistingEntryOrder
        {
            get { return iMaxEntryOrder; }
        }

		/// <summary>
		///     Constructor that takes a list of mail facility sections. Each section is turned into
		///     an AQuaJobPresortMailfacilityItem object.
		/// </summary>
		/// <param name="xnlMailfacilityItems"> An Xml.NodeList object. </param>
        public AQuaJobPresortMailfacilityItems(XmlNodeList xnlMailfacilityItems)
        {
            // A null list gives an empty collection, the same as the default constructor.
            if (xnlMailfacilityItems != null)
            {
                for (int i = 0; i < xnlMailfacilityItems.Count; i++)
                {
                    List.Add(new AQuaJobPresortMailfacilityItem(xnlMailfacilityItems.Item(i)));
                    // On a fresh list the item just added sits at index i, so this[i] reads the
                    // entry built from node i.
                    if (this[i].EntryOrder > iMaxEntryOrder)
                        iMaxEntryOrder = this[i].EntryOrder;
                }
            }
        }

		/// <summary> Default constructor. </summary>
		public AQuaJobPresortMailfacilityItems()
		{
		}
		
		/// <summary> Gets the mail facility item at the specified index</summary>
		/// <value> The mail facility item. </value>
        public AQuaJobPresortMailfacilityItem this[int index]
        {
            get
            {
                // The cast holds because the constructor adds only AQuaJobPresortMailfacilityItem
                // objects.
                return (AQuaJobPresortMailfacilityItem)List[index];
            }
        }
    }
}
