/*
 * Base for a header that describes a record layout: an ordered field collection, a text encoding
 * and the fmt text form of the layout. The fmt form has one line per field, "name,length,typecode"
 * with an optional fourth precision part. ReadFmt parses it into calls to the abstract AddField,
 * and GetFmt writes the current fields back in the same form. StructureLocked stops the Encoding
 * property from changing, and subclasses supply field creation and NewRecord, which IHeader
 * exposes as IRecord.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SolleVo.Data
{

  public abstract class HeaderBase<TFieldsCollection, TField, TRecord> : IHeader
    where TFieldsCollection : IFieldsCollection, new()
    where TField : IField
    where TRecord : IRecord
  {
    /// <summary>
    /// Windows code page 1252 is used when no other encoding is set or the requested one is
    /// unavailable.
    /// </summary>
    public const int DefaultCodePage = 1252;

    internal readonly static Encoding DefaultEncoding = HeaderBase<TFieldsCollection, TField, TRecord>.GetEncoding(DefaultCodePage);

    internal Encoding _encoding = HeaderBase<TFieldsCollection, TField, TRecord>.DefaultEncoding;
    /// <summary>
    /// Created through the new() constraint, so each header starts with an empty field collection
    /// of its own.
    /// </summary>
    internal TFieldsCollection _fields = new TFieldsCollection();
    public bool StructureLocked { get; set; }

    public virtual Encoding Encoding
    {
      get { return _encoding; }
      set
      {
        // A null value or a locked structure leaves the current encoding in place without raising
        // an error.
        if (!this.StructureLocked && value != null)
          _encoding = value;
      }
    }
    /// <summary>
    /// Tries the encodings built into the runtime, then the extra code pages from
    /// CodePagesEncodingProvider, which .NET Core needs for code pages such as 1252; when both
    /// fail, DefaultEncoding is returned.
    /// </summary>
    public static System.Text.Encoding GetEncoding(int codepage = DefaultCodePage)
    {
      try
      {
        return System.Text.Encoding.GetEncoding(codepage);
      }
      catch
      {
      }
      try
      {
        return System.Text.CodePagesEncodingProvider.Instance
          .GetEncoding(codepage) ?? DefaultEncoding;
      }
      catch
      {
      }
      return DefaultEncoding;
    }

    /// <summary>
    /// Set by ReadFmt to the length given on an EOR line.
    /// </summary>
    public int EorLength;


    public virtual TFieldsCollection Fields
    {
      get { return _fields; }
    }

    IFieldsCollection IHeader.Fields
    {
      get { return (IFieldsCollection)_fields; }
    }

    /// <summary>
    /// Writes one CRLF-terminated line per field, so a Numeric PRICE of length 10 and precision 2
    /// gives "PRICE,10,N,2". Double is written as N and Blob as B, so ReadFmt reads them back as
    /// Numeric and Binary; types without a case throw NotImplementedException.
    /// </summary>
    public virtual string GetFmt()
    {
      var s = "";
      foreach (var field in this.Fields)
      {
        switch (field.FieldType)
        {
          case FieldType.Character:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",C" + "\r\n";
            break;
          case FieldType.Boolean:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",L" + "\r\n";
            break;
          case FieldType.Numeric:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",N," + field.FieldPrecision.ToString() + "\r\n";
            break;
          case FieldType.Currency:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",Y," + field.FieldPrecision.ToString() + "\r\n";
            break;
          case FieldType.Date:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",D" + "\r\n";
            break;
          case FieldType.DateTime:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",T" + "\r\n";
            break;
          case FieldType.Double:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",N," + field.FieldPrecision.ToString() + "\r\n";
            break;
          case FieldType.Integer:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",I" + "\r\n";
            break;
          case FieldType.Blob:
          case FieldType.Binary:
            s = s + field.FieldName + "," + field.FieldLength.ToString() + @",B" + "\r\n";
            break;
          case FieldType.EOR:
            // The EOR line is written under the name EOR whatever the field is called, which is
            // the name ReadFmt looks for.
            s = s + "EOR" + "," + field.FieldLength.ToString() + @",B" + "\r\n";
            break;
          default:
            throw new NotImplementedException();
        }
      }
      return s;
    }

    public abstract void AddField(string name, FieldType fieldType, int length, int precision);
    public abstract void AddField(IField item);
    public abstract void AddField(TField item);

    IRecord IHeader.NewRecord()
    {
      return NewRecord();
    }

    public abstract TRecord NewRecord();

    /// <summary>
    /// Each line calls AddField as soon as it is parsed, so fields from lines before a failing one
    /// stay added.
    /// </summary>
    public virtual void ReadFmt(string fmt)
    {
      using (var reader = new StringReader(fmt))
      {
        var rec = reader.ReadLine();
        while (rec != null)
        {
          try
          {
            // The next line is read here because this path skips the read at the end of the try
            // block.
            if (String.IsNullOrWhiteSpace(rec))
            {
              rec = reader.ReadLine();
              continue;
            }
            // Split keeps empty parts, so "A,,C" has three parts and then fails when the empty
            // length is converted.
            var a = rec.Split(",".ToCharArray());
            if (!(a?.Length > 2 && a[0] != null && a[1] != null && a[2] != null)) throw new FmtException("Invalid Format Specification: " + rec);
            var name = a[0].Trim();
            // Convert.ToInt32 uses the current culture and accepts surrounding spaces, so " 10" is
            // read as 10.
            var length = Convert.ToInt32(a[1]);
            var fieldtype = a[2].Trim().ToUpperInvariant();
            var precision = 0;
            if (a.Length > 3 && !string.IsNullOrWhiteSpace(a[3]))
            {
              precision = Convert.ToInt32(a[3]);
            }
            switch (fieldtype)
            {
              case "C":
                AddField(name, FieldType.Character, length, 0);
                break;
              case "L":
                // A Boolean with a zero or negative length gets length 1.
                if (length > 0)
                {
                  AddField(name, FieldType.Boolean, length, 0);
                }
                else
                {
                  AddField(name, FieldType.Boolean, 1, 0);
                }
                break;
              case "N":
                AddField(name, FieldType.Numeric, length, precision);
                break;
              case "Y":
                AddField(name, FieldType.Currency, length, precision);
                break;
              case "D":
                AddField(name, FieldType.Date, length, 0);
                break;
              case "T":
                AddField(name, FieldType.DateTime, length, 0);
                break;
              case "I":
                AddField(name, FieldType.Integer, length, 0);
                break;
              // B and Q both mean binary. A line named EOR, in any case, becomes the end-of-record
              // field, is stored under the name EOR and sets EorLength.
              case "B":
              case "Q":
                if (name.ToUpper() == "EOR")
                {
                  EorLength = length;
                  AddField("EOR", FieldType.EOR, length, 0);
                }
                else
                {
                  AddField(name, FieldType.Binary, length, 0);
                }
                break;
              default:
                throw new FmtException("Unknown format data type (" + fieldtype + ") in line: " + rec);
            }
            rec = reader.ReadLine();
          }
          catch (Exception ex)
          {
            // FmtException passes through unchanged; other errors, such as a bad number or an
            // exception from AddField, are wrapped with the failing line and their message.
            if (ex is FmtException) throw;
            throw new FmtException("Invalid Format Specification: " + rec + "\r\n" + ex.Message);
          }
        }
        reader.Close();
      }
    }

    /// <summary>
    /// Reads the whole file with StreamReader's default UTF-8 decoding and byte order mark
    /// detection, independent of the header's Encoding.
    /// </summary>
    public virtual void ReadFmtFromFile(string path)
    {

      using (var reader = new StreamReader(path))
      {
        ReadFmt(reader.ReadToEnd());
        reader.Close();
      }
    }

    /// <summary>
    /// Looks the field up by name first; with FieldsCollectionBase an unknown name yields null, and
    /// the removal then returns false without throwing.
    /// </summary>
    public virtual void RemoveField(string name)
    {
      this.Fields.Remove(this.Fields[name]);
    }

    /// <summary>
    /// Removes the field that has the item's name, which need not be the same object.
    /// </summary>
    public virtual void RemoveField(IField item)
    {
      this.Fields.Remove(this.Fields[item.FieldName]);
    }

    /// <summary>
    /// Creates or overwrites the file, written as UTF-8 by StreamWriter's default.
    /// </summary>
    public virtual void WriteFmtToFile(string path)
    {
      using (StreamWriter writer = new StreamWriter(path))
      {
        writer.Write(this.GetFmt());
        
        writer.Flush();
        writer.Close();
      }
    }
  }
}
