/*
 * Runs AQRemote's lookup calls against the server StandIn starts and logs into: mail facility
 * search, validation and info, PAF search and account data, payment options, IM service type, and
 * the common lists with their cache file.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.AQua.Remote;

  [Collection(StandInCollection.Name)]
  public class LookupTests
  {
    [Fact]
    public void MailFacilityLookupsReturnTheMatchingFacilities()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        DateTime drop = DateTime.Today.AddDays(7);
        AQuaFindMailfacility all = r.FindMailfacility("17201", "", true, true, true, true, true, "STD", false, "REG", "", false, drop, 0);
        // Facilities are compared by id, discount id and entry ZIP+4; an unmatched ZIP gives an
        // empty list and leaves ErrNo at 0.
        Assert.Equal(new[] { "104:4:1111", "105:5:2222" }, all.Select(f => f.MailfacilityId + ":" + f.MailfacilitydiscountId + ":" + f.EntryZIP4));
        Assert.Empty(r.FindMailfacility("99999", "", true, true, true, true, true, "STD", false, "REG", "", false, drop, 0));
        Assert.Equal(0, r.ErrNo);

        // The input is comma-separated id:discount pairs; each gets a result in input order, the
        // second failing with code 66322 and Blockorder 2.
        AQuaMailfacilityValidation checkedList = r.ValidateMailfacilityList("101:3,102:3", "STD", false, "REG", "", false, drop);
        Assert.Equal(2, checkedList.Count);
        Assert.Equal(0, checkedList[0].ErrorCode);
        Assert.Equal(66322, checkedList[1].ErrorCode);
        Assert.Equal(2, checkedList[1].Blockorder);

        // Info is fetched for a single facility and discount id pair.
        AQuaMailfacilityInfo info = r.GetMailfacilityInfo(101, 3, "STD", false, "REG", "", false, drop);
        Assert.Single(info);
        Assert.Equal("DSCF", info[0].Discount);
        Assert.Equal("SCRANTON", info[0].PhysicalCity);
        Assert.Equal("184-185", info[0].ZIPRange);
      }
    }

    [Fact]
    public void PafPaymentServiceTypeAndCompanyLookups()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        AQuaFindPAF owned = r.FindPAF(0, 0, "", true, false, 501, "", "");
        Assert.Single(owned);   // the owner's other PAF has expired
        Assert.Equal(301, owned[0].PDocID);
        Assert.Equal(new[] { "SPRING BUYERS", "LAPSED BUYERS" }, owned[0].FindPAFListsResults.Cast<FindPAFListsItem>().Select(l => l.ListName));
        AQuaFindPAF byCompany = r.FindPAF2(0, 0, "", false, false, "green thumb", "", "");
        Assert.Equal("GARDEN CLUB PAF", byCompany[0].PAFName);

        AQuaFlatPAFAM flat = r.GetFlatPAFAccountManagement(301);
        Assert.Equal("ACME PUBLISHING", flat.PAFCompany);
        // The flat form joins each list's code and name, with semicolons between lists.
        Assert.Equal("SPB SPRING BUYERS; LPB LAPSED BUYERS", flat.ListInfo);

        Assert.True(r.GetPaymentOptions(), r.ErrMsg);
        Assert.Equal(3, r.PaymentOptions.Count);
        Assert.Equal("Purchase order", r.PaymentOptions[1].PayMethodDesc);

        Assert.Equal("270", r.CalculateIMServiceType("STD", "REG", "", 0, "FULL", true));
        // An unsupported combination returns null and sets ErrNo rather than throwing.
        Assert.Null(r.CalculateIMServiceType("FIRST", "REG", "", 5, "FULL", false));
        Assert.Equal(65080, r.ErrNo);
      }
    }

    [Fact]
    public void CommonListsAreCachedAndReadBack()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        // The cache directory is set before GetCommonLists so the lists are also written to the
        // CommonListsCache file.
        r.CommonListsCacheDir = s.Temp;
        Assert.True(r.GetCommonLists(), r.ErrMsg);
        Assert.Equal(4, r.CommonLists.JobStat.Count);
        Assert.Equal("Complete", r.CommonLists.JobStat[2].JobStat);
        Assert.True(File.Exists(r.CommonListsCache));

        // Without the server the lists come from the cache file.
        s.Server.Dispose();
        r.Logout(true);
        // A new client with the same cache directory reads the lists back from that file, given a
        // date, with no server running.
        var cached = StandIn.NewRemote(s.Server.ServiceUrl);
        cached.CommonListsCacheDir = s.Temp;
        Assert.True(cached.GetCommonLists(DateTime.Now), cached.ErrMsg);
        Assert.Equal(4, cached.CommonLists.JobStat.Count);
        Assert.Equal("Awaiting file", cached.CommonLists.FileStat[0].FileStat);
      }
    }
  }
}
