/*
 * Adds the download half of the updater service's SOAP client: asking whether an update is offered
 * to this machine, and reporting that its download completed or failed, along with the data
 * classes those calls carry. Each method hands its one argument to SoapHttpClientProtocol.Invoke
 * under the operation name. Invoke blocks until the reply arrives, and the method then casts the
 * first result element to its return type. An offered update describes two packages, core and
 * custom, each with its own version, download URL and checksum, plus FTP credentials. The
 * completed and failed reports send the update and download IDs back with a timestamp.
 */
namespace GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.UpdaterWebSvc {
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks>The version download calls of the updater service, used by the version downloader.</remarks>
    public partial class GARVIRAUpdaterSvc {
        
        /// <remarks>Returns null when no update is offered to the machine.</remarks>
        [SoapDocumentMethodAttribute("http://updates.example/GetVersionUpdate", RequestNamespace="http://updates.example/", ResponseNamespace="http://updates.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(IsNullable=true)]
        public MachineGARVIRAVersionUpdateData GetVersionUpdate(MachineGARVIRAUpdateRequestData updateRequestData) {
            // Because the return element is marked nullable, an xsi:nil reply deserializes to
            // null, and the cast then yields null instead of throwing.
            object[] results = this.Invoke("GetVersionUpdate", new object[] {
                        updateRequestData});
            return ((MachineGARVIRAVersionUpdateData)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://updates.example/DownloadCompleted", RequestNamespace="http://updates.example/", ResponseNamespace="http://updates.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response DownloadCompleted(MachineGARVIRADownloadCompletedData downloadCompletedData) {
            // A SOAP fault from the server surfaces as a SoapException thrown from Invoke, not as
            // a Response.
            object[] results = this.Invoke("DownloadCompleted", new object[] {
                        downloadCompletedData});
            return ((Response)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://updates.example/DownloadFailed", RequestNamespace="http://updates.example/", ResponseNamespace="http://updates.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response DownloadFailed(MachineGARVIRADownloadFailedData downloadFailedData) {
            object[] results = this.Invoke("DownloadFailed", new object[] {
                        downloadFailedData});
            return ((Response)(results[0]));
        }
    }
    
    /// <remarks>The update offered to a machine: what VersionUpdateEntity holds apart from local folders.</remarks>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://updates.example/")]
    public class MachineGARVIRAVersionUpdateData {
        public int? VersionUpdateID { get; set; }
        public int? UpdateDownloadID { get; set; }
        public string CoreVersion { get; set; }
        public string CustomVersion { get; set; }
        public string CoreDownloadUrl { get; set; }
        public string CustomDownloadUrl { get; set; }
        public string CoreChecksum { get; set; }
        public string CustomChecksum { get; set; }
        public string FtpUserName { get; set; }
        public string FtpPassword { get; set; }
        /// <summary>
        /// Not nullable, so a reply without this element leaves it false.
        /// </summary>
        public bool IsUrgentUpdate { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://updates.example/")]
    public class MachineGARVIRADownloadCompletedData {
        public int? VersionUpdateID { get; set; }
        public int? UpdateDownloadID { get; set; }
        /// <summary>
        /// Not nullable, so a caller that never sets it sends DateTime.MinValue.
        /// </summary>
        public System.DateTime CompletedDateTime { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://updates.example/")]
    public class MachineGARVIRADownloadFailedData {
        public int? VersionUpdateID { get; set; }
        public int? UpdateDownloadID { get; set; }
        public string Messages { get; set; }
        public System.DateTime FailedDateTime { get; set; }
    }
}
