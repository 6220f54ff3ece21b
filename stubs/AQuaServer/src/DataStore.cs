// Stand-in for the remote A-Qua web service (stubs/AQuaServer); not the real service.
// What the stand-in holds: users, sessions, jobs with their files, lookup lists and resource
// files, read from the XML files of its working folder; changes are written back there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace AQuaServer
{
    internal sealed class DataStore
    {
        internal const string JobNs = "http://ws.sollevo.com/A-Qua/Schema/Job";
        internal const string SchemaNs = "http://ws.sollevo.com/A-Qua/Schema/";
        internal const int SessionMinutes = 20;

        /// <summary>Each job section below JobBase with the id the server sets when it is new (0 or below).</summary>
        private static readonly Dictionary<string, string> SectionIds = new Dictionary<string, string>
        {
            { "JobSpec", "spec_id" }, { "JobCASS", "ace_id" }, { "JobCOA", "coa_id" },
            { "JobTele", "tele_id" }, { "JobMatch", "match_id" }, { "JobSuppress", "suppress_id" },
            { "JobCertifiedMail", "certified_mail_id" }, { "JobPresort", "presort_id" },
            { "JobPresortMailfacility", "presort_mailfacility_id" }, { "JobLabel", "label_id" }, { "JobFile", "file_id" }
        };

        private static readonly string[] DiscountNames = { "", "DNDC", "DADC", "DSCF", "DDU", "OTHER" };

        private readonly object _lock = new object();
        private readonly string _folder;
        private readonly Dictionary<string, XmlDocument> _docs = new Dictionary<string, XmlDocument>();
        private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
        private readonly Dictionary<string, Token> _tokens = new Dictionary<string, Token>();
        private readonly Dictionary<int, UploadProgressInfo> _progress = new Dictionary<int, UploadProgressInfo>();
        private readonly Dictionary<int, string> _jobKeys = new Dictionary<int, string>();

        private sealed class Token
        {
            public string Kind;
            public string User;
            public int JobId;
            public string JobKey;
            public string EncryptedKey;
            public string Resource;
        }

        public DataStore(string folder)
        {
            _folder = folder;
        }

        private XmlDocument Doc(string file)
        {
            XmlDocument doc;
            if (!_docs.TryGetValue(file, out doc))
            {
                doc = new XmlDocument();
                doc.Load(Path.Combine(_folder, file));
                _docs[file] = doc;
            }
            return doc;
        }

        private void Save(string file)
        {
            Doc(file).Save(Path.Combine(_folder, file));
        }

        private static string Text(XmlNode parent, string child)
        {
            XmlNode n = parent.SelectSingleNode("*[local-name()='" + child + "']");
            return n == null ? "" : n.InnerText;
        }

        private static int Int(XmlNode parent, string child)
        {
            int i;
            return int.TryParse(Text(parent, child), out i) ? i : 0;
        }

        private static void SetText(XmlElement parent, string child, string value)
        {
            XmlNode n = parent.SelectSingleNode("*[local-name()='" + child + "']");
            if (n == null)
                n = parent.AppendChild(parent.OwnerDocument.CreateElement(parent.Prefix, child, parent.NamespaceURI));
            n.InnerText = value;
        }

        private static string Now()
        {
            return XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local);
        }

        // ---------------------------------------------------------------- users and sessions

        private XmlElement User(string name)
        {
            foreach (XmlElement u in Doc("users.xml").DocumentElement.SelectNodes("User"))
                if (string.Equals(u.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase))
                    return u;
            return null;
        }

        private XmlElement CheckPassword(string user, string password)
        {
            XmlElement u = User(user);
            if (u == null || u.GetAttribute("password") != password)
                throw new AppErrorException(60001, "Invalid user name or password.");
            return u;
        }

        public string Login(string user, string password)
        {
            lock (_lock)
            {
                CheckPassword(user, password);
                string session = Guid.NewGuid().ToString("N");
                _sessions[session] = user;
                return session;
            }
        }

        public string CheckSession(string user, string session)
        {
            lock (_lock)
            {
                string owner;
                if (session == null || !_sessions.TryGetValue(session, out owner) || !string.Equals(owner, user, StringComparison.OrdinalIgnoreCase))
                    throw new AppErrorException(60003, "The session is not valid. Please log in again.");
                return session;
            }
        }

        public void Logout(string user, string session)
        {
            lock (_lock)
            {
                CheckSession(user, session);
                _sessions.Remove(session);
            }
        }

        /// <summary>Ends every session of the user; returns how many there were.</summary>
        public int ForceLogout(string user, string password)
        {
            lock (_lock)
            {
                CheckPassword(user, password);
                var ended = _sessions.Where(s => string.Equals(s.Value, user, StringComparison.OrdinalIgnoreCase)).Select(s => s.Key).ToList();
                foreach (string s in ended)
                    _sessions.Remove(s);
                return ended.Count;
            }
        }

        public string ChangePassword(string user, string session, string oldPassword, string newPassword)
        {
            lock (_lock)
            {
                CheckSession(user, session);
                XmlElement u = User(user);
                if (u.GetAttribute("password") != oldPassword)
                    throw new AppErrorException(60005, "The old password is not correct.");
                u.SetAttribute("password", newPassword);
                Save("users.xml");
                return session;
            }
        }

        public int CompanyId(string user)
        {
            lock (_lock)
                return Convert.ToInt32(User(user).GetAttribute("company_id"));
        }

        public IEnumerable<XmlElement> Messages(string user)
        {
            lock (_lock)
                return User(user).SelectNodes("Message").Cast<XmlElement>().ToList();
        }

        // ---------------------------------------------------------------- jobs

        public XmlElement Schema(string name)
        {
            if (!string.Equals(name, "job", StringComparison.OrdinalIgnoreCase))
                throw new AppErrorException(65030, "There is no schema named " + name + ".");
            lock (_lock)
                return Doc("job-schema.xml").DocumentElement;
        }

        private IEnumerable<XmlElement> Jobs()
        {
            return Doc("jobs.xml").DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "JobDS");
        }

        private static XmlElement Section(XmlElement job, string name)
        {
            return job.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name);
        }

        private XmlElement FindJob(string user, int jobId)
        {
            int company = CompanyId(user);
            XmlElement job = Jobs().FirstOrDefault(j => Int(Section(j, "JobBase"), "job_id") == jobId);
            if (job == null || Int(Section(job, "JobSpec"), "company_id") != company)
                throw new AppErrorException(65040, "Job " + jobId + " was not found.");
            return job;
        }

        /// <summary>The whole job, or a JobDS holding only the named part (e.g. "jobbase").</summary>
        public XmlElement GetJob(string user, int jobId, string part)
        {
            lock (_lock)
            {
                var copy = (XmlElement)FindJob(user, jobId).CloneNode(true);
                if (part != null)
                {
                    foreach (XmlElement s in copy.ChildNodes.OfType<XmlElement>().ToList())
                        if (!string.Equals(s.LocalName, part, StringComparison.OrdinalIgnoreCase))
                            copy.RemoveChild(s);
                    if (!copy.HasChildNodes)
                        throw new AppErrorException(65041, "A job has no part named " + part + ".");
                }
                return copy;
            }
        }

        private int NextId(string idName, XmlElement incoming)
        {
            int max = 0;
            foreach (XmlElement job in Jobs().Concat(new[] { incoming }))
                foreach (XmlNode n in job.SelectNodes("*/*[local-name()='" + idName + "']"))
                {
                    int i;
                    if (int.TryParse(n.InnerText, out i) && i > max)
                        max = i;
                }
            return max + 1;
        }

        /// <summary>
        /// Stores a job sent by the client: a new job (job_id 0 or below) and its sections, and new
        /// sections of a stored job, get ids; sections marked deleted are dropped, the others are
        /// kept and marked unchanged.
        /// </summary>
        public XmlElement SaveJob(string user, XmlElement sent)
        {
            lock (_lock)
            {
                XmlElement received = sent == null ? null : sent.SelectSingleNode(".//*[local-name()='JobDS']") as XmlElement;
                if (received == null)
                    throw new AppErrorException(65042, "The request holds no JobDS.");
                XmlDocument jobs = Doc("jobs.xml");
                var job = (XmlElement)jobs.ImportNode(received, true);
                // Jobs are kept with the prefix the client's job code reads the document's namespace from.
                foreach (XmlElement e in job.SelectNodes("descendant-or-self::*").Cast<XmlElement>().Where(e => e.NamespaceURI == JobNs))
                    e.Prefix = "jobns";
                XmlElement jobBase = Section(job, "JobBase");
                if (jobBase == null)
                    throw new AppErrorException(65042, "The job has no JobBase.");

                int jobId = Int(jobBase, "job_id");
                XmlElement stored = null;
                bool isNew = jobId <= 0;
                if (isNew)
                    jobId = NextId("job_id", job);
                else
                    stored = FindJob(user, jobId);

                var newFiles = new Dictionary<int, int>();
                int presortId = 0;
                foreach (XmlElement s in job.ChildNodes.OfType<XmlElement>().ToList())
                {
                    string change = s.GetAttribute("hasChanges", JobNs);
                    if (change == "deleted")
                    {
                        job.RemoveChild(s);
                        continue;
                    }
                    if (s.SelectSingleNode("*[local-name()='job_id']") != null || s.LocalName == "JobBase")
                        SetText(s, "job_id", jobId.ToString());
                    string idName;
                    if (SectionIds.TryGetValue(s.LocalName, out idName) && (isNew || Int(s, idName) <= 0))
                    {
                        int oldId = Int(s, idName);
                        int newId = NextId(idName, job);
                        SetText(s, idName, newId.ToString());
                        if (s.LocalName == "JobFile")
                            newFiles[oldId] = newId;
                    }
                    switch (s.LocalName)
                    {
                        case "JobBase":
                            if (Int(s, "job_stat_id") <= 0)
                                SetText(s, "job_stat_id", "1");
                            break;
                        case "JobSpec":
                            SetText(s, "company_id", CompanyId(user).ToString());
                            break;
                        case "JobPresort":
                            presortId = Int(s, "presort_id");
                            break;
                        case "JobPresortMailfacility":
                            if (presortId > 0)
                                SetText(s, "presort_id", presortId.ToString());
                            XmlElement facility = Facility(Int(s, "mailfacility_id"));
                            XmlNode discount = facility == null ? null : facility.SelectSingleNode("Discount[@id='" + Int(s, "mailfacilitydiscount_id") + "']");
                            if (discount == null)
                                throw new AppErrorException(66321, "Mail facility " + Int(s, "mailfacility_id") + " has no discount " + Int(s, "mailfacilitydiscount_id") + ".");
                            foreach (string field in new[] { "entry_name", "entry_city", "entry_state", "entry_zip" })
                                SetText(s, field, Text(facility, field));
                            SetText(s, "discount", discount.InnerText);
                            break;
                        case "JobFile":
                            if (s.SelectSingleNode("*[local-name()='file_stat_id']") == null)
                            {
                                SetText(s, "actual_quantity", "0");
                                SetText(s, "file_stat_id", "1");
                            }
                            break;
                        case "JobFilePAF":
                            int fileId;
                            if (newFiles.TryGetValue(Int(s, "file_id"), out fileId))
                                SetText(s, "file_id", fileId.ToString());
                            if (s.SelectSingleNode("*[local-name()='list_owner_id']") == null)
                                SetText(s, "list_owner_id", PafOwner(Int(s, "pdoc_id")).ToString());
                            break;
                    }
                    if ((change == "added" || change == "modified") && s.SelectSingleNode("*[local-name()='modified']") != null)
                        SetText(s, "modified", Now());
                    s.SetAttribute("hasChanges", JobNs, "none");
                }

                if (stored != null)
                    jobs.DocumentElement.ReplaceChild(job, stored);
                else
                    jobs.DocumentElement.AppendChild(job);
                Save("jobs.xml");
                return (XmlElement)job.CloneNode(true);
            }
        }

        private string JobFolder(int jobId)
        {
            return Path.Combine(_folder, "files", jobId.ToString(CultureInfo.InvariantCulture));
        }

        // ---------------------------------------------------------------- transfers

        private string NewToken(Token token)
        {
            string key = Guid.NewGuid().ToString("N");
            _tokens[key] = token;
            return key;
        }

        private Token TakeToken(string key, string kind)
        {
            Token token;
            if (key == null || !_tokens.TryGetValue(key, out token) || token.Kind != kind)
                throw new AppErrorException(65060, "The transfer token is not valid.");
            _tokens.Remove(key);
            return token;
        }

        public string UploadToken(string user, int jobId, int fileId, string jobKey, string encryptedKey)
        {
            lock (_lock)
            {
                XmlElement job = FindJob(user, jobId);
                if (!job.ChildNodes.OfType<XmlElement>().Any(s => s.LocalName == "JobFile" && Int(s, "file_id") == fileId))
                    throw new AppErrorException(65050, "Job " + jobId + " has no file " + fileId + ".");
                return NewToken(new Token { Kind = "up", User = user, JobId = jobId, JobKey = jobKey, EncryptedKey = encryptedKey });
            }
        }

        /// <summary>
        /// Keeps an uploaded file with its job: a zip is unpacked (an encrypted upload is kept as
        /// sent), the job file is marked arrived with its line count, and the job's results are ready.
        /// </summary>
        public void ReceiveUpload(string tokenKey, int fileId, string fileName, byte[] data)
        {
            lock (_lock)
            {
                Token token = TakeToken(tokenKey, "up");
                string folder = JobFolder(token.JobId);
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
                Directory.CreateDirectory(folder);
                fileName = Path.GetFileName(fileName);
                if (token.EncryptedKey == null && fileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                {
                    using (var zip = Ionic.Zip.ZipFile.Read(new MemoryStream(data)))
                        zip.ExtractAll(folder, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                }
                else
                {
                    File.WriteAllBytes(Path.Combine(folder, fileName), data);
                }
                if (token.JobKey != null)
                    _jobKeys[token.JobId] = token.JobKey;

                int lines = token.EncryptedKey != null ? 0
                    : Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Sum(f => File.ReadAllLines(f).Length);
                XmlElement job = FindJob(token.User, token.JobId);
                XmlElement file = job.ChildNodes.OfType<XmlElement>().First(s => s.LocalName == "JobFile" && Int(s, "file_id") == fileId);
                SetText(file, "actual_quantity", lines.ToString());
                SetText(file, "arrived", Now());
                SetText(file, "file_stat_id", "2");
                SetText(Section(job, "JobBase"), "job_stat_id", "3");
                Save("jobs.xml");
            }
        }

        public string DownloadToken(string user, int jobId, string jobKey)
        {
            lock (_lock)
            {
                FindJob(user, jobId);
                string heldKey;
                if (jobKey != null && _jobKeys.TryGetValue(jobId, out heldKey) && heldKey != jobKey)
                    throw new AppErrorException(65064, "The job key does not match the key of the upload.");
                return NewToken(new Token { Kind = "down", User = user });
            }
        }

        /// <summary>The job's results: a zip of its files, with the job's output password if it has one.</summary>
        public byte[] BuildDownload(string tokenKey, int jobId, out string fileName)
        {
            lock (_lock)
            {
                Token token = TakeToken(tokenKey, "down");
                string folder = JobFolder(jobId);
                if (!Directory.Exists(folder) || Directory.GetFiles(folder).Length == 0)
                    throw new AppErrorException(65070, "Job " + jobId + " has no files.");
                string password = Text(Section(FindJob(token.User, jobId), "JobSpec"), "output_password");
                var output = new MemoryStream();
                using (var zip = new Ionic.Zip.ZipFile())
                {
                    if (password.Length > 0)
                        zip.Password = password;
                    foreach (string f in Directory.GetFiles(folder))
                        zip.AddFile(f, "");
                    zip.Save(output);
                }
                fileName = jobId + "Results.zip";
                return output.ToArray();
            }
        }

        public UploadProgressInfo StartProgress(int postBackId, long total)
        {
            lock (_lock)
                return _progress[postBackId] = new UploadProgressInfo(total);
        }

        public UploadProgressInfo FindProgress(int postBackId)
        {
            lock (_lock)
            {
                UploadProgressInfo p;
                return _progress.TryGetValue(postBackId, out p) ? p : null;
            }
        }

        // ---------------------------------------------------------------- resource files

        private static string Md5(byte[] data)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLowerInvariant();
        }

        private XmlElement Resource(string name, string version)
        {
            foreach (XmlElement r in Doc("resources.xml").DocumentElement.SelectNodes("Resource"))
                if (string.Equals(r.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase)
                    && (string.IsNullOrEmpty(version) || r.GetAttribute("version") == version))
                    return r;
            throw new AppErrorException(65110, "There is no resource file " + name + (string.IsNullOrEmpty(version) ? "" : " version " + version) + ".");
        }

        private byte[] ResourceData(XmlElement r)
        {
            return File.ReadAllBytes(Path.Combine(_folder, "resources", r.GetAttribute("file")));
        }

        public XmlElement ResourceFilesList()
        {
            lock (_lock)
            {
                var rows = new Rows("ResourceFilesList", "ResourceFiles");
                foreach (XmlElement r in Doc("resources.xml").DocumentElement.SelectNodes("Resource"))
                {
                    byte[] data = ResourceData(r);
                    var packed = new MemoryStream();
                    using (var gz = new System.IO.Compression.GZipStream(packed, System.IO.Compression.CompressionMode.Compress))
                        gz.Write(data, 0, data.Length);
                    rows.Add("ResourceFilesList", "resource_name", r.GetAttribute("name"), "resource_version", r.GetAttribute("version"),
                        "resource_hash", Md5(data), "compressed_hash", Md5(packed.ToArray()), "auth_required", r.GetAttribute("auth_required"));
                }
                return rows.Root;
            }
        }

        public string ResourceFileToken(string name, string version, string hash)
        {
            lock (_lock)
            {
                XmlElement r = Resource(name, version);
                if (!string.IsNullOrEmpty(hash) && hash != Md5(ResourceData(r)))
                    throw new AppErrorException(65111, "Resource file " + name + " does not have the hash " + hash + ".");
                return NewToken(new Token { Kind = "res", Resource = r.GetAttribute("name") });
            }
        }

        /// <summary>A resource file; one that requires authorisation needs a token from GetResourceFileToken.</summary>
        public byte[] GetResourceFile(string tokenKey, string name, string version, string hash, out string fileName)
        {
            lock (_lock)
            {
                XmlElement r = Resource(name, version);
                if (r.GetAttribute("auth_required") == "true")
                {
                    Token token = TakeToken(tokenKey, "res");
                    if (!string.Equals(token.Resource, r.GetAttribute("name"), StringComparison.OrdinalIgnoreCase))
                        throw new AppErrorException(65060, "The transfer token is not valid.");
                }
                byte[] data = ResourceData(r);
                if (!string.IsNullOrEmpty(hash) && hash != Md5(data))
                    throw new AppErrorException(65111, "Resource file " + name + " does not have the hash " + hash + ".");
                fileName = r.GetAttribute("file");
                return data;
            }
        }

        // ---------------------------------------------------------------- lookups

        /// <summary>Facility rows whose entry ZIP and city match and whose discount type is asked for (NDC, ADC, SCF, DDU, other).</summary>
        public XmlElement FindMailfacility(string zip, string city, bool[] types)
        {
            lock (_lock)
            {
                string zip5 = (zip ?? "").Trim();
                zip5 = zip5.Length >= 5 ? zip5.Substring(0, 5) : zip5;
                var rows = new Rows("FindMailfacility", "FindMailfacilityResults");
                foreach (XmlElement f in Doc("mailfacilities.xml").DocumentElement.SelectNodes("Mailfacility"))
                {
                    if (Text(f, "inactive") == "true" || (zip5.Length > 0 && Text(f, "entry_zip") != zip5)
                        || (!string.IsNullOrWhiteSpace(city) && !string.Equals(Text(f, "entry_city"), city.Trim(), StringComparison.OrdinalIgnoreCase)))
                        continue;
                    foreach (XmlElement d in f.SelectNodes("Discount"))
                    {
                        int id = Convert.ToInt32(d.GetAttribute("id"));
                        if (id < 1 || id > 5 || !types[id - 1])
                            continue;
                        rows.Add("FindMailfacility", "mailfacility_id", Text(f, "mailfacility_id"), "mailfacilitydiscount_id", id.ToString(),
                            "discount", d.InnerText, "entry_name", Text(f, "entry_name"), "entry_addr", Text(f, "entry_addr"),
                            "entry_city", Text(f, "entry_city"), "entry_state", Text(f, "entry_state"), "entry_zip", Text(f, "entry_zip"),
                            "entry_zip4", Text(f, "entry_zip4"));
                    }
                }
                return rows.Root;
            }
        }

        private XmlElement Facility(int id)
        {
            foreach (XmlElement f in Doc("mailfacilities.xml").DocumentElement.SelectNodes("Mailfacility"))
                if (Int(f, "mailfacility_id") == id)
                    return f;
            return null;
        }

        /// <summary>
        /// One row per entry of the list ("facility id:discount id" entries, comma separated), in
        /// block order, with error 0 when the facility offers that discount.
        /// </summary>
        public XmlElement ValidateMailfacilityList(string list)
        {
            lock (_lock)
            {
                var rows = new Rows("MailfacilityValidation", "MailfacilityValidationResults");
                int order = 0;
                foreach (string entry in (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    order++;
                    string[] parts = entry.Split(':');
                    int id = 0, discount = 0;
                    int code = 0;
                    string message = "";
                    if (parts.Length != 2 || !int.TryParse(parts[0].Trim(), out id) || !int.TryParse(parts[1].Trim(), out discount))
                    {
                        code = 66320;
                        message = "Entry " + order + " (" + entry.Trim() + ") is not of the form facility id:discount id.";
                    }
                    else if (Facility(id) == null || Text(Facility(id), "inactive") == "true")
                    {
                        code = 66321;
                        message = "Mail facility " + id + " was not found.";
                    }
                    else if (Facility(id).SelectSingleNode("Discount[@id='" + discount + "']") == null)
                    {
                        code = 66322;
                        message = "Mail facility " + id + " has no discount " + discount + ".";
                    }
                    rows.Add("MailfacilityValidation", "blockorder", order.ToString(), "error_code", code.ToString(), "error_message", message,
                        "mailfacility_id", id.ToString(), "mailfacilitydiscount_id", discount.ToString());
                }
                return rows.Root;
            }
        }

        private static readonly string[] InfoFields =
        {
            "mailfacility_id", "company_id", "company", "entry_name", "entry_addr", "entry_city", "entry_state", "entry_zip", "entry_zip4",
            "mailing_addr", "mailing_city", "mailing_state", "mailing_zip", "mailing_zip4", "physical_addr", "physical_city",
            "physical_state", "physical_zip", "physical_zip4", "phone", "fax", "commercial_phone", "logistics_phone", "inactive",
            "is_public", "nonstandard", "ZIP_Range", "Default_Range"
        };

        public XmlElement MailfacilityInfo(int id, int discountId)
        {
            lock (_lock)
            {
                var rows = new Rows("MailfacilityInfo", "MailfacilityInfoResults");
                XmlElement f = Facility(id);
                XmlNode d = f == null ? null : f.SelectSingleNode("Discount[@id='" + discountId + "']");
                if (d != null)
                {
                    var values = new List<string>();
                    foreach (string field in InfoFields)
                    {
                        values.Add(field);
                        values.Add(Text(f, field));
                    }
                    values.Add("discount");
                    values.Add(d.InnerText);
                    rows.Add("MailfacilityInfo", values.ToArray());
                }
                return rows.Root;
            }
        }

        private static readonly string[] PafFields =
        {
            "pdoc_id", "pafname", "pafcompany", "pafdate", "date_expire", "date_expire2", "licensee_name", "paf_company_id",
            "pafcity", "pafstate", "pafzip", "copyonfile"
        };

        private static readonly string[] PafListFields = { "list_id", "list_name", "list_code", "frequency", "bala_company_list", "vendor_desc" };

        /// <summary>PAFs matching the request, each with its matching lists (FindPAF, and FindPAF2 by company name).</summary>
        public XmlElement FindPAF(int pdocId, int listId, string type, bool active, int ownerId, string company, string name, string listName)
        {
            lock (_lock)
            {
                var rows = new Rows("FindPAF", "FindPAFResults");
                var lists = new List<string[]>();
                foreach (XmlElement p in Doc("pafs.xml").DocumentElement.SelectNodes("PAF"))
                {
                    if ((pdocId > 0 && Int(p, "pdoc_id") != pdocId)
                        || (!string.IsNullOrWhiteSpace(type) && !string.Equals(Text(p, "paftype"), type.Trim(), StringComparison.OrdinalIgnoreCase))
                        || (active && DateTime.Parse(Text(p, "date_expire"), CultureInfo.InvariantCulture) < DateTime.Today)
                        || (ownerId > 0 && Int(p, "paf_company_id") != ownerId)
                        || !Contains(Text(p, "pafcompany"), company) || !Contains(Text(p, "pafname"), name))
                        continue;
                    var matched = p.SelectNodes("List").Cast<XmlElement>()
                        .Where(l => (listId <= 0 || Int(l, "list_id") == listId) && Contains(Text(l, "list_name"), listName)).ToList();
                    if (matched.Count == 0 && (listId > 0 || !string.IsNullOrWhiteSpace(listName)))
                        continue;
                    rows.Add("FindPAF", Pairs(p, PafFields));
                    foreach (XmlElement l in matched)
                        lists.Add(Pairs(p, "pdoc_id", "pafname", "pafcompany", "pafdate", "date_expire", "date_expire2").Concat(Pairs(l, PafListFields)).ToArray());
                }
                foreach (string[] l in lists)
                    rows.Add("FindPAFLists", l);
                return rows.Root;
            }
        }

        private static bool Contains(string value, string part)
        {
            return string.IsNullOrWhiteSpace(part) || value.IndexOf(part.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string[] Pairs(XmlElement source, params string[] fields)
        {
            return fields.SelectMany(f => new[] { f, Text(source, f) }).ToArray();
        }

        private int PafOwner(int pdocId)
        {
            foreach (XmlElement p in Doc("pafs.xml").DocumentElement.SelectNodes("PAF"))
                if (Int(p, "pdoc_id") == pdocId)
                    return Int(p, "paf_company_id");
            return 0;
        }

        /// <summary>One PAF's account management values, flat: every value it holds and its lists as list_info.</summary>
        public XmlElement FlatPAF(int pdocId)
        {
            lock (_lock)
            {
                var rows = new Rows("GetFlatPafAM", "GetFlatPafAM");
                foreach (XmlElement p in Doc("pafs.xml").DocumentElement.SelectNodes("PAF"))
                {
                    if (Int(p, "pdoc_id") != pdocId)
                        continue;
                    var values = new List<string>();
                    foreach (XmlElement e in p.ChildNodes.OfType<XmlElement>().Where(e => e.Name != "List"))
                    {
                        values.Add(e.Name);
                        values.Add(e.InnerText);
                    }
                    values.Add("list_info");
                    values.Add(string.Join("; ", p.SelectNodes("List").Cast<XmlElement>().Select(l => Text(l, "list_code") + " " + Text(l, "list_name"))));
                    rows.Add("FlatPafAM", values.ToArray());
                }
                if (!rows.Root.HasChildNodes)
                    throw new AppErrorException(65120, "PAF " + pdocId + " was not found.");
                return rows.Root;
            }
        }

        public XmlElement PaymentOptions()
        {
            lock (_lock)
                return Doc("paymentoptions.xml").DocumentElement;
        }

        public XmlElement CommonLists()
        {
            lock (_lock)
                return Doc("commonlists.xml").DocumentElement;
        }

        /// <summary>The service type held for the mail class, barcode level, address correction and tracing.</summary>
        public string IMServiceType(string mailClass, int addressCorrectionId, string imbLevel, bool tracing)
        {
            lock (_lock)
            {
                foreach (XmlElement t in Doc("imservicetypes.xml").DocumentElement.SelectNodes("ServiceType"))
                    if (string.Equals(t.GetAttribute("mailclass"), mailClass, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(t.GetAttribute("imb_level"), imbLevel, StringComparison.OrdinalIgnoreCase)
                        && t.GetAttribute("address_correction_id") == addressCorrectionId.ToString()
                        && t.GetAttribute("tracing") == (tracing ? "true" : "false"))
                        return t.InnerText;
                throw new AppErrorException(65080, "No service type for mail class " + mailClass + ", level " + imbLevel
                    + ", address correction " + addressCorrectionId + (tracing ? " with" : " without") + " tracing.");
            }
        }

        /// <summary>A lookup reply: rows under a wrapper root in the lookup's schema namespace.</summary>
        private sealed class Rows
        {
            private readonly string _ns;
            public XmlElement Root { get; }

            public Rows(string schema, string root)
            {
                _ns = SchemaNs + schema;
                Root = new XmlDocument().CreateElement(root, _ns);
                Root.OwnerDocument.AppendChild(Root);
            }

            public void Add(string row, params string[] fieldsAndValues)
            {
                XmlElement r = Root.OwnerDocument.CreateElement(row, _ns);
                for (int i = 0; i < fieldsAndValues.Length; i += 2)
                    r.AppendChild(Root.OwnerDocument.CreateElement(fieldsAndValues[i], _ns)).InnerText = fieldsAndValues[i + 1];
                Root.AppendChild(r);
            }
        }
    }
}
