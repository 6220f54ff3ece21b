/*
 * Follows a job through AQRemote against the StandIn server: fetch it, edit its parts and facility
 * list, save, re-fetch, clone it to a new job and check status. It then checks how CloneJob and
 * CreateLocalJob/CopyToClone treat file, PAF and facility rows in the job's XML document. Every
 * step needs a successful GetJob first, because r.Job is the handle on the current job and each
 * fetch replaces it.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace SolleVo.Tests.Remote
{
  using SolleVo.AQua.Remote;

  [Collection(StandInCollection.Name)]
  public class JobTests
  {
    /// <summary>
    /// The facility list is untyped, so items are cast to read their ids and change states.
    /// </summary>
    private static AQuaJobPresortMailfacilityItem[] Facilities(AQuaJob job) =>
      job.JobPresortMailfacilities.MailfacilityItems.Cast<AQuaJobPresortMailfacilityItem>().ToArray();

    [Fact]
    public void AJobIsFetchedEditedSavedClonedAndItsStatusChecked()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        Assert.True(r.GetJob(1001), r.ErrMsg);
        AQuaJob job = r.Job;
        Assert.Equal("SPRING CATALOG", job.JobName);
        Assert.Equal(101, Facilities(job).Single().MailfacilityId);

        job.JobName = "WINTER CATALOG";
        job.JobSpec.EstimatedQuantity = 7500;
        job.JobPresort.Mailclass = "FIRST";
        job.JobPayment.BillingRemark = "PO 77";
        job.JobCOA.COAPaf = "12";
        job.JobCOA.ListIdTemp = 9;
        // Reading COAPaf after setting ListIdTemp gives the PAF value and the list id joined by a
        // colon.
        Assert.Equal("12:9", job.JobCOA.COAPaf);
        job.JobPresortMailfacilities.RemoveFacility(Facilities(job)[0]);
        job.JobPresortMailfacilities.AddFacility(job.JobID, -1, job.JobPresort.PresortId, 102, 4, 1);
        // RemoveFacility keeps the row and marks it Deleted, and AddFacility appends a row for
        // facility 102 marked Added; after the save and re-fetch only the added row is left.
        Assert.Equal(new[] { AQuaHasChanges.Deleted, AQuaHasChanges.Added }, Facilities(job).Select(f => f.HasChanges).ToArray());
        Assert.True(r.SaveJob(), r.ErrMsg);

        Assert.True(r.GetJob(1001), r.ErrMsg);
        job = r.Job;
        Assert.Equal("WINTER CATALOG", job.JobName);
        Assert.Equal(7500, job.JobSpec.EstimatedQuantity);
        Assert.Equal("FIRST", job.JobPresort.Mailclass);
        Assert.Equal("PO 77", job.JobPayment.BillingRemark);
        AQuaJobPresortMailfacilityItem facility = Facilities(job).Single();
        Assert.Equal(102, facility.MailfacilityId);
        // The new row's id is assigned on save; the test only asks that it be at least 3102.
        Assert.InRange(facility.PresortMailfacilityId, 3102, int.MaxValue);
        Assert.Equal("18503", facility.EntryZIP);
        Assert.Equal("DDU", facility.Discount);

        // A local copy has the job's ids cleared; saved, it is a new job with ids of its own.
        job.CreateLocalJob();
        // JobID -1 marks a job with no server row yet; the save then gives it a new id of 1002 or
        // more.
        Assert.Equal(-1, r.Job.JobID);
        Assert.True(r.SaveJob(), r.ErrMsg);
        int clone = r.Job.JobID;
        Assert.InRange(clone, 1002, int.MaxValue);
        // The presort part also gets a new id, while data such as the 7500 quantity is carried
        // over.
        Assert.InRange(r.Job.JobPresort.PresortId, 3002, int.MaxValue);
        Assert.Equal(7500, r.Job.JobSpec.EstimatedQuantity);
        // The copied facility row gets an id above the source row's.
        Assert.InRange(Facilities(r.Job).Single().PresortMailfacilityId, facility.PresortMailfacilityId + 1, int.MaxValue);

        // The new clone reports status 1, and an id this test never created reports 65040.
        Assert.Equal(1, r.CheckJobStatus(clone));
        Assert.Equal(65040, r.CheckJobStatus(4242));
      }
    }

    [Fact]
    public void ACloneKeepsOneFileRowPerSourceFileUnderJobDS()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        Assert.True(r.GetJob(1001), r.ErrMsg);
        AQuaJob target = r.Job;
        // Each GetJob leaves a new r.Job, so target keeps the fetch made before the upload.
        Assert.True(r.GetJob(1001), r.ErrMsg);   // the upload records its file on this copy
        r.InputFormat = "COMMA";
        Assert.True(r.UploadFile(s.File("names.csv", "NAME,ZIP", "ANN LEE,18503"), "names", 0, 0), r.ErrMsg);
        // Fetches again so r.Job carries the file row the upload added.
        Assert.True(r.GetJob(1001), r.ErrMsg);

        target.CloneJob(r.Job);
        XmlDocument doc = target.AQuaJobDocument;
        // local-name() matches rows whatever namespace prefix the document uses; exactly one
        // JobFile row must exist, and it must sit directly under the root.
        XmlNode row = Assert.Single(doc.SelectNodes("//*[local-name()='JobFile']").Cast<XmlNode>());
        Assert.Same(doc.DocumentElement, row.ParentNode);
      }
    }

    [Fact]
    public void EveryFacilityFileAndPafRowOfALocalJobIsClearedAndThenTakesTheSourceJobId()
    {
      using (var s = new StandIn())
      {
        var r = s.Remote;
        Assert.True(r.GetJob(1001), r.ErrMsg);
        AQuaJob source = r.Job;
        Assert.True(r.GetJob(1001), r.ErrMsg);
        XmlDocument doc = r.Job.AQuaJobDocument;
        XmlElement root = doc.DocumentElement;
        // Appends a deep copy of the first facility row, so the job holds two facility rows.
        root.AppendChild(root.SelectSingleNode("*[local-name()='JobPresortMailfacility']").CloneNode(true));
        foreach (string name in new[] { "JobFile", "JobFile", "JobFilePAF", "JobFilePAF" })
        {
          // Rows are made in the root's prefix and namespace so the XPath below finds them the
          // same way as server rows: two JobFile and two JobFilePAF rows, each with job_id 1001
          // and file_id 77.
          XmlNode row = root.AppendChild(doc.CreateElement(root.Prefix, name, root.NamespaceURI));
          row.AppendChild(doc.CreateElement(root.Prefix, "job_id", root.NamespaceURI)).InnerText = "1001";
          row.AppendChild(doc.CreateElement(root.Prefix, "file_id", root.NamespaceURI)).InnerText = "77";
        }
        // Returns the text of one child field from every row of the named table, in document
        // order.
        string[] Ids(string table, string field) => doc.SelectNodes($"//*[local-name()='{table}']/*[local-name()='{field}']")
          .Cast<XmlNode>().Select(n => n.InnerText).ToArray();

        // Clearing reaches both facility rows, including the copy, and both id fields of all four
        // file and PAF rows.
        r.Job.CreateLocalJob();
        Assert.Equal(new[] { "-1", "-1" }, Ids("JobPresortMailfacility", "job_id"));
        Assert.Equal(new[] { "-1", "-1", "-1", "-1" }, Ids("JobFile", "job_id").Concat(Ids("JobFilePAF", "job_id")));
        Assert.Equal(new[] { "-1", "-1", "-1", "-1" }, Ids("JobFile", "file_id").Concat(Ids("JobFilePAF", "file_id")));

        // CopyToClone puts the source job's 1001 back into the job_id of the file and PAF rows;
        // file_id is not checked again.
        r.Job.CopyToClone(source);
        Assert.Equal(new[] { "1001", "1001", "1001", "1001" }, Ids("JobFile", "job_id").Concat(Ids("JobFilePAF", "job_id")));
      }
    }
  }
}
