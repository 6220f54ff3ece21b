/*
 * Checks how ConfigFileReader splits a job configuration file into items. Each test writes its
 * lines to a fresh temp folder and reads them back. It then asserts the keys, the typed values and
 * the compound sub-items, and which bad values raise ConfigValueException only when a typed
 * property is read.
 */
using System;
using System.IO;
using Xunit;

namespace SolleVo.Tests.Configuration
{
  using SolleVo.Utility.Configuration;

  public class ConfigFileReaderTests : IDisposable
  {
    /// <summary>
    /// The GUID keeps test instances apart. xUnit builds one instance per test, so each test gets
    /// its own folder, and Dispose deletes it with its contents.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "sollevo-config-" + Guid.NewGuid().ToString("N"));

    public ConfigFileReaderTests() => Directory.CreateDirectory(_dir);

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// Every call writes the same job.cfg, one line per argument, so a later call replaces the
    /// earlier file's text.
    /// </summary>
    private ConfigFileReader Read(params string[] lines)
    {
      string path = Path.Combine(_dir, "job.cfg");
      File.WriteAllLines(path, lines);
      return new ConfigFileReader(path);
    }

    [Fact]
    public void ReadsPlainAndCompoundItemsSkippingComments()
    {
      var reader = Read(
        "### Configuration built from job or template id: 12",
        "",
        "job.jobname = Spring mailing = A",
        "jobspec.docass = True",
        "jobspec.tolerance = 2.5",
        "jobpresort.crrtminpcs = 10",
        "  # jobpresort.weight = 1",
        "JobPresortMailfacility = {MailFacilityZipCode: 12345; Discount: DSCF; EntryOrder: 2; }",
        "jobpresort.customtext =");

      // Nine lines give six items: the header comment, the blank line and the indented '#' line
      // are expected to be dropped.
      Assert.Equal(6, reader.ConfigItems.Count);
      var name = reader.ConfigItems[0];
      // Only the first '=' splits key from value, so 'Spring mailing = A' keeps its own equals
      // sign.
      Assert.Equal("job.jobname", name.KeyName);
      Assert.Equal("Spring mailing = A", name.StringValue);
      Assert.False(name.IsCompound);
      Assert.True(reader.ConfigItems[1].BooleanValue);
      Assert.Equal(2.5m, reader.ConfigItems[2].DecimalValue);
      Assert.Equal(10, reader.ConfigItems[3].IntValue);

      // The braces hold semicolon-separated 'key: value' pairs; the '; ' before '}' is expected to
      // add no fourth sub-item.
      var facility = reader.ConfigItems[4];
      Assert.True(facility.IsCompound);
      Assert.Equal(3, facility.CompoundItems.Count);
      Assert.Equal("MailFacilityZipCode", facility.CompoundItems[0].KeyName);
      Assert.Equal("12345", facility.CompoundItems[0].StringValue);
      Assert.Equal("DSCF", facility.CompoundItems[1].StringValue);
      Assert.Equal(2, facility.CompoundItems[2].IntValue);

      // Nothing after '=' is no value, which JobConfig skips.
      var empty = reader.ConfigItems[5];
      Assert.Null(empty.Value);
      Assert.False(empty.BooleanValue);

      // JobConfig.BuildConfig writes decimals in the current culture: they read back the same.
      TestCulture.WithCulture("de-DE", () => Assert.Equal(0.02m, Read($"jobpresort.thickness = {0.02m}").ConfigItems[0].DecimalValue));
    }

    [Fact]
    public void BadValuesRaiseConfigValueException()
    {
      // Each line is made to fail one typed read: a word for an int, a trailing letter for a
      // decimal, 'maybe' for a bool; the last line has no '=' at all.
      var reader = Read("jobspec.linelen = forty", "jobspec.tolerance = 1,5x", "jobspec.docoa = maybe", "jobpresort.weight");

      // Building the reader did not throw, so the exception comes only when the typed property is
      // asked for.
      Assert.Throws<ConfigValueException>(() => reader.ConfigItems[0].IntValue);
      Assert.Throws<ConfigValueException>(() => reader.ConfigItems[1].DecimalValue);
      Assert.Throws<ConfigValueException>(() => reader.ConfigItems[2].BooleanValue);
      // A line without '=' has a key and no value.
      Assert.Equal("jobpresort.weight", reader.ConfigItems[3].KeyName);
      Assert.Null(reader.ConfigItems[3].Value);
    }
  }
}
