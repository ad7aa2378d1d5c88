// Stand-in for the TransFirst gateway client library (WSTransFirst): the members the TransFirst
// settler calls. The gateway's state is a ledger file (appSettings "WSTransFirst.Ledger", relative
// to the program folder), one tab-separated line per settle or void (mode, gateway id, action,
// transaction id, cents); the merchants it accepts are appSettings "WSTransFirst.Merchants"
// (gatewayId:key;...). A ledger that cannot be opened is a connection failure.
namespace WSTransFirst
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;

    public enum SettlementStatus
    {
        SettlementOk,
        SettlementFailed,
        ConnectionFailure
    }

    public enum VoidSettlementStatus
    {
        VoidSettlementOk,
        VoidSettlementFailed,
        ConnectionFailure
    }

    public class WsTransFirst
    {
        public enum Mode
        {
            ModeNormal,
            ModeTesting
        }

        private readonly Mode _mode;
        private readonly int _timeout;

        public WsTransFirst(Mode mode, int timeout)
        {
            _mode = mode;
            _timeout = timeout;
        }

        public string MerchantGatewayID { get; set; }

        public string MerchantRegistrationKey { get; set; }

        /// <summary>Settles a transaction once; a second settle, an unknown merchant or a zero amount fails.</summary>
        public SettlementStatus Settle(string transactionId, uint amountInCents)
        {
            if (string.IsNullOrEmpty(transactionId))
                throw new ArgumentException("A transaction id is required", "transactionId");
            bool? done = Post("SETTLE", transactionId, amountInCents, lines =>
                amountInCents > 0 && !lines.Any(l => l[2] == "SETTLE" && l[3] == transactionId));
            return done == null ? SettlementStatus.ConnectionFailure
                : done.Value ? SettlementStatus.SettlementOk : SettlementStatus.SettlementFailed;
        }

        /// <summary>Voids a settlement of this merchant that is not voided yet.</summary>
        public VoidSettlementStatus VoidSettlement(string transactionId)
        {
            bool? done = Post("VOID", transactionId, 0, lines =>
                lines.Count(l => l[3] == transactionId && l[2] == "SETTLE") > lines.Count(l => l[3] == transactionId && l[2] == "VOID"));
            return done == null ? VoidSettlementStatus.ConnectionFailure
                : done.Value ? VoidSettlementStatus.VoidSettlementOk : VoidSettlementStatus.VoidSettlementFailed;
        }

        /// <summary>
        /// Reads this mode's and merchant's ledger lines and appends the action when the merchant
        /// is known and the check passes; null when the ledger cannot be reached.
        /// </summary>
        private bool? Post(string action, string transactionId, uint amountInCents, Func<List<string[]>, bool> check)
        {
            string merchants = ConfigurationManager.AppSettings["WSTransFirst.Merchants"] ?? "";
            bool known = merchants.Split(';').Contains(MerchantGatewayID + ":" + MerchantRegistrationKey);
            FileStream ledger;
            try
            {
                ledger = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    ConfigurationManager.AppSettings["WSTransFirst.Ledger"] ?? "WSTransFirst.ledger"),
                    FileMode.OpenOrCreate, FileAccess.ReadWrite);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return null;
            }
            using (ledger)
            {
                var lines = new List<string[]>();
                var reader = new StreamReader(ledger);
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    string[] fields = line.Split('\t');
                    if (fields[0] == _mode.ToString() && fields[1] == MerchantGatewayID)
                        lines.Add(fields);
                }
                if (!known || !check(lines))
                    return false;
                var writer = new StreamWriter(ledger);
                writer.WriteLine(string.Join("\t", _mode, MerchantGatewayID, action, transactionId, amountInCents));
                writer.Flush();
                return true;
            }
        }
    }
}
