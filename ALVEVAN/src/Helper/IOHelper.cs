/*
 * File helpers for the callers' paths.
 */
using System.IO;

namespace ALVEVAN.Helper
{
    public static class IOHelper
    {
        public static bool IsExistFilePath(string path)
        {
            return File.Exists(path);
        }

        public static void DeleteFile(string path)
        {
            // File.Exists is false when the file or its folder is missing, so such a path is
            // skipped and File.Delete never sees an absent directory.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static string CombinePath(params string[] paths)
        {
            return Path.Combine(paths);
        }
    }
}
