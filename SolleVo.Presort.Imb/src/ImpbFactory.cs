/*
 * Keeps shared barcode settings and returns a new Impb per MakeImpb call, advancing
 * NextSerialNumber. The properties are publicly settable, so later changes are validated only when
 * each Impb is constructed.
 */
using SolleVo.Usps.PostalCode;

namespace SolleVo.Presort.Imb
{
    public class ImpbFactory
    {
        public ServiceTypeId ServiceTypeCode { get; set; }
        public MailerId MailerIdentifier { get; set; }
        public long NextSerialNumber { get; set; }

        public ImbType SerialType { get; set; }

        public ImpbFactory(ServiceTypeId serviceTypeCode, MailerId mailerId, ImbType impbSerialType, long startingSerialNumber = 1)
        {
            Impb.ThrowOnBadConstructorArguments(serviceTypeCode, mailerId, impbSerialType, startingSerialNumber, null);
            
            ServiceTypeCode = serviceTypeCode;
            MailerIdentifier = mailerId;
            SerialType = impbSerialType;
            NextSerialNumber = startingSerialNumber;
        }

        public Impb MakeImpb(ZipCode destinationZip)
        {
            // Wraps before building so the Impb constructor's overflow check passes.
            if (SerialType.SerialNumberOverflow(NextSerialNumber, MailerIdentifier)) NextSerialNumber = 1;

            var returnValue = new Impb(ServiceTypeCode, MailerIdentifier, SerialType, NextSerialNumber, destinationZip);
            NextSerialNumber++;
            return returnValue;
        }

        public Impb MakeImpb(ZipCode destinationZip, long serialNumber)
        {
            var returnValue = new Impb(ServiceTypeCode, MailerIdentifier, SerialType, serialNumber, destinationZip);
            // No wrap here: an out-of-range serial throws in the Impb constructor before
            // NextSerialNumber changes.
            NextSerialNumber = serialNumber + 1;
            return returnValue;
        }
    }
}
