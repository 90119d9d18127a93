/*
 * Runs as a Windows service that hands its start and stop requests to BrowserLib.Shared. It writes
 * an Information event-log entry before each call and, on start, another one after it. The
 * constructor takes the service name from the same shared class.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;

namespace BrowserWinSvc
{
    public class BrowserWinSvc : ServiceBase
    {
        IContainer components = null;

        public BrowserWinSvc( )
        {
            InitializeComponent( );
        }

        protected override void OnStart(string[] args)
        {
            BrowserLib.Shared.writeLog("Starting browser service", EventLogEntryType.Information, true);
            // The second entry is written only if startBrowserService returns without throwing.
            BrowserLib.Shared.startBrowserService();
            BrowserLib.Shared.writeLog("SFTP browser service started.", EventLogEntryType.Information, true);
        }

        protected override void OnStop( )
        {
            BrowserLib.Shared.writeLog("Stopping browser service", EventLogEntryType.Information, true);
            BrowserLib.Shared.stopBrowserService();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (null != this.components))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = BrowserLib.Shared.winSvcName;
        }
    }
}
