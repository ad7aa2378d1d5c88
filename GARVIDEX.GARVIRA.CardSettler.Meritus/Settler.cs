/*
 * Settles a card transaction, identified by its authorization id, against the Meritus gateway with
 * one HTTP GET whose query carries the merchant credentials, amount, clerk and transaction id. The
 * reply body is read in full and split into key=value pairs, and these are mapped into a
 * SettleResponse. TransactionID becomes the settle id, and ResponseMessage becomes Approved,
 * Declined or Error. The merchant id, key and clerk id come from the SettlementHandler base class,
 * and the gateway URL comes from application settings.
 */
using GARVIDEX.GARVIRA.CardSettler.Data;
using log4net.Ext.GARVIDEX;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;


namespace GARVIDEX.GARVIRA.CardSettler.Meritus
{
    class Settler : SettlementHandler
    {
        /// <summary>
        /// A single logger, named after Settler, is shared by all instances.
        /// </summary>
        private static readonly IAVTLog Log = log4net.Ext.GARVIDEX.GARVIDEXLogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only an OK reply is parsed. If the status is not OK, Message is not set here, and any
        /// exception makes it Error.
        /// </summary>
        public override SettleResponse SettleTransaction(string authTransactionId, decimal transactionAmount)
        {
            // The response is created before the try so that every path, including the catch,
            // returns this object; fields not set below keep their defaults.
            SettleResponse response = new SettleResponse();
            Log.Info("                 SettleTransaction()");
            // The query is appended directly after a '?' on the configured URL, and every value
            // except the amount is URL-encoded.
            string requestString = Properties.Settings.Default.GatewayUrl + "?TransactionType=CreditCardSettle&";
            requestString += "MerchantID=" + WebUtility.UrlEncode(CcMerchantId) + "&";
            requestString += "MerchantKey=" + WebUtility.UrlEncode(CcMerchantKey) + "&";
            // Invariant culture keeps the decimal point a dot, so 12.50m is sent as "12.50" even
            // where the local culture writes "12,50".
            requestString += "TransactionAmount=" + transactionAmount.ToString(CultureInfo.InvariantCulture) + "&";
            requestString += "ClerkID=" + WebUtility.UrlEncode(ClerkId) + "&";
            requestString += "TransactionID=" + WebUtility.UrlEncode(authTransactionId);

            String responseString = "";

            // The key is masked by matching its encoded form exactly as appended above, so only
            // the log shows MerchantKey=****.
            Log.Info("                     RequestString: " + requestString.Replace("MerchantKey=" + WebUtility.UrlEncode(CcMerchantKey), "MerchantKey=****"));

            HttpWebRequest req = null;
            HttpWebResponse rsp = null;

            try
            {
                // For error status codes GetResponse throws WebException, which the catch turns
                // into Error.
                req = (HttpWebRequest)WebRequest.Create(requestString);
                rsp = (HttpWebResponse)req.GetResponse();
                if (rsp.StatusCode == HttpStatusCode.OK)
                {
                    Stream respStream = rsp.GetResponseStream();
                    Encoding encode = System.Text.Encoding.GetEncoding("utf-8");
                    if (respStream != null)
                    {
                        StreamReader readStream = new StreamReader(respStream, encode);
                        // The body is read in 256-character chunks, appended until Read returns 0;
                        // a null stream leaves responseString empty.
                        Char[] read = new Char[256];
                        int count = readStream.Read(read, 0, 256);
                        while (count > 0)
                        {
                            responseString = responseString + new String(read, 0, count);
                            count = readStream.Read(read, 0, 256);
                        }
                        rsp.Close();
                        readStream.Close();
                    }

                    Log.Info("                     ResponseString: " + responseString);
                    // The reply is a set of key=value pairs joined by '&'. For example,
                    // "TransactionID=123&ResponseMessage=APPROVED" sets SettleTransactionId to
                    // "123" and Message to Approved.
                    foreach (string keyval in responseString.Split('&'))
                    {
                        // A plain pair splits into exactly two parts; "ResponseMessage" alone
                        // gives one and "x=a=b" gives three, and in both cases val stays empty.
                        // The switch is outside the if, so it runs for every pair.
                        string[] response_val = keyval.Split('=');
                        string val = "";
                        if (response_val.Length == 2)
                            val = response_val[1];
                            switch (response_val[0])
                            {
                                case "TransactionID":
                                    // If a key repeats, its last value wins.
                                    response.SettleTransactionId = val;
                                    break;

                                case "ResponseMessage":
                                    switch (val)
                                    {
                                        case "APPROVED":
                                            response.Message = ResponseMessage.Approved;
                                            break;

                                        case "DECLINED":
                                            response.Message = ResponseMessage.Declined;
                                            break;
                                        // This gateway text counts as a decline, yet it is still
                                        // logged at error level.
                                        case "INVALID TRANSACTION - CANNOT SETTLE TRANSACTION":
                                            {
                                                response.Message = ResponseMessage.Declined;
                                                Log.Error("                 INVALID ResponseMessage in Meritus response: " + response_val[1]);
                                                break;
                                            }
                                        // Any other text, including an empty value, becomes Error.
                                        default:
                                            {
                                                response.Message = ResponseMessage.Error;
                                                Log.Error("                 Unknown ResponseMessage in Meritus response: " + response_val[1]);
                                                break;
                                            }
                                    }
                                    break;
                            }
                        // Keys other than the two above are only logged.
                        Log.Info("                     " + response_val[0] + ":" + val);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the network or from parsing, is reported as
                // Error, so the charge is not marked as failed.
                response.Message = ResponseMessage.Error;
                Log.Error("                 Caught Exception.");
                Log.Error("                 Message [" + ex.Message + "]", ex);
                Log.Error("                 InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                if (rsp != null) rsp.Close();
                // This runs on every path: the response is closed again, then the request is
                // aborted.
                Debug.Assert(req != null, "req != null");
                req.Abort();
            }

            // If the status was not OK and nothing threw, SettleTransactionId also keeps its
            // default.
            return response;
        }

        /// <summary>
        /// The empty override means activation does nothing here.
        /// </summary>
        public override void Activate()
        {
        }
    }
}
