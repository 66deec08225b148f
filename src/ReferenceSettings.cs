namespace Lens_Driver_Firmware_Upgrade_Utility
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class ReferenceSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static ReferenceSettings defaultInstance = ((ReferenceSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ReferenceSettings())));

        public static ReferenceSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Appended to Application.StartupPath, so it starts with a separator.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/FirmwareCompatibilityList.txt")]
        public string FirmwareCompatibilityListPath
        {
            get { return ((string)(this["FirmwareCompatibilityListPath"])); }
        }

        /// <summary>
        /// Text contained in the Device Manager friendly name of the board's serial port.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Lens Driver")]
        public string LensDriverFriendlyName
        {
            get { return ((string)(this["LensDriverFriendlyName"])); }
        }
    }
}
