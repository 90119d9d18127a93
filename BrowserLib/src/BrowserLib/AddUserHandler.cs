/*
 * Builds the add-user, edit-user or change-password form from the add_user resource template. It
 * reads token, pwd and us from the query string. When us names a configured user, that user's
 * rights fill the checkboxes and the form switches to edit mode; pwd=1 then overrides the titles
 * and hides the rights section. The form is returned only when the token may manage users or
 * password mode is on; otherwise the reply is a page that refreshes straight to login. Every value
 * reaches the page through plain ###name### placeholder substitution.
 */
using BrowserLib.Properties;
using System;
using uhttpsharp;
using System.Threading.Tasks;
using uhttpsharp.Headers;
namespace BrowserLib
{
    public class AddUserHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, Func<Task> next)
        {
            IHttpHeaders hh = context.Request.QueryString;

            // Stays empty when the parameter can't be read, and the rights checks below then run
            // with an empty token.
            String token = "";
            try
            {
                token = hh.GetByName("token");
            }
            catch
            {
                BrowserLib.Shared.writeLog("Invalid query string", System.Diagnostics.EventLogEntryType.Information);
            }
            
            bool passwordMode = false;
            try
            {
                String pwd = hh.GetByName("pwd");
                // Only the exact value "1" turns password mode on; a missing parameter or any
                // other value leaves it off.
                passwordMode = pwd == "1";
            }
            catch { }

            // These defaults describe add mode: no name, all rights unchecked, Add User titles and
            // no help text.
            String username = "";
            String browseChecked = "";
            String updateDisplayStyle = "";

            String manageChecked = "";
            String editMode = "false";
            String downloadChecked = "";

            String initialTitle = "Add User";
            String btnTitle = "Add User";
            String userHelpTxt = "";

            try
            {
                username = hh.GetByName("us");

                if (username != null)
                {
                    if (username.Length > 0)
                    {
                        // Exact, case-sensitive match on userName; with no match the entered name
                        // is still prefilled but the form stays in add mode.
                        ConfigObjectEntity o = BrowserLib.Shared.appConfigData.userList.Find(p => p.userName == username);
                        if (o != null)
                        {
                            if (o.canBrowseFiles) browseChecked = "checked";
                            if (o.canManageUsers) manageChecked = "checked";
                            if (o.canDownloadFiles) downloadChecked = "checked";
                            updateDisplayStyle = "readonly";
                            initialTitle = "Edit User";
                            editMode = "true";
                            btnTitle = "Update User";
                            userHelpTxt = "(blank to keep current value)";
                        }
                    }
                }
            }
            catch { }

            // Applied after the user lookup so its titles win even for a matched user; the edit
            // flag and checkbox states from the lookup still reach the page.
            if (passwordMode)
            {
                initialTitle = "Change Password";
                btnTitle = "Change Password";
                userHelpTxt = "";
            }
            
            bool canManageUsers = BrowserLib.Shared.canManageUsers(token);
            // With pwd=1 the form is served even when the token lacks user-management rights.
            if (canManageUsers | passwordMode) // only users allowed to manage users can show the page, or when in password rest mode
            {
                string buffer = "";
                try
                {
                    buffer = Resources.add_user;

                    String backLink = "";
                    String backLinkText = "";
                    
                    String browseDisplay1 = "";
                    String browseDisplay2 = "";
                    String browseDisplay3 = "<br/>";

                    // When browse rights are disabled, the three fragments hide the browse option
                    // and drop its line break.
                    if (!BrowserLib.Shared.enableBrowseRights)
                    {
                        browseDisplay1 = "style='display:none'";
                        browseDisplay2 = ";display:none";
                        browseDisplay3 = "";
                    }

                    String rightsDisplay = "";
                    if (passwordMode) // password reset mode, no need for permissions 
                    {
                        rightsDisplay = "style='display:none'";
                    }

                    // The back link follows the strongest right: user managers go to the user
                    // list, browsers to the file list, anyone else to logout.
                    if (canManageUsers)
                    {
                        backLinkText = "Back to list";
                        backLink = "/users?token=" + token;
                    }
                    else if (BrowserLib.Shared.canBrowseFile(token))
                    {
                        backLinkText = "Back to list";
                        backLink = "/list?token=" + token;
                    }
                    else
                    {
                        // back to login
                        backLinkText = "Back to login";
                        backLink = "/logout";
                    }
                    buffer = buffer.Replace("###backLinkHref###", backLink);
                    buffer = buffer.Replace("###backLinkText###", backLinkText);
                    buffer = buffer.Replace("###rightsen###", rightsDisplay);
                    buffer = buffer.Replace("###browseen1###", browseDisplay1);
                    buffer = buffer.Replace("###browseen2###", browseDisplay2);
                    buffer = buffer.Replace("###browseen3###", browseDisplay3);
                    buffer = buffer.Replace("###title###", initialTitle);
                    buffer = buffer.Replace("###userOpt###", updateDisplayStyle);
                    // The name comes straight from the query string, so it is HTML-encoded before
                    // insertion.
                    buffer = buffer.Replace("###username###", System.Web.HttpUtility.HtmlEncode(username));
                    buffer = buffer.Replace("###browse###", browseChecked);
                    buffer = buffer.Replace("###download###", downloadChecked);
                    buffer = buffer.Replace("###manage###", manageChecked);
                    buffer = buffer.Replace("###edit###", editMode);
                    buffer = buffer.Replace("###pwd###", passwordMode ? "1" : "0");
                    buffer = buffer.Replace("###actionBtn###", btnTitle);
                    buffer = buffer.Replace("###pwdPrompt###", userHelpTxt);

                }
                catch (System.Exception ex)
                {
                    BrowserLib.Shared.writeLog("Error parsing add user page page: " + ex.ToString(), System.Diagnostics.EventLogEntryType.Warning);
                    buffer = ex.ToString(); // this will return an error message in the page
                }
                context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, true);
            }
            else
            {
                // Relative refresh to login with no delay.
                var buffer =
                string.Format(@"
<html>
<head> 
  <meta http-equiv='refresh' content='0; URL=login' />
</head>
<body></body></html>");
                context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, true);
            }
            // All work is synchronous and next is never called, so no later handler runs for this
            // request.
            return uhttpsharp.TaskFactoryExtensions.GetCompleted(Task.Factory);
        }

    }
}
