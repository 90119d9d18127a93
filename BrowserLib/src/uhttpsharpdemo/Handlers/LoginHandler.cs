/*
 * Renders the login page from the login resource template. The company placeholder gets the
 * HTML-encoded configured company name, or a default heading when that name is empty, and the
 * version placeholder gets the entry assembly's major.minor.build.
 */
using System;
using uhttpsharp;
using System.Threading.Tasks;
using BrowserLib.Properties;
using System.Web;
using System.Reflection;
using uhttpsharp.Headers;
using System.Diagnostics;
namespace uhttpsharpdemo.Handlers
{
    public class LoginHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, System.Func<Task> next)
        {
            BrowserLib.Shared.logWebUser(context);
            String buffer = "";
            try
            {
                var version = Assembly.GetEntryAssembly().GetName().Version;
                String ver = version.Major + "." + version.Minor + "." + version.Build;
                String headerText = BrowserLib.Shared.appCompanyName.Length > 0 ? BrowserLib.Shared.appCompanyName : "Call Recording";
                buffer = Resources.login.Replace("###company###", HttpUtility.HtmlEncode(headerText));
                buffer = buffer.Replace("###ver###", ver);
            }
            catch (System.Exception ex)
            {
                BrowserLib.Shared.writeLog("Error parsing login page: " + ex.ToString(), EventLogEntryType.Warning);
                buffer = ex.ToString(); // this will return an error message in the login page
            }

            // The status is 200 even when the body holds the exception text from the catch above.
            context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, true);
            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }
    }
}
