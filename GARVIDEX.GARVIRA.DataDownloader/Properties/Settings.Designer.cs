using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARVIDEX.GARVIRA.DataDownloader.Properties
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool TestConnection => (bool)this["TestConnection"];

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("5")]
        public int SleepInterval => (int)this["SleepInterval"];

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("Categories")]
        public string CategoryImagesFolderName => (string)this["CategoryImagesFolderName"];

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("Products")]
        public string ProductImagesFolderName => (string)this["ProductImagesFolderName"];

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("Temp")]
        public string TempImagesFolderName => (string)this["TempImagesFolderName"];

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("30")]
        public int ImageReqTimeoutInSec => (int)this["ImageReqTimeoutInSec"];
    }
}
