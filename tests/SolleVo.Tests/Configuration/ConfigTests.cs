/*
 * Checks the typed Config getters against an appSettings file. Values that parse to the asked type
 * are returned. The caller's default comes back for missing keys and for values that don't parse.
 */
using System;
using SolleVo.Utility.Configuration;
using Xunit;

namespace SolleVo.Tests.Configuration
{
  /// <summary>
  /// Reads settings inside an application domain of its own whose configuration file the test
  /// writes, so no other test's use of the configuration system gets in the way.
  /// </summary>
  public class ConfigTests : IDisposable
  {
    /// <summary>
    /// Deriving from MarshalByRefObject keeps the instance in the new domain, called through a
    /// proxy, so Config reads that domain's configuration file.
    /// </summary>
    public class Reader : MarshalByRefObject
    {
      public string String(string key, string d) { return Config.GetSettingString(key, d); }
      public int Int(string key, int d) { return Config.GetSettingInt(key, d); }
      public bool Bool(string key, bool d) { return Config.GetSettingBool(key, d); }
      public double Double(string key, double d) { return Config.GetSettingDouble(key, d); }
      public bool Exists(string key) { return Config.KeyExists(key); }
    }

    readonly TempFolder _tmp = new TempFolder();
    readonly AppDomain _domain;
    readonly Reader _r;

    public ConfigTests()
    {
      // Each key serves one case: Huge overflows an int, Yes is a word the bool getter should
      // refuse, Text is no number, and Empty is present but blank.
      var file = _tmp.File("app.config",
        "<?xml version=\"1.0\"?><configuration><appSettings>" +
        "<add key=\"Name\" value=\"presort\"/><add key=\"Empty\" value=\"\"/>" +
        "<add key=\"Count\" value=\"42\"/><add key=\"Huge\" value=\"3000000000\"/>" +
        "<add key=\"On\" value=\"TRUE\"/><add key=\"Yes\" value=\"yes\"/>" +
        "<add key=\"Rate\" value=\"2.5\"/><add key=\"Text\" value=\"abc\"/>" +
        "</appSettings></configuration>");
      // ApplicationBase is the test's own folder, so the new domain can load this assembly and
      // build Reader.
      _domain = AppDomain.CreateDomain("settings", null,
        new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = file });
      _r = (Reader)_domain.CreateInstanceAndUnwrap(typeof(Reader).Assembly.FullName, typeof(Reader).FullName);
    }

    public void Dispose()
    {
      AppDomain.Unload(_domain);
      _tmp.Dispose();
    }

    [Fact]
    public void TypedSettingsComeFromAppSettings()
    {
      Assert.Equal("presort", _r.String("Name", "x"));
      Assert.Equal(42, _r.Int("Count", 0));
      Assert.True(_r.Bool("On", false));
      Assert.Equal(2.5, _r.Double("Rate", 0));
      Assert.True(_r.Exists("Empty"));
      Assert.False(_r.Exists("Missing"));
    }

    [Fact]
    public void MissingOrUnreadableValuesGiveTheDefault()
    {
      Assert.Equal("d", _r.String("Missing", "d"));
      // A present key with an empty value gives the empty string, not the default, so blank and
      // absent stay apart.
      Assert.Equal("", _r.String("Empty", "d"));
      // 3000000000 is above int.MaxValue (2147483647), so the default -1 comes back rather than an
      // overflow error.
      Assert.Equal(-1, _r.Int("Huge", -1));
      Assert.Equal(-1, _r.Int("Missing", -1));
      // 'TRUE' was accepted above in upper case, but 'yes' is not a boolean word, so the default
      // false comes back.
      Assert.False(_r.Bool("Yes", false));
      Assert.Equal(9.5, _r.Double("Text", 9.5));
    }
  }
}
