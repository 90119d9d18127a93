// Stand-in for the uhttpsharp library (not served by NuGet here): a response as the handlers build it.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace uhttpsharp
{
    public enum HttpResponseCode
    {
        Ok = 200,
        NotFound = 404,
        InternalServerError = 500
    }

    public class HttpResponse
    {
        private readonly HttpResponseCode _code;
        private readonly string _contentType;
        private readonly Stream _content;
        private readonly byte[] _body;
        private readonly List<KeyValuePair<string, string>> _headers;

        public bool CloseConnection { get; private set; }

        public HttpResponse(HttpResponseCode code, string contentType, Stream contentStream, bool keepAliveConnection, IEnumerable<KeyValuePair<string, string>> headers)
        {
            _code = code;
            _contentType = contentType;
            _content = contentStream;
            _headers = new List<KeyValuePair<string, string>>(headers ?? new KeyValuePair<string, string>[0]);
            CloseConnection = !keepAliveConnection;
        }

        /// <summary>A body kept as bytes, so that one response can answer many requests.</summary>
        public HttpResponse(HttpResponseCode code, byte[] contentStream, bool keepAliveConnection)
            : this(code, contentStream, null, keepAliveConnection)
        {
        }

        public HttpResponse(HttpResponseCode code, string content, IEnumerable<KeyValuePair<string, string>> headers, bool keepAliveConnection)
            : this(code, Encoding.UTF8.GetBytes(content), headers, keepAliveConnection)
        {
        }

        private HttpResponse(HttpResponseCode code, byte[] body, IEnumerable<KeyValuePair<string, string>> headers, bool keepAliveConnection)
            : this(code, "text/html; charset=utf-8", null, keepAliveConnection, headers)
        {
            _body = body;
        }

        public HttpResponse(HttpResponseCode code, string content, bool keepAliveConnection)
            : this(code, content, null, keepAliveConnection)
        {
        }

        /// <summary>Writes the status line, the headers and the body, then releases the body's stream.</summary>
        internal void WriteTo(Stream output)
        {
            using (Stream content = _content ?? new MemoryStream(_body))
            {
                StringBuilder head = new StringBuilder();
                head.AppendFormat("HTTP/1.1 {0} {1}\r\n", (int)_code, _code);
                head.AppendFormat("Content-Type: {0}\r\nContent-Length: {1}\r\n", _contentType, content.Length);
                head.AppendFormat("Connection: {0}\r\n", CloseConnection ? "close" : "keep-alive");
                foreach (KeyValuePair<string, string> header in _headers)
                {
                    head.AppendFormat("{0}: {1}\r\n", header.Key, header.Value);
                }
                byte[] headBytes = Encoding.UTF8.GetBytes(head.Append("\r\n").ToString());
                output.Write(headBytes, 0, headBytes.Length);
                content.CopyTo(output);
                output.Flush();
            }
        }
    }
}
