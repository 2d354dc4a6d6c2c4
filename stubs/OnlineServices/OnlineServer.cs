// Stand-in for the online services the library calls (portal, enrichment, routing, reports): a small
// HTTP server on an ephemeral port of 127.0.0.1. It answers plain HTTP and HTTPS on the same port
// (a connection that opens with a TLS handshake gets a self-signed certificate made at run time),
// and a request sent to it as to a proxy (absolute address) it answers itself. Each service area is
// a class in a file of its own that implements IOnlineService: the server creates one of each when
// it is made, and each maps its routes and keeps its in-memory state. Replies are computed from the
// request and that state.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using Mono.Security.X509;

namespace OnlineServices
{
    /// <summary>
    /// A service area: maps its routes on the server and keeps its own state. Each server makes one
    /// of every such class of this assembly (public parameterless constructor); Service&lt;T&gt; finds it.
    /// </summary>
    public interface IOnlineService
    {
        void Register(OnlineServer server);
    }

    public sealed class OnlineServer : IDisposable
    {
        private readonly List<KeyValuePair<string[], Func<OnlineRequest, object>>> m_routes = new List<KeyValuePair<string[], Func<OnlineRequest, object>>>();
        private readonly List<OnlineRequest> m_requests = new List<OnlineRequest>();
        private readonly Dictionary<Type, IOnlineService> m_services = new Dictionary<Type, IOnlineService>();
        private TcpListener m_listener;

        public OnlineServer()
        {
            foreach (Type type in typeof(OnlineServer).Assembly.GetTypes())
                if (typeof(IOnlineService).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
                    m_services[type] = (IOnlineService)Activator.CreateInstance(type);
            foreach (IOnlineService service in m_services.Values)
                service.Register(this);
        }

        public int Port { get; private set; }

        /// <summary>"http://127.0.0.1:port", no trailing slash; HttpsUrl is the same port over TLS.</summary>
        public string Url { get { return "http://127.0.0.1:" + Port; } }

        public string HttpsUrl { get { return "https://127.0.0.1:" + Port; } }

        /// <summary>The certificate HTTPS is served with; a client trusts it by its hash.</summary>
        public X509Certificate2 Certificate { get { return s_certificate.Value; } }

        /// <summary>When set, a request sent as to a proxy gets 407 unless it carries these Basic credentials.</summary>
        public NetworkCredential ProxyCredential { get; set; }

        /// <summary>Every request received so far, in order.</summary>
        public OnlineRequest[] Requests
        {
            get { lock (m_requests) return m_requests.ToArray(); }
        }

        public T Service<T>() where T : IOnlineService
        {
            return (T)m_services[typeof(T)];
        }

        /// <summary>
        /// Answers method ("*" for any) on the path pattern: segments match case-insensitively (in a
        /// request path, as web servers take it, repeated slashes count as one), and a
        /// "{name}" segment matches any one segment, handed on in OnlineRequest.RouteValues. The
        /// handler's string is sent as text, a byte[] as binary, anything else as JSON.
        /// </summary>
        public void Map(string method, string pathPattern, Func<OnlineRequest, object> handler)
        {
            lock (m_routes)
                m_routes.Add(new KeyValuePair<string[], Func<OnlineRequest, object>>(new[] { method }.Concat(Segments(pathPattern)).ToArray(), handler));
        }

        /// <summary>An error reply in the services' own shape: {"error":{"code","message","details"}}.</summary>
        public static object Error(int code, string message, params string[] details)
        {
            return new { error = new { code, message, details } };
        }

        public OnlineServer Start()
        {
            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
            return this;
        }

        public void Stop()
        {
            if (m_listener != null)
                m_listener.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }
            catch (SocketException) { } // stopped
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    byte[] first = new byte[1];
                    bool secure = client.Client.Receive(first, SocketFlags.Peek) == 1 && first[0] == 0x16;
                    if (secure)
                    {
                        SslStream ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(Certificate, false, SslProtocols.Tls12, false);
                        stream = ssl;
                    }
                    OnlineRequest request = OnlineRequest.Read(stream, secure);
                    if (request != null)
                        Answer(stream, request);
                }
                catch (Exception) { } // the client went away or spoke no HTTP
            }
        }

        private void Answer(Stream stream, OnlineRequest request)
        {
            lock (m_requests)
                m_requests.Add(request);
            int status = 200;
            object reply;
            if (request.ViaProxy && ProxyCredential != null && !request.HasProxyCredential(ProxyCredential))
            {
                status = 407;
                reply = Error(407, "Proxy authentication required.");
            }
            else
            {
                Func<OnlineRequest, object> handler = Find(request);
                try
                {
                    reply = handler != null ? handler(request) : Error(404, "No such resource: " + request.Path);
                    status = handler != null ? 200 : 404;
                }
                catch (Exception e)
                {
                    status = 500;
                    reply = Error(500, e.Message);
                }
            }

            byte[] body = reply as byte[] ?? Encoding.UTF8.GetBytes(reply as string ?? new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(reply));
            string type = reply is byte[] ? "application/octet-stream" : reply is string ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            string head = "HTTP/1.1 " + status + " " + (HttpStatusCode)status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n"
                + (status == 407 ? "Proxy-Authenticate: Basic realm=\"proxy\"\r\n" : "") + "\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        private Func<OnlineRequest, object> Find(OnlineRequest request)
        {
            string[] path = Segments(request.Path);
            lock (m_routes)
            {
                foreach (KeyValuePair<string[], Func<OnlineRequest, object>> route in m_routes)
                {
                    string[] pattern = route.Key;
                    if ((pattern[0] != "*" && !pattern[0].Equals(request.Method, StringComparison.OrdinalIgnoreCase)) || pattern.Length - 1 != path.Length)
                        continue;
                    var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    bool match = true;
                    for (int i = 0; i < path.Length && match; i++)
                    {
                        string segment = pattern[i + 1];
                        if (segment.StartsWith("{") && segment.EndsWith("}"))
                            values[segment.Substring(1, segment.Length - 2)] = path[i];
                        else
                            match = segment.Equals(path[i], StringComparison.OrdinalIgnoreCase);
                    }
                    if (match)
                    {
                        request.RouteValues = values;
                        return route.Value;
                    }
                }
            }
            return null;
        }

        private static string[] Segments(string path)
        {
            while (path.Contains("//"))
                path = path.Replace("//", "/");
            return (path.StartsWith("/") ? path.Substring(1) : path).Split('/');
        }

        private static readonly Lazy<X509Certificate2> s_certificate = new Lazy<X509Certificate2>(() =>
        {
            RSA key = new RSACryptoServiceProvider(2048);
            X509CertificateBuilder builder = new X509CertificateBuilder(3)
            {
                SerialNumber = Guid.NewGuid().ToByteArray(),
                IssuerName = "CN=127.0.0.1",
                SubjectName = "CN=127.0.0.1",
                NotBefore = DateTime.UtcNow.AddDays(-1),
                NotAfter = DateTime.UtcNow.AddDays(7),
                SubjectPublicKey = key,
                Hash = "SHA256",
            };
            PKCS12 pfx = new PKCS12 { Password = "local" };
            pfx.AddCertificate(new Mono.Security.X509.X509Certificate(builder.Sign(key)));
            pfx.AddPkcs8ShroudedKeyBag(key);
            return new X509Certificate2(pfx.GetBytes(), "local");
        });
    }

    /// <summary>One request as received: the target as sent, its path, query, form body and headers.</summary>
    public sealed class OnlineRequest
    {
        public string Method { get; private set; }

        /// <summary>The request target as sent: an absolute address when it came as to a proxy.</summary>
        public string Target { get; private set; }

        /// <summary>The decoded path, without the query.</summary>
        public string Path { get; private set; }

        public bool Secure { get; private set; }

        public NameValueCollection Headers { get; private set; }

        public NameValueCollection Query { get; private set; }

        /// <summary>The body's fields when it is form-encoded; empty otherwise.</summary>
        public NameValueCollection Form { get; private set; }

        public string Body { get; private set; }

        /// <summary>The values of the route's "{name}" segments.</summary>
        public Dictionary<string, string> RouteValues { get; internal set; }

        public bool ViaProxy { get { return !Target.StartsWith("/"); } }

        /// <summary>The scheme and host the client addressed, e.g. "https://127.0.0.1:5000".</summary>
        public string BaseUrl { get { return (Secure ? "https://" : "http://") + Headers["Host"]; } }

        /// <summary>A field of the form, else of the query.</summary>
        public string this[string name] { get { return Form[name] ?? Query[name]; } }

        internal bool HasProxyCredential(NetworkCredential credential)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credential.UserName + ":" + credential.Password));
            return Headers["Proxy-Authorization"] == expected;
        }

        internal static OnlineRequest Read(Stream stream, bool secure)
        {
            var head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 1] != '\n' || head[head.Count - 3] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return null;
                head.Add((byte)b);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[] requestLine = lines[0].Split(' ');
            var request = new OnlineRequest { Method = requestLine[0], Target = requestLine[1], Secure = secure, Headers = new NameValueCollection(StringComparer.OrdinalIgnoreCase) };
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    request.Headers.Add(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
            }
            if (string.Equals(request.Headers["Expect"], "100-continue", StringComparison.OrdinalIgnoreCase))
            {
                byte[] proceed = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(proceed, 0, proceed.Length);
            }

            byte[] body = new byte[int.Parse(request.Headers["Content-Length"] ?? "0")];
            for (int read = 0, n; read < body.Length; read += n)
                if ((n = stream.Read(body, read, body.Length - read)) == 0)
                    return null;
            request.Body = Encoding.UTF8.GetString(body);

            string target = request.ViaProxy ? new Uri(request.Target).PathAndQuery : request.Target;
            int query = target.IndexOf('?');
            request.Path = Uri.UnescapeDataString(query < 0 ? target : target.Substring(0, query));
            request.Query = HttpUtility.ParseQueryString(query < 0 ? "" : target.Substring(query + 1));
            bool isForm = (request.Headers["Content-Type"] ?? "").StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase);
            request.Form = HttpUtility.ParseQueryString(isForm ? request.Body : "");
            return request;
        }
    }
}
