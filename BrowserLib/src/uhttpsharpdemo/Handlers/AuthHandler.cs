/*
 * Processes a login attempt and redirects by result. It logs the visitor, reads the us and pa
 * credentials plus optional d and f, and requests a new access token from Shared unless the root
 * account is blocked for this caller. A non-empty token leads to the file, the user list or the
 * file list depending on its rights. Otherwise the reply goes back to login with an err code and
 * the original f and d. Successful logins also get a token cookie.
 */
using System;
using uhttpsharp;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using uhttpsharp.Headers;
using System.Web;

namespace uhttpsharpdemo.Handlers
{
    public class AuthHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, System.Func<Task> next)
        {
            BrowserLib.Shared.logWebUser(context);
            String token = "";
            String directory = "";
            String file = "";

            try
            {
                IHttpHeaders hh = context.Request.QueryString;
                String us = hh.GetByName("us");
                String pa = hh.GetByName("pa");

                bool blockRoot = false;
                
                try
                {
                    String remoteIP = context.RemoteEndPoint.ToString();
                    // Root is blocked unless the request comes from a local address and root is
                    // enabled; for example, root from a non-local address is refused even with
                    // enableRoot set.
                    blockRoot = us == BrowserLib.Shared.rootUsername && (!BrowserLib.Shared.isLocalIP(remoteIP) || !BrowserLib.Shared.enableRoot);
                    if (blockRoot)
                    {
                        BrowserLib.Shared.writeLog("Blocking unauthorized root access from: " + remoteIP + ". Enable root = " + BrowserLib.Shared.enableRoot, EventLogEntryType.Warning);
                    }
                }
                catch (System.Exception exIP)
                {
                    BrowserLib.Shared.writeLog("Error parsing client IP: " + exIP.ToString(), EventLogEntryType.Warning);
                }
                
                if (!blockRoot)
                {
                    // When skipped, token stays empty and the reply is the failed-login redirect.
                    token = BrowserLib.Shared.generateNewAccessTokenForUser(us, pa);
                }

                try
                {
                    directory = hh.GetByName("d");
                }
                catch { }
                try
                {
                    file = hh.GetByName("f");
                    file = file.Replace(" ", "+"); // this is needed because spaces also have a secondary URL
                }
                catch { }
            }
            catch (System.Exception ex)
            {
                BrowserLib.Shared.writeLog("Error parsing query string: " + ex.ToString(), EventLogEntryType.Warning);
            }

            // Guards against null lookups so the Length checks below can't throw.
            if (directory == null) directory = "";
            if (file == null) file = "";
            
            String redirect = "";
            // Checks run in priority order: a requested file with download rights wins, then user
            // management, then browsing, then download-only.
            if (token.Length > 0)
            {
                // logged in with access rights
                if (file.Length > 0 && BrowserLib.Shared.canDownloadFiles(token))
                {
                    // download a file
                    if (directory.Length == 0) directory = BrowserLib.Shared.emptyDirNotation;
                    // For d=reports and f=x.wav this gives /content/reports/x.wav?token=T;
                    // ContentHandler splits on '/' and URL-decodes each part.
                    redirect = String.Format("/content/{0}/{1}?token={2}", HttpUtility.UrlEncode(directory), HttpUtility.UrlEncode(file), token);
                }
                else if (BrowserLib.Shared.canManageUsers(token))
                {
                    redirect = "/users?token=" + token;
                }
                else if (BrowserLib.Shared.canBrowseFile(token))
                {
                    redirect = "/list?token=" + token;
                }
                else if (BrowserLib.Shared.canDownloadFiles(token))
                {
                    // download but not browse, back to login
                    redirect = String.Format("/login?err=4&f={0}&d={1}&token={2}", HttpUtility.UrlEncode(file), HttpUtility.UrlEncode(directory), token);
                }
                else
                {
                    // what kind of rights do we have if we can't browse files or manage users. Back to login
                    redirect = String.Format("/login?err=2&f={0}&d={1}&token={2}", HttpUtility.UrlEncode(file), HttpUtility.UrlEncode(directory), token);
                }
            }
            else
            {
                // The token here is always empty, so the token parameter is blank.
                redirect = String.Format("/login?err=1&f={0}&d={1}&token={2}", HttpUtility.UrlEncode(file), HttpUtility.UrlEncode(directory), token);
            }

            var buffer = 
            string.Format(@"
<html>
<head> 
  <meta http-equiv='refresh' content='0; URL={0}' />
</head>
<body></body></html>", redirect);
            
            List<KeyValuePair<string, string>> responseHeaders = new List<KeyValuePair<string, string>>();
            if (token.Length > 0)
            {
                DateTime cookieExpiry = DateTime.UtcNow.AddSeconds(BrowserLib.Shared.sessionExpirySeconds);
                // Expiry is sessionExpirySeconds after now in UTC, formatted with the invariant
                // culture so month abbreviations don't depend on the server locale.
                String TokenCookie = String.Format("token={0};expires={1};path=/;", token, cookieExpiry.ToString("dd-MMM-yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture));
                responseHeaders.Add(new KeyValuePair<string, string>("Set-Cookie", TokenCookie));
            }

            // The redirect is done by the meta-refresh body under a 200 status, with the cookie
            // header attached.
            context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, responseHeaders, true);
            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }
    }
}
