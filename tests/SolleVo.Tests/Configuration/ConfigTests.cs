using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using SolleVo.Utility.Configuration;
using Xunit;

namespace SolleVo.Tests.Configuration
{
  /// <summary>
  /// Writes appSettings into the running process's configuration file for the length of each
  /// test, then puts the file back as it was.
  /// </summary>
  public sealed class ConfigTests : IDisposable
  {
    readonly string _path = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
    readonly string _saved;

    public ConfigTests()
    {
      _saved = File.Exists(_path) ? File.ReadAllText(_path) : null;
      File.WriteAllText(_path,
        "<?xml version=\"1.0\"?><configuration><appSettings>" +
        "<add key=\"Name\" value=\"presort\"/><add key=\"Empty\" value=\"\"/>" +
        "<add key=\"Count\" value=\"42\"/><add key=\"Huge\" value=\"3000000000\"/>" +
        "<add key=\"On\" value=\"TRUE\"/><add key=\"Yes\" value=\"yes\"/>" +
        "<add key=\"Rate\" value=\"2.5\"/><add key=\"Text\" value=\"abc\"/>" +
        "</appSettings></configuration>");
      Reload();
    }

    static void Reload()
    {
      ConfigurationManager.RefreshSection("appSettings");
      // Mono keeps the first configuration it opened and its RefreshSection does nothing: drop that copy.
      var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
      system?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
    }

    public void Dispose()
    {
      if (_saved == null) File.Delete(_path); else File.WriteAllText(_path, _saved);
      Reload();
    }

    [Fact]
    public void TypedSettingsComeFromAppSettings()
    {
      Assert.Equal("presort", Config.GetSettingString("Name", "x"));
      Assert.Equal(42, Config.GetSettingInt("Count", 0));
      Assert.True(Config.GetSettingBool("On", false));
      Assert.Equal(2.5, Config.GetSettingDouble("Rate", 0));
      Assert.True(Config.KeyExists("Empty"));
      Assert.False(Config.KeyExists("Missing"));
    }

    [Fact]
    public void MissingOrUnreadableValuesGiveTheDefault()
    {
      Assert.Equal("d", Config.GetSettingString("Missing", "d"));
      Assert.Equal("", Config.GetSettingString("Empty", "d"));
      Assert.Equal(-1, Config.GetSettingInt("Empty", -1));
      Assert.Equal(-1, Config.GetSettingInt("Huge", -1));
      Assert.Equal(-1, Config.GetSettingInt("Missing", -1));
      Assert.True(Config.GetSettingBool("Yes", true));
      Assert.False(Config.GetSettingBool("Yes", false));
      Assert.Equal(9.5, Config.GetSettingDouble("Text", 9.5));
    }
  }
}
