/*
 * Tests the ProcessingCategory extension methods. Each description must parse back after
 * upper-casing, the kind checks must sort categories, and ToProcessingCategory must map loose
 * wording, numbers and blanks either to a category or to Undefined.
 */
using SolleVo.Usps;
using Xunit;

namespace SolleVo.Tests.Usps
{
  public class ProcessingCategoryTests
  {
    [Fact]
    public void DescriptionsReadBackAndKindsAreChecked()
    {
      var all = new[] { ProcessingCategory.LetterMachinable, ProcessingCategory.LetterNonMachinable, ProcessingCategory.Flat,
        ProcessingCategory.Parcel, ProcessingCategory.Postcard, ProcessingCategory.DoublePostcard, ProcessingCategory.CMM,
        ProcessingCategory.MarketingParcel, ProcessingCategory.NonstandardParcel, ProcessingCategory.HeavyPrintedMatterParcel };
      // Upper-casing each description before parsing shows that the parse ignores case.
      foreach (var c in all)
        Assert.Equal(c, c.Description().ToUpperInvariant().ToProcessingCategory());

      Assert.True(ProcessingCategory.HeavyPrintedMatterParcel.IsParcel());
      Assert.True(ProcessingCategory.DoublePostcard.IsLetterOrPostcard());
      Assert.True(ProcessingCategory.LetterNonMachinable.IsLetter());
      Assert.False(ProcessingCategory.Flat.IsLetterOrPostcard());
      // Undefined counts as no parcel, and its description is empty.
      Assert.False(ProcessingCategory.Undefined.IsParcel());
      Assert.Equal("", ProcessingCategory.Undefined.Description());
    }

    /// <summary>
    /// Surrounding spaces and the plural Flats are accepted, yet Parcels and Letter non-automation
    /// give Undefined. 3 maps to Flat while 99 does not. Heavy machinable parcel and HPM both give
    /// the heavy printed matter category rather than Parcel.
    /// </summary>
    [Theory]
    [InlineData(" Flat ", ProcessingCategory.Flat)]
    [InlineData("Flats", ProcessingCategory.Flat)]
    [InlineData("3", ProcessingCategory.Flat)]
    [InlineData("Machinable letters", ProcessingCategory.LetterMachinable)]
    [InlineData("Letter non-machinable", ProcessingCategory.LetterNonMachinable)]
    [InlineData("Automation letter", ProcessingCategory.LetterMachinable)]
    [InlineData("Letter non-automation", ProcessingCategory.Undefined)]
    [InlineData("Heavy machinable parcel", ProcessingCategory.HeavyPrintedMatterParcel)]
    [InlineData("Mktg parcel", ProcessingCategory.MarketingParcel)]
    [InlineData("Non-machinable parcel", ProcessingCategory.NonstandardParcel)]
    [InlineData("Machinable parcel", ProcessingCategory.Parcel)]
    [InlineData("Parcels", ProcessingCategory.Undefined)]
    [InlineData("Single postcard", ProcessingCategory.Postcard)]
    [InlineData("Customized MarketMail", ProcessingCategory.CMM)]
    [InlineData("HPM", ProcessingCategory.HeavyPrintedMatterParcel)]
    [InlineData("", ProcessingCategory.Undefined)]
    [InlineData("99", ProcessingCategory.Undefined)]
    public void LooseWordingMapsToCategory(string text, ProcessingCategory expected)
    {
      Assert.Equal(expected, text.ToProcessingCategory());
    }
  }
}
