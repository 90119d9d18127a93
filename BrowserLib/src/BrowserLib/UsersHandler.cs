/*
 * Shows the stored users with their rights and date added, each name linking to /add?us=... for
 * that user, to a token with the manage right; any other token is sent to /login. redirectTo
 * builds the refresh page that the handlers use in place of an HTTP redirect status.
 */
using System;
using System.Threading.Tasks;

using uhttpsharp;
using uhttpsharpdemo.Handlers;

namespace BrowserLib
{
    /// <summary>The stored users and their rights, for a token that can manage users.</summary>
    public class UsersHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, Func<Task> next)
        {
            BrowserLib.Shared.logWebUser(context);
            String token = "";
            try
            {
                token = context.Request.QueryString.GetByName("token");
            }
            catch
            {
                BrowserLib.Shared.writeLog("Invalid query string", System.Diagnostics.EventLogEntryType.Information);
            }

            // A missing token was left as "", which matches no entry in tokenUser, so it is
            // redirected too.
            if (!BrowserLib.Shared.canManageUsers(token))
            {
                context.Response = redirectTo("/login");
                return TaskFactoryExtensions.GetCompleted(Task.Factory);
            }

            String rows = "";
            // Only stored users are listed; the root login is built from the config and has no
            // entry here.
            foreach (ConfigObjectEntity o in BrowserLib.Shared.appConfigData.userList)
            {
                // The name is URL-encoded for the link and HTML-encoded for display; rights print
                // as True or False, and the date in the server's culture format.
                rows += String.Format("<tr><td><a href='/add?us={0}&token={1}'>{2}</a></td><td>{3}</td><td>{4}</td><td>{5}</td><td>{6}</td></tr>",
                    BrowserLib.Shared.getUrlEncode(o.userName), token, System.Web.HttpUtility.HtmlEncode(o.userName), o.canManageUsers, o.canBrowseFiles, o.canDownloadFiles, o.dateAdded);
            }
            String body = "<table><tr><th>Username</th><th>Manage users</th><th>Browse files</th><th>Download files</th><th>Added</th></tr>" + rows + "</table>";
            String links = String.Format("<a href='/add?token={0}'>Add User</a>&nbsp;&nbsp;", token);
            if (BrowserLib.Shared.canBrowseFile(token))
            {
                links += String.Format("<a href='/list?token={0}'>View files</a>&nbsp;&nbsp;", token);
            }
            links += String.Format("<a href='/logout?token={0}'>Logout</a>", token);
            String buffer = ContentHandler.getPageTemplate("Users", body, links, "/users?token=" + token);
            context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, true);
            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }

        /// <summary>A page that forwards the browser to the address.</summary>
        internal static HttpResponse redirectTo(String url)
        {
            // Answers 200 with a page whose meta refresh, after 0 seconds, sends the browser to
            // url; url is placed in the attribute as given.
            var buffer =
            string.Format(@"
<html>
<head> 
  <meta http-equiv='refresh' content='0; URL={0}' />
</head>
<body></body></html>", url);
            return new HttpResponse(HttpResponseCode.Ok, buffer, true);
        }
    }
}
