/*
 * Checks pallet scheme lookups, which answer from a resource through a client from
 * LicenseTests.NewRemote that has no session, and the size and weight rules of
 * Categorize.qualifies, which returns an empty string for a qualifying piece and otherwise a
 * message naming the failed measure.
 */
using System.Linq;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.Presort.Categorize;

  public class PalletSchemeTests
  {
    [Fact]
    public void PalletSchemesAndRulesComeFromTheResource()
    {
      var remote = LicenseTests.NewRemote();

      // The class code matches regardless of case; with P instead of T the same letter has no
      // scheme.
      Assert.Equal("3LP", remote.DeterminePalletScheme("std", "Letter - machinable", "T", "REG", 0.1m));
      Assert.Null(remote.DeterminePalletScheme("STD", "Letter - machinable", "P", "REG", 0.1m));
      // For marketing parcels the fifth argument decides: 3.49 gives 3IP, 3.5 gives 3MP.
      Assert.Equal("3IP", remote.DeterminePalletScheme("STD", "Marketing parcel", "P", "REG", 3.49m));
      Assert.Equal("3MP", remote.DeterminePalletScheme("STD", "Marketing parcel", "P", "REG", 3.5m));
      // A null fourth argument is accepted, while MEDIA has no scheme here.
      Assert.Equal("4MSP", remote.DeterminePalletScheme("PSVC", "Parcel", "S", null, 2m));
      Assert.Null(remote.DeterminePalletScheme("PSVC", "Parcel", "S", "MEDIA", 2m));

      Assert.Equal("USPS Marketing Mail letter trays on pallets", remote.GetPalletSchemeName("3LP"));
      // An unknown code gives null here and an empty list from GetPalletAdvancedOptions.
      Assert.Null(remote.GetPalletSchemeName("9XX"));

      var options = remote.GetPalletAdvancedOptions("3LP");
      Assert.Equal(new[] { "5D", "3D", "SCF", "AADCADC", "ASF", "NDC", "MXADCNDC" }, options.Select(o => o.PalletId));
      var fiveDigit = options[0];
      Assert.Equal("01", fiveDigit.SortOrder);
      Assert.Equal(1, fiveDigit.Available);
      Assert.Equal("Pallet5DigitCreate", fiveDigit.CreateField);
      Assert.Equal("Pallet5DigitMinWeight", fiveDigit.MinWeightField);
      Assert.Equal(250, fiveDigit.MinWeightDefault);
      Assert.Equal(2200, fiveDigit.MaxWeightRangeHigh);
      Assert.Equal(6, fiveDigit.MinLayersDefault);

      // The origin NDC pallet has only a minimum weight setting.
      var ondc = remote.GetPalletAdvancedOptions("3MP").Single(o => o.PalletId == "ONDC");
      Assert.Equal("PalletOndcMinWeight", ondc.MinWeightField);
      Assert.Equal("", ondc.MaxWeightField);

      Assert.Empty(remote.GetPalletAdvancedOptions("9XX"));
    }

    [Fact]
    public void LettersAndFlatsQualifyByTheUspsSizeRules()
    {
      var c = new Categorize();

      // A #10 envelope: 4.125 x 9.5 x 0.1 in, 1 oz.
      Assert.Equal("", c.qualifies("MACHINABLE LETTER", 4.125m, 9.5m, 0.1m, 1m, "FIRST", "REG", 0, 0, false));
      // A square letter is not machinable (aspect ratio below 1.3).
      Assert.Contains("Aspect ratio", c.qualifies("MACHINABLE LETTER", 6m, 6m, 0.1m, 1m, "STD", "REG", 0, 0, false));
      // Letter weight limits: 3.5 oz First-Class, 3.3 oz otherwise; a Marketing Mail flat stays below 16 oz.
      Assert.Equal("", c.qualifies("LETTER", 4m, 9m, 0.1m, 3.4m, "FIRST", "REG", 0, 0, false));
      // The same 3.4 oz letter passes as FIRST and fails as STD.
      Assert.Contains("Weight", c.qualifies("LETTER", 4m, 9m, 0.1m, 3.4m, "STD", "REG", 0, 0, false));
      Assert.Contains("Weight", c.qualifies("FLAT", 9m, 12m, 0.5m, 16m, "STD", "REG", 0, 0, false));
      // Postcard maximums: 4.25 x 6 x 0.016 in.
      Assert.Contains("Thickness", c.qualifies("LETTER", 4m, 6m, 0.02m, 0.5m, "FIRST", "REG", 0, 1, false));
      Assert.Contains("Length", c.qualifies("FLAT", 9m, 15.5m, 0.5m, 8m, "STD", "REG", 0, 0, false));
      // Automation flats need 5 x 6 in at least.
      Assert.Equal("", c.qualifies("FLAT", 4m, 12m, 0.5m, 8m, "STD", "REG", 0, 0, false));
      // The final true applies the automation minimum, so the 4 in height fails where the same
      // flat just passed.
      Assert.Contains("Height", c.qualifies("FLAT", 4m, 12m, 0.5m, 8m, "STD", "REG", 0, 0, true));
    }
  }
}
