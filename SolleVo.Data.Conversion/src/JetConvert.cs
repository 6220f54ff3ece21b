/*
 * Converts a Jet database file into a SQLite table by driving a separate data-server process
 * through a named-pipe channel. AnalyzeJet, Jet2SQLite, JetAppendToSQLite and JetSampleDataTable
 * each start their own server under a fresh workspace name, connect a proxy, open the input file,
 * select a table or a built query, and terminate the server when done. AnalyzeJet must run first:
 * it chooses the source table, building a joined query for .apl files that have the expected
 * tables, and records column widths, types, fill counts and appended columns in Stats.RecStats.
 * The write methods then create or check the target table and pass the records to
 * JetToSQLiteWrite, which inserts them inside one transaction. Errors reach the caller through
 * Stats.ErrNo and Stats.ErrMsg as well as the integer return codes.
 */
namespace SolleVo.Data.Conversion
{
    using SolleVo.Data.Jet;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;

    /// <summary>
    /// Holds the state its methods share: the table list and the finished query text that
    /// AnalyzeJet leaves behind, plus the current workspace name. Later calls depend on what
    /// AnalyzeJet stores in the inherited Options and Stats, chiefly
    /// Options.JetOptions.JetReaderSourceTable and Stats.RecStats, so the write and sample methods
    /// assume AnalyzeJet has already run on the same instance.
    /// </summary>
    public class JetConvert : ConvertBase, IFileConverter
    {
        /// <summary>
        /// Name of the pseudo-table that stands for the joined query. AnalyzeJet adds it to the
        /// table list and stores it as the source table, and all four read paths compare the source
        /// table with it to choose SelectQuery over SelectTable.
        /// </summary>
        private const string csAPLTableName = "_APL_QUERY_ALLFIELDS_";
        /// <summary>
        /// Filled by AnalyzeJet from the server's GetTableInfo. The required-table checks and the
        /// source-table scoring look tables up in it, and the pseudo-table may be added to it.
        /// </summary>
        private JetTableInfoCollection moJetTableinfo;
        /// <summary>
        /// Query template with placeholder groups: %X1% for select-list fields, %X2% for opening
        /// parentheses and %X3% for a join clause, where X is S, U, P or A. AnalyzeJet replaces
        /// them on this field itself, so the finished text persists for later SelectQuery calls.
        /// The two iif expressions move the address lines: with Address2 null or empty, Primary
        /// Address is Address1 and Secondary Address is blank; otherwise Primary Address is
        /// Address2 and Secondary Address is Address1.
        /// </summary>
        private string msAPLQuery = "SELECT pa.Salutation AS Prefix, pa.FirstName AS \"First Name\", pa.MiddleName AS \"Middle Name\", pa.LastName AS \"Last Name\", pa.Title AS Title, pa.NameSuffix AS Suffix, pa.Business AS Company, iif(isnull(pa.Address2) or isempty(pa.Address2), \"\" , pa.Address1)  AS \"Secondary Address\", iif(isnull(pa.Address2) or isempty(pa.Address2), pa.Address1, pa.Address2) AS \"Primary Address\", pa.City, pa.State, pa.ZIPCode AS \"ZIP Code\", pa.Urbanization, cn.Name AS Country, adt.Name as AddressType, %P1%%S1%%U1%%A1%pa.FirmBundleCopies as FirmBundleCopies, pa.DoNotSolicit as DoNotSolicit, pa.MarkRecord as Marked, pa.AddressID FROM %S2%%U2%%P2%%A2%(PrimaryAddress AS pa %S3%%U3%%P3%%A3%LEFT JOIN CountryLookup as cn ON pa.CountryID = cn.CountryID) LEFT JOIN AddressTypeLookup as adt ON pa.AddressTypeID = adt.AddressTypeID";
        /// <summary>
        /// Workspace name of the server most recently started; rebuilt before each StartServer call
        /// and cleared by TerminateJetDataService.
        /// </summary>
        private string msJetWorkspace = "";
        /// <summary>
        /// Milliseconds StartServer sleeps after launching the server, before the first connection
        /// attempt.
        /// </summary>
        private int miServerStartDelay = 250;

        public event ConvertBase.ProgressHandler AnalyzeProgress;

        public event ConvertBase.ProgressHandler WriteProgress;

        public JetConvert(ConvertOptions options, OutputStats stats) : base(options, stats)
        {
        }

        /// <summary>
        /// The table list from the last AnalyzeJet run, including the query pseudo-table when one
        /// was added; null until AnalyzeJet has read the table info.
        /// </summary>
        public JetTableInfoCollection JetTableinfo =>
            this.moJetTableinfo;

        /// <summary>
        /// Wraps a name in double quotes and doubles any quote inside it, so that it can be placed
        /// in SQL as a single identifier; e.g. My "T" becomes "My ""T""". A null name is treated as
        /// an empty one.
        /// </summary>
        private static string QuoteIdentifier(string name) =>
            "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";

        /// <summary>
        /// Checks the input file's leading bytes against a fixed signature. Returns 0 when every
        /// byte matches, 1 at the first mismatch, and -2 when the file cannot be opened or read.
        /// </summary>
        public static int JetValidate(ConvertOptions options)
        {
            int result = -1;
            // Expected leading bytes of an acceptable input file; the header is compared with this
            // array byte by byte.
            byte[] signature = new byte[] { 0, 1, 0, 0, 0x53, 0x74, 0x61, 0x6e, 100, 0x61, 0x72, 100, 0x20, 0x4a, 0x65, 0x74, 0x20, 0x44, 0x42 };
            try
            {
                using (FileStream stream = new FileStream(options.InputFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] header = new byte[signature.Length];
                    // Any file shorter than the signature fails, since the unfilled tail of header
                    // stays zero and the signature's last byte is not zero.
                    stream.Read(header, 0, header.Length);
                    // result becomes 0 after each matching byte and 1 at the first mismatch, so a
                    // full match ends at 0; the initial -1 remains only if the loop never runs.
                    for (int i = 0; i < signature.Length; i++)
                    {
                        if (signature[i] != header[i])
                        {
                            result = 1;
                            break;
                        }
                        result = 0;
                    }
                    stream.Close();
                    stream.Dispose();
                }
            }
            catch
            {
                // Any exception while opening or reading the file, such as a missing file or
                // denied access, gives -2 rather than propagating.
                result = -2;
            }
            return result;
        }

        /// <summary>
        /// Builds a named-pipe proxy for the server of sWorkspace and probes it through
        /// RetryConnectJetDataServiceEndpoint before returning it. When bRetry is set and the
        /// endpoint is not found, it starts another server with a 500 ms wait and tries once more
        /// with bRetry cleared, so the recursion stops after one extra attempt. Any other
        /// exception, or a second endpoint miss, returns null, which callers must check before
        /// using the proxy.
        /// </summary>
        internal IJetDataService GetJetDataService(string sWorkspace, bool bRetry)
        {
            try
            {
                // Message and buffer limits are raised to int.MaxValue so that large record chunks
                // and table-info replies fit in a single message.
                NetNamedPipeBinding binding = new NetNamedPipeBinding {
                    MaxReceivedMessageSize = 0x7fffffffL,
                    MaxBufferSize = 0x7fffffff
                };
                string address = "net.pipe://localhost/Data/JetDataService";
                if (!string.IsNullOrWhiteSpace(sWorkspace))
                {
                    address = address + "/" + sWorkspace;
                }
                ChannelFactory<IJetDataService> pipeFactory = new ChannelFactory<IJetDataService>(binding, new EndpointAddress(address));
                // Each operation's DataContractSerializer behavior also gets the largest
                // object-graph limit; the raised message size alone does not lift the serializer's
                // own item limit for big replies.
                foreach (System.ServiceModel.Description.OperationDescription description in pipeFactory.Endpoint.Contract.Operations)
                {
                    System.ServiceModel.Description.DataContractSerializerOperationBehavior behavior = description.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>() as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                    if (behavior != null)
                    {
                        behavior.MaxItemsInObjectGraph = 0x7fffffff;
                    }
                }
                // CreateChannel does not contact the server; the retry helper makes the first real
                // call and may replace dsProxy with a newer channel through its ref parameter.
                IJetDataService dsProxy = pipeFactory.CreateChannel();
                this.RetryConnectJetDataServiceEndpoint(ref pipeFactory, ref dsProxy, 20);
                return dsProxy;
            }
            catch (EndpointNotFoundException)
            {
                // Only the first attempt may launch an extra server; the recursive call passes
                // false, so a second miss falls through to return null.
                if (bRetry)
                {
                    this.StartServer(sWorkspace, 500);
                    return this.GetJetDataService(sWorkspace, false);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Uses HasErr as a probe call. While the endpoint is missing it waits 100 ms, creates a
        /// fresh channel and recurses with one retry fewer. Starting from 20 this allows 21 probes
        /// and about 2.1 s of waiting; after the last miss it returns quietly with the newest
        /// channel in dsProxy. Exceptions other than EndpointNotFoundException pass to the caller.
        /// </summary>
        internal void RetryConnectJetDataServiceEndpoint(ref ChannelFactory<IJetDataService> pipeFactory, ref IJetDataService dsProxy, int iRemainingRetries)
        {
            try
            {
                dsProxy.HasErr();
            }
            catch (EndpointNotFoundException)
            {
                Thread.Sleep(100);
                // The channel that missed is replaced by a new one, and the ref parameters hand it
                // back so the caller keeps using the latest channel.
                dsProxy = pipeFactory.CreateChannel();
                if (iRemainingRetries > 0)
                {
                    this.RetryConnectJetDataServiceEndpoint(ref pipeFactory, ref dsProxy, --iRemainingRetries);
                }
            }
        }

        /// <summary>
        /// Asks the server to shut itself down. If that call throws, including when dsProxy is
        /// null, it falls back to killing the process by id when the id is positive and still
        /// listed. Errors from Kill are ignored, as the process may exit between the check and the
        /// kill. The workspace name is cleared in every case.
        /// </summary>
        internal void TerminateJetDataService(ref IJetDataService dsProxy, int iProcessId)
        {
            try
            {
                dsProxy.TerminateService();
            }
            catch (Exception)
            {
                if ((iProcessId > 0) && this.IsProcessRunning(iProcessId))
                {
                    try
                    {
                        Process.GetProcessById(iProcessId).Kill();
                    }
                    catch
                    {
                    }
                }
            }
            // Cleared after every termination, so msJetWorkspace names a server only while one is
            // in use.
            this.msJetWorkspace = "";
        }

        /// <summary>
        /// Launches the server executable named in JetOptions.JetDataServerPath with the workspace
        /// as its argument string, then blocks for iWaitMs so that the server has time to open its
        /// endpoint before a client connects. Returns the process id, which TerminateJetDataService
        /// uses to kill the server when it does not stop on request.
        /// </summary>
        internal int StartServer(string sWorkspace, int iWaitMs)
        {
            // Spaces become underscores, e.g. My List becomes My_List, so the argument stays a
            // single token.
            sWorkspace = sWorkspace.Replace(" ", "_");
            Process process = new Process {
                StartInfo = { 
                    FileName = base.Options.JetOptions.JetDataServerPath,
                    Arguments = sWorkspace
                }
            };
            process.Start();
            int id = process.Id;
            Thread.Sleep(iWaitMs);
            return id;
        }

        /// <summary>
        /// Scans the full process list for a matching id; TerminateJetDataService relies on it
        /// before calling Kill.
        /// </summary>
        internal bool IsProcessRunning(int iProcessId)
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (process.Id == iProcessId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Profiles the input: starts a server, chooses the source table, reads its header and,
        /// unless SampleOnly is set, every record, and fills Stats.RecStats with one column entry
        /// per field plus any appended columns. Returns 0 on success, otherwise the server's error
        /// number or 1, with the message in Stats.ErrMsg. The finally block terminates the server
        /// on every exit from the try, including the early returns inside it.
        /// </summary>
        public int AnalyzeJet()
        {
            string[] parts;
            string[] addressFields;
            // These lists drive the table scoring below: each field name, trimmed and upper-cased,
            // is looked up in them to set one of the has* flags, so every entry has to be upper
            // case to match.
            string[] nameFields = new string[] { "CLIENTNAME", "CONTACT", "CONTACTNAME", "CONTACT NAME", "CONTACT_NAME", "CONTACTNAM", "CONTACT_NA", "CUST", "CUSTNAME", "CUST NAME", "CUST_NAME", "CUSTOMER", "CUSTOMERNAME", "CUSTOMER NAME", "CUSTOMER_NAME", "CUSTOMERNA", "CUSTOMER_N", "FIRST", "FIRST1", "FIRSTNAME", "FIRST_NAME", "FIRST NAME", "FIRSTNAME1", "FIRST NAME1", "FIRST_NAME1", "FNAME", "F_NAME", "FULLNAME", "FULL NAME", "FULL_NAME", "FULLNAME1", "FULL NAME1", "FULL_NAME1", "LAST", "LAST1", "LASTNAME", "LAST_NAME", "LAST NAME", "LASTNAME1", "LAST NAME1", "LAST_NAME1", "LASTFIRSTM", "LAST", "LAST1", "LASTNAME", "LASTNAME1", "LAST_NAME", "LNAME", "L_NAME", "MAIDENNAME", "MI", "MID", "MIDDLEINIT", "MIDDLE INIT", "MIDDLE_INIT", "MIDDLE_INI", "MIDDLENAME", "MIDDLE NAME", "MIDDLE_NAME", "MIDDLE_NAM", "MIDINIT", "MID INIT", "MID_INIT", "MIDNAME", "MID NAME", "MID_NAME", "NAME", "PERSON" };
            string[] companyFields = new string[] { "BUSINESSNAME", "BUSINESS NAME", "BUSINESS_NAME", "BUSINESSNA", "BUSINESS_N", "COMP", "COMPANY", "COMPANYNAME", "COMPANY NAME", "COMPANY_NAME", "COMPANYNAM", "COMPANY_NA", "FIRM", "FIRMNAME", "FIRM NAME", "FIRM_NAME" };
            addressFields = new string[] { 
                "ADD1", "ADD 1", "ADD_1", "ADD2", "ADD 2", "ADD_2", "ADDR1", "ADDR 1", "ADDR_1", "ADDR2", "ADDR 2", "ADDR_2", "ADDRLIN", "ADDRLINE", "ADDRLIN1", "ADDRLINE1", "ADDR LINE 1", "ADDR LINE1", "ADDR_LINE_1", "ADDR_LINE1",
                "ADDR_LINE_", "ADDR_LINE1", "ADDRLIN2", "ADDRLINE2", "ADDR LINE 2", "ADDR_LINE_2", "ADDR_LINE2", "ADDRESS", "ADDRESS1", "ADDRESS 1", "ADDRESS_1", "ADDRESS2", "ADDRESS 2", "ADDRESS_2", "ADDRESSLINE", "ADDRESS LINE",
                "ADDRESS_LINE", "ADDRESSLIN", "ADDRESS_LI", "ADDRESS LINE1", "ADDRESS_LINE1", "ADDRESS LINE 1", "ADDRESS_LINE_1", "ADDRESS LINE2", "ADDRESS_LINE2", "ADDRESS LINE 2", "ADDRESS_LINE_2", "APARTMENT", "APT", "APTNO", "APT NO", "APT_NO",
                "APT NUM", "APT_NUM", "DELIVERY ADDRESS", "DELIVERY_ADDRESS", "DELIVERY_A", "DELIVADDR", "DELIV ADDR", "DELIV_ADDR", "DELIVERYPO", "HOUSENO", "HOUSE NO", "HOUSE_NO", "HOUSENUM", "HOUSE NUM", "HOUSE_NUM", "STREET",
                "STREETNAME", "STREET NAME", "STREET_NAME", "STREET_NAM", "PRIADR", "PRIADDR", "PRIMADDR", "PRIM_ADDR", "PRIADDRESS", "PRI_ADDRESS", "PRI_ADDRES", "PRIMARYADDRESS", "PRIMARYADD", "PRIMARY ADDRESS", "PRIMARY_ADDRESS", "PRIMARY_AD",
                "SECADR", "SECADDR", "SEC_ADDR", "SECADDRESS", "SEC_ADDRESS", "SEC_ADDRES", "SECONDARYADDRESS", "SECONDARYADD", "SECONDARY ADDRESS", "SECONDARY_ADDRESS", "SUITE", "SUITENO", "SUITE NO", "SUITE_NO", "SUITENUM", "SUITE NUM",
                "SUITE_NUM", "UNIT", "UNITNO", "UNIT NO", "UNIT_NO", "UNITNUM", "UNIT NUM", "UNIT_NUM"
             };
            string[] cityFields = new string[] { "CITY", "CITYNAME", "CITY NAME", "CITY_NAME", "TOWN" };
            string[] stateFields = new string[] { "STATE", "STATECODE", "STATE CODE", "STATE_CODE", "ST", "PROVINCE" };
            string[] zipFields = new string[] { "ZIP", "ZIPCODE", "ZIP CODE", "ZIP_CODE", "ZIP5", "ZIP9", "ZIP10", "ZIP4", "ZIP+4", "POSTCODE", "POSTALCODE", "POSTAL CODE", "POSTAL_CODE", "POSTAL_COD" };
            // Combined city, state and ZIP field names; a match here sets all three locality flags
            // at once.
            string[] lastLineFields = new string[] { "CSZ", "CITYSTATEZIP", "CITYSTATEZ", "CITY STATE ZIP", "CITY_STATE_ZIP", "CITY_STATE", "LASTLINE", "LASTLINE" };
            // The workspace is the input file name without extension, spaces replaced by
            // underscores, plus a hyphen and a timestamp down to milliseconds on a 12-hour clock,
            // so separate runs get distinct pipe addresses. Input Customer List.mdb gives a name
            // starting Customer_List-.
            string fileBase = Path.GetFileNameWithoutExtension(base.Options.InputFile).Replace(" ", "_");
            this.msJetWorkspace = fileBase + DateTime.Now.ToString("-yyMMddhhmmssfff");
            // The server start waits miServerStartDelay (250 ms) before GetJetDataService
            // connects; with retry allowed, a missing endpoint leads to one further server launch.
            int processId = this.StartServer(this.msJetWorkspace, this.miServerStartDelay);
            IJetDataService dsProxy = this.GetJetDataService(this.msJetWorkspace, true);
            int maxAddressWidth = 0;
            try
            {
                // This is the first real call on dsProxy; a null proxy throws here and ends in the
                // catch below with error 1.
                if (dsProxy.HasErr())
                {
                    base.Stats.ErrMsg = "Could not create Jet Reader";
                    base.Stats.ErrNo = 1;
                    return 1;
                }
                // Server calls report failures through HasErr, ErrNo and ErrMsg, so each step is
                // followed by a check that copies the server's error into Stats and returns its
                // number.
                dsProxy.OpenReader(base.Options.InputFile);
                if (dsProxy.HasErr())
                {
                    base.Stats.ErrNo = dsProxy.ErrNo();
                    base.Stats.ErrMsg = dsProxy.ErrMsg();
                    return base.Stats.ErrNo;
                }
                this.moJetTableinfo = dsProxy.GetTableInfo();
                // A configured source table is kept only when the file has a table of that name,
                // compared ignoring case; otherwise it is cleared and chosen automatically below.
                if (string.IsNullOrWhiteSpace(base.Options.JetOptions.JetReaderSourceTable) || !this.moJetTableinfo.Names.Contains<string>(base.Options.JetOptions.JetReaderSourceTable, StringComparer.OrdinalIgnoreCase))
                {
                    base.Options.JetOptions.JetReaderSourceTable = null;
                    // The joined-query path applies only to files with an .apl extension, compared
                    // ignoring case, and only when all seven required tables and their listed
                    // fields are present; otherwise the scoring below picks a plain table.
                    if (Path.GetExtension(base.Options.InputFile).Equals(".apl", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Upper-cased names let the required-table checks match whatever casing
                        // the file uses, and the same scan notes whether the pseudo-table name is
                        // already listed.
                        List<string> tableNames = new List<string>();
                        bool hasAplTable = false;
                        foreach (JetTableInfo table in this.moJetTableinfo)
                        {
                            tableNames.Add(table.Name.ToUpper());
                            if (table.Name.ToUpper() == csAPLTableName)
                            {
                                hasAplTable = true;
                            }
                        }
                        if (tableNames.Contains("PRIMARYADDRESS") && tableNames.Contains("ADDRESSTYPELOOKUP") && tableNames.Contains("COUNTRYLOOKUP") && tableNames.Contains("PHONENUMBER") && tableNames.Contains("PHONETYPELOOKUP") && tableNames.Contains("SUBSCRIPTION") && tableNames.Contains("USERFIELDS")
                            && this.moJetTableinfo["PRIMARYADDRESS"].Header.Fields.ContainsFieldList(new string[] { "SALUTATION", "FIRSTNAME", "MIDDLENAME", "LASTNAME", "TITLE", "NAMESUFFIX", "BUSINESS", "ADDRESS1", "ADDRESS2", "CITY", "STATE", "ZIPCODE", "URBANIZATION", "ADDRESSID" })
                            && this.moJetTableinfo["ADDRESSTYPELOOKUP"].Header.Fields.ContainsFieldList(new string[] { "ADDRESSTYPEID", "NAME" })
                            && this.moJetTableinfo["COUNTRYLOOKUP"].Header.Fields.ContainsFieldList(new string[] { "COUNTRYID", "NAME" })
                            && this.moJetTableinfo["PHONENUMBER"].Header.Fields.ContainsFieldList(new string[] { "ADDRESSID", "PHONE1", "PHONETYPE1", "PHONE2", "PHONETYPE2", "PHONE3", "PHONETYPE3", "EMAIL", "WEB" })
                            && this.moJetTableinfo["PHONETYPELOOKUP"].Header.Fields.ContainsFieldList(new string[] { "PHONETYPEID", "NAME" })
                            && this.moJetTableinfo["SUBSCRIPTION"].Header.Fields.ContainsFieldList(new string[] { "ADDRESSID", "STARTDATE", "EXPIREDATE", "USERDATE1", "USERDATE2", "NONSUBSCRIBER" })
                            && this.moJetTableinfo["USERFIELDS"].Header.Fields.ContainsFieldList(new string[] { "ADDRESSID", "USERTEXT1", "USERTEXT2", "USERTEXT3", "USERTEXT4", "USERTEXT5", "USERTEXT6", "USERTEXT7", "USERTEXT8", "USERTEXT9", "USERTEXT10", "USERTEXT11", "USERTEXT12", "USERTEXT13", "USERTEXT14", "USERTEXT15", "USERNUMBER1", "USERNUMBER2" }))
                        {
                            // The pseudo-table is added only once, so repeated analysis does not
                            // list it twice, and callers of JetTableinfo see the query alongside
                            // the real tables.
                            if (!hasAplTable)
                            {
                                this.moJetTableinfo.Add(new JetTableInfo(csAPLTableName));
                            }
                            base.Options.JetOptions.JetReaderSourceTable = csAPLTableName;
                            // Each optional table contributes three fragments: select-list fields,
                            // opening parentheses and a LEFT JOIN clause. They stay empty when
                            // that table has no records, so its placeholders vanish and the query
                            // joins only tables with data.
                            string subFields      = "";
                            string subOpen        = "";
                            string subJoin        = "";
                            string userFields     = "";
                            string userOpen       = "";
                            string userJoin       = "";
                            string phoneFields    = "";
                            string phoneOpen      = "";
                            string phoneJoin      = "";
                            string extraFields    = "";
                            string extraOpen      = "";
                            string extraJoin      = "";
                            // Default output names for the user columns; FIELDNAMES entries below
                            // may replace them with custom names, which are quoted so names with
                            // spaces work as aliases.
                            string userText1Alias  = "UserText1";
                            string userText2Alias  = "UserText2";
                            string userText3Alias  = "UserText3";
                            string userText4Alias  = "UserText4";
                            string userText5Alias  = "UserText5";
                            string userText6Alias  = "UserText6";
                            string userText7Alias  = "UserText7";
                            string userText8Alias  = "UserText8";
                            string userText9Alias  = "UserText9";
                            string userText10Alias = "UserText10";
                            string userText11Alias = "UserText11";
                            string userText12Alias = "UserText12";
                            string userText13Alias = "UserText13";
                            string userText14Alias = "UserText14";
                            string userText15Alias = "UserText15";
                            string userNumber1Alias = "UserNumber1";
                            string userNumber2Alias = "UserNumber2";
                            string userDate1Alias   = "UserDate1";
                            string userDate2Alias   = "UserDate2";
                            // Custom names are read only when FIELDNAMES has records and both the
                            // FIELDID and CUSTOMNAME columns.
                            if ((this.moJetTableinfo["FIELDNAMES"].Header.RecordCount > 0) && this.moJetTableinfo["FIELDNAMES"].Header.Fields.ContainsFieldList(new string[] { "FIELDID", "CUSTOMNAME" }))
                            {
                                dsProxy.SelectTable("FIELDNAMES");
                                if (dsProxy.HasErr())
                                {
                                    base.Stats.ErrNo = dsProxy.ErrNo();
                                    base.Stats.ErrMsg = dsProxy.ErrMsg();
                                    return base.Stats.ErrNo;
                                }
                                // Reads FIELDNAMES record by record until NextRecord returns null;
                                // each recognised FIELDID sets one alias, other ids are ignored,
                                // and a repeated id keeps the last name read.
                                for (JetRecord record = dsProxy.NextRecord(); record != null; record = dsProxy.NextRecord())
                                {
                                    // Each case maps one FIELDID value to the alias of one user
                                    // text, number or date column in the query.
                                    switch (record.IntegerValue("FIELDID"))
                                    {
                                        case 0x24:
                                            userText1Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x25:
                                            userText2Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x26:
                                            userText3Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x27:
                                            userText4Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 40:
                                            userText5Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x29:
                                            userText6Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x2a:
                                            userText7Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x2b:
                                            userText8Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x2c:
                                            userText9Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x2d:
                                            userText10Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x2e:
                                            userText11Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x2f:
                                            userText12Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x30:
                                            userText13Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0x31:
                                            userText14Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 50:
                                            userText15Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0xec:
                                            userNumber1Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0xed:
                                            userNumber2Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0xa3:
                                            userDate1Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;

                                        case 0xb0:
                                            userDate2Alias = QuoteIdentifier(record.StringValue("CUSTOMNAME"));
                                            break;
                                    }
                                }
                            }
                            // Primary Address can carry either ADDRESS1 or ADDRESS2, and Secondary
                            // Address carries ADDRESS1, so both output columns later take the
                            // larger of the two field lengths; e.g. lengths 40 and 50 give 50. The
                            // width stays 0 when PRIMARYADDRESS has no records.
                            if ((this.moJetTableinfo["PRIMARYADDRESS"].Header.RecordCount > 0) && this.moJetTableinfo["PRIMARYADDRESS"].Header.Fields.ContainsFieldList(new string[] { "ADDRESS1" }))
                            {
                                maxAddressWidth = this.moJetTableinfo["PRIMARYADDRESS"].Header.Fields["ADDRESS1"].FieldLength;
                            }
                            if ((this.moJetTableinfo["PRIMARYADDRESS"].Header.Fields.ContainsFieldList(new string[] { "ADDRESS2" }) && (this.moJetTableinfo["PRIMARYADDRESS"].Header.RecordCount > 0)) && (this.moJetTableinfo["PRIMARYADDRESS"].Header.Fields["ADDRESS2"].FieldLength > maxAddressWidth))
                            {
                                maxAddressWidth = this.moJetTableinfo["PRIMARYADDRESS"].Header.Fields["ADDRESS2"].FieldLength;
                            }
                            // Subscription fields come through one extra join and parenthesis, and
                            // their two user-date aliases come from FIELDNAMES or the defaults.
                            if (this.moJetTableinfo["SUBSCRIPTION"].Header.RecordCount > 0)
                            {
                                subFields = "sn.StartDate AS SubStart, sn.ExpireDate AS SubExpire, sn.UserDate1 AS %SD1%, sn.UserDate2 AS %SD2%, sn.NonSubscriber AS NonSubscriber, ";
                                subOpen = "(";
                                subJoin = "LEFT JOIN subscription AS sn ON pa.addressid = sn.addressid) ";
                                subFields = subFields.Replace("%SD1%", userDate1Alias).Replace("%SD2%", userDate2Alias);
                            }
                            // All fifteen user text and two user number columns are aliased from
                            // the names gathered above before the fragment goes into the query.
                            if (this.moJetTableinfo["USERFIELDS"].Header.RecordCount > 0)
                            {
                                userFields = "uf.usertext1 AS %UT1%, uf.usertext2 AS %UT2%, uf.usertext3 AS %UT3%, uf.usertext4 AS %UT4%, uf.usertext5 AS %UT5%, uf.usertext6 AS %UT6%, uf.usertext7 AS %UT7%, uf.usertext8 AS %UT8%, uf.usertext9 AS %UT9%, uf.usertext10 AS %UT10%, uf.usertext11 AS %UT11%, uf.usertext12 AS %UT12%, uf.usertext13 AS %UT13%, uf.usertext14 AS %UT14%, uf.usertext15 AS %UT15%, uf.usernumber1 AS %UN1%, uf.usernumber2 AS %UN2%, ";
                                userOpen = "(";
                                userJoin = "LEFT JOIN UserFields AS uf ON pa.AddressID = uf.AddressID) ";
                                userFields = userFields.Replace("%UT1%", userText1Alias).Replace("%UT2%", userText2Alias).Replace("%UT3%", userText3Alias).Replace("%UT4%", userText4Alias).Replace("%UT5%", userText5Alias).Replace("%UT6%", userText6Alias).Replace("%UT7%", userText7Alias).Replace("%UT8%", userText8Alias).Replace("%UT9%", userText9Alias).Replace("%UT10%", userText10Alias).Replace("%UT11%", userText11Alias).Replace("%UT12%", userText12Alias).Replace("%UT13%", userText13Alias).Replace("%UT14%", userText14Alias).Replace("%UT15%", userText15Alias).Replace("%UN1%", userNumber1Alias).Replace("%UN2%", userNumber2Alias);
                            }
                            if (this.moJetTableinfo["PHONENUMBER"].Header.RecordCount > 0)
                            {
                                phoneFields = "pn.phone1 AS Phone1, pt1.name AS Phone1Type, pn.phone2 AS Phone2, pt2.name AS Phone2Type, pn.phone3 AS Phone3, pt3.name AS Phone3Type, pn.email AS Email, pn.web AS Web, ";
                                // Phone data needs four joins, the phone table plus one type
                                // lookup per phone slot, so four parentheses are opened to match
                                // the four closed in phoneJoin.
                                phoneOpen = "((((";
                                phoneJoin = "LEFT JOIN PhoneNumber AS pn ON pa.AddressID = pn.AddressID) LEFT JOIN PhoneTypeLookup AS pt1 ON pn.PhoneType1 = pt1.PhoneTypeID) LEFT JOIN PhoneTypeLookup AS pt2 ON pn.PhoneType2 = pt2.PhoneTypeID) LEFT JOIN PhoneTypeLookup AS pt3 ON pn.PhoneType3 = pt3.PhoneTypeID) ";
                            }
                            // The extra address fields are joined only when USADDRESSEXTRA has
                            // records; this table is not among those required above.
                            if (this.moJetTableinfo["USADDRESSEXTRA"].Header.RecordCount > 0)
                            {
                                extraFields = "ae.Thickness as Thickness, ae.Weight as Weight, ae.WalkSequenceNumber as WalkSequenceNumber, ae.CensusBlkGroup as \"Census Block Group\", ae.CensusTract as \"Census Tract\", ";
                                extraOpen = "(";
                                extraJoin = "LEFT JOIN USAddressExtra AS ae ON pa.AddressID = ae.AddressID) ";
                            }
                            // With only SUBSCRIPTION filled, the FROM clause becomes FROM
                            // ((PrimaryAddress AS pa LEFT JOIN subscription AS sn ON …) LEFT JOIN
                            // CountryLookup …) LEFT JOIN AddressTypeLookup …, keeping each join
                            // nested in parentheses as Jet SQL needs for chained joins, and the sn
                            // fields sit before pa.FirmBundleCopies. The result is written back
                            // into msAPLQuery, so later calls on this instance use the finished
                            // text.
                            this.msAPLQuery = this.msAPLQuery.Replace("%S1%", subFields).Replace("%S2%", subOpen).Replace("%S3%", subJoin).Replace("%U1%", userFields).Replace("%U2%", userOpen).Replace("%U3%", userJoin).Replace("%P1%", phoneFields).Replace("%P2%", phoneOpen).Replace("%P3%", phoneJoin).Replace("%A1%", extraFields).Replace("%A2%", extraOpen).Replace("%A3%", extraJoin);
                        }
                    }
                    // Scores every table when no source table is set yet. Each key is a letter
                    // rank followed by the record count padded to 12 characters, and a table
                    // replaces the current pick only when its key compares greater, so a higher
                    // letter wins regardless of size and equal keys keep the earlier table.
                    if (base.Options.JetOptions.JetReaderSourceTable == null)
                    {
                        Dictionary<string, string> tableRanks = new Dictionary<string, string>();
                        foreach (JetTableInfo tableInfo in this.moJetTableinfo)
                        {
                            bool hasName = false;
                            bool hasCompany = false;
                            bool hasAddress = false;
                            bool hasCity = false;
                            bool hasState = false;
                            bool hasZip = false;
                            // Each field sets at most one flag: the first category, in this order,
                            // whose flag is still false and whose list holds the name. A table
                            // with NAME, ADDRESS and CSZ fields gets hasName, hasAddress and,
                            // through the last-line list, hasCity, hasState and hasZip, which
                            // ranks it Z.
                            foreach (JetField field in tableInfo.Header.Fields)
                            {
                                string fieldName = field.FieldName.Trim().ToUpper();
                                if (!hasName && new HashSet<string>(nameFields).Contains(fieldName))
                                {
                                    hasName = true;
                                }
                                else if (!hasCompany && new HashSet<string>(companyFields).Contains(fieldName))
                                {
                                    hasCompany = true;
                                }
                                else if (!hasAddress && new HashSet<string>(addressFields).Contains(fieldName))
                                {
                                    hasAddress = true;
                                }
                                else if (!hasCity && new HashSet<string>(cityFields).Contains(fieldName))
                                {
                                    hasCity = true;
                                }
                                else if (!hasState && new HashSet<string>(stateFields).Contains(fieldName))
                                {
                                    hasState = true;
                                }
                                else if (!hasZip && new HashSet<string>(zipFields).Contains(fieldName))
                                {
                                    hasZip = true;
                                }
                                else if ((!hasCity || !hasState || !hasZip) && new HashSet<string>(lastLineFields).Contains(fieldName))
                                {
                                    // A combined last-line field counts only while city, state or
                                    // ZIP is still missing, and then marks all three.
                                    hasCity = true;
                                    hasState = true;
                                    hasZip = true;
                                }
                            }
                            // Ranks run from Z, a name plus a full address, down to O, a company
                            // with partial locality and no street address, with A for tables that
                            // match none; the first condition met decides the letter.
                            string rank = "";
                            if (hasName && hasAddress && hasCity && hasState && hasZip)
                            {
                                rank = "Z";
                            }
                            else if (hasCompany && hasAddress && hasCity && hasState && hasZip)
                            {
                                rank = "Y";
                            }
                            else if (hasName && hasAddress && ((hasCity && hasState) || hasZip))
                            {
                                rank = "X";
                            }
                            else if (hasCompany && hasAddress && ((hasCity && hasState) || hasZip))
                            {
                                rank = "W";
                            }
                            else if (hasAddress && hasCity && hasState && hasZip)
                            {
                                rank = "V";
                            }
                            else if (hasAddress && hasCity && hasState && hasZip)
                            {
                                rank = "U";
                            }
                            else if (hasAddress && ((hasCity && hasState) || hasZip))
                            {
                                rank = "T";
                            }
                            else if (hasAddress && ((hasCity && hasState) || hasZip))
                            {
                                rank = "S";
                            }
                            else if (hasName && hasCity && hasState && hasZip)
                            {
                                rank = "R";
                            }
                            else if (hasCompany && hasCity && hasState && hasZip)
                            {
                                rank = "Q";
                            }
                            else if (hasName && ((hasCity && hasState) || hasZip))
                            {
                                rank = "P";
                            }
                            else if (hasCompany && ((hasCity && hasState) || hasZip))
                            {
                                rank = "O";
                            }
                            else
                            {
                                rank = "A";
                            }
                            // Rank Z with 1500 records gives Z followed by eight spaces and 1500.
                            tableRanks[tableInfo.Name] = rank + tableInfo.Header.RecordCount.ToString().PadLeft(12);
                            // On the first table JetReaderSourceTable is still null, so that table
                            // is taken and its key becomes the one to beat.
                            if (string.IsNullOrWhiteSpace(base.Options.JetOptions.JetReaderSourceTable) || (string.Compare(tableRanks[tableInfo.Name], tableRanks[base.Options.JetOptions.JetReaderSourceTable]) > 0))
                            {
                                base.Options.JetOptions.JetReaderSourceTable = tableInfo.Name;
                            }
                        }
                    }
                    // Falls back to the first listed table when none was chosen; an empty table
                    // list leaves the source unset.
                    if (string.IsNullOrWhiteSpace(base.Options.JetOptions.JetReaderSourceTable) && (this.moJetTableinfo.Count > 0))
                    {
                        base.Options.JetOptions.JetReaderSourceTable = this.moJetTableinfo[0].Name;
                    }
                }
                // The pseudo-table is read through the stored query; any other source is opened as
                // a table by name.
                if (base.Options.JetOptions.JetReaderSourceTable == csAPLTableName)
                {
                    dsProxy.SelectQuery(this.msAPLQuery);
                }
                else
                {
                    dsProxy.SelectTable(base.Options.JetOptions.JetReaderSourceTable);
                }
                if (dsProxy.HasErr())
                {
                    base.Stats.ErrNo = dsProxy.ErrNo();
                    base.Stats.ErrMsg = dsProxy.ErrMsg();
                    return base.Stats.ErrNo;
                }
                // The header of the selected table or query supplies the field list, lengths,
                // types, precision and record count used below.
                JetHeader header = dsProxy.GetHeader();
                if (dsProxy.HasErr())
                {
                    base.Stats.ErrNo = dsProxy.ErrNo();
                    base.Stats.ErrMsg = dsProxy.ErrMsg();
                    return base.Stats.ErrNo;
                }
                int index = 0;
                int count = header.Fields.Count;
                // FirstMaxRow is sized for 1024 entries, and RecStats is created for the header's
                // field count before any column data is stored.
                base.Stats.FirstMaxRow = new int[0x400];
                base.Stats.RecStats = new RecordStats(count);
                // Counts, per column, how many records hold a non-blank value, reading 500 records
                // per server call until a chunk is empty or null. SampleOnly skips this full pass
                // and leaves FillCount untouched.
                if (!base.Options.AnalysisOptions.SampleOnly)
                {
                    int chunkSize = 500;
                    for (List<JetRecord> chunk = dsProxy.NextRecordChunk(chunkSize); (chunk != null) && (chunk.Count > 0); chunk = dsProxy.NextRecordChunk(chunkSize))
                    {
                        foreach (JetRecord chunkRecord in chunk)
                        {
                            for (index = 0; index < count; index++)
                            {
                                if (!chunkRecord.IsNullOrWhitespace(index, true))
                                {
                                    base.Stats.RecStats.OutputColumnStats[index].FillCount++;
                                }
                            }
                        }
                    }
                }
                // Widths come from the header's field lengths, except that the query's two address
                // columns take maxAddressWidth. Width and InputWidth start equal; JetToSQLiteWrite
                // later truncates character data only where Width has been made smaller than
                // InputWidth.
                for (index = 0; index < count; index++)
                {
                    if (base.Options.JetOptions.JetReaderSourceTable == csAPLTableName)
                    {
                        if (header.Fields[index].FieldName.ToUpper() == "PRIMARY ADDRESS")
                        {
                            base.Stats.RecStats.OutputColumnStats[index].Width = maxAddressWidth;
                            base.Stats.RecStats.OutputColumnStats[index].InputWidth = maxAddressWidth;
                        }
                        else if (header.Fields[index].FieldName.ToUpper() == "SECONDARY ADDRESS")
                        {
                            base.Stats.RecStats.OutputColumnStats[index].Width = maxAddressWidth;
                            base.Stats.RecStats.OutputColumnStats[index].InputWidth = maxAddressWidth;
                        }
                        else
                        {
                            base.Stats.RecStats.OutputColumnStats[index].Width = header.Fields[index].FieldLength;
                            base.Stats.RecStats.OutputColumnStats[index].InputWidth = header.Fields[index].FieldLength;
                        }
                    }
                    else
                    {
                        base.Stats.RecStats.OutputColumnStats[index].Width = header.Fields[index].FieldLength;
                        base.Stats.RecStats.OutputColumnStats[index].InputWidth = header.Fields[index].FieldLength;
                    }
                    base.Stats.RecStats.OutputColumnStats[index].ColumnName = header.Fields[index].FieldName;
                    base.Stats.RecStats.OutputColumnStats[index].FieldDataType = header.Fields[index].FieldType.toFieldType();
                    base.Stats.RecStats.OutputColumnStats[index].FieldPrecision = header.Fields[index].DecimalPrecision;
                    // Every column gets the header's total record count, which the structure table
                    // later stores as recordcnt.
                    base.Stats.RecStats.OutputColumnStats[index].RecordCount = header.RecordCount;
                }
                // InputColumnStats is rebuilt from clones taken before renaming, so it keeps the
                // server's field names while OutputColumnStats gets names made valid by
                // CreateValidFieldName. OrigColumnName is set first, so both lists carry the
                // original name; JetSampleDataTable names its columns from the input list.
                base.Stats.RecStats.InputColumnStats.Clear();
                foreach (RecordColumnStats columnStats in base.Stats.RecStats.OutputColumnStats)
                {
                    columnStats.OrigColumnName = columnStats.ColumnName;
                    base.Stats.RecStats.InputColumnStats.Add(columnStats.Clone());
                    if (columnStats.ColumnName != null)
                    {
                        columnStats.ColumnName = ConvertBase.CreateValidFieldName(columnStats.ColumnName, base.Options);
                    }
                }
                // Each comma-separated entry has the form
                // name:typeWidth[.precision][:flags[:default]], split into at most four parts so a
                // default value may itself contain colons. Counter:N10.0:N gives type code N,
                // width 10, precision 0 and Numbered; Region:C20::East gives a 20-wide C column
                // defaulting to East.
                if (base.Options.AppendFields.Length > 0)
                {
                    foreach (string appendField in base.Options.AppendFields.Split(",".ToCharArray(), 0x400))
                    {
                        parts = appendField.Split(":".ToCharArray(), 4);
                        // An entry with no colon is ignored without a message; an entry with a
                        // name but no usable width is rejected below.
                        if ((parts != null) && (parts.Length >= 2))
                        {
                            RecordColumnStats newColumn = new RecordColumnStats();
                            newColumn.Appended = true;
                            for (int i = 0; i < parts.Length; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        newColumn.ColumnName = parts[i].Trim();
                                        break;

                                    case 1:
                                        if ((parts[i] != null) && (parts[i].Trim().Length > 0))
                                        {
                                            parts[i] = parts[i].Trim();
                                            string typeCode = "";
                                            // Leading non-digit characters form the type code and
                                            // the rest is the size; with no letters, as in 12, the
                                            // type defaults to C.
                                            while ((parts[i].Length > 0) && !char.IsDigit(parts[i], 0))
                                            {
                                                typeCode = typeCode + parts[i].Substring(0, 1);
                                                parts[i] = parts[i].Remove(0, 1);
                                            }
                                            if (typeCode.Length < 1)
                                            {
                                                typeCode = "C";
                                            }
                                            newColumn.FieldDataType = typeCode.ToFieldType();
                                            if (parts[i].Length > 0)
                                            {
                                                string[] widthParts = parts[i].Split(new char[] { '.' }, 2);
                                                if ((widthParts != null) && (widthParts.Length >= 1))
                                                {
                                                    // Convert.ToInt32 throws on text such as 10x, which
                                                    // lands in the outer catch and fails the whole
                                                    // analysis with error 1.
                                                    newColumn.Width = Convert.ToInt32(widthParts[0]);
                                                    if (widthParts.Length > 1)
                                                    {
                                                        newColumn.FieldPrecision = Convert.ToInt32(widthParts[1]);
                                                    }
                                                }
                                            }
                                        }
                                        break;

                                    case 2:
                                        // Any N in the third part, in either case, marks the
                                        // column for record numbering during the write.
                                        if (parts[i].ToUpper().IndexOf("N") >= 0)
                                        {
                                            newColumn.Numbered = true;
                                        }
                                        break;

                                    case 3:
                                        newColumn.DefaultValue = parts[i];
                                        break;
                                }
                            }
                            // An appended column needs a name and a positive width. A failing
                            // entry appends a message to ErrMsg and sets ErrNo to -1 but does not
                            // stop the analysis, which still returns 0.
                            if ((newColumn.ColumnName.Length > 0) && (newColumn.Width > 0))
                            {
                                base.Stats.RecStats.AddColumn(newColumn, false);
                            }
                            else
                            {
                                base.Stats.ErrMsg = base.Stats.ErrMsg + "Appended column does not meet minimum requirements";
                                base.Stats.ErrNo = -1;
                            }
                        }
                    }
                }
                // Totals are recomputed over all output columns, appended ones included:
                // RecordLengthFound sums the widths and RecordLengthTruncated caps each at 254, so
                // widths 10 and 300 give 310 and 264.
                base.Stats.RecStats.NonemptyColumns = 0;
                base.Stats.RecStats.RecordLengthTruncated = 0;
                base.Stats.RecStats.RecordLengthFound = 0;
                for (index = 1; index <= base.Stats.RecStats.OutputColumnStats.Count; index++)
                {
                    base.Stats.RecStats.NonemptyColumns += base.Stats.RecStats.OutputColumnStats[index - 1].FillCount > 0 ? 1 : 0;
                    base.Stats.RecStats.RecordLengthTruncated += base.Stats.RecStats.OutputColumnStats[index - 1].Width <= 0xfeL ? base.Stats.RecStats.OutputColumnStats[index - 1].Width : 0xfe;
                    base.Stats.RecStats.RecordLengthFound += base.Stats.RecStats.OutputColumnStats[index - 1].Width;
                }
                base.Stats.NumberOfColumns = base.Stats.RecStats.OutputColumnStats.Count;
                // The capped total is used only for DBF output with TruncateData; unless
                // OmitBlankColumns is set, the original column count minus the original non-empty
                // count is then added.
                base.Stats.RecStats.RecordLength = (((base.Options.OutputFileType != FileType.FileTypeCodes.DBF) || !base.Options.DbfOptions.TruncateData) ? base.Stats.RecStats.RecordLengthFound : base.Stats.RecStats.RecordLengthTruncated) + (base.Options.OmitBlankColumns ? 0 : (base.Stats.RecStats.OutputColumnStats.OriginalColumnCount() - base.Stats.RecStats.OutputColumnStats.OriginalNonemptyColumns()));
                ConvertBase.DefaultFieldnames(base.Stats);
                // The report is generated only after the full pass that fills the counts.
                if (!base.Options.AnalysisOptions.SampleOnly)
                {
                    base.Stats.GenerateReport(base.Options);
                }
            }
            catch (Exception exception)
            {
                // Any exception ends the analysis with error 1; Verbose adds the stack trace after
                // a line break.
                base.Stats.ErrMsg = exception.Message;
                if (base.Options.Verbose)
                {
                    base.Stats.ErrMsg += "\r\n" + exception.StackTrace;
                }
                base.Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                // Runs after the catch and after every return inside the try, so the server
                // started above is always stopped.
                this.TerminateJetDataService(ref dsProxy, processId);
            }
            return 0;
        }

        /// <summary>
        /// Writes the source table or query into a SQLite table named sTableName, replacing any
        /// table of that name, using the column layout AnalyzeJet left in Stats.RecStats. It starts
        /// its own server and reads the source again. Returns 0, the server's error number, or 1
        /// after an exception.
        /// </summary>
        public int Jet2SQLite(string sTableName)
        {
            this.Options.OutputFileType = FileType.FileTypeCodes.SQLite;
            // RecordsConverted restarts at 0 here and is counted up by JetToSQLiteWrite for each
            // inserted record.
            base.Stats.RecordsConverted = 0;
            string fileBase = Path.GetFileNameWithoutExtension(base.Options.InputFile).Replace(" ", "_");
            this.msJetWorkspace = fileBase + DateTime.Now.ToString("-yyMMddhhmmssfff");
            int processId = this.StartServer(this.msJetWorkspace, this.miServerStartDelay);
            IJetDataService dsProxy = this.GetJetDataService(this.msJetWorkspace, true);
            // GetJetDataService gives null when the channel cannot be made.
            if (dsProxy == null || dsProxy.HasErr())
            {
                base.Stats.ErrMsg = "Could not create Jet Reader";
                base.Stats.ErrNo = 1;
                // These early exits sit outside the try, so the server is stopped explicitly; with
                // a null proxy TerminateJetDataService falls back to killing the process.
                this.TerminateJetDataService(ref dsProxy, processId);
                return 1;
            }
            dsProxy.OpenReader(base.Options.InputFile);
            if (dsProxy.HasErr())
            {
                base.Stats.ErrNo = dsProxy.ErrNo();
                base.Stats.ErrMsg = dsProxy.ErrMsg();
                this.TerminateJetDataService(ref dsProxy, processId);
                return base.Stats.ErrNo;
            }
            if (base.Options.JetOptions.JetReaderSourceTable == csAPLTableName)
            {
                dsProxy.SelectQuery(this.msAPLQuery);
            }
            else
            {
                dsProxy.SelectTable(base.Options.JetOptions.JetReaderSourceTable);
            }
            if (dsProxy.HasErr())
            {
                base.Stats.ErrNo = dsProxy.ErrNo();
                base.Stats.ErrMsg = dsProxy.ErrMsg();
                this.TerminateJetDataService(ref dsProxy, processId);
                return base.Stats.ErrNo;
            }
            try
            {
                int count = base.Stats.RecStats.OutputColumnStats.Count;
                // With an empty OutputFile nothing is written and the method still returns 0.
                if (base.Options.OutputFile.Length > 0)
                {
                    int column;
                    // Unless blank columns are omitted, a zero-width column is widened to 1 so it
                    // still gets a table column and an insert parameter, with the length and
                    // non-empty totals adjusted to match. Columns left at width 0 are skipped by
                    // every step below.
                    if (!base.Options.OmitBlankColumns)
                    {
                        for (column = 1; column <= count; column++)
                        {
                            if (base.Stats.RecStats.OutputColumnStats[column - 1].Width < 1)
                            {
                                base.Stats.RecStats.OutputColumnStats[column - 1].Width = 1;
                                base.Stats.RecStats.RecordLengthFound++;
                                base.Stats.RecStats.NonemptyColumns++;
                            }
                        }
                    }
                    using (SQLiteConnection connection = ConvertBase.OpenConnection(base.Options.OutputFile))
                    {
                        int fIndex = 1;
                        using (SQLiteCommand command = new SQLiteCommand(connection))
                        {
                            // SQLite applies page_size only before the database holds content, or
                            // at a later VACUUM, so this setting takes effect for a new output
                            // file.
                            command.CommandText = "PRAGMA page_size = 32768";
                            command.ExecuteNonQuery();
                            // Any existing table of the target name is dropped first, so this
                            // method always builds the table afresh.
                            command.CommandText = "DROP TABLE IF EXISTS " + QuoteIdentifier(sTableName);
                            command.ExecuteNonQuery();
                            // The optional structure table is named after the target with a .s
                            // suffix, e.g. Contacts.s, quoted because of the dot, and receives one
                            // row per written column.
                            if (base.Options.SQLiteOptions.CreateSQLiteStructureTable)
                            {
                                command.CommandText = "DROP TABLE IF EXISTS " + QuoteIdentifier(sTableName + ".s");
                                command.ExecuteNonQuery();
                                command.CommandText = "CREATE TABLE " + QuoteIdentifier(sTableName + ".s") + " (columnpos INTEGER, columnname TEXT, origname TEXT, columntype TEXT, xbasetype TEXT, length INTEGER, precision INTEGER, fillcnt INTEGER, recordcnt INTEGER)";
                                command.ExecuteNonQuery();
                            }
                            int totalWidth = 0;
                            string cmdText = "CREATE TABLE " + QuoteIdentifier(sTableName) + " (";
                            using (SQLiteCommand command2 = new SQLiteCommand(connection))
                            {
                                // Nine positional parameters, in the column order of this INSERT,
                                // are reused for every structure row.
                                string structureSql = "INSERT INTO " + QuoteIdentifier(sTableName + ".s") + " (columnpos, columnname, origname, columntype, xbasetype, length, precision, fillcnt, recordcnt) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";
                                command2.CommandText = structureSql;
                                SQLiteParameter parameter1 = command2.CreateParameter();
                                SQLiteParameter parameter2 = command2.CreateParameter();
                                SQLiteParameter parameter3 = command2.CreateParameter();
                                SQLiteParameter parameter4 = command2.CreateParameter();
                                SQLiteParameter parameter5 = command2.CreateParameter();
                                SQLiteParameter parameter6 = command2.CreateParameter();
                                SQLiteParameter parameter7 = command2.CreateParameter();
                                SQLiteParameter parameter8 = command2.CreateParameter();
                                SQLiteParameter parameter9 = command2.CreateParameter();
                                command2.Parameters.Add(parameter1);
                                command2.Parameters.Add(parameter2);
                                command2.Parameters.Add(parameter3);
                                command2.Parameters.Add(parameter4);
                                command2.Parameters.Add(parameter5);
                                command2.Parameters.Add(parameter6);
                                command2.Parameters.Add(parameter7);
                                command2.Parameters.Add(parameter8);
                                command2.Parameters.Add(parameter9);
                                fIndex = 1;
                                totalWidth = 1;
                                // Walks the output columns in order. Columns with Width 0 get
                                // neither a CREATE TABLE entry nor a structure row, but fIndex
                                // still advances, so columnpos keeps the 1-based output position
                                // and can have gaps.
                                while (fIndex <= count)
                                {
                                    if (base.Stats.RecStats.OutputColumnStats[fIndex - 1].Width > 0)
                                    {
                                        // The comma goes before every column except the first,
                                        // detected by the text still ending in the opening
                                        // parenthesis.
                                        if (!cmdText.EndsWith("("))
                                        {
                                            cmdText = cmdText + ", ";
                                        }
                                        // Integer becomes INTEGER, or INTEGER PRIMARY KEY for the
                                        // key column, with AUTOINCREMENT when that option is on;
                                        // Boolean is stored as INTEGER; Numeric, Double and Float
                                        // as REAL; every other type as TEXT. Double quotes are
                                        // removed from each name before it is wrapped in quotes.
                                        switch (base.Stats.RecStats.OutputColumnStats[fIndex - 1].FieldDataType)
                                        {
                                            case FieldType.Integer:
                                                if (base.Stats.RecStats.OutputColumnStats[fIndex - 1].IntegerPrimaryKey)
                                                {
                                                    if (base.Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey)
                                                    {
                                                        cmdText = cmdText + "\"" + base.Stats.RecStats.OutputColumnStats[fIndex - 1].ColumnName.Replace("\"", "") + "\" INTEGER PRIMARY KEY AUTOINCREMENT";
                                                        break;
                                                    }
                                                    cmdText = cmdText + "\"" + base.Stats.RecStats.OutputColumnStats[fIndex - 1].ColumnName.Replace("\"", "") + "\" INTEGER PRIMARY KEY";
                                                    break;
                                                }
                                                cmdText = cmdText + "\"" + base.Stats.RecStats.OutputColumnStats[fIndex - 1].ColumnName.Replace("\"", "") + "\" INTEGER";
                                                break;

                                            case FieldType.Boolean:
                                                cmdText = cmdText + "\"" + base.Stats.RecStats.OutputColumnStats[fIndex - 1].ColumnName.Replace("\"", "") + "\" INTEGER";
                                                break;

                                            case FieldType.Numeric:
                                            case FieldType.Double:
                                            case FieldType.Float:
                                                cmdText = cmdText + "\"" + base.Stats.RecStats.OutputColumnStats[fIndex - 1].ColumnName.Replace("\"", "") + "\" REAL";
                                                break;

                                            default:
                                                cmdText = cmdText + "\"" + base.Stats.RecStats.OutputColumnStats[fIndex - 1].ColumnName.Replace("\"", "") + "\" TEXT";
                                                break;
                                        }
                                        // columnname and origname both receive the output column
                                        // name with double quotes removed.
                                        parameter1.Value = fIndex.ToString();
                                        parameter2.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].ColumnName.Replace("\"", "");
                                        parameter3.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].ColumnName.Replace("\"", "");
                                        if (base.Stats.RecStats.OutputColumnStats[fIndex - 1].InputPosition >= 0)
                                        {
                                            parameter4.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].FieldDataType.SqlTypeName();
                                            parameter5.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].FieldDataType.ToChar().ToString();
                                            parameter7.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].FieldPrecision;
                                        }
                                        else
                                        {
                                            parameter4.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].FieldDataType.SqlTypeName();
                                            parameter5.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].FieldDataType.ToChar().ToString();
                                            parameter7.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].FieldPrecision;
                                        }
                                        parameter6.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].Width.ToString();
                                        parameter8.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].FillCount.ToString();
                                        parameter9.Value = base.Stats.RecStats.OutputColumnStats[fIndex - 1].RecordCount.ToString();
                                        // Parameters are filled for every written column, but a
                                        // structure row is inserted only when the structure table
                                        // was created.
                                        if (base.Options.SQLiteOptions.CreateSQLiteStructureTable)
                                        {
                                            command2.ExecuteNonQuery();
                                        }
                                    }
                                    totalWidth += base.Stats.RecStats.OutputColumnStats[fIndex++ - 1].Width;
                                }
                            }
                            // The closing parenthesis completes the CREATE TABLE; this connection
                            // is then closed and JetToSQLiteWrite opens its own for the inserts.
                            command.CommandText = cmdText + ")";
                            command.ExecuteNonQuery();
                        }
                    }
                    this.JetToSQLiteWrite(ref dsProxy, sTableName, count);
                }
            }
            catch (Exception exception)
            {
                base.Stats.ErrMsg = exception.Message;
                if (base.Options.Verbose)
                {
                    base.Stats.ErrMsg += "\r\n" + exception.StackTrace;
                }
                base.Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                this.TerminateJetDataService(ref dsProxy, processId);
            }
            return 0;
        }

        /// <summary>
        /// Adds the source records to an existing SQLite table once ValidateSQLiteAppendStructure
        /// confirms it matches the analysed columns; a mismatch throws and is reported as error 1.
        /// Unlike Jet2SQLite it neither drops nor creates tables, and before writing it lets
        /// numbered columns continue from the table's current maximum. Setup failures stop the
        /// server explicitly, as they occur outside the try.
        /// </summary>
        public int JetAppendToSQLite(string sTableName)
        {
            this.Options.OutputFileType = FileType.FileTypeCodes.SQLite;
            base.Stats.RecordsConverted = 0;
            string fileBase = Path.GetFileNameWithoutExtension(base.Options.InputFile).Replace(" ", "_");
            this.msJetWorkspace = fileBase + DateTime.Now.ToString("-yyMMddhhmmssfff");
            int processId = this.StartServer(this.msJetWorkspace, this.miServerStartDelay);
            IJetDataService dsProxy = this.GetJetDataService(this.msJetWorkspace, true);
            // GetJetDataService gives null when the channel cannot be made.
            if (dsProxy == null || dsProxy.HasErr())
            {
                base.Stats.ErrMsg = "Could not create Jet Reader";
                base.Stats.ErrNo = 1;
                this.TerminateJetDataService(ref dsProxy, processId);
                return 1;
            }
            dsProxy.OpenReader(base.Options.InputFile);
            if (dsProxy.HasErr())
            {
                base.Stats.ErrNo = dsProxy.ErrNo();
                base.Stats.ErrMsg = dsProxy.ErrMsg();
                this.TerminateJetDataService(ref dsProxy, processId);
                return base.Stats.ErrNo;
            }
            if (base.Options.JetOptions.JetReaderSourceTable == csAPLTableName)
            {
                dsProxy.SelectQuery(this.msAPLQuery);
            }
            else
            {
                dsProxy.SelectTable(base.Options.JetOptions.JetReaderSourceTable);
            }
            if (dsProxy.HasErr())
            {
                base.Stats.ErrNo = dsProxy.ErrNo();
                base.Stats.ErrMsg = dsProxy.ErrMsg();
                this.TerminateJetDataService(ref dsProxy, processId);
                return base.Stats.ErrNo;
            }
            try
            {
                int count = base.Stats.RecStats.OutputColumnStats.Count;
                if (base.Options.OutputFile.Length > 0)
                {
                    if (!base.Options.OmitBlankColumns)
                    {
                        for (int i = 1; i <= count; i++)
                        {
                            if (base.Stats.RecStats.OutputColumnStats[i - 1].Width < 1)
                            {
                                base.Stats.RecStats.OutputColumnStats[i - 1].Width = 1;
                                base.Stats.RecStats.RecordLengthFound++;
                                base.Stats.RecStats.NonemptyColumns++;
                            }
                        }
                    }

                    // Only a stored maximum of at least startNumber, that is 1, is carried into
                    // LastNumberedVal.
                    int startNumber = 1;
                    using (SQLiteConnection connection = ConvertBase.OpenConnection(base.Options.OutputFile))
                    {
                        int column = 1;
                        if (!ConvertBase.ValidateSQLiteAppendStructure(base.Options, base.Stats, sTableName, count))
                        {
                            throw new Exception("Input file structure does not match existing database structure.");
                        }
                        for (column = 1; column <= count; column++)
                        {
                            if (base.Stats.RecStats.OutputColumnStats[column - 1].Width <= 0)
                            {
                                continue;
                            }
                            // Only two kinds of column are looked up: an integer primary key when
                            // auto-increment is enabled, and a numbered column that is not an
                            // integer primary key; all others go on to the next column.
                            if ((!base.Options.SQLiteOptions.SQLiteAutoIncrementPrimaryKey || !base.Stats.RecStats.OutputColumnStats[column - 1].IntegerPrimaryKey) && (base.Stats.RecStats.OutputColumnStats[column - 1].IntegerPrimaryKey || !base.Stats.RecStats.OutputColumnStats[column - 1].Numbered))
                            {
                                continue;
                            }
                            using (SQLiteCommand command = new SQLiteCommand("SELECT ifnull(max(\"" + base.Stats.RecStats.OutputColumnStats[column - 1].ColumnName.Replace("\"", "") + "\"), 0) FROM " + QuoteIdentifier(sTableName), connection))
                            {
                                // New numbering continues after the largest value already stored.
                                // For example, a stored maximum of 120 gives 121 for the first new
                                // record. A maximum of 0 (an empty table) leaves LastNumberedVal
                                // unchanged, so numbering then starts from the record number alone.
                                int maxValue = Convert.ToInt32(command.ExecuteScalar());
                                if (maxValue >= startNumber)
                                {
                                    base.Stats.RecStats.OutputColumnStats[column - 1].LastNumberedVal = maxValue;
                                }
                            }
                        }
                    }
                    this.JetToSQLiteWrite(ref dsProxy, sTableName, count);
                }
            }
            catch (Exception exception)
            {
                base.Stats.ErrMsg = exception.Message;
                if (base.Options.Verbose)
                {
                    base.Stats.ErrMsg += "\r\n" + exception.StackTrace;
                }
                base.Stats.ErrNo = 1;
                return 1;
            }
            finally
            {
                this.TerminateJetDataService(ref dsProxy, processId);
            }
            return 0;
        }

        /// <summary>
        /// Inserts every source record into sTableName through one parameterised INSERT inside a
        /// single transaction. Only columns with positive width get a placeholder and a parameter,
        /// in output order. Records whose source values are all blank are skipped. Exceptions are
        /// not caught here; they reach the calling method's catch, and the uncommitted transaction
        /// is discarded when disposed. Returns 0 whenever it returns normally.
        /// </summary>
        private int JetToSQLiteWrite(ref IJetDataService oJet, string sTableName, int iNumOutputCols)
        {
            int column = 0;
            using (SQLiteConnection connection = ConvertBase.OpenConnection(base.Options.OutputFile))
            {
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    SQLiteParameter[] parameters;
                    using (SQLiteCommand command = new SQLiteCommand(connection))
                    {
                        string insertSql = "INSERT INTO " + QuoteIdentifier(sTableName) + " (";
                        string valuesSql = "";
                        for (column = 1; column <= iNumOutputCols; column++)
                        {
                            if (base.Stats.RecStats.OutputColumnStats[column - 1].Width > 0)
                            {
                                if (!insertSql.EndsWith("("))
                                {
                                    insertSql = insertSql + ", ";
                                    valuesSql = valuesSql + ", ";
                                }
                                insertSql = insertSql + "\"" + base.Stats.RecStats.OutputColumnStats[column - 1].ColumnName.Replace("\"", "") + "\"";
                                // Character columns narrowed below their source width are cut in
                                // SQL: Width 30 with InputWidth 50 gives substr(?, 1, 30). Other
                                // types and columns that are not narrowed bind the value
                                // unchanged.
                                if ((base.Stats.RecStats.OutputColumnStats[column - 1].Width < base.Stats.RecStats.OutputColumnStats[column - 1].InputWidth) && (base.Stats.RecStats.OutputColumnStats[column - 1].FieldDataType == FieldType.Character))
                                {
                                    valuesSql = valuesSql + "substr(?, 1, " + base.Stats.RecStats.OutputColumnStats[column - 1].Width.ToString() + ")";
                                    continue;
                                }
                                valuesSql += "?";
                            }
                        }
                        insertSql = insertSql + ") VALUES (" + valuesSql + ")";
                        command.CommandText = insertSql;
                        int parameterCount = 0;
                        // The parameter count equals the number of placeholders built above, since
                        // both loops count the same positive-width columns.
                        for (column = 1; column <= iNumOutputCols; column++)
                        {
                            if (base.Stats.RecStats.OutputColumnStats[column - 1].Width > 0)
                            {
                                parameterCount++;
                            }
                        }
                        parameters = new SQLiteParameter[parameterCount];
                        for (column = 0; column < parameterCount; column++)
                        {
                            parameters[column] = new SQLiteParameter();
                        }
                        command.Parameters.AddRange(parameters);
                        column = 1;
                        int skippedCount = 0;
                        int recordNumber = 0;
                        // Records are fetched 1000 at a time until the server returns an empty or
                        // null chunk.
                        int chunkSize = 1000;
                        for (List<JetRecord> chunk = oJet.NextRecordChunk(chunkSize); (chunk != null) && (chunk.Count > 0); chunk = oJet.NextRecordChunk(chunkSize))
                        {
                            foreach (JetRecord record in chunk)
                            {
                                bool isEmpty = true;
                                // recordNumber counts every record read, skipped ones included,
                                // and numbered columns are derived from it, so a skipped record
                                // leaves its number unused.
                                recordNumber++;
                                // parameterIndex advances only for positive-width columns, keeping
                                // each value aligned with its placeholder.
                                int parameterIndex = 0;
                                for (int i = 0; i < iNumOutputCols; i++)
                                {
                                    object value = null;
                                    int inputPosition = base.Stats.RecStats.OutputColumnStats[i].InputPosition;
                                    if (base.Stats.RecStats.OutputColumnStats[i].Width <= 0)
                                    {
                                        continue;
                                    }
                                    // Columns with a source position read the value through the
                                    // accessor that matches the analysed type; a read that throws
                                    // gives null, and ToSQLiteFieldType then converts the value
                                    // for storage.
                                    if (inputPosition >= 0)
                                    {
                                        try
                                        {
                                            switch (base.Stats.RecStats.OutputColumnStats[i].FieldDataType)
                                            {
                                                case FieldType.Integer:
                                                    value = record.IntegerValue(inputPosition);
                                                    break;

                                                case FieldType.Boolean:
                                                    value = record.BooleanValue(inputPosition);
                                                    break;

                                                case FieldType.Numeric:
                                                case FieldType.Double:
                                                case FieldType.Float:
                                                    value = record.NumberValue(inputPosition);
                                                    break;

                                                case FieldType.Date:
                                                case FieldType.DateTime:
                                                    value = record.DateValue(inputPosition);
                                                    break;

                                                case FieldType.Character:
                                                    value = record.Value(inputPosition);
                                                    break;

                                                default:
                                                    value = record.Value(inputPosition);
                                                    break;
                                            }
                                        }
                                        catch
                                        {
                                            value = null;
                                        }
                                        value = ConvertBase.ToSQLiteFieldType(value, base.Stats.RecStats.OutputColumnStats[i].FieldDataType, 0L);
                                        // Only source values decide emptiness: a record whose
                                        // source fields are all null or empty is skipped even when
                                        // appended columns would supply values.
                                        if ((isEmpty && (value != null)) && (value.ToString().Length > 0))
                                        {
                                            isEmpty = false;
                                        }
                                    }
                                    else if (base.Stats.RecStats.OutputColumnStats[i].Appended && (base.Stats.RecStats.OutputColumnStats[i].Numbered || ((base.Stats.RecStats.OutputColumnStats[i].DefaultValue != null) && (base.Stats.RecStats.OutputColumnStats[i].DefaultValue.Length > 0))))
                                    {
                                        // A numbered appended column yields recordNumber plus
                                        // LastNumberedVal, typed to the column: with
                                        // LastNumberedVal 120, the third record gives 123 as an
                                        // integer, 123.0 as a double, or "123" as text.
                                        if (base.Stats.RecStats.OutputColumnStats[i].Numbered)
                                        {
                                            if (recordNumber == 0)
                                            {
                                                recordNumber++;
                                            }
                                            switch (base.Stats.RecStats.OutputColumnStats[i].FieldDataType)
                                            {
                                                case FieldType.Integer:
                                                    value = recordNumber + base.Stats.RecStats.OutputColumnStats[i].LastNumberedVal;
                                                    break;

                                                case FieldType.Numeric:
                                                case FieldType.Double:
                                                case FieldType.Float:
                                                    value = (double)(recordNumber + base.Stats.RecStats.OutputColumnStats[i].LastNumberedVal);
                                                    break;

                                                default:
                                                    value = (recordNumber + base.Stats.RecStats.OutputColumnStats[i].LastNumberedVal).ToString();
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // A default value longer than the column is cut to
                                            // Width characters; Northeast in a width-5 column is
                                            // stored as North.
                                            value = base.Stats.RecStats.OutputColumnStats[i].DefaultValue;
                                            if (base.Stats.RecStats.OutputColumnStats[i].DefaultValue.Length > base.Stats.RecStats.OutputColumnStats[i].Width)
                                            {
                                                value = base.Stats.RecStats.OutputColumnStats[i].DefaultValue.Substring(0, base.Stats.RecStats.OutputColumnStats[i].Width);
                                            }
                                        }
                                    }
                                    // Columns that matched neither branch, such as appended
                                    // columns with no numbering and no default, bind null.
                                    parameters[parameterIndex].Value = value;
                                    parameterIndex++;
                                }
                                if (!isEmpty)
                                {
                                    // Last-line and ZIP parsing rework the parameter array in
                                    // place before the insert, and only for records that will be
                                    // written.
                                    if (base.Options.LastLineOptions.ParseCSZFields)
                                    {
                                        ConvertBase.ParseCSZField(base.Options, ref parameters);
                                    }
                                    if (base.Options.LastLineOptions.ParseZipFields)
                                    {
                                        ConvertBase.ParseZipField(base.Options, ref parameters);
                                    }
                                    command.ExecuteNonQuery();
                                    OutputStats outputStats = base.Stats;
                                    int converted = outputStats.RecordsConverted;
                                    outputStats.RecordsConverted = converted + 1;
                                    // After each insert every parameter value is reset to an empty
                                    // string before the next record is bound.
                                    for (column = 1; column <= parameterCount; column++)
                                    {
                                        parameters[column - 1].Value = "";
                                    }
                                }
                                else
                                {
                                    skippedCount++;
                                }
                            }
                        }
                    }
                    // The commit covers every inserted record; an exception before it leaves none
                    // of this call's records in the table.
                    transaction.Commit();
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns sample source values in a DataTable of string columns named from
        /// InputColumnStats, so AnalyzeJet must have run first. It starts its own server and
        /// requests a single chunk of SampleRecords records. On any failure the columns stay, the
        /// table has no rows, and the error is in Stats.
        /// </summary>
        public DataTable JetSampleDataTable(int SampleRecords)
        {
            DataTable table = new DataTable();
            table.Columns.Clear();
            foreach (RecordColumnStats columnStats in base.Stats.RecStats.InputColumnStats)
            {
                table.Columns.Add(columnStats.ColumnName, typeof(string));
            }
            string fileBase = Path.GetFileNameWithoutExtension(base.Options.InputFile).Replace(" ", "_");
            this.msJetWorkspace = fileBase + DateTime.Now.ToString("-yyMMddhhmmssfff");
            int processId = this.StartServer(this.msJetWorkspace, this.miServerStartDelay);
            IJetDataService dsProxy = this.GetJetDataService(this.msJetWorkspace, true);
            try
            {
                // A null proxy makes this call throw, which the catch turns into an empty table
                // with error 1.
                if (dsProxy.HasErr())
                {
                    base.Stats.ErrMsg = "Could not create Jet Reader";
                    base.Stats.ErrNo = 1;
                    return table;
                }
                dsProxy.OpenReader(base.Options.InputFile);
                if (dsProxy.HasErr())
                {
                    base.Stats.ErrNo = dsProxy.ErrNo();
                    base.Stats.ErrMsg = dsProxy.ErrMsg();
                    return table;
                }
                if (base.Options.JetOptions.JetReaderSourceTable == csAPLTableName)
                {
                    dsProxy.SelectQuery(this.msAPLQuery);
                }
                else
                {
                    dsProxy.SelectTable(base.Options.JetOptions.JetReaderSourceTable);
                }
                if (dsProxy.HasErr())
                {
                    base.Stats.ErrNo = dsProxy.ErrNo();
                    base.Stats.ErrMsg = dsProxy.ErrMsg();
                    return table;
                }
                // Values are taken by position, so table column i shows field i of each record, up
                // to the table's column count.
                foreach (JetRecord record in dsProxy.NextRecordChunk(SampleRecords))
                {
                    DataRow row = table.NewRow();
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        row[i] = record.Value(i);
                    }
                    table.Rows.Add(row);
                }
            }
            catch (Exception exception)
            {
                base.Stats.ErrMsg = exception.Message;
                if (base.Options.Verbose)
                {
                    base.Stats.ErrMsg += "\r\n" + exception.StackTrace;
                }
                base.Stats.ErrNo = 1;
                // Rows already added are removed, so a failed sample never returns partial data.
                table.Rows.Clear();
                return table;
            }
            finally
            {
                this.TerminateJetDataService(ref dsProxy, processId);
            }
            return table;
        }

        /// <summary>
        /// Runs the header signature check: 0 for a match, 1 for a mismatch, -2 for an unreadable
        /// file.
        /// </summary>
        public int ValidateBasicStructure() => 
            JetValidate(this.Options);

        /// <summary>
        /// This input type has no parameters to determine, so the step reports success at once.
        /// </summary>
        public int DetermineParameters() => 
            0;

        /// <summary>
        /// Analysis runs through AnalyzeJet, which also sets the source table and column layout
        /// that ConvertFile and AppendData rely on.
        /// </summary>
        public int AnalyzeContents() =>
            this.AnalyzeJet();

        /// <summary>
        /// Only SQLite output is produced, into the table named by SQLiteOptions.TableName; any
        /// other output type throws NotSupportedException.
        /// </summary>
        public int ConvertFile()
        {
            if (base.Options.OutputFileType == FileType.FileTypeCodes.SQLite)
            {
                return this.Jet2SQLite(base.Options.SQLiteOptions.TableName);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Appending is supported only for SQLite output; any other output type throws
        /// NotSupportedException.
        /// </summary>
        public int AppendData()
        {
            if (base.Options.OutputFileType == FileType.FileTypeCodes.SQLite)
            {
                return this.JetAppendToSQLite(base.Options.SQLiteOptions.TableName);
            }
            throw new NotSupportedException();
        }

    }
}
