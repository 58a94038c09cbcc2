using System.Configuration;

namespace AltaNex.NET.Properties
{
    /// <summary>
    /// User settings of the editor, kept per user by the settings provider.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowInfo
        {
            get { return (bool)this["ShowInfo"]; }
            set { this["ShowInfo"] = value; }
        }
    }
}
