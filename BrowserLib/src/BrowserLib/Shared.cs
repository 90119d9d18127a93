/*
 * Holds the file browser service's state in static fields. These are the settings read from
 * appSettings by loadConfig, the stored users and delete attempts kept in users.xml by loadAppData
 * and saveAppData, and the access tokens of logged-in users, which live only in memory.
 * startBrowserService loads the settings, then the users, then builds the HTTP pipeline and
 * listens on the HTTP port and, when a certificate is set, on the HTTPS port. Login makes a token
 * through generateNewAccessTokenForUser. Each handler then passes that token to the can* checks,
 * which go through tokenUser and drop a token once it has expired.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using uhttpsharp;
using uhttpsharpdemo.Handlers;

namespace BrowserLib
{
    /// <summary>
    /// The web service's configuration, log, stored users, access tokens and server, shared by the
    /// Windows service, the console test app and the config app.
    /// </summary>
    public static partial class Shared
    {
        /// <summary>
        /// The config stores decryptionMode as the number of a member: 0, 1 and 2, in this order.
        /// </summary>
        public enum FileEncryptionMode { NoEncryption, PGPEncryption, MoveIt }

        public const String winSvcName = "FileBrowserService";
        public const String winSvcConfigFileName = "BrowserWinSvc.exe";
        public const String testAppConfigFileName = "BrowserTestApp.exe";
        /// <summary>The directory name that ContentHandler takes as the browser folder itself.</summary>
        public const String emptyDirNotation = ".";

        // appSettings keys
        public const String appCompanyNameKey = "appCompanyName";
        public const String isDebugEnabledKey = "isDebugEnabled";
        public const String eventLogSourceNameKey = "eventLogSourceName";
        public const String enableBrowseRightsKey = "enableBrowseRights";
        public const String sessionExpirySecondsKey = "sessionExpirySeconds";
        public const String rootUsernameKey = "rootUsername";
        public const String rootPasswordSHA256key = "rootPasswordSHA256";
        public const String enableRootKey = "enableRoot";
        public const String httpPortKey = "httpPort";
        public const String httpsPortKey = "httpsPort";
        public const String certificateFileFullPathKey = "certificateFileFullPath";
        public const String certificatePrivateKeyPasswordKey = "certificatePrivateKeyPassword";
        public const String pgpPrivateKeyPathKey = "pgpPrivateKeyPath";
        public const String pgpPublicKeyPathKey = "pgpPublicKeyPath";
        public const String pgpPassPhraseKey = "pgpPassPhrase";
        public const String moveItDecryptionQueueFolderPathKey = "moveItDecryptionQueueFolderPath";
        public const String moveItDecryptionCompletedFolderPathKey = "moveItDecryptionCompletedFolderPath";
        public const String moveItDecryptionFailedFolderPathKey = "moveItDecryptionFailedFolderPath";
        public const String browserLocalFolderPathKey = "browserLocalFolderPath";
        public const String decryptionModeKey = "decryptionMode";
        public const String deleteAPIDomainKey = "deleteAPIDomain";
        public const String deleteAPISecretKeyLookup = "deleteAPISecretKey";
        public const String deleteApiCallIntervalMinsKey = "deleteApiCallIntervalMins";
        public const String deleteApiCallRetriesKey = "deleteApiCallRetries";

        // values read from the config when the service starts
        public static String appCompanyName = "";
        /// <summary>
        /// These defaults hold only until loadConfig, which sets every one of these fields from
        /// appSettings.
        /// </summary>
        public static bool isDebugEnabled = false;
        public static String eventLogSourceName = winSvcName;
        public static bool enableBrowseRights = true;
        public static int sessionExpirySeconds = 600;
        public static String rootUsername = "";
        public static String rootPasswordSHA256 = "";
        public static bool enableRoot = false;
        public static int httpPort = 8080;
        public static int httpsPort = 8443;
        public static String certificateFileFullPath = "";
        public static String certificatePrivateKeyPassword = "";
        public static String pgpPrivateKeyPath = "";
        public static String pgpPassPhrase = "";
        public static String browserLocalFolderPath = "";
        public static String moveItDecryptionQueueFolderPath = "";
        public static String moveItDecryptionCompletedFolderPath = "";
        public static String moveItDecryptionFailedFolderPath = "";
        public static FileEncryptionMode decryptionMode = FileEncryptionMode.NoEncryption;

        /// <summary>
        /// Replaced by loadAppData when users.xml exists; until then, and when the file is missing,
        /// these empty lists are what the handlers see.
        /// </summary>
        public static AppDataConfig appConfigData = new AppDataConfig { userList = new List<ConfigObjectEntity>(), fileDeleteAttempts = new List<DeleteAPIAttempt>() };
        /// <summary>
        /// Maps a token to a copy of the user made at login, with its own rights and expiry; kept
        /// only in memory, so a restart of the process ends every session.
        /// </summary>
        public static Dictionary<String, ConfigObjectEntity> accessTokens = new Dictionary<String, ConfigObjectEntity>();
        /// <summary>
        /// The last search text for each token, set by ListHandler.
        /// </summary>
        public static Dictionary<String, String> searchTextForTokens = new Dictionary<String, String>();

        private static HttpServer httpServer;

        /// <summary>
        /// Writes to the console and to the event log source from the config. Lines passed with
        /// forceLog are always written; the rest only in debug mode.
        /// </summary>
        public static void writeLog(String message, EventLogEntryType type, bool forceLog = false)
        {
            // Both the console and the event log are skipped unless forced or in debug mode.
            if (!forceLog && !isDebugEnabled) return;
            Console.WriteLine(DateTime.Now + " - " + message);
            try
            {
                // Creating an event source needs administrator rights; a failure here goes only to
                // the console and does not reach the caller.
                if (!EventLog.SourceExists(eventLogSourceName)) EventLog.CreateEventSource(eventLogSourceName, "Application");
                EventLog.WriteEntry(eventLogSourceName, message, type);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Cannot write to the event log: " + ex.Message);
            }
        }

        private static String setting(String key)
        {
            // A missing key gives "", which the string fields keep as is and the Convert calls in
            // loadConfig reject.
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        private static void loadConfig()
        {
            appCompanyName = setting(appCompanyNameKey);
            // Convert.ToBoolean and Convert.ToInt32 throw FormatException on "" or other bad text,
            // so every boolean and number key must be present and valid; otherwise the exception
            // stops startBrowserService before any server is made.
            isDebugEnabled = Convert.ToBoolean(setting(isDebugEnabledKey));
            eventLogSourceName = setting(eventLogSourceNameKey);
            enableBrowseRights = Convert.ToBoolean(setting(enableBrowseRightsKey));
            sessionExpirySeconds = Convert.ToInt32(setting(sessionExpirySecondsKey));
            rootUsername = setting(rootUsernameKey);
            rootPasswordSHA256 = setting(rootPasswordSHA256key);
            enableRoot = Convert.ToBoolean(setting(enableRootKey));
            httpPort = Convert.ToInt32(setting(httpPortKey));
            httpsPort = Convert.ToInt32(setting(httpsPortKey));
            certificateFileFullPath = setting(certificateFileFullPathKey);
            // Both secrets are stored as EncryptString output, protected for this machine; text
            // that cannot be opened becomes "" with a logged warning.
            certificatePrivateKeyPassword = DecryptString(setting(certificatePrivateKeyPasswordKey));
            pgpPrivateKeyPath = setting(pgpPrivateKeyPathKey);
            pgpPassPhrase = DecryptString(setting(pgpPassPhraseKey));
            browserLocalFolderPath = setting(browserLocalFolderPathKey);
            moveItDecryptionQueueFolderPath = setting(moveItDecryptionQueueFolderPathKey);
            moveItDecryptionCompletedFolderPath = setting(moveItDecryptionCompletedFolderPathKey);
            moveItDecryptionFailedFolderPath = setting(moveItDecryptionFailedFolderPathKey);
            // A number with no member, such as 5, is cast without error and matches none of the
            // three modes.
            decryptionMode = (FileEncryptionMode)Convert.ToInt32(setting(decryptionModeKey));
        }

        /// <summary>The stored users live in this file beside the program, shared by the service and the test app.</summary>
        private static String appDataFilePath
        {
            // Assembly.Location is the path of the library holding Shared, so the file sits beside
            // that library.
            get { return Path.Combine(Path.GetDirectoryName(typeof(Shared).Assembly.Location), "users.xml"); }
        }

        public static void loadAppData()
        {
            // Without the file, the lists already in memory are kept.
            if (File.Exists(appDataFilePath))
            {
                using (FileStream f = File.OpenRead(appDataFilePath))
                {
                    appConfigData = (AppDataConfig)new XmlSerializer(typeof(AppDataConfig)).Deserialize(f);
                }
            }
            // XML without these elements deserializes to null lists; swapping in empty lists lets
            // callers Find and Add without checks.
            if (appConfigData.userList == null) appConfigData.userList = new List<ConfigObjectEntity>();
            if (appConfigData.fileDeleteAttempts == null) appConfigData.fileDeleteAttempts = new List<DeleteAPIAttempt>();
        }

        public static void saveAppData()
        {
            // File.Create truncates, so every save rewrites all users and delete attempts from
            // memory.
            using (FileStream f = File.Create(appDataFilePath))
            {
                new XmlSerializer(typeof(AppDataConfig)).Serialize(f, appConfigData);
            }
        }

        public static void startBrowserService()
        {
            // The config comes first because the ports, certificate and folders used below come
            // from it.
            loadConfig();
            loadAppData();
            httpServer = new HttpServer();
            httpServer.Use(new ExceptionHandler());
            httpServer.Use(new TimingHandler());
            // The route names are the first path segments of the addresses the handlers link to,
            // such as /list and /users; "" is the site root.
            httpServer.Use(new HttpRouter()
                .With("", new IndexHandler())
                .With("login", new LoginHandler())
                .With("auth", new AuthHandler())
                .With("content", new ContentHandler())
                .With("logout", new LogoutHandler())
                .With("add", new AddUserHandler())
                .With("save", new SaveUserHandler())
                .With("users", new UsersHandler())
                .With("list", new ListHandler()));
            httpServer.Use(new ErrorHandler());
            httpServer.Listen(httpPort);
            writeLog("Listening for HTTP on port " + httpPort, EventLogEntryType.Information, true);
            // HTTP always listens; HTTPS only when a certificate path is set, opened with the
            // decrypted private key password.
            if (certificateFileFullPath.Length > 0)
            {
                httpServer.Listen(httpsPort, new X509Certificate2(certificateFileFullPath, certificatePrivateKeyPassword));
                writeLog("Listening for HTTPS on port " + httpsPort, EventLogEntryType.Information, true);
            }
        }

        public static void stopBrowserService()
        {
            // The null check makes a stop before any start, or a second stop, do nothing.
            if (httpServer != null) httpServer.Dispose();
            httpServer = null;
        }

        public static void logWebUser(IHttpContext context)
        {
            // Not forced, so requests are logged only in debug mode.
            writeLog("Request from " + context.RemoteEndPoint + ": " + context.Request.Uri.OriginalString, EventLogEntryType.Information);
        }

        /// <summary>True when the address (with or without its port) is this machine's loopback address.</summary>
        public static bool isLocalIP(String remoteIP)
        {
            String host = remoteIP;
            IPAddress address;
            // The whole text is tried first; otherwise the part before the last ':' is taken, with
            // IPv6 brackets removed, so "[::1]:8080" gives ::1. A text with no ':' that does not
            // parse makes Substring throw ArgumentOutOfRangeException.
            if (!IPAddress.TryParse(host, out address))
            {
                host = remoteIP.Substring(0, remoteIP.LastIndexOf(':')).Trim('[', ']');
                if (!IPAddress.TryParse(host, out address)) return false;
            }
            if (address.IsIPv4MappedToIPv6) address = address.MapToIPv4();
            return IPAddress.IsLoopback(address);
        }

        public static String getUrlEncode(String text)
        {
            // HttpUtility.UrlEncode writes spaces as '+' and escapes in lower case ('/' becomes
            // %2f), which ListHandler relies on when it turns %2f back into '/'.
            return HttpUtility.UrlEncode(text);
        }

        /// <summary>The paths of a file in the MoveIt completed, failed and queue folders.</summary>
        public static void getMoveItFilenames(String directory, String file, out String fileDecryptedPath, out String fileDecryptFailedPath, out String fileToDecryptPath)
        {
            // In the top folder the file keeps its name; otherwise the directory and '_' are
            // prefixed, so "inbox" and "a.pgp" give inbox_a.pgp in each of the three folders.
            String name = directory == emptyDirNotation ? file : directory + "_" + file;
            fileDecryptedPath = Path.Combine(moveItDecryptionCompletedFolderPath, name);
            fileDecryptFailedPath = Path.Combine(moveItDecryptionFailedFolderPath, name);
            fileToDecryptPath = Path.Combine(moveItDecryptionQueueFolderPath, name);
        }

        /// <summary>A new token for root or a stored user whose password matches, else "".</summary>
        public static String generateNewAccessTokenForUser(String us, String pa)
        {
            ConfigObjectEntity user = null;
            // Root is tried first against the config. Its hash is compared as lower-case hex with
            // the config value lowered, so either case works there, while stored users keep base64
            // hashes.
            if (us == rootUsername && rootPasswordSHA256.Length > 0 && ComputeSha256Hash(pa) == rootPasswordSHA256.ToLower())
            {
                user = new ConfigObjectEntity { userName = us, canManageUsers = true, canBrowseFiles = true, canDownloadFiles = true };
            }
            else
            {
                ConfigObjectEntity stored = appConfigData.userList.Find(p => p.userName == us);
                if (stored != null && stored.userPasswordSHA256 == ComputeSha256Base64(pa))
                {
                    // The token gets a copy holding the rights at login, so later changes to the
                    // stored user, or its removal, do not reach tokens already issued.
                    user = new ConfigObjectEntity { userName = us, canManageUsers = stored.canManageUsers, canBrowseFiles = stored.canBrowseFiles, canDownloadFiles = stored.canDownloadFiles };
                }
            }
            if (user == null) return "";

            // 24 random bytes become 48 upper-case hex digits once BitConverter's dashes are
            // removed.
            byte[] random = new byte[24];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(random);
            String token = BitConverter.ToString(random).Replace("-", "");
            // Expiry is fixed at login, and tokenUser does not extend it: with 600 seconds, a
            // token stops working ten minutes after login however active the user is.
            user.tokenExpiryDate = DateTime.UtcNow.AddSeconds(sessionExpirySeconds);
            accessTokens[token] = user;
            return token;
        }

        /// <summary>The user of a token that has not expired, else null.</summary>
        internal static ConfigObjectEntity tokenUser(String token)
        {
            ConfigObjectEntity user;
            // A null or unknown token gives null. Expired entries are removed only when they are
            // looked up here; one that is never looked up again stays in the dictionary.
            if (token == null || !accessTokens.TryGetValue(token, out user)) return null;
            // Both sides are UTC, as set in generateNewAccessTokenForUser; a token still counts at
            // the exact expiry instant.
            if (user.tokenExpiryDate >= DateTime.UtcNow) return user;
            accessTokens.Remove(token);
            return null;
        }

        public static bool canManageUsers(String token)
        {
            ConfigObjectEntity user = tokenUser(token);
            return user != null && user.canManageUsers;
        }

        public static bool canBrowseFile(String token)
        {
            ConfigObjectEntity user = tokenUser(token);
            // With enableBrowseRights off, browsing is denied to every token, root included; the
            // other two checks do not read it.
            return enableBrowseRights && user != null && user.canBrowseFiles;
        }

        public static bool canDownloadFiles(String token)
        {
            ConfigObjectEntity user = tokenUser(token);
            return user != null && user.canDownloadFiles;
        }
    }
}
