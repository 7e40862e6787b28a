// Stand-in for the Android platform: URL and its HTTP connections. A connection speaks HTTP/1.0
// over a java.net socket (see Socket.cs for where it goes), or over the SSL socket of its factory
// for https; the reply's status, headers and body are read for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Java.Net
{
    public partial class MalformedURLException : Java.IO.IOException
    {
        public MalformedURLException(string message) : base(message) { }
    }

    public partial class URL : Java.Lang.Object
    {
        readonly Uri uri;

        public URL(string spec)
        {
            // Any absolute URI is accepted here, where Java's URL constructor throws
            // MalformedURLException for an unknown protocol; in this stub that failure comes only
            // from OpenConnection.
            if (!Uri.TryCreate(spec, UriKind.Absolute, out uri)) throw new MalformedURLException(spec);
        }

        public string Protocol => uri.Scheme;
        public string Host => uri.Host;
        /// <summary>
        /// A port written in the URL that equals the scheme's default, such as 80 for http, gives
        /// -1 here, where Java returns the written port.
        /// </summary>
        public int Port => uri.IsDefaultPort ? -1 : uri.Port;
        public int DefaultPort => uri.Scheme == "https" ? 443 : 80;
        public string Path => uri.AbsolutePath;
        public string Query => uri.Query.Length > 0 ? uri.Query.Substring(1) : null;
        public string File => uri.PathAndQuery;

        public URLConnection OpenConnection()
        {
            if (uri.Scheme == "https") return new Javax.Net.Ssl.HttpsURLConnection(this);
            if (uri.Scheme == "http") return new HttpURLConnection(this);
            throw new MalformedURLException("unknown protocol: " + uri.Scheme);
        }

        public override string ToString() => uri.OriginalString;
    }

    public abstract partial class URLConnection : Java.Lang.Object
    {
        protected readonly List<KeyValuePair<string, string>> requestProperties = new List<KeyValuePair<string, string>>();

        protected URLConnection(URL url) { Url = url; }

        public URL Url { get; }
        /// <summary>
        /// ConnectTimeout, ReadTimeout, DoInput, DoOutput and UseCaches are stored but never read
        /// by the connection.
        /// </summary>
        public int ConnectTimeout { get; set; }
        public int ReadTimeout { get; set; }
        public bool DoInput { get; set; } = true;
        public bool DoOutput { get; set; }
        public bool UseCaches { get; set; }

        public void AddRequestProperty(string field, string newValue) => requestProperties.Add(new KeyValuePair<string, string>(field, newValue));
        public void SetRequestProperty(string field, string newValue)
        {
            requestProperties.RemoveAll(p => string.Equals(p.Key, field, StringComparison.OrdinalIgnoreCase));
            AddRequestProperty(field, newValue);
        }

        public abstract void Connect();
        public virtual Stream InputStream => null;
    }

    public enum HttpStatus
    {
        Ok = 200, Created = 201, Accepted = 202, NoContent = 204, MovedPerm = 301, MovedTemp = 302, NotModified = 304,
        BadRequest = 400, Unauthorized = 401, Forbidden = 403, NotFound = 404, InternalError = 500, Unavailable = 503
    }

    public partial class HttpURLConnection : URLConnection
    {
        Socket socket;
        Stream body;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public HttpURLConnection(URL url) : base(url) { }

        public string RequestMethod { get; set; } = "GET";
        public string ResponseMessage { get; private set; }
        public bool Connected => socket != null;

        protected virtual Socket OpenSocket(string host, int port) => new Socket(host, port);

        /// <summary>
        /// Java's connect only opens the connection, but this one also sends the request and reads
        /// the whole reply until the server closes the socket, so every later getter answers from
        /// memory.
        /// </summary>
        public override void Connect()
        {
            if (socket != null) return;
            int port = Url.Port > 0 ? Url.Port : Url.DefaultPort;
            socket = OpenSocket(Url.Host, port);
            var request = new StringBuilder();
            request.Append(RequestMethod).Append(' ').Append(Url.File).Append(" HTTP/1.0\r\nHost: ").Append(Url.Host).Append("\r\n");
            foreach (KeyValuePair<string, string> p in requestProperties) request.Append(p.Key).Append(": ").Append(p.Value).Append("\r\n");
            if (requestBody != null) request.Append("Content-Length: ").Append(requestBody.Length).Append("\r\n");
            request.Append("\r\n");
            byte[] bytes = Encoding.ASCII.GetBytes(request.ToString());
            socket.OutputStream.Write(bytes, 0, bytes.Length);
            if (requestBody != null) socket.OutputStream.Write(requestBody.ToArray(), 0, (int)requestBody.Length);
            socket.OutputStream.Flush();

            var reply = new MemoryStream();
            socket.InputStream.CopyTo(reply);
            byte[] all = reply.ToArray();
            int end = IndexOfBlankLine(all);
            if (end < 0) throw new Java.IO.IOException("Malformed HTTP reply");
            string[] lines = Encoding.ASCII.GetString(all, 0, end).Split("\r\n");
            string[] status = lines[0].Split(' ', 3);
            ResponseCode = (HttpStatus)int.Parse(status[1]);
            ResponseMessage = status.Length > 2 ? status[2] : "";
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0) headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            body = new MemoryStream(all, end + 4, all.Length - end - 4);
        }

        static int IndexOfBlankLine(byte[] b)
        {
            for (int i = 0; i + 3 < b.Length; i++)
                if (b[i] == '\r' && b[i + 1] == '\n' && b[i + 2] == '\r' && b[i + 3] == '\n') return i;
            return -1;
        }

        HttpStatus responseCode;
        public HttpStatus ResponseCode
        {
            get { Connect(); return responseCode; }
            private set { responseCode = value; }
        }

        public string GetHeaderField(string name) { Connect(); return headers.TryGetValue(name, out string v) ? v : null; }

        public override Stream InputStream
        {
            get
            {
                Connect();
                if ((int)responseCode >= 400) throw new Java.IO.FileNotFoundException(Url.ToString());
                return body;
            }
        }

        public void Disconnect()
        {
            socket?.Close();
        }
    }
}
