/*
 * Runs AQRemote.Validate on job 1001 as fetched, then after edits that break it, both in full and
 * by ValidationPart. It also checks a fixed input-format layout through ConfigFileSupplement. The
 * job object is edited in place between calls, so each Validate sees every earlier change.
 */
using System.Linq;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.AQua.Remote;

  [Collection(StandInCollection.Name)]
  public class ValidateTests
  {
    /// <summary>
    /// Sorting makes the comparisons independent of the order in which checks report.
    /// </summary>
    private static int[] ErrNos(AQuaValidationResult result) => result.ValidationItems.Select(i => i.ErrNo).OrderBy(n => n).ToArray();

    [Fact]
    public void AJobFromTheServerIsValidatedAndItsErrorsFound()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        Assert.True(r.GetJob(1001), r.ErrMsg);
        AQuaValidationResult valid = r.Validate(r.Job);
        Assert.True(valid.Count == 0, valid.ValidationItemList());
        Assert.Equal(AQuaValidationStatus.Valid, valid.ValidationStatus);
        // The result also lists facilities, and the job's own facility 101 reports error code 0.
        Assert.Equal(101, valid.MailFacilityItems.Cast<MailfacilityValidationItem>().Single(f => f.ErrorCode == 0).MailfacilityId);

        // The pallet limits count only when the job asks for advanced palletization.
        AQuaJobPresort presort = r.Job.JobPresort;
        presort.SortPlt = true;
        presort.PltCtn = "T";
        presort.Pallet5DigitCreate = true;
        presort.Pallet5DigitMaxWeight = 5000;
        Assert.Equal(0, r.Validate(r.Job).Count);
        // The same 5000 weight now produces a pallet maximum weight message.
        presort.PalletAdvanced = true;
        Assert.Contains(r.Validate(r.Job).ValidationItems, i => i.Message.Contains("pallet maximum weight must be from"));
        // Reset so the pallet check adds nothing to the errors counted below.
        presort.PalletAdvanced = false;

        r.Job.JobName = "A JOB NAME THAT IS FAR LONGER THAN FORTY CHARACTERS";
        r.Job.JobPresort.MailerZip = "1850";
        r.Job.JobPresort.Mailclass = "AIRMAIL";
        r.Job.JobPresort.MailDatId = "MAILDAT-77";
        // The server's row for 108 has a name too long for a facility; 102 offers no DSCF.
        r.Job.JobPresortMailfacilities.AddFacility(r.Job.JobID, -1, presort.PresortId, 108, 3, 2);
        r.Job.JobPresortMailfacilities.AddFacility(r.Job.JobID, -1, presort.PresortId, 102, 3, 3);
        AQuaValidationResult invalid = r.Validate(r.Job);
        Assert.Equal(AQuaValidationStatus.Error, invalid.ValidationStatus);
        // Four job edits and two facility rows give six error numbers in all.
        Assert.Equal(new[] { 66098, 66099, 66121, 66145, 66301, 66322 }, ErrNos(invalid));

        // Each part runs the checks its annotations and helpers declare.
        Assert.Equal(new[] { 66098 }, ErrNos(r.Validate(r.Job, new[] { ValidationPart.Spec })));
        // The partial runs split the six: 66098 from Spec, three from Presort_MailDat and two from
        // Presort_MailFacility, so together the three parts give the full set.
        Assert.Equal(new[] { 66099, 66121, 66145 }, ErrNos(r.Validate(r.Job, new[] { ValidationPart.Presort_MailDat })));
        Assert.Equal(new[] { 66301, 66322 }, ErrNos(r.Validate(r.Job, new[] { ValidationPart.Presort_MailFacility })));

        // A fixed layout's column may give its offset after its length.
        Assert.Equal(0, ConfigFileSupplement.ValidateInputFormat("FIXED", null, "Zip:C(5,2),Name:C(10)").Count);
      }
    }
  }
}
