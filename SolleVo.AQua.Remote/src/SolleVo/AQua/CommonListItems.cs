using System.Collections;
using System.Xml;
using SolleVo.Utility.Xml;
using SolleVo.Utility.TypeExtensions;

namespace SolleVo.AQua
{
	/// <summary>
	/// Collections and Items related to AQua CommonListItems object.
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.CommonListItems")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class CommonListItems
	{
		/* 
       * MEMBERS - Collections to hold Item objects of each type, assuming everything is present in the XML object.
       * The following collections are created if the XML object is populated.  
       * Caller must test for count of record set = 0.
      */
		private AQuaJobStat moAQuaJobStat;                                            // collection of JobStat items
		/// <summary>
		/// All of these stay null unless the constructor receives a node with children, so callers
		/// must check for null before testing Count.
		/// </summary>
		private AQuaFileStat moAQuaFileStat;                                            // collection of FileStat items
		private AQuaCustSoftware moAQuaCustSoftware;                                         // collection of CustSoftware items
		private AQuaShipMethod moAQuaShipMethod;                                           // collection of ShipMethod items
		private AQuaOutFormat moAQuaOutFormat;                                            // collection of OutFormat items
		private AQuaPresortClass moAQuaPresortClass;                                         // collection of PresortClass items
		private AQuaPresortCategory moAQuaPresortCategory;                                      // collection of PresortCategory items
		private AQuaPresortPayment moAQuaPresortPayment;                                       // collection of PresortPayment items
		private AQuaPresortPayAmt moAQuaPresortPayAmt;                                        // collection of PresortPayAmt items
		private AQuaPresortAddressCorrection moAQuaPresortAddressCorrection;                           // collection of PresortAddressCorrection items   
		private AQuaPresortPostagePaymentOption moAQuaPresortPostagePaymentOption;                       // collection of PresortPostagePaymentOption items   
		private AQuaPresortComponentWeightSource moAQuaPresortComponentWeightSource;                       // collection of PresortComponentWeightSource items   

		/// Constructor  3.1
		public CommonListItems(XmlNode xnCommonListItems)
		{
			// Check for content and assign member collections
			if (xnCommonListItems != null && xnCommonListItems.ChildNodes.Count > 0)
			{
				//
				// assemble the low level elements (i.e., those that do not contain child nodes that have multiple occurances, but those that contain nodes that have only one occurance, are okay)
				//
				moAQuaJobStat = new AQuaJobStat(xnCommonListItems);
				// Every collection gets the same root node and picks out its own elements by name.
				// The order of these calls does not affect the result.
				moAQuaFileStat = new AQuaFileStat(xnCommonListItems);
				moAQuaCustSoftware = new AQuaCustSoftware(xnCommonListItems);
				moAQuaShipMethod = new AQuaShipMethod(xnCommonListItems);
				moAQuaOutFormat = new AQuaOutFormat(xnCommonListItems);
				moAQuaPresortClass = new AQuaPresortClass(xnCommonListItems);
				moAQuaPresortCategory = new AQuaPresortCategory(xnCommonListItems);
				moAQuaPresortPayment = new AQuaPresortPayment(xnCommonListItems);
				moAQuaPresortPayAmt = new AQuaPresortPayAmt(xnCommonListItems);
				moAQuaPresortAddressCorrection = new AQuaPresortAddressCorrection(xnCommonListItems);
				moAQuaPresortPostagePaymentOption = new AQuaPresortPostagePaymentOption(xnCommonListItems);
				moAQuaPresortComponentWeightSource = new AQuaPresortComponentWeightSource(xnCommonListItems);
			}
		}

		// Properties
		public AQuaJobStat JobStat { get { return moAQuaJobStat; } }
		/// <summary>
		/// These return null, not an empty collection, when the constructor got a null or childless
		/// node.
		/// </summary>
		public AQuaFileStat FileStat { get { return moAQuaFileStat; } }
		public AQuaCustSoftware CustSoftware { get { return moAQuaCustSoftware; } }
		public AQuaShipMethod ShipMethod { get { return moAQuaShipMethod; } }
		public AQuaOutFormat OutFormat { get { return moAQuaOutFormat; } }
		public AQuaPresortClass PresortClass { get { return moAQuaPresortClass; } }
		public AQuaPresortCategory PresortCategory { get { return moAQuaPresortCategory; } }
		public AQuaPresortPayment PresortPayment { get { return moAQuaPresortPayment; } }
		public AQuaPresortPayAmt PresortPayAmt { get { return moAQuaPresortPayAmt; } }
		public AQuaPresortAddressCorrection PresortAddressCorrection { get { return moAQuaPresortAddressCorrection; } }
		public AQuaPresortPostagePaymentOption PresortPostagePaymentOption{get{ return moAQuaPresortPostagePaymentOption; }}
        public AQuaPresortComponentWeightSource PresortComponentWeightSource { get { return moAQuaPresortComponentWeightSource; } }

		/*
   * Constants available from this module
   */
		internal static string gsNsPrefix = "listns";
		/// <summary>
		/// Every XPath in this file is built from gsNsPrefix, and the same prefix is mapped to this
		/// URI. Prefix and URI must change together, or every query finds nothing. The fields are
		/// static but not readonly, so a change here affects every reader in the process.
		/// </summary>
		internal static string gsNsURI = "http://ws.sollevo.com/A-Qua/Schema/CommonList-3.1";
	}

	// Collection of JobStat Items
	/// <summary>
	/// Collection of JobStat items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.JobStat")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaJobStat : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of JobStat objects.
		/// </summary>
		public AQuaJobStat(XmlNode xnJobStat)
		{
			// A null or childless node leaves the collection empty rather than throwing.
			if (xnJobStat != null && xnJobStat.ChildNodes.Count > 0)
			{
				// The ".//" search matches JobStat elements at any depth below the given node, in
				// document order.
				XmlNodeList oJobStatNodes =
					XmlUtil.NodeLists(xnJobStat,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":JobStat", true);
				// Each item wraps the live XmlNode. Later edits to the document show through the
				// item properties.
				for (int iIndex = 0; iIndex < oJobStatNodes.Count; iIndex++)
				{
					this.Add(new JobStatItem(oJobStatNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public JobStatItem Add(JobStatItem oJobStatItem)
		{
			this.List.Add(oJobStatItem);
			return oJobStatItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(JobStatItem oJobStatItem)
		{
			// CollectionBase compares with Equals, and the items do not override it, so only the
			// same instance is removed. An item that is not in the list makes CollectionBase throw
			// ArgumentException.
			this.List.Remove(oJobStatItem);
		}

		/// <summary>
		/// Indexer to return a JobStatItem from the collection
		/// </summary>
		public JobStatItem this[int index]
		{
			// The cast fails for anything else placed in the untyped List, since CollectionBase
			// accepts any object.
			get { return ((JobStatItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaJobStat

	// Item from the JobStat collection
	/// <summary>
	/// Item from the JobStat collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.JobStatItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class JobStatItem
	{
		/// <summary>
		/// The properties read from this node on each access, so nothing is cached and each read
		/// repeats the XPath search.
		/// </summary>
		private XmlNode mxnJobStat;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public JobStatItem(XmlNode xnJobStatItem)
		{
			mxnJobStat = xnJobStatItem;
		}

		/// <summary>
		/// Property JobStatID  v1.0 job_stat_id
		/// </summary>
		public int JobStatID
		{
			// The ".//" search looks anywhere below this item's node, so a nested element with the
			// same name can also match.
			get { return XmlUtil.NodeIntVal(mxnJobStat, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":job_stat_id", true); }
		}

		/// <summary>
		/// Property JobStat  v1.0 job_stat
		/// </summary>
		public string JobStat
		{
			get { return XmlUtil.NodeStringVal(mxnJobStat, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":job_stat", true); }
		}
	} // JobStatItem

	// Collection of FileStat Items
	/// <summary>
	/// Collection of FileStat items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.FileStat")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaFileStat : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of FileStat objects.
		/// </summary>
		public AQuaFileStat(XmlNode xnFileStat)
		{
			// A null or childless node leaves the collection empty.
			if (xnFileStat != null && xnFileStat.ChildNodes.Count > 0)
			{
				// The descendant search finds FileStat elements at any depth, in document order.
				XmlNodeList oFileStatNodes =
					XmlUtil.NodeLists(xnFileStat,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":FileStat", true);
				for (int iIndex = 0; iIndex < oFileStatNodes.Count; iIndex++)
				{
					this.Add(new FileStatItem(oFileStatNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public FileStatItem Add(FileStatItem oFileStatItem)
		{
			this.List.Add(oFileStatItem);
			return oFileStatItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(FileStatItem oFileStatItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oFileStatItem);
		}

		/// <summary>
		/// Indexer to return a FileStatItem from the collection
		/// </summary>
		public FileStatItem this[int index]
		{
			get { return ((FileStatItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaFileStat

	// Item from the FileStat collection
	/// <summary>
	/// Item from the FileStat collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.FileStatItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class FileStatItem
	{
		private XmlNode mxnFileStat;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public FileStatItem(XmlNode xnFileStatItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnFileStat = xnFileStatItem;
		}

		/// <summary>
		/// Property FileStatID  v1.0 file_stat_id
		/// </summary>
		public int FileStatID
		{
			get { return XmlUtil.NodeIntVal(mxnFileStat, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":file_stat_id", true); }
		}

		/// <summary>
		/// Property FileStat  v1.0 file_stat
		/// </summary>
		public string FileStat
		{
			get { return XmlUtil.NodeStringVal(mxnFileStat, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":file_stat", true); }
		}
	} // FileStatItem

	// Collection of CustSoftware Items
	/// <summary>
	/// Collection of CustSoftware items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.CustSoftware")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaCustSoftware : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of CustSoftware objects.
		/// </summary>
		public AQuaCustSoftware(XmlNode xnCustSoftware)
		{
			// A null or childless node leaves the collection empty.
			if (xnCustSoftware != null && xnCustSoftware.ChildNodes.Count > 0)
			{
				// The descendant search finds CustSoftware elements at any depth, in document
				// order.
				XmlNodeList oCustSoftwareNodes =
					XmlUtil.NodeLists(xnCustSoftware,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":CustSoftware", true);
				for (int iIndex = 0; iIndex < oCustSoftwareNodes.Count; iIndex++)
				{
					this.Add(new CustSoftwareItem(oCustSoftwareNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public CustSoftwareItem Add(CustSoftwareItem oCustSoftwareItem)
		{
			this.List.Add(oCustSoftwareItem);
			return oCustSoftwareItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(CustSoftwareItem oCustSoftwareItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oCustSoftwareItem);
		}

		/// <summary>
		/// Indexer to return a CustSoftwareItem from the collection
		/// </summary>
		public CustSoftwareItem this[int index]
		{
			get { return ((CustSoftwareItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaCustSoftware

	// Item from the CustSoftware collection
	/// <summary>
	/// Item from the CustSoftware collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.CustSoftwareItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class CustSoftwareItem
	{
		private XmlNode mxnCustSoftware;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public CustSoftwareItem(XmlNode xnCustSoftwareItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnCustSoftware = xnCustSoftwareItem;
		}

		/// <summary>
		/// Property CustSoftwareID  v1.0 cust_software_id
		/// </summary>
		public int CustSoftwareID
		{
			get { return XmlUtil.NodeIntVal(mxnCustSoftware, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":cust_software_id", true); }
		}

		/// <summary>
		/// Property CustSoftware  v1.0 cust_software
		/// </summary>
		public string CustSoftware
		{
			get { return XmlUtil.NodeStringVal(mxnCustSoftware, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":cust_software", true); }
		}

		/// <summary>
		/// Property CoaProctype  v1.0 coa_proctype
		/// </summary>
		public string CoaProctype
		{
			get { return XmlUtil.NodeStringVal(mxnCustSoftware, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":coa_proctype", true); }
		}

		/// <summary>
		/// Property OutFormat  v1.0 out_format
		/// </summary>
		public string OutFormat
		{
			// This reads the out_format element of the customer software entry. It is separate
			// from the OutFormat collection, and nothing here links the two.
			get { return XmlUtil.NodeStringVal(mxnCustSoftware, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":out_format", true); }
		}
	} // CustSoftwareItem

	// Collection of ShipMethod Items
	/// <summary>
	/// Collection of ShipMethod items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.ShipMethod")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaShipMethod : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of ShipMethod objects.
		/// </summary>
		public AQuaShipMethod(XmlNode xnShipMethod)
		{
			// A null or childless node leaves the collection empty.
			if (xnShipMethod != null && xnShipMethod.ChildNodes.Count > 0)
			{
				// The descendant search finds ShipMethod elements at any depth, in document order.
				XmlNodeList oShipMethodNodes =
					XmlUtil.NodeLists(xnShipMethod,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":ShipMethod", true);
				for (int iIndex = 0; iIndex < oShipMethodNodes.Count; iIndex++)
				{
					this.Add(new ShipMethodItem(oShipMethodNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public ShipMethodItem Add(ShipMethodItem oShipMethodItem)
		{
			this.List.Add(oShipMethodItem);
			return oShipMethodItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(ShipMethodItem oShipMethodItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oShipMethodItem);
		}

		/// <summary>
		/// Indexer to return a ShipMethodItem from the collection
		/// </summary>
		public ShipMethodItem this[int index]
		{
			get { return ((ShipMethodItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaShipMethod

	// Item from the ShipMethod collection
	/// <summary>
	/// Item from the ShipMethod collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.ShipMethodItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class ShipMethodItem
	{
		private XmlNode mxnShipMethod;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public ShipMethodItem(XmlNode xnShipMethodItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnShipMethod = xnShipMethodItem;
		}

		/// <summary>
		/// Property ShipMethodID  v1.0 ship_method_id
		/// </summary>
		public int ShipMethodID
		{
			get { return XmlUtil.NodeIntVal(mxnShipMethod, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":ship_method_id", true); }
		}

		/// <summary>
		/// Property ShipMethod  v1.0 ship_method
		/// </summary>
		public string ShipMethod
		{
			get { return XmlUtil.NodeStringVal(mxnShipMethod, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":ship_method", true); }
		}

		/// <summary>
		/// Property Electronic  v1.0 electronic
		/// </summary>
		public bool Electronic
		{
			// This is parsed as a boolean from the electronic element, through XmlUtil, on each
			// read.
			get { return XmlUtil.NodeBoolVal(mxnShipMethod, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":electronic", true); }
		}
	} // ShipMethodItem

	// Collection of OutFormat Items
	/// <summary>
	/// Collection of OutFormat items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.OutFormat")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaOutFormat : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of OutFormat objects.
		/// </summary>
		public AQuaOutFormat(XmlNode xnOutFormat)
		{
			// A null or childless node leaves the collection empty.
			if (xnOutFormat != null && xnOutFormat.ChildNodes.Count > 0)
			{
				// The descendant search finds OutFormat elements at any depth, in document order.
				XmlNodeList oOutFormatNodes =
					XmlUtil.NodeLists(xnOutFormat,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":OutFormat", true);
				for (int iIndex = 0; iIndex < oOutFormatNodes.Count; iIndex++)
				{
					this.Add(new OutFormatItem(oOutFormatNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public OutFormatItem Add(OutFormatItem oOutFormatItem)
		{
			this.List.Add(oOutFormatItem);
			return oOutFormatItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(OutFormatItem oOutFormatItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oOutFormatItem);
		}

		/// <summary>
		/// Indexer to return a OutFormatItem from the collection
		/// </summary>
		public OutFormatItem this[int index]
		{
			get { return ((OutFormatItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaOutFormat

	// Item from the OutFormat collection
	/// <summary>
	/// Item from the OutFormat collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.OutFormatItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class OutFormatItem
	{
		private XmlNode mxnOutFormat;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public OutFormatItem(XmlNode xnOutFormatItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnOutFormat = xnOutFormatItem;
		}

		/// <summary>
		/// Property OutFormatID  v1.0 out_format_id
		/// </summary>
		public int OutFormatID
		{
			get { return XmlUtil.NodeIntVal(mxnOutFormat, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":out_format_id", true); }
		}

		/// <summary>
		/// Property OutFormat  v1.0 out_format
		/// </summary>
		public string OutFormat
		{
			get { return XmlUtil.NodeStringVal(mxnOutFormat, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":out_format", true); }
		}
	} // OutFormatItem

	// Collection of PresortClass Items
	/// <summary>
	/// Collection of PresortClass items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortClass")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaPresortClass : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of PresortClass objects.
		/// </summary>
		public AQuaPresortClass(XmlNode xnPresortClass)
		{
			// A null or childless node leaves the collection empty.
			if (xnPresortClass != null && xnPresortClass.ChildNodes.Count > 0)
			{
				// The descendant search finds PresortClass elements at any depth, in document
				// order.
				XmlNodeList oPresortClassNodes =
					XmlUtil.NodeLists(xnPresortClass,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":PresortClass", true);
				for (int iIndex = 0; iIndex < oPresortClassNodes.Count; iIndex++)
				{
					this.Add(new PresortClassItem(oPresortClassNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public PresortClassItem Add(PresortClassItem oPresortClassItem)
		{
			this.List.Add(oPresortClassItem);
			return oPresortClassItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(PresortClassItem oPresortClassItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oPresortClassItem);
		}

		/// <summary>
		/// Indexer to return a PresortClassItem from the collection
		/// </summary>
		public PresortClassItem this[int index]
		{
			get { return ((PresortClassItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaPresortClass

	// Item from the PresortClass collection
	/// <summary>
	/// Item from the PresortClass collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortClassItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class PresortClassItem
	{
		/// <summary>
		/// This item exposes no numeric id. Entries are identified by their presort_class text.
		/// </summary>
		private XmlNode mxnPresortClass;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public PresortClassItem(XmlNode xnPresortClassItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnPresortClass = xnPresortClassItem;
		}

		/// <summary>
		/// Property PresortClass  v1.0 presort_class
		/// </summary>
		public string PresortClass
		{
			get { return XmlUtil.NodeStringVal(mxnPresortClass, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":presort_class", true); }
		}

		/// <summary>
		/// Property Mailclass  v1.0 mailclass
		/// </summary>
		public string Mailclass
		{
			get { return XmlUtil.NodeStringVal(mxnPresortClass, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":mailclass", true); }
		}

	} // PresortClassItem

	// Collection of PresortCategory Items
	/// <summary>
	/// Collection of PresortCategory items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortCategory")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaPresortCategory : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of PresortCategory objects.
		/// </summary>
		public AQuaPresortCategory(XmlNode xnPresortCategory)
		{
			// A null or childless node leaves the collection empty.
			if (xnPresortCategory != null && xnPresortCategory.ChildNodes.Count > 0)
			{
				// The descendant search finds PresortCategory elements at any depth, in document
				// order.
				XmlNodeList oPresortCategoryNodes =
					XmlUtil.NodeLists(xnPresortCategory,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":PresortCategory", true);
				for (int iIndex = 0; iIndex < oPresortCategoryNodes.Count; iIndex++)
				{
					this.Add(new PresortCategoryItem(oPresortCategoryNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public PresortCategoryItem Add(PresortCategoryItem oPresortCategoryItem)
		{
			this.List.Add(oPresortCategoryItem);
			return oPresortCategoryItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(PresortCategoryItem oPresortCategoryItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oPresortCategoryItem);
		}

		/// <summary>
		/// Indexer to return a PresortCategoryItem from the collection
		/// </summary>
		public PresortCategoryItem this[int index]
		{
			get { return ((PresortCategoryItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaPresortCategory

	// Item from the PresortCategory collection
	/// <summary>
	/// Item from the PresortCategory collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortCategoryItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class PresortCategoryItem
	{
		private XmlNode mxnPresortCategory;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public PresortCategoryItem(XmlNode xnPresortCategoryItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnPresortCategory = xnPresortCategoryItem;
		}

		/// <summary>
		/// Property PresortCategory  v1.0 presort_category
		/// </summary>
		public string PresortCategory
		{
			get { return XmlUtil.NodeStringVal(mxnPresortCategory, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":presort_category", true); }
		}
	} // PresortCategoryItem

	// Collection of PresortPayment Items
	/// <summary>
	/// Collection of PresortPayment items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortPayment")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaPresortPayment : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of PresortPayment objects.
		/// </summary>
		public AQuaPresortPayment(XmlNode xnPresortPayment)
		{
			// A null or childless node leaves the collection empty.
			if (xnPresortPayment != null && xnPresortPayment.ChildNodes.Count > 0)
			{
				// The descendant search finds PresortPayment elements at any depth, in document
				// order.
				XmlNodeList oPresortPaymentNodes =
					XmlUtil.NodeLists(xnPresortPayment,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":PresortPayment", true);
				for (int iIndex = 0; iIndex < oPresortPaymentNodes.Count; iIndex++)
				{
					this.Add(new PresortPaymentItem(oPresortPaymentNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public PresortPaymentItem Add(PresortPaymentItem oPresortPaymentItem)
		{
			this.List.Add(oPresortPaymentItem);
			return oPresortPaymentItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(PresortPaymentItem oPresortPaymentItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oPresortPaymentItem);
		}

		/// <summary>
		/// Indexer to return a PresortPaymentItem from the collection
		/// </summary>
		public PresortPaymentItem this[int index]
		{
			get { return ((PresortPaymentItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaPresortPayment

	// Item from the PresortPayment collection
	/// <summary>
	/// Item from the PresortPayment collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortPaymentItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class PresortPaymentItem
	{
		private XmlNode mxnPresortPayment;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public PresortPaymentItem(XmlNode xnPresortPaymentItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnPresortPayment = xnPresortPaymentItem;
		}

		/// <summary>
		/// Property PresortPayment  v1.0 presort_payment
		/// </summary>
		public string PresortPayment
		{
			get { return XmlUtil.NodeStringVal(mxnPresortPayment, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":presort_payment", true); }
		}
	} // PresortPaymentItem

	// Collection of PresortPayAmt Items
	/// <summary>
	/// Collection of PresortPayAmt items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortPayAmt")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaPresortPayAmt : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of PresortPayAmt objects.
		/// </summary>
		public AQuaPresortPayAmt(XmlNode xnPresortPayAmt)
		{
			// A null or childless node leaves the collection empty.
			if (xnPresortPayAmt != null && xnPresortPayAmt.ChildNodes.Count > 0)
			{
				// The descendant search finds PresortPayAmt elements at any depth, in document
				// order.
				XmlNodeList oPresortPayAmtNodes =
					XmlUtil.NodeLists(xnPresortPayAmt,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":PresortPayAmt", true);
				for (int iIndex = 0; iIndex < oPresortPayAmtNodes.Count; iIndex++)
				{
					this.Add(new PresortPayAmtItem(oPresortPayAmtNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public PresortPayAmtItem Add(PresortPayAmtItem oPresortPayAmtItem)
		{
			this.List.Add(oPresortPayAmtItem);
			return oPresortPayAmtItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(PresortPayAmtItem oPresortPayAmtItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oPresortPayAmtItem);
		}

		/// <summary>
		/// Indexer to return a PresortPayAmtItem from the collection
		/// </summary>
		public PresortPayAmtItem this[int index]
		{
			get { return ((PresortPayAmtItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaPresortPayAmt

	// Item from the PresortPayAmt collection
	/// <summary>
	/// Item from the PresortPayAmt collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortPayAmtItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class PresortPayAmtItem
	{
		private XmlNode mxnPresortPayAmt;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public PresortPayAmtItem(XmlNode xnPresortPayAmtItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnPresortPayAmt = xnPresortPayAmtItem;
		}

		/// <summary>
		/// Property PayAmt  v1.0 pay_amt
		/// </summary>
		public decimal PayAmt
		{
			// The amount is read as decimal, not double, so values such as 0.10 keep their exact
			// digits.
			get { return XmlUtil.NodeDecimalVal(mxnPresortPayAmt, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":pay_amt", true); }
		}

		/// <summary>
		/// Property PresortPayAmt  v1.0 presort_pay_amt
		/// </summary>
		public string PresortPayAmt
		{
			get { return XmlUtil.NodeStringVal(mxnPresortPayAmt, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":presort_pay_amt", true); }
		}
	} // PresortPayAmtItem

	// Collection of PresortAddressCorrection Items
	/// <summary>
	/// Collection of PresortAddressCorrection items
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortAddressCorrection")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AQuaPresortAddressCorrection : CollectionBase
	{
		/// <summary>
		/// NEW Constructor 3.1
		/// Create a collection of PresortAddressCorrection objects.
		/// </summary>
		public AQuaPresortAddressCorrection(XmlNode xnPresortAddressCorrection)
		{
			// A null or childless node leaves the collection empty.
			if (xnPresortAddressCorrection != null && xnPresortAddressCorrection.ChildNodes.Count > 0)
			{
				// The descendant search finds PresortAddressCorrection elements at any depth, in
				// document order.
				XmlNodeList oPresortAddressCorrectionNodes =
					XmlUtil.NodeLists(xnPresortAddressCorrection,
									  CommonListItems.gsNsPrefix,
									  CommonListItems.gsNsURI,
									  ".//" + CommonListItems.gsNsPrefix + ":PresortAddressCorrection", true);
				for (int iIndex = 0; iIndex < oPresortAddressCorrectionNodes.Count; iIndex++)
				{
					this.Add(new PresortAddressCorrectionItem(oPresortAddressCorrectionNodes.Item(iIndex)));
				}
			}
		}

		/// <summary>
		/// Public method to the internal Add member of the CollectionBase object
		/// </summary>
		public PresortAddressCorrectionItem Add(PresortAddressCorrectionItem oPresortAddressCorrectionItem)
		{
			this.List.Add(oPresortAddressCorrectionItem);
			return oPresortAddressCorrectionItem;
		}

		/// <summary>
		/// Public method to the internal Remove member of the CollectionBase object
		/// </summary>
		public void Remove(PresortAddressCorrectionItem oPresortAddressCorrectionItem)
		{
			// Removal is by reference. An instance that is not in the list makes CollectionBase
			// throw ArgumentException.
			this.List.Remove(oPresortAddressCorrectionItem);
		}

		/// <summary>
		/// Indexer to return a PresortAddressCorrectionItem from the collection
		/// </summary>
		public PresortAddressCorrectionItem this[int index]
		{
			get { return ((PresortAddressCorrectionItem)this.List[index]); }
			set { this.List[index] = value; }
		}
	} // AQuaPresortAddressCorrection

	// Item from the PresortAddressCorrection collection
	/// <summary>
	/// Item from the PresortAddressCorrection collection
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ldAQuaR.PresortAddressCorrectionItem")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class PresortAddressCorrectionItem
	{
		private XmlNode mxnPresortAddressCorrection;

		/// <summary>
		/// NEW Constructor  v1.0 Basic Constructor with an XmlNode object.
		/// </summary>
		public PresortAddressCorrectionItem(XmlNode xnPresortAddressCorrectionItem)
		{
			// Values are read from this node each time a property is accessed.
			mxnPresortAddressCorrection = xnPresortAddressCorrectionItem;
		}

		/// <summary>
		/// Property PresortAddressCorrectionID  v1.0 address_correction_id
		/// </summary>
		public int PresortAddressCorrectionID
		{
			// The element name is address_correction_id, without the presort prefix that the
			// property name carries.
			get { return XmlUtil.NodeIntVal(mxnPresortAddressCorrection, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":address_correction_id", true); }
		}

		/// <summary>
		/// Property PresortAddressCorrection  v1.0 address_correction
		/// </summary>
		public string PresortAddressCorrection
		{
			// The element name is address_correction, not presort_address_correction.
			get { return XmlUtil.NodeStringVal(mxnPresortAddressCorrection, CommonListItems.gsNsPrefix, CommonListItems.gsNsURI, ".//" + CommonListItems.gsNsPrefix + ":address_correction", true); }
		}
	} // PresortAddressCorrectionItem

} // namespace SolleVo.AQua
