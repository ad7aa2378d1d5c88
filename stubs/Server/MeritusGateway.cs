// Stand-in for the Meritus card gateway's wh/WebHost.aspx endpoint (CreditCardSettle): answers
// the query with key=value pairs joined by '&'. The merchants it knows are the server option
// MeritusMerchants=id:key;...; each transaction id settles once.
namespace GARVIDEX.GARVIRA.Stubs.Server
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;

    public class MeritusGateway : Service
    {
        private readonly Dictionary<string, string> _settled = new Dictionary<string, string>();

        public MeritusGateway(IDictionary<string, string> options) : base(options)
        {
        }

        public override string Path
        {
            get { return "/wh/WebHost.aspx"; }
        }

        public override void Handle(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string merchants;
            Options.TryGetValue("MeritusMerchants", out merchants);
            string merchant = query["MerchantID"] + ":" + query["MerchantKey"];
            string transactionId = query["TransactionID"];
            decimal amount;
            string reply;
            if (query["TransactionType"] != "CreditCardSettle")
                reply = "ResponseMessage=UNSUPPORTED TRANSACTION TYPE";
            else if (string.IsNullOrEmpty(transactionId))
                reply = "ResponseMessage=MISSING TRANSACTIONID";
            else if (!new List<string>((merchants ?? "").Split(';')).Contains(merchant)
                     || !decimal.TryParse(query["TransactionAmount"], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out amount)
                     || amount <= 0)
                reply = "TransactionID=" + transactionId + "&ResponseMessage=DECLINED";
            else if (_settled.ContainsKey(query["MerchantID"] + ":" + transactionId))
                reply = "TransactionID=" + transactionId + "&ResponseMessage=INVALID TRANSACTION - CANNOT SETTLE TRANSACTION";
            else
            {
                string settleId = "S" + (_settled.Count + 1).ToString("D8");
                _settled.Add(query["MerchantID"] + ":" + transactionId, settleId);
                reply = "TransactionID=" + settleId + "&ResponseMessage=APPROVED";
            }
            Program.Reply(context, 200, "text/plain", reply);
        }
    }
}
