/*
 * Entry point: ServiceBase.Run hosts one BrowserWinSvc instance under the service control manager.
 */
using System.ServiceProcess;

namespace BrowserWinSvc
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun = new ServiceBase[] { new BrowserWinSvc() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
