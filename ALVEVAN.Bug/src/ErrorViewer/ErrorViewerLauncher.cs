/*
 * Reads three command-line values, keeps the first two in static fields, runs a helper start-up
 * step and shows an error window; otherwise exits.
 */
using System;
using System.Windows.Forms;

using ALVEVAN.Bug;

namespace ErrorViewer
{
    static class ErrorViewerLauncher
    {
        /// <summary>
        /// Stays empty unless Main received exactly three values.
        /// </summary>
        public static string SecondArgument = string.Empty;
        public static string FirstArgument = string.Empty;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main()
        {
            String[] Args = Environment.GetCommandLineArgs();

            // Index 0 holds the program path, so four entries mean three supplied values.
            if (Args.Length == 4)
            {
                FirstArgument = Args[1];
                SecondArgument = Args[2];

                string ErrorDetail = Args[3];

                Application.EnableVisualStyles();
                // Must run before any window is created.
                Application.SetCompatibleTextRenderingDefault(false);
                ALVEVAN.Helper.UtilityHelper.Initialize();
                Application.Run(new FrmError(ErrorDetail));
            }
            else
            {
                // Exit code is zero even for a wrong argument count.
                Environment.Exit(0);
            }
        }
    }
}
