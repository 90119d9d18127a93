/*
 * Saves the add-user form. With pwd=1, any valid token changes the password of its own stored
 * user; otherwise a token with the manage right creates a user or, with edit=true, updates an
 * existing one. Parameters come from the query string through getValue, so a missing one counts as
 * empty. On success the whole users file is rewritten through Shared.saveAppData and the browser
 * is sent back to a page the token's rights allow; on an error a page shows the message and
 * nothing is saved.
 */
using System;
using System.Threading.Tasks;
using uhttpsharp;
using uhttpsharp.Headers;
using uhttpsharpdemo.Handlers;

namespace BrowserLib
{
    /// <summary>
    /// The add user form's target: adds a user, updates one (edit mode), or changes the logged-in
    /// user's own password (password mode), then saves the stored users.
    /// </summary>
    public class SaveUserHandler : IHttpRequestHandler
    {
        /// <summary>
        /// GetByName throws for a missing parameter; returning "" lets each check below treat
        /// absent and empty alike.
        /// </summary>
        private static String getValue(IHttpHeaders hh, String name)
        {
            try
            {
                return hh.GetByName(name);
            }
            catch
            {
                return "";
            }
        }

        public Task Handle(IHttpContext context, Func<Task> next)
        {
            BrowserLib.Shared.logWebUser(context);
            IHttpHeaders hh = context.Request.QueryString;
            String token = getValue(hh, "token");
            String username = getValue(hh, "us").Trim();
            String password = getValue(hh, "pa");
            String error = "";
            ConfigObjectEntity user;

            if (getValue(hh, "pwd") == "1")
            {
                ConfigObjectEntity current = BrowserLib.Shared.tokenUser(token);
                if (current == null)
                {
                    context.Response = UsersHandler.redirectTo("/login");
                    return TaskFactoryExtensions.GetCompleted(Task.Factory);
                }
                // A root token's entry is built from the config, not taken from userList, so
                // unless a stored user shares its name, user is null here for root.
                user = BrowserLib.Shared.appConfigData.userList.Find(p => p.userName == current.userName);
                if (user == null) error = "The root password is set in the config app.";
                else if (password.Length == 0) error = "Please enter the new password.";
                else user.userPasswordSHA256 = BrowserLib.Shared.ComputeSha256Base64(password);
            }
            else
            {
                if (!BrowserLib.Shared.canManageUsers(token))
                {
                    context.Response = UsersHandler.redirectTo("/login");
                    return TaskFactoryExtensions.GetCompleted(Task.Factory);
                }
                user = BrowserLib.Shared.appConfigData.userList.Find(p => p.userName == username);
                // Edit mode needs an existing user and allows an empty password, which keeps the
                // stored hash; a new user needs a free name that is not root's and a password.
                if (getValue(hh, "edit") == "true")
                {
                    if (user == null) error = "User not found: " + username;
                }
                else if (username.Length == 0 || user != null || username == BrowserLib.Shared.rootUsername) error = "The username is empty or already taken.";
                else if (password.Length == 0) error = "Please enter a password.";
                else
                {
                    user = new ConfigObjectEntity { userName = username, dateAdded = DateTime.Now };
                    BrowserLib.Shared.appConfigData.userList.Add(user);
                }
                // Reached only without an error, so user is set. Browsers send "on" for a ticked
                // checkbox and nothing for a clear one, so a right left unticked is removed. The
                // token's own rights do not change, since login copies them into a separate entry.
                if (error.Length == 0)
                {
                    user.canManageUsers = getValue(hh, "manage") == "on";
                    user.canBrowseFiles = getValue(hh, "browse") == "on";
                    user.canDownloadFiles = getValue(hh, "download") == "on";
                    if (password.Length > 0) user.userPasswordSHA256 = BrowserLib.Shared.ComputeSha256Base64(password);
                }
            }

            // The target follows the token's rights as copied at login: the users page, else the
            // file list, else logout.
            String back = "/logout?token=" + token;
            if (BrowserLib.Shared.canManageUsers(token)) back = "/users?token=" + token;
            else if (BrowserLib.Shared.canBrowseFile(token)) back = "/list?token=" + token;
            if (error.Length > 0)
            {
                String links = String.Format("<a href='{0}'>Back</a>", back);
                context.Response = new HttpResponse(HttpResponseCode.Ok, ContentHandler.getPageTemplate("Cannot save the user", error, links, back), true);
            }
            else
            {
                // Every error path above leaves userList as it was, so saving only here is enough.
                BrowserLib.Shared.saveAppData();
                BrowserLib.Shared.writeLog("Saved user " + user.userName, System.Diagnostics.EventLogEntryType.Information, true);
                context.Response = UsersHandler.redirectTo(back);
            }
            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }
    }
}
