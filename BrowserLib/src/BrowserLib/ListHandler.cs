/*
 * Builds the HTML listing of one folder under browserLocalFolderPath for a token that may browse,
 * with a search box whose text is remembered per token in Shared.searchTextForTokens. The folder
 * comes from the d parameter, relative to the browser folder, with '.' or nothing meaning the
 * folder itself. Subfolder entries link back to /list with d extended, and file entries link to
 * /content/{dir}/{name} with the token. A missing or expired token, or one without the browse
 * right, gets a refresh page to /login instead.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using uhttpsharp;
using uhttpsharpdemo.Handlers;

namespace BrowserLib
{
    /// <summary>
    /// The files and folders of the browser folder (or of its folder d), filtered by the search text
    /// kept for the token, for a token with the browse right.
    /// </summary>
    public class ListHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, Func<Task> next)
        {
            BrowserLib.Shared.logWebUser(context);
            var hh = context.Request.QueryString;
            String token = "";
            String directory = "";
            try
            {
                token = hh.GetByName("token");
            }
            catch
            {
                BrowserLib.Shared.writeLog("Invalid query string", System.Diagnostics.EventLogEntryType.Information);
            }
            try
            {
                // A missing d makes GetByName throw, which leaves directory empty; slashes at both
                // ends are trimmed, so "/docs/" becomes "docs".
                directory = hh.GetByName("d").Trim('/');
            }
            catch { }
            if (directory == BrowserLib.Shared.emptyDirNotation) directory = "";

            // Runs before anything is read from disk; canBrowseFile also drops an expired token
            // from Shared.accessTokens.
            if (!BrowserLib.Shared.canBrowseFile(token))
            {
                context.Response = UsersHandler.redirectTo("/login");
                return TaskFactoryExtensions.GetCompleted(Task.Factory);
            }
            try
            {
                // Only a request that carries s replaces the stored search; folder and parent
                // links carry no s, so they keep the last search for this token and the filter
                // follows the user from folder to folder.
                BrowserLib.Shared.searchTextForTokens[token] = hh.GetByName("s");
            }
            catch { }
            String search;
            if (!BrowserLib.Shared.searchTextForTokens.TryGetValue(token, out search)) search = "";

            String body = String.Format("<form action='/list'><input type='hidden' name='token' value='{0}' /><input type='hidden' name='d' value='{1}' />" +
                "<input type='text' name='s' value='{2}' /> <input type='submit' value='Search' /></form><h3>/{3}</h3>",
                token, HttpUtility.HtmlAttributeEncode(directory), HttpUtility.HtmlAttributeEncode(search), HttpUtility.HtmlEncode(directory));
            String folder = Path.Combine(BrowserLib.Shared.browserLocalFolderPath, directory);
            // Path.Combine returns directory alone when it is rooted, so the combined path must
            // still pass ContentHandler.isInsideFolder (given with a trailing separator) and exist
            // before anything is listed.
            if (!ContentHandler.isInsideFolder(BrowserLib.Shared.browserLocalFolderPath, folder + Path.DirectorySeparatorChar) || !Directory.Exists(folder))
            {
                body += "Folder not found.";
            }
            else
            {
                if (directory.Length > 0)
                {
                    // Parent link: Path.GetDirectoryName("reports") is "", which leads back to the
                    // top folder.
                    body += String.Format("<a href='/list?token={0}&d={1}'>..</a><br/>", token, BrowserLib.Shared.getUrlEncode(Path.GetDirectoryName(directory)));
                }
                // UrlEncode escapes '/' as lower-case %2f, which is turned back so subfolders stay
                // path segments of the /content address: "my docs/a" becomes "my+docs/a". The top
                // folder is written as '.' so the address always has a directory segment.
                String contentDir = directory.Length > 0 ? BrowserLib.Shared.getUrlEncode(directory).Replace("%2f", "/") : BrowserLib.Shared.emptyDirNotation;
                foreach (String sub in Directory.GetDirectories(folder))
                {
                    String name = Path.GetFileName(sub);
                    // An empty search gives IndexOf 0, so every entry is listed; otherwise the
                    // name must contain the search text, ignoring case.
                    if (name.IndexOf(search, StringComparison.OrdinalIgnoreCase) < 0) continue;
                    body += String.Format("<a href='/list?token={0}&d={1}'>{2}/</a><br/>", token, BrowserLib.Shared.getUrlEncode(Path.Combine(directory, name)), HttpUtility.HtmlEncode(name));
                }
                foreach (String file in Directory.GetFiles(folder))
                {
                    String name = Path.GetFileName(file);
                    if (name.IndexOf(search, StringComparison.OrdinalIgnoreCase) < 0) continue;
                    body += String.Format("<a href='/content/{0}/{1}?token={2}'>{3}</a> ({4} bytes)<br/>", contentDir, BrowserLib.Shared.getUrlEncode(name), token, HttpUtility.HtmlEncode(name), new FileInfo(file).Length);
                }
            }

            String links = "";
            if (BrowserLib.Shared.canManageUsers(token))
            {
                links += String.Format("<a href='/users?token={0}'>Users</a>&nbsp;&nbsp;", token);
            }
            // The password link names the user from the token's own entry; in password mode,
            // SaveUserHandler changes the token's user whatever us says.
            links += String.Format("<a href='/add?us={0}&token={1}&pwd=1'>Change Password</a>&nbsp;&nbsp;", BrowserLib.Shared.getUrlEncode(BrowserLib.Shared.accessTokens[token].userName), token);
            links += String.Format("<a href='/logout?token={0}'>Logout</a>", token);
            String buffer = ContentHandler.getPageTemplate("Files", body, links, String.Format("/list?token={0}&d={1}", token, BrowserLib.Shared.getUrlEncode(directory)));
            context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, true);
            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }
    }
}
