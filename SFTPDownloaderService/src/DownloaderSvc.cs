/*
 * Runs the downloader as a Windows service. The service control manager calls OnStart and OnStop,
 * which write log entries through the shared library and pass start and stop to its static
 * methods. This class keeps no download state of its own, only the designer container that Dispose
 * releases.
 */
using System.Diagnostics;

namespace SFTPDownloaderService
{
    public class DownloaderSvc : System.ServiceProcess.ServiceBase
    {
        private System.ComponentModel.IContainer components = null;

        public DownloaderSvc()
        {
            InitializeComponent();
        }
        
        #region Component Designer generated code

        protected override void OnStart(string[] args)
        {
            SFTPDownloaderLib.Shared.writeLog("Starting downloader service", EventLogEntryType.Information, true);
            SFTPDownloaderLib.Shared.startDownloaderService();
            // This entry is written only after startDownloaderService returns, so it is missing
            // from the log if that call throws.
            SFTPDownloaderLib.Shared.writeLog("Downloader service started.", EventLogEntryType.Information, true);
        }

        protected override void OnStop()
        {
            SFTPDownloaderLib.Shared.writeLog("Stopping downloader service ", EventLogEntryType.Information, true);
            SFTPDownloaderLib.Shared.stopDownloaderService();
        }

        protected override void Dispose(bool disposing)
        {
            // The container stays null unless designer components were added, so the check avoids
            // a null dereference.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        
        private void InitializeComponent()
        {
            this.ServiceName = "FileDownloaderService";
        }
    }

    #endregion
}
