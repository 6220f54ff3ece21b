/*
 * Exposes one mail-facility search result read from XML and checks its text fields against length
 * limits. Each property queries the stored node with the namespace settings of
 * AQuaFindMailfacility on every read. Validate runs the data-annotation checks over the
 * properties, so each check triggers one such query. The failures are then turned into validation
 * items using the ValidationLocation data on the failing property.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml;
using SolleVo.Utility.Xml;
using System.Collections.Generic;

namespace SolleVo.AQua.Remote
{
    public class FindMailfacilityItem : IFindMailfacilityItem
    {
        /// <summary>
        /// The node every property reads from; it is stored without a null check and never
        /// replaced.
        /// </summary>
        private XmlNode mxnFindMailfacility;

        public FindMailfacilityItem(XmlNode xnFindMailfacilityItem)
        {
            mxnFindMailfacility = xnFindMailfacilityItem;
        }

        public int MailfacilityId
        {
            get { return XmlUtil.NodeIntVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":mailfacility_id", true); }
        }

        public int MailfacilitydiscountId
        {
            get { return XmlUtil.NodeIntVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":mailfacilitydiscount_id", true); }
        }

        /// <summary>
        /// Each checked property pairs a StringLength limit with a ValidationLocation that carries
        /// its own error number. A null value passes StringLength, while a 6-character value here
        /// fails the 5-character limit.
        /// </summary>
        [ValidationLocation(AQuaValidationLocation.JobPresortMailfacilityItem_MailfacilitydiscountId, AQuaValidationStatus.Error, ValidationPart.Presort_MailFacility, ErrorNumber = 66300)]
        [StringLength(5, ErrorMessage = "Discount length can be no more than 5.")]
        public string Discount
        {
            get { return XmlUtil.NodeStringVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":discount", true); }
        }

        [ValidationLocation(AQuaValidationLocation.JobPresortMailfacilityItem_EntryName, AQuaValidationStatus.Error, ValidationPart.Presort_MailFacility, ErrorNumber = 66301)]
        [StringLength(31, ErrorMessage = "EntryName length can be no more than 31.")]
        public string EntryName
        {
            get { return XmlUtil.NodeStringVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":entry_name", true); }
        }

        /// <summary>
        /// EntryAddress has no length check, so Validate never reports it.
        /// </summary>
        public string EntryAddress
        {
            get { return XmlUtil.NodeStringVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":entry_addr", true); }
        }

        [ValidationLocation(AQuaValidationLocation.JobCASS_ZIPType, AQuaValidationStatus.Error, ValidationPart.Presort_MailFacility, ErrorNumber = 66302)]
        [StringLength(28, ErrorMessage = "EntryCity length can be no more than 28.")]
        public string EntryCity
        {
            get { return XmlUtil.NodeStringVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":entry_city", true); }
        }

        [ValidationLocation(AQuaValidationLocation.JobPresortMailfacilityItem_EntryState, AQuaValidationStatus.Error, ValidationPart.Presort_MailFacility, ErrorNumber = 66303)]
        [StringLength(2, ErrorMessage = "EntryState length can be no more than 2.")]
        public string EntryState
        {
            get { return XmlUtil.NodeStringVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":entry_state", true); }
        }

        [ValidationLocation(AQuaValidationLocation.JobPresortMailfacilityItem_EntryZIP, AQuaValidationStatus.Error, ValidationPart.Presort_MailFacility, ErrorNumber = 66304)]
        [StringLength(10, ErrorMessage = "EntryZip length can be no more than 10.")]
        public string EntryZIP
        {
            get { return XmlUtil.NodeStringVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":entry_zip", true); }
        }

        /// <summary>
        /// Shares its location with EntryZIP; only ErrorNumber 66305 versus 66304 tells the two
        /// failures apart.
        /// </summary>
        [ValidationLocation(AQuaValidationLocation.JobPresortMailfacilityItem_EntryZIP, AQuaValidationStatus.Error, ValidationPart.Presort_MailFacility, ErrorNumber = 66305)]
        [StringLength(10, ErrorMessage = "EntryZip4 length can be no more than 10.")]
        public string EntryZIP4
        {
            get { return XmlUtil.NodeStringVal(mxnFindMailfacility, AQuaFindMailfacility.gsNsPrefix, AQuaFindMailfacility.gsNsURI, ".//" + AQuaFindMailfacility.gsNsPrefix + ":entry_zip4", true); }
        }

        /// <summary>
        /// Runs the data-annotation checks on every property and turns each failure into a
        /// validation item at the location its property declares.
        /// </summary>
        internal IEnumerable<AQuaValidationItem> Validate()
        {
            // No service provider or items dictionary is passed, because the length checks only
            // look at the property values.
            var context = new ValidationContext(this, null, null);
            var results = new List<ValidationResult>();
            // The bool result is discarded because the results list already holds every failure.
            // validateAllProperties is true; without it only Required attributes would be checked
            // and no StringLength limit would run. For example, an EntryState of ABC adds one
            // result with the message EntryState length can be no more than 2.
            _ = Validator.TryValidateObject(this, context, results, true);
            // The class type goes along with the results, so ValidationItems has the type whose
            // properties declared the attributes.
            return results.ValidationItems(typeof(FindMailfacilityItem));
        }
    }
}
