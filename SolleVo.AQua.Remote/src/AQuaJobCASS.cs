/*
 * Exposes a job's CASS settings as typed properties, each reading one named value from the job's
 * XmlSection.JobCASS section through the JobPart helpers, and most also writing it. Most are
 * boolean flags read with a default of false. The string options carry validation attributes
 * giving allowed values or a length limit, each with its own error number. Proctype rewrites a
 * lone "C" before storing it, and Modified can only be read.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SolleVo.AQua.Remote
{
	public class AQuaJobCASS : JobPart
	{
		/// <summary>
		/// Names the section in which the key strings below, such as "swaplines", are looked up.
		/// </summary>
		internal override XmlSection XmlSection { get; } = XmlSection.JobCASS;

		public AQuaJobCASS(AQuaJob CurrentJob)
			: base(CurrentJob)
		{
		}

		public bool Swaplines 
		{
			get { return GetXmlBool ("swaplines", false); }
			set { SetXmlValue ("swaplines", value); }
		}

		/// <summary>
		/// The length check caps the stored text at five characters, so "CLONE" fills the limit
		/// exactly; anything longer is reported under error 66240.
		/// </summary>
		[ValidationLocation (AQuaValidationLocation.JobCASS_Proctype, AQuaValidationStatus.Error, ValidationPart.CASS, ErrorNumber = 66240)]
		[StringLength (5, ErrorMessage = "ZIP + 4 output processing type can be no longer than 5 (Proctype).")]
		public string Proctype 
		{
			// Passes null, not an empty string, as the fallback when no proctype is stored.
			get { return GetXmlString ("proctype", null, true); }
			set 
			{
				// this is to adjust for an old error in CASS
				// where the result where written to the IMB file
				// as C instead of CLONE
				if ((value ?? "").Trim ().ToUpperInvariant () == "C") 
				{
					// Example: " c " trims and uppercases to "C" and is stored as "CLONE". A null
					// value is compared as "" but is still passed on as null, and "CL" is left
					// alone.
					value = "CLONE" ;
				}
				// Unlike the ZIPType setter, which passes false, this call passes true as the
				// third argument.
				SetXmlValue ("proctype", value, true, true);
			}
		}

		/// <summary>
		/// This and the other Add flags follow one pattern: the XML key is the lowercased property
		/// name, the read default is false, and the setter passes the bool through unchanged.
		/// </summary>
		public bool AddCityX 
		{
			get { return GetXmlBool("addcityx", false); }
			set { SetXmlValue ("addcityx", value); }
		}

		/// <summary>
		/// Accepted codes are "5", "9", "10", "I" or an empty string, and any other value is
		/// reported under error 66241.
		/// </summary>
		[ValidationLocation (AQuaValidationLocation.JobCASS_ZIPType, AQuaValidationStatus.Error, ValidationPart.CASS, ErrorNumber = 66241)]
		[ValidationList ( new[] { "5", "9", "10", "I", "" }, 
			ErrorMessage = "Input must match one of given values for \"ZIPType\": ")]
		public string ZIPType 
		{
			get { return GetXmlString ("ziptype", null, true); }
			set { SetXmlValue ("ziptype", value, false, true); }
		}

		public bool AddZIP5 
		{
			get { return GetXmlBool ("addzip5", false); }
			set { SetXmlValue ("addzip5", value); }
		}

		public bool AddZIP4 
		{
			get { return GetXmlBool ("addzip4", false); }
			set { SetXmlValue ("addzip4", value); }
		}

		public bool AddDlvPnt 
		{
			get { return GetXmlBool ("adddlvpnt", false); }
			set { SetXmlValue ("adddlvpnt", value); }
		}

		public bool AddChkDgt 
		{
			get { return GetXmlBool ("addchkdgt", false); }
			set { SetXmlValue ("addchkdgt", value); }
		}

		public bool AddCrrt 
		{
			get { return GetXmlBool ("addcrrt", false); }
			set { SetXmlValue ("addcrrt", value); }
		}

		public bool AddLOT 
		{
			get { return GetXmlBool ("addlot", false); }
			set { SetXmlValue ("addlot", value); }
		}

		public bool AddUrban 
		{
			get { return GetXmlBool ("addurban", false); }
			set { SetXmlValue ("addurban", value); }
		}

		public bool AddCntyNo 
		{
			get { return GetXmlBool ("addcntyno", false); }
			set { SetXmlValue ("addcntyno", value); }
		}

		public bool AddCntyNam 
		{
			get { return GetXmlBool ("addcntynam", false); }
			set { SetXmlValue ("addcntynam", value); }
		}

		public bool AddFIPS 
		{
			get { return GetXmlBool ("addfips", false); }
			set { SetXmlValue ("addfips", value); }
		}

		public bool AddRectype 
		{
			get { return GetXmlBool ("addrectype", false); }
			set { SetXmlValue ("addrectype", value); }
		}

		public bool AddDPV 
		{
			get { return GetXmlBool ("adddpv", false); }
			set { SetXmlValue ("adddpv", value); }
		}

		public bool AddDPVNew 
		{
			get { return GetXmlBool ("adddpvnew", false); }
			set { SetXmlValue ("adddpvnew", value); }
		}

		public bool AddEWS 
		{
			get { return GetXmlBool ("addews", false); }
			set { SetXmlValue ("addews", value); }
		}

		public bool AddErrCode 
		{
			get { return GetXmlBool ("adderrcode", false); }
			set { SetXmlValue ("adderrcode", value); }
		}

		public bool AddLACS 
		{
			get { return GetXmlBool ("addlacs", false); }
			set { SetXmlValue ("addlacs", value); }
		}

		public bool AddSteRtn 
		{
			get { return GetXmlBool ("addstertn", false); }
			set { SetXmlValue ("addstertn", value); }
		}

		public bool AddCongDist 
		{
			get { return GetXmlBool ("addcongdist", false); }
			set { SetXmlValue ("addcongdist", value); }
		}

		/// <summary>
		/// The XML key is "ace_report", not the property name. The list accepts both "" and null,
		/// and the getter passes "" as its fallback.
		/// </summary>
		[ValidationLocation (AQuaValidationLocation.JobCASS_ZIPType, AQuaValidationStatus.Error, ValidationPart.CASS, ErrorNumber = 66242)]
		[ValidationList ( new[] { "N", "Y", "-", "M", "L", "4", "3", "+", "P", "O", "", null }, 
			ErrorMessage = "Input must match one of given values for \"ZIP4Report\": ")]
		public string ZIP4Report 
		{
			get { return GetXmlString ("ace_report", "", true); }
			set { SetXmlValue ("ace_report", value, false, true); }
		}

		/// <summary>
		/// Has no setter, and Job.gcsNullDate is passed as the fallback when no modified date is
		/// stored.
		/// </summary>
		public DateTime Modified 
		{
			get { return GetXmlDate ("modified", Job.gcsNullDate); }
		}
	}
}
