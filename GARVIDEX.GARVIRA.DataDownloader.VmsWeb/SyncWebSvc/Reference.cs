namespace GARVIDEX.GARVIRA.DataDownloader.VmsWeb.SyncWebSvc {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetSynchronizationRequestsByMachineSerialNumberCompletedEventHandler(object sender, GetSynchronizationRequestsByMachineSerialNumberCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void MarkSyncRequestCompleteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
