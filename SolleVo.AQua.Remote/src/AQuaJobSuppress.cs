/*
 * Exposes a job's suppression settings as typed properties over the JobSuppress section, using the
 * same read and write helpers and fallbacks as the other job parts. SuppressId and Modified are
 * read-only here, and both code fields declare their allowed values only through validation
 * attributes.
 */
using System;

using SolleVo.Utility;
using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// defines suppression files that can accompany a job for processing.
    /// </summary>
    public class AQuaJobSuppress : JobPart
    {
        internal override XmlSection XmlSection { get; } = XmlSection.JobSuppress;

        public AQuaJobSuppress(AQuaJob CurrentJob) : base(CurrentJob) { }

        public int SuppressId { get { return GetXmlInt("suppress_id", -1); } }

        [ValidationLocation(
            AQuaValidationLocation.JobSuppress_SuppressAction,
            AQuaValidationStatus.Error,
            ValidationPart.Suppress,
            ErrorNumber = 66330)]
        [ValidationList(new string[] { "F","D", "" },
            ErrorMessage = "Input must match one of given values for \"SuppressAction\": ")]
        public string SuppressAction
        {
            // Falls back to the empty string rather than null, and the empty string is in the
            // allowed list, so an unset action passes validation.
            get { return GetXmlString("suppress_action", "", true); }
            set { SetXmlValue("suppress_action", value, false, true); }
        }
        
        [ValidationLocation(
            AQuaValidationLocation.JobSuppress_SuppressAction,
            AQuaValidationStatus.Error,
            ValidationPart.Suppress,
            ErrorNumber = 66331)]
        [ValidationList(new string[] { "A", "H", "P"," ","",null },
            ErrorMessage = "Input must match one of given values for \"DmaMps\": ")]
        public string DmaMps
        {
            // Blank, a single space and null are all accepted by the list, so the value may be
            // left unset.
            get { return GetXmlString("dma_mps", null, true); }
            set { SetXmlValue("dma_mps", value, false, true); }
        }

        public bool Deceased
        {
            get { return GetXmlBool("deceased", false); }
            set { SetXmlValue("deceased", value); }
        }

        public bool Prison
        {
            get { return GetXmlBool("prison", false); }
            set { SetXmlValue("prison", value); }
        }

        public DateTime Modified { get { return GetXmlDate("modified", Job.gcsNullDate); } }
    }
}
