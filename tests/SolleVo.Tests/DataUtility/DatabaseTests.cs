/*
 * Checks the Database helpers that turn wildcard text into SQL LIKE patterns and read column
 * values from a DataSet or DataRow, falling back to a default for DBNull. Orders builds a fresh
 * DataSet for each test. It holds an Orders table with one filled row and one all-DBNull row, plus
 * an Empty table with no columns.
 */
using System;
using System.Data;
using SolleVo.Data.Utility;
using Xunit;

namespace SolleVo.Tests.DataUtility
{
  public class DatabaseTests
  {
    static DataSet Orders()
    {
      var ds = new DataSet();
      var t = ds.Tables.Add("Orders");
      t.Columns.Add("Name", typeof(string));
      t.Columns.Add("Qty", typeof(int));
      t.Columns.Add("Due", typeof(DateTime));
      t.Columns.Add("Paid", typeof(bool));
      t.Rows.Add("Ann", 3, new DateTime(2024, 1, 2), true);
      t.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
      ds.Tables.Add("Empty");
      return ds;
    }

    [Fact]
    public void WildcardsBecomeLikePatternsAndNullsGiveDefaults()
    {
      // '*' becomes '%' and '?' becomes '_'. A literal '%' in the input is escaped with a
      // backslash.
      Assert.Equal("ab%", Database.SqlWildcard("ab*", false));
      Assert.Equal(@"5\%_", Database.SqlWildcard("5%?", true));

      var ds = Orders();
      var row = ds.Tables["Orders"].Rows[1];
      Assert.Equal("Ann", Database.ColStringVal(ref ds, "Orders", 0, "Name", "?"));
      // Row 1 holds only DBNull, so each Col*Val call on it returns the default that was passed
      // in.
      Assert.Equal("?", Database.ColStringVal(ref row, "Name", "?"));
      Assert.Equal(-1, Database.ColIntVal(ref ds, "Orders", 1, "Qty", -1));
      Assert.Equal(new DateTime(2000, 1, 1), Database.ColDateTimeVal(ref row, "Due", new DateTime(2000, 1, 1)));
      Assert.True(Database.ColBoolVal(ref ds, "Orders", 0, "Paid", false));
      Assert.True(Database.TableHasRows(ref ds, "Orders"));
    }

    /// <summary>
    /// A backslash keeps a wildcard literal ('\*x\?' gives '*x?') and is dropped before a plain
    /// letter. '[', ']' and '_' are escaped. With the flag true, trailing stars vanish: 'ab**'
    /// gives 'ab'.
    /// </summary>
    [Theory]
    [InlineData("ab**", true, "ab")]
    [InlineData("a%", true, @"a\%")]
    [InlineData(@"\*x\?", false, "*x?")]
    [InlineData(@"\a", false, "a")]
    [InlineData("[x]_", false, @"\[x\]\_")]
    [InlineData(@"C:\\dir\\*", false, @"C:\\dir\\%")]
    [InlineData("", true, "")]
    public void WildcardRules(string wildcard, bool impliedEnd, string expected)
    {
      Assert.Equal(expected, Database.SqlWildcard(wildcard, impliedEnd));
    }

    [Fact]
    public void NullChecksCoverMissingTablesColumnsAndDataSets()
    {
      var ds = Orders();
      DataSet none = null;
      Assert.False(Database.TableHasRows(ref ds, "Empty"));
      Assert.False(Database.TableHasRows(ref ds, "Nope"));
      Assert.False(Database.TableHasRows(ref ds, 5));
      Assert.True(Database.TableHasRows(ref ds, 0));
      Assert.False(Database.TableHasRows(ref none, "Orders"));
      // With the trailing true, a missing column counts as null. Without it, the same lookup
      // throws ArgumentException.
      Assert.True(Database.IsColNull(ref ds, "Orders", 0, "Nope", true));
      Assert.Throws<ArgumentException>(() => Database.IsColNull(ref ds, "Orders", 0, "Nope"));
      // These overloads take table, row and column by position. ColVal returns the default 7 only
      // for the DBNull cell.
      Assert.True(Database.IsColNull(ref ds, 0, 1, 1));
      Assert.Equal(7, Database.ColVal(ref ds, 0, 1, 1, 7));
      Assert.Equal(3, Database.ColVal(ref ds, 0, 0, 1, 7));
      Assert.True(Database.IsDBNull(DBNull.Value));
      Assert.False(Database.IsDBNull(null));

      // After AcceptChanges the Original version still holds 'Ann', so only the Current version of
      // the edited cell reads as null.
      ds.AcceptChanges();
      var row = ds.Tables["Orders"].Rows[0];
      row["Name"] = DBNull.Value;
      Assert.True(Database.IsColNull(ref row, "Name", DataRowVersion.Current));
      Assert.False(Database.IsColNull(ref ds, "Orders", 0, "Name", DataRowVersion.Original));
    }
  }
}
