/*
 * Runs xUnit checks on the XML helpers. A SchemaInstanceDoc turns an XSD string into a sample
 * instance. That instance is then either checked by XmlUtil.SchemaValidDocument or used as the
 * ordering template when SetOrInsertNode and InsertNode add missing nodes to another document.
 * Other facts read leaf values through the typed NodeXxxVal readers, write them through SetNodeVal
 * and NewNode, rewrite XPath prefixes and axes, and turn a DataSet into XML with DS2XML and build
 * one from XML with XML2DS. The facts share only the schema constants, the Doc helper and the
 * _dummy field, so no fact needs another to run first.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using SolleVo.Utility.Xml;
using Xunit;

namespace SolleVo.Tests.Xml
{
  public class XmlTests
  {
    /// <summary>
    /// Matches the schema's targetNamespace, so XPaths whose prefix is bound to it resolve against
    /// generated instances.
    /// </summary>
    const string Ns = "urn:job";
    /// <summary>
    /// JobDS holds a JobSpec with four typed children in fixed order and a hasChanges attribute,
    /// then a choice of Mail or Fax. Because of the choice, one fact can produce both a valid and
    /// an invalid instance.
    /// </summary>
    const string Xsd =
      "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:job' xmlns='urn:job' elementFormDefault='qualified'>" +
      " <xs:element name='JobDS'><xs:complexType><xs:sequence>" +
      "  <xs:element name='JobSpec'><xs:complexType><xs:sequence>" +
      "   <xs:element name='name' type='xs:string'/><xs:element name='qty' type='xs:int'/>" +
      "   <xs:element name='rush' type='xs:boolean'/><xs:element name='rate' type='xs:decimal'/>" +
      "  </xs:sequence><xs:attribute name='hasChanges' type='xs:string'/></xs:complexType></xs:element>" +
      "  <xs:choice><xs:element name='Mail' type='xs:string'/><xs:element name='Fax' type='xs:string'/></xs:choice>" +
      " </xs:sequence></xs:complexType></xs:element>" +
      "</xs:schema>";

    static XmlDocument Doc(string xml)
    {
      var xd = new XmlDocument();
      xd.LoadXml(xml);
      return xd;
    }

    [Fact]
    public void ExampleFromSchemaFillsMissingNodesInPlace()
    {
      // With sample values off, the example supplies only element order, not content.
      var sid = new SchemaInstanceDoc { GenerateSampleValues = false };
      var example = sid.GenInstanceDoc(Xsd, "jobns", Ns, "JobDS");
      var job = Doc("<jobns:JobDS xmlns:jobns='urn:job'><jobns:JobSpec><jobns:name>A</jobns:name><jobns:rate>1.5</jobns:rate></jobns:JobSpec></jobns:JobDS>");

      // The job has no qty, so one is inserted; the example places it between name and rate, which
      // the child-order assertion checks.
      XmlUtil.SetOrInsertNode(ref job, "/jobns:JobDS/jobns:JobSpec/jobns:qty", "jobns", Ns, example, "jobns", Ns, 12);
      // The name element already exists, so only its text changes; "B<C" reads back unchanged
      // because it is stored as text, not parsed as markup.
      XmlUtil.SetOrInsertNode(ref job, "/jobns:JobDS/jobns:JobSpec/jobns:name", "jobns", Ns, example, "jobns", Ns, "B<C");

      Assert.Equal(new[] { "name", "qty", "rate" }, job.DocumentElement.FirstChild.ChildNodes.Cast<XmlNode>().Select(n => n.LocalName));
      Assert.Equal(12, XmlUtil.NodeIntVal(job, "jobns", Ns, "/jobns:JobDS/jobns:JobSpec/jobns:qty"));
      Assert.Equal("B<C", XmlUtil.NodeStringVal(job, "jobns", Ns, "/jobns:JobDS/jobns:JobSpec/jobns:name"));
      Assert.Equal(1.5m, XmlUtil.NodeDecimalVal(job, "jobns", Ns, "/jobns:JobDS/jobns:JobSpec/jobns:rate"));
    }

    [Fact]
    public void SampleInstanceFollowsTheSchema()
    {
      var sid = new SchemaInstanceDoc();
      // The root name is passed as "jobds", yet the XPaths below expect a JobDS root in urn:job
      // even though the prefix and namespace are null.
      var xml = sid.GenInstanceString(Xsd, null, null, "jobds", false);
      string msg = "unset";

      Assert.True(XmlUtil.SchemaValidDocument(Xsd, xml, false, ref msg), msg);
      // A successful validation must leave msg untouched.
      Assert.Equal("unset", msg);
      var xd = Doc(xml);
      Assert.Equal("string", XmlUtil.NodeStringVal(xd, "j", Ns, "/j:JobDS/j:JobSpec/@hasChanges"));
      Assert.Equal(new[] { "string", "1", "true", "3.14159" },
        XmlUtil.NodeLists(xd, "j", Ns, "/j:JobDS/j:JobSpec/*", true).Cast<XmlNode>().Select(n => n.InnerText));
      // By default only the first branch of the choice, Mail, is generated.
      Assert.True(XmlUtil.IsNode(xml, "j", Ns, "/j:JobDS/j:Mail"));
      Assert.False(XmlUtil.IsNode(xml, "j", Ns, "/j:JobDS/j:Fax"));

      // Generating every choice branch emits both Mail and Fax, which breaks xs:choice. With
      // false, validation reports the failure through msg; with true, it throws
      // XmlSchemaException.
      sid.GenerateAllChoiceElements = true;
      xml = sid.GenInstanceString(Xsd, null, null, "JobDS", true);
      Assert.True(XmlUtil.IsNode(xml, "j", Ns, "/j:JobDS/j:Fax"));
      Assert.False(XmlUtil.SchemaValidDocument(Xsd, xml, false, ref msg));
      Assert.NotEqual("unset", msg);
      Assert.ThrowsAny<System.Xml.Schema.XmlSchemaException>(() => XmlUtil.SchemaValidDocument(Xsd, xml, true, ref msg));
    }

    [Fact]
    public void SampleInstanceOfSeveralGlobalElementsAndADerivedType()
    {
      const string schema = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>" +
        "<xs:complexType name='B'><xs:sequence><xs:element name='x' type='xs:int'/></xs:sequence><xs:attribute name='id' type='xs:int'/></xs:complexType>" +
        "<xs:complexType name='D'><xs:complexContent><xs:extension base='B'><xs:sequence><xs:element name='y' type='xs:date'/></xs:sequence></xs:extension></xs:complexContent></xs:complexType>" +
        "<xs:element name='r' type='D'/><xs:element name='a' type='xs:string'/></xs:schema>";
      // With a null root and two global elements, the fact expects r, of the derived type D, to
      // carry the inherited id attribute and the extension's y element.
      var xml = new SchemaInstanceDoc().GenInstanceString(schema, null, null, null, false);
      string msg = "unset";
      Assert.True(XmlUtil.SchemaValidDocument(schema, xml, false, ref msg), msg);
      // An empty prefix and namespace match unqualified names, since this schema has no target
      // namespace.
      Assert.True(XmlUtil.IsNode(xml, "", "", "/r[@id]/y"));
    }

    [Fact]
    public void BadSchemaThrowsOrGivesEmptyText()
    {
      // With ThrowExceptions off, unparsable schema text yields an empty string. With it on, an
      // unresolved type throws and the exception is also kept in ExceptionFound.
      var sid = new SchemaInstanceDoc { ThrowExceptions = false };
      Assert.Equal("", sid.GenInstanceString("<xs:schema", null, null, null, false));
      sid.ThrowExceptions = true;
      Assert.ThrowsAny<Exception>(() => sid.GenInstanceString("<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='a' type='nope'/></xs:schema>", null, null, null, false));
      Assert.NotNull(sid.ExceptionFound);
    }

    [Fact]
    public void NodeReadsConvertLeafValuesAndDefaultWhenMissing()
    {
      const string xml = "<r><a>5</a><b><c>x</c></b><d>2024-01-02</d><e>TRUE</e><f>1.25</f><g>300</g><h/></r>";
      var xd = Doc(xml);
      Assert.Equal("5", XmlUtil.NodeStringVal(xml, "/r/a"));
      // b has an element child, so it is not a leaf: with the throw flag false the reader returns
      // null, while the short overload throws.
      Assert.Null(XmlUtil.NodeStringVal(xd, "", "", "/r/b", false));
      Assert.Throws<ldXMLNodeHasChildrenException>(() => XmlUtil.NodeStringVal(xml, "/r/b"));
      Assert.Equal(new DateTime(2024, 1, 2), XmlUtil.NodeDateVal(xml, "/r/d"));
      Assert.True(XmlUtil.NodeBoolVal(xml, "/r/e"));
      // 300 exceeds a byte's 0–255 range, so the conversion raises OverflowException instead of
      // wrapping.
      Assert.Throws<OverflowException>(() => XmlUtil.NodeByteVal(xml, "/r/g"));
      Assert.Equal(7, XmlUtil.NodeLists(xml, "/r/*").Count);

      // A missing node with throwing off gives 1899-01-01 instead of an exception.
      Assert.Equal(new DateTime(1899, 1, 1), XmlUtil.NodeDateVal(xd, "", "", "/r/zz", false));
      // "/r/[" is not valid XPath; with throwing off, IsNode returns false.
      Assert.False(XmlUtil.IsNode(xd, "", "", "/r/[", false, ref _dummy));
      // The search starts from the empty element h, and with throwing on this raises
      // ldXMLEmptyDocumentException.
      Assert.Throws<ldXMLEmptyDocumentException>(() => XmlUtil.IsNode(xd.SelectSingleNode("/r/h"), "", "", "x", true, ref _dummy));

      // The short overload resolves the p prefix although no namespace argument is passed.
      Assert.Equal("v", XmlUtil.NodeStringVal("<p:r xmlns:p='urn:x'><p:a>v</p:a></p:r>", "/p:r/p:a"));
    }

    /// <summary>
    /// Receives the node IsNode hands back by ref; no fact inspects it.
    /// </summary>
    static XmlNode _dummy;

    [Fact]
    public void SettingValuesGuardsChildrenAndWritesXmlForms()
    {
      var xd = Doc("<r a='1'><b><c/></b><d>old</d></r>");
      var b = xd.SelectSingleNode("/r/b");
      // b still has child c, so a plain set is refused. The true flag below replaces the children,
      // and the boolean is written in lowercase XML form.
      Assert.Throws<ldXMLNodeHasChildrenException>(() => XmlUtil.SetNodeVal("x", ref b));
      XmlUtil.SetNodeVal(true, ref b, true);
      Assert.Equal("<b>true</b>", b.OuterXml);
      var d = xd.SelectSingleNode("/r/d");
      XmlUtil.SetNodeVal(new DateTime(2024, 1, 2), ref d, "yyyyMMdd");
      Assert.Equal("20240102", d.InnerText);
      var a = xd.SelectSingleNode("/r/@a");
      // Attributes are set too, and the decimal keeps its scale: 3.50m becomes "3.50".
      XmlUtil.SetNodeVal(3.50m, ref a);
      Assert.Equal("3.50", a.Value);

      Assert.Equal("<p:n xmlns:p=\"urn:x\">5</p:n>", XmlUtil.NewNode("n", "p", "urn:x", XmlNodeType.Element, 5).OuterXml);
      var attr = XmlUtil.NewNode("q", "p", "urn:x", XmlNodeType.Attribute, "v");
      // Only the first seven characters, the attribute's name and value, are compared.
      Assert.Equal("p:q=\"v\"", attr.OuterXml.Substring(0, 7));
      Assert.Equal("3", XmlUtil.NewNode("q", null, null, XmlNodeType.Attribute, 3).Value);
      // Text is not a kind NewNode builds, so it returns null.
      Assert.Null(XmlUtil.NewNode("t", null, null, XmlNodeType.Text));
    }

    [Fact]
    public void XPathStepsTakeANewPrefix()
    {
      // Every element step gets the new prefix in place of any old one, @ expands to attribute::,
      // and text() stays unprefixed.
      Assert.Equal("/t:a/t:b[attribute::id='1']/text()", XmlUtil.XPathReplacePrefix("/ns:a/b[@id='1']/text()", "t"));
      // The true flag drops the last step, so "/ns:a/ns:b" becomes "/t:a" and a single step "a"
      // becomes empty.
      Assert.Equal("/t:a", XmlUtil.XPathReplacePrefix("/ns:a/ns:b", "t", true));
      Assert.Equal("a/b", XmlUtil.XPathReplacePrefix("x:a/x:b", null));
      Assert.Equal("", XmlUtil.XPathReplacePrefix("a", "t", true));
      // // becomes /descendant-or-self::node()/, .. becomes parent::node(), and @ becomes
      // attribute::.
      Assert.Equal("a/descendant-or-self::node()/b/parent::node()/attribute::c", XmlUtil.ExpandXPathAxis("a//b/../@c"));
      Assert.Equal("x:*", XmlUtil.ReplaceXPathPrefix("*", "x"));
      Assert.True(XmlUtil.IsXPathNodeQName("p:n"));
      Assert.False(XmlUtil.IsXPathNodeQName(":a"));
    }

    [Fact]
    public void InsertedNodesFollowTheExampleOrder()
    {
      // The example fixes the sibling order JobBase, JobSpec, JobFile, JobMatch. The job lacks
      // JobSpec and has one JobFile holding 1.
      var example = Doc("<j:JobDS xmlns:j='urn:job'><j:JobBase/><j:JobSpec/><j:JobFile/><j:JobMatch/></j:JobDS>");
      var job = Doc("<j:JobDS xmlns:j='urn:job'><j:JobBase/><j:JobFile>1</j:JobFile><j:JobMatch/></j:JobDS>");
      Func<string, XmlNode> file = t => XmlUtil.NewNode("JobFile", "j", Ns, XmlNodeType.Element, t);

      // Both calls pass true; the call with the parent path is expected to place "2" after the
      // existing JobFile, the one without it to place "0" before.
      XmlUtil.InsertNode(ref job, example, "/j:JobDS/j:JobFile", "/j:JobDS", true, file("2"));
      XmlUtil.InsertNode(ref job, example, "/j:JobDS/j:JobFile", true, file("0"));
      // JobSpec is missing, so it goes where the example puts it, between JobBase and JobFile.
      XmlUtil.InsertNode(ref job, example, "/j:JobDS/j:JobSpec", Doc("<j:JobSpec xmlns:j='urn:job'>s</j:JobSpec>").DocumentElement);

      Assert.Equal("JobBase JobSpec:s JobFile:0 JobFile:1 JobFile:2 JobMatch",
        string.Join(" ", job.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.LocalName + (n.InnerText.Length > 0 ? ":" + n.InnerText : ""))));
      // A path through an element that the example lacks raises ldXMLNullNodeException.
      Assert.Throws<ldXMLNullNodeException>(() => XmlUtil.InsertNode(ref job, example, "/j:JobDS/j:Nope/j:JobFile", file("9")));
    }

    [Fact]
    public void DataSetXmlWithoutSchemaSkipsMissingValues()
    {
      var ds = new DataSet("DS");
      var t = ds.Tables.Add("T");
      t.Columns.Add("name");
      t.Columns.Add("when", typeof(DateTime));
      t.Rows.Add("a", DBNull.Value);
      t.Rows.Add(DBNull.Value, new DateTime(2024, 1, 2));
      // DBNull cells produce no element. Rows added and never accepted get hasChanges="added".
      // Dates use round-trip format with the local offset, hence the appended ToString("zzz").
      Assert.Equal("<DS xmlns=\"\"><T hasChanges=\"added\"><name>a</name></T><T hasChanges=\"added\"><when>2024-01-02T00:00:00.0000000"
        + new DateTime(2024, 1, 2).ToString("zzz") + "</when></T></DS>", XmlUtil.DS2XML(ds, null, false));
    }

    [Fact]
    public void DataSetXmlWritesDeletedRowsReadFromXml()
    {
      const string schema = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='DS'><xs:complexType><xs:sequence>" +
        "<xs:element name='T' maxOccurs='unbounded'><xs:complexType><xs:sequence><xs:element name='name' type='xs:string'/></xs:sequence>" +
        "<xs:attribute name=\"hasChanges\" type='xs:string'/></xs:complexType></xs:element></xs:sequence></xs:complexType></xs:element></xs:schema>";
      // Rows read from XML take their state from hasChanges: "deleted" keeps the first row
      // deleted, and the row with no attribute is written back as "none".
      var ds = XmlUtil.XML2DS("<DS><T hasChanges='deleted'><name>a</name></T><T><name>b</name></T></DS>", schema);
      const string xml = "<DS xmlns=\"\"><T hasChanges=\"deleted\"><name>a</name></T><T hasChanges=\"none\"><name>b</name></T></DS>";
      // The output is the same with or without the schema.
      Assert.Equal(xml, XmlUtil.DS2XML(ds, schema, false));
      Assert.Equal(xml, XmlUtil.DS2XML(ds, null, false));
    }
  }
}
