/*
 * Gives every job field, and a few settings outside jobs, a fixed integer code that can name where
 * a validation problem was found. Codes fall into numeric bands by name prefix, and the prefixes
 * match the section names of XmlSection: JobSpec in the 1000s, JobFile at 2000, JobFilePAF at
 * 2500, CASS in the 3000s, COA in the 4000s, Match and Suppress in the 5000s, Certified Mail from
 * 5900, Presort from 6000 to 7450, then mail facility codes. Every member has an explicit value,
 * so declaration order never changes a code, and gaps in each band leave room to insert fields.
 * Renumbering a member changes the integer it casts to, so an integer already recorded for that
 * member would no longer map back to it.
 */
namespace SolleVo.AQua.Remote
{
   /// <summary>
   /// Possible values for identifying where a user was when they got a validation error.
   /// </summary>
   /// <remarks>
   /// Internal use, used only when communicating with Web Service. Used in Import only.
   /// </remarks>
   public enum AQuaValidationLocation : int
   {
      /// <summary>
      /// This is the catch-all code. No member has the value 0, so the default value of an unset
      /// field of this type matches no name: Enum.IsDefined returns false for it and ToString
      /// yields "0".
      /// </summary>
      Job_UnknownValidation = 1,
      /// <summary>
      /// The JobSpec band runs from 1000 to 1410, mostly in steps of 10. Processes (1009) and
      /// DoCertifiedMail (1059) sit one below a neighbour, so each falls between two existing
      /// fields without renumbering them.
      /// </summary>
      JobSpec_CompanyID = 1000,
      JobSpec_Processes = 1009,
      JobSpec_DoCASS = 1010,
      JobSpec_DoCOA = 1020,
      JobSpec_DoSuppress = 1030,
      JobSpec_DoTele = 1040,
      JobSpec_DoMatch = 1050,
      JobSpec_DoCertifiedMail = 1059,
      JobSpec_DoPresort = 1060,
      JobSpec_DoLabel = 1070,
      JobSpec_Priority = 1080,
      JobSpec_SettingsID = 1090,
      JobSpec_DoDSF = 1100,
      JobSpec_DSFReport = 1110,
      JobSpec_DSFProctype = 1120,
      JobSpec_DSFPaf = 1130,
      JobSpec_AAC = 1140,
      JobSpec_AptAppend = 1150,
      JobSpec_Propercase = 1160,
      JobSpec_Linelen = 1170,
      JobSpec_EstimatedQuantity = 1180,
      JobSpec_Tolerance = 1190,
      JobSpec_DateIn = 1200,
      JobSpec_DueDate = 1210,
      JobSpec_DateOut = 1220,
      JobSpec_CustSoftwareID = 1230,
      JobSpec_CustSoftwareName = 1240,
      JobSpec_CustSoftware = 1250,
      JobSpec_OutFormatID = 1260,
      JobSpec_OutFormat = 1270,
      JobSpec_ShipMethodID = 1280,
      JobSpec_OutputFilename = 1290,
      JobSpec_OutputPassword = 1300,
      JobSpec_CustomJob = 1310,
      JobSpec_CustomText = 1320,
      JobSpec_Automated = 1330,
      JobSpec_CanRun = 1340,
      JobSpec_CanRunReason = 1350,
      JobSpec_CanRunPayment = 1360,
      JobSpec_Modified = 1370,
      JobSpec_BarcodeTypeID = 1380,
      JobSpec_Payment = 1400,
      JobSpec_GeoLevel = 1410,

      /// <summary>
      /// The JobFile band runs from 2000 to 2140. FileID, Description, RemoteFilename,
      /// ActualQuantity, AwaitingCancel, FileStatID and FileStat share their names with members of
      /// IFindJobFilesItem.
      /// </summary>
      JobFile_FileID = 2000,
      JobFile_Description = 2010,
      JobFile_RemoteFilename = 2020,
      JobFile_RemoteFilePath = 2030,
      JobFile_ActualQuantity = 2040,
      JobFile_FieldDefs = 2050,
      JobFile_Arrived = 2060,
      JobFile_AwaitingCancel = 2070,
      JobFile_FileStatID = 2080,
      JobFile_FileStat = 2090,
      JobFile_Modified = 2100,
      JobFile_FieldmapStatId = 2110,
      JobFile_InputFormatId = 2120,
      JobFile_InputHasHeader = 2130,
      JobFile_InputLayout = 2140,

      /// <summary>
      /// The file PAF codes start halfway through the 2000s. A code from 2500 to 2570 is a PAF
      /// field, while one from 2000 to 2140 is a plain file field.
      /// </summary>
      JobFilePAF_FileID = 2500,
      JobFilePAF_PDocID = 2510,
      JobFilePAF_ListID = 2520,
      JobFilePAF_PAFPurpose = 2530,
      JobFilePAF_ListName = 2540,
      JobFilePAF_PAFCompany = 2550,
      JobFilePAF_PAFLicensee = 2560,
      JobFilePAF_Modified = 2570,

      /// <summary>
      /// The CASS band runs from 3000 to 3240. AddDPVNew (3155) and AddCongDist (3195) are inserted
      /// between multiples of 10.
      /// </summary>
      JobCASS_Swaplines = 3000,
      JobCASS_Proctype = 3010,
      JobCASS_AddCityX = 3020,
      JobCASS_ZIPType = 3030,
      JobCASS_AddZIP5 = 3040,
      JobCASS_AddZIP4 = 3050,
      JobCASS_AddDlvPnt = 3060,
      JobCASS_AddChkDgt = 3070,
      JobCASS_AddCrrt = 3080,
      JobCASS_AddLOT = 3090,
      JobCASS_AddUrban = 3100,
      JobCASS_AddCntyNo = 3110,
      JobCASS_AddCntyNam = 3120,
      JobCASS_AddFIPS = 3130,
      JobCASS_AddRectype = 3140,
      JobCASS_AddDPV = 3150,
      JobCASS_AddDPVNew = 3155,
      JobCASS_AddEWS = 3160,
      JobCASS_AddErrCode = 3170,
      JobCASS_AddLACS = 3180,
      JobCASS_AddSteRtn = 3190,
      JobCASS_AddCongDist = 3195,
      JobCASS_AddFields = 3200,
      JobCASS_ZIP4Report = 3210,
      JobCASS_Modified = 3220,
      JobCASS_CompanyAction = 3230,
      JobCASS_NonCASSMode = 3240,

      /// <summary>
      /// GeoCode is the only member of its band. Like JobFilePAF and JobSuppress, it starts at the
      /// half-thousand, here 3500.
      /// </summary>
      JobEnhance_GeoCode = 3500,

      /// <summary>
      /// The COA band runs from 4000 to 4200 in steps of 10, then jumps to 4300, so no member uses
      /// 4210 to 4290.
      /// </summary>
      JobCOA_ListOwner = 4000,
      JobCOA_ListName = 4010,
      JobCOA_COAService = 4020,
      JobCOA_COAPaf = 4030,
      JobCOA_Proctype = 4040,
      JobCOA_DoLACS = 4050,
      JobCOA_DoIML = 4060,
      JobCOA_First = 4070,
      JobCOA_Per = 4080,
      JobCOA_Std = 4090,
      JobCOA_PSvc = 4100,
      JobCOA_MailClass = 4110,
      JobCOA_MailingZIP = 4120,
      JobCOA_BuyerCompany = 4130,
      JobCOA_Nixies = 4140,
      JobCOA_COAReport = 4150,
      JobCOA_NoPrintRpt = 4160,
      JobCOA_PDocIdTemp = 4170,
      JobCOA_ListIdTemp = 4180,
      JobCOA_Modified = 4190,
      JobCOA_CompanyAction = 4200,
      /// <summary>
      /// This shares its field name with JobCASS_AddCongDist (3195) but has a separate code, so a
      /// message points at the COA setting rather than the CASS one.
      /// </summary>
      JobCOA_AddCongDist = 4300,

      /// <summary>
      /// The Match band runs from 5000 to 5160 in steps of 10.
      /// </summary>
      JobMatch_MatchId = 5000,
      JobMatch_ExactMatch = 5010,
      JobMatch_ExactMatchField = 5020,
      JobMatch_ExactMatchActionId = 5030,
      JobMatch_Match = 5040,
      JobMatch_MatchTypeId = 5050,
      JobMatch_MatchActionId = 5060,
      JobMatch_MultibuyerFlag = 5070,
      JobMatch_MultibuyerReport = 5080,
      JobMatch_MultibuyerFile = 5090,
      JobMatch_DupeDrop = 5100,
      JobMatch_DupeSet = 5110,
      JobMatch_PriorityList = 5120,
      JobMatch_PriorityField = 5130,
      JobMatch_Modified = 5140,
      JobMatch_MatchLevelId = 5150,
      JobMatch_UseNicknames = 5160,

      /// <summary>
      /// The Suppress band takes the upper half of the 5000s, from 5500 to 5550, so it stays clear
      /// of Match.
      /// </summary>
      JobSuppress_SuppressId = 5500,
      JobSuppress_SuppressAction = 5510,
      JobSuppress_DmaMps = 5520,
      JobSuppress_Deceased = 5530,
      JobSuppress_Prison = 5540,
      JobSuppress_Modified = 5550,

      /// <summary>
      /// Within 5900 to 5990, codes step by 1 inside each decade, and each decade forms a
      /// sub-group: entry data at 5900, mailer IDs at 5910, IMb at 5915, piece data at 5920, owner
      /// at 5930, permit at 5940, payment at 5950 and return address at 5960.
      /// </summary>
      JobCertifiedMail_CertifiedMailId = 5900,
      JobCertifiedMail_RestrictedDelivery = 5901,
      JobCertifiedMail_ElectronicReturnReceipt = 5902,
      JobCertifiedMail_DropDate = 5903,
      JobCertifiedMail_EntryFacilityZip = 5904,
      JobCertifiedMail_EntryFacilityType = 5905,

      JobCertifiedMail_MailerId = 5910,
      JobCertifiedMail_OwnerMailerId = 5911,
      JobCertifiedMail_PieceMailerId = 5912,
      JobCertifiedMail_SerialStartingNo = 5913,
      JobCertifiedMail_BarcodeType = 5914,

      JobCertifiedMail_ImbService = 5915,
      JobCertifiedMail_ImbPieceMailerId = 5916,
      JobCertifiedMail_ImbSerialStartingNo = 5917,
      JobCertifiedMail_ImbTrayMailerId = 5918,
      JobCertifiedMail_ImbTrayStartingNo = 5919,

      JobCertifiedMail_Thickness = 5920,
      JobCertifiedMail_Weight = 5921,
      JobCertifiedMail_ProcessingCategory = 5922,
      JobCertifiedMail_CtnSize = 5923,

      JobCertifiedMail_Owner = 5930,
      JobCertifiedMail_OwnerContact = 5931,
      JobCertifiedMail_OwnerAddress = 5932,
      JobCertifiedMail_OwnerAddress2 = 5933,
      JobCertifiedMail_OwnerCity = 5934,
      JobCertifiedMail_OwnerState = 5935,
      JobCertifiedMail_OwnerZip = 5936,
      /// <summary>
      /// The Info code takes the last slot of its decade, here 5939, as PermitInfo (5949) and
      /// ReturnInfo (5969) also do. The owner lines stop at 5936, so 5937 and 5938 are unused.
      /// </summary>
      JobCertifiedMail_OwnerInfo = 5939,

      JobCertifiedMail_PermitHolder = 5940,
      JobCertifiedMail_PermitAddress = 5941,
      JobCertifiedMail_PermitAddress2 = 5942,
      JobCertifiedMail_PermitCity = 5943,
      JobCertifiedMail_PermitState = 5944,
      JobCertifiedMail_PermitZip = 5945,
      JobCertifiedMail_PermitPhone = 5946,
      JobCertifiedMail_PermitInfo = 5949,

      JobCertifiedMail_Payment = 5950,
      JobCertifiedMail_PermitNo = 5951,
      JobCertifiedMail_MeterSerialNo = 5952,
      JobCertifiedMail_PaymentAccountZip = 5953,

      JobCertifiedMail_ReturnName = 5960,
      JobCertifiedMail_ReturnAddress = 5961,
      JobCertifiedMail_ReturnCity = 5962,
      JobCertifiedMail_ReturnState = 5963,
      JobCertifiedMail_ReturnZip = 5964,
      JobCertifiedMail_ReturnInfo = 5969,

      JobCertifiedMail_MailDatId = 5970,
      JobCertifiedMail_MailDatAutoid = 5971,

      JobCertifiedMail_Analyst = 5972,
      JobCertifiedMail_AnalystPhone = 5973,
      JobCertifiedMail_AnalystEmail = 5974,

      JobCertifiedMail_EdocSenderCrid = 5975,
      JobCertifiedMail_UspsPickup = 5976,
      JobCertifiedMail_UspsPickupDatetime = 5977,
      JobCertifiedMail_PostagePaymentOption = 5978,
      JobCertifiedMail_PaymentAccountNo = 5979,

      JobCertifiedMail_FirmBook = 5980,
      JobCertifiedMail_FirmBookId = 5981,
      JobCertifiedMail_FirmBookAutoId = 5982,
      JobCertifiedMail_CoverSheet = 5983,

      /// <summary>
      /// Modified closes the Certified Mail band, which sits just below the Presort band at 6000.
      /// </summary>
      JobCertifiedMail_Modified = 5990,

      /// <summary>
      /// Presort is the widest band, from 6000 to 7450. The thousands digit alone can't separate
      /// sections here, because codes from 7000 to 7450 are still presort fields.
      /// </summary>
      JobPresort_PresortId = 6000,
      JobPresort_Mailclass = 6010,
      JobPresort_PerAdvpct = 6020,
      JobPresort_PerNews = 6030,
      JobPresort_PerInCounty = 6040,
      JobPresort_PerCountyNo = 6050,
      JobPresort_PerFirmPkg = 6060,
      JobPresort_PerMinFirmPkg = 6070,
      JobPresort_PerPublisher = 6080,
      JobPresort_PerPhone = 6090,
      JobPresort_PerName = 6100,
      JobPresort_PerNumber = 6110,
      JobPresort_PerEditionCode = 6120,
      JobPresort_PerIssueDate = 6130,
      JobPresort_PerFreq = 6140,
      JobPresort_PerVolumeNo = 6150,
      JobPresort_PerIssueNo = 6160,
      JobPresort_Mailrate = 6170,
      JobPresort_NpAuthNo = 6180,
      JobPresort_Height = 6190,
      JobPresort_Length = 6200,
      JobPresort_Thickness = 6210,
      JobPresort_Weight = 6220,
      JobPresort_Dimensions = 6230,
      JobPresort_Irregular = 6240,
      JobPresort_NonstandardParcel = 6241,
      JobPresort_Postcard = 6250,
      JobPresort_Machparcel = 6260,
      JobPresort_Machinable = 6265,
      JobPresort_Autolett = 6270,
      JobPresort_Autoflat = 6280,
      JobPresort_Auto1000 = 6290,
      JobPresort_SortCrrt = 6300,
      JobPresort_CrrtMinPcs = 6310,
      JobPresort_RegCrrtOnly = 6320,
      JobPresort_Barcoded = 6330,
      JobPresort_SortAuto = 6340,
      JobPresort_SortUpgr = 6350,
      JobPresort_Sort35 = 6360,
      JobPresort_SortPlt = 6370,
      JobPresort_PltCtn = 6380,
      JobPresort_PltMinwt = 6390,
      /// <summary>
      /// This takes the slot just after PltMinwt (6390). In the same way, PalletMaxLayers (6401)
      /// and PalletMaxFillPct (6402) follow PltMaxwt (6400).
      /// </summary>
      JobPresort_PalletMinLayers = 6391,
      JobPresort_PltMaxwt = 6400,
      JobPresort_PalletMaxLayers = 6401,
      JobPresort_PalletMaxFillPct = 6402,
      JobPresort_SortWalk = 6410,
      JobPresort_Reverseseq = 6420,
      JobPresort_SortEddm = 6421,
      JobPresort_EddmType = 6422,
      JobPresort_AcceptanceUnitId = 6430,
      JobPresort_Payment = 6440,
      JobPresort_PayAmt = 6450,
      JobPresort_PermitNo = 6460,
      JobPresort_Breakwhere = 6470,
      JobPresort_BarcodeFldLen = 6480,
      JobPresort_ScfPieceMin = 6490,
      JobPresort_ScfWeightMin = 6500,
      JobPresort_DropDate = 6510,
      JobPresort_SampleCount = 6520,
      JobPresort_RequestedCategory = 6530,
      JobPresort_RemoveVacant = 6540,
      JobPresort_RemoveDpvN = 6550,
      JobPresort_RemoveDpvBlank = 6560,
      JobPresort_RemoveNixies = 6570,
      JobPresort_RemoveSupp = 6580,
      JobPresort_RemoveForeign = 6590,
      JobPresort_Cmm = 6600,
      JobPresort_Nfm = 6610,
      JobPresort_Mailer = 6620,
      JobPresort_MailerName = 6630,
      JobPresort_MailerAddress = 6640,
      JobPresort_MailerAddress2 = 6650,
      JobPresort_MailerCity = 6660,
      JobPresort_MailerState = 6670,
      JobPresort_MailerZip = 6680,
      JobPresort_MailerPhone = 6690,
      JobPresort_MailerDuns = 6700,
      /// <summary>
      /// MailerInfo (6710) closes the mailer group. OwnerInfo (6790) and PermitInfo (6890) close
      /// their groups the same way.
      /// </summary>
      JobPresort_MailerInfo = 6710,
      JobPresort_Owner = 6720,
      JobPresort_OwnerAddress = 6730,
      JobPresort_OwnerAddress2 = 6740,
      JobPresort_OwnerCity = 6750,
      JobPresort_OwnerState = 6760,
      JobPresort_OwnerZip = 6770,
      JobPresort_OwnerDuns = 6780,
      JobPresort_OwnerInfo = 6790,
      JobPresort_Permit = 6800,
      JobPresort_PermitAddress = 6810,
      JobPresort_PermitAddress2 = 6820,
      JobPresort_PermitCity = 6830,
      JobPresort_PermitState = 6840,
      JobPresort_PermitZip = 6850,
      JobPresort_PermitPhone = 6860,
      JobPresort_PermitDuns = 6870,
      JobPresort_PermitNpAuthNo = 6880,
      JobPresort_PermitInfo = 6890,
      JobPresort_MailDat = 6900,
      JobPresort_MailDatId = 6910,
      JobPresort_MailDatAutoid = 6911,
      JobPresort_Analyst = 6920,
      JobPresort_AnalystPhone = 6930,
      JobPresort_CapsAccountNo = 6940,
      JobPresort_PermitFacilityZip = 6941,
      JobPresort_SecondaryPermit = 6942,
      JobPresort_PermitFacilityZipMailDat = 6943,
      JobPresort_SystemDetermine = 6950,
      JobPresort_Zip4DbDate = 6960,
      JobPresort_CrrtDate = 6970,
      JobPresort_CoaDate = 6980,
      JobPresort_MoveUpdateId = 6990,
      JobPresort_ImbLevel = 7000,
      JobPresort_ImbConfirm = 7010,
      JobPresort_ImbCalcService = 7020,
      JobPresort_ImbAddressCorrectionId = 7030,
      JobPresort_ImbService = 7040,
      JobPresort_ImbEndorseFlat = 7050,
      JobPresort_ImbMailerId = 7060,
      JobPresort_ImbStartingNo = 7070,
      JobPresort_ImbPalletMailerId = 7080,
      JobPresort_ImbPalletStartingNo = 7090,
      JobPresort_ImbPalletIsAlpha = 7100,
      JobPresort_ImbTrayMailerId = 7110,
      JobPresort_ImbTrayStartingNo = 7120,
      JobPresort_ImbAutoSerial = 7130,
      JobPresort_ManifestMailing = 7140,
      JobPresort_BatchSize = 7150,
      JobPresort_EdocSenderCrid = 7160,
      /// <summary>
      /// These four members are declared after EdocSenderCrid (7160), but their values are 7261,
      /// 7262, 7263 and 7265. Sorted by value, they come right after CtnSize (7260) and before
      /// SackMaxWeight (7270), and 7264 is unused.
      /// </summary>
      JobPresort_MailerCRID = 7261,
      JobPresort_OwnerCRID = 7262,
      JobPresort_PermitCRID = 7263,
      JobPresort_GhostPermitNo = 7265,
      /// <summary>
      /// The sequence of 10s resumes here at 7170, the code that follows EdocSenderCrid.
      /// </summary>
      JobPresort_UspsPickup = 7170,
      JobPresort_PostagePaymentOption = 7180,
      JobPresort_ComponentWeightSource = 7190,
      JobPresort_CsaAgreementId = 7200,
      JobPresort_CsaTripId = 7210,
      JobPresort_ScheduledShip = 7220,
      JobPresort_ManifestName = 7230,
      JobPresort_Modified = 7240,
      /// <summary>
      /// The two Characteristic codes, 7251 and 7252, sit between Modified (7240) and CtnSize
      /// (7260).
      /// </summary>
      JobPresort_Characteristic_Content = 7251,
      JobPresort_Characteristic_Incentive = 7252,
      JobPresort_CtnSize = 7260,
      JobPresort_SackMaxWeight = 7270,
      JobPresort_BundleMaxThickness = 7280,
      JobPresort_BundlePreparation = 7290,
      JobPresort_TrayOverflow = 7310,
      JobPresort_TrayOptimizeDiscount = 7311,
      JobPresort_TrayMinFillPct = 7320,
      JobPresort_TrayMinHeight = 7321,
      JobPresort_TrayMaxFillPct = 7330,
      JobPresort_TrayMaxHeight = 7331,
      /// <summary>
      /// PalletAdvanced (7340) comes before the per-level pallet grid that starts at 7354.
      /// </summary>
      JobPresort_PalletAdvanced = 7340,
      /// <summary>
      /// From 7354 to 7385, eight pallet levels each take four consecutive codes in the order
      /// MinWeight, MaxWeight, MinLayers, MaxLayers. For example, Ndc is the fourth level, so its
      /// MinWeight is 7354 + 3×4 = 7366 and its MaxLayers is 7366 + 3 = 7369. These four kinds
      /// match the range groups in AQPresortPalletAdvancedItem.
      /// </summary>
      JobPresort_Pallet5DigitMinWeight = 7354,
      JobPresort_Pallet5DigitMaxWeight = 7355,
      JobPresort_Pallet5DigitMinLayers = 7356,
      JobPresort_Pallet5DigitMaxLayers = 7357,
      JobPresort_Pallet3DigitMinWeight = 7358,
      JobPresort_Pallet3DigitMaxWeight = 7359,
      JobPresort_Pallet3DigitMinLayers = 7360,
      JobPresort_Pallet3DigitMaxLayers = 7361,
      JobPresort_PalletScfMinWeight = 7362,
      JobPresort_PalletScfMaxWeight = 7363,
      JobPresort_PalletScfMinLayers = 7364,
      JobPresort_PalletScfMaxLayers = 7365,
      JobPresort_PalletNdcMinWeight = 7366,
      JobPresort_PalletNdcMaxWeight = 7367,
      JobPresort_PalletNdcMinLayers = 7368,
      JobPresort_PalletNdcMaxLayers = 7369,
      JobPresort_PalletAsfMinWeight = 7370,
      JobPresort_PalletAsfMaxWeight = 7371,
      JobPresort_PalletAsfMinLayers = 7372,
      JobPresort_PalletAsfMaxLayers = 7373,
      JobPresort_PalletAadcAdcMinWeight = 7374,
      JobPresort_PalletAadcAdcMaxWeight = 7375,
      JobPresort_PalletAadcAdcMinLayers = 7376,
      JobPresort_PalletAadcAdcMaxLayers = 7377,
      JobPresort_PalletOmxAdcMinWeight = 7378,
      JobPresort_PalletOmxAdcMaxWeight = 7379,
      JobPresort_PalletOmxAdcMinLayers = 7380,
      JobPresort_PalletOmxAdcMaxLayers = 7381,
      JobPresort_PalletMxAdcNdcMinWeight = 7382,
      JobPresort_PalletMxAdcNdcMaxWeight = 7383,
      JobPresort_PalletMxAdcNdcMinLayers = 7384,
      JobPresort_PalletMxAdcNdcMaxLayers = 7385,
      /// <summary>
      /// The codes from 7386 to 7388 fall outside the four-code grid. They hold create codes for
      /// merged 5-digit and ONDC pallets, and only a minimum weight for ONDC.
      /// </summary>
      JobPresort_Pallet5DigitmergedCreate = 7386,
      JobPresort_PalletOndcCreate = 7387,
      JobPresort_PalletOndcMinWeight = 7388,
      /// <summary>
      /// Pallet height, length and width step by 1 from 7390, and ReportsOnly follows at 7395.
      /// </summary>
      JobPresort_PalletHeight = 7390,
      JobPresort_PalletLength = 7391,
      JobPresort_PalletWidth = 7392,
      JobPresort_ReportsOnly = 7395,
      /// <summary>
      /// The campaign codes step by 1 from 7400 to 7410.
      /// </summary>
      JobPresort_CampaignId = 7400,
      JobPresort_CampaignTitle = 7401,
      JobPresort_CampaignCode = 7402,
      JobPresort_CampaignDisplayName = 7403,
      JobPresort_CampaignStartDate = 7404,
      JobPresort_CampaignEndDate = 7405,
      JobPresort_CampaignUrlA = 7406,
      JobPresort_CampaignUrlB = 7407,
      JobPresort_CampaignUrlC = 7408,
      JobPresort_CampaignUrlD = 7409,
      JobPresort_CampaignTemplateCode = 7410,
      /// <summary>
      /// The certificate of mailing codes step by 1 from 7420 to 7423, and PlusOne (7450) ends the
      /// Presort band.
      /// </summary>
      JobPresort_CertificateOfMailing = 7420,
      JobPresort_CertificateOfMailingType = 7421,
      JobPresort_CertificateOfMailingId = 7422,
      JobPresort_CertificateOfMailingAutoid = 7423,
      JobPresort_PlusOne = 7450,

      /// <summary>
      /// These codes cover the facility list as a whole. Fields of a single facility entry use the
      /// 7600 band below.
      /// </summary>
      JobPresortMailfacilities_MailfacilityItems = 7500,
      JobPresortMailfacilities_Override = 7501,
      JobPresortMailfacilities_MaxExistingEntryOrder = 7510,

      /// <summary>
      /// The per-entry band runs from 7600 to 7690. The ID, name, city, state and ZIP members share
      /// their names with members of IFindMailfacilityItem, and HasChanges shares its name with the
      /// AQuaHasChanges enum.
      /// </summary>
      JobPresortMailfacilityItem_HasChanges = 7600,
      JobPresortMailfacilityItem_PresortMailfacilityId = 7610,
      JobPresortMailfacilityItem_MailfacilityId = 7620,
      JobPresortMailfacilityItem_MailfacilitydiscountId = 7630,
      JobPresortMailfacilityItem_EntryOrder = 7640,
      JobPresortMailfacilityItem_EntryType = 7650,
      JobPresortMailfacilityItem_EntryName = 7660,
      JobPresortMailfacilityItem_EntryCity = 7670,
      JobPresortMailfacilityItem_EntryState = 7680,
      JobPresortMailfacilityItem_EntryZIP = 7690,

      /// <summary>
      /// This and OpenFile_FileName (7800) point at places outside any job section, so a code above
      /// 7690 names no job field.
      /// </summary>
      Preferences_ProxySettings = 7700,

      OpenFile_FileName = 7800
   };
}
