/*
 * Collects the settings for one conversion run: file paths, input and output types, per-format
 * option objects that start out non-null, and a few switches. Its one piece of logic,
 * HeaderFieldsCollection, parses the HeaderStructure text into a fresh fields collection on each
 * read. It picks the field delimiter from InputFileType and DelimOptions.FieldDelimiter and hands
 * each entry to AddHeaderField for validation. InputFileType must be Delimited, Excel or Fixed
 * before that property is read, because the default Undetermined makes it throw.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SolleVo.Data.Fixed;
using SolleVo.Math;



namespace SolleVo.Data.Conversion
{
    public class ConvertOptions
    {
        #region Properties
        public string InputFile { get; set; }

        public string OutputFile { get; set; }

        public string ReportFile { get; set; }

        public string StatsFile { get; set; }

        public FileType.FileTypeCodes InputFileType { get; set; } = FileType.FileTypeCodes.Undetermined;

        public FileType.FileTypeCodes OutputFileType { get; set; } = FileType.FileTypeCodes.DBF;

        public ConvertBase.FieldnameMode FieldnameMode { get; set; }

        /// <summary>
        /// Assigning null stores an empty string, so the getter never returns null.
        /// </summary>
        public string AppendFields
        {
            get
            {
                return _appendFields;
            }
            set
            {
                if (value != null)
                {
                    _appendFields = value;
                }
                else
                {
                    _appendFields = "";
                }
            }
        }

        /// <summary>
        /// Text of the form name[:type[(length[,precision])]] repeated, with entries separated by
        /// the delimiter that HeaderFieldsCollection picks.
        /// </summary>
        public string HeaderStructure { get; set; } = "";

        public bool HasHeaderRow { get; set; }

        /// <summary>
        /// Builds a new collection on every read. Example with a comma delimiter:
        /// "NAME,AMT:N(10,2)" gives NAME with the default type text C and length and precision 0,
        /// then AMT with type text N, length 10 and precision 2. The comma inside the parentheses
        /// stays in the specification and does not split the entry.
        /// </summary>
        public IFieldsCollection HeaderFieldsCollection
        {
            get
            {
                IFieldsCollection fields = new FixedFieldsCollection();
                char fieldDelim = ',';

                switch (InputFileType)
                {
                    case FileType.FileTypeCodes.Delimited:
                        // Pipe or tab is used only when both the configured delimiter and the
                        // header text contain it; a pipe-delimited file whose header uses commas
                        // still parses with commas.
                        if (this.DelimOptions.FieldDelimiter == Convert.ToByte('|') && HeaderStructure.Contains("|"))
                        {
                            fieldDelim = '|';
                        }
                        else if (this.DelimOptions.FieldDelimiter == Convert.ToByte('\t') && HeaderStructure.Contains("\t"))
                        {
                            fieldDelim = '\t';
                        }
                        break;
                    case FileType.FileTypeCodes.Excel:
                        // For Excel input the configured delimiter is not consulted; a tab
                        // anywhere in the header text selects tab, otherwise comma.
                        if (HeaderStructure.Contains("\t"))
                        {
                            fieldDelim = '\t';
                        }
                        break;
                    case FileType.FileTypeCodes.Fixed:
                        break;
                    default:
                        throw new ArgumentException(string.Format("HeaderStructure is not relevant to input files of type {0}.", this.InputFileType));
                }

                // inAfterType turns true at an entry's first colon and stays true through its
                // parenthesised specification; inFieldSpec is true only between '(' and ')'.
                bool inFieldSpec = false;
                bool inAfterType = false;
                string currentName = "";
                string currentType = "";
                string specString = "";

                foreach (char c in HeaderStructure)
                {
                    // A delimiter outside parentheses ends the current entry; inside them it is
                    // kept in specString.
                    if (c == fieldDelim)
                    {
                        if (!inFieldSpec)
                        {
                            AddHeaderField(fields, currentName, currentType, specString);

                            currentName = "";
                            currentType = "";
                            specString = "";
                            inAfterType = false;
                            continue;
                        }
                        else
                        {
                            if (inAfterType)
                            {
                                specString += c.ToString();
                                continue;
                            }
                        }
                    }

                    // Whitespace before the colon stays in the name, which is only trimmed at the
                    // ends later, so inner spaces survive; after the colon, including inside
                    // parentheses, whitespace is dropped.
                    if (char.IsWhiteSpace(c))
                    {
                        if (!inAfterType) { currentName += c.ToString(); }
                        continue;
                    }

                    // The first colon switches from name to type. A second colon outside
                    // parentheses throws below; one inside parentheses lands in specString and
                    // fails the integer parse.
                    if (!inFieldSpec && !inAfterType && c == ':')
                    {
                        inAfterType = true;
                        continue;
                    }

                    if ((!inFieldSpec) && inAfterType && c == ':')
                    {
                        throw new FormatException("Invalid field specification in HeaderStructure, extra colon.");
                    }

                    // '(' opens a specification only after the colon; before it, the character
                    // becomes part of the name.
                    if ((!inFieldSpec) && inAfterType && c == '(')
                    {
                        inFieldSpec = true;
                        continue;
                    }

                    if (inFieldSpec && c == ')')
                    {
                        inFieldSpec = false;
                        continue;
                    }

                    // Reached by a non-delimiter character after a closed specification, e.g.
                    // "A:N(5)B", which is rejected instead of being merged into the entry.
                    if (!inFieldSpec && !string.IsNullOrWhiteSpace(currentName) && !string.IsNullOrWhiteSpace(specString))
                    {
                        throw new FormatException("Invalid field specification in HeaderStructure, possible missing delimiter.");
                    }

                    if ((!inFieldSpec) && inAfterType)
                    {
                        currentType += Convert.ToString(c);
                    }

                    else if (inFieldSpec)
                    {
                        specString += c.ToString();
                    }

                    else
                    {
                        currentName += c.ToString();
                    }

                }
                // The last entry has no trailing delimiter, so it is added here; an empty
                // HeaderStructure or a trailing delimiter reaches AddHeaderField with a blank name
                // and ends in a FormatException.
                if (!inFieldSpec)
                {
                    AddHeaderField(fields, currentName, currentType, specString);
                }
                else throw new FormatException("Invalid field specification in HeaderStructure, incomplete specification.");

                return fields;
            }
        }

        /// <summary>
        /// Validates one parsed entry and appends it as a FixedField with its name trimmed. Checks
        /// run in order type, name, then specification, so an entry wrong in several ways reports
        /// the first. Without a specification, length and precision stay 0. A length of 0 passes,
        /// since only negatives are rejected, and a precision above 0 is allowed only for Integer,
        /// Numeric and Float.
        /// </summary>
        static private void AddHeaderField(IFieldsCollection fields, string currentName, string currentType, string specString)
        {
            int length = 0;
            int precision = 0;

            // An entry with no colon, or nothing between the colon and the specification, gets
            // type text "C".
            if (string.IsNullOrWhiteSpace(currentType))
            {
                currentType = "C";
            }

            FieldType ft = currentType.ToFieldType();
            if (ft == FieldType.Undefined || ft == FieldType.Blob)
            {
                throw new FormatException("Invalid field specification in HeaderStructure, unknown data type.");
            }

            if (string.IsNullOrWhiteSpace(currentName))
            {
                throw new FormatException("Invalid field specification in HeaderStructure, invalid name.");
            }


            if (!string.IsNullOrWhiteSpace(specString))
            {
                // Split always yields at least one element, so the length branch runs whenever a
                // specification exists; "10," gives an empty second element and fails as precision
                // not specified.
                string[] specArray = specString.Split(",".ToCharArray());

                if (specArray.Length > 2)
                {
                    throw new FormatException("Invalid field specification in HeaderStructure, too many commas in specification.");
                }

                if (specArray.Length > 0)
                {
                    if (string.IsNullOrWhiteSpace(specArray[0])) throw new FormatException("Invalid field specification in HeaderStructure, length not specified.");
                    if (!int.TryParse(specArray[0], out length)) throw new FormatException("Invalid field specification in HeaderStructure, length not a valid integer.");
                    if (length < 0) throw new FormatException("Invalid field specification in HeaderStructure, length must be positive.");
                }

                if (specArray.Length > 1)
                {
                    if (string.IsNullOrWhiteSpace(specArray[1])) throw new FormatException("Invalid field specification in HeaderStructure, precision not specified.");
                    if (!int.TryParse(specArray[1], out precision)) throw new FormatException("Invalid field specification in HeaderStructure, precision not a valid integer.");
                    if (precision < 0) throw new FormatException("Invalid field specification in HeaderStructure, precision must be positive.");
                    if (precision > 0 && ft != FieldType.Integer && ft != FieldType.Numeric && ft != FieldType.Float)
                    {
                        throw new FormatException("Invalid field specification in HeaderStructure, precision only applies to numeric-like data types.");
                    }
                }
            }

            fields.Add(new FixedField(currentName.Trim(), ft, length, precision));
        }

        public Collection<MergeDefinition> ListOfMergeDefinitions { get; set; } = new Collection<MergeDefinition>();

        public bool Verbose { get; set; } = true;

        public bool OmitBlankColumns { get; set; }

        private string _recordDelimiterFixedOutput = "";
        /// <summary>
        /// Stores only "", "\n" or "\r\n"; the words LF and CRLF are translated first. Any other
        /// value, null included, throws and leaves the stored value unchanged.
        /// </summary>
        public string RecordDelimiterFixedOutput
        {
            set
            {
                if (value == "LF") value = "\n";
                if (value == "CRLF") value = "\r\n";

                if (value != "" && value != "\n" && value != "\r\n")
                {
                    throw new Exception("The only RecordDelimiterFixedOutput values supported are blank, LF and CRLF.");
                }
                _recordDelimiterFixedOutput = value;
            }

            get { return _recordDelimiterFixedOutput; }
        }

        /// <summary>
        /// Each sub-option object is created here, so these properties are non-null until a caller
        /// assigns null.
        /// </summary>
        public DelimOptions DelimOptions { get; set; } = new DelimOptions();

        public DbfOptions DbfOptions { get; set; } = new DbfOptions();

        public XlsOptions XlsOptions { get; set; } = new XlsOptions();

        public SQLiteOptions SQLiteOptions { get; set; } = new SQLiteOptions();

        public LastLineOptions LastLineOptions { get; set; } = new LastLineOptions();

        public JetOptions JetOptions { get; set; } = new JetOptions();

        public AnalysisOptions AnalysisOptions { get; set; } = new AnalysisOptions();
        #endregion


        #region Fields

        private string _appendFields = "";

        /// <summary>
        /// Slash-separated list with a slash at each end, so every name is enclosed by slashes,
        /// including those containing a space, and can be matched whole by searching for "/NAME/".
        /// </summary>
        public string KnownFields { get; set; } = "/ACCOUNT/ACCTNO/ADD1/ADD2/ADDDATE/ADDR1/ADDR2/ADDRESS/ADDRESS1/ADDRESS2/ADDRESS3/ADDRESS4/ADDRESS5/ADDRESS6/ADDRESSID/ADDRESSLIN/ADDRESS_1/ADDRESS_2/AGE/ALTERNATE1/ALTERNATE2/BEGINDATE/BUY/CART/CATEGORYCO/CELLPHONE/CHANGES/CHANNEL/CHKDGT/CHKDIG/CHKDIGIT/CHK_DIGIT/CITY/CLASS/CLIENTNAME/CMHV/CODE/CODE1/CODES/CODE_DATE/COMP/COMPANY/COMPANY_ID/CONTACT/CONTACT_ID/COUNTRY/CREDITCARD/CRRT/CSZ/CUST/CUSTNAME/CUST NAME/CUSTOMER/CUSTOMERID/CUST_NO/DATE/DATE_ADD/DATE_CHG/DAYPHONE/DECEASED/DELIVADDR/DELIVERYPO/DEPT/DESCRIP/DISSTAT/DLVPNT/DMA/DOB/DOLLARS/DONOTEMAIL/DONOTMAIL/DONOTPHONE/DONOTRENT/DPBC/DPV_CMRA/DPV_FLAG/DPV_FTNTS/DUMPFLAG/DWELTYPE/EMAIILADDR/EMAIL/ENDDATE/ENROLLMENT/EOR/ERROR/ERROR_CODE/EVENTCODE/EVEPHONE/EXACTDUP/FAX/FILLER/FILLER2/FINCL/FIPSCOUNTY/FIRM/FIRST/FIRST1/FIRST2/FIRSTNAME/FIRSTNAME1/FIRSTNAME2/FIRST_NAME/FLAG/FNAME/FOOTNOTE/FOREIGN/FULLNAME/FULLNAME1/FULLNAME2/GENDER/GROUP_CNT/GROUP_NO/GROUP_RANK/GROUP_TYPE/HOLD/HOME/HOUSEDUP/HOUSEHOLD/HPHONE/ID/INVOICE/ITEM/JOBNUMBER/KEEP/KEYCODE/KITCODE/LASERCODE/LAST/LAST1/LAST2/LASTFIRSTM/LASTNAME/LASTNAME1/LASTNAME2/LAST_NAME/LINE1/LINE2/LINE3/LINE4/LINE5/LINE6/LNAME/LOCALCALC_/LORT_ID/LOT/LOT_ORDER/MAGAZINEID/MAIDEN/MAIDENNAME/MARITAL/MASTER_ID/MATCH_CODE/MAX/MEMBERID/MEMBERSHIP/MEMBERTYPE/MEMO/MID2/MIDDLEINIT/MIDDLENAME/MIDNAME/MIN/NAME/NAICS/NCOA/NOADDRESS/OPEN/OPTION/ORDER/ORDERDATE/OWNER/OWNERCITY/OWNERTYPE/OWNERZIP/PATTYPE/PHONE/POOL/POSTALCODE/POST_NAME/PREFIX/PREFIX1/PREFIX2/PRE_NAME/PRICE/PRIMARY/PRIMARYADD/PROFESSION/PTITLE/RECNO/REC_ID/RETURNCODE/REVERSE/SALEDATE/SALEPRICE/SALESREP/SALUTATION/SECADDR/SEQ_NO/SHIPAMT/SHIPDATE/SIC/SLUSH/SOURCE/SOURCECODE/SPLIT/SPOUSE/SSN/ST/START_DATE/STATE/STATECODE/STATUS/STORE/STREET/SUFFIX/SUFFIX1/SUFFIX2/SUITE/TELEPHONE/TELEPHONE2/TICKETS/TITLE/TITLECODE/TOTAL/TOTALPRICE/TOTALTAX/TYPE/UNITS/UPDATE/VALUE/VERSION/WHOLESALE/YEAR/ZIP/ZIP10/ZIP4/ZIP4X/ZIPCODE/ZIP_CODE/ZIP CODE/ZONE/";
        #endregion

    }
}
