/*
 * Calls the central server's synchronization service over SOAP. One call fetches the sync requests
 * for a machine serial number as a DataSet; the other reports one request, by its id, as complete.
 * Both calls block until the reply arrives, and a SOAP fault or transport error comes back as an
 * exception rather than as a return value. The event-args class wraps the result of an
 * asynchronous fetch and rethrows its stored error when that result is read.
 */
namespace GARVIDEX.GARVIRA.DataDownloader.VmsWeb.SyncWebSvc {
    using System.ComponentModel;
    using System.Data;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <summary>
    /// SOAP 1.1 client of the central server's synchronization service; its address comes from
    /// the program's settings.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="DownloaderSvcSoap", Namespace="http://sync.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DownloaderSvc : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public DownloaderSvc() {
            // Url is read from the settings once, when the client is built, so a later settings
            // change reaches only clients created after it.
            this.Url = global::GARVIDEX.GARVIRA.DataDownloader.VmsWeb.Properties.Settings.Default.GARVIDEX_GARVIRA_DataDownloader_VmsWeb_SyncWebSvc_DownloaderSvc;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sync.example/GetSynchronizationRequestsByMachineSerialNumber", RequestNamespace="http://sync.example/", ResponseNamespace="http://sync.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataSet GetSynchronizationRequestsByMachineSerialNumber(string machineSerialNumber) {
            // The name passed to Invoke must equal this method's name, because the framework uses
            // it to find the method's SOAP action and namespaces. results[0] holds the reply's
            // return value.
            object[] results = this.Invoke("GetSynchronizationRequestsByMachineSerialNumber", new object[] {
                        machineSerialNumber});
            return ((DataSet)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sync.example/MarkSyncRequestComplete", RequestNamespace="http://sync.example/", ResponseNamespace="http://sync.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MarkSyncRequestComplete(string machineSerialNumber, int syncReqId) {
            // This call returns nothing, so the only sign of completion is that it does not throw.
            this.Invoke("MarkSyncRequestComplete", new object[] {
                        machineSerialNumber,
                        syncReqId});
        }
    }
    
    public partial class GetSynchronizationRequestsByMachineSerialNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Values from the completed call; index 0 holds the DataSet.
        /// </summary>
        private object[] results;
        
        internal GetSynchronizationRequestsByMachineSerialNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public DataSet Result {
            get {
                // Throws if the call failed or was cancelled, so the cast below runs only on a
                // finished, successful call.
                this.RaiseExceptionIfNecessary();
                return ((DataSet)(this.results[0]));
            }
        }
    }
}
