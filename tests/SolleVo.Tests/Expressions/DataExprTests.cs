/*
 * Checks DataExpr, the formula evaluator over a DataRow, whose results are typed DEValue values.
 * Bracketed names read a column by name, and braced names read the column whose position the kinds
 * dictionary gives. The tests cover precedence, result types, Int32 overflow into Int64, null
 * handling with AnsiNull on and off, syntax and operand errors, and literals that ignore the
 * culture. Show turns a result into its type name and value, so one string comparison checks both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using SolleVo.Data.Expressions;
using Xunit;
using static SolleVo.Tests.TestCulture;

namespace SolleVo.Tests.Expressions
{
  public class DataExprTests
  {
    static DataTable NewTable()
    {
      var table = new DataTable();
      table.Columns.Add("Name", typeof(string));
      table.Columns.Add("City", typeof(string));
      table.Columns.Add("Qty", typeof(int));
      table.Columns.Add("Price", typeof(double));
      table.Columns.Add("Note", typeof(string));
      table.Columns.Add("Zip", typeof(string));
      table.Columns.Add("Amount", typeof(string));
      table.Rows.Add("Ann Lee", "Dayton", 3, 10.5, DBNull.Value, "45402", "$12.50");
      table.Rows.Add("Bo Park", "Akron", 4, 2.25, "vip", "44308", "7");
      return table;
    }

    /// <summary>
    /// Braced names are matched to these keys regardless of case: {qty} reads column 2, Qty, which
    /// holds 3 in the first row.
    /// </summary>
    static readonly Dictionary<string, int> Kinds = new Dictionary<string, int> { { "QTY", 2 }, { "ZIP", 5 } };

    static string Show(DEValue v)
    {
      if (v.IsNull()) return "null";
      // Doubles are printed in the round-trip format under the invariant culture, so 3.5 prints
      // the same everywhere.
      return v.GetTypeString() + ":" + (v.IsDouble() ? v.ToDouble().ToString("R", CultureInfo.InvariantCulture) : v.ToString());
    }

    [Fact]
    public void FormulasEvaluateAgainstARow()
    {
      // These are pairs of formula and expected Show text, evaluated against the first row. / and
      // % give Double even for integers, and ^ is right-associative, so 2 ^ (3 ^ 2) = 512. ^ also
      // binds tighter than unary minus, so -2 ^ 2 = -4. SUBSTR, INSTR and AT count from 1, and
      // PADL keeps the first characters of a longer string. STR rounds 12.6 to 13 and right-aligns
      // it in the given width, or 10 when none is given. ROUND takes -2.5 to -3.
      var cases = new[]
      {
        "[name]", "String:Ann Lee",
        "{qty} * 2 + 1", "Int32:7",
        "1 + 2 * 3", "Int32:7",
        "(1 + 2) * 3", "Int32:9",
        "10 - 4 - 3", "Int32:3",
        "7 / 2", "Double:3.5",
        "7 % 4", "Double:3",
        "2 ^ 3 ^ 2", "Double:512",
        "-2 ^ 2", "Double:-4",
        "-[Qty] * 2", "Int32:-6",
        "[Name] + ', ' + [City]", "String:Ann Lee, Dayton",
        "[Price] * [Qty] >= 31.5", "Boolean:True",
        "[City] < 'Denver'", "Boolean:True",
        "[Qty] <> 3", "Boolean:False",
        "[Name] = 'Ann Lee' and not [Qty] > 5 or false", "Boolean:True",
        "[Note] IS NULL", "Boolean:True",
        "[Note] IS NOT NULL", "Boolean:False",
        "LEFT([Name], 3)", "String:Ann",
        "RIGHT([Name], 3)", "String:Lee",
        "SUBSTR([Name], 5, 2)", "String:Le",
        "SUBSTR([Name], 5)", "String:Lee",
        "PADL({zip}, 7, '0')", "String:0045402",
        "PADL('ABCDE', 3)", "String:ABC",
        "CSTR([Qty])", "String:3",
        "STR([Price], 8, 2)", "String:   10.50",
        "STR(12.6, 4)", "String:  13",
        "STR(12.6)", "String:        13",
        "INSTR(7, [Name], 'e')", "Int32:7",
        "AT('e', [Name])", "Int32:6",
        "AT('AA', 'AAAA', 2)", "Int32:2",
        "LEN([City])", "Int32:6",
        "CINT('41.2')", "Int32:41",
        "CDBL([Amount])", "Double:12.5",
        "VAL(' ')", "Double:0",
        "CEILING(2.1)", "Double:3",
        "FLOOR(-2.5)", "Double:-3",
        "ROUND(-2.5, 0)", "Double:-3",
        "IIF({qty} > 2, 'many', 'few')", "String:many",
        "iif([Note] = 'x', 'yes', 'no')", "String:no",
        "IIF([Qty] = 3, 0, [Price] / ([Qty] - 3))", "Int32:0",
      };
      var row = NewTable().Rows[0];
      var expr = new DataExpr();
      // The cases run under en-US so that culture-dependent ones, such as CDBL of the dollar
      // amount, have a fixed culture.
      WithCulture("en-US", () =>
      {
        // The formula is put on both sides so that a failure message names the case.
        for (int i = 0; i < cases.Length; i += 2)
          Assert.Equal(cases[i] + " => " + cases[i + 1], cases[i] + " => " + Show(expr.Eval(cases[i], row, Kinds)));
      });

      // Parsed once, evaluated against each row.
      var table = NewTable();
      // The formula is parsed once and evaluated per row: 3 * 10.5 = 31.5 for row one and 4 * 2.25
      // = 9 for row two.
      var total = new DataExpr("[Qty] * [Price]");
      Assert.Equal(31.5, total.Eval(table.Rows[0]).ToDouble());
      Assert.Equal(9.0, total.Eval(table.Rows[1]).ToDouble());
    }

    [Fact]
    public void DecimalValuesCompareAndEqualByValue()
    {
      Assert.True(new DEValue(5m).Equals(new DEValue(5m)));
      // A decimal compares with an Int32 value, and Sort orders the list through CompareTo.
      Assert.True(new DEValue(5m).CompareTo(new DEValue(3)) > 0);
      var values = new List<DEValue> { new DEValue(3m), new DEValue(1m), new DEValue(2m) };
      values.Sort();
      Assert.Equal(new[] { "1", "2", "3" }, values.ConvertAll(v => v.ToString()).ToArray());
    }

    [Theory]
    [InlineData("1 +")]
    [InlineData("2 + 3 4")]
    [InlineData(" ")]
    public void SyntaxErrorsRaiseExprSyntaxException(string formula)
    {
      // These fail while parsing, inside the constructor, before any row is used.
      Assert.Throws<ExprSyntaxException>(() => new DataExpr(formula));
    }

    [Theory]
    [InlineData("'a' + 1")]
    [InlineData("NOT [Qty]")]
    [InlineData("[Name] > 1")]
    public void BadOperandsRaiseExprInvalidOperator(string formula)
    {
      var row = NewTable().Rows[0];
      // These parse but fail when evaluated: a string plus a number, NOT on an integer, and a
      // string compared with a number.
      Assert.Throws<ExprInvalidOperator>(() => new DataExpr().Eval(formula, row, Kinds));
    }

    [Fact]
    public void UnknownKindRaisesDataExprKindException()
    {
      var row = NewTable().Rows[0];
      var ex = Assert.Throws<DataExprKindException>(() => new DataExpr().Eval("{Weight} + 1", row, Kinds));
      // The message names the unknown kind in upper case.
      Assert.Contains("WEIGHT", ex.Message);
    }

    [Fact]
    public void Int32OverflowGoesToInt64()
    {
      var expr = new DataExpr();
      // A literal beyond Int32, and Int32 results that overflow by addition or multiplication,
      // widen to Int64 instead of wrapping.
      Assert.Equal("Int64:3000000000", Show(expr.Eval("3000000000")));
      Assert.Equal("Int64:2147483648", Show(expr.Eval("2147483647 + 1")));
      Assert.Equal("Int64:2500000000", Show(expr.Eval("50000 * 50000")));
    }

    [Fact]
    public void AnsiNullOnAndOff()
    {
      var row = NewTable().Rows[0];
      var expr = new DataExpr();
      // AnsiNull is on by default, and null then spreads through +, comparisons and functions. AND
      // and OR keep three-valued logic, so FALSE AND null is False and TRUE OR null is True.
      Assert.True(expr.AnsiNull);
      Assert.Equal("null", Show(expr.Eval("[Note] + 'x'", row)));
      Assert.Equal("null", Show(expr.Eval("[Note] = 'x'", row)));
      Assert.Equal("null", Show(expr.Eval("LEFT([Note], 2)", row)));
      Assert.Equal("Boolean:False", Show(expr.Eval("FALSE AND [Note] = 'x'", row)));
      Assert.Equal("null", Show(expr.Eval("TRUE AND [Note] = 'x'", row)));
      Assert.Equal("Boolean:True", Show(expr.Eval("TRUE OR [Note] = 'x'", row)));

      // With AnsiNull off, null acts as an empty string in + and comparisons, so both = and <>
      // give False. Arithmetic still gives null and CINT gives 0, while LEFT and unary minus on
      // null throw.
      expr.AnsiNull = false;
      Assert.Equal("String:x", Show(expr.Eval("[Note] + 'x'", row)));
      Assert.Equal("Boolean:False", Show(expr.Eval("[Note] = 'x'", row)));
      Assert.Equal("Boolean:False", Show(expr.Eval("[Note] <> 'x'", row)));
      Assert.Equal("null", Show(expr.Eval("[Note] * 2", row)));
      Assert.Equal("Int32:0", Show(expr.Eval("CINT([Note])", row)));
      Assert.Throws<ExprSyntaxException>(() => expr.Eval("LEFT([Note], 2)", row));
      Assert.Throws<ExprInvalidOperator>(() => expr.Eval("-NULL", row));
    }

    [Fact]
    public void FieldsAndKindsWithoutARowAreNull()
    {
      var expr = new DataExpr("IIF([Name] IS NULL AND {QTY} IS NULL, 'none', [Name])");
      // Eval without a row makes every field and kind null.
      Assert.Equal("String:none", Show(expr.Eval()));
      Assert.Equal("null", Show(new DataExpr("[Name]").Eval()));
    }

    [Fact]
    public void FloatLiteralsDoNotFollowTheCulture()
    {
      // Under de-DE, where the comma is the decimal mark, 1.5 is still read with a point.
      WithCulture("de-DE", () => Assert.Equal(2.5, new DataExpr("1.5 + 1").Eval().ToDouble()));
    }
  }
}
