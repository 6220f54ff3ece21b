/*
 * Exposes a job's change-of-address settings as typed properties whose values are read from and
 * written to XML through the JobPart helpers GetXmlString, GetXmlBool and SetXmlValue. The string
 * properties carry validation attributes that cap their length or restrict them to fixed lists.
 * Some setters normalize their input before storing it. COAPaf, PDocIdTemp and ListIdTemp all work
 * on the same "coa_paf" value, which holds two integers as "first:second". Each of the two Temp
 * setters rewrites only its own half, so the three properties affect one another. ProctypeContains
 * and ProctypeContainsAny test the comma-separated Proctype value for a given entry.
 */
using SolleVo.Usps.PostalCode;
using SolleVo.Utility;
using SolleVo.Utility.Xml;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace SolleVo.AQua.Remote
{
    public class AQuaJobCOA : JobPart
    {
        /// <summary>
        /// Always XmlSection.JobCOA; the auto-property initializer gives every instance the same
        /// section.
        /// </summary>
        internal override XmlSection XmlSection { get; } = XmlSection.JobCOA;

        /// <summary>
        /// The owning job is passed straight to JobPart; this class keeps no state of its own
        /// beyond it.
        /// </summary>
        public AQuaJobCOA(AQuaJob CurrentJob) : base(CurrentJob)
        {
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_ListOwner, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66217)]
        [StringLength(40, ErrorMessage = "NCOALink list owner can be no longer than 40 (ListOwner).")]
        public string ListOwner
        {
            get { return GetXmlString("list_owner", "", false); }
            set { SetXmlValue("list_owner", value, false, false); }
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_ListName, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66218)]
        [StringLength(30, ErrorMessage = "NCOALink list name can be no longer than 30 (ListName).")]
        public string ListName
        {
            get { return GetXmlString("list_name", "", false); }
            set { SetXmlValue("list_name", value, false, false); }
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_COAService, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66219)]
        [ValidationList(new string[] { "N", "L", "FULL", "LIMITED", "", null }, ErrorMessage = "Input must match one of given values for \"COAService\": ")]
        public string COAService
        {
            get { return GetXmlString("coa_service", "", true); }
            // The setter runs the value through ToCOAService, so "FULL" or "48" is stored as "N"
            // and "LIMITED" or "18" as "L", while the getter returns "" when nothing is stored.
            set { SetXmlValue("coa_service", ToCOAService(value), false, false); }
        }

        /// <summary>
        /// Null comes back unchanged; any other value is trimmed and upper-cased first, so " full "
        /// gives "N" and " 18 " gives "L". Text matching no case is returned in its normalized
        /// form, for example " x " gives "X", and is then left for the ValidationList check to
        /// accept or reject.
        /// </summary>
        internal string ToCOAService(string value)
        {
            if (value == null) return value;
            value = value.Trim().ToUpperInvariant();

            switch (value)
            {
                case "FULL":
                case "48":
                    return "N";

                case "LIMITED":
                case "18":
                    return "L";

                default:
                    return value;
            }
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_COAPaf, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66220)]
        [StringLength(20, ErrorMessage = "NCOALink PAF can be no longer than 20 (COAPaf).")]
        public string COAPaf
        {
            // Unlike the other strings this getter defaults to null when the value is absent.
            // Assigning it replaces both numbers that PDocIdTemp and ListIdTemp parse out of the
            // same value.
            get { return GetXmlString("coa_paf", null, false); }
            set { SetXmlValue("coa_paf", value, false, false); }
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_Proctype, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66221)]
        [StringLength(5, ErrorMessage = "NCOALink output processing type can be no longer than 5 (Proctype).")]
        public string Proctype
        {
            get { return GetXmlString("proctype", "", true); }
            set { SetXmlValue("proctype", value, false, true); }
        }

        public bool DoLACS
        {
            get { return GetXmlBool("do_lacs", false); }
            set { SetXmlValue("do_lacs", value); }
        }

        public bool DoIML
        {
            get { return GetXmlBool("do_iml", false); }
            set { SetXmlValue("do_iml", value); }
        }

        public bool First
        {
            get { return GetXmlBool("first", false); }
            set { SetXmlValue("first", value); }
        }

        public bool Per
        {
            get { return GetXmlBool("per", false); }
            set { SetXmlValue("per", value); }
        }

        public bool Std
        {
            get { return GetXmlBool("std", false); }
            set { SetXmlValue("std", value); }
        }

        public bool PSvc
        {
            get { return GetXmlBool("psvc", false); }
            set { SetXmlValue("psvc", value); }
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_MailingZIP, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66222)]
        [StringLength(5, ErrorMessage = "NCOALink mailing ZIP Code can be no longer than 5 (MailingZIP).")]
        public string MailingZIP
        {
            get { return GetXmlString("mailing_zip", "", false); }
            set
            {
                // A value in valid ZIP form is reduced to its Zip5 part before it is stored.
                // Anything else is stored as given, so the StringLength limit can still reject it.
                ZipCode z = ZipCode.Create(value);
                if (z.IsValidForm) value = z.Zip5;
                SetXmlValue("mailing_zip", value, true, false);
            }
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_BuyerCompany, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66223)]
        [StringLength(30, ErrorMessage = "NCOALink buyer company can be no longer than 30 (BuyerCompany).")]
        public string BuyerCompany
        {
            get { return GetXmlString("buyer_company", "", false); }
            set { SetXmlValue("buyer_company", value, false, false); }
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_Nixies, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66224)]
        [ValidationList(new string[] { "B", "K", "D", "", null }, ErrorMessage = "Input must match one of given values for \"Nixies\": ")]
        public string Nixies
        {
            get { return GetXmlString("nixies", "", true); }
            set { SetXmlValue("nixies", value, false, true); }
        }

        [ValidationLocation(AQuaValidationLocation.JobCOA_COAReport, AQuaValidationStatus.Error, ValidationPart.COA, ErrorNumber = 66225)]
        [ValidationList(new string[] { "M", "4", "-", "L", "3", "+", "P", "O", "X", "B", "T", " ", "" }, ErrorMessage = "Input must match one of given values for \"COAReport\": ")]
        public string COAReport
        {
            get { return GetXmlString("coa_report", "", true); }
            set { SetXmlValue("coa_report", value, false, true); }
        }

        public bool AddDPVNew
        {
            get { return GetXmlBool("adddpvnew", false); }
            set { SetXmlValue("adddpvnew", value); }
        }

        public bool AddCongDist
        {
            get { return GetXmlBool("addcongdist", false); }
            set { SetXmlValue("addcongdist", value); }
        }

        public bool NoPrintRpt
        {
            get { return GetXmlBool("noprintrpt", false); }
            set { SetXmlValue("noprintrpt", value); }
        }

        /// <summary>
        /// Reads the part of "coa_paf" before the first colon, for example "12:34" gives 12 and
        /// "12" gives 12. An absent or empty value gives -1, and so does a non-numeric first part
        /// such as "ab:34", because the exception from Convert.ToInt32 is caught.
        /// </summary>
        public int PDocIdTemp
        {
            get
            {
                string s = GetXmlString("coa_paf", null, false);

                if (s != null && s.Length > 0)
                {
                    string[] pafData = s.Split(":".ToCharArray(), 2);
                    int id;
                    try
                    {
                        id = Convert.ToInt32(pafData[0]);
                    }
                    catch
                    {
                        id = -1;
                    }
                    return id;
                }

                return -1;
            }
            // Replaces only the first part and keeps the second. Stored "12:34" with 7 assigned
            // becomes "7:34". When there is no second part, or nothing is stored, the second part
            // becomes -1, so "12" becomes "7:-1".
            set
            {
                string pafValue = GetXmlString("coa_paf", null, false);
                if (pafValue != null && pafValue.Length > 0)
                {
                    string[] pafdata = pafValue.Split(":".ToCharArray(), 2);
                    if (pafdata.Length > 1) pafValue = value.ToString() + ":" + pafdata[1];
                    else pafValue = value.ToString() + ":-1";
                }
                else
                {
                    pafValue = value.ToString() + ":-1";
                }
                SetXmlValue("coa_paf", pafValue, false, false);
            }
        }

        /// <summary>
        /// Reads the part after the first colon, for example "12:34" gives 34. A value with no
        /// colon, an empty value, or a non-numeric second part such as "12:x" gives -1.
        /// </summary>
        public int ListIdTemp
        {
            get
            {
                string s = GetXmlString("coa_paf", null, false);

                if (s != null && s.Length > 0)
                {
                    string[] pafData = s.Split(":".ToCharArray(), 2);
                    try
                    {
                        if (pafData.Length > 1)
                            return Convert.ToInt32(pafData[1]);

                        return -1;
                    }
                    catch
                    {
                        return -1;
                    }
                }

                return -1;
            }
            // Keeps the first part as it is and replaces the rest. Stored "12:34" with 9 assigned
            // becomes "12:9", and with nothing stored the result is "-1:9".
            set
            {
                string pafValue = GetXmlString("coa_paf", null, false);
                if (pafValue != null && pafValue.Length > 0)
                {
                    string[] pafdata = pafValue.Split(":".ToCharArray(), 2);
                    pafValue = pafdata[0] + ":" + value.ToString();
                }
                else
                {
                    pafValue = "-1:" + value.ToString();
                }
                SetXmlValue("coa_paf", pafValue, false, false);
            }
        }

        public bool PropCoa
        {
            get { return GetXmlBool("prop_coa", false); }
            set { SetXmlValue("prop_coa", value); }
        }

        public DateTime Modified
        {
            // Read-only here. When no date is stored it returns Job.gcsNullDate.
            get { return GetXmlDate("modified", Job.gcsNullDate); }
        }

        /// <summary>
        /// The match ignores case. The whole Proctype and the layout are trimmed, but the
        /// individual entries are not. Proctype "a,b" matches " B ", while "a, b" does not match
        /// "b" because that entry keeps its leading space. A blank layout or a blank Proctype gives
        /// false.
        /// </summary>
        internal bool ProctypeContains(string layout)
        {
            if (string.IsNullOrWhiteSpace(layout) || string.IsNullOrWhiteSpace(Proctype))
                return false;

            return Proctype.Trim().ToUpperInvariant().Split(",".ToCharArray()).Contains(layout.ToUpperInvariant().Trim());
        }

        /// <summary>
        /// True if at least one of the layouts matches; an empty argument list gives false.
        /// </summary>
        internal bool ProctypeContainsAny(params string[] layouts)
        {
            return layouts.Any(p => ProctypeContains(p));
        }
    }
}
