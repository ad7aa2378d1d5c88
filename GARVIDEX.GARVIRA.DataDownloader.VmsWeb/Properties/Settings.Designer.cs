using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARVIDEX.GARVIRA.DataDownloader.VmsWeb.Properties
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://127.0.0.1:8080/Images/")]
        public string ImageBaseUrl => (string)this["ImageBaseUrl"];

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://127.0.0.1:8080/DownloaderSvc.asmx")]
        public string GARVIDEX_GARVIRA_DataDownloader_VmsWeb_SyncWebSvc_DownloaderSvc => (string)this["GARVIDEX_GARVIRA_DataDownloader_VmsWeb_SyncWebSvc_DownloaderSvc"];
    }
}
