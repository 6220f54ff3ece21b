using SolleVo.Usps.PostalCode;

namespace SolleVo.Presort.Imb
{
    /// <summary>
    /// Holds the shared identifiers and a running serial so that consecutive MakeImb calls give
    /// sequential serial numbers. The factory keeps no other state and has no locking.
    /// </summary>
    public class ImbFactory
    {
        /// <summary>
        /// Pass-thru parameter for <see cref="BarcodeId"/> object.
        /// </summary>
        public BarcodeId BarcodeId { get; set; }

        /// <summary>
        /// Pass-thru parameter for <see cref="ServiceTypeId"/> object.
        /// </summary>
        public ServiceTypeId ServiceTypeId { get; set; }

        /// <summary>
        /// Pass-thru parameter for <see cref="MailerId"/> object.
        /// </summary>
        public MailerId MailerIdentifier { get; set; }

        /// <summary>
        /// Pass-thru parameter for serial number.
        /// </summary>
        public long NextSerialNumber { get; set; }

        /// <summary>
        /// Constructor to support generating multiple parcel/letter unique IMbs on bulk mail.
        /// </summary>
        /// <param name="barcodeId"><see cref="BarcodeId"/> object from which to derive IMb barcode identifier.</param>
        /// <param name="serviceTypeId"><see cref="ServiceTypeId"/> object from which to derive IMb service type identifier.</param>
        /// <param name="mailerId"><see cref="MailerId"/> object from which to derive IMb mailer identifier.</param>
        /// <param name="startingSerialNumber">IMb serial number to use as the starting point in a unique series of IMbs.</param>
        public ImbFactory(BarcodeId barcodeId, ServiceTypeId serviceTypeId, MailerId mailerId, long startingSerialNumber = 1)
        {
            // No ZIP or delivery point is passed, so only the identifiers and the starting serial
            // are checked.
            Imb.ThrowOnBadConstructorArguments(barcodeId, serviceTypeId, mailerId, startingSerialNumber);

            BarcodeId = barcodeId;
            ServiceTypeId = serviceTypeId;
            MailerIdentifier = mailerId;
            NextSerialNumber = startingSerialNumber;
        }

        /// <summary>
        /// Public method that generates a new <see cref="Imb"/> object and prepares the factory for the
        /// next IMb in the sequence.
        /// </summary>
        /// <param name="destinationZip"><see cref="ZipCode"/> object from which to derive IMb destination zip code informatino.</param>
        /// <param name="deliveryPoint"><see cref="DeliveryPoint"/> object from which to derive IMb delivery point information.</param>
        /// <returns>New <see cref="Imb"/> object.</returns>
        public Imb MakeImb(ZipCode destinationZip, DeliveryPoint deliveryPoint = null)
        {
            // The serial wraps to 1 before use, so the serial after the largest one that fits is 1
            // rather than an overflow exception from the Imb constructor.
            if (ImbType.Piece.SerialNumberOverflow(NextSerialNumber, MailerIdentifier))
            {
                // Almost blanket coverage, but just another precaution if the serial count overflows at least once during a process
                NextSerialNumber = 1;
            }
            // The factory's own barcode ID is used; the overload below lets a single piece use a
            // different one.
            return MakeImb(BarcodeId, destinationZip, NextSerialNumber, deliveryPoint);
        }

        /// <summary>
        /// Public method that generates a new <see cref="Imb"/> object and prepares the factory for the
        /// next IMb in the sequence.
        /// </summary>
        /// <param name="destinationZip"><see cref="ZipCode"/> object from which to derive IMb destination zip code informatino.</param>
        /// <param name="serialNumber">IMb serial number appropriate for the selected IMb type.</param>
        /// <param name="deliveryPoint"><see cref="DeliveryPoint"/> object from which to derive IMb delivery point information.</param>
        /// <returns>New <see cref="Imb"/> object.</returns>
        public Imb MakeImb(ZipCode destinationZip, long serialNumber, DeliveryPoint deliveryPoint = null)
        {
            // An explicit serial is not wrapped, so an overflowing value throws from the Imb
            // constructor. The running serial then continues from this value plus one.
            return MakeImb(BarcodeId, destinationZip, serialNumber, deliveryPoint);
        }

        /// <summary>
        /// Public method that generates a new <see cref="Imb"/> object and prepares the factory for the
        /// next IMb in the sequence.
        /// </summary>
        /// <param name="barcodeId">Overload variant to generate a single off IMb that may deviate from this factory's default barcode identifier.</param>
        /// <param name="destinationZip"><see cref="ZipCode"/> object from which to derive IMb destination zip code informatino.</param>
        /// <param name="deliveryPoint"><see cref="DeliveryPoint"/> object from which to derive IMb delivery point information.</param>
        /// <returns>New <see cref="Imb"/> object.</returns>
        public Imb MakeImb(BarcodeId barcodeId, ZipCode destinationZip, DeliveryPoint deliveryPoint = null)
        {
            // This uses the same wrap rule as the default overload, so both share one running
            // sequence.
            if (ImbType.Piece.SerialNumberOverflow(NextSerialNumber, MailerIdentifier))
            {
                // Almost blanket coverage, but just another precaution if the serial count overflows at least once during a process
                NextSerialNumber = 1;
            }
            // The barcode ID given here replaces the factory's one for this piece only; the serial
            // still advances the shared counter.
            return MakeImb(barcodeId, destinationZip, NextSerialNumber, deliveryPoint);
        }

        /// <summary>
        /// Public method that generates a new <see cref="Imb"/> object and prepares the factory for the
        /// next IMb in the sequence.
        /// </summary>
        /// <param name="barcodeId">Overload variant to generate a single off IMb that may deviate from this factory's default barcode identifier.</param>
        /// <param name="destinationZip"><see cref="ZipCode"/> object from which to derive IMb destination zip code informatino.</param>
        /// <param name="serialNumber">IMb serial number appropriate for the selected IMb type.</param>
        /// <param name="deliveryPoint"><see cref="DeliveryPoint"/> object from which to derive IMb delivery point information.</param>
        /// <returns>New <see cref="Imb"/> object.</returns>
        public Imb MakeImb(BarcodeId barcodeId, ZipCode destinationZip, long serialNumber, DeliveryPoint deliveryPoint = null)
        {
            // The Imb constructor validates the arguments and may throw. NextSerialNumber is
            // advanced only after it succeeds, so a failed call does not consume a serial.
            Imb result = new Imb(barcodeId, ServiceTypeId, MailerIdentifier, serialNumber, destinationZip, deliveryPoint);
            // This may leave NextSerialNumber one past the largest serial that fits; the wrap
            // check at the next call catches it.
            NextSerialNumber = serialNumber + 1;
            return result;
        }
    }
}
