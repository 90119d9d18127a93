// Stand-in for the uhttpsharp library (not served by NuGet here): the handler and context types
// that the browser's handlers are written against.
using System;
using System.Net;
using System.Threading.Tasks;
using uhttpsharp.Headers;

namespace uhttpsharp
{
    public interface IHttpRequestHandler
    {
        Task Handle(IHttpContext context, Func<Task> next);
    }

    public interface IHttpContext
    {
        HttpRequest Request { get; }
        HttpResponse Response { get; set; }
        EndPoint RemoteEndPoint { get; }
    }

    public class HttpRequest
    {
        public string Method { get; internal set; }
        /// <summary>The path of the request target, without its query: /content/dir/file.wav</summary>
        public Uri Uri { get; internal set; }
        public IHttpHeaders Headers { get; internal set; }
        public IHttpHeaders QueryString { get; internal set; }
    }

    internal class HttpContext : IHttpContext
    {
        public HttpRequest Request { get; set; }
        public HttpResponse Response { get; set; }
        public EndPoint RemoteEndPoint { get; set; }
    }

    public static class TaskFactoryExtensions
    {
        public static Task GetCompleted(this TaskFactory factory)
        {
            return Task.FromResult(0);
        }
    }

    /// <summary>Hands a request to the handler registered for the first segment of its path.</summary>
    public class HttpRouter : IHttpRequestHandler
    {
        private readonly System.Collections.Generic.Dictionary<string, IHttpRequestHandler> _handlers =
            new System.Collections.Generic.Dictionary<string, IHttpRequestHandler>(StringComparer.OrdinalIgnoreCase);

        public HttpRouter With(string firstSegment, IHttpRequestHandler handler)
        {
            _handlers[firstSegment] = handler;
            return this;
        }

        public Task Handle(IHttpContext context, Func<Task> next)
        {
            string path = context.Request.Uri.OriginalString.TrimStart('/');
            IHttpRequestHandler handler;
            return _handlers.TryGetValue(path.Split('/')[0], out handler) ? handler.Handle(context, next) : next();
        }
    }
}

namespace uhttpsharp.Headers
{
    public interface IHttpHeaders
    {
        /// <summary>The value of a header or query parameter; throws KeyNotFoundException when it is missing.</summary>
        string GetByName(string name);
    }

    internal class HttpHeaders : IHttpHeaders
    {
        internal readonly System.Collections.Generic.Dictionary<string, string> Values =
            new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string GetByName(string name)
        {
            return Values[name];
        }
    }

    public static class HttpHeadersExtensions
    {
        public static bool KeepAliveConnection(this IHttpHeaders headers)
        {
            try
            {
                return headers.GetByName("Connection").Equals("keep-alive", StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                return false;
            }
        }
    }
}

namespace uhttpsharp.Logging
{
    public interface ILog
    {
        void InfoFormat(string format, params object[] args);
    }

    public static class LogProvider
    {
        private class ConsoleLog : ILog
        {
            public void InfoFormat(string format, params object[] args)
            {
                Console.WriteLine(DateTime.Now + " - " + string.Format(format, args));
            }
        }

        /// <summary>
        /// Always returns a logger that writes each message to the console, unlike uhttpsharp,
        /// whose LogProvider passes messages to a logging library it finds and logs nothing when
        /// there is none.
        /// </summary>
        public static ILog GetCurrentClassLogger()
        {
            return new ConsoleLog();
        }
    }
}
