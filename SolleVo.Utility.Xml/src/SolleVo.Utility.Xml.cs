namespace SolleVo.Utility.Xml
{
  using System;
  
  /// <summary>
  /// The Xml.ldXMLNullNodeException is thrown if the xml node is null or if its ParentNode is null.
  /// </summary>
  public class ldXMLNullNodeException : Exception
  {
    /// <summary>  Instantiate a ldXMLNullNodeException object.
    /// </summary>
    public ldXMLNullNodeException() { }

    /// <summary>  Instantiate a ldXMLNullNodeException object.
    /// </summary>
    public ldXMLNullNodeException(string message) : base(message) { }
  }
  
  /// <summary>
  /// The Xml.ldXMLNodeHasChildrenException is thrown if the xml node has Childnodes.
  /// </summary>
  public class ldXMLNodeHasChildrenException : Exception
  {
    /// <summary>  Instantiate a ldXMLNodeHasChildrenException object.
    /// </summary>
    public ldXMLNodeHasChildrenException() { }

    /// <summary>  Instantiate a ldXMLNodeHasChildrenException object.
    /// </summary>
    public ldXMLNodeHasChildrenException(string message) : base(message) { }
  }

  /// <summary>
  /// The Xml.ldXMLEmptyDocumentException is thrown if the xml document object is empty. 
  /// </summary>
  public class ldXMLEmptyDocumentException : Exception
  {
    /// <summary>  Instantiate a ldXMLEmptyDocumentException object.
    /// </summary>
    public ldXMLEmptyDocumentException() { }

    /// <summary>  Instantiate a ldXMLEmptyDocumentException object.
    /// </summary>
    public ldXMLEmptyDocumentException(string message) : base(message) { }
  }
}
