using System.Collections.Generic;
using System.Linq;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    internal partial class SyncRequestManager
    {
        /// <summary>
        /// Returns the card transactions that have a pending row in ViewSyncToDos, sorted by
        /// CardTransID.
        /// </summary>
        public List<CardTransaction> GetRequestedCardTransactions()
        {
            var matchingTrans = from sr in ContextHelper.DataContext.ViewSyncToDos
                            join tran in ContextHelper.DataContext.CardTransactions
                            on sr.RecordID equals tran.CardTransID

                            where
                            sr.RecordTypeID == (int)TransactionType.CardTransaction
                            select tran;

            return matchingTrans.OrderBy(o => o.CardTransID).ToList();
        }

        /// <summary>
        /// Returns the pending card settle transactions with the amount and card transaction of
        /// their settle request, sorted by CardSettleTransID.
        /// </summary>
        public List<CardSettleTransData> GetRequestedSettleTransactions()
        {
            var matchingTrans = from sr in ContextHelper.DataContext.ViewSyncToDos
                            join settle in ContextHelper.DataContext.CardSettleTransactions
                            on sr.RecordID equals settle.CardSettleTransID
                            join req in ContextHelper.DataContext.CardSettleRequests
                            on settle.CardSettleReqID equals req.CardSettleReqID

                            where
                            sr.RecordTypeID == (int)TransactionType.CardSettleTransaction
                            select new CardSettleTransData
                            {
                                CardSettleTransId = settle.CardSettleTransID,
                                IsApproved = settle.IsApproved,
                                SettleTransactionId = settle.SettleTransactionID,
                                TransactionAmount = req.TransactionAmount,
                                CardTransId = req.CardTransID,
                                SettleTime = settle.CardSettleTime
                            };

            return matchingTrans.OrderBy(o => o.CardSettleTransId).ToList();
        }

        /// <summary>
        /// Returns the events that have a pending row in ViewSyncToDos, sorted by EventID.
        /// </summary>
        public List<Event> GetRequestedEvents()
        {
            var matchingTrans = from sr in ContextHelper.DataContext.ViewSyncToDos
                            join ev in ContextHelper.DataContext.Events
                            on sr.RecordID equals ev.EventID

                            where
                            sr.RecordTypeID == (int)TransactionType.Event
                            select ev;

            return matchingTrans.OrderBy(o => o.EventID).ToList();
        }

        /// <summary>
        /// Returns the coil quantity changes that have a pending row in ViewSyncToDos, sorted by
        /// CoilQtyID.
        /// </summary>
        public List<CoilQTY> GetRequestedCoilQtys()
        {
            var matchingTrans = from sr in ContextHelper.DataContext.ViewSyncToDos
                            join qty in ContextHelper.DataContext.CoilQTY
                            on sr.RecordID equals qty.CoilQtyID

                            where
                            sr.RecordTypeID == (int)TransactionType.CoilQty
                            select qty;

            return matchingTrans.OrderBy(o => o.CoilQtyID).ToList();
        }
    }
}
