/*
 * Starts a program (with or without arguments), tells whether a process of a name runs, and ends
 * the processes whose names start with a name. A start that fails is ignored, as in
 * ALVEVAN.Helper.ProcessHelper, since the caller starts the program while closing.
 */
using System;
using System.Diagnostics;

namespace StartupRegistry
{
    public static class ProcessHelper
    {
        public static void Start(string fileName)
        {
            Start(fileName, string.Empty);
        }

        public static void Start(string fileName, string arguments)
        {
            try
            {
                Process.Start(fileName, arguments);
            }
            catch (Exception)
            {
            }
        }

        public static bool Exists(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }

        public static void KillProcesses(string processName)
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (process.ProcessName.StartsWith(processName, StringComparison.OrdinalIgnoreCase))
                {
                    process.Kill();
                }
            }
        }
    }
}
