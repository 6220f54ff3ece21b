/*
 * Shows JobConfig reading a key = value configuration file into a job fetched over AQRemote, then
 * writing a saved job back to such a file with BuildConfig and re-applying that output. It also
 * shows that a five-digit ZIP matching more than one facility is refused. Each test takes a
 * StandIn for its logged-in client and temp folder, and fetches job 1001 before touching r.Job.
 * The StandIn is disposed when the test ends.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.AQua.Remote;

  [Collection(StandInCollection.Name)]
  public class JobConfigTests
  {
    [Fact]
    public void AConfigurationFileIsAppliedToAJobAndBuiltBackFromIt()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        string config = s.File("job.cfg",
          "# spring mailing",
          "job.jobname = CONFIGURED JOB",
          "jobspec.estimatedquantity = 6400",
          "jobpresort.dropdate = 2026-12-28",
          "jobspec.duedate = 2026-12-28 3:30:00 PM Eastern Standard Time",
          "jobpresort.acceptanceunit = 17201-2222",
          "JobPresortMailfacility = {MailFacilityZipCode: 17201; Discount: DDU; }",
          "JobPresortMailfacility = {MailFacilityZipCode: 18505; Discount: DSCF; EntryOrder: 5; }");
        Assert.True(r.GetJob(1001), r.ErrMsg);
        AQuaJob job = r.Job;
        JobConfig.ApplyConfig(config, r, job, new ConfigFileSupplement());

        Assert.Equal("CONFIGURED JOB", job.JobName);
        Assert.Equal(6400, job.JobSpec.EstimatedQuantity);
        // The due-date text carries a 12-hour time and a zone name, and the job ends up with 15:30
        // on that day.
        Assert.Equal(new System.DateTime(2026, 12, 28, 15, 30, 0), job.JobSpec.DueDate);
        // 17201 holds two facilities; the ZIP+4 picks the one at 2222.
        Assert.Equal(105, job.JobPresort.AcceptanceUnitId);
        // The job's facility is replaced by the two looked up by ZIP and discount.
        var facilities = job.JobPresortMailfacilities.MailfacilityItems.Cast<AQuaJobPresortMailfacilityItem>().ToArray();
        // Each facility is shown as facility id, discount id, entry order and change state, sorted
        // so list order does not matter. The original 101 row is marked deleted rather than
        // updated. The DSCF line for 18505 resolves to 101 with discount 3 and entry order 5. The
        // DDU line for 17201 resolves to 104 with discount 4 and entry order 1, which is the order
        // used when a line gives none.
        Assert.Equal(new[] { "101:3:1:deleted", "101:3:5:added", "104:4:1:added" },
          facilities.Select(f => f.MailfacilityId + ":" + f.MailfacilitydiscountId + ":" + f.EntryOrder + ":" + f.HasChanges.ToString().ToLowerInvariant()).OrderBy(f => f).ToArray());
        // The job is saved before BuildConfig, which is given only the job id.
        Assert.True(r.SaveJob(), r.ErrMsg);

        string built = Path.Combine(s.Temp, "built.cfg");
        JobConfig.BuildConfig(1001, r, built);
        string text = File.ReadAllText(built);
        Assert.Contains("JobPresortMailfacility = {MailFacilityZipCode: 17201; Discount: DDU; EntryOrder: 1; }", text);
        Assert.Contains("JobPresortMailfacility = {MailFacilityZipCode: 18505; Discount: DSCF; EntryOrder: 5; }", text);
        // The acceptance unit read in as a ZIP+4 is written out by its id, 105.
        Assert.Contains("jobpresort.acceptanceunitid = 105", text);
        Assert.Contains("job.jobname = CONFIGURED JOB", text);

        // The built file applies back to the job it came from.
        JobConfig.ApplyConfig(built, r, r.Job, new ConfigFileSupplement());
        // Applying the built file leaves the name and acceptance unit id as they were saved.
        Assert.Equal("CONFIGURED JOB", r.Job.JobName);
        Assert.Equal(105, r.Job.JobPresort.AcceptanceUnitId);
      }
    }

    [Fact]
    public void AFacilityZipWithSeveralMatchesIsRefused()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        Assert.True(r.GetJob(1001), r.ErrMsg);
        string config = s.File("job.cfg", "jobpresort.acceptanceunit = 17201");
        var ex = Assert.Throws<SolleVo.Utility.Configuration.ConfigValueException>(() => JobConfig.ApplyConfig(config, r, r.Job, new ConfigFileSupplement()));
        // The message starts with the key name and the value that matched several facilities.
        Assert.StartsWith("AcceptanceUnit: 17201", ex.Message);
        Assert.Contains("resulted in multiple matches", ex.Message);
      }
    }
  }
}
