using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARVIDEX.GARVIRA.VersionUpdater.Properties
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings) Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("1")]
        public int SleepInterval
        {
            get { return (int) this["SleepInterval"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("MySQL")]
        public string MySqlServiceName
        {
            get { return (string) this["MySqlServiceName"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("C:\\GARVIDEX INC\\ManagementConsole\\GARVIDEX.ManagementConsole.exe")]
        public string ApplicationToBeStartedOnExit
        {
            get { return (string) this["ApplicationToBeStartedOnExit"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool TestConnection
        {
            get { return (bool) this["TestConnection"]; }
        }
    }
}
