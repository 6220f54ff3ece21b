using System;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using SolleVo.Utility.Xml;


namespace SolleVo.AQua.Remote
{
	public class AQuaJob : IValidatableJobPart
	{
		//######################################################
		//### Initialization Section
		//######################################################
		internal bool gbHasChanges;
		internal XmlDocument gxdExample;
		internal XmlDocument gxdJob;
		private XmlNode mxnChild;
		private AQuaJobSpec moJobSpec;
		private AQuaJobPayment moJobPayment;
		private AQuaJobCASS moJobCASS;
		private AQuaJobCOA moJobCOA;
		private AQuaJobMatch moJobMatch;
		private AQuaJobSuppress moJobSuppress;
		private AQuaJobCertifiedMail moJobCertifiedMail;
		private AQuaJobPresort moJobPresort;
		private AQuaJobPresortMailfacilities moJobPresortMailfacilities;
		private AQuaJobFile moJobFile;
		private AQuaJobFilePAF moJobFilePAF;
		/// <summary>
		/// This is the sentinel returned for absent or empty dates. It must equal _databaseNullDate
		/// so that DatabaseValidDate and ToDateTime agree.
		/// </summary>
		internal readonly DateTime gcsNullDate = _databaseNullDate;

		public AQuaJob(XmlDocument xdJob)
		{
			gxdJob = xdJob;

			moJobPayment = new AQuaJobPayment(this);
			moJobSpec = new AQuaJobSpec(this);
			moJobCASS = new AQuaJobCASS(this);
			moJobCOA = new AQuaJobCOA(this);
			moJobFile = new AQuaJobFile(this);
			moJobFilePAF = new AQuaJobFilePAF(this);
			moJobMatch = new AQuaJobMatch(this);
			moJobCertifiedMail = new AQuaJobCertifiedMail(this);
			moJobPresort = new AQuaJobPresort(this);
			moJobPresortMailfacilities = new AQuaJobPresortMailfacilities(this);
			moJobSuppress = new AQuaJobSuppress(this);

			gbHasChanges = false;

			SchemaInstanceDoc oSid = new SchemaInstanceDoc();
			oSid.GenerateSampleValues = false;
			// The example document holds an empty instance of every schema section.
			// SetOrInsertNode copies missing nodes from it, so setters can create sections the job
			// XML lacks.
			gxdExample = oSid.GenInstanceDoc(AQRemote.gsJobSchema, gsNsPrefix, gsNsURI, @"JobDS");
		}

		public AQuaJob(XmlDocument xdJob, string sJobSchema, bool bLocalJob)
		{
			gxdJob = xdJob;

			moJobPayment = new AQuaJobPayment(this);
			moJobSpec = new AQuaJobSpec(this);
			moJobCASS = new AQuaJobCASS(this);
			moJobCOA = new AQuaJobCOA(this);
			moJobFile = new AQuaJobFile(this);
			moJobFilePAF = new AQuaJobFilePAF(this);
			moJobMatch = new AQuaJobMatch(this);
			moJobCertifiedMail = new AQuaJobCertifiedMail(this);
			moJobPresort = new AQuaJobPresort(this);
			moJobPresortMailfacilities = new AQuaJobPresortMailfacilities(this);
			moJobSuppress = new AQuaJobSuppress(this);

			// Identifiers are cleared before gbHasChanges is reset, so a fresh local job starts
			// out reporting no changes. removeJobIdentifiers only writes nodes that already exist,
			// so it does not need gxdExample, which is built afterwards.
			if (bLocalJob)
			{
				removeJobIdentifiers();
			}
			gbHasChanges = false;

			SchemaInstanceDoc oSid = new SchemaInstanceDoc();
			oSid.GenerateSampleValues = false;
			gxdExample = oSid.GenInstanceDoc(sJobSchema, gsNsPrefix, gsNsURI, @"JobDS");
		}

		/// <summary>
		/// Clones all of the current job's parameters into a new, unsaved instance of
		/// an AQuaJob object.
		/// </summary>
		/// <remarks>
		/// This is used to provide a "transaction scope" for the job.  Then the job's
		/// parameters (Spec, Billing Remark, Product, Presort Type, PA Selection) can
		/// be changed and submitted to the API, all without changing the job's
		/// properties (if the API fails, no change) and without permanently saving the
		/// job to the database (even when no error).  The only time the job is saved to
		/// the database is when the API is called with frmAQuaJob.Controller = AdHoc
		/// (to do a test) or Save.
		/// </remarks>
		public AQuaJob CreateLocalJob()
		{
			// The new job wraps the same XmlDocument instance as this job, not a copy. Because
			// bLocalJob is true, its identifiers are cleared in that shared document.
			return new AQuaJob(gxdJob, AQRemote.gsJobSchema, true);
		}

		/// <summary>
		/// Remove the client's identifiers for Job and all child objects
		/// </summary>
		private void removeJobIdentifiers()
		{
			XmlNode oXn = null;
			XmlNodeList oXnl = null;

			// The -1 values mark records as unsaved. Each field is only overwritten if its node
			// exists, so sections absent from the document stay absent.
			SetXmlExistingNodeValue(XmlSection.Job, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.Job, "job_code", @"");
			SetXmlExistingNodeValue(XmlSection.Job, "job_name", @"");
			// The status is reset to 1 rather than -1, unlike the id fields.
			SetXmlExistingNodeValue(XmlSection.Job, "job_stat_id", 1);
			SetXmlExistingNodeValue(XmlSection.JobSpec, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobSpec, "company_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobSpec, "spec_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobPayment, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobCASS, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobCASS, "ace_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobCOA, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobCOA, "coa_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobTele, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobTele, "tele_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobMatch, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobMatch, "match_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobSuppress, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobSuppress, "suppress_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobCertifiedMail, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobCertifiedMail, "certified_mail_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobPresort, "job_id", -1);
			SetXmlExistingNodeValue(XmlSection.JobPresort, "presort_id", -1);
			if (XmlUtil.IsNodeList(gxdJob, gsNsPrefix, gsNsURI, gsXPathJobPresortMailfacility, true, ref oXnl) && !XmlUtil.IsNodeListNull(oXnl))
			{
				for (int i = 0; i < oXnl.Count; i++)
				{
					oXn = oXnl[i];
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:job_id", true, ref oXn))
					{ XmlUtil.SetNodeVal(-1, ref oXn); }
				}
			}

			if (XmlUtil.IsNodeList(gxdJob, gsNsPrefix, gsNsURI, gsXPathJobFile, true, ref oXnl) && !XmlUtil.IsNodeListNull(oXnl))
			{
				for (int i = 0; i < oXnl.Count; i++)
				{
					oXn = oXnl[i];
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:job_id", true, ref oXn))
					{ XmlUtil.SetNodeVal(-1, ref oXn); }
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:file_id", true, ref oXn))
					{ XmlUtil.SetNodeVal(-1, ref oXn); }
				}
			}

			if (XmlUtil.IsNodeList(gxdJob, gsNsPrefix, gsNsURI, gsXPathJobFilePAF, true, ref oXnl) && !XmlUtil.IsNodeListNull(oXnl))
			{
				for (int i = 0; i < oXnl.Count; i++)
				{
					oXn = oXnl[i];
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:job_id", true, ref oXn))
					{ XmlUtil.SetNodeVal(-1, ref oXn); }
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:file_id", true, ref oXn))
					{ XmlUtil.SetNodeVal(-1, ref oXn); }
				}
			}
		}

		/// <summary>
		/// Copies additional attributes from the API source object to its clone.
		/// </summary>
		/// <remarks>
		/// Since the CloneJob only copies the payment, compliance, and job part
		/// parameters/data, this is used in the Test API method to copy the results
		/// of processing (e.g., counts) into the clone before validating and
		/// submitting it to the API.
		/// </remarks>
		public void CopyToClone(AQuaJob RemoteSource)
		{
			XmlNode oXn = null;
			XmlNodeList oXnl = null;
			// NodeIntVal results are turned back into strings because SetXmlValue is called with
			// its string overload, with trim and uppercase both off.
			string sClientJobId = XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.Job, "job_id"), true).ToString();
			string sClientPresortId = XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobPresort, "presort_id"), true).ToString();

			// Preserve the local IDs and the other attributes that the clone created for us
			SetXmlValue(XmlSection.Job, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobSpec, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobSpec, "company_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobSpec, "company_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobSpec, "spec_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobSpec, "spec_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobPayment, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobCASS, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobCASS, "ace_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobCASS, "ace_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobCASS, "modified", XmlUtil.NodeStringVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobCASS, "modified"), true), false, false);
			SetXmlValue(XmlSection.JobCOA, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobCOA, "coa_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobCOA, "coa_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobCOA, "modified", XmlUtil.NodeStringVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobCOA, "modified"), true), false, false);
			SetXmlValue(XmlSection.JobTele, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobTele, "tele_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobTele, "tele_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobTele, "modified", XmlUtil.NodeStringVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobTele, "modified"), true), false, false);
			SetXmlValue(XmlSection.JobMatch, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobMatch, "match_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobMatch, "match_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobMatch, "modified", XmlUtil.NodeStringVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobMatch, "modified"), true), false, false);
			SetXmlValue(XmlSection.JobSuppress, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobSuppress, "suppress_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobSuppress, "suppress_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobSuppress, "modified", XmlUtil.NodeStringVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobSuppress, "modified"), true), false, false);
			// The certified mail section is created from the example document when the job lacks
			// it, so that the id and modified setters below have a node to write into. It goes
			// directly after JobSuppress so the schema order is kept.
			if (!XmlUtil.IsNode(gxdJob, gsNsPrefix, gsNsURI, gsXPathJobCertifiedMail, false, ref mxnChild))
			{
				XmlNamespaceManager oXnm = new XmlNamespaceManager(gxdJob.NameTable);
				oXnm.AddNamespace(gsNsPrefix, gsNsURI);
				XmlNamespaceManager oXnmEx = new XmlNamespaceManager(gxdExample.NameTable);
				oXnmEx.AddNamespace(gsNsPrefix, gsNsURI);
				XmlNode oXnSrc = gxdExample.SelectSingleNode(gsXPathJobCertifiedMail, oXnmEx);
				// This assumes a JobSuppress node exists in the job. If it is missing, oXnDest is
				// null and ParentNode throws.
				XmlNode oXnDest = gxdJob.SelectSingleNode(gsXPathJobSuppress, oXnm);
				XmlNode oXnCertifiedMailImported = oXnDest.ParentNode.OwnerDocument.ImportNode(oXnSrc, true);
				oXnDest.ParentNode.InsertAfter(oXnCertifiedMailImported, oXnDest);
			}
			SetXmlValue(XmlSection.JobCertifiedMail, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobCertifiedMail, "certified_mail_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobCertifiedMail, "certified_mail_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobCertifiedMail, "modified", XmlUtil.NodeStringVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobCertifiedMail, "modified"), true), false, false);
			SetXmlValue(XmlSection.JobPresort, "job_id", sClientJobId, false, false);
			SetXmlValue(XmlSection.JobPresort, "presort_id", XmlUtil.NodeIntVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobPresort, "presort_id"), true).ToString(), false, false);
			SetXmlValue(XmlSection.JobPresort, "modified", XmlUtil.NodeStringVal(RemoteSource.AQuaJobDocument, gsNsPrefix, gsNsURI, XPath(XmlSection.JobPresort, "modified"), true), false, false);

			if (XmlUtil.IsNodeList(gxdJob, gsNsPrefix, gsNsURI, gsXPathJobPresortMailfacility, true, ref oXnl) && !XmlUtil.IsNodeListNull(oXnl))
			{
				for (int i = 0; i < oXnl.Count; i++)
				{
					// These paths are relative to each mail facility node, so every facility gets
					// the source job and presort ids.
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:job_id", true, ref oXn)) { XmlUtil.SetNodeVal(sClientJobId, ref oXn); }
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:presort_id", true, ref oXn)) { XmlUtil.SetNodeVal(sClientPresortId, ref oXn); }
					// must be negative and difference btw id and client_id must be constant, increment by 1: -1, -2, -3, ...
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:presort_mailfacility_id", true, ref oXn)) { XmlUtil.SetNodeVal((-1 * (i + 1)), ref oXn); }
				}
			}

			if (XmlUtil.IsNodeList(gxdJob, gsNsPrefix, gsNsURI, gsXPathJobFile, true, ref oXnl) && !XmlUtil.IsNodeListNull(oXnl))
			{
				for (int i = 0; i < oXnl.Count; i++)
				{
					oXn = oXnl[i];
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:job_id", true, ref oXn))
					{ XmlUtil.SetNodeVal(sClientJobId, ref oXn); }
				}
			}

			if (XmlUtil.IsNodeList(gxdJob, gsNsPrefix, gsNsURI, gsXPathJobFilePAF, true, ref oXnl) && !XmlUtil.IsNodeListNull(oXnl))
			{
				for (int i = 0; i < oXnl.Count; i++)
				{
					oXn = oXnl[i];
					if (XmlUtil.IsNode(oXnl[i], gsNsPrefix, gsNsURI, @"jobns:job_id", true, ref oXn))
					{ XmlUtil.SetNodeVal(sClientJobId, ref oXn); }
				}
			}
		}

		/// <summary>
		/// Cloning a job copies its payment, compliance, and job part parameters/data.
		/// </summary>
		public void CloneJob(AQuaJob CloneSource)
		{
			XmlNamespaceManager oXnmDest = new XmlNamespaceManager(gxdJob.NameTable);
			oXnmDest.AddNamespace(gsNsPrefix, gsNsURI);
			XmlNamespaceManager oXnmSrc = new XmlNamespaceManager(CloneSource.AQuaJobDocument.NameTable);
			oXnmSrc.AddNamespace(gsNsPrefix, gsNsURI);

			// always remove and re-add the payment section (also in correct order) since it has no dependents
			XmlNode oXnPaymentDest = gxdJob.SelectSingleNode(gsXPathJobPayment, oXnmDest);
			XmlNode oXnJobDest = oXnPaymentDest.ParentNode;
			oXnJobDest.RemoveChild(oXnPaymentDest);

			XmlNode oXnPaymentSrc = CloneSource.AQuaJobDocument.SelectSingleNode(gsXPathJobPayment, oXnmSrc);
			XmlNode oXnPaymentImported = oXnJobDest.OwnerDocument.ImportNode(oXnPaymentSrc, true);
			XmlNode oXnAfterPaymentNode = gxdJob.SelectSingleNode(gsXPathJobCASS, oXnmDest); // JobSpec data cannot change
			oXnJobDest.InsertBefore(oXnPaymentImported, oXnAfterPaymentNode);

			// Set Payment data so it reflects in example
			JobPayment.BillingRemark = JobPayment.BillingRemark;

			//AQuaJobSpec doesn't need AddOrCleanXML since the Job/CompanyID,SpecID is required

			//Add CASS nodes which use/require SpecID (data is cleared below)
			if (JobSpec.DoCASS)
			{
				XmlNode oXnCassDest = gxdJob.SelectSingleNode(gsXPathJobCASS, oXnmDest);
				XmlNode oXnJobCassDest = oXnCassDest.ParentNode;
				oXnJobCassDest.RemoveChild(oXnCassDest);

				XmlNode oXnCassSrc = CloneSource.AQuaJobDocument.SelectSingleNode(gsXPathJobCASS, oXnmSrc);
				XmlNode oXnCassImported = oXnJobCassDest.OwnerDocument.ImportNode(oXnCassSrc, true);
				XmlNode oXnAfterCassNode = gxdJob.SelectSingleNode(gsXPathJobPayment, oXnmDest);
				oXnJobCassDest.InsertAfter(oXnCassImported, oXnAfterCassNode);
				JobCASS.Proctype = JobCASS.Proctype; // Set CASS data so it reflects in example
			}

			//Add COA nodes which use/require SpecID (data is cleared below)
			if (JobSpec.DoCOA)
			{
				XmlNode oXnCoaDest = gxdJob.SelectSingleNode(gsXPathJobCOA, oXnmDest);
				XmlNode oXnJobCoaDest = oXnCoaDest.ParentNode;
				oXnJobCoaDest.RemoveChild(oXnCoaDest);

				XmlNode oXnCoaSrc = CloneSource.AQuaJobDocument.SelectSingleNode(gsXPathJobCOA, oXnmSrc);
				XmlNode oXnCoaImported = oXnJobCoaDest.OwnerDocument.ImportNode(oXnCoaSrc, true);
				XmlNode oXnAfterCoaNode = gxdJob.SelectSingleNode(gsXPathJobCASS, oXnmDest);
				oXnJobCoaDest.InsertAfter(oXnCoaImported, oXnAfterCoaNode);
				JobCOA.Proctype = JobCOA.Proctype; // Set COA data so it reflects in example
			}

			//Add Match nodes which use/require SpecID (data is cleared below)
			if (JobSpec.DoMatch)
			{
				XmlNode oXnMatchDest = gxdJob.SelectSingleNode(gsXPathJobMatch, oXnmDest);
				XmlNode oXnJobMatchDest = oXnMatchDest.ParentNode;
				oXnJobMatchDest.RemoveChild(oXnMatchDest);

				XmlNode oXnMatchSrc = CloneSource.AQuaJobDocument.SelectSingleNode(gsXPathJobMatch, oXnmSrc);
				XmlNode oXnMatchImported = oXnJobMatchDest.OwnerDocument.ImportNode(oXnMatchSrc, true);
				XmlNode oXnAfterMatchNode = gxdJob.SelectSingleNode(gsXPathJobTele, oXnmDest);
				oXnJobMatchDest.InsertAfter(oXnMatchImported, oXnAfterMatchNode);
				JobMatch.Match = JobMatch.Match; // Set Match data so it reflects in example
			}

			//Add Suppress nodes which use/require SpecID (data is cleared below)
			if (JobSpec.DoSuppress)
			{
				XmlNode oXnSuppressDest = gxdJob.SelectSingleNode(gsXPathJobSuppress, oXnmDest);
				XmlNode oXnJobSuppressDest = oXnSuppressDest.ParentNode;
				oXnJobSuppressDest.RemoveChild(oXnSuppressDest);

				XmlNode oXnSuppressSrc = CloneSource.AQuaJobDocument.SelectSingleNode(gsXPathJobSuppress, oXnmSrc);
				XmlNode oXnSuppressImported = oXnJobSuppressDest.OwnerDocument.ImportNode(oXnSuppressSrc, true);
				XmlNode oXnAfterSuppressNode = gxdJob.SelectSingleNode(gsXPathJobMatch, oXnmDest);
				oXnJobSuppressDest.InsertAfter(oXnSuppressImported, oXnAfterSuppressNode);
				JobSuppress.SuppressAction = JobSuppress.SuppressAction; // Set Suppress data so it reflects in example
			}

			//Add CertifiedMail nodes which use/require SpecID (data is cleared below)
			if (JobSpec.DoCertifiedMail)
			{
				XmlNode oXnCertifiedMailDest = gxdJob.SelectSingleNode(gsXPathJobCertifiedMail, oXnmDest);
				XmlNode oXnJobCertifiedMailDest = oXnCertifiedMailDest.ParentNode;
				oXnJobCertifiedMailDest.RemoveChild(oXnCertifiedMailDest);

				XmlNode oXnCertifiedMailSrc = CloneSource.AQuaJobDocument.SelectSingleNode(gsXPathJobCertifiedMail, oXnmSrc);
				XmlNode oXnCertifiedMailImported = oXnJobCertifiedMailDest.OwnerDocument.ImportNode(oXnCertifiedMailSrc, true);
				XmlNode oXnAfterCertifiedMailNode = gxdJob.SelectSingleNode(gsXPathJobSuppress, oXnmDest);
				oXnJobCertifiedMailDest.InsertAfter(oXnCertifiedMailImported, oXnAfterCertifiedMailNode);
				JobCertifiedMail.Weight = JobCertifiedMail.Weight; // Set CertifiedMail data so it reflects in example
			}

			//Add Presort nodes which use/require SpecID (data is cleared below)
			if (JobSpec.DoPresort)
			{
				XmlNode oXnPresortDest = gxdJob.SelectSingleNode(gsXPathJobPresort, oXnmDest);
				XmlNode oXnJobPresortDest = oXnPresortDest.ParentNode;
				oXnJobPresortDest.RemoveChild(oXnPresortDest);

				XmlNode oXnPresortSrc = CloneSource.AQuaJobDocument.SelectSingleNode(gsXPathJobPresort, oXnmSrc);
				XmlNode oXnPresortImported = oXnJobPresortDest.OwnerDocument.ImportNode(oXnPresortSrc, true);

				XmlNode oXnAfterCertifiedMailNode = gxdJob.SelectSingleNode(gsXPathJobCertifiedMail, oXnmDest);
				// If the certified mail section is missing, presort is placed after suppress
				// instead, so the schema order still holds.
				if (!XmlUtil.IsNodeNull(oXnAfterCertifiedMailNode, false))
				{
					oXnJobPresortDest.InsertAfter(oXnPresortImported, oXnAfterCertifiedMailNode);
				}
				else
				{
					XmlNode oXnAfterSuppressNode = gxdJob.SelectSingleNode(gsXPathJobSuppress, oXnmDest);
					oXnJobPresortDest.InsertAfter(oXnPresortImported, oXnAfterSuppressNode);
				}
				JobPresort.Mailclass = JobPresort.Mailclass; // Set Presort data so it reflects in example
			}

			XmlNode oXnSrcJobMFS;
			XmlNodeList oXnlSrcJob;

			//Add Presort Mailfacility nodes
			oXnSrcJobMFS = null;
			oXnlSrcJob = null;
			if (JobSpec.DoPresort)
			{
				XmlNode oXnPresortDest = gxdJob.SelectSingleNode(gsXPathJobPresort, oXnmDest);

				if (XmlUtil.IsNodeList(CloneSource.AQuaJobDocument, gsNsPrefix, gsNsURI, gsXPathJobPresortMailfacility, true, ref oXnlSrcJob) && !XmlUtil.IsNodeListNull(oXnlSrcJob))
				{
					// The loop walks the source mail facilities backwards and inserts each one
					// directly after JobPresort. Worked example: for A, B, C the result is
					// Presort, A, B, C, which keeps the source order.
					for (int j = oXnlSrcJob.Count - 1; j > -1; j--)
					{
						oXnSrcJobMFS = oXnlSrcJob[j];
						XmlNode oXnPresortMFSImported = gxdJob.ImportNode(oXnSrcJobMFS, true);
						oXnPresortDest.ParentNode.InsertAfter(oXnPresortMFSImported, oXnPresortDest);
					}
				}
			}

			//Add File nodes as rows of JobDS, before any File PAF rows
			XmlNode oXnInsertSpotJobFile = gxdJob.SelectSingleNode(gsXPathJobFilePAF, oXnmDest);
			if (XmlUtil.IsNodeList(CloneSource.AQuaJobDocument, gsNsPrefix, gsNsURI,gsXPathJobFile, true, ref oXnlSrcJob) && !XmlUtil.IsNodeListNull(oXnlSrcJob))
			{
				for (int j = 0; j < oXnlSrcJob.Count; j++)
				{
					oXnSrcJobMFS = oXnlSrcJob[j]; //reuse var
					XmlNode oXnJobFilelImported = gxdJob.ImportNode(oXnSrcJobMFS, true);
					oXnJobDest.InsertBefore(oXnJobFilelImported, oXnInsertSpotJobFile);
				}
			}

			//Add File PAF nodes
			if (JobSpec.DoCOA || JobSpec.DoDSF)
			{
				if (XmlUtil.IsNodeList(CloneSource.AQuaJobDocument, gsNsPrefix, gsNsURI, gsXPathJobFilePAF, true, ref oXnlSrcJob) && !XmlUtil.IsNodeListNull(oXnlSrcJob))
				{
					for (int j = 0; j < oXnlSrcJob.Count; j++)
					{
						oXnSrcJobMFS = oXnlSrcJob[j]; //reuse var
						XmlNode oXnJobFilePAFImported = gxdJob.ImportNode(oXnSrcJobMFS, true);
						oXnJobDest.AppendChild(oXnJobFilePAFImported);
					}
				}
			}

			// Cloning always marks the job as changed, even when no optional section was copied.
			JobChanged();
		}

		//######################################################
		//### XML Section
		//######################################################
		// Pseudo meaning of this file is to deal directly with the XmlDoc
		// from ASP payment sections.
		//
		//  ---------Namespaces:---------
		// Normally, this is ["jobns:"], but is dependent on the XML. The schema may
		// have namespaces, so there are two prefixes:
		// 1. [internal const] [gsNsPrefix] = ["jobns"]: This is an alias for #2, and
		//    will be used in XPath/XPathAttrib.
		// 2. [internal const] [gsNsURI] =
		//    ["http://ws.sollevo.com/A-Qua/Schema/Job"]
		//    The XmlDoc supplied to this class may or may not contain a namespace
		//    of this value.
		//
		//  ----------XPath:----------
		// [XPath(XmlSection)] concatenates the [XmlSection] chosen with the particular
		// property. It'll raise an error if something isn't found.
		//
		//  ---------Validation:----------
		//  Validate() takes some arguments that can be passed to .net's Validate
		//	library. If one of those attributes fail, a ValidationError is returned.
		//  A WebServiceProxy exception then sees this and constructs a JobResult.

		internal const string gsNsPrefix = @"jobns";
		internal const string gsNsURI = @"http://ws.sollevo.com/A-Qua/Schema/Job";

		internal string XPathJobBase(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobBase/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobSpec(string sChild)
		{ return "/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobSpec/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobPayment(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobPayment/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobCASS(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobCASS/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobCOA(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobCOA/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobTele(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobTele/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobMatch(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobMatch/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobSuppress(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobSuppress/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobCertifiedMail(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobCertifiedMail/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobPresort(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobPresort/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobPresortMailfacility(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobPresortMailfacility/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobFile(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobFile/" + gsNsPrefix + ":" + sChild; }
		internal string XPathJobFilePAF(string sChild)
		{ return @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobFilePAF/" + gsNsPrefix + ":" + sChild; }

		internal const string gsXPathJobDS = @"/" + gsNsPrefix + @":JobDS";
		internal const string gsXPathJobBase = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobBase";
		internal const string gsXPathJobSpec = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobSpec";
		internal const string gsXPathJobPayment = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobPayment";
		internal const string gsXPathJobCASS = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobCASS";
		internal const string gsXPathJobCOA = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobCOA";
		internal const string gsXPathJobTele = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobTele";
		internal const string gsXPathJobMatch = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobMatch";
		internal const string gsXPathJobSuppress = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobSuppress";
		internal const string gsXPathJobCertifiedMail = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobCertifiedMail";
		internal const string gsXPathJobPresort = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobPresort";
		internal const string gsXPathJobPresortMailfacility = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobPresortMailfacility";
		internal const string gsXPathJobLabel = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobLabel";
		internal const string gsXPathJobFile = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobFile";
		internal const string gsXPathJobFilePAF = @"/" + gsNsPrefix + @":JobDS/" + gsNsPrefix + @":JobFilePAF";

		/// <summary>
		/// A section without a mapping here throws ArgumentOutOfRangeException. New XmlSection
		/// values must be added both here and as a path constant.
		/// </summary>
		internal static string XPath(XmlSection section)
		{
			switch (section)
			{
				case XmlSection.Job: return gsXPathJobBase;
				case XmlSection.JobSpec: return gsXPathJobSpec;
				case XmlSection.JobPayment: return gsXPathJobPayment;
				case XmlSection.JobCASS: return gsXPathJobCASS;
				case XmlSection.JobCOA: return gsXPathJobCOA;
				case XmlSection.JobTele: return gsXPathJobTele;
				case XmlSection.JobMatch: return gsXPathJobMatch;
				case XmlSection.JobSuppress: return gsXPathJobSuppress;
				case XmlSection.JobCertifiedMail: return gsXPathJobCertifiedMail;
				case XmlSection.JobPresort: return gsXPathJobPresort;
				case XmlSection.JobLabel: return gsXPathJobLabel;
				case XmlSection.JobPresortMailFacility: return gsXPathJobPresortMailfacility;
				case XmlSection.JobFile: return gsXPathJobFile;
				case XmlSection.JobFilePAF: return gsXPathJobFilePAF;
				default: throw new ArgumentOutOfRangeException();
			}
		}

		internal static string XPath(XmlSection section, string childNodeName)
		{
			// The prefix here is the literal "jobns", so it has to stay the same as gsNsPrefix.
			return XPath(section) + @"/jobns:" + childNodeName;
		}

		internal static string XPathAttrib(XmlSection section, string attribName)
		{
			return XPath(section) + @"/@jobns:" + attribName;
		}


		/// <summary>
		/// This writes into a shared field passed by ref. Getters and setters that use mxnChild
		/// overwrite each other's node, so calls must not overlap.
		/// </summary>
		private bool GetNodeIfExists(XmlSection section, string childNodeName, ref XmlNode childNode)
		{
			return XmlUtil.IsNode(gxdJob, gsNsPrefix, gsNsURI, XPath(section, childNodeName), true, ref childNode);
		}

		private bool GetAttribNodeIfExists(XmlSection section, string attribNodeName, ref XmlNode attribNode)
		{
			return XmlUtil.IsNode(gxdJob, gsNsPrefix, gsNsURI, XPathAttrib(section, attribNodeName), true,
														ref attribNode);
		}

		/// <summary>
		/// The default is returned when the node is missing, and it also stays null if no default
		/// is given. Uppercasing is skipped for null values.
		/// </summary>
		internal string GetXmlString(XmlSection section, string childNodeName, string defaultVal = null, bool uppercase = false)
		{
			string sResult = defaultVal;
			if (GetNodeIfExists(section, childNodeName, ref mxnChild))
			{
				sResult = XmlUtil.NodeStringVal(mxnChild);
			}
			if (uppercase && sResult != null)
			{
				sResult = sResult.ToUpperInvariant();
			}
			return sResult;
		}

		internal bool GetXmlBool(XmlSection section, string childNodeName, bool defaultVal = false)
		{
			bool bReturn = defaultVal;
			if (GetNodeIfExists(section, childNodeName, ref mxnChild))
			{
				bReturn = XmlUtil.NodeBoolVal(mxnChild);
			}
			return bReturn;
		}

		/// <summary>
		/// A missing node reads as -1 by default, the same value used for unsaved ids.
		/// </summary>
		internal int GetXmlInt(XmlSection section, string childNodeName, int defaultVal = -1)
		{
			int iReturn = defaultVal;
			if (GetNodeIfExists(section, childNodeName, ref mxnChild))
			{
				iReturn = XmlUtil.NodeIntVal(mxnChild);
			}
			return iReturn;
		}

		internal decimal GetXmlDecimal(XmlSection section, string childNodeName, decimal defaultVal = 0)
		{
			decimal dReturn = defaultVal;
			if (GetNodeIfExists(section, childNodeName, ref mxnChild))
			{
				dReturn = XmlUtil.NodeDecimalVal(mxnChild);
			}
			return dReturn;
		}

		internal DateTime GetXmlDate(XmlSection section, string childNodeName, DateTime? defaultVal = null)
		{
			if (GetNodeIfExists(section, childNodeName, ref mxnChild))
			{
				return XmlUtil.NodeDateVal(mxnChild);
			}
			// A missing date node gives the supplied default, or the database null date when none
			// is passed.
			return defaultVal ?? gcsNullDate;
		}


		internal void SetXmlValue(XmlSection section, string childNodeName, string value, bool trim=false, bool uppercase=false)
		{
			// Null values skip trimming and uppercasing and are handed to SetOrInsertNode as null.
			if (trim && value != null)
			{
				value = value.Trim();
			}
			if (uppercase && value != null)
			{
				value = value.ToUpperInvariant();
			}
			XmlUtil.SetOrInsertNode(ref gxdJob, XPath(section, childNodeName), gsNsPrefix, gsNsURI, gxdExample,
															 gsNsPrefix, gsNsURI, value);
		}

		internal void SetXmlValue(XmlSection section, string childNodeName, bool value)
		{
			XmlUtil.SetOrInsertNode(ref gxdJob, XPath(section, childNodeName), gsNsPrefix, gsNsURI, gxdExample,
															 gsNsPrefix, gsNsURI, value);
		}

		internal void SetXmlValue(XmlSection section, string childNodeName, int value)
		{
			XmlUtil.SetOrInsertNode(ref gxdJob, XPath(section, childNodeName), gsNsPrefix, gsNsURI, gxdExample,
															 gsNsPrefix, gsNsURI, value);
		}

		internal void SetXmlValue(XmlSection section, string childNodeName, decimal value)
		{
			XmlUtil.SetOrInsertNode(ref gxdJob, XPath(section, childNodeName), gsNsPrefix, gsNsURI, gxdExample,
															 gsNsPrefix, gsNsURI, value);
		}

		internal void SetXmlValue(XmlSection section, string childNodeName, DateTime value, string dateFormat = null)
		{
      // A blank format string falls back to the overload without a format.
      if (string.IsNullOrWhiteSpace(dateFormat))
			{
				XmlUtil.SetOrInsertNode(ref gxdJob, XPath(section, childNodeName), gsNsPrefix, gsNsURI, gxdExample,
																gsNsPrefix, gsNsURI, value);
			}
			else
			{
				XmlUtil.SetOrInsertNode(ref gxdJob, XPath(section, childNodeName), gsNsPrefix, gsNsURI, gxdExample,
																gsNsPrefix, gsNsURI, value, dateFormat);
			}
		}

		/// <summary>
		/// Sets XmlDoc value, but only if the section and child node exist in the xml instance
		/// </summary>
		internal void SetXmlExistingNodeValue(XmlSection section, string childNodeName, string value)
		{
			// Unlike SetXmlValue, this never inserts a missing node from the example document.
			if (GetNodeIfExists(section, childNodeName, ref mxnChild))
			{
				XmlUtil.SetNodeVal(value, ref mxnChild);
			}
		}

		/// <summary>
		/// Sets XmlDoc value, but only if the section and child node exist in the xml instance
		/// </summary>
		internal void SetXmlExistingNodeValue(XmlSection section, string childNodeName, int value)
		{
			if (GetNodeIfExists(section, childNodeName, ref mxnChild))
			{
				XmlUtil.SetNodeVal(value, ref mxnChild);
			}
		}

		internal void SetXmlAttrib(XmlSection section, string attribNodeName, string value)
		{
			// The attribute is only set if it already exists. A job base without the hasChanges
			// attribute records the change only in gbHasChanges.
			if (GetAttribNodeIfExists(section, attribNodeName, ref mxnChild))
			{
				XmlUtil.SetNodeVal(value, ref mxnChild);
			}
		}

		/// <summary>
		/// Removes all named child nodes, not an error if child node does not exist.
		/// </summary>
		/// <param name="xnChild">The parent of the nodes to remove.</param>
		/// <param name="nodeNames">One ore more node names to remove.</param>
		internal static void RemoveChildNodes(ref XmlNode xnChild, params string[] nodeNames)
		{
			XmlNode xnToRemove = null;
			foreach (string sNodeName in nodeNames)
			{
				string sXPath = XmlUtil.XPathReplacePrefix(@"./" + sNodeName, AQuaJob.gsNsPrefix);
				// Only the first matching child per name is removed. Names that do not match
				// anything are ignored.
				if (XmlUtil.IsNode(xnChild, AQuaJob.gsNsPrefix, AQuaJob.gsNsURI, sXPath, false, ref xnToRemove))
				{
					xnChild.RemoveChild(xnToRemove);
				}
			}
		}

		internal void JobChanged()
		{
			gbHasChanges = true;
		}

		private void JobBaseChanged()
		{
			// Base fields flag the JobBase node itself as modified, in addition to the in-memory
			// change flag.
			SetXmlAttrib(XmlSection.Job, "hasChanges", "modified");
			JobChanged();
		}

		//######################################################
		//### Accessor Section
		//######################################################

		public bool HasChanges
		{
			get { return gbHasChanges; }
		}

		public XmlDocument AQuaJobDocument
		{
			get { return gxdJob; }
		}

		public int JobID
		{
			get { return GetXmlInt(XmlSection.Job, @"job_id"); }
		}

		[ValidationLocation(AQuaValidationLocation.Job_UnknownValidation, AQuaValidationStatus.Error,
			ValidationPart.Spec, ErrorNumber = 66097)]
		[StringLength(12, ErrorMessage = @"Job code can be no longer than 12 (JobCode).")]
		public string JobCode
		{
			get
			{ return GetXmlString(XmlSection.Job, @"job_code"); }
			set
			{
				// Code and name are trimmed before storing, so the StringLength limits of 12 and
				// 40 apply to the trimmed text.
				SetXmlValue(XmlSection.Job, @"job_code", value, true);
				JobBaseChanged();
			}
		}

		[ValidationLocation(AQuaValidationLocation.Job_UnknownValidation, AQuaValidationStatus.Error,
			ValidationPart.Spec, ErrorNumber = 66098)]
		[StringLength(40, ErrorMessage = @"Job name can be no longer than 40 (JobName).")]
		public string JobName
		{
			get
			{ return GetXmlString(XmlSection.Job, @"job_name"); }
			set
			{
				SetXmlValue(XmlSection.Job, @"job_name", value, true);
				JobBaseChanged();
			}
		}

		public int JobStatID
		{
			get { return GetXmlInt(XmlSection.Job, @"job_stat_id"); }
			set
			{
				SetXmlValue(XmlSection.Job, @"job_stat_id", value);
				JobBaseChanged();
			}
		}

		public bool IsTemplate
		{
			// A missing istemplate node reads as false.
			get { return GetXmlBool(XmlSection.Job, @"istemplate", false); }
			set
			{
				SetXmlValue(XmlSection.Job, @"istemplate", value);
				JobBaseChanged();
			}
		}

		public DateTime Modified
		{
			get
			{ return GetXmlDate(XmlSection.Job, @"modified"); }
		}

		//---------------------------

		public AQuaJobSpec JobSpec
		{
			get { return moJobSpec; }
		}
		public AQuaJobPayment JobPayment
		{
			get { return moJobPayment; }
		}
		public AQuaJobCASS JobCASS
		{
			get { return moJobCASS; }
		}
		public AQuaJobCOA JobCOA
		{
			get { return moJobCOA; }
		}
		public AQuaJobMatch JobMatch
		{
			get { return moJobMatch; }
		}
		public AQuaJobSuppress JobSuppress
		{
			get { return moJobSuppress; }
		}
		public AQuaJobCertifiedMail JobCertifiedMail
		{
			get { return moJobCertifiedMail; }
		}
		public AQuaJobPresort JobPresort
		{
			get { return moJobPresort; }
		}
		public AQuaJobPresortMailfacilities JobPresortMailfacilities
		{
			get { return moJobPresortMailfacilities; }
		}
		public AQuaJobFile JobFile
		{
			get { return moJobFile; }
		}
		public AQuaJobFilePAF JobFilePAF
		{
			get { return moJobFilePAF; }
		}

		// -----------------

		internal DateTime DatabaseValidDate(DateTime dt)
		{
			// WA Database does not support SQL DateTime dates 1/1/1800 to 1/1/1900
			if (dt < gcsNullDate)
			{
				dt = gcsNullDate;
			}
			return dt;
		}

		/// <summary>
		/// A simple DateTime.Parse; returns the database null date when no date is given.
		/// </summary>
		/// <param name="dateString">The date and optional time string to parse.</param>
		/// <param name="allowTemporalNouns">True if string might be "today", "tomorrow", or "nextweekday" (case-insensitve), defaults false</param>
    /// <param name="today">Optionally specify today's date (for unit testing)</param>
    /// <returns></returns>
		internal static DateTime ToDateTime(string dateString, bool allowTemporalNouns = false, DateTime? today = null)
		{
			// Null, empty or whitespace-only input maps to the database null date, not to
			// DateTime.MinValue.
			if (String.IsNullOrWhiteSpace(dateString))
			{
				return _databaseNullDate;
			}

			// Remove Seconds and Timezone (there was some issue on WA server with parsing what it calls "invalid" date/times)
			string sDateString = RemoveSecondsAndTimezone(dateString);

			DateTime dt;
			// A real date wins over the temporal nouns, because parsing is tried first. Nouns are
			// only checked when the string does not parse.
			if (DateTime.TryParse(sDateString, out dt))
			{
				return dt;
			}

			if (allowTemporalNouns)
			{
				// The today parameter is there so tests can pin the reference day. Its time part
				// is discarded, so every noun result is at midnight.
				DateTime now = today.HasValue ? today.Value : DateTime.Now;
        now = now.Date; //drop time
				switch(dateString.ToUpperInvariant().Trim())
        {
          case "TODAY":
            return now;
          case "TOMORROW":
            return now.AddDays(1);
          case "NEXTWEEKDAY":
						// Next weekday skips the weekend. Friday adds 3 days and Saturday adds 2,
						// both landing on Monday; every other day adds 1.
						switch (now.DayOfWeek)
						{
							case DayOfWeek.Sunday:
                //Mon
								return now.AddDays(1);
							case DayOfWeek.Monday:
                //Tue
								return now.AddDays(1);
							case DayOfWeek.Tuesday:
                //Wed
								return now.AddDays(1);
							case DayOfWeek.Wednesday:
                //Thu
								return now.AddDays(1);
							case DayOfWeek.Thursday:
                //Fri
								return now.AddDays(1);
							case DayOfWeek.Friday:
                //Mon
								return now.AddDays(3);
							case DayOfWeek.Saturday:
                //Mon
								return now.AddDays(2);
						}
            //Mon
						return now.AddDays(1);
        }
			}

			// If None of The Above, Rely on Culture, and Local Timezone
			return Convert.ToDateTime(sDateString).Date;
		}

		/// <summary>
		/// Microsoft's datetime parsing is no longer reliable in .NET 4.7.1.  This attempts to clean up a string
    /// used as a date by chopping off the seconds and timezone:  8:09:22 AM Pacific Standard Time" -> 8:09 AM
		/// </summary>
    /// <param name="dateString">A string intended to represent a date suffixed with time and optional timezone.</param>
		/// <returns>Hopefully better parsed date</returns>
		internal static string RemoveSecondsAndTimezone(string dateString)
		{
			if (String.IsNullOrWhiteSpace(dateString))
			{
				return dateString;
			}
			dateString = dateString.Trim(); //might have leading whitespace, so navigate around that
			int iTimeSeparator = dateString.IndexOf(@"T");
			// A 'T' found before index 6 is not taken as the time separator, so a leading word
			// such as "Tuesday" still falls back to the first space. Nor is one that follows a
			// space at index 6 or later, such as the 'T' of a timezone name ("Pacific Standard
			// Time"). The same threshold of 6 then applies to the space.
			if (iTimeSeparator < 6 || dateString.LastIndexOf(@" ", iTimeSeparator) >= 6)
			{
				iTimeSeparator = dateString.IndexOf(@" ");
			}
			if (iTimeSeparator < 6)
			{
				// The string comes back unchanged, apart from trimming, when no separator is found
				// at index 6 or later. Short strings such as "8:09" therefore pass through as they
				// are.
				return dateString;
			}
			int iHourColon = dateString.IndexOf(@":", iTimeSeparator);
			if (iHourColon < 0)
			{
				// With a separator but no colon after it, everything from the separator on is cut
				// off. For "Monday 8am", only "Monday" is returned.
				return dateString.Substring(0, iTimeSeparator);
			}
			string sAmPm = "";
			// AM/PM is looked for in the word after the time and at the end of the time itself,
			// so a timezone name that follows does not hide it: "8:09:22 PM Pacific Standard
			// Time" keeps " PM".
			string[] sTimeWords = dateString.Substring(iHourColon).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (sTimeWords.Length > 1 && (sTimeWords[1].Equals("AM", StringComparison.InvariantCultureIgnoreCase) ||
					sTimeWords[1].Equals("PM", StringComparison.InvariantCultureIgnoreCase)))
			{
				// The letters keep their original case.
				sAmPm = " " + sTimeWords[1];
			}
			else if (sTimeWords[0].EndsWith("AM", StringComparison.InvariantCultureIgnoreCase) ||
							 sTimeWords[0].EndsWith("PM", StringComparison.InvariantCultureIgnoreCase))
			{
				sAmPm = sTimeWords[0].Substring(sTimeWords[0].Length - 2);
			}
			//8:09" -> 8:09 AM
			return dateString.Substring(0, iHourColon + 3) + sAmPm;
		}

		// Restricted dates by wa server:
		internal static readonly DateTime _databaseNullDate = new DateTime(1800, 1, 1);
	}
}
