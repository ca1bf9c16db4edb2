/*
 * The updater's settings: the temp folder downloads go to and the update list file, both under
 * the program's folder.
 */
using System.Configuration;

namespace ALVEVAN.LiveUpdate
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("temp/")]
        public string TempFolder
        {
            get { return (string)this["TempFolder"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("update.xml")]
        public string UpdatorFile
        {
            get { return (string)this["UpdatorFile"]; }
        }
    }
}
