/*
 * Finds card settlement requests that have not yet produced a settlement transaction, records
 * retry bookkeeping on them, and stores their outcome. A stored outcome is followed by a sync
 * request for the new transaction row, queued through SyncRequestManager. All reads and writes go
 * through the shared context in ContextHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net.Ext.GARVIDEX;
using System.Reflection;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    internal class CardSettleManager : ICardSettleManager
    {
        private readonly SyncRequestManager _syncReqManager;     

        public CardSettleManager()
        {
            _syncReqManager = new SyncRequestManager();
        }

        public List<CardSettleRequest> GetSettleRequests()
        {
            // A request is pending when no CardSettleTransactions row carries its ID. With
            // requests 1, 2 and 3 and one transaction for 2, the result is [1, 3] in ascending ID
            // order.
            var q_card_settle_req = ContextHelper.DataContext.CardSettleRequests

                .Where(req => !(from s in ContextHelper.DataContext.CardSettleTransactions

                                select s.CardSettleReqID)
                    .Contains(req.CardSettleReqID));

            q_card_settle_req = q_card_settle_req.
                              OrderBy(o => o.CardSettleReqID);

            return q_card_settle_req.ToList();
        }

        public void UpdateCardSettleRequest(CardSettleRequest req, DateTime lastTry, int retries)
        {
            Log.Enter("            UpdateCardSettleRequest()");

            Log.InfoFormat("                 Updating CardSettleReqID [" + req.CardSettleReqID + "] LastTry = {0}, Retries = {1}", lastTry, retries);

            // These assignments are only saved when req is tracked by the current shared context,
            // so req should come from GetSettleRequests after the last context reset.
            req.LastTry = lastTry;
            req.Tries = retries;
            ContextHelper.SubmitChanges();
        }


        public void AddCardSettleTransaction(int cardSettleReqId, bool isApproved, string settleTransactionId)
        {
            Log.Enter("            AddCardSettleTransaction()");

            Log.Info("                 Adding CardSettleReqID [" + cardSettleReqId + "] into CardSettleTransaction Table");

            try
            {
                var settleTrans = new CardSettleTransaction
                {
                    CardSettleReqID = cardSettleReqId,
                    IsApproved = isApproved,
                    SettleTransactionID = settleTransactionId,
                    CardSettleTime = DateTime.Now
                };

                // Submit runs before the sync request, so the request is only queued once the row
                // is stored, and CardSettleTransID is read after the insert. If the submit fails,
                // no sync request is made.
                ContextHelper.DataContext.CardSettleTransactions.InsertOnSubmit(settleTrans);
                ContextHelper.SubmitChanges();

                Log.Info("                     Record has been inserted into CardSettleTransaction Table");

                _syncReqManager.AddSyncRequest(settleTrans.CardSettleTransID, TransactionType.CardSettle);  
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("              AddCardSettleTransaction()");
            }
        }

        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
    }
}
