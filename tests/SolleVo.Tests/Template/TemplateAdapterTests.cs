/*
 * Checks TemplateAdapter's rendering of XML templates against DataTable or DataRow input by
 * comparing exact output strings. Each test builds a small table with Table and traces one group
 * of features: row limits and padding, float fields, conditional prefixes and binary codes, field
 * formats, error reporting, and overlay.
 */
using System;
using System.Data;
using System.Text;
using SolleVo.Template;
using Xunit;

namespace SolleVo.Tests.Template
{
  public class TemplateAdapterTests
  {
    /// <summary>
    /// Columns are added with no type, so they hold strings, and the 7 and 12 below become "7" and
    /// "12".
    /// </summary>
    static DataTable Table(string[] columns, params object[][] rows)
    {
      var dt = new DataTable("T");
      foreach (var c in columns) dt.Columns.Add(c);
      foreach (var r in rows) dt.Rows.Add(r);
      return dt;
    }

    [Fact]
    public void TemplateFileRendersRowsFieldsAndVariables()
    {
      using (var tmp = new TempFolder())
      {
        var path = tmp.File("label.xml",
          "<template><datarow maxrows=\"2\">" +
          "<content>Name:</content>" +
          "<datafield field=\"Name\" minwidth=\"6\" padchar=\".\" spacer=\"1\"/>" +
          "<datafield field=\"Qty\" minwidth=\"4\" padleft=\"true\" padchar=\"0\"/>" +
          "<variable name=\"Batch\" lspacer=\"1\" crlf=\"1\"/>" +
          "</datarow></template>");
        var dt = Table(new[] { "Name", "Qty" }, new object[] { "Ann", 7 }, new object[] { "Bo", 12 }, new object[] { "Cy", 1 });
        string err = null;

        var text = TemplateAdapter.ApplyTemplate(path, dt, new string[,] { { "batch", "B7" } }, ref err);

        Assert.Equal("", err);
        // maxrows=2 stops after Bo, and the lowercase key batch still fills Batch. Ann is padded
        // with dots to six characters and followed by one space, 7 becomes 0007, lspacer puts a
        // space before B7, and crlf ends the row.
        Assert.Equal("Name:Ann... 0007 B7\r\nName:Bo.... 0012 B7\r\n", text);
      }
    }

    [Fact]
    public void FloatFieldsPackValuesAndAnItemPastTheListIsMarked()
    {
      var dt = Table(new[] { "A1", "A2", "A3" }, new object[] { "X", DBNull.Value, "Y" });
      var xml = "<t><datarow>" +
        "<floatfieldsup fieldlist=\"A1, A2, A3\"/><floatfieldsdown fieldlist=\"A1,A2,A3\"/>" +
        "<floatfield item=\"0\" pipe=\"1\"/><floatfield item=\"1\" pipe=\"1\"/><floatfield item=\"2\" pipe=\"1\"/>" +
        "<floatfield item=\"3\"/>" +
        "<floatfielddown item=\"0\" pipe=\"1\"/><floatfielddown item=\"1\" pipe=\"1\"/>" +
        "</datarow></t>";
      string err = null;

      // Both lists skip the null A2 and pack X and Y. In the up list, item 2 is empty and prints
      // no pipe, and item 3 lies past the three names, so it prints [???] and sets an error. In
      // the down list, item 0 prints X| and item 1 prints nothing.
      var text = TemplateAdapter.ApplyTemplateFromXml(xml, dt, null, null, ref err);

      Assert.Equal("X|Y|[???]X|", text);
      Assert.Contains("Floatfield", err);
    }

    [Fact]
    public void ConditionalPrefixesFollowEarlierOutputAndShortBinaryCodesWork()
    {
      var dt = Table(new[] { "A", "B" }, new object[] { "a", "b" });
      var xml = "<t><datarow>" +
        "<datafield field=\"A\" conditional_lcrlf=\"1\"/>" +
        "<datafield field=\"B\" conditional_lspacer=\"2\" binary=\"9,1\"/>" +
        "<variable name=\"v\" conditional_ltab=\"1\" lbinary=\"65,2\"/>" +
        "</datarow></t>";
      string err = null;

      var text = TemplateAdapter.ApplyTemplateFromXml(xml, dt, null, new string[,] { { "v", "c" } }, ref err);

      // A is the first output, so its conditional CRLF is dropped. B gets two spaces before it and
      // one code 9 tab after it. v gets a tab and then two code 65 characters before c.
      Assert.Equal("a  b\t\tAAc", text);
    }

    [Fact]
    public void FieldFormatsMissingFieldsAndDataRowInput()
    {
      var row = Table(new[] { "Code", "Long", "When", "Bad" }, new object[] { "2", "abcdefg", "2024-03-05 14:07:09", "soon" }).Rows[0];
      var xml = "<t><datarow>" +
        "<datafield field=\"Code\" format=\"enum\" enumlist=\"Red;Green;Blue\" spacer=\"1\"/>" +
        "<datafield field=\"Code\" format=\"enum\" enumlist=\"Red\" spacer=\"1\"/>" +
        "<datafield field=\"Long\" maxwidth=\"3\" minwidth=\"5\"/>" +
        "<datafield field=\"Nope\" comma=\"1\"/>" +
        "<datafield field=\"When\" format=\"datetime\" lf=\"1\"/>" +
        "<datafield field=\"Bad\" format=\"datetime\"/>" +
        "</datarow></t>";
      string err = null;

      // Code 2 gives Green, the second entry, but stays 2 when the list is too short. maxwidth 3
      // wins over minwidth 5. The missing field prints nothing yet keeps its comma, and an
      // unparsable date prints question marks.
      Assert.Equal("Green 2 abc,03/05/24 2:07:09 PM\n??/??/?? ?:??:?? ?",
        TemplateAdapter.ApplyTemplateFromXml(xml, null, row, null, false, ref err));
      // With the last flag true, the missing field is shown by name, and neither call puts text in
      // err.
      Assert.StartsWith("Green 2 abc[Not Found: Nope],",
        TemplateAdapter.ApplyTemplateFromXml(xml, null, row, null, true, ref err));
      Assert.Equal("", err);
    }

    [Fact]
    public void MissingDataOrDatarowIsReportedInTheError()
    {
      string err = null;
      Assert.Equal("", TemplateAdapter.ApplyTemplateFromXml("<t><x/></t>", Table(new[] { "A" }, new object[] { "a" }), null, null, ref err));
      Assert.StartsWith("ApplyTemplate: ", err);

      Assert.Equal("", TemplateAdapter.ApplyTemplateFromXml("<t><datarow/></t>", null, null, null, ref err));
      // err starts with the new message, so text from the earlier call is not carried over.
      Assert.StartsWith("DataTable and DataRow do not exist\r\nApplyTemplate: ", err);

      TemplateAdapter.ApplyTemplate("/no/such/template.xml", new string[,] { { "a", "b" } }, ref err);
      Assert.StartsWith("ApplyTemplate: ", err);
    }

    [Fact]
    public void OverlayWritesBackOverTheOutput()
    {
      // A negative offset counts back from the end: -3 on ten characters starts at 7, and the
      // overlay may run past the end.
      var sb = new StringBuilder("HELLOWORLD");
      TemplateAdapter.OverlayResult(ref sb, "XYZW", -3);
      Assert.Equal("HELLOWOXYZW", sb.ToString());

      sb = new StringBuilder("HELLOWORLD");
      TemplateAdapter.OverlayResult(ref sb, "XY", -4);
      Assert.Equal("HELLOWXYLD", sb.ToString());

      sb = new StringBuilder("HELLOWORLD");
      // Spaces in the overlay leave the existing characters in place: at 8 they keep LD, and AB
      // follows.
      TemplateAdapter.OverlayResult(ref sb, "  AB", -2);
      Assert.Equal("HELLOWORLDAB", sb.ToString());
    }
  }
}
