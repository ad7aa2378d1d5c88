using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARVIDEX.GARVIRA.DataUploader.VmsWeb.Properties
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://127.0.0.1:8080/UploaderSvc.asmx")]
        public string GARVIDEX_GARVIRA_DataUploader_VmsWeb_UploaderWebSvc_UploaderSvc => (string)this["GARVIDEX_GARVIRA_DataUploader_VmsWeb_UploaderWebSvc_UploaderSvc"];
    }
}
