/*
 * Starts the error dialog when launched with an application name, a version and an error text;
 * with any other argument count it exits with code 0 without showing anything.
 */
using System;
using System.Windows.Forms;
using ALVEVAN.Bug;

namespace Startup
{
    internal static class Program
    {
        public static string AppVersion = string.Empty;

        public static string AppName = string.Empty;

        [STAThread]
        private static void Main ()
        {
            string[] args = Environment.GetCommandLineArgs();
            // GetCommandLineArgs puts the program path at index 0, so four entries mean exactly
            // three user arguments.
            if (args.Length == 4)
            {
                AppName = args[1];
                AppVersion = args[2];
                string error = args[3];
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FrmError(error));
                return;
            }

            Environment.Exit(0);
        }
    }
}
