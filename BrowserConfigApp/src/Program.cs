using System;
using System.Windows.Forms;

namespace BrowserConfigApp {
    static class Program {
        /// <summary>
        /// Opens the config window, which loads BrowserWinSvc.exe.config beside this exe.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainWindow());
        }
    }
}
