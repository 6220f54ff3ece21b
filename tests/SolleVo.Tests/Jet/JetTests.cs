/*
 * Checks the Jet data layer from the outside. It covers JetDataService's error numbers when the
 * database file is absent, and the mappings from OLE DB and ADO type codes to JetFieldType and on
 * to the general FieldType. It also covers JetRecord's typed getters and setters over one
 * eight-field header, how DBNull cells read, and a DataContractSerializer round trip. SchemaHeader
 * is the only shared piece, and each test builds its own header and record from it, so no test
 * depends on another's state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using SolleVo.Data;
using SolleVo.Data.Jet;
using Xunit;

namespace SolleVo.Tests.Jet
{
  public class JetTests
  {
    // A header built the way JetReader builds one from the OLE DB column schema.
    private static JetHeader SchemaHeader()
    {
      var header = new JetHeader();
      // Each pair is a field name and a raw type code cast to DBTYPEENUM; their order fixes the
      // column indexes the tests use, so index 8 is one past the last field.
      foreach (var col in new[] { ("NAME", 130), ("COUNT", 3), ("PRICE", 131), ("RATE", 4), ("WHEN", 7), ("ID", 72), ("FLAG", 11), ("AMOUNT", 5) })
      {
        var field = new JetField(col.Item1, ((DBTYPEENUM)col.Item2).toJetFieldType());
        // Only a field that maps to Numeric gets precision and scale; scale 3 is why PRICE later
        // formats 5.5m as "5.500" and 5m as "5.000".
        if (field.FieldType == JetFieldType.Numeric) { field.DecimalPrecision = 10; field.DecimalScale = 3; }
        header.AddField(field);
      }
      return header;
    }

    [Fact]
    public void ServiceReportsAMissingDatabaseThroughItsErrorState()
    {
      var service = new JetDataService();
      // A fresh GUID file name under the temp folder gives a path that is not expected to exist,
      // so OpenReader fails and leaves error 100.
      Assert.False(service.OpenReader(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb")));
      Assert.True(service.HasErr());
      Assert.Equal(100, service.ErrNo());
      Assert.False(service.isReaderOpen());
      // Reading with no open reader returns null and replaces the error number, so ErrNo reports
      // the latest failing call, not the first one.
      Assert.Null(service.NextRecord());
      Assert.Equal(60000, service.ErrNo());
    }

    [Fact]
    public void TypeCodesMapToJetAndGeneralFieldTypes()
    {
      Assert.Equal(JetFieldType.Character, DBTYPEENUM.DBTYPE_WSTR.toJetFieldType());
      Assert.Equal(JetFieldType.Short, DBTYPEENUM.DBTYPE_I2.toJetFieldType());
      Assert.Equal(JetFieldType.Byte, DBTYPEENUM.DBTYPE_UI1.toJetFieldType());
      // A code with no Jet counterpart maps to Undefined rather than throwing.
      Assert.Equal(JetFieldType.Undefined, DBTYPEENUM.DBTYPE_I8.toJetFieldType());
      Assert.Equal(JetFieldType.Blob, ADOTYPEENUM.adLongVarWChar.toJetFieldType());
      Assert.Equal(JetFieldType.Short, ADOTYPEENUM.adTinyInt.toJetFieldType());
      Assert.Equal(JetFieldType.Byte, ADOTYPEENUM.adUnsignedTinyInt.toJetFieldType());
      Assert.Equal(JetFieldType.Numeric, ADOTYPEENUM.adNumeric.toJetFieldType());

      // The general mapping widens: Byte becomes Character, Single becomes Double and GUID becomes
      // Blob.
      Assert.Equal(FieldType.Character, JetFieldType.Byte.toFieldType());
      Assert.Equal(FieldType.Integer, JetFieldType.Short.toFieldType());
      Assert.Equal(FieldType.Double, JetFieldType.Single.toFieldType());
      Assert.Equal(FieldType.Blob, JetFieldType.GUID.toFieldType());
      Assert.Equal(FieldType.Unknown, JetFieldType.Undefined.toFieldType());
      Assert.Equal(JetFieldType.DateTime, FieldType.Date.toJetFieldType());
    }

    [Fact]
    public void TypedGettersReadTheValuesGiven()
    {
      var guid = Guid.NewGuid();
      var record = new JetRecord(SchemaHeader(), new object[] { "Smith", 42, 5.5m, 2.5f, new DateTime(2020, 1, 2, 3, 4, 5), guid, true, 3.5 });
      // Lower-case "name" finds the NAME field, so lookups by name ignore case.
      Assert.Equal("Smith", record.StringValue("name"));
      Assert.Equal(42, record.IntegerValue("COUNT"));
      Assert.Equal("5.500", record.Value("PRICE"));
      record.SetValue("PRICE", 5m);
      Assert.Equal("5.000", record.Value("PRICE"));
      // The float 2.5 reads as 2 and the double 3.5 in AMOUNT reads as 4, which fits rounding half
      // to even.
      Assert.Equal(2L, record.WholeNumberValue("RATE"));
      Assert.Equal(4L, record.WholeNumberValue("AMOUNT"));
      // A Boolean true reads as the number 1.0.
      Assert.Equal(1.0, record.NumberValue("FLAG"));
      Assert.Equal(guid, record.GUIDValue("ID"));
      Assert.StartsWith("2020-01-0", record.Value("WHEN"));
      record.DateTimeFormat = DateTimeStringFormat.ISO8601Date;
      Assert.Equal("2020-01-02", record.Value("WHEN"));
      // A Character field holding date text can still be read through DateValue.
      record.SetValue("NAME", "2021-06-07");
      Assert.Equal(new DateTime(2021, 6, 7), record.DateValue("NAME"));

      Assert.Throws<JetTypeException>(() => record.StringValue("COUNT"));
      Assert.Throws<DateTimeFormatException>(() => record.DateTimeValue("COUNT"));
      Assert.Throws<JetFieldNotFoundException>(() => record.Value("NONE"));
      // The eight fields take indexes 0 to 7, so index 8 throws.
      Assert.Throws<JetMaxFieldsException>(() => record.GetValue(8));
      // Until this flag is set, SetValue accepted a decimal for PRICE; once it is set, a string
      // for the integer COUNT field is refused.
      record.EnforceFieldType = true;
      Assert.Throws<JetTypeException>(() => record.SetValue("COUNT", "42"));
    }

    [Fact]
    public void DbNullCellsReadAsTheNullValueOfTheirType()
    {
      var header = SchemaHeader();
      var cells = new object[header.Fields.Count];
      // Fills each of the eight cells with DBNull.
      for (int i = 0; i < cells.Length; i++) cells[i] = DBNull.Value;
      var record = new JetRecord(header, cells);

      Assert.Equal("", record.StringValue("NAME"));
      Assert.Equal(0, record.IntegerValue("COUNT"));
      Assert.Equal(0m, record.DecimalValue("PRICE"));
      Assert.Equal(0f, record.SingleValue("RATE"));
      Assert.Equal(new DateTime(0), record.DateTimeValue("WHEN"));
      Assert.Equal(new DateTime(0), record.DateValue("WHEN"));
      Assert.Equal(Guid.Empty, record.GUIDValue("ID"));
      Assert.False(record.BooleanValue("FLAG"));
      Assert.Equal(0.0, record.DoubleValue("AMOUNT"));
      Assert.Equal(0L, record.WholeNumberValue("RATE"));
      Assert.Equal("", record.Value("WHEN"));
      // Index 4 is the WHEN field, whose DBNull value counts as null or whitespace.
      Assert.True(record.IsNullOrWhitespace(4, true));
      // NullVal returns a zero boxed as the field's own CLR type, not a plain int.
      Assert.IsType<short>(JetFieldType.Short.NullVal());
      Assert.IsType<byte>(JetFieldType.Byte.NullVal());
      // A record built with Initialize starts from the same null values.
      Assert.Equal(0, new JetRecord(header, true).GetValue("COUNT"));
    }

    [Fact]
    public void RecordsKeepDbNullAndFieldNamesAcrossTheServiceContract()
    {
      // Only two values are given for eight fields; the test needs just NAME's DBNull and COUNT's
      // 7 to survive.
      var record = new JetRecord(SchemaHeader(), new object[] { DBNull.Value, 7 });
      var serializer = new DataContractSerializer(typeof(List<JetRecord>));
      using (var stream = new MemoryStream())
      {
        serializer.WriteObject(stream, new List<JetRecord> { record });
        // Rewinds the stream so ReadObject starts at the first written byte.
        stream.Position = 0;
        var copy = ((List<JetRecord>)serializer.ReadObject(stream))[0];
        Assert.True(copy.IsDBNull("NAME"));
        Assert.Equal(7, copy.IntegerValue("COUNT"));
        // The copy still reports PRICE as Numeric, so the field types travel with the record, not
        // just the cell values.
        Assert.Equal(JetFieldType.Numeric, copy.JetType("PRICE"));
      }
    }
  }
}
