/*
 * Runs the remote client that a StandIn provides through job file uploads, both plain and zipped,
 * in the foreground and in the background, and then through result downloads and resource files.
 * Each test opens its own StandIn and loads job 1001 with GetJob before acting on it. It calls
 * GetJob again before reading r.Job, to see what the server now holds. Failures are checked by the
 * return value together with ErrMsg or ErrNo.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.AQua.Remote;

  /// <summary>
  /// Sharing one xUnit collection keeps these tests from running in parallel with other tests in
  /// the same collection.
  /// </summary>
  [Collection(StandInCollection.Name)]
  public class TransferTests
  {
    private static readonly string[] Names = { "NAME,ADDRESS,ZIP", "ANN LEE,1 ELM ST,18503", "BO DIAZ,2 OAK AV,18505" };

    [Fact]
    public void AFileIsUploadedToAJob()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        string file = s.File("names.csv", Names);
        Assert.True(r.GetJob(1001), r.ErrMsg);
        r.InputFormat = "COMMA";
        Assert.Equal(30000, r.FileTransferTimeout);   // in ms, the 30 s the requests use
        Assert.True(r.UploadFile(file, "spring names", 0, 0), r.ErrMsg);

        Assert.True(r.GetJob(1001), r.ErrMsg);
        Assert.Equal("names.csv", r.Job.JobFile.RemoteFilename);
        Assert.Equal("spring names", r.Job.JobFile.Description);
        Assert.Equal("COMMA", r.Job.JobFile.InputFormat);
        Assert.Equal(3, r.Job.JobFile.ActualQuantity);
        Assert.Equal(2, r.Job.JobFile.FileStatID);
        Assert.Equal(3, r.Job.JobStatID);

        // A second upload to the same job is refused, with exactly this message.
        Assert.False(r.UploadFile(file, "again", 0, 0));
        Assert.Equal("File already exists for this job. Cannot upload another.", r.ErrMsg);
      }
    }

    [Fact]
    public void AZippedFileIsUploadedInTheBackgroundWithProgress()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        string file = s.File("names.csv", Names);
        Assert.True(r.GetJob(1001), r.ErrMsg);
        r.FileTransferThreaded = true;
        r.EnableUploadProgress = true;
        // With FileTransferThreaded set, the test does not take the return value as completion; it
        // polls UploadFileComplete every 50 ms for up to 30 s.
        Assert.True(r.UploadFile(file, "zipped names", 0, 0, true), r.ErrMsg);
        var clock = Stopwatch.StartNew();
        while (!r.UploadFileComplete && clock.Elapsed < TimeSpan.FromSeconds(30))
          Thread.Sleep(50);
        Assert.True(r.UploadFileComplete);
        Assert.Equal(0, r.ErrNo);

        UploadProgress progress = r.CheckUploadProgress();
        Assert.Equal(2, progress.StatusID);
        Assert.Equal(100f, progress.PercentDone);
        Assert.True(progress.KBTotal > 0);
        Assert.False(File.Exists(Path.Combine(s.Temp, "1001File.zip")));   // the zip made for the upload is cleaned up

        Assert.True(r.GetJob(1001), r.ErrMsg);
        Assert.Equal("names.csv", r.Job.JobFile.RemoteFilename);
        Assert.Equal(3, r.Job.JobFile.ActualQuantity);   // the server unpacked the zip
      }
    }

    [Fact]
    public void TheCallersOwnZipIsSentAsItIsAndKept()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        string zip = Path.Combine(s.Temp, "names.zip");
        using (var archive = new Ionic.Zip.ZipFile())
        {
          // The empty folder argument puts names.csv at the archive's root.
          archive.AddFile(s.File("names.csv", Names), "");
          archive.Save(zip);
        }
        Assert.True(r.GetJob(1001), r.ErrMsg);
        Assert.True(r.UploadFile(zip, "zipped by the caller", 0, 0, true), r.ErrMsg);
        // A zip the caller made is still on disk after the upload, unlike the one made in the test
        // above.
        Assert.True(File.Exists(zip));

        Assert.True(r.GetJob(1001), r.ErrMsg);
        Assert.Equal(3, r.Job.JobFile.ActualQuantity);
      }
    }

    [Fact]
    public void AJobsResultsAreDownloadedAndUnzippedWithItsOutputPassword()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        string file = s.File("names.csv", Names);
        Assert.True(r.GetJob(1001), r.ErrMsg);
        // Downloading before any upload fails with ErrNo 65063.
        Assert.False(r.DownloadJob(Path.Combine(s.Temp, "early.zip")));
        Assert.Equal(65063, r.ErrNo);

        // A fresh job key is made before the upload, and the final step shows that a download
        // under a different key fails.
        r.GenerateNewJobKey();
        Assert.True(r.UploadFile(file, "names", 0, 0), r.ErrMsg);
        Assert.True(r.GetJob(1001), r.ErrMsg);
        string zip = Path.Combine(s.Temp, "out", "results.zip"), extracted = Path.Combine(s.Temp, "extracted");
        Assert.True(r.DownloadJob(zip, true, extracted), r.ErrMsg);

        // The archive entry is encrypted, yet extraction gave back Names line for line.
        using (var archive = Ionic.Zip.ZipFile.Read(zip))
          Assert.True(archive["names.csv"].UsesEncryption);
        Assert.Equal(Names, File.ReadAllLines(Path.Combine(extracted, "names.csv")));

        r.JobKey = "another key";   // not the key of the upload
        Assert.False(r.DownloadJob(zip));
      }
    }

    [Fact]
    public void ResourceFilesAreListedAndFetched()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        AQuaResourceFilesList list = r.GetResourceFilesList();
        Assert.Equal(2, list.Count);
        Assert.Equal("ZoneChart", list[0].ResourceName);
        Assert.False(list[0].AuthRequired);
        Assert.True(list[1].AuthRequired);

        string chart = Path.Combine(s.Temp, "chart.txt");
        // ZoneChart is fetched to a file path with the second argument false, using the version
        // and hash from the list.
        Assert.True(r.GetResourceFile(chart, false, "ZoneChart", list[0].ResourceVersion, list[0].ResourceHash), r.ErrMsg);
        Assert.Equal("# Stand-in resource file of the remote A-Qua web service (stubs/AQuaServer).", File.ReadLines(chart).First());

        // LabelList, which the list marks as needing auth, is fetched into a folder with the
        // second argument true and an empty version, and it arrives as label-list.txt.
        Assert.True(r.GetResourceFile(s.Temp, true, "LabelList", "", list[1].ResourceHash, true), r.ErrMsg);
        Assert.True(File.Exists(Path.Combine(s.Temp, "label-list.txt")));
        // The same request with an empty hash and a false last argument fails with ErrNo 65060.
        Assert.False(r.GetResourceFile(s.Temp, true, "LabelList", "", "", false));
        Assert.Equal(65060, r.ErrNo);
      }
    }
  }
}
