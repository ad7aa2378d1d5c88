/*
 * Sends a machine's local records to the central server's upload service over SOAP, and asks the
 * server for the highest transaction numbers it holds for a machine serial number. Each upload
 * method takes one data object, serialises its public properties as literal XML and blocks until
 * the reply. Most return a Response whose Status tells success, duplicate or failure; UploadEvent
 * returns only a bool. Numbered variants either extend the earlier data class with more fields
 * (sales 2 to 4, stock update V2) or change an id from int to string (card transaction 2, settle
 * transaction 2).
 */
namespace GARVIDEX.GARVIRA.DataUploader.VmsWeb.UploaderWebSvc {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Web.Services.Description;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP 1.1 client of the central server's upload service; its address comes from the
    /// program's settings.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UploaderSvcSoap", Namespace="http://upload.example/")]
    public partial class UploaderSvc : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public UploaderSvc() {
            // The service address is fixed for each instance from the settings at construction.
            this.Url = global::GARVIDEX.GARVIRA.DataUploader.VmsWeb.Properties.Settings.Default.GARVIDEX_GARVIRA_DataUploader_VmsWeb_UploaderWebSvc_UploaderSvc;
        }

        [SoapDocumentMethodAttribute("http://upload.example/UploadCardTransaction", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadCardTransaction(MachineCardTransactionData machineCardTransactionData) {
            // The first argument to Invoke must equal the method's name, because the framework
            // uses it to look up this method's SOAP action and namespaces. results[0] is the
            // reply's return value.
            object[] results = this.Invoke("UploadCardTransaction", new object[] {
                        machineCardTransactionData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Same call as UploadCardTransaction, except that the data's AuthTransactionID is a
        /// string, so ids that are not integers can be sent.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadCardTransaction2", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadCardTransaction2(MachineCardTransactionData2 machineCardTransactionData) {
            object[] results = this.Invoke("UploadCardTransaction2", new object[] {
                        machineCardTransactionData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Uploads a sale with its detail lines and attached files, but without a ship order,
        /// shopper name or surcharges.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadSalesTransaction", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadSalesTransaction(MachineSalesTransactionData machineSalesTransactionData) {
            object[] results = this.Invoke("UploadSalesTransaction", new object[] {
                        machineSalesTransactionData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Adds the ShipOrder block to the sale. Each of the later sales variants takes a subclass
        /// of the one before it.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadSalesTransaction2", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadSalesTransaction2(MachineSalesTransactionData2 machineSalesTransactionData) {
            object[] results = this.Invoke("UploadSalesTransaction2", new object[] {
                        machineSalesTransactionData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Sends everything in the second form plus ShopperName.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadSalesTransaction3", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadSalesTransaction3(MachineSalesTransactionData3 machineSalesTransactionData) {
            object[] results = this.Invoke("UploadSalesTransaction3", new object[] {
                        machineSalesTransactionData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// The widest sales form: a MachineSalesTransactionData4 carries every field of the first
        /// form plus ShipOrder, ShopperName and Surcharges.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadSalesTransaction4", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadSalesTransaction4(MachineSalesTransactionData4 machineSalesTransactionData) {
            object[] results = this.Invoke("UploadSalesTransaction4", new object[] {
                        machineSalesTransactionData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Uploads a settlement result for an earlier card transaction, with an integer
        /// SettleTransactionID.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadCardSettleTransaction", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadCardSettleTransaction(MachineCardSettleTransData machineCardSettleTransData) {
            object[] results = this.Invoke("UploadCardSettleTransaction", new object[] {
                        machineCardSettleTransData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Same as UploadCardSettleTransaction, but SettleTransactionID is a string.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadCardSettleTransaction2", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadCardSettleTransaction2(MachineCardSettleTransData2 machineCardSettleTransData) {
            object[] results = this.Invoke("UploadCardSettleTransaction2", new object[] {
                        machineCardSettleTransData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Unlike the other uploads, this returns a bool, so a false reply cannot tell a duplicate
        /// from a failure.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadEvent", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool UploadEvent(MachineEventData machineEventData) {
            object[] results = this.Invoke("UploadEvent", new object[] {
                        machineEventData});
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Uploads a coil's full setup: product, column, selection, its minimum, maximum and
        /// current quantity, and the user.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadPlanogramChange", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadPlanogramChange(MachinePlanogramData machinePlanogramData) {
            object[] results = this.Invoke("UploadPlanogramChange", new object[] {
                        machinePlanogramData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Uploads a coil quantity change identified by MachineCoilQtyID.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadStockUpdate", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadStockUpdate(MachineStockUpdateData machineStockUpdateData) {
            object[] results = this.Invoke("UploadStockUpdate", new object[] {
                        machineStockUpdateData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Sends the same data plus the optional FinalQuantity and ReasonCode.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/UploadStockUpdateV2", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response UploadStockUpdateV2(MachineStockUpdateData2 machineStockUpdateData) {
            object[] results = this.Invoke("UploadStockUpdateV2", new object[] {
                        machineStockUpdateData});
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Returns the server's highest sales transaction number for the given serial as a plain
        /// int. A fault arrives as an exception.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/GetHighestSalesTransactionNumber", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int GetHighestSalesTransactionNumber(string machineSerialNo) {
            object[] results = this.Invoke("GetHighestSalesTransactionNumber", new object[] {
                        machineSerialNo});
            return ((int)(results[0]));
        }

        /// <summary>
        /// Card transaction counterpart of GetHighestSalesTransactionNumber.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/GetHighestCardTransactionNumber", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int GetHighestCardTransactionNumber(string machineSerialNo) {
            object[] results = this.Invoke("GetHighestCardTransactionNumber", new object[] {
                        machineSerialNo});
            return ((int)(results[0]));
        }

        /// <summary>
        /// Settlement counterpart of GetHighestSalesTransactionNumber, keyed by the same serial
        /// number string.
        /// </summary>
        [SoapDocumentMethodAttribute("http://upload.example/GetHighestSettleTransactionNumber", RequestNamespace="http://upload.example/", ResponseNamespace="http://upload.example/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int GetHighestSettleTransactionNumber(string machineSerialNo) {
            object[] results = this.Invoke("GetHighestSettleTransactionNumber", new object[] {
                        machineSerialNo});
            return ((int)(results[0]));
        }
    }

    /// <summary>
    /// Reply of most upload calls. Callers act on Status, and Message carries the server's text.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class Response {
        /// <summary>
        /// The value is read by member name, so renaming a ResponseStatus member breaks the reading
        /// of replies.
        /// </summary>
        public ResponseStatus Status { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Card authorization record for UploadCardTransaction. MachineCardTransID is the machine's own
    /// id for it.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineCardTransactionData {
        /// <summary>
        /// An integer here; MachineCardTransactionData2 carries the same value as a string.
        /// </summary>
        public int AuthTransactionID { get; set; }
        public decimal AuthTransAmount { get; set; }
        public string CardNumber { get; set; }
        public bool IsApproved { get; set; }
        public int MachineCardTransID { get; set; }
        public string MachineSerialNo { get; set; }
        public int TenderTypeID { get; set; }
        public System.DateTime TransTime { get; set; }
    }

    /// <summary>
    /// Has the same fields as MachineCardTransactionData, with AuthTransactionID typed as string.
    /// It does not derive from that class, so each call takes only its own type.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineCardTransactionData2 {
        public string AuthTransactionID { get; set; }
        public decimal AuthTransAmount { get; set; }
        public string CardNumber { get; set; }
        public bool IsApproved { get; set; }
        public int MachineCardTransID { get; set; }
        public string MachineSerialNo { get; set; }
        public int TenderTypeID { get; set; }
        public System.DateTime TransTime { get; set; }
    }

    /// <summary>
    /// Base sales record. Nullable fields stand for values a sale may lack, such as a coupon or a
    /// linked card transaction.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineSalesTransactionData {
        public decimal? CashDispensed { get; set; }
        public decimal? CashReceived { get; set; }
        public int? CouponID { get; set; }
        public decimal? DiscountAmount { get; set; }
        /// <summary>
        /// Links the sale to a card transaction by the machine's id; null means no link.
        /// </summary>
        public int? MachineCardTransID { get; set; }
        public string MachineSerialNo { get; set; }
        public int TenderTypeID { get; set; }
        public decimal TransAmount { get; set; }
        /// <summary>
        /// Detail lines of the sale, one per product with its quantity.
        /// </summary>
        public MachineSalesTransactionDetailData[] TransDetail { get; set; }
        public int TransNumber { get; set; }
        public System.DateTime TransTime { get; set; }
        /// <summary>
        /// Files attached to the sale, each carrying its raw bytes.
        /// </summary>
        public MachineSalesTransactionFileData[] TransFiles { get; set; }
    }

    /// <summary>
    /// Each numbered subclass adds one field to its parent, so a Data4 object holds all the fields
    /// of the three forms before it.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineSalesTransactionData2 : MachineSalesTransactionData {
        /// <summary>
        /// Shipping block added by this form. When left null, no shipping element is written.
        /// </summary>
        public MachineShipOrderData ShipOrder { get; set; }
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineSalesTransactionData3 : MachineSalesTransactionData2 {
        /// <summary>
        /// Free text added by the third form.
        /// </summary>
        public string ShopperName { get; set; }
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineSalesTransactionData4 : MachineSalesTransactionData3 {
        /// <summary>
        /// Surcharges travel as one string, not as a list.
        /// </summary>
        public string Surcharges { get; set; }
    }

    /// <summary>
    /// One line of a sale: product, price and quantity, with an optional machine column.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineSalesTransactionDetailData {
        public bool IsDropShip { get; set; }
        public int? MachineColumn { get; set; }
        public decimal Price { get; set; }
        public int ProductID { get; set; }
        public string ProductName { get; set; }
        public int Qty { get; set; }
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineSalesTransactionFileData {
        public string FileName { get; set; }
        /// <summary>
        /// Byte arrays are written as base64 text in the XML body, so each file grows the message
        /// by about a third of its size.
        /// </summary>
        public byte[] FileBytes { get; set; }
    }

    /// <summary>
    /// Ship-to name, address, contact and shipping method for a sale, with an optional ShipAmount.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineShipOrderData {
        public string MachineShipOrderNo { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public bool IsCancelled { get; set; }
        public decimal? ShipAmount { get; set; }
        public string ShipMethod { get; set; }
        public string ShipToken { get; set; }
    }

    /// <summary>
    /// Settlement record for a card transaction, with an integer SettleTransactionID.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineCardSettleTransData {
        public System.DateTime CardSettleTime { get; set; }
        public bool IsApproved { get; set; }
        public int MachineCardSettleTransID { get; set; }
        public int MachineCardTransID { get; set; }
        public string MachineSerialNo { get; set; }
        /// <summary>
        /// An integer here; MachineCardSettleTransData2 sends the same value as a string.
        /// </summary>
        public int SettleTransactionID { get; set; }
        public decimal TransactionAmount { get; set; }
    }

    /// <summary>
    /// Same fields with SettleTransactionID as a string. It does not derive from
    /// MachineCardSettleTransData.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineCardSettleTransData2 {
        public System.DateTime CardSettleTime { get; set; }
        public bool IsApproved { get; set; }
        public int MachineCardSettleTransID { get; set; }
        public int MachineCardTransID { get; set; }
        public string MachineSerialNo { get; set; }
        public string SettleTransactionID { get; set; }
        public decimal TransactionAmount { get; set; }
    }

    /// <summary>
    /// Event record for UploadEvent. UserID may be null.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineEventData {
        public System.DateTime EventDate { get; set; }
        public int EventTypeID { get; set; }
        public string ExceptionMessage { get; set; }
        public string MachineSerialNo { get; set; }
        public int? UserID { get; set; }
    }

    /// <summary>
    /// Coil setup sent by UploadPlanogramChange. UserID is a required int here, unlike in events
    /// and stock updates.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachinePlanogramData {
        public int MachineCoilID { get; set; }
        public int MachineColumn { get; set; }
        public string MachineSerialNo { get; set; }
        public string MachineSelection { get; set; }
        public int MinQty { get; set; }
        public int MaxQty { get; set; }
        public int ProductID { get; set; }
        public int Qty { get; set; }
        public int UserID { get; set; }
    }

    /// <summary>
    /// Quantity change for one machine column, identified by MachineCoilQtyID.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineStockUpdateData {
        public int MachineCoilQtyID { get; set; }
        public int MachineColumn { get; set; }
        public string MachineSerialNo { get; set; }
        public string ProductName { get; set; }
        public int Qty { get; set; }
        public int? UserID { get; set; }
    }

    /// <summary>
    /// Adds two optional fields; UploadStockUpdateV2 takes this type.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public class MachineStockUpdateData2 : MachineStockUpdateData {
        public int? FinalQuantity { get; set; }
        public int? ReasonCode { get; set; }
    }

    /// <summary>
    /// Upload outcome. DuplicateRecord separates a record the server already has from a Failed one.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://upload.example/")]
    public enum ResponseStatus {
        /// <summary>
        /// In code the members are 0, 1 and 2, but the XML carries their names.
        /// </summary>
        Success,
        DuplicateRecord,
        Failed,
    }
}
