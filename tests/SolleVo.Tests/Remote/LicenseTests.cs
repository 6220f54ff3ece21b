using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.AQua.Remote;

  public class LicenseTests
  {
    internal static AQRemote NewRemote() => new AQRemote(new ServiceOptions
    {
      ServicePrimaryUrl = "http://127.0.0.1:9/A-Qua/Remote.asmx",
      ServiceSecondaryUrl = "http://127.0.0.1:9/A-Qua/Remote.asmx",
      ServiceTimeout = 5
    }) { KeepAlive = false };

    [Fact]
    public void SetLicenseRefusesAndRemoteCallsFailTheLicenseCheck()
    {
      var remote = NewRemote();

      // A well-formed signature over the licensee name, made with a key of our own, is refused:
      // only the key whose private half is kept nowhere would pass.
      const string licensee = "Example Mailing Co.";
      string signature;
      using (var rsa = new RSACryptoServiceProvider(2048))
        signature = Convert.ToBase64String(rsa.SignData(Encoding.Default.GetBytes(licensee), new SHA1CryptoServiceProvider()));
      Assert.False(remote.SetLicense(licensee, signature));
      Assert.False(remote.SetLicense(licensee, "not base64"));
      Assert.Equal("License set failure", remote.ErrMsg);

      Assert.False(remote.Login("user", "password", "app", "1.0"));
      Assert.Equal("License check failure", remote.ErrMsg);
      Assert.Null(remote.GetResourceFilesList());
      Assert.Equal("License check failure", remote.ErrMsg);
    }
  }
}
