/*
 * Holds the SOAP client's endpoint setup and the update-result reports. The constructor points the
 * client at the URL from the application settings, and UpdateCompleted and UpdateFailed tell the
 * service how applying an update ended. Response, with its ResponseStatus, is the reply of these
 * two calls and of the two download reports. A caller therefore checks Status as well as catching
 * exceptions, with DuplicateRecord kept apart from Failed.
 */
namespace GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.UpdaterWebSvc {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Web.Services.Description;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GARVIRAUpdaterSvcSoap", Namespace="http://updates.example/")]
    public partial class GARVIRAUpdaterSvc : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public GARVIRAUpdaterSvc() {
            // The URL is copied in at construction, so a caller can point one instance elsewhere
            // by setting Url without touching the setting.
            this.Url = global::GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.Properties.Settings.Default.GARVIDEX_GARVIRA_VersionUpdater_VmsWeb_UpdaterWebSvc_GARVIRAUpdaterSvc;
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://updates.example/UpdateFailed", RequestNamespace="http://updates.example/", ResponseNamespace="http://updates.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UpdateFailed(MachineGARVIRAUpdateFailedData updateFailedData) {
            // Sent with the SOAP action and namespaces from the attribute above; results[0] is the
            // deserialized Response element.
            object[] results = this.Invoke("UpdateFailed", new object[] {
                        updateFailedData});
            return ((Response)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://updates.example/UpdateCompleted", RequestNamespace="http://updates.example/", ResponseNamespace="http://updates.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UpdateCompleted(MachineGARVIRAUpdateCompletedData updateCompletedData) {
            object[] results = this.Invoke("UpdateCompleted", new object[] {
                        updateCompletedData});
            return ((Response)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://updates.example/")]
    public class Response {
        
        /// <remarks/>
        public ResponseStatus Status { get; set; }
        
        /// <remarks/>
        public string Message { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://updates.example/")]
    public enum ResponseStatus {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        DuplicateRecord,
        
        /// <remarks/>
        Failed,
    }
}
