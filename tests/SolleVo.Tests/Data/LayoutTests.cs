/*
 * Checks FixedHeader, the layout of a fixed-width file held as lines of name, width, type letter
 * and optional precision. The tests cover how layout text is read, normalised and written back,
 * how a bad line fails, how the field list keeps names and positions in step, and how the encoding
 * is chosen.
 */
using System;
using System.IO;
using SolleVo.Data;
using SolleVo.Data.Fixed;
using Xunit;

namespace SolleVo.Tests.Data
{
  public class LayoutTests
  {
    /// <summary>
    /// This is the normal form GetFmt gives: trimmed names, upper-case type letters, one CRLF-ended
    /// line per field, and EOR last.
    /// </summary>
    const string Fmt = "Name,20,C\r\nAmount,10,N,2\r\nPaid,1,L\r\nBorn,8,D\r\nSeen,14,T\r\nCount,4,I\r\nPrice,12,Y,4\r\nRaw,5,B\r\nEOR,2,B\r\n";

    [Fact]
    public void LayoutFileReadsWritesAndReadsBack()
    {
      using (var tmp = new TempFolder())
      {
        var h = new FixedHeader();
        // The input has extra spaces, a lower-case type, a blank line, a bare LF, a logical field
        // of width 0 and an eor line of type Q. Reading must still give the normal form, with Paid
        // widened to 1 and EOR typed B.
        h.ReadFmtFromFile(tmp.File("in.fmt", "Name, 20 ,c\r\nAmount,10,N,2\r\n\r\nPaid,0,L\nBorn,8,D\r\nSeen,14,T\r\nCount,4,I\r\nPrice,12,Y,4\r\nRaw,5,B\r\neor,2,Q\r\n"));

        Assert.Equal(9, h.Fields.Count);
        // Field lookup ignores case.
        Assert.Equal(FieldType.Currency, h.Fields["PRICE"].FieldType);
        Assert.Equal(4, h.Fields["Price"].FieldPrecision);
        Assert.Equal(FieldType.EOR, h.Fields["EOR"].FieldType);
        Assert.Equal(2, h.EorLength);
        Assert.Equal(Fmt, h.GetFmt());

        var path = tmp.File("out.fmt");
        h.WriteFmtToFile(path);
        var back = new FixedHeader();
        back.ReadFmtFromFile(path);
        Assert.Equal(Fmt, back.GetFmt());
        // When no encoding is given, the header uses code page 1252.
        Assert.Equal(1252, back.Encoding.CodePage);
      }
    }

    [Theory]
    [InlineData("A,5", "Invalid Format Specification: A,5")]
    [InlineData("A,x,C", "Invalid Format Specification: A,x,C")]
    [InlineData("A,5,Z", "Unknown format data type (Z) in line: A,5,Z")]
    public void BadLayoutLinesThrowFmtException(string line, string message)
    {
      var h = new FixedHeader();
      // A bad line throws, but the field read before it stays in the header.
      var ex = Assert.Throws<FmtException>(() => h.ReadFmt("Ok,1,C\r\n" + line));
      Assert.StartsWith(message, ex.Message);
      Assert.Equal("Ok,1,C\r\n", h.GetFmt());
    }

    [Fact]
    public void FieldListKeepsNamesAndPositionsInStep()
    {
      var h = new FixedHeader();
      h.ReadFmt("A,1,C\r\nB,2,C\r\nC,3,C");
      var changes = 0;
      h.Fields.OnFieldsCollectionChange += f => changes++;

      // Field names must be unique regardless of case, so adding b beside B throws and the list is
      // unchanged.
      Assert.ThrowsAny<ArgumentException>(() => h.AddField("b", FieldType.Character, 9, 0));
      Assert.Equal(3, h.Fields.Count);
      Assert.Equal("A,1,C\r\nB,2,C\r\nC,3,C\r\n", h.GetFmt());

      // Inserting Z at 0 moves C to position 3; removing A then pulls B to position 1.
      h.Fields.Insert(0, new FixedField("Z", FieldType.Integer, 4, 0));
      Assert.Equal(3, h.Fields.FieldIndexOf("c"));
      h.RemoveField("a");
      Assert.Equal(1, h.Fields.IndexOf("B"));
      Assert.Equal(-1, h.Fields.IndexOf("A"));
      // RenameField trims the new name. The old name is then gone, so FieldIndexOf throws for it
      // while IndexOf gives -1.
      h.Fields.RenameField("c", " D ");
      Assert.Equal(2, h.Fields.FieldIndexOf("d"));
      Assert.False(h.Fields.ContainsField("C"));
      Assert.Throws<FieldNotFoundException>(() => h.Fields.FieldIndexOf("C"));
      // Renaming onto a name already in use throws and leaves B where it was.
      Assert.ThrowsAny<ArgumentException>(() => h.Fields.RenameField("B", "d"));
      Assert.Equal(1, h.Fields.FieldIndexOf("B"));
      Assert.True(changes >= 2);

      // After Clear the record length is 0, and the indexer gives null for a missing name instead
      // of throwing.
      h.Fields.Clear();
      Assert.Equal(0, h.RecordLength);
      Assert.Null(h.Fields["B"]);
      h.AddField("B", FieldType.Character, 5, 0);
      Assert.Equal(0, h.Fields.FieldIndexOf("b"));
    }

    [Fact]
    public void EncodingFallsBackToWindows1252AndLocksWithTheStructure()
    {
      // A known code page comes back as asked; an unknown one, like a null assignment, falls back
      // to 1252.
      Assert.Equal(437, FixedHeader.GetEncoding(437).CodePage);
      Assert.Equal(1252, FixedHeader.GetEncoding(99999).CodePage);

      var h = new FixedHeader();
      h.Encoding = null;
      Assert.Equal(1252, h.Encoding.CodePage);
      h.Encoding = FixedHeader.GetEncoding(437);
      // Once the structure is locked, a new encoding is ignored.
      h.StructureLocked = true;
      h.Encoding = FixedHeader.GetEncoding(850);
      Assert.Equal(437, h.Encoding.CodePage);
    }
  }
}
