// Stand-in for the remote A-Qua web service (stubs/AQuaServer); not the real service.
// Helpers of the plain HTTP transfer pages: the multipart form reader and the upload progress record.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace AQuaServer
{
    /// <summary>A multipart/form-data body split into its named parts.</summary>
    internal sealed class Multipart
    {
        private readonly Dictionary<string, byte[]> _data = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _fileNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static Multipart Parse(byte[] body, string contentType)
        {
            int b = contentType == null ? -1 : contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0)
                throw new AppErrorException(65090, "The request is not a multipart form.");
            byte[] boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(b + 9).Trim('"', ' '));
            var form = new Multipart();
            int pos = IndexOf(body, boundary, 0);
            while (pos >= 0)
            {
                int start = pos + boundary.Length;
                if (start + 2 > body.Length || (body[start] == '-' && body[start + 1] == '-'))
                    break;
                int headerEnd = IndexOf(body, new byte[] { 13, 10, 13, 10 }, start);
                int next = IndexOf(body, boundary, headerEnd + 4);
                if (headerEnd < 0 || next < 0)
                    throw new AppErrorException(65090, "The multipart form is not complete.");
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                int dataEnd = next - 2;   // the CRLF before the next boundary belongs to it
                byte[] data = new byte[Math.Max(0, dataEnd - (headerEnd + 4))];
                Array.Copy(body, headerEnd + 4, data, 0, data.Length);
                string name = HeaderValue(headers, "name");
                if (name != null)
                {
                    form._data[name] = data;
                    string fileName = HeaderValue(headers, "filename");
                    if (fileName != null)
                        form._fileNames[name] = fileName;
                }
                pos = next;
            }
            return form;
        }

        private static string HeaderValue(string headers, string key)
        {
            string marker = " " + key + "=\"";
            int i = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            if (i < 0)
                marker = ";" + key + "=\"";
            i = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            if (i < 0)
                return null;
            int end = headers.IndexOf('"', i + marker.Length);
            return headers.Substring(i + marker.Length, end - i - marker.Length);
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = Math.Max(0, from); i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        public bool Has(string name)
        {
            return _data.ContainsKey(name);
        }

        public string Text(string name)
        {
            byte[] data;
            if (!_data.TryGetValue(name, out data))
                throw new AppErrorException(65091, "The form field " + name + " is missing.");
            return Encoding.UTF8.GetString(data);
        }

        public byte[] Data(string name)
        {
            byte[] data;
            if (!_data.TryGetValue(name, out data))
                throw new AppErrorException(65091, "The form field " + name + " is missing.");
            return data;
        }

        public string FileName(string name)
        {
            string fileName;
            return _fileNames.TryGetValue(name, out fileName) ? fileName : name;
        }
    }

    /// <summary>What the progress page reports for one upload (by its postback id).</summary>
    internal sealed class UploadProgressInfo
    {
        private readonly DateTime _start = DateTime.Now;
        private readonly long _total;
        private long _read;
        private int _statusId = 1;
        private string _status = "InProgress";

        public UploadProgressInfo(long total)
        {
            _total = total;
        }

        public void Add(int bytes)
        {
            lock (this)
                _read += bytes;
        }

        public void Finish(bool ok)
        {
            lock (this)
            {
                _statusId = ok ? 2 : 3;
                _status = ok ? "Completed" : "Failed";
            }
        }

        public string ToXml()
        {
            lock (this)
            {
                long total = _total > 0 ? _total : _read;
                double seconds = Math.Max((DateTime.Now - _start).TotalSeconds, 0.001);
                double kbps = _read / 1024.0 / seconds;
                double percent = total > 0 ? 100.0 * _read / total : 0;
                TimeSpan remain = kbps > 0 ? TimeSpan.FromSeconds((total - _read) / 1024.0 / kbps) : TimeSpan.Zero;
                var c = CultureInfo.InvariantCulture;
                return "<progress><percentdone>" + percent.ToString("0.##", c) + "</percentdone>"
                    + "<status>" + _status + "</status><statusid>" + _statusId + "</statusid>"
                    + "<kbread>" + (_read / 1024.0).ToString("0.##", c) + "</kbread>"
                    + "<kbtotal>" + (total / 1024.0).ToString("0.##", c) + "</kbtotal>"
                    + "<kbps>" + kbps.ToString("0.##", c) + "</kbps>"
                    + "<timeremain>" + remain.ToString(@"hh\:mm\:ss") + "</timeremain></progress>";
            }
        }
    }
}
