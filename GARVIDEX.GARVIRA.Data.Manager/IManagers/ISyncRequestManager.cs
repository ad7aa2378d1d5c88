/*
 * Declares queries returning card, sales, settlement, event and coil-quantity records requested
 * for sync, one list per kind.
 */
using System.Collections.Generic;

namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface ISyncRequestManager
    {
        List<CardTransaction> GetRequestedCardTransactions();
        List<SalesTransaction> GetRequestedSalesTransactions();        
        List<CardSettleTransData> GetRequestedSettleTransactions();
        List<Event> GetRequestedEvents();
        List<CoilQTY> GetRequestedCoilQtys();
    }
}
