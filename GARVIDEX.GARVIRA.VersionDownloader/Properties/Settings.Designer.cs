using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARVIDEX.GARVIRA.VersionDownloader.Properties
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
        [DefaultSettingValue("True")]
        public bool TestConnection
        {
            get { return (bool) this["TestConnection"]; }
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
        [DefaultSettingValue("chmod")]
        public string ApplicationToBeStartedOnExit
        {
            get { return (string) this["ApplicationToBeStartedOnExit"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("-R a+rwX {PATH}")]
        public string ParametersForSetPermissions
        {
            get { return (string) this["ParametersForSetPermissions"]; }
        }
    }
}
