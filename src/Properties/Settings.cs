using System.Configuration;

namespace GalraNo.Properties
{
    /// <summary>
    /// User settings, kept in the user's config store by ApplicationSettingsBase. Accept is "Yes"
    /// only after the licence's Accept button has been pressed and saved.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("No")]
        public string Accept
        {
            get { return (string)this["Accept"]; }
            set { this["Accept"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("https://{c}.tile.openstreetmap.org/{z}/{x}/{y}.png")]
        public string MapURL
        {
            get { return (string)this["MapURL"]; }
            set { this["MapURL"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool OfflineMap
        {
            get { return (bool)this["OfflineMap"]; }
            set { this["OfflineMap"] = value; }
        }
    }
}
