// Stand-in for the remote A-Qua web service that SolleVo.AQua.Remote calls; not the real service.
// It listens on 127.0.0.1 only and answers SOAP 1.1 at <base>/Remote.asmx plus the plain HTTP
// transfer pages, from the data in its working folder and from each request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AQuaServer
{
    /// <summary>
    /// The stand-in server. Start it on a free port (or a given one); its data folder is copied
    /// to a working folder first, and every change is written there.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        public const string BasePath = "/A-Qua/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _loop;
        private readonly SoapService _soap;

        internal DataStore Store { get; }

        public int Port { get; }
        public string WorkFolder { get; }
        /// <summary>The URL base the client derives from the service URL, ending in "/".</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port + BasePath;
        /// <summary>The SOAP endpoint to set as ServiceOptions.ServicePrimaryUrl.</summary>
        public string ServiceUrl => BaseUrl + "Remote.asmx";

        /// <summary>The data files shipped beside the program.</summary>
        public static string DefaultDataFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AQuaServerData");

        public static StandInServer Start(int port = 0, string dataFolder = null)
        {
            return new StandInServer(port, dataFolder ?? DefaultDataFolder);
        }

        private StandInServer(int port, string dataFolder)
        {
            if (!Directory.Exists(dataFolder))
                throw new DirectoryNotFoundException("Data folder not found: " + dataFolder);
            WorkFolder = Path.Combine(Path.GetTempPath(), "AQuaServer-" + Guid.NewGuid().ToString("N"));
            CopyFolder(dataFolder, WorkFolder);
            Store = new DataStore(WorkFolder);
            _soap = new SoapService(Store);

            Port = port > 0 ? port : FreePort();
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            _loop = new Thread(Listen) { IsBackground = true, Name = "AQuaServer" };
            _loop.Start();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (string folder in Directory.GetDirectories(source))
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                string page = path.StartsWith(BasePath, StringComparison.OrdinalIgnoreCase)
                    ? path.Substring(BasePath.Length).ToLowerInvariant() : "";
                switch (page)
                {
                    case "remote.asmx":
                        _soap.Handle(ctx);
                        break;
                    case "transfer/fileupload.aspx":
                        Upload(ctx, -1);
                        break;
                    case "up/ul.aspx":
                        Upload(ctx, Convert.ToInt32(ctx.Request.QueryString["NeatUpload_PostBackID"]));
                        break;
                    case "up/progress.aspx":
                        Progress(ctx, Convert.ToInt32(ctx.Request.QueryString["postBackID"]));
                        break;
                    case "transfer/filedownload.aspx":
                        Download(ctx);
                        break;
                    default:
                        Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("Not found: " + path));
                        break;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Reply(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>Multipart POST with Token, FileID and File; with a postback id its progress is kept.</summary>
        private void Upload(HttpListenerContext ctx, int postBackId)
        {
            UploadProgressInfo progress = postBackId >= 0 ? Store.StartProgress(postBackId, ctx.Request.ContentLength64) : null;
            var body = new MemoryStream();
            byte[] buffer = new byte[65536];
            int read;
            Stream input = ctx.Request.InputStream;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                body.Write(buffer, 0, read);
                if (progress != null)
                    progress.Add(read);
            }
            try
            {
                var form = Multipart.Parse(body.ToArray(), ctx.Request.ContentType);
                Store.ReceiveUpload(form.Text("Token"), Convert.ToInt32(form.Text("FileID")), form.FileName("File"), form.Data("File"));
                if (progress != null)
                    progress.Finish(true);
                Reply(ctx, 200, "text/html", Encoding.UTF8.GetBytes("<html><body>Upload received.</body></html>"));
            }
            catch (AppErrorException ex)
            {
                if (progress != null)
                    progress.Finish(false);
                AppErrorReply(ctx, ex);
            }
        }

        private void Progress(HttpListenerContext ctx, int postBackId)
        {
            UploadProgressInfo progress = Store.FindProgress(postBackId);
            if (progress == null)
                Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("No upload with postback id " + postBackId));
            else
                Reply(ctx, 200, "text/xml", Encoding.UTF8.GetBytes(progress.ToXml()));
        }

        /// <summary>
        /// Multipart POST with Token and JobID (the reply body is the job's results zip), or with
        /// Token, ResourceName, ResourceVersion and ResourceHash (the reply body is the resource file).
        /// </summary>
        private void Download(HttpListenerContext ctx)
        {
            try
            {
                var form = Multipart.Parse(ReadAll(ctx.Request.InputStream), ctx.Request.ContentType);
                string fileName;
                byte[] data = form.Has("ResourceName")
                    ? Store.GetResourceFile(form.Text("Token"), form.Text("ResourceName"), form.Text("ResourceVersion"), form.Text("ResourceHash"), out fileName)
                    : Store.BuildDownload(form.Text("Token"), Convert.ToInt32(form.Text("JobID")), out fileName);
                ctx.Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
                Reply(ctx, 200, "application/octet-stream", data);
            }
            catch (AppErrorException ex)
            {
                AppErrorReply(ctx, ex);
            }
        }

        private static byte[] ReadAll(Stream input)
        {
            var body = new MemoryStream();
            input.CopyTo(body);
            return body.ToArray();
        }

        /// <summary>The error form the client reads: a header and an AppError fragment inside the body.</summary>
        private static void AppErrorReply(HttpListenerContext ctx, AppErrorException ex)
        {
            ctx.Response.AddHeader("garrorel-apperror", "true");
            string body = "<html><body>\r\n<AppError><Number>" + ex.Number + "</Number><Message>"
                + System.Security.SecurityElement.Escape(ex.Message) + "</Message></AppError>\r\n</body></html>";
            Reply(ctx, 200, "text/html", Encoding.UTF8.GetBytes(body));
        }

        internal static void Reply(HttpListenerContext ctx, int status, string contentType, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.OutputStream.Close();
        }

        public void Dispose()
        {
            try
            {
                _listener.Stop();
                _listener.Close();
            }
            catch (Exception)
            {
            }
            if (Directory.Exists(WorkFolder))
            {
                try
                {
                    Directory.Delete(WorkFolder, true);
                }
                catch (IOException)
                {
                }
            }
        }
    }

    /// <summary>An application error, answered as AppError (SOAP) or in the transfer pages' error form.</summary>
    internal sealed class AppErrorException : Exception
    {
        public int Number { get; }

        public AppErrorException(int number, string message) : base(message)
        {
            Number = number;
        }
    }
}
