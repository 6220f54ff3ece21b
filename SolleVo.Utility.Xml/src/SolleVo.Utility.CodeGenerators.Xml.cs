namespace SolleVo.Utility.Xml
{
  using System;
  using System.Xml;
  using System.Xml.Schema;
  using System.IO;

  /// <summary>
  /// Documentation Comments
  /// This library/class creates an instance XML document from an XML schema. 
  /// It can be used to generate sample XML from an Schema file. 
  /// Once generated, the resulting XML can be extended as required.
  /// This can save time and eliminate errors when creating test XML data.
  /// it generates a sample xml instance file based on its schema 
  /// which can be loaded to a MS schema tool 
  /// Its sophisticated logic take cares of Xsd any choice, 
  /// namespaces, attribute group references, all kinds of elements and it's data types  
  /// </summary>
  public class SchemaInstanceDoc
  {
    #region Member Variables

    private string msPrefix = "";
    private string msURI = "";
    private XmlSchema mSchema;
    private XmlTextWriter xtw;
    private bool mbThrowEx = true;
    private bool mbGenVals = true;
    private bool mbUseSchemaNS;
    private Exception mEx;
    private bool mbAllChoice;

    #endregion // #region Member Variables

    #region Member Accessors

    public bool ThrowExceptions
    {
      get
      {
        return mbThrowEx;
      }

      set
      {
        mbThrowEx = value;
      }
    }

    public Exception ExceptionFound
    {
      get
      {
        return mEx;
      }
    }

    public bool GenerateAllChoiceElements
    {
      get
      {
        return mbAllChoice;
      }

      set
      {
        mbAllChoice = value;
      }
    }

    public bool GenerateSampleValues
    {
      get
      {
        return mbGenVals;
      }

      set
      {
        mbGenVals = value;
      }
    }

    #endregion // #region Member Accessors

    #region Member Methods

    public SchemaInstanceDoc()
    {


    }

    private void OnValidationError(Object sender, ValidationEventArgs e)
    {
      if (mbThrowEx)
      {
        // The error is kept in ExceptionFound before throwing; with ThrowExceptions off,
        // validation errors are ignored and compilation carries on.
        mEx = new Exception(e.Message, e.Exception);
        throw mEx;
      }
    }


    /// Gerates an XmlDocument for an Instance XML document 
    /// based on the schema that is passed in. 
    /// This function first generates an Instance xml string, then the XmlDocument object.
    public XmlDocument GenInstanceDoc(string sSchema, string nsPrefix, string nsURI, string rootName)
    {
      XmlDocument xd = new XmlDocument();
      // The string is generated unformatted because the document is parsed straight away and
      // indentation would only add whitespace nodes.
      xd.LoadXml(GenInstanceString(sSchema, nsPrefix, nsURI, rootName,false));
      return xd;
    }


    /// <summary>
    /// This method contains the control logic for creating the 
    /// instance XML string based on an XML schema string. 
    /// It directs the flow to the correct methods to parse the string into a 
    /// correctly formatted Instance xml string. It is responsible for any 
    /// required initialization and any exception handling.
    /// <param name="sSchema"> Schema xml string to process
    /// <param name="nsPrefix"> namespace prefix to use for this instance xml if there is a default namespace
    /// <param name="nsURI"> namespace URI to use for this instance xml if there is a default namespace
    /// </summary>
    public string GenInstanceString(string sSchema, string nsPrefix, string nsURI, string rootName, bool formatted)
    {
      try
      {
        StringWriter sw = new StringWriter();
        xtw = new XmlTextWriter(sw);

        if (formatted)
        {
          xtw.Formatting = Formatting.Indented;
          xtw.Indentation = 2;
        }


        StringReader sr = new StringReader(sSchema);
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        readerSettings.DtdProcessing = DtdProcessing.Parse;
        readerSettings.XmlResolver = null;
        using (XmlReader reader = XmlReader.Create(sr, readerSettings))
        {
          mSchema = XmlSchema.Read(reader, null);
        }
        //Need to use XmlSchemaSet as XmlSChema does not resolve the xs:import namespaces. this could generate runtime error while reading documents.
        XmlSchemaSet set = new XmlSchemaSet();
        // Compile must run before generation, because ElementSchemaType, QualifiedName and
        // AttributeSchemaType are only filled in by compilation; without it GenElement sees null
        // types.
        set.ValidationEventHandler += new ValidationEventHandler(OnValidationError);
        set.Add(mSchema);
        set.Compile();

        // Both prefix and URI null means names keep the namespaces the schema gives them; a URI
        // with any prefix overrides every element and attribute namespace; a prefix without a URI
        // leaves both fields at their empty defaults.
        if (nsPrefix == null && nsURI == null)
          mbUseSchemaNS = true;
        else if (nsURI != null)
        {
          msPrefix = nsPrefix;
          msURI = nsURI;
        }


        // A null or empty rootName writes the first global element; with no global elements only the
        // XML declaration is produced, which GenInstanceDoc cannot load.
        if (rootName != null && rootName.Length > 0)
          GenInstance(rootName);
        else
          GenInstance();

        xtw.Close();
        return sw.ToString();
      }
      catch (Exception e)
      {
        // With ThrowExceptions off, any failure is swallowed and an empty string is returned, so
        // callers must check for "" rather than catch.
        if (mbThrowEx)
        {
          mEx = e;
          // Rethrowing with "throw e" resets the stack trace to this method.
          throw e;
        }
      }
      return "";
    }

    /// <summary>
    /// This method processes all the elements stored in the Xml Schema 
    /// (i.e. SchemaElements) and produces the instance XML.
    /// </summary>
    private void GenInstance()
    {
      xtw.WriteStartDocument();
      foreach (XmlSchemaElement element in mSchema.Elements.Values)
      {
        GenElement(element);
        break;
      }
    }

    private void GenInstance(string rootName)
    {
      xtw.WriteStartDocument();
      foreach (XmlSchemaElement element in mSchema.Elements.Values)
      {
        // The match ignores case, so a schema with global elements differing only in case writes
        // each of them.
        if (element.Name.ToLower() == rootName.ToLower())
        {
          GenElement(element);
        }
      }
    }

    /// <summary>
    ///  Write the element to the XML string (element name and namespace)
    ///  handle simple and complex types
    /// </summary>
    /// <param name="element"></param>
    private void GenElement(XmlSchemaElement element)
    {
      if (mbUseSchemaNS)
        xtw.WriteStartElement(element.QualifiedName.Name, element.QualifiedName.Namespace);
      else
        xtw.WriteStartElement(msPrefix, element.QualifiedName.Name, msURI);

      if (element.ElementSchemaType is XmlSchemaComplexType)
      {
        XmlSchemaComplexType type = (XmlSchemaComplexType) element.ElementSchemaType;
        // The content model is read but not used; attributes and particle come from the compiled
        // type.
        XmlSchemaContentModel content = type.ContentModel;

        foreach (XmlSchemaAttribute attribute in type.AttributeUses.Values)
          GenAttribute(attribute);
        if (type.ContentType == XmlSchemaContentType.TextOnly)
          GenValue(type.Datatype);
        GenParticle(type.ContentTypeParticle);

      }
      else
        GenValue(element.ElementSchemaType);

      // write end of element
      xtw.WriteEndElement();

    }

    /// <summary>
    /// Generate any attributes used in the Schema
    /// </summary>
    private void GenAttributes(XmlSchemaObjectCollection attributes)
    {

      foreach (object xsobbase in attributes)
      {
        if (xsobbase is XmlSchemaAttribute)
        {
          XmlSchemaAttribute attribute = (XmlSchemaAttribute) xsobbase;
          GenAttribute(attribute);
        }
        else
        {
          // Anything in the attribute collection that is not an attribute is taken to be an
          // attribute group reference and looked up by RefName in this schema only; groups reached
          // through an import are not in mSchema.AttributeGroups.
          XmlSchemaAttributeGroup attGrp = (XmlSchemaAttributeGroup) mSchema.AttributeGroups[((XmlSchemaAttributeGroupRef) xsobbase).RefName];

          // Groups are expanded recursively, so a group referencing another group is flattened
          // into the same element.
          GenAttributes(attGrp.Attributes);

        }

      }

    }

    /// <summary>
    /// Write Attribute to the XML string 
    /// </summary>
    private void GenAttribute(XmlSchemaAttribute attribute)
    {
      if (mbUseSchemaNS)
        xtw.WriteStartAttribute(attribute.QualifiedName.Name, attribute.QualifiedName.Namespace);
      else
        xtw.WriteStartAttribute(msPrefix, attribute.QualifiedName.Name, msURI);

      GenValue(attribute.AttributeSchemaType);

      xtw.WriteEndAttribute();
    }

    /// <summary>
    /// Generate the Particle
    /// A particle an element, choice, sequence, or group.
    /// </summary>
    private void GenParticle(XmlSchemaParticle particle)
    {
      if (particle == null)
        return;
      if (particle is XmlSchemaElement)
      {
        GenElement((XmlSchemaElement) particle);
        return;
      }
      else if (particle is XmlSchemaSequence)
      {
        foreach (XmlSchemaObject o in ((XmlSchemaSequence) particle).Items)
        {
          // Every sequence item is cast to XmlSchemaParticle; xs:any and group references are
          // particles but fall through GenParticle without writing anything.
          XmlSchemaParticle schParticle = (XmlSchemaParticle) o;
          GenParticle(schParticle);
        }
      }
      else if (particle is XmlSchemaChoice)
      {
        if (mbAllChoice)
        {
          foreach (XmlSchemaObject o in ((XmlSchemaChoice) particle).Items)
          {
            XmlSchemaParticle schParticle = (XmlSchemaParticle) o;
            GenParticle(schParticle);
          }
        }
        else
        {
          // Only the first item of the choice is generated: the return inside the loop stops after
          // one pass, so an empty choice writes nothing.
          foreach (XmlSchemaObject o in ((XmlSchemaChoice) particle).Items)
          {
            XmlSchemaParticle schParticle = (XmlSchemaParticle) o;
            GenParticle(schParticle);
            return;
          }
        }
      }

    }

    /// <summary>
    /// If in GenerateSampleValues mode, generate element value based on type
    /// </summary>
    private void GenValue(object schemaType)
    {
      if (mbGenVals)
      {
        // A simple type yields its Datatype; otherwise schemaType is cast straight to
        // XmlSchemaDatatype, so a complex or null type reaching here fails with an exception
        // rather than a placeholder value.
        XmlSchemaDatatype dataType = (schemaType is XmlSchemaSimpleType) ? ((XmlSchemaSimpleType) schemaType).Datatype : (XmlSchemaDatatype) schemaType;
        Type valueType = dataType.ValueType;

        // Each value comes from the CLR type of the datatype, so all types sharing a CLR type get
        // the same sample, for example "1" for every int or long.
        if (valueType == typeof(bool))
          xtw.WriteString("true");
        else if (valueType == typeof(int) || valueType == typeof(long))
          xtw.WriteString("1");
        else if (valueType == typeof(float) || valueType == typeof(Decimal))
          xtw.WriteString("3.14159");
        else if (valueType == typeof(XmlQualifiedName))
          xtw.WriteString("xml_qualified_name");
        else if (valueType == typeof(System.DateTime))
          xtw.WriteString(dataType.TypeCode == XmlTypeCode.DateTime ? "2005-04-04T00:00:00" : "2005-04-04");
        else if (valueType == typeof(string))
          xtw.WriteString("string");
        else if (valueType == typeof(ulong))
          xtw.WriteString("64");
        else if (valueType == typeof(byte))
          xtw.WriteString("255");
        else
          xtw.WriteString("Not Implemented for this datatype: " + dataType.ToString());

      }
    }
    #endregion // #region Member Methods
  }//SchemaInstanceDoc
}
