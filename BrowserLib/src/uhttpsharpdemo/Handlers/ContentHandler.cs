using System;
using uhttpsharp;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace uhttpsharpdemo.Handlers
{
    public class ContentHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, System.Func<Task> next)
        {
            BrowserLib.Shared.logWebUser(context);
            bool fileFound = false;
            String directory = "";
            String file = "";
            // Stays empty until both name parts are known.
            String localFilePath = "";
            String token = "";
            String links = "";
            bool validFilePath = false;
            try
            {
                //the URL will be like http://server:port/content/maindir/subdir/filename.wav
                String url = context.Request.Uri.OriginalString;
                try
                {
                    token = context.Request.QueryString.GetByName("token"); // token might be url encoded but don't decode -- we want to just compare the value directly
                }
                catch
                {
                }
                
                //strip any trailing params like https://server:port/content/temp/url.wav?var=a
                int startParam = url.IndexOf("?");
                if (startParam >= 0)
                {
                    url = url.Substring(0, startParam);
                }

                //strip up to the & param too
                int andParam = url.IndexOf("&");
                // A '&' left in the path part also ends it, so a file name must carry '&'
                // percent-encoded to be read whole.
                if (andParam >= 0)
                {
                    url = url.Substring(0, andParam);
                }


                //----------- DIR NAME
                int index = url.IndexOf("/", 1); // Find the 2nd "/"
                int rindex = url.LastIndexOf("/"); // Find the last "/"
                // Trim the 2 slashes, if found, to extract the directory name
                if (rindex >= index && index >= 0)
                {
                    if (rindex == index) // /content/temp.bla => URL - directory " + "temp.bla => file
                    {
                        // A path of /content/ yields an empty file name, which ends in the 404
                        // branch.
                        file = url.Substring(rindex + 1).Trim();
                        directory = BrowserLib.Shared.emptyDirNotation;   // root dir
                    }
                    else // /content/temp/url.wav => directory = temp, file = url.wav
                    {
                        // For /content/temp/url.wav, index is 8 and rindex 13, so directory is
                        // Substring(9, 4) = temp; for /content/a/b/c.wav the directory is a/b.
                        directory = url.Substring(index + 1, rindex - index - 1).Trim();
                        file = url.Substring(rindex + 1).Trim();
                    }
                }
                else
                {
                    // For example, /content has no second slash, so index is -1, both names stay
                    // empty and the reply is 404.
                    BrowserLib.Shared.writeLog("Invalid URL: " + url, EventLogEntryType.Information);
                }

            }
            catch (System.Exception ex1)
            {
                BrowserLib.Shared.writeLog("Error parsing URL: " + ex1.ToString(), EventLogEntryType.Warning);
            }
            // URL-decode the folder and file names (+ back to space, %xx escapes)
            directory = System.Web.HttpUtility.UrlDecode(directory);
            // Decoding after the split keeps an encoded slash inside its own part.
            file = System.Web.HttpUtility.UrlDecode(file);
            if (directory.Length > 0 && file.Length > 0)
            {
                try
                {
                    // Navigation links for the status and error pages: View files only with browse
                    // rights, Change Password only for a known token, Logout always.
                    if (BrowserLib.Shared.canBrowseFile(token))
                    {
                        links = String.Format("<a href='/list?token={0}&d={1}'>View files</a>&nbsp;&nbsp;", token, directory);
                    }
                    if (BrowserLib.Shared.accessTokens.ContainsKey(token))
                    {
                        String username = BrowserLib.Shared.accessTokens[token].userName;
                        links += String.Format("<a href='/add?us={0}&token={1}&pwd=1'>Change Password</a>&nbsp;&nbsp;", username, token);
                    }

                    links += String.Format("<a href='/logout?token={0}'>Logout</a>", token);

                    if (file != null && directory != null)
                    {
                        // Built from the decoded directory before the character filter below, so a
                        // nested directory such as a/b is kept here.
                        localFilePath = BrowserLib.Shared.browserLocalFolderPath + @"\" + directory + @"\" + file;
                        Regex rgx = new Regex("[^a-zA-Z0-9 -]"); // SANITISE DIR NAME
                        // Keeps only letters, digits, spaces and hyphens, so my_dir.2 becomes
                        // mydir2. This reduced name feeds the queue file names and the login
                        // redirect, not localFilePath.
                        directory = rgx.Replace(directory, "");
                        directory = directory.Trim();
                        if (directory == "") directory = BrowserLib.Shared.emptyDirNotation;

                        // Existence alone is not enough: the resolved path must also start with
                        // the base folder.
                        validFilePath = isInsideFolder(BrowserLib.Shared.browserLocalFolderPath, localFilePath) && File.Exists(localFilePath);
                    }

                    // A valid path without download rights falls through to the login redirect.
                    if (BrowserLib.Shared.canDownloadFiles(token) & validFilePath)
                    {
                        fileFound = true;
                    }
                }
                catch (System.Exception ex1)
                {
                    BrowserLib.Shared.writeLog("Error parsing file path: " + ex1.ToString(), EventLogEntryType.Warning);
                }
                
                if (fileFound)
                {
                    try
                    {
                        String dlFilePath = "";
                        String fileErrorHTML = "";
                        if (BrowserLib.Shared.decryptionMode == BrowserLib.Shared.FileEncryptionMode.NoEncryption)
                        {
                            BrowserLib.Shared.writeLog("No decryption. Using raw file for download: " + localFilePath, EventLogEntryType.Information);
                            dlFilePath = localFilePath;
                        }
                        else if (BrowserLib.Shared.decryptionMode == BrowserLib.Shared.FileEncryptionMode.PGPEncryption)
                        {
                            // The output name is derived from the file name alone; an existing
                            // copy is deleted so what is served comes from this decryption run.
                            String newFileName = BrowserLib.Shared.getPGPDecryptedFileName(file);
                            if (File.Exists(newFileName)) File.Delete(newFileName);
                            BrowserLib.Shared.writeLog("Decrypting via via PGP. Old file: " + localFilePath + ". New file: " + newFileName, EventLogEntryType.Information);
                            BrowserLib.Shared.PGPDecrypt(localFilePath, BrowserLib.Shared.pgpPrivateKeyPath, BrowserLib.Shared.pgpPassPhrase, newFileName);
                            dlFilePath = newFileName;
                        }
                        else // MoveIt
                        {
                            String fileDecryptedPath = "";
                            String fileDecryptFailedPath = "";
                            String fileToDecryptPath = "";
                            // Yields three paths for this file: the finished decrypted copy, a
                            // marker of failed decryption, and the queue input.
                            BrowserLib.Shared.getMoveItFilenames(directory, file, out fileDecryptedPath, out fileDecryptFailedPath, out fileToDecryptPath);

                            // Checked in order: a finished copy is served, a failure marker gives
                            // an error message, and otherwise the file is queued.
                            if (File.Exists(fileDecryptedPath))
                            {
                                BrowserLib.Shared.writeLog("MoveIt File decryption completed. Path = " + fileDecryptedPath, EventLogEntryType.Information);
                                dlFilePath = fileDecryptedPath;
                            }
                            else if (File.Exists(fileDecryptFailedPath))
                            {
                                fileErrorHTML = "The file <b>" + file + "</b> cannot be decrypted. Please contact support for assistance.";
                            }
                            else
                            {
                                // Copied only once; repeat requests while the queue input exists
                                // just show the status message.
                                if (!File.Exists(fileToDecryptPath))
                                {
                                    BrowserLib.Shared.writeLog("Sending file to decryption queue: " + fileToDecryptPath, EventLogEntryType.Information);
                                    File.Copy(localFilePath, fileToDecryptPath);
                                }
                                fileErrorHTML = string.Format("The file <b>{2}</b> is currently being decrypted. Please try to download again in a few minutes.&nbsp;&nbsp;<a href='{0}?token={1}'>Refresh</a><br/>", context.Request.Uri, token, file);
                            }
                        }

                        if (dlFilePath.Length > 0)
                        {
                            FileStream r = File.OpenRead(dlFilePath);
                            List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
                            headers.Add(new KeyValuePair<string, string>("Content-Disposition", "inline; filename=\"" + file + "\""));
                            // The stream goes to the response as a generic binary body, with the
                            // decoded file name in an inline Content-Disposition header.
                            context.Response = new HttpResponse(HttpResponseCode.Ok, "application/x-binary", r, false, headers);
                        }
                        else
                        {
                            // return refresh html page
                            String refreshLink = string.Format("{0}?token={1}", context.Request.Uri, token);
                            String buffer = getPageTemplate("Download status", fileErrorHTML, links, refreshLink);
                            context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, true);
                        }
                    }
                    catch (System.Exception ex1)
                    {
                        BrowserLib.Shared.writeLog("Error with " + localFilePath + " - " + ex1.ToString(), EventLogEntryType.Warning);
                        // Any failure while preparing or opening the file ends here with a generic
                        // error page.
                        String body = "Error processing file <b>" + file + "</b>.";
                        String buffer = getPageTemplate("An error occurred", body, links, "");
                        context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, true);
                    }
                }
                else
                {
                    List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
                    // Only when a token was sent: the cookie value is replaced and its expiry set
                    // to DateTime.MinValue, which lies in the past, so the browser drops it.
                    if (token.Length > 0)
                    {
                        String TokenCookie = "token=XXX;expires={0};path=/;";
                        DateTime cookieExpiry = DateTime.MinValue;
                        String TokenCookieFormatted = String.Format(TokenCookie, (cookieExpiry.ToString("dd-MMM-yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture)));
                        headers.Add(new KeyValuePair<string, string>("Set-Cookie", TokenCookieFormatted));
                    }
                    // not found, just go back to login page
                    String redirect = (validFilePath) ? String.Format("/login?f={0}&d={1}", BrowserLib.Shared.getUrlEncode(file), BrowserLib.Shared.getUrlEncode(directory)) : "/login";
                    var buffer =
                        string.Format(@"
<html>
<head> 
  <meta http-equiv='refresh' content='0; URL={0}' />
</head>
<body></body></html>", redirect);
                    context.Response = new HttpResponse(HttpResponseCode.Ok, buffer, headers, true);
                }
            }
            else
            {
                String buffer = "Not Found";
                // Reached when either name part is empty after parsing and decoding.
                context.Response = new HttpResponse(HttpResponseCode.NotFound, buffer, true);
            }

            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }

        /// <summary>
        /// Resolves both paths to absolute form, which collapses .. segments, then compares by
        /// case-insensitive prefix. The separator added to the base stops D:\files2\x from matching
        /// base D:\files. An empty or null base resolves to the root of the current drive.
        /// </summary>
        internal static bool isInsideFolder(String baseFolder, String path)
        {
            String baseFull = Path.GetFullPath(String.IsNullOrEmpty(baseFolder) ? @"\" : baseFolder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString())) baseFull += Path.DirectorySeparatorChar;
            String full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fills the four placeholders verbatim, so body and goBackLink can carry markup; the
        /// script hides the page and navigates to refreshLink after 30000 ms.
        /// </summary>
        public static String getPageTemplate(String title, String body, String goBackLink, String refreshLink)
        {
            String html = @"
<html>
    <head>
        <title>File Manager</title>
    </head>
<body>
<span id='main'>
    <h1 style='color:#2f6a31'>###title###</h1>
    <hr/>
    ###body###
    <br/>
    <br/>
    ###back###
</span>
<script>
setTimeout(function() 
{ 
    document.getElementById('main').style.display = 'none';
    window.location = '###refresh###';
}, 30000);
</script>
</body>
</html>";
            html = html.Replace("###title###", title);
            html = html.Replace("###body###", body);
            html = html.Replace("###back###", goBackLink);
            html = html.Replace("###refresh###", refreshLink);

            return html;
        }
    }
}
