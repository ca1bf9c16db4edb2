/*
 * Keeps one MsnLocation in memory, loaded lazily from a JSON file in the user's documents folder
 * and written back by Save. The static constructor fixes the path, Location() loads on
 * first use, and Save serializes whatever object is cached at that moment. Reload clears the cache
 * and returns a freshly read object without storing it, so the next Location() call loads the file
 * again and Save does nothing until then.
 */
namespace LocationCache
{
    using System;
    using System.IO;
    using System.Windows;
    using ALVEVAN.Helper;
    using ALVEVAN.Weather;

    class LocationStorage
    {
        private static string _path;

        private static MsnLocation _location;

        internal static MsnLocation Location()
        {
            if (_location == null)
            {
                _location = LoadLocation();
            }
            return _location;
        }

        private static MsnLocation LoadLocation()
        {
            MsnLocation location = null;

            // A missing file leaves location null, which the default below replaces.
            if (IOHelper.IsExistFilePath(_path))
            {
                try
                {
                    using (var ofs = new FileStream(_path, FileMode.Open))
                    {
                        using (var reader = new StreamReader(ofs))
                        {
                            var strJson = reader.ReadToEnd();
                            location = JsonHelper.ConvertStrToJson<MsnLocation>(strJson);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any read or parse failure deletes the file, so later loads start from a
                    // default location instead of failing again.
                    IOHelper.DeleteFile(_path);
                }
            }

            // Also covers the helper yielding null for the JSON it was given.
            if (location == null)
            {
                location = new MsnLocation();
            }
            return location;
        }

        internal static MsnLocation Reload()
        {
            _location = null;
            return LoadLocation();
        }

        internal static void Save()
        {
            if (_location == null)
            {
                return;
            }
            try
            {
                // The folder is created first; FileMode.Create truncates an existing file; any
                // exception here is caught and ignored, so Save never reports failure.
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                using (var ofs = new FileStream(_path, FileMode.Create))
                {
                    var json = JsonHelper.ConvertJsonToStr(_location);
                    using (var writer = new StreamWriter(ofs))
                    {
                        //同保存的数据，
                        writer.WriteLine(json);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        static LocationStorage()
        {
            // Resolves to Documents\ALVEVAN\MonitorPluginNow\Location.json.
            _path = IOHelper.CombinePath(new[] { Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ALVEVAN", "MonitorPluginNow", "Location.json" });
            _location = null;
        }
    }
}
