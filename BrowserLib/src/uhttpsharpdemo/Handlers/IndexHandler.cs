/*
 * Serves a placeholder page that refreshes to login after one second, titled with the entry
 * assembly's version. Both responses are built once in the constructor; Handle only logs the
 * visitor and returns the one matching the request's keep-alive header.
 */
namespace uhttpsharpdemo.Handlers
{
    using System;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;

    using uhttpsharp;
    using uhttpsharp.Headers;

    public class IndexHandler : IHttpRequestHandler
    {
        private readonly HttpResponse _response;

        private readonly HttpResponse _keepAliveResponse;

        public IndexHandler()
        {
            var version = Assembly.GetEntryAssembly().GetName().Version;
            // Major, minor and build only; the revision part is left out.
            String versionStr = version.Major + "." + version.Minor + "." + version.Build;
            string html =
    string.Format(@"<!DOCTYPE html>
<html>
   <head>
      <title>File Manager v{0}</title>
      <meta http-equiv = 'refresh' content = '1; url = login' />
   </head>
   <body >
      Loading ...
    </body>
   </html>", versionStr);

            var buffer = Encoding.UTF8.GetBytes(html);
            _keepAliveResponse = new HttpResponse(HttpResponseCode.Ok, buffer, true);
            // Both responses share this one byte array and are reused for every request.
            _response = new HttpResponse(HttpResponseCode.Ok, buffer, false);
        }

        public Task Handle(IHttpContext context, System.Func<Task> next)
        {
            BrowserLib.Shared.logWebUser(context);
            context.Response = context.Request.Headers.KeepAliveConnection() ? _keepAliveResponse : _response;
            
            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }
    }
}
