using System.Linq;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.AQua.Remote;

  [Collection(StandInCollection.Name)]
  public class ValidateTests
  {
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

        r.Job.JobName = "A JOB NAME THAT IS FAR LONGER THAN FORTY CHARACTERS";
        r.Job.JobPresort.MailerZip = "1850";
        r.Job.JobPresort.Mailclass = "AIRMAIL";
        AQuaValidationResult invalid = r.Validate(r.Job);
        Assert.Equal(AQuaValidationStatus.Error, invalid.ValidationStatus);
        Assert.Equal(new[] { 66098, 66099, 66121 }, invalid.ValidationItems.Select(i => i.ErrNo).OrderBy(n => n).ToArray());
      }
    }
  }
}
