/*
 * Tests NameParse: Parse splits a name into uppercased prefix, first, middle, last, suffix and
 * extraneous parts; GuessNameOrder codes the part order with F, L and S and keeps the delimiters;
 * reorder rewrites a name first-name-first from such a code.
 */
using SolleVo.Name;
using Xunit;

namespace SolleVo.Tests.Name
{
  public class NameParseTests
  {
    [Fact]
    public void NameSplitsIntoPartsAndReordersFirstNameFirst()
    {
      var np = new NameParse();
      var p = np.Parse("Dr. John Q. Public Jr.");
      Assert.Equal(new[] { "DR", "JOHN", "Q", "PUBLIC", "JR", "" },
        new[] { p.Prefix, p.FirstName, p.MiddleInitial, p.LastName, p.Suffix, p.Extraneous });

      Assert.Equal("L,F,S", np.GuessNameOrder("SMITH, JOHN A, JR"));
      // With a null order, reorder works the order out itself, and the commas are dropped.
      Assert.Equal("JOHN A SMITH JR", np.reorder("SMITH, JOHN A, JR", null));
    }

    /// <summary>
    /// Rows cover joined prefixes, particles such as ST and DEL kept with the last name, hyphens
    /// closed up, two-word first names, a two-letter first name split into initials, a lone suffix
    /// taken as the last name, and delimiters alone.
    /// </summary>
    [Theory]
    [InlineData("MR/MRS JOHN SMITH", "MR & MRS", "JOHN", "", "SMITH", "")]
    [InlineData("MARY ST JAMES", "", "MARY", "", "ST JAMES", "")]
    [InlineData("JOHN SMITH - JONES", "", "JOHN", "", "SMITH-JONES", "")]
    [InlineData("JOHN SMITH- JONES III", "", "JOHN", "", "SMITH-JONES", "III")]
    [InlineData("ANNE D' ARC", "", "ANNE", "", "D' ARC", "")]
    [InlineData("PEDRO DEL RIO", "", "PEDRO", "", "DEL RIO", "")]
    [InlineData("DEL RIO", "", "DEL", "", "RIO", "")]
    [InlineData("MARY ANN SMITH", "", "MARY ANN", "", "SMITH", "")]
    [InlineData("MARY ANN ELIZABETH SMITH", "", "MARY ANN", "ELIZABETH", "SMITH", "")]
    [InlineData("LE ROY SMITH", "", "LE ROY", "", "SMITH", "")]
    [InlineData("CH SMITH", "", "C", "H", "SMITH", "")]
    [InlineData("J ROBERT SMITH", "", "J ROBERT", "", "SMITH", "")]
    [InlineData("II", "", "", "", "II", "")]
    [InlineData("& , ", "", "", "", "", "")]
    public void PartsFollowThePrefixSuffixAndParticleRules(string name, string prefix, string first, string middle, string last, string suffix)
    {
      var p = new NameParse().Parse(name);
      Assert.Equal(new[] { prefix, first, middle, last, suffix }, new[] { p.Prefix, p.FirstName, p.MiddleInitial, p.LastName, p.Suffix });
    }

    /// <summary>
    /// A suffix after a comma following first and last names adds nothing to the code; blank input
    /// gives an empty code.
    /// </summary>
    [Theory]
    [InlineData("JOHN SMITH", "FL")]
    [InlineData("SMITH;JOHN", "L;F")]
    [InlineData("SMITH; JOHN; SR.", "L;F;S")]
    [InlineData("SMITH, JOHN", "L,F")]
    [InlineData("JOHN SMITH, JR", "FL")]
    [InlineData("VAN DYKE, JOHN", "L,F")]
    [InlineData(" ", "")]
    public void OrderIsGuessedFromDelimitersAndSuffixes(string name, string order)
    {
      Assert.Equal(order, new NameParse().GuessNameOrder(name));
    }

    /// <summary>
    /// A code that does not match the name's delimiters, or is unknown, leaves the name as is or
    /// only rejoined with spaces.
    /// </summary>
    [Theory]
    [InlineData("SMITH , JOHN", "F,L", "SMITH JOHN")]
    [InlineData("SMITH, JOHN", "L,F", "JOHN SMITH")]
    [InlineData("SMITH; JOHN; SR", "L;F;S", "JOHN SMITH SR")]
    [InlineData("SMITH JOHN  A", "LF", "JOHN A SMITH")]
    [InlineData("SMITH JOHN A JR", "LFS", "JOHN A SMITH JR")]
    [InlineData("JOHN SMITH", "L,F", "JOHN SMITH")]
    [InlineData("SMITH, JOHN", "XX", "SMITH, JOHN")]
    public void ReorderPutsTheFirstNameFirst(string name, string order, string expected)
    {
      Assert.Equal(expected, new NameParse().reorder(name, order));
    }
  }
}
