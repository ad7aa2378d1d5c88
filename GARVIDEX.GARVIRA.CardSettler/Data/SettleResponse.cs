/*
 * Carries one settlement attempt's outcome and the transaction id it reports.
 */
namespace GARVIDEX.GARVIRA.CardSettler.Data
{
    public class SettleResponse
    {
        public string SettleTransactionId { get; set; }

        public ResponseMessage Message { get; set; }
    }
}
