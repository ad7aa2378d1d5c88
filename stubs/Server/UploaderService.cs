// Stand-in for the central server's upload web service (UploaderSvc.asmx): it keeps the records each
// machine sends, answers a record it already holds as a duplicate, refuses a sale or settlement whose
// card transaction it does not hold, and computes the highest transaction numbers from what it holds.
namespace GARVIDEX.GARVIRA.Stubs.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    public partial class UploaderService : Service
    {
        private readonly Dictionary<string, SortedDictionary<int, object>> _held = new Dictionary<string, SortedDictionary<int, object>>();

        public UploaderService(IDictionary<string, string> options) : base(options)
        {
        }

        public override string Path
        {
            get { return "/UploaderSvc.asmx"; }
        }

        /// <summary>The records of one kind received from one machine, by the machine's own id.</summary>
        public SortedDictionary<int, object> Held(string kind, string machineSerialNo)
        {
            SortedDictionary<int, object> held;
            if (!_held.TryGetValue(kind + " " + machineSerialNo, out held))
                _held[kind + " " + machineSerialNo] = held = new SortedDictionary<int, object>();
            return held;
        }

        private Response Keep(string kind, string machineSerialNo, int id, object record)
        {
            var text = new StringWriter();
            new XmlSerializer(record.GetType()).Serialize(text, record);
            SortedDictionary<int, object> held = Held(kind, machineSerialNo);
            Console.WriteLine(kind + " " + machineSerialNo + " #" + id + (held.ContainsKey(id) ? " (already held): " : ": ")
                + string.Join("", text.ToString().Split('\n').Skip(1).Select(l => l.Trim())));
            if (held.ContainsKey(id))
                return new Response { Status = ResponseStatus.DuplicateRecord, Message = kind + " " + id + " of " + machineSerialNo + " already received" };
            held[id] = record;
            return new Response { Status = ResponseStatus.Success };
        }

        private Response Refuse(string message)
        {
            Console.WriteLine("Refused: " + message);
            return new Response { Status = ResponseStatus.Failed, Message = message };
        }

        public Response UploadCardTransaction(CardTransactionData machineCardTransactionData)
        {
            return Keep("CardTransaction", machineCardTransactionData.MachineSerialNo, machineCardTransactionData.MachineCardTransID, machineCardTransactionData);
        }

        public Response UploadCardTransaction2(CardTransactionData machineCardTransactionData)
        {
            return UploadCardTransaction(machineCardTransactionData);
        }

        public Response UploadSalesTransaction(SalesTransactionData machineSalesTransactionData)
        {
            SalesTransactionData sale = machineSalesTransactionData;
            if (sale.MachineCardTransID.HasValue && !Held("CardTransaction", sale.MachineSerialNo).ContainsKey(sale.MachineCardTransID.Value))
                return Refuse("Card transaction " + sale.MachineCardTransID + " of " + sale.MachineSerialNo + " not received");
            return Keep("SalesTransaction", sale.MachineSerialNo, sale.TransNumber, sale);
        }

        public Response UploadSalesTransaction2(SalesTransactionData machineSalesTransactionData)
        {
            return UploadSalesTransaction(machineSalesTransactionData);
        }

        public Response UploadSalesTransaction3(SalesTransactionData machineSalesTransactionData)
        {
            return UploadSalesTransaction(machineSalesTransactionData);
        }

        public Response UploadSalesTransaction4(SalesTransactionData machineSalesTransactionData)
        {
            return UploadSalesTransaction(machineSalesTransactionData);
        }

        public Response UploadCardSettleTransaction(CardSettleTransData machineCardSettleTransData)
        {
            CardSettleTransData settle = machineCardSettleTransData;
            if (!Held("CardTransaction", settle.MachineSerialNo).ContainsKey(settle.MachineCardTransID))
                return Refuse("Card transaction " + settle.MachineCardTransID + " of " + settle.MachineSerialNo + " not received");
            return Keep("CardSettleTransaction", settle.MachineSerialNo, settle.MachineCardSettleTransID, settle);
        }

        public Response UploadCardSettleTransaction2(CardSettleTransData machineCardSettleTransData)
        {
            return UploadCardSettleTransaction(machineCardSettleTransData);
        }

        /// <summary>Events carry no machine id, so each one is kept as a new record.</summary>
        public bool UploadEvent(EventData machineEventData)
        {
            return Keep("Event", machineEventData.MachineSerialNo, Held("Event", machineEventData.MachineSerialNo).Count + 1, machineEventData).Status == ResponseStatus.Success;
        }

        /// <summary>A coil's new state replaces the one held; the same state again is a duplicate.</summary>
        public Response UploadPlanogramChange(PlanogramData machinePlanogramData)
        {
            SortedDictionary<int, object> held = Held("PlanogramChange", machinePlanogramData.MachineSerialNo);
            object before;
            if (held.TryGetValue(machinePlanogramData.MachineCoilID, out before) && !Same(before, machinePlanogramData))
                held.Remove(machinePlanogramData.MachineCoilID);
            return Keep("PlanogramChange", machinePlanogramData.MachineSerialNo, machinePlanogramData.MachineCoilID, machinePlanogramData);
        }

        private static bool Same(object a, object b)
        {
            return a.GetType().GetProperties().All(p => Equals(p.GetValue(a), p.GetValue(b)));
        }

        public Response UploadStockUpdate(StockUpdateData machineStockUpdateData)
        {
            return Keep("CoilQty", machineStockUpdateData.MachineSerialNo, machineStockUpdateData.MachineCoilQtyID, machineStockUpdateData);
        }

        public Response UploadStockUpdateV2(StockUpdateData machineStockUpdateData)
        {
            return UploadStockUpdate(machineStockUpdateData);
        }

        public int GetHighestSalesTransactionNumber(string machineSerialNo)
        {
            return Held("SalesTransaction", machineSerialNo).Keys.DefaultIfEmpty().Max();
        }

        public int GetHighestCardTransactionNumber(string machineSerialNo)
        {
            return Held("CardTransaction", machineSerialNo).Keys.DefaultIfEmpty().Max();
        }

        public int GetHighestSettleTransactionNumber(string machineSerialNo)
        {
            return Held("CardSettleTransaction", machineSerialNo).Keys.DefaultIfEmpty().Max();
        }

        /// <summary>Both versions of the card upload (the auth id as a number or as text).</summary>
        public class CardTransactionData
        {
            public string AuthTransactionID { get; set; }
            public decimal AuthTransAmount { get; set; }
            public string CardNumber { get; set; }
            public bool IsApproved { get; set; }
            public int MachineCardTransID { get; set; }
            public string MachineSerialNo { get; set; }
            public int TenderTypeID { get; set; }
            public DateTime TransTime { get; set; }
        }

        /// <summary>All four versions of the sales upload; older versions leave the newer fields empty.</summary>
        public class SalesTransactionData
        {
            public decimal? CashDispensed { get; set; }
            public decimal? CashReceived { get; set; }
            public int? CouponID { get; set; }
            public decimal? DiscountAmount { get; set; }
            public int? MachineCardTransID { get; set; }
            public string MachineSerialNo { get; set; }
            public int TenderTypeID { get; set; }
            public decimal TransAmount { get; set; }
            public MachineSalesTransactionDetailData[] TransDetail { get; set; }
            public int TransNumber { get; set; }
            public DateTime TransTime { get; set; }
            public MachineSalesTransactionFileData[] TransFiles { get; set; }
            public ShipOrderData ShipOrder { get; set; }
            public string ShopperName { get; set; }
            public string Surcharges { get; set; }
        }

        public class MachineSalesTransactionDetailData
        {
            public bool IsDropShip { get; set; }
            public int? MachineColumn { get; set; }
            public decimal Price { get; set; }
            public int ProductID { get; set; }
            public string ProductName { get; set; }
            public int Qty { get; set; }
        }

        public class MachineSalesTransactionFileData
        {
            public string FileName { get; set; }
            public byte[] FileBytes { get; set; }
        }

        public class ShipOrderData
        {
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

        /// <summary>Both versions of the settle upload (the settlement id as a number or as text).</summary>
        public class CardSettleTransData
        {
            public DateTime CardSettleTime { get; set; }
            public bool IsApproved { get; set; }
            public int MachineCardSettleTransID { get; set; }
            public int MachineCardTransID { get; set; }
            public string MachineSerialNo { get; set; }
            public string SettleTransactionID { get; set; }
            public decimal TransactionAmount { get; set; }
        }

        public class EventData
        {
            public DateTime EventDate { get; set; }
            public int EventTypeID { get; set; }
            public string ExceptionMessage { get; set; }
            public string MachineSerialNo { get; set; }
            public int? UserID { get; set; }
        }

        public class PlanogramData
        {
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

        /// <summary>Both versions of the stock update; the first leaves FinalQuantity and ReasonCode empty.</summary>
        public class StockUpdateData
        {
            public int MachineCoilQtyID { get; set; }
            public int MachineColumn { get; set; }
            public string MachineSerialNo { get; set; }
            public string ProductName { get; set; }
            public int Qty { get; set; }
            public int? UserID { get; set; }
            public int? FinalQuantity { get; set; }
            public int? ReasonCode { get; set; }
        }
    }
}
