/*
 * Maps a job's payment settings to typed properties over the XmlSection.JobPayment section.
 * PayMethod converts between the numeric PayMethodID and readable names, and falls back to a
 * stored text label for IDs it does not know. The secondary method is exposed only as read-only
 * text.
 */
using System;

namespace SolleVo.AQua.Remote
{
	public class AQuaJobPayment : JobPart
	{
		internal override XmlSection XmlSection { get; } = XmlSection.JobPayment;

		public AQuaJobPayment(AQuaJob CurrentJob) : base(CurrentJob)
		{
		}

		public int PayMethodID 
		{
			// -1 is the fallback when no ID is stored, and it is also what the PayMethod setter
			// writes for an empty name.
			get { return GetXmlInt ("pay_method_id", -1); }
			set { SetXmlValue ("pay_method_id", value); }
		}

		public string PayMethod 
		{
			get 
			{
				switch (PayMethodID) 
				{
					case 1000:
						return "Terms";
					case 1001:
						return "Credit Card";
					case 1003:
						return "Purchase order";
					case 1005:
						return "Subscription";
					case 1006:
						return "Other";
					default:
						// IDs without a case, including -1, 1002 and 1004, return the stored
						// "pay_method" text instead of a fixed label.
						return GetXmlString ("pay_method", null, false);
				}
			}
			set 
			{
				// Matching ignores case but does not trim: "cc" sets 1001 and reads back as
				// "Credit Card", while " CC" throws. Null counts as empty. Only PayMethodID is
				// written here, never "pay_method".
				switch ((value ?? "").ToUpper ()) 
				{
					case "TERMS":         PayMethodID = 1000; break;
					case "CREDIT CARD":
					case "CC":            PayMethodID = 1001; break;
					case "PO":
					case "PURCHASE ORDER": PayMethodID = 1003; break;
					case "SUBSCRIPTION":
					case "SUB":            PayMethodID = 1005; break;
					case "OTHER":          PayMethodID = 1006; break;
					case "":               PayMethodID = -1; break;
					default:
						throw new ArgumentException ("\"" + value + "\" is an unknown value for PayMethod");
				}
			}
		}

		public int SecondaryPayID 
		{
			get { return GetXmlInt ("secondary_pay_id", -1); }
			set { SetXmlValue ("secondary_pay_id", value); }
		}

		public string SecondaryPayMethod 
		{
			// Not derived from SecondaryPayID; it returns only the stored text, or "" when none is
			// stored.
			get { return GetXmlString ("secondary_pay_method", "", false); }
		}

		public string BillingRemark 
		{
			get { return GetXmlString ("billing_remark", "", false); }
			set { SetXmlValue ("billing_remark", value, false, false); }
		}

		public DateTime Modified 
		{
			get { return GetXmlDate ("modified", Job.gcsNullDate); }
		}
	}
}
