/*
 * Captures previously authorized card amounts through the PayPal Payflow Pro SDK as a
 * SettlementHandler. Activate must run before SettleTransaction: it splits the merchant ID into
 * vendor and user names, picks the host from the processor mode, and stores the connection and
 * credentials that every capture and void reuses. SettleTransaction submits a capture for the
 * authorization ID and maps the Payflow result code to Approved or ProcessorFailure. When
 * VoidSettlement is set, a successful capture is voided straight away through
 * VoidSettledTransaction, and LogResult writes the response fields for failed captures and voids.
 */
using System;
using System.Data;
using log4net;
using log4net.Ext.GARVIDEX;

using PayPal.Payments.Common;
using PayPal.Payments.Common.Utility;
using PayPal.Payments.DataObjects;
using PayPal.Payments.Transactions;

using GARVIDEX.GARVIRA.CardSettler.Data;

namespace GARVIDEX.GARVIRA.CardSettler.Payflow
{
    class Settler : SettlementHandler
    {
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string _partner = "Paypal";

        private string _vendorName;
        private string _userName;
        private string _password;

        private PayflowConnectionData _payflow;
        private UserInfo _userInfo;

        public override void Activate()
        {
            // for payflow GatewayId is specified as <VENDOR_NAME>/<USERNAME>
            string gatewayId = CcMerchantId;
            // Splitting into at most two parts keeps any later slash in the user name, so
            // "acme/bob/x" gives vendor "acme" and user "bob/x"; with no slash the array has one
            // item and activation fails.
            string[] items = gatewayId.Split(new char[] { '/'}, 2);
            if (items.Length != 2)
            {
                Log.Error("Format error in Gateway ID for Payflow merchant account.  <VENDOR NAME>/<USER NAME>");
                throw new SyntaxErrorException("Format error in CCMerchantID for Payflow merchant account. <VENDOR NAME>/<USER NAME>");
            }

            _vendorName = items[0];
            _userName = items[1];
            // The merchant key serves as the Payflow password.
            _password = CcMerchantKey;
          
            string host;

            // Any mode other than Certification or Production stops activation instead of falling back to a
            // default host.
            switch (CcProcessorMode)
            {
                case CCProcessorMode.Certification:
                    host = "pilot-payflowpro.paypal.com";
                    break;
                case CCProcessorMode.Production:
                    host = "payflowpro.paypal.com";
                    break;
                default:
                    throw new NotSupportedException(string.Format("Unknown ccprocessor mode {0}", CcProcessorMode));
            }

            // This and _userInfo are built once here and shared by every later capture and void,
            // so both stay null until Activate completes.
            _payflow = new PayflowConnectionData(host, 443, CcProcessorTimeout);
            // UserInfo takes the user name before the vendor name, the reverse of their order in
            // the merchant ID.
            _userInfo = new UserInfo(_userName, _vendorName, _partner, _password);
        }        

        public override SettleResponse SettleTransaction(string authTransactionId, decimal transactionAmount)
        {
            SettleResponse res = new SettleResponse();

            Log.InfoFormat("                 SettleTransaction(\"{0}\", {1})", authTransactionId, transactionAmount);

            try
            {
                Invoice invoice = new Invoice
                {
                    Amt = new Currency(transactionAmount)
                };

                // The authorization ID names the transaction to capture, and the invoice carries
                // only the amount; a fresh request ID comes from PayflowUtility on each call.
                CaptureTransaction txCapture = new CaptureTransaction(authTransactionId, _userInfo, _payflow, invoice, PayflowUtility.RequestId);
                Response response = txCapture.SubmitTransaction();
                TransactionResponse trxResponse = response.TransactionResponse;

                // Result codes 0 and 12 both report Approved with the returned Pnref; every other
                // code becomes ProcessorFailure.
                switch (trxResponse.Result)
                {
                    case 0:     // Success
                        res.Message = ResponseMessage.Approved;
                        res.SettleTransactionId = trxResponse.Pnref;

                        // A failed void is only logged. The response still reports Approved with
                        // the capture's Pnref, so the captured funds stay settled until voided by
                        // hand.
                        if (VoidSettlement)
                        {
                            if (!VoidSettledTransaction(trxResponse.Pnref))
                                Log.Error("                 !!!!!Failed to void settlement. You must do it manually!!!!");
                        }

                        break;

                    // Treating this code as Approved means a repeated settle call for the same
                    // authorization still returns Approved rather than ProcessorFailure.
                    case 12:    // Already settled
                        res.Message = ResponseMessage.Approved;
                        res.SettleTransactionId = trxResponse.Pnref;
                        break;

                    default:    // Error
                        Log.Error("Payflow error");
                        LogResult(trxResponse);
                        res.Message = ResponseMessage.ProcessorFailure;
                        // An empty settle ID marks a declined or failed capture.
                        res.SettleTransactionId = "";
                        break;
                }

                return res;
            }
            catch (Exception ex)
            {
                // Any exception from building or submitting the capture lands here;
                // SettleTransactionId is left unset rather than set to the empty string used in
                // the error branch.
                res.Message = ResponseMessage.ProcessorFailure;

                Log.Error("                 Exception in Payflow response: " + ex.Message, ex);

                return res;
            }
        }

        /// <summary>
        /// Returns true only when the void submits without an exception and its Result is 0. Either
        /// failure is logged here and returns false, so the caller only adds its own manual-void
        /// warning.
        /// </summary>
        private bool VoidSettledTransaction(string pnref)
        {
            VoidTransaction trVoid = new VoidTransaction(pnref, _userInfo, _payflow, PayflowUtility.RequestId);

            try
            {
                Response resp = trVoid.SubmitTransaction();
                TransactionResponse trxResponse = resp.TransactionResponse;

                if (trxResponse.Result != 0)
                {
                    Log.Info("Failed to void immediately after settlement");
                    LogResult(trxResponse);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to void test transaction", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the result code, PNREF and both response messages at Info level; callers log
        /// their own error line before calling it.
        /// </summary>
        private static void LogResult(TransactionResponse tr)
        {
            Log.InfoFormat("RESULT: {0}", tr.Result);
            Log.InfoFormat("PnRef: {0}", tr.Pnref);
            Log.InfoFormat("RespMsg: {0}", tr.RespMsg);
            Log.InfoFormat("RespText: {0}", tr.RespText);
        }
    }
}
