// Stand-in for the Payflow client library (PayPal.Payments.*): the members the Payflow settler
// calls. The gateway's state is a ledger file (appSettings "PayPal.Payments.Ledger", relative to
// the program folder), one tab-separated line per capture or void (host, vendor, action, original
// id, Pnref, amount); the accounts it accepts are appSettings "PayPal.Payments.Accounts"
// (vendor/user:password;...).
namespace PayPal.Payments.Common
{
    public class PayflowConnectionData
    {
        public PayflowConnectionData(string host, int port, int timeout)
        {
            Host = host;
            Port = port;
            Timeout = timeout;
        }

        public string Host { get; private set; }
        public int Port { get; private set; }
        public int Timeout { get; private set; }
    }
}

namespace PayPal.Payments.Common.Utility
{
    public static class PayflowUtility
    {
        /// <summary>A new id on every read.</summary>
        public static string RequestId
        {
            get { return System.Guid.NewGuid().ToString("N"); }
        }
    }
}

namespace PayPal.Payments.DataObjects
{
    public class UserInfo
    {
        public UserInfo(string user, string vendor, string partner, string password)
        {
            User = user;
            Vendor = vendor;
            Partner = partner;
            Password = password;
        }

        public string User { get; private set; }
        public string Vendor { get; private set; }
        public string Partner { get; private set; }
        public string Password { get; private set; }
    }

    public class Currency
    {
        public Currency(decimal amount)
        {
            Amount = amount;
        }

        public decimal Amount { get; private set; }
    }

    public class Invoice
    {
        public Currency Amt { get; set; }
    }

    public class Response
    {
        public TransactionResponse TransactionResponse { get; internal set; }
    }

    public class TransactionResponse
    {
        public int Result { get; internal set; }
        public string Pnref { get; internal set; }
        public string RespMsg { get; internal set; }
        public string RespText { get; internal set; }
    }
}

namespace PayPal.Payments.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using PayPal.Payments.Common;
    using PayPal.Payments.DataObjects;

    public abstract class BaseTransaction
    {
        private readonly string _origId;
        private readonly UserInfo _user;
        private readonly PayflowConnectionData _connection;
        private readonly string _requestId;

        protected BaseTransaction(string origId, UserInfo user, PayflowConnectionData connection, string requestId)
        {
            _origId = origId;
            _user = user;
            _connection = connection;
            _requestId = requestId;
        }

        /// <summary>
        /// Checks the account, then lets the transaction decide from this host's and vendor's ledger
        /// lines; a line it returns is appended.
        /// </summary>
        public Response SubmitTransaction()
        {
            string accounts = ConfigurationManager.AppSettings["PayPal.Payments.Accounts"] ?? "";
            // Unlike the Payflow client, which sends the request to the gateway at the
            // connection's Host and Port, this stub opens no connection. Port, Timeout and the
            // request id are kept but not used, and the outcome is decided from the local ledger
            // file alone, so a resubmission with the same request id is judged afresh rather than
            // recognised as a retry.
            using (var ledger = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationManager.AppSettings["PayPal.Payments.Ledger"] ?? "PayPal.Payments.ledger"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                var lines = new List<string[]>();
                var reader = new StreamReader(ledger);
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    string[] fields = line.Split('\t');
                    if (fields[0] == _connection.Host && fields[1] == _user.Vendor)
                        lines.Add(fields);
                }
                string[] entry = null;
                // The Payflow client sends Partner with the other credentials, but this stub's
                // account check compares only vendor, user and password, so any Partner value is
                // accepted.
                TransactionResponse response =
                    !accounts.Split(';').Contains(_user.Vendor + "/" + _user.User + ":" + _user.Password)
                        ? Reply(1, null, "User authentication failed")
                        : Decide(_origId, lines, out entry);
                if (entry != null)
                {
                    var writer = new StreamWriter(ledger);
                    writer.WriteLine(string.Join("\t", new[] { _connection.Host, _user.Vendor }.Concat(entry)));
                    writer.Flush();
                }
                return new Response { TransactionResponse = response };
            }
        }

        protected abstract TransactionResponse Decide(string origId, List<string[]> lines, out string[] entry);

        protected static TransactionResponse Reply(int result, string pnref, string message)
        {
            return new TransactionResponse { Result = result, Pnref = pnref, RespMsg = message, RespText = message };
        }
    }

    public class CaptureTransaction : BaseTransaction
    {
        private readonly Invoice _invoice;

        public CaptureTransaction(string origId, UserInfo user, PayflowConnectionData connection, Invoice invoice, string requestId)
            : base(origId, user, connection, requestId)
        {
            _invoice = invoice;
        }

        /// <summary>A first capture gets a new Pnref; a capture of one already captured gets 12 and its Pnref.</summary>
        protected override TransactionResponse Decide(string origId, List<string[]> lines, out string[] entry)
        {
            entry = null;
            if (_invoice == null || _invoice.Amt == null || _invoice.Amt.Amount <= 0)
                return Reply(4, null, "Invalid amount");
            if (string.IsNullOrEmpty(origId))
                return Reply(19, null, "Original transaction ID not found");
            string[] captured = lines.FirstOrDefault(l => l[2] == "CAPTURE" && l[3] == origId);
            if (captured != null)
                return Reply(12, captured[4], "Transaction already settled");
            string pnref = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
            entry = new[] { "CAPTURE", origId, pnref, _invoice.Amt.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture) };
            return Reply(0, pnref, "Approved");
        }
    }

    public class VoidTransaction : BaseTransaction
    {
        public VoidTransaction(string origId, UserInfo user, PayflowConnectionData connection, string requestId)
            : base(origId, user, connection, requestId)
        {
        }

        /// <summary>Voids a captured Pnref once; an unknown or voided Pnref fails.</summary>
        protected override TransactionResponse Decide(string origId, List<string[]> lines, out string[] entry)
        {
            entry = null;
            if (!lines.Any(l => l[2] == "CAPTURE" && l[4] == origId) || lines.Any(l => l[2] == "VOID" && l[3] == origId))
                return Reply(19, null, "Original transaction ID not found");
            entry = new[] { "VOID", origId, origId, "" };
            return Reply(0, origId, "Approved");
        }
    }
}
