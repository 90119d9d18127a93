// Stand-in for the uhttpsharp library (not served by NuGet here): a small HTTP/1.1 server that
// listens on ports (HTTPS through SslStream), parses GET requests and runs them through a chain of
// handlers, each of which can call the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using uhttpsharp.Headers;

namespace uhttpsharp
{
    public sealed class HttpServer : IDisposable
    {
        private readonly List<IHttpRequestHandler> _handlers = new List<IHttpRequestHandler>();
        private readonly List<TcpListener> _listeners = new List<TcpListener>();

        public void Use(IHttpRequestHandler handler)
        {
            _handlers.Add(handler);
        }

        /// <summary>Listens on the port, over HTTPS when a certificate is given.</summary>
        public void Listen(int port, X509Certificate certificate = null)
        {
            TcpListener listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            _listeners.Add(listener);
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                        return; // the listener was stopped
                    }
                    Task.Run(() => Serve(client, certificate));
                }
            });
        }

        private async Task Serve(TcpClient client, X509Certificate certificate)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    if (certificate != null)
                    {
                        SslStream ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(certificate);
                        stream = ssl;
                    }
                    HttpContext context;
                    while ((context = ReadRequest(stream, client.Client.RemoteEndPoint)) != null)
                    {
                        await Run(context, 0).ConfigureAwait(false);
                        HttpResponse response = context.Response ?? new HttpResponse(HttpResponseCode.NotFound, "Not Found", false);
                        response.WriteTo(stream);
                        if (response.CloseConnection || !context.Request.Headers.KeepAliveConnection()) break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Connection error: " + ex.Message);
                }
            }
        }

        private Task Run(IHttpContext context, int index)
        {
            if (index == _handlers.Count) return TaskFactoryExtensions.GetCompleted(Task.Factory);
            return _handlers[index].Handle(context, () => Run(context, index + 1));
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r') line.Append((char)b);
            }
            return b < 0 && line.Length == 0 ? null : line.ToString();
        }

        private static HttpContext ReadRequest(Stream stream, EndPoint remoteEndPoint)
        {
            string requestLine = ReadLine(stream);
            if (string.IsNullOrEmpty(requestLine)) return null;
            string[] parts = requestLine.Split(' ');
            if (parts.Length < 3) return null;

            HttpHeaders headers = new HttpHeaders();
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) headers.Values[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            // HTTP/1.1 keeps the connection open unless the client says otherwise.
            if (parts[2] == "HTTP/1.1" && !headers.Values.ContainsKey("Connection")) headers.Values["Connection"] = "keep-alive";
            string length;
            if (headers.Values.TryGetValue("Content-Length", out length))
            {
                stream.Read(new byte[int.Parse(length)], 0, int.Parse(length));
            }

            HttpHeaders query = new HttpHeaders();
            int start = parts[1].IndexOf('?');
            if (start >= 0)
            {
                foreach (string pair in parts[1].Substring(start + 1).Split('&'))
                {
                    string[] nameValue = pair.Split(new[] { '=' }, 2);
                    query.Values[HttpUtility.UrlDecode(nameValue[0])] = nameValue.Length > 1 ? HttpUtility.UrlDecode(nameValue[1]) : "";
                }
            }
            HttpRequest request = new HttpRequest { Method = parts[0], Uri = new Uri(start >= 0 ? parts[1].Substring(0, start) : parts[1], UriKind.Relative), Headers = headers, QueryString = query };
            return new HttpContext { Request = request, RemoteEndPoint = remoteEndPoint };
        }

        public void Dispose()
        {
            foreach (TcpListener listener in _listeners)
            {
                listener.Stop();
            }
            _listeners.Clear();
        }
    }
}
