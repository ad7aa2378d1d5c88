/*
 * Declares reading card-settlement requests and recording each request's approval and settlement
 * transaction id.
 */
using System.Collections.Generic;

namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface ICardSettleManager
    {
        List<CardSettleRequest> GetSettleRequests();
        void AddCardSettleTransaction(int cardSettleReqId, bool isApproved, string settleTransactionId);
    }
}
