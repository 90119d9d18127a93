/*
 * Ends a session: removes the query-string token from the access-token table and blanks its stored
 * search text. It then always returns a page that refreshes to login, plus a Set-Cookie header
 * that overwrites the token cookie with an expiry in the past.
 */
using System;
using uhttpsharp;
using uhttpsharp.Headers;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Diagnostics;

namespace uhttpsharpdemo.Handlers
{
    public class LogoutHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, System.Func<Task> next)
        {
            BrowserLib.Shared.logWebUser(context);
            try
            {
                IHttpHeaders hh = context.Request.QueryString;
                String token = hh.GetByName("token");
                try
                {
                    // Kept in its own try so a failure here still lets the token be removed below.
                    BrowserLib.Shared.searchTextForTokens[token] = "";
                }
                catch { }
                if (BrowserLib.Shared.accessTokens.ContainsKey(token)) BrowserLib.Shared.accessTokens.Remove(token);
            }
            catch
            {
                // Reached when reading or removing the token fails; the cookie is still cleared
                // below.
                BrowserLib.Shared.writeLog("Invalid query string", EventLogEntryType.Information);
            }
            var buffer = 
            string.Format(@"
<html>
<head> 
  <meta http-equiv='refresh' content='0; URL=login' />
</head>
<body></body></html>");

            List<KeyValuePair<string, string>> responseHeaders = new List<KeyValuePair<string, string>>();
            String TokenCookie = "token=XXX;expires={0};path=/;";
            // DateTime.MinValue gives an expiry long past, so the browser drops the cookie.
            DateTime cookieExpiry = DateTime.MinValue;
            String TokenCookieFormatted = String.Format(TokenCookie, (cookieExpiry.ToString("dd-MMM-yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture)));
            responseHeaders.Add(new KeyValuePair<string, string>("Set-Cookie", TokenCookieFormatted));

            context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, responseHeaders, true);
            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }
    }
}
