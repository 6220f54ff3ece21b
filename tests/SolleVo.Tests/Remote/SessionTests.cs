/*
 * Tests AQRemote's session calls against the StandIn server: login with wrong and right passwords,
 * keep-alive, password change and logout, a forced logout, recovery once the server is gone,
 * registry-saved credentials, a credential file, product keys, and the login message and dialog
 * forms. Some tests reach private members by reflection to set up states the public calls cannot
 * reach.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SolleVo.Tests.Remote
{
  [Collection(StandInCollection.Name)]
  public class SessionTests
  {
    [Fact]
    public void LoginKeepAliveChangePasswordAndLogout()
    {
      using (var s = new StandIn(login: false))
      {
        var r = s.Remote;
        Assert.False(r.Login(StandIn.User, "wrong", "app", "1.0"));
        // A failed login sets ErrNo and leaves the client logged out.
        Assert.Equal(60001, r.ErrNo);
        Assert.False(r.IsLoggedIn);

        Assert.True(r.Login(StandIn.User, StandIn.Password, "app", "1.0"), r.ErrMsg);
        Assert.True(r.IsLoggedIn);
        Assert.True(r.TouchSession(), r.ErrMsg);
        Assert.Equal("501", r.GetCompanyID());

        Assert.False(r.ChangePassword(StandIn.User, "wrong", "Pass-9876"));
        Assert.True(r.ChangePassword(StandIn.User, StandIn.Password, "Pass-9876"), r.ErrMsg);
        Assert.True(r.Logout(), r.ErrMsg);
        Assert.False(r.IsLoggedIn);
        Assert.False(r.TouchSession());
      }
    }

    [Fact]
    public void ForceLogoutEndsTheSessionTheClientHolds()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        FieldInfo session = typeof(AQua.Remote.AQRemote).GetField("gsSession", BindingFlags.NonPublic | BindingFlags.Static);
        // The session id in gsSession is kept so it can be put back after ForceLogout.
        string held = (string)session.GetValue(null);
        Assert.True(r.ForceLogout(StandIn.User, StandIn.Password, "app"), r.ErrMsg);
        // Put back, the old id makes the next call use a session the server ended, which sets
        // ErrNo 60003.
        session.SetValue(null, held);
        r.ValidateMailfacilityList("101:3", "STD", false, "REG", "", false, DateTime.Today);
        Assert.Equal(60003, r.ErrNo);
        // Set again so TouchSession also runs on the ended session, after which the client reports
        // itself logged out.
        session.SetValue(null, held);
        Assert.False(r.TouchSession());
        Assert.Equal(60003, r.ErrNo);
        Assert.False(r.IsLoggedIn);
      }
    }

    [Fact]
    public void ACallThatFailsOnBothServersReleasesTheServiceLock()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        int port = s.Server.Port;
        // With the server stopped, the call fails on both URLs, returns null and sets ErrNo 61002.
        s.Server.Dispose();
        Assert.Null(r.FindMailfacility("17201", "", true, true, true, true, true, "STD", false, "REG", "", false, DateTime.Today, 0));
        Assert.Equal(61002, r.ErrNo);
        Assert.Equal("", r.GetCompanyID());
        // A new server on the same port accepts a login, which needs the service lock the failed
        // call held to be free again.
        using (AQuaServer.StandInServer.Start(port))
          Assert.True(r.Login(StandIn.User, StandIn.Password, "app", "1.0"), r.ErrMsg);
      }
    }

    [Fact]
    public void SavedCredentialsAreSavedAndReused()
    {
      // A unique application name gives the test its own key under Software in the current user's
      // registry, deleted in the finally block.
      string app = "SolleVoTest" + Guid.NewGuid().ToString("N");
      using (var s = new StandIn(login: false))
      {
        var r = s.Remote;
        try
        {
          Assert.False(r.SavedLoginCredentialsExist(app, true));
          Assert.True(r.SaveLoginCredentials(StandIn.User, StandIn.Password, app, true));
          Assert.True(r.SavedLoginCredentialsExist(app, true));
          Assert.Equal(StandIn.User, r.GetSavedLoginCredentialUserName(app, true));
          Assert.True(r.LoginWithSavedCredentials("app", "1.0", app, true), r.ErrMsg);
          Assert.True(r.IsLoggedIn);
        }
        finally
        {
          Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + app, false);
        }
      }
    }

    [Fact]
    public void MachineLoginReadsTheCredentialFile()
    {
      using (var s = new StandIn(login: false))
      {
        // The credential file in the form ValidateProductKey writes it (which the stand-in never does).
        byte[] credential = (byte[])typeof(AQua.Remote.AQRemote).GetMethod("ecStringP", BindingFlags.NonPublic | BindingFlags.Instance)
          .Invoke(s.Remote, new object[] { StandIn.User + "\t" + StandIn.Password });
        string path = Path.Combine(s.Temp, "machine.cred");
        File.WriteAllBytes(path, credential);

        Assert.True(s.Remote.MachineLogin(path, "app", "1.0"), s.Remote.ErrMsg);
        Assert.True(s.Remote.IsLoggedIn);
      }
    }

    [Fact]
    public void ProductKeysAreRefused()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        string credentials = Path.Combine(s.Temp, "cred"), fk = Path.Combine(s.Temp, "fk");
        // The key is refused with ErrNo 65020 and no credentials file is written.
        Assert.False(r.ValidateProductKey("ABCD-1234", "ACCT7", credentials));
        Assert.Equal(65020, r.ErrNo);
        Assert.False(File.Exists(credentials));

        Assert.False(r.CheckProductKey("ABCD-1234", "", fk));
        Assert.Equal(65021, r.ErrNo);
        Assert.Contains("Adrack", r.ErrMsg);
        Assert.False(File.Exists(fk));

        // When the first server cannot be reached, the call is retried on the other one, as
        // CheckProductKey2 again.
        r.Url = "http://127.0.0.1:9/A-Qua/Remote.asmx";
        Assert.False(r.CheckProductKey("ABCD-1234", "", fk));
        Assert.Equal(65021, r.ErrNo);
        Assert.Contains("Adrack", r.ErrMsg);
      }
    }

    [Fact]
    public void LoginShowsTheServerMessagesAndTheLoginDialogLogsIn()
    {
      using (var s = new StandIn(login: false))
      {
        var r = s.Remote;
        r.AppDataPath = s.Temp;
        r.WindowIcon = System.Drawing.SystemIcons.Information;
        var shown = new System.Collections.Generic.List<string>();
        // While Login2 and LoginDialog run, a WinForms timer closes each message form and fills in
        // and submits the login dialog, so no user is needed.
        using (var timer = new Timer { Interval = 200 })
        {
          timer.Tick += (o, e) =>
          {
            // The open forms are copied first because closing one changes Application.OpenForms
            // during the loop.
            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
            {
              // Each entry records the form type, its count of txtPassword controls, and a note
              // when its icon is not WindowIcon.
              shown.Add(f.GetType().Name + ":" + f.Controls.Find("txtPassword", true).Length + (f.Icon == r.WindowIcon ? "" : ":no icon"));
              if (f.GetType().Name == "dlgLogin")
              {
                f.Controls.Find("txtPassword", true)[0].Text = StandIn.Password;
                ((Button)f.Controls.Find("btOK", true)[0]).PerformClick();
              }
              else
                f.Close();
            }
          };
          timer.Start();

          // Login2 shows one LoginMessages form for each of the two server messages, neither with
          // a password box.
          Assert.True(r.Login2("mailer2", "Pass-5678", "app", "1.0"), r.ErrMsg);
          Assert.Equal(2, r.LoginMessages.Length);
          Assert.Equal(new[] { "LoginMessages:0", "LoginMessages:0" }, shown);

          shown.Clear();
          // LoginDialog shows dlgLogin once; the timer's password and OK click complete the login.
          Assert.True(r.LoginDialog(StandIn.User, "app", "1.0"), r.ErrMsg);
          Assert.Equal(new[] { "dlgLogin:1" }, shown);
          Assert.True(r.IsLoggedIn);
        }
      }
    }
  }
}
