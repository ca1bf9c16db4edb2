/*
 * Starts the updater window only when no other instance already owns a mutex named after the
 * product; a second launch exits without showing anything.
 */
using ALVEVAN.LiveUpdate;
using System;
using System.Windows.Forms;

namespace Launcher
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            bool createdNew;
            System.Threading.Mutex mutex = new System.Threading.Mutex(true, Application.ProductName, out createdNew);
            if (createdNew)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FrmUpdator());
            }
            // Keeps the owned mutex reachable until the window closes, so it is not collected and
            // released while the first instance still runs.
            GC.KeepAlive(mutex);
        }
    }
}
