using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.Properties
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
        [DefaultSettingValue("/tmp/garvira-update/Updates")]
        public string UpdatesFolderPath
        {
            get { return (string) this["UpdatesFolderPath"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("/tmp/garvira-update/GARVIRA/")]
        public string DefaultFolderPath
        {
            get { return (string) this["DefaultFolderPath"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("Scripts")]
        public string ScriptsFolderName
        {
            get { return (string) this["ScriptsFolderName"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("/bin/sh")]
        public string PiScriptsCommand
        {
            get { return (string) this["PiScriptsCommand"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("./")]
        public string PiScriptsArgs
        {
            get { return (string) this["PiScriptsArgs"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("PiScripts")]
        public string PiScriptsFolderName
        {
            get { return (string) this["PiScriptsFolderName"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string Domain
        {
            get { return (string) this["Domain"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnableRaisingEvents
        {
            get { return (bool) this["EnableRaisingEvents"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string UserName
        {
            get { return (string) this["UserName"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool UseShellExecute
        {
            get { return (bool) this["UseShellExecute"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string Password
        {
            get { return (string) this["Password"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("*.sh")]
        public string PiScriptsSearchKey
        {
            get { return (string) this["PiScriptsSearchKey"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("60000")]
        public int PiScriptsDefaultRuntime
        {
            get { return (int) this["PiScriptsDefaultRuntime"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("/tmp/garvira-update/Core")]
        public string UpdatesCoreFolderPath
        {
            get { return (string) this["UpdatesCoreFolderPath"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [DefaultSettingValue("/tmp/garvira-update/Custom")]
        public string UpdatesCustomFolderPath
        {
            get { return (string) this["UpdatesCustomFolderPath"]; }
        }

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://127.0.0.1:8080/GARVIRAUpdaterSvc.asmx")]
        public string GARVIDEX_GARVIRA_VersionUpdater_VmsWeb_UpdaterWebSvc_GARVIRAUpdaterSvc
        {
            get { return (string) this["GARVIDEX_GARVIRA_VersionUpdater_VmsWeb_UpdaterWebSvc_GARVIRAUpdaterSvc"]; }
        }
    }
}
