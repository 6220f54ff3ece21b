/*
 * Exercises the Imb and Impb barcode types: building barcodes from parts and parsing digits back,
 * rejecting bad parts, advancing serials through Next and the factories, and the validation status
 * of each value object. The shared ids below make most expected strings begin with the same
 * fields.
 */
using System;
using Xunit;

namespace SolleVo.Tests.Imb
{
  using SolleVo.Presort.Imb;
  using SolleVo.Usps.PostalCode;

  public class ImbTests
  {
    private static readonly BarcodeId Bid = BarcodeId.Create("00");
    private static readonly ServiceTypeId Stid = ServiceTypeId.Create("040");
    /// <summary>
    /// A six-digit mailer id leaves nine digits for the serial: 2 + 3 + 6 + 9 = 20 tracking digits.
    /// </summary>
    private static readonly MailerId Mid6 = MailerId.Create("123456");

    [Fact]
    public void ImbDataStringBuiltAndParsedBack()
    {
      // Barcode id 00, service type 040, mailer id 123456 and serial 42 padded with zeros to nine
      // digits.
      const string tracking = "00040123456000000042";
      Assert.Equal(tracking, new Imb(Bid, Stid, Mid6, 42).BarcodeDigits);
      // The routing code follows the tracking digits: five ZIP digits, or nine with the hyphen
      // dropped.
      Assert.Equal(tracking + "12345", new Imb(Bid, Stid, Mid6, 42, ZipCode.Create("12345")).BarcodeDigits);
      Assert.Equal(tracking + "123456789", new Imb(Bid, Stid, Mid6, 42, ZipCode.Create("12345-6789")).BarcodeDigits);
      var full = new Imb(Bid, Stid, Mid6, 42, ZipCode.Create("123456789"), DeliveryPoint.Create("01"));
      Assert.Equal(tracking + "12345678901", full.BarcodeDigits);

      foreach (var digits in new[] { tracking, tracking + "12345", tracking + "123456789", tracking + "12345678901" })
      {
        var parsed = Imb.Create(digits);
        Assert.True(parsed.IsValid);
        Assert.Equal(digits, parsed.BarcodeDigits);
        Assert.Equal("123456", parsed.MailerIdentifier.ToString());
        Assert.Equal(42, parsed.SerialNumber);
      }

      // A MID starting with 9 is read as 9 digits, leaving a 6-digit serial.
      var nine = Imb.Create("00040901234567000042");
      // Here the serial is six digits: 2 + 3 + 9 + 6 = 20.
      Assert.Equal(MailerIdType.NineDigit, nine.MailerIdentifier.MailerIdType);
      Assert.Equal(42, nine.SerialNumber);

      // Nineteen digits fail: Create reports it through IsValid, while the constructor throws.
      Assert.False(Imb.Create("0004012345600000004").IsValid);
      Assert.Throws<ArgumentException>(() => new Imb("0004012345600000004"));
    }

    [Fact]
    public void ImbRejectsMalformedPartsButAllowsBlankRouting()
    {
      Assert.Throws<ArgumentException>(() => new Imb(Bid, Stid, MailerId.Create("12345"), 1));
      Assert.Throws<ArgumentException>(() => new Imb(Bid, Stid, Mid6, 1, ZipCode.Create("1234")));
      // A nine-digit mailer id leaves six serial digits, so the seven-digit 1000000 is out of
      // range.
      Assert.Throws<ArgumentOutOfRangeException>(() => new Imb(Bid, Stid, MailerId.Create("901234567"), 1000000));
      // A blank ZIP and an empty delivery point are allowed and give an empty routing code.
      Assert.Equal("", new Imb(Bid, Stid, Mid6, 1, ZipCode.Create(" "), DeliveryPoint.Create("")).RoutingCode);
    }

    [Fact]
    public void SerialStartingNoTakesTheDigitsOfTheSerialWidth()
    {
      // With a six-digit mailer id a piece serial is nine digits wide, whether the input is
      // shorter and padded or ten digits long.
      Assert.Equal("000000042", Mid6.SerialStartingNoOrDefault(ImbType.Piece, " 42"));
      Assert.Equal("000000042", Mid6.SerialStartingNoOrDefault(ImbType.Piece, "0000000042"));
    }

    [Fact]
    public void NextWithZipPlus4AndNoDeliveryPoint()
    {
      var imb = new Imb(Bid, Stid, Mid6, 42, ZipCode.Create("12345"));
      // Next moves the serial from 42 to 43 and uses the ZIP passed to it, not the stored
      // five-digit one.
      Assert.Equal("00040123456000000043123456789", imb.Next(ZipCode.Create("123456789")).BarcodeDigits);
      // This second Next takes the serial to 44, which the original imb then reports, so Next
      // advances the instance it is called on.
      Assert.Equal("", imb.Next(null).RoutingCode);
      Assert.Equal(44, imb.SerialNumber);
    }

    [Fact]
    public void FactorySequenceWrapsToOne()
    {
      // Starting at 999999, the highest six-digit serial, the factory issues it and then wraps to
      // 1.
      var factory = new ImbFactory(Bid, Stid, MailerId.Create("901234567"), 999999);
      Assert.Equal("00040901234567999999", factory.MakeImb(new ZipCode()).BarcodeDigits);
      Assert.Equal("0004090123456700000112345", factory.MakeImb(ZipCode.Create("12345")).BarcodeDigits);
      Assert.Equal("00040901234567000002", factory.MakeImb(new ZipCode()).BarcodeDigits);
      Assert.Equal(3, factory.NextSerialNumber);
    }

    [Fact]
    public void ImpbForZip5AndZipPlus4()
    {
      var stc = ServiceTypeId.Create("001");
      var factory = new ImpbFactory(stc, Mid6, ImbType.Impb30, 42);

      var zip5 = factory.MakeImpb(ZipCode.Create("12345"));
      // The routing prefix 420 plus five ZIP digits is 8 characters; with 22 data digits that
      // makes 30.
      Assert.Equal("42012345" + "9300112345600000000422", zip5.BarcodeCharacters);
      Assert.Equal(30, zip5.BarcodeCharacters.Length);
      Assert.Equal("C07", zip5.ImpbConstruct);
      // Only the 22 data digits are shown, in groups of four and a final two.
      Assert.Equal("9300 1123 4560 0000 0004 22", zip5.HumanReadableDigits);

      var zip9 = factory.MakeImpb(ZipCode.Create("12345-6789"));
      // The factory moved on to serial 43; the nine-digit ZIP makes a 12-character prefix and
      // construct C05.
      Assert.Equal("420123456789" + "9300112345600000000439", zip9.BarcodeCharacters);
      Assert.Equal("C05", zip9.ImpbConstruct);

      var noZip = factory.MakeImpb(new ZipCode());
      Assert.Equal(22, noZip.BarcodeCharacters.Length);
      Assert.Equal("C08", noZip.ImpbConstruct);

      var longSerial = new Impb(stc, MailerId.Create("901234567"), ImbType.Impb34, 42, ZipCode.Create("123456789"));
      // The nine-digit mailer id gives 26 data digits; the prefix holds five ZIP digits, for 34 in
      // all.
      Assert.Equal("42012345" + "92001901234567000000000427", longSerial.BarcodeCharacters);
      Assert.Equal("C02", longSerial.ImpbConstruct);
    }

    [Fact]
    public void ValueObjectsReportFormStatus()
    {
      // Create reports each problem with the input in ValidationStatus instead of throwing.
      Assert.Equal(BarcodeIdValidationStatus.IsNull, BarcodeId.Create(null).ValidationStatus);
      Assert.Equal(BarcodeIdValidationStatus.IsBlank, BarcodeId.Create("  ").ValidationStatus);
      Assert.Equal(BarcodeIdValidationStatus.NonDigits, BarcodeId.Create("0a").ValidationStatus);
      Assert.Equal(BarcodeIdValidationStatus.LengthInvalid, BarcodeId.Create("0").ValidationStatus);
      Assert.Equal("12", BarcodeId.Create(" 12 ").ToString());

      Assert.Equal(ServiceTypeIdValidationStatus.ValidForm, ServiceTypeId.Create("040").ValidationStatus);
      Assert.Equal(ServiceTypeIdValidationStatus.LengthInvalid, ServiceTypeId.Create("40").ValidationStatus);

      Assert.True(CustomerRegistrationId.Create("123456789012345").IsValidForm);
      Assert.Equal(CustomerRegistrationIdValidationStatus.LengthInvalid, CustomerRegistrationId.Create("1234567890123456").ValidationStatus);

      Assert.Equal(DeliveryPointValidationStatus.NonDigits, DeliveryPoint.Create("0A").ValidationStatus);

      Assert.Equal("040", ServiceTypeId.Create("4", "040").ToString());
      // Unlike Create, the constructor throws for a three-digit delivery point, and the string
      // conversion throws for a bad form.
      Assert.Throws<ArgumentException>(() => new DeliveryPoint("123"));
      Assert.Throws<InvalidCastException>(() => (BarcodeId)"x");
    }

    [Fact]
    public void MailerIdLengthAndStartingDigit()
    {
      Assert.Equal(MailerIdValidationStatus.ValidForm, MailerId.Create("123456").ValidationStatus);
      // A six-digit mailer id may not start with 9 and a nine-digit one must; other lengths are
      // LengthInvalid.
      Assert.Equal(MailerIdValidationStatus.SixDigitInvalidStartingDigit, MailerId.Create("912345").ValidationStatus);
      Assert.Equal(MailerIdValidationStatus.ValidForm, MailerId.Create("901234567").ValidationStatus);
      Assert.Equal(MailerIdValidationStatus.NineDigitInvalidStartingDigit, MailerId.Create("123456789").ValidationStatus);
      Assert.Equal(MailerIdValidationStatus.LengthInvalid, MailerId.Create("1234567").ValidationStatus);
      Assert.Equal(MailerIdValidationStatus.NonDigits, MailerId.Create("12345a").ValidationStatus);
      Assert.Equal(MailerIdType.Undefined, MailerId.Create("912345").MailerIdType);
    }

    [Fact]
    public void ZipCodeForms()
    {
      Assert.Equal(ZipCodeValidationStatus.IsNull, ZipCode.Create(null).ValidationStatus);
      Assert.Equal(ZipCodeValidationStatus.IsBlank, ZipCode.Create(" ").ValidationStatus);
      Assert.Equal(ZipCodeValidationStatus.NonDigits, ZipCode.Create("12a45").ValidationStatus);
      Assert.Equal(ZipCodeValidationStatus.LengthInvalid, ZipCode.Create("1234567").ValidationStatus);
      Assert.Equal("", ZipCode.Create("1234567").Zip9);

      var zip5 = ZipCode.Create(" 12345 ");
      Assert.True(zip5.IsValidForm);
      Assert.False(zip5.HasZip4);
      Assert.Equal("12345", zip5.Zip9);

      var zip9 = ZipCode.Create("123456789");
      Assert.True(zip9.HasZip4);
      Assert.Equal("12345", zip9.Zip5);
      Assert.Equal("6789", zip9.Zip4);
    }
  }
}
