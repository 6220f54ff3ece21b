using System;

namespace SolleVo.Utility.Xml
{
    /// <summary>
    /// An exception for accessing an XmlNodeList return null,
    /// when usage might prefer zero entries.
    /// For example, variable = xNodeList.item(xNodeList.count);
    /// when count is zero, an exception is thrown.
    /// </summary>
    public class ldXMLNullNodeException : System.Exception
    {
        /// <summary>
        /// This is thrown when a node, list, parent node or XPath result needed by the utility is
        /// missing.
        /// </summary>
        public ldXMLNullNodeException()
            : base()
        {
        }
        public ldXMLNullNodeException(string message)
            : base(message)
        {
        }
    }
    /// <summary>
    /// An exception for accessing an XmlDocument or XmlNode which
    /// is empty or null.
    /// </summary>
    public class ldXMLEmptyDocumentException : System.Exception
    {
        /// <summary>
        /// This is thrown when a document or context node is null or has no child nodes to search.
        /// </summary>
        public ldXMLEmptyDocumentException()
            : base()
        {
        }
        public ldXMLEmptyDocumentException(string message)
            : base(message)
        {
        }
    }
    /// <summary>
    /// An exception for destroying an XmlNode with children.
    /// </summary>
    public class ldXMLNodeHasChildrenException : System.Exception
    {
        /// <summary>
        /// This is thrown when a value would overwrite element children and the caller did not
        /// allow destroying them.
        /// </summary>
        public ldXMLNodeHasChildrenException()
            : base()
        {
        }
        public ldXMLNodeHasChildrenException(string message)
            : base(message)
        {
        }
    }
}
