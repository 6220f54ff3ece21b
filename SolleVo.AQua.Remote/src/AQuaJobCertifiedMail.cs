/*
 * Holds a job's certified mail settings as named values in the job's XML, through the base JobPart
 * helpers. Getters read with GetXmlString, GetXmlBool, GetXmlInt, GetXmlDecimal or GetXmlDate,
 * each with its own default, and setters write with SetXmlValue, choosing per field whether text
 * is trimmed or uppercased. Some setters first turn spoken names into one-letter codes, or cut a
 * ZIP Code to five digits, so the stored form differs from the input. Attributes on the string
 * properties give each one a maximum length and an error number for validation. ApplyPresortValues
 * fills only the empty or unset fields from presort settings and a chosen entry facility, passing
 * each value through the same setters.
 */
using System;
using System.ComponentModel.DataAnnotations;

using SolleVo.Usps;
using SolleVo.Usps.PostalCode;

namespace SolleVo.AQua.Remote
{
	public class AQuaJobCertifiedMail : JobPart
	{
		/// <summary>
		/// Tells the base JobPart which XML section this part maps to; every getter and setter
		/// below reads or writes an element of that section by name.
		/// </summary>
		internal override XmlSection XmlSection { get; } = XmlSection.JobCertifiedMail;

		/// <summary>
		/// Keeps no state of its own: every property below reads or writes the job's XML through
		/// the base class, so two instances built on the same job see the same values.
		/// </summary>
		public AQuaJobCertifiedMail (AQuaJob CurrentJob) : base(CurrentJob) {}
		
		/// <summary>
		/// Read-only. -1 is the default handed to GetXmlInt for when no value is stored, and
		/// nothing in this class ever writes this element.
		/// </summary>
		public int			CertifiedMailId			{ get {return GetXmlInt     ("certified_mail_id", -1);
																		}																}

		/// <summary>
		/// Reads the stored text and keeps only the date part. For the form "yyyy-MM-ddTHH:mm:ss",
		/// 'T' sits at index 10, and since 10 &gt; 7 and the length is over 8, the first 10
		/// characters are parsed. With no 'T', a space marks the time instead. A value with neither
		/// and over 10 characters is cut to its first 10, and a shorter one is parsed whole.
		/// </summary>
		public DateTime		DropDate				{ get { string datestr = GetXmlString("drop_date");
															if (datestr != null)
															{
																// A 'T' found before index 7 is taken as part of the
																// date rather than a separator, so the search moves
																// to a space.
																int i = datestr.IndexOf("T");
																if (i < 7)
																	i = datestr.IndexOf(" ");
																// Both checks must pass. When the separator sits at
																// index 7 or earlier, or none is found (-1), the
																// length check below decides instead.
																if (datestr.Length > 8 && i > 7)
																	return System.Convert.ToDateTime(datestr.Substring(0, i));
																if (datestr.Length > 10)
																	return System.Convert.ToDateTime(datestr.Substring(0, 10));
																// Convert.ToDateTime parses with the current culture
																// and throws FormatException on text it cannot read.
																// Any caller of this getter, ApplyPresortValues
																// included, can throw that.
																return System.Convert.ToDateTime(datestr);
															}
															// A missing element gives the Job.gcsNullDate
															// sentinel. ApplyPresortValues compares against it
															// to decide whether the presort drop date should be
															// copied in.
															return Job.gcsNullDate;
														}
														// The _stripTimeAndOffset option is handed to
														// SetXmlValue along with the value.
														set {SetXmlValue("drop_date", value, _stripTimeAndOffset);					}}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_EntryFacilityZip, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_ENTRYFACILITYZIP), StringLength(10, ErrorMessage = "Certified Mail entry facility ZIP Code can be no longer than 10 (EntryFacilityZip).")]
		public string		EntryFacilityZip		{ get { return GetXmlString ("entry_facility_zip", "");						}
														  set { SetXmlValue ("entry_facility_zip", value, trim : false, uppercase : false);	}	}
		/// <summary>
		/// The allowed list holds A, B, D, F, S, the empty string and null. The getter's ?? ""
		/// makes sure callers never get null back.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_EntryFacilityType, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_ENTRYFACILITYTYPE), ValidationList(new[] { "A", "B", "D", "F", "S", "", null }, ErrorMessage = "Input must match one of given values for \"EntryFacilityType\": ")]
		public string		EntryFacilityType		{ get { return GetXmlString ("entry_facility_type", "", true) ?? "";		}
														  // Spoken names are turned into one-letter codes
														  // before storing, so "ndc" and "BMC" both store "B".
														  // uppercase is true here, unlike most string
														  // fields in this class.
														  set { SetXmlValue ("entry_facility_type", EntryFacilityTypeCode(value), trim : true, uppercase : true);								}}
		
		/// <summary>
		/// Trims and uppercases only for the match, not the return. Example: " adc " gives "A". An
		/// input that matches no case comes back exactly as given, so "s " returns "s " and the
		/// setter's trim and uppercase flags store it as "S". A null input matches the "" key,
		/// falls through to default and comes back null.
		/// </summary>
		static string EntryFacilityTypeCode (string type)
		{
			switch ((type ?? "").Trim ().ToUpperInvariant ())
			{
				case "ADC":		return "A";
				case "SCF":		return "S";
				case "NDC":
				case "BMC" :	return "B";
				// DU and DDU both give D.
				case "DU" :
				case "DDU":		return "D";
				case "ASF":		return "F";
				case "ISC":		return "I";
										 // One-letter codes already in the stored form, such as
										 // "A" or "F", reach this branch, because every case label
										 // above is a longer name.
										 default:		return type;
			}
		}
		
		/// <summary>
		/// Like the other bool fields here, this reads as false when nothing is stored.
		/// </summary>
		public bool			RestrictedDelivery		{ get {return GetXmlBool    ("restricted_delivery", false);			}
														  set {SetXmlValue  ("restricted_delivery",      value);			}			}

		public bool			ElectronicReturnReceipt	{ get {return GetXmlBool    ("electronic_return_receipt", false);	}
														  set {SetXmlValue  ("electronic_return_receipt",      value);	}			}

		/// <summary>
		/// Unlike most string fields in this class, the getter passes no default.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_MailerId, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_MAILERID), StringLength(9, ErrorMessage = "Certified Mail MID can be no longer than 9 (MailerId).")]
		public string		MailerId				{ get { return GetXmlString ("mailer_id");									}
														  set { SetXmlValue ("mailer_id", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// Shares ErrorType JOB_CM_MAILERID with the other mailer ID fields, so a length failure on
		/// any of them reports the same error number and is told apart only by its location and
		/// message.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_OwnerMailerId, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_MAILERID), StringLength(9, ErrorMessage = "Certified Mail Owner MID can be no longer than 9 (OwnerMailerId).")]
		public string		OwnerMailerId			{ get { return GetXmlString ("owner_mailer_id");							}
														  set { SetXmlValue ("owner_mailer_id", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PieceMailerId, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_MAILERID), StringLength(9, ErrorMessage = "Certified Mail IMpb Piece MID can be no longer than 9 (PieceMailerId).")]
		public string		PieceMailerId			{ get { return GetXmlString ("piece_mailer_id");						}
														  set { SetXmlValue ("piece_mailer_id", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// Limited to 14 characters, while ImbSerialStartingNo below allows 9 and ImbTrayStartingNo
		/// allows 8.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_SerialStartingNo, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_SERIALSTARTINGNO), StringLength(14, ErrorMessage = "Certified Mail starting IMpb serial number can be no longer than 14 (SerialStartingNo).")]
		public string		SerialStartingNo		{ get { return GetXmlString ("serial_starting_no");						}
														  set { SetXmlValue ("serial_starting_no", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ImbService, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_IMB_SERVICE_TYPE_ID), StringLength(3, ErrorMessage = "Certified Mail IMB Service Type ID can be no longer than 3 (ImbService).")]
		public string		ImbService				{ get { return GetXmlString ("imb_service");											}
														  set { SetXmlValue ("imb_service", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ImbPieceMailerId, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_MAILERID), StringLength(9, ErrorMessage = "Certified Mail IMB Piece MID can be no longer than 9 (ImbPieceMailerId).")]
		public string		ImbPieceMailerId		{ get { return GetXmlString ("imb_piece_mailer_id");					}
														  set { SetXmlValue ("imb_piece_mailer_id", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ImbSerialStartingNo, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_SERIALSTARTINGNO), StringLength(9, ErrorMessage = "Certified Mail starting IMB serial number can be no longer than 9 (ImbSerialStartingNo).")]
		public string		ImbSerialStartingNo		{ get { return GetXmlString ("imb_serial_starting_no");				}
														  set { SetXmlValue ("imb_serial_starting_no", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ImbTrayMailerId, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_MAILERID), StringLength(9, ErrorMessage = "Certified Mail IMB Tray MID can be no longer than 9 (ImbTrayMailerId).")]
		public string		ImbTrayMailerId			{ get { return GetXmlString ("imb_tray_mailer_id");						}
														  set { SetXmlValue ("imb_tray_mailer_id", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ImbTrayStartingNo,  AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_SERIALSTARTINGNO), StringLength(8, ErrorMessage = "Certified Mail starting IMB tray serial number can be no longer than 8 (ImbTrayStartingNo).")]
		public string		ImbTrayStartingNo		{ get { return GetXmlString ("imb_tray_starting_no");					}
														  set { SetXmlValue ("imb_tray_starting_no", value, trim : false, uppercase : false);	}	}
		
		/// <summary>
		/// ApplyPresortValues can only turn this on from the presort. It never turns it off.
		/// </summary>
		public bool			ImbAutoSerial			{ get { return GetXmlBool ("imb_auto_serial", false);					}
														  set { SetXmlValue ("imb_auto_serial", value);						}	}
		
		/// <summary>
		/// 0 is the default. ApplyPresortValues treats any value at or below 0, negatives included,
		/// as unset and copies the presort thickness; Weight below works the same way.
		/// </summary>
		public decimal		Thickness				{ get { return GetXmlDecimal("thickness", 0);							}
														  set { SetXmlValue ("thickness", value);							}	}

		public decimal		Weight					{ get { return GetXmlDecimal("weight", 0);								}
														  set { SetXmlValue ("weight", value);								}	}

		/// <summary>
		/// The getter gives back whatever text is stored. It never goes through the category
		/// conversion that the setter uses.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ProcessingCategory, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PROCESSINGCATEGORY), StringLength(40, ErrorMessage = "Certified Mail processing category can be no longer than 40 (ProcessingCategory).")]
		public string ProcessingCategory				{ get	{	return GetXmlString("processing_category", "") ?? "";						}
																	// The input is not stored as given. It goes through
																	// ToProcessingCategory and then Description, so the
																	// stored text is the description of the converted
																	// category, and reading it back may not match what
																	// was assigned.
																	set	{	SetXmlValue
																			(
																				"processing_category",
																				value.ToProcessingCategory ().Description (),
																				trim : false,
																				uppercase : false
																			)
																		;																						}	}

		/// <summary>
		/// The default is null here rather than "", and the setter uppercases, so a code like "ab"
		/// is stored as "AB" within the 2-character limit.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_CtnSize, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_CTNSIZEID), StringLength(2, ErrorMessage = "Certified Mail container size code can be no longer than 2 (CtnSizeId).")]
		public string		CtnSizeId				{ get { return GetXmlString ("ctn_size_id", null, true)	;					}
														  set { SetXmlValue ("ctn_size_id", value, trim : false, uppercase : true);				}	}
								
		/// <summary>
		/// The owner fields fill from the presort owner values in ApplyPresortValues, except
		/// OwnerContact, which that method does not touch.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_Owner, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_OWNER), StringLength(50, ErrorMessage = "Certified Mail Owner name can be no longer than 50 (Owner).")]
		public string		Owner					{ get { return GetXmlString ("owner", "");								}
														  set { SetXmlValue ("owner", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_OwnerContact, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_OWNERCONTACT), StringLength(50, ErrorMessage = "Certified Mail Owner contact name can be no longer than 50 (OwnerContact).")]
		public string		OwnerContact			{ get { return GetXmlString ("owner_contact", "");						}
														  set { SetXmlValue ("owner_contact", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_OwnerAddress, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_OWNERADDRESS), StringLength(50, ErrorMessage = "Certified Mail Owner address can be no longer than 50 (OwnerAddress).")]
		public string		OwnerAddress			{ get { return GetXmlString ("owner_address", "");						}
														  set { SetXmlValue ("owner_address", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_OwnerAddress2, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_OWNERADDRESS2), StringLength(50, ErrorMessage = "Certified Mail owner address 2 can be no longer than 50 (OwnerAddress2).")]
		public string		OwnerAddress2			{ get { return GetXmlString ("owner_address2", "");						}
														  set { SetXmlValue ("owner_address2", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_OwnerCity, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_OWNERCITY), StringLength(30, ErrorMessage = "Certified Mail Owner city can be no longer than 30 (OwnerCity).")]
		public string		OwnerCity				{ get { return GetXmlString ("owner_city", "");							}
														  set { SetXmlValue ("owner_city", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_OwnerState, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_OWNERSTATE), StringLength(2, ErrorMessage = "Certified Mail Owner state can be no longer than 2 (OwnerState).")]
		public string		OwnerState				{ get { return GetXmlString ("owner_state", "");						}
														  set { SetXmlValue ("owner_state", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_OwnerZip, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_OWNERZIP), StringLength(10, ErrorMessage = "Certified Mail Owner ZIP Code can be no longer than 10 (OwnerZip).")]
		public string		OwnerZip				{ get { return GetXmlString ("owner_zip", "");							}
														  set { SetXmlValue ("owner_zip", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// ApplyPresortValues fills this from jobPresort.Permit, a name that differs from this
		/// property's.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PermitHolder, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PERMITHOLDER), StringLength(35, ErrorMessage = "Certified Mail permit holder name can be no longer than 35 (PermitHolder).")]
		public string		PermitHolder			{ get { return GetXmlString ("permit_holder", "");						}
														  set { SetXmlValue ("permit_holder", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PermitAddress, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PERMITADDRESS), StringLength(35, ErrorMessage = "Certified Mail permit address can be no longer than 35 (PermitAddress).")]
		public string		PermitAddress			{ get { return GetXmlString ("permit_address", "");						}
														  set { SetXmlValue ("permit_address", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PermitAddress2, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PERMITADDRESS2), StringLength(35, ErrorMessage = "Certified Mail permit address 2 can be no longer than 35 (PermitAddress2).")]
		public string		PermitAddress2			{ get { return GetXmlString ("permit_address2", "");					}
														  set { SetXmlValue ("permit_address2", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PermitCity, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PERMITCITY), StringLength(28, ErrorMessage = "Certified Mail permit city can be no longer than 28 (PermitCity).")]
		public string		PermitCity				{ get { return GetXmlString ("permit_city", "");						}
														  set { SetXmlValue ("permit_city", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PermitState, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PERMITSTATE), StringLength(2, ErrorMessage = "Certified Mail permit state can be no longer than 2 (PermitState).")]
		public string		PermitState				{ get { return GetXmlString ("permit_state", "");						}
														  set { SetXmlValue ("permit_state", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PermitZip, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PERMITZIP), StringLength(10, ErrorMessage = "Certified Mail permit ZIP Code can be no longer than 10 (PermitZip).")]
		public string		PermitZip				{ get { return GetXmlString ("permit_zip", "");							}
														  set { SetXmlValue ("permit_zip", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PermitPhone, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PERMITPHONE), StringLength(15, ErrorMessage = "Certified Mail permit phone number can be no longer than 15 (PermitPhone).")]
		public string		PermitPhone				{ get { return GetXmlString ("permit_phone", "");						}
														  set { SetXmlValue ("permit_phone", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// Stored uppercased, and the getter never gives null.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_Payment, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PAYMENT), StringLength(16, ErrorMessage = "Certified Mail payment method can be no longer than 16 (Payment).")]
		public string		Payment					{ get { return GetXmlString ("payment", "", true) ?? "";				}
														  set { SetXmlValue ("payment", value, trim : false, uppercase : true);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PermitNo, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PERMITNO), StringLength(8, ErrorMessage = "Certified Mail permit number can be no longer than 8 (PermitNo).")]
		public string		PermitNo				{ get { return GetXmlString ("permit_no", "");							}
														  // trim is true for the permit number, unlike
														  // the other free-text fields in this class.
														  set { SetXmlValue ("permit_no", value, trim : true, uppercase : false);	}	}

		/// <summary>
		/// ApplyPresortValues does not fill this field, so it holds only what is set directly.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_MeterSerialNo, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_METERSERIALNO), StringLength(20, ErrorMessage = "Certified Mail meter serial number can be no longer than 20 (MeterSerialNo).")]
		public string		MeterSerialNo			{ get	{	return GetXmlString ("meter_serial_no", "");					}
														  	set	{	SetXmlValue ("meter_serial_no", value,
																				 trim : false,
																				 uppercase : false);											}	}

		/// <summary>
		/// ApplyPresortValues fills this from the presort's PermitFacilityZip.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PaymentAccountZip, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PAYMENTACCOUNTZIP), StringLength(10, ErrorMessage = "Certified Mail payment account ZIP Code can be no longer than 10 (PaymentAccountZip).")]
		public string		PaymentAccountZip		{ get { return GetXmlString ("payment_account_zip", "");				}
														  set { SetXmlValue ("payment_account_zip", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ReturnName, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_RETURNNAME), StringLength(48, ErrorMessage = "Certified Mail return name can be no longer than 48 (ReturnName).")]
		public string		ReturnName				{ get { return GetXmlString ("return_name", "");						}
														  set { SetXmlValue ("return_name", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ReturnAddress, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_RETURNADDRESS), StringLength(48, ErrorMessage = "Certified Mail return address can be no longer than 48 (ReturnAddress).")]
		public string		ReturnAddress			{ get { return GetXmlString ("return_address", "");						}
														  set { SetXmlValue ("return_address", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ReturnCity, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_RETURNCITY), StringLength(28, ErrorMessage = "Certified Mail return city can be no longer than 28 (ReturnCity).")]
		public string		ReturnCity				{ get { return GetXmlString ("return_city", "");						}
														  set { SetXmlValue ("return_city", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ReturnState, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_RETURNSTATE), StringLength(2, ErrorMessage = "Certified Mail return state can be no longer than 2 (ReturnState).")]
		public string		ReturnState				{ get { return GetXmlString ("return_state", "");						}
														  set { SetXmlValue ("return_state", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// The 5-character limit fits the setter, which stores only the five-digit form whenever
		/// ZipCode accepts the input.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_ReturnZip, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_RETURNZIP), StringLength(5, ErrorMessage = "Certified Mail return ZIP Code can be no longer than 5 (ReturnZip).")]
		public string		ReturnZip				{ get { return GetXmlString ("return_zip", "");							}
														  // When ZipCode.Create reports a valid form, only
														  // zip.Zip5 is stored, so a ZIP+4 input loses its
														  // extension. Any other input is stored unchanged,
														  // and one longer than 5 characters fails the
														  // StringLength check at validation.
														  set {	ZipCode zip = ZipCode.Create (value);
														  		if (zip.IsValidForm)
														  			value = zip.Zip5;
																SetXmlValue ("return_zip", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_MailDatId, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_MAILDATID), StringLength(8, ErrorMessage = "Mail.dat job identifier can be no longer than 8 (MailDatId).")]
		public string		MailDatId				{ get { return GetXmlString ("mail_dat_id");							}
														  set { SetXmlValue ("mail_dat_id", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// Like ImbAutoSerial, ApplyPresortValues only ever turns this on.
		/// </summary>
		public bool			MailDatAutoid			{ get { return GetXmlBool ("mail_dat_autoid", false);					}
														  set { SetXmlValue ("mail_dat_autoid", value);						}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_Analyst, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_ANALYST), StringLength(30, ErrorMessage = "Mail.dat analyst name can be no longer than 30 (Analyst).")]
		public string		Analyst					{ get { return GetXmlString ("analyst");								}
														  set { SetXmlValue ("analyst", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_AnalystPhone, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_ANALYSTPHONE), StringLength(10, ErrorMessage = "Mail.dat analyst phone number can be no longer than 10 (AnalystPhone).")]
		public string		AnalystPhone			{ get { return GetXmlString ("analyst_phone");							}
														  set { SetXmlValue ("analyst_phone", value, trim : false, uppercase : false);	}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_AnalystEmail, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_ANALYSTEMAIL), StringLength(60, ErrorMessage = "Mail.dat analyst email can be no longer than 60 (AnalystEmail).")]
		public string		AnalystEmail			{ get { return GetXmlString ("analyst_email");							}
														  set { SetXmlValue ("analyst_email", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// ApplyPresortValues fills this from the presort, but AnalystEmail above has no
		/// counterpart there and keeps only what is set directly.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_EdocSenderCrid, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_EDOCSENDERCRID), StringLength(12, ErrorMessage = "Mail.dat eDoc sender CRID can be no longer than 12 (eDocSenderCRID).")]
		public string		eDocSenderCRID			{ get { return GetXmlString ("edoc_sender_crid");				}
														  set { SetXmlValue ("edoc_sender_crid", value, trim : false, uppercase : false);	}	}

		public bool			UspsPickup				{ get { return GetXmlBool ("usps_pickup", false);						}
														  set { SetXmlValue ("usps_pickup", value);							}	}

		/// <summary>
		/// Reading goes through AQuaJob.ToDateTime on the raw text. Writing goes through the
		/// _stripSecondsAndOffset option, so the forms differ from DropDate's.
		/// </summary>
		public DateTime		UspsPickupDatetime		{ get { return AQuaJob.ToDateTime (GetXmlString ("usps_pickup_datetime"));	}
														  set { SetXmlValue ("usps_pickup_datetime", value, _stripSecondsAndOffset);	}	}

		/// <summary>
		/// The 1-character limit matches the codes PostagePaymentOptionCode produces. An unmapped
		/// longer name would be stored as given and fail this check.
		/// </summary>
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PostagePaymentOption, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_POSTAGEPAYMENTOPTION), StringLength(1, ErrorMessage = "Mail.dat postage payment option can be no longer than 1 (PostagePaymentOption).")]
		public string		PostagePaymentOption	{ get { return GetXmlString ("postage_payment_option", null, true);		}
														  // Maps names to codes first, then trims and
														  // uppercases, so "  debit" is stored as "D" and "c "
														  // as "C".
														  set { SetXmlValue ("postage_payment_option", PostagePaymentOptionCode(value), trim : true, uppercase : true);	}	}
		
		/// <summary>
		/// Internal, so other code in the assembly can reach the same mapping. CAPS and EPS both
		/// give T. Unmatched input comes back untrimmed and in its own case, and a null input comes
		/// back null.
		/// </summary>
		internal static string PostagePaymentOptionCode (string postagePaymentOption)
		{
			switch ((postagePaymentOption ?? "").Trim ().ToUpperInvariant ())
			{
				case "BILLING"	:	return "B"		;
				case "DEBIT"	:	return "D"		;
				case "CPP"		:	return "C"		;
				case "CAPS"		:
				case "EPS"		:	return "T"		;
				case "PVDS"		:	return "V"		;
				case "OTHER"	:	return "O"		;
									default :	return postagePaymentOption;
			}
		}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_PaymentAccountNo, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_PAYMENTACCOUNTNO), StringLength(20, ErrorMessage = "Mail.dat payment account number can be no longer than 20 (PaymentAccountNo).")]
		public string		PaymentAccountNo		{ get { return GetXmlString ("payment_account_no");						}
														  set { SetXmlValue ("payment_account_no", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// "P" is the default when nothing is stored. This property has no validation attribute.
		/// </summary>
		public string		FirmBook				{ get { return GetXmlString ("firm_book", "P", true);	}
														  // trim and uppercase are both false here, so an
														  // unmatched input such as "pdf file" is stored
														  // exactly as typed, not normalized.
														  set { SetXmlValue ("firm_book", FirmBookCode(value), trim : false, uppercase : false);	}	}
		/// <summary>
		/// Unlike the other code mappers in this class, empty input gets a code too. Null, "" and
		/// all-whitespace text all trim to "" and give "P", so assigning null stores "P". Example:
		/// " Electronic " gives "E".
		/// </summary>
		static string FirmBookCode (string firmbook)
		{
			switch ((firmbook ?? "").Trim ().ToUpperInvariant ())
			{
				case ""			:
				case "PDF"		:	return "P";
				case "ELECTRONIC"	:	return "E";
				case "BOTH"			:	return "B";
				case "NONE"			:	return "N";
									default :	return firmbook;
			}
		}
		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_FirmBookId, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_FIRMBOOKID), StringLength(8, ErrorMessage = "Firm Book Mail.dat job identifier can be no longer than 8 (FirmBookId).")]
		public string		FirmBookId				{ get { return GetXmlString ("firm_book_id");							}
														  set { SetXmlValue ("firm_book_id", value, trim : false, uppercase : false);	}	}

		public bool			FirmBookAutoid			{ get {	return GetXmlBool ("firm_book_autoid", false);					}
														  set { SetXmlValue ("firm_book_autoid", value);					}	}

		[ValidationLocation(AQuaValidationLocation.JobCertifiedMail_CoverSheet, AQuaValidationStatus.Error, ValidationPart.CertifiedMail, ErrorNumber = (int)ErrorType.JOB_CM_COVERSHEET), StringLength(50, ErrorMessage = "Cover Sheet descriptor can be no longer than 50 (CoverSheet).")]
		public string		CoverSheet				{ get { return GetXmlString ("cover_sheet");							}
														  set { SetXmlValue ("cover_sheet", value, trim : false, uppercase : false);	}	}

		/// <summary>
		/// Read-only here. Job.gcsNullDate is the default when no modified time is stored.
		/// </summary>
		public DateTime		Modified				{ get { return GetXmlDate("modified", Job.gcsNullDate);					}																}
		
		/// <summary>
		/// Merges presort settings into this part without overwriting. A string is copied only when
		/// it is null, empty or whitespace; a number only when it is at or below 0; a date only
		/// when it equals Job.gcsNullDate; a bool only from false to true. Each copy goes through
		/// the setter, so code mapping, trimming and casing still apply. OwnerContact,
		/// MeterSerialNo, AnalystEmail, ReturnName and its address fields, FirmBook and CoverSheet
		/// are left alone.
		/// </summary>
		public void ApplyPresortValues (AQuaJobPresort jobPresort, AQuaJobPresortMailfacilityItem entryPoint)
		{
			// The first read of jobPresort is here. It runs only when this field is unset, so a
			// null jobPresort throws as soon as any field needs filling.
			if (DropDate == Job.gcsNullDate)
				DropDate = jobPresort.DropDate;
				
			// With no entry point, both facility fields stay as they are, even if empty.
			if (entryPoint != null)
			{ 	if (string.IsNullOrWhiteSpace (EntryFacilityZip))
					EntryFacilityZip = entryPoint.EntryZIP;
				if (string.IsNullOrWhiteSpace (EntryFacilityType))
					EntryFacilityType = ToCertifiedFacilityType (entryPoint.MailfacilitydiscountId);
			}

			if (string.IsNullOrWhiteSpace (ImbService))
				ImbService = jobPresort.ImbService;

			if (string.IsNullOrWhiteSpace (ImbPieceMailerId))
				ImbPieceMailerId = jobPresort.ImbMailerId;
			if (string.IsNullOrWhiteSpace (ImbSerialStartingNo))
				ImbSerialStartingNo = jobPresort.ImbStartingNo;

			if (string.IsNullOrWhiteSpace (ImbTrayMailerId))
				ImbTrayMailerId = jobPresort.ImbTrayMailerId;
			if (string.IsNullOrWhiteSpace (ImbTrayStartingNo))
				ImbTrayStartingNo = jobPresort.ImbTrayStartingNo;

			// jobPresort is read only when this flag is false. A true value here is never reset by
			// a false presort value.
			if (ImbAutoSerial == false && jobPresort.ImbAutoSerial == true)
				ImbAutoSerial = jobPresort.ImbAutoSerial;

			if (Thickness <= 0)
				Thickness = jobPresort.Thickness;

			if (Weight <= 0)
				Weight = jobPresort.Weight;
			
			// RequestedCategory goes through the same category conversion as any other assignment
			// to ProcessingCategory.
			if (string.IsNullOrWhiteSpace (ProcessingCategory))
				ProcessingCategory = jobPresort.RequestedCategory;

			if (string.IsNullOrWhiteSpace (CtnSizeId))
				CtnSizeId = jobPresort.CtnSizeId;

			if (string.IsNullOrWhiteSpace (Owner))
				Owner = jobPresort.Owner;
			if (string.IsNullOrWhiteSpace (OwnerAddress))
				OwnerAddress = jobPresort.OwnerAddress;
			if (string.IsNullOrWhiteSpace (OwnerAddress2))
				OwnerAddress2 = jobPresort.OwnerAddress2;
			if (string.IsNullOrWhiteSpace (OwnerCity))
				OwnerCity = jobPresort.OwnerCity;
			if (string.IsNullOrWhiteSpace (OwnerState))
				OwnerState = jobPresort.OwnerState;
			if (string.IsNullOrWhiteSpace (OwnerZip))
				OwnerZip = jobPresort.OwnerZip;

			if (string.IsNullOrWhiteSpace (PermitHolder))
				PermitHolder = jobPresort.Permit;
			if (string.IsNullOrWhiteSpace (PermitAddress))
				PermitAddress = jobPresort.PermitAddress;
			if (string.IsNullOrWhiteSpace (PermitAddress2))
				PermitAddress2 = jobPresort.PermitAddress2;
			if (string.IsNullOrWhiteSpace (PermitCity))
				PermitCity = jobPresort.PermitCity;
			if (string.IsNullOrWhiteSpace (PermitState))
				PermitState = jobPresort.PermitState;
			if (string.IsNullOrWhiteSpace (PermitZip))
				PermitZip = jobPresort.PermitZip;
			if (string.IsNullOrWhiteSpace (PermitPhone))
				PermitPhone = jobPresort.PermitPhone;

			// The presort value is uppercased on the way in by the Payment setter.
			if (string.IsNullOrWhiteSpace (Payment))
				Payment = jobPresort.Payment;
			// The presort permit number is trimmed, since PermitNo is the free-text setter with
			// trim on.
			if (string.IsNullOrWhiteSpace (PermitNo))
				PermitNo = jobPresort.PermitNo;
			// A presort name such as "BILLING" is reduced to its one-letter code by the setter.
			if (string.IsNullOrWhiteSpace (PostagePaymentOption))
				PostagePaymentOption = jobPresort.PostagePaymentOption;
			if (string.IsNullOrWhiteSpace (PaymentAccountNo))
				PaymentAccountNo = jobPresort.PaymentAccountNo;
			if (string.IsNullOrWhiteSpace (PaymentAccountZip))
				PaymentAccountZip = jobPresort.PermitFacilityZip;

			// An empty presort id leaves this empty. Nothing here makes MailDatId depend on
			// MailDatAutoid.
			if (string.IsNullOrWhiteSpace (MailDatId))
				MailDatId = jobPresort.MailDatId;
			if (MailDatAutoid == false && jobPresort.MailDatAutoid == true)
				MailDatAutoid = jobPresort.MailDatAutoid;
			if (string.IsNullOrWhiteSpace (Analyst))
				Analyst = jobPresort.Analyst;
			if (string.IsNullOrWhiteSpace (AnalystPhone))
				AnalystPhone = jobPresort.AnalystPhone;
			if (string.IsNullOrWhiteSpace (eDocSenderCRID))
				this.eDocSenderCRID = jobPresort.eDocSenderCRID;
			if (UspsPickup == false && jobPresort.UspsPickup == true)
				UspsPickup = jobPresort.UspsPickup;
			// The presort's ScheduledShip passes through the setter's _stripSecondsAndOffset
			// option. The check relies on the getter giving Job.gcsNullDate for a missing value.
			if (UspsPickupDatetime == Job.gcsNullDate)
				UspsPickupDatetime = jobPresort.ScheduledShip;
		}
		
		/// <summary>
		/// Maps a numeric facility id to the one-letter code used by EntryFacilityType. 1 gives B,
		/// 2 gives A, 3 gives S and 4 gives D. So an entry point with id 3 fills an empty
		/// EntryFacilityType with "S".
		/// </summary>
		internal static string ToCertifiedFacilityType (int mailfacilitydiscountId)
		{
			switch (mailfacilitydiscountId)
			{
			   case	1 :	return "B";
			   case	2 :	return "A";
			   case	3 :	return "S";
			   case 4 :	return "D";
			   // Id 5 shares the default and gives "", as does any id outside 1 to 4, including 0
			   // and negatives.
			   case	5 :
				 default :	return "";
		}	}
	}
}
