/*
 * Entry point that passes a single DownloaderSvc to ServiceBase.Run, which blocks while the
 * service control manager drives it.
 */
using System.ServiceProcess;

namespace SFTPDownloaderService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new DownloaderSvc()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
