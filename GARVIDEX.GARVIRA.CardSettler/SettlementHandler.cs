/*
 * Base for a card processor integration. MainProcessor fills the configuration properties from
 * machine settings, calls Activate once, then calls SettleTransaction for each pending request.
 */
namespace GARVIDEX.GARVIRA.CardSettler
{
    using GARVIDEX.GARVIRA.CardSettler.Data;

    public abstract class SettlementHandler
    {
        /// <summary>
        /// Built from MachineSerialNo with spaces replaced by underscores, so "VM 01" gives
        /// "VM_01". It throws if MachineSerialNo is null.
        /// </summary>
        protected string ClerkId
        {
            get { return MachineSerialNo.Replace(' ', '_');  }
        }

        public abstract void Activate();

        public abstract SettleResponse SettleTransaction(string authTransactionId, decimal transactionAmount);

        public string MachineSerialNo { get; set; }
        public string CcMerchantId { get; set; }
        public string CcMerchantKey { get; set; }
        public int CcProcessorTimeout { get; set; }
        public CCProcessorMode CcProcessorMode { get; set; }
        public bool VoidSettlement { get; set; }
    }
}
