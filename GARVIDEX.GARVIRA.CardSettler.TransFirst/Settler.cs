using System;
using System.Reflection;
using GARVIDEX.GARVIRA.CardSettler.Data;
using log4net;
using log4net.Ext.GARVIDEX;
using WSTransFirst;

namespace GARVIDEX.GARVIRA.CardSettler.TransFirst
{
    /// <summary>
    /// Per-gateway settlement handler; Activate must run before SettleTransaction, which uses the
    /// gateway client it builds.
    /// </summary>
    class Settler : SettlementHandler
    {
        private static readonly IAVTLog Log =
            GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        WsTransFirst _tf;

        public override void Activate()
        {
            Log.Debug("Activate");
            // The Certification mode selects the gateway's testing mode; every other mode settles
            // for real. The 90 is passed as given.
            _tf = new WsTransFirst(CcProcessorMode == CCProcessorMode.Certification
                                       ? WsTransFirst.Mode.ModeTesting
                                       : WsTransFirst.Mode.ModeNormal, 90)
                    {
                        MerchantGatewayID = CcMerchantId,
                        MerchantRegistrationKey = CcMerchantKey
                    };
        }

        public override SettleResponse SettleTransaction(string authTransactionId, decimal transactionAmount)
        {
            // Starts as Error so any exception path returns that message, with the auth id
            // reused as the settle id.
            var res = new SettleResponse
            {
                Message = ResponseMessage.Error, 
                SettleTransactionId = authTransactionId
            };
            Log.Info("                 SettleTransaction()");

            try
            {
                //Settle the transaction
                SettlementStatus tfResult = _tf.Settle(authTransactionId, (uint)(transactionAmount * 100));
                Log.InfoFormat("                 Settlement [{0}] Amount: {1} Status: {2}", authTransactionId, transactionAmount, tfResult);
                switch (tfResult)
                {
                    case SettlementStatus.SettlementOk:
                        res.Message = ResponseMessage.Approved;
                        // The capture has already succeeded here, so a failed void is only logged
                        // and the result stays Approved.
                        if (VoidSettlement)
                        {
                            try
                            {
                                //Void the settlement
                                if (_tf.VoidSettlement(authTransactionId) != VoidSettlementStatus.VoidSettlementOk)
                                    Log.Error("                 Failed to void settlement. You must do it manually");
                            }
                            catch (Exception innerException)
                            {
                                Log.Error("                 Exception; failed to void settlement. You must do it manually", innerException);
                            }
                        }
                        else
                        {
                            Log.Info("Settlement ");
                        }
                        break;

                    case SettlementStatus.SettlementFailed:
                        res.Message = ResponseMessage.Declined;
                        break;
                    case SettlementStatus.ConnectionFailure:
                        res.Message = ResponseMessage.ProcessorFailure;
                        Log.Error("                 Communication failure settling transaction with TransFirst");
                        break;
                    default:
                        // Unknown statuses throw into the outer catch, which reports Error
                        // rather than guessing an outcome.
                        throw new NotImplementedException("Unimplemented settlement status");
                }
                return res;
            }
            catch (Exception ex)
            {
                res.Message = ResponseMessage.Error;
                Log.Error("                 Unknown ResponseMessage in TransFirst response: " + ex.Message, ex);
            }
            return res;
        }
    }
}
