// Stand-in for the remote A-Qua web service (stubs/AQuaServer); not the real service.
// SOAP 1.1, document/literal wrapped, namespace http://ws.sollevo.com/A-Qua/Remote: each request
// element is named after the operation and holds one element per parameter; each reply is
// <OperationResponse><OperationResult> with AppError, SessionKey and Value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace AQuaServer
{
    internal sealed class SoapService
    {
        internal const string Ns = "http://ws.sollevo.com/A-Qua/Remote";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly DataStore _store;

        public SoapService(DataStore store)
        {
            _store = store;
        }

        public void Handle(HttpListenerContext ctx)
        {
            if (ctx.Request.HttpMethod != "POST")
            {
                StandInServer.Reply(ctx, 405, "text/plain", Encoding.UTF8.GetBytes("Remote.asmx takes SOAP 1.1 POST requests."));
                return;
            }
            string operation = "";
            try
            {
                var envelope = new XmlDocument();
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    envelope.LoadXml(reader.ReadToEnd());
                var ns = new XmlNamespaceManager(envelope.NameTable);
                ns.AddNamespace("soap", SoapNs);
                XmlElement request = null;
                foreach (XmlNode node in envelope.SelectSingleNode("/soap:Envelope/soap:Body", ns).ChildNodes)
                    if (node is XmlElement)
                    {
                        request = (XmlElement)node;
                        break;
                    }
                if (request == null || request.NamespaceURI != Ns)
                    throw new ArgumentException("The SOAP body holds no request of namespace " + Ns + ".");
                operation = request.LocalName;
                string result = Dispatch(operation, new Args(request));
                Send(ctx, 200, "<" + operation + "Response xmlns=\"" + Ns + "\"><" + operation + "Result>" + result
                    + "</" + operation + "Result></" + operation + "Response>");
            }
            catch (Exception ex)
            {
                Send(ctx, 500, "<soap:Fault><faultcode>soap:" + (ex is NotSupportedException || ex is ArgumentException ? "Client" : "Server")
                    + "</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>");
            }
        }

        private static void Send(HttpListenerContext ctx, int status, string body)
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs
                + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>"
                + body + "</soap:Body></soap:Envelope>";
            StandInServer.Reply(ctx, status, "text/xml; charset=utf-8", new UTF8Encoding(false).GetBytes(xml));
        }

        /// <summary>Runs one operation; an AppErrorException becomes the reply's AppError.</summary>
        private string Dispatch(string operation, Args a)
        {
            try
            {
                return Run(operation, a);
            }
            catch (AppErrorException ex)
            {
                // A login reply always carries its (empty) URLs, as the client reads them.
                return Error(ex.Number, ex.Message) + (operation.StartsWith("Login") ? "<AppURL><Service></Service><AppRoot></AppRoot></AppURL>" : "");
            }
        }

        private string Run(string op, Args a)
        {
            switch (op)
            {
                // login and session
                case "Login":
                    return LoginReply(_store.Login(a.S("UserName"), a.S("Password")), a.S("UserName"), false);
                case "Login2":
                    return LoginReply(_store.Login(a.S("UserName"), a.S("Password")), a.S("UserName"), true);
                case "Logout":
                    _store.Logout(a.S("UserName"), a.S("SessionKey"));
                    return Ok("", Str(a.S("UserName") + " logged out."));
                case "TouchSession":
                    return Ok(_store.CheckSession(a.S("UserName"), a.S("SessionKey")), "<Value>" + DataStore.SessionMinutes + "</Value>");
                case "ChangePassword":
                    return Ok(_store.ChangePassword(a.S("UserName"), a.S("SessionKey"), a.S("OldPassword"), a.S("NewPassword")), "<Value>0</Value>");
                case "ForceLogout":
                    return Ok("", "<Value>" + _store.ForceLogout(a.S("UserName"), a.S("Password")) + "</Value>");
                case "GetCustomerIdAccountManagement":
                    return Ok(_store.CheckSession(a.S("UserName"), a.S("SessionKey")), Str(_store.CompanyId(a.S("UserName")).ToString()));

                // product keys: this stand-in is no licence server and refuses every key
                case "ValidateProductKey":
                    throw new AppErrorException(65020, "Product key " + a.S("ProductKey") + " is not valid for account " + a.S("AccountCode") + ".");
                case "CheckProductKey":
                    _store.CheckSession(a.S("UserName"), a.S("SessionKey"));
                    throw new AppErrorException(65021, "Product key " + a.S("ProductKey") + " is not valid.");
                case "CheckProductKey2":
                    _store.CheckSession(a.S("UserName"), a.S("SessionKey"));
                    throw new AppErrorException(65021, "Product key " + a.S("ProductKey") + " is not valid for " + a.S("Application") + ".");

                // jobs
                case "GetSchema":
                    return Ok(Session(a), Xml(_store.Schema(a.S("SchemaName"))));
                case "GetJob":
                    return Ok(Session(a), Xml(_store.GetJob(a.S("UserName"), a.I("JobID"), null)));
                case "GetJobPart":
                    return Ok(Session(a), Xml(_store.GetJob(a.S("UserName"), a.I("JobID"), a.S("JobPart"))));
                case "SaveJob":
                    return Ok(Session(a), Xml(_store.SaveJob(a.S("UserName"), a.E("Job"))));

                // transfers
                case "GetUploadToken":
                    return Ok(Session(a), Str(_store.UploadToken(a.S("UserName"), a.I("JobID"), a.I("FileID"), null, null)));
                case "GetUploadTokenWithKey":
                    return Ok(Session(a), Str(_store.UploadToken(a.S("UserName"), a.I("JobID"), a.I("FileID"), a.S("JobKey"), null)));
                case "GetUploadTokenWithKey2":
                    return Ok(Session(a), Str(_store.UploadToken(a.S("UserName"), a.I("JobID"), a.I("FileID"), a.S("JobKey"), a.S("EncryptedKey"))));
                case "GetDownloadToken":
                    return Ok(Session(a), Str(_store.DownloadToken(a.S("UserName"), a.I("JobID"), null)));
                case "GetDownloadTokenWithKey":
                    return Ok(Session(a), Str(_store.DownloadToken(a.S("UserName"), a.I("JobID"), a.S("JobKey"))));
                case "GetResourceFilesList":
                    return Ok(Session(a), Xml(_store.ResourceFilesList()));
                case "GetResourceFileToken":
                    return Ok(Session(a), Str(_store.ResourceFileToken(a.S("ResourceName"), a.S("ResourceVersion"), a.S("ResourceHash"))));

                // lookups
                case "FindMailfacility":
                    return Ok(Session(a), Xml(_store.FindMailfacility(a.S("EntryZIP"), a.S("EntryCity"),
                        new[] { a.B("NDC"), a.B("ADC"), a.B("SCF"), a.B("DDU"), a.B("Other") })));
                case "ValidateMailfacilityList":
                    return Ok(Session(a), Xml(_store.ValidateMailfacilityList(a.S("MailfacilityList"))));
                case "GetMailfacilityInfo":
                    return Ok(Session(a), Xml(_store.MailfacilityInfo(a.I("MailfacilityID"), a.I("MailfacilitydiscountID"))));
                case "FindPAF":
                    return Ok(Session(a), Xml(_store.FindPAF(a.I("PDocID"), a.I("ListID"), a.S("PAFType"), a.B("Active"), a.I("OwnerID"), null, a.S("PAFName"), a.S("ListName"))));
                case "FindPAF2":
                    return Ok(Session(a), Xml(_store.FindPAF(a.I("PDocID"), a.I("ListID"), a.S("PAFType"), a.B("Active"), 0, a.S("PAFCompany"), a.S("PAFName"), a.S("ListName"))));
                case "GetFlatPAFAccountManagement":
                    return Ok(Session(a), Xml(_store.FlatPAF(a.I("PDocID"))));
                case "GetPaymentOptions":
                    return Ok(Session(a), Xml(_store.PaymentOptions()));
                case "CalculateIMServiceType":
                    return Ok(Session(a), Str(_store.IMServiceType(a.S("MailClass"), a.I("AddressCorrectionTypeID"), a.S("ImbLevel"), a.B("Tracing"))));
                case "GetCommonListItems":
                    return Ok(Session(a), Xml(_store.CommonLists()));
                default:
                    throw new NotSupportedException("Remote.asmx has no operation " + op + ".");
            }
        }

        private string Session(Args a)
        {
            return _store.CheckSession(a.S("UserName"), a.S("SessionKey"));
        }

        private string LoginReply(string session, string user, bool second)
        {
            var sb = new StringBuilder();
            sb.Append(AppError(0, "")).Append("<SessionKey>").Append(session).Append("</SessionKey>");
            sb.Append("<AppURL><Service></Service><AppRoot></AppRoot></AppURL><AppMessages>");
            foreach (XmlElement m in _store.Messages(user))
            {
                if (!second)
                {
                    sb.Append("<AppMessage><Message>").Append(SecurityElement.Escape(m["Text"].InnerText)).Append("</Message></AppMessage>");
                    continue;
                }
                XmlElement data = m["MessageData"];
                sb.Append("<AppMessage2><MessageID>").Append(m.GetAttribute("id")).Append("</MessageID><MessageType>")
                    .Append(m.GetAttribute("type")).Append("</MessageType><Message>")
                    .Append(SecurityElement.Escape(m["Text"].InnerText)).Append("</Message><MessageData>")
                    .Append(data == null ? "" : SecurityElement.Escape(data.OuterXml)).Append("</MessageData></AppMessage2>");
            }
            return sb.Append("</AppMessages>").ToString();
        }

        private static string AppError(int number, string message)
        {
            return "<AppError><Number>" + number + "</Number><Message>" + SecurityElement.Escape(message ?? "")
                + "</Message><Type>Simple</Type></AppError>";
        }

        private static string Ok(string session, string value)
        {
            return AppError(0, "") + "<SessionKey>" + SecurityElement.Escape(session ?? "") + "</SessionKey>" + value;
        }

        private static string Error(int number, string message)
        {
            return AppError(number, message) + "<SessionKey></SessionKey>";
        }

        private static string Str(string value)
        {
            return "<Value>" + SecurityElement.Escape(value ?? "") + "</Value>";
        }

        /// <summary>An XML reply: the payload root is the first child of Value.</summary>
        private static string Xml(XmlElement payload)
        {
            return "<Value>" + payload.OuterXml + "</Value>";
        }

        /// <summary>The parameters of a request, by element name.</summary>
        private sealed class Args
        {
            private readonly Dictionary<string, XmlElement> _items = new Dictionary<string, XmlElement>();

            public Args(XmlElement request)
            {
                foreach (XmlNode node in request.ChildNodes)
                    if (node is XmlElement)
                        _items[node.LocalName] = (XmlElement)node;
            }

            public XmlElement E(string name)
            {
                XmlElement e;
                return _items.TryGetValue(name, out e) ? e : null;
            }

            public string S(string name)
            {
                XmlElement e = E(name);
                return e == null ? null : e.InnerText;
            }

            public int I(string name)
            {
                string s = S(name);
                return string.IsNullOrEmpty(s) ? 0 : XmlConvert.ToInt32(s);
            }

            public bool B(string name)
            {
                string s = S(name);
                return !string.IsNullOrEmpty(s) && XmlConvert.ToBoolean(s);
            }
        }
    }
}
