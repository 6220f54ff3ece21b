using System;
using System.IO;
using System.Reflection;
using AQuaServer;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.AQua.Remote;

  /// <summary>
  /// AQRemote keeps its proxy, session and URLs in static fields, so the tests that talk to the
  /// stand-in server run one at a time.
  /// </summary>
  [CollectionDefinition(Name, DisableParallelization = true)]
  public class StandInCollection
  {
    public const string Name = "A-Qua stand-in server";
  }

  /// <summary>
  /// The stand-in server on a free port, a client pointed at it and licensed by the test itself
  /// (the licence check stays in force), and a temp folder; logged in as mailer1 unless asked not to be.
  /// </summary>
  internal sealed class StandIn : IDisposable
  {
    public const string User = "mailer1";
    public const string Password = "Pass-1234";

    public readonly StandInServer Server = StandInServer.Start();
    public readonly AQRemote Remote;
    public readonly string Temp = Path.Combine(Path.GetTempPath(), "aqua-test-" + Guid.NewGuid().ToString("N"));

    public StandIn(bool login = true)
    {
      Directory.CreateDirectory(Temp);
      Remote = NewRemote(Server.ServiceUrl);
      if (login)
        Assert.True(Remote.Login(User, Password, "app", "1.0"), Remote.ErrMsg);
    }

    public static AQRemote NewRemote(string url)
    {
      var remote = new AQRemote(new ServiceOptions { ServicePrimaryUrl = url, ServiceSecondaryUrl = url, ServiceTimeout = 30, FileTransferTimeout = 30 })
      { KeepAlive = false, FileTransferThreaded = false, ResourceFileThreaded = false };
      typeof(AQRemote).GetField("mbLicensed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(remote, true);
      return remote;
    }

    public string File(string name, params string[] lines)
    {
      string path = Path.Combine(Temp, name);
      System.IO.File.WriteAllLines(path, lines);
      return path;
    }

    public void Dispose()
    {
      Remote.Logout(true);
      Server.Dispose();
      Directory.Delete(Temp, true);
    }
  }
}
