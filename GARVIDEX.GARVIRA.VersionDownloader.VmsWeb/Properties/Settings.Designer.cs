using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARVIDEX.GARVIRA.VersionDownloader.VmsWeb.Properties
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
        [DefaultSettingValue("/tmp/garvira-update/Download/Core")]
        public string CorePathToDownload
        {
            get { return (string) this["CorePathToDownload"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("/tmp/garvira-update/Download/Custom")]
        public string CustomPathToDownload
        {
            get { return (string) this["CustomPathToDownload"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("/tmp/garvira-update/Core/Extracted")]
        public string CorePathToMoveExtractedFile
        {
            get { return (string) this["CorePathToMoveExtractedFile"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("/tmp/garvira-update/Custom/Extracted")]
        public string CustomPathToMoveExtractedFile
        {
            get { return (string) this["CustomPathToMoveExtractedFile"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("/tmp/garvira-update/Updates")]
        public string PathToExtractFiles
        {
            get { return (string) this["PathToExtractFiles"]; }
        }
    }
}
