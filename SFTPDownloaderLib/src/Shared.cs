/*
 * Copies the regular files of a remote SFTP folder into a local folder, repeating at a set
 * interval. startDownloaderService reads every setting from appSettings, then starts one worker
 * thread. That thread runs downloadFiles, then waits on stopEvent for the interval.
 * stopDownloaderService sets that event and joins the thread. writeLog serves both the worker and
 * the callers, and its debug flag and event source name are replaced on each start.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace SFTPDownloaderLib
{
    /// <summary>
    /// Downloads the files of a folder on an SFTP server into a local folder, again at an interval,
    /// from start until stop. The settings come from the program's config.
    /// </summary>
    public static class Shared
    {
        public static bool isDebugEnabled = false;
        public static String eventLogSourceName = "FileDownloaderService";

        private static ManualResetEvent stopEvent;
        private static Thread worker;

        /// <summary>
        /// Writes to the console and to the event log source from the config. Lines passed with
        /// forceLog are always written; the rest only in debug mode.
        /// </summary>
        public static void writeLog(String message, EventLogEntryType type, bool forceLog = false)
        {
            // Messages passed with forceLog bypass the debug flag, so downloads and failures are
            // logged even when debug mode is off.
            if (!forceLog && !isDebugEnabled) return;
            Console.WriteLine(DateTime.Now + " - " + message);
            try
            {
                // Any failure to check, create or write the source is caught, so the console line
                // above still appears.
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
            // A missing key gives "", which the Convert calls in startDownloaderService reject
            // with FormatException before the thread starts.
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        public static void startDownloaderService()
        {
            isDebugEnabled = Convert.ToBoolean(setting("isDebugEnabled"));
            eventLogSourceName = setting("eventLogSourceName");
            String host = setting("sftpHost");
            int port = Convert.ToInt32(setting("sftpPort"));
            String username = setting("sftpUsername");
            String password = setting("sftpPassword");
            String remoteFolder = setting("sftpRemoteFolder");
            String localFolder = setting("localFolder");
            // The setting is in seconds, so 60 becomes 60000 ms.
            int intervalMs = Convert.ToInt32(setting("downloadIntervalSeconds")) * 1000;

            stopEvent = new ManualResetEvent(false);
            worker = new Thread(() =>
            {
                // The first pass runs at once. WaitOne returns false after the interval, which
                // loops again, and returns true once stopEvent is set, which ends the loop.
                do
                {
                    downloadFiles(host, port, username, password, remoteFolder, localFolder);
                } while (!stopEvent.WaitOne(intervalMs));
            });
            worker.Start();
        }

        public static void stopDownloaderService()
        {
            // Stopping before any start, or a second time, does nothing.
            if (worker == null) return;
            stopEvent.Set();
            // This blocks until any download in progress finishes.
            worker.Join();
            worker = null;
        }

        /// <summary>Downloads each remote file that is not yet in the local folder with the same size.</summary>
        private static void downloadFiles(String host, int port, String username, String password, String remoteFolder, String localFolder)
        {
            try
            {
                Directory.CreateDirectory(localFolder);
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    foreach (ISftpFile file in client.ListDirectory(remoteFolder))
                    {
                        if (!file.IsRegularFile) continue;
                        String localPath = Path.Combine(localFolder, file.Name);
                        // A local file with the same byte count is skipped: a remote 1024-byte
                        // file beside a local 1024-byte copy is not fetched again.
                        if (File.Exists(localPath) && new FileInfo(localPath).Length == file.Length) continue;
                        // File.Create truncates any existing local file before it is overwritten.
                        using (FileStream output = File.Create(localPath))
                        {
                            client.DownloadFile(file.FullName, output);
                        }
                        writeLog("Downloaded " + file.FullName + " to " + localPath, EventLogEntryType.Information, true);
                    }
                    client.Disconnect();
                }
            }
            catch (Exception ex)
            {
                // One failure ends the whole pass, and the next interval tries again.
                writeLog("Download from " + host + ":" + port + " failed: " + ex.Message, EventLogEntryType.Warning, true);
            }
        }
    }
}
