/*
 * Declares marking sync done, either by record id and type or by a to-do entry.
 */
namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface ISyncCompleteManager
    {
        void MarkSyncComplete(int recordId, TransactionType transType);
        void MarkSyncRequestComplete(ViewSyncToDo syncRequest);
    }
}
