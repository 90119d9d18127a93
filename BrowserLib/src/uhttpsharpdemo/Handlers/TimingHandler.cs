/*
 * Times the downstream handlers and logs the request URI with the elapsed time; if a later handler
 * throws, the await rethrows and nothing is logged.
 */
namespace uhttpsharpdemo.Handlers
{
    using System.Diagnostics;
    using System.Threading.Tasks;

    using uhttpsharp;
    using uhttpsharp.Logging;

    public class TimingHandler : IHttpRequestHandler
    {
        private static readonly ILog Logger = LogProvider.GetCurrentClassLogger();

        public async Task Handle(IHttpContext context, System.Func<Task> next)
        {
            var stopWatch = Stopwatch.StartNew();
            await next();
            Logger.InfoFormat("request {0} took {1}", context.Request.Uri, stopWatch.Elapsed);
        }
    }
}
