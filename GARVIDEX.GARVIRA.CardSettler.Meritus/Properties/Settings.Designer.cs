using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GARVIDEX.GARVIRA.CardSettler.Meritus.Properties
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
        [DefaultSettingValue("https://webservice.paymentxp.com/wh/WebHost.aspx")]
        public string GatewayUrl
        {
            get { return (string) this["GatewayUrl"]; }
        }
    }
}
