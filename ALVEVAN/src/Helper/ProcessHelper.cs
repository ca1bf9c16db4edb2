/*
 * Starts programs and opens addresses. A start that fails is ignored, since callers start
 * programs while closing.
 */
using System;
using System.Diagnostics;

namespace ALVEVAN.Helper
{
    public static class ProcessHelper
    {
        public static void OpenUrl(string url)
        {
            StartProcess(url);
        }

        public static void StartProcess(string fileName)
        {
            try
            {
                Process.Start(fileName);
            }
            catch (Exception)
            {
            }
        }
    }
}
