/*
 * Records that pending sync requests have been carried out by adding a SyncComplete row for the
 * request's SyncReqID with the current local time. Both public entry points pass a delegate to the
 * core MarkSyncComplete overload: one looks the request up in ViewSyncToDos by record ID and
 * transaction type, the other just hands back a row the caller already holds. Since the delegate
 * runs inside the core method's try block, a failed lookup is logged and swallowed the same way as
 * a failed insert, and callers are never told either way.
 */
using System;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    class SyncCompleteManager : ISyncCompleteManager
    {

        /// <summary>
        /// Static logger named by reflection after this class and shared by all instances.
        /// </summary>
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        #region Service Methods


        /// <summary>
        /// Marks a sync as done.
        /// </summary>
        /// <param name="recordId">The transType to DatabaseId.</param>
        /// <param name="transType">The sync request transaction type.</param>
        public void MarkSyncComplete(int recordId, TransactionType transType)
        {
            // Single throws when no view row, or more than one, has this RecordID and transaction
            // type; the exception is raised when the delegate runs in the core overload and is
            // logged there.
            MarkSyncComplete(() => ContextHelper.DataContext.ViewSyncToDos.Single(p => p.RecordID == recordId && p.RecordTypeID == (int)transType));
        }


        /// <summary>
        /// Marks a sync as done.
        /// </summary>
        /// <param name="syncRequest">The sync request.</param>
        public void MarkSyncRequestComplete(ViewSyncToDo syncRequest)
        {
            MarkSyncComplete(() => syncRequest);
        }


        /// <summary>
        /// Markes the sync complete.
        /// </summary>
        /// <param name="getSyncRequest">The get sync request.</param>
        public void MarkSyncComplete(Func<ViewSyncToDo> getSyncRequest)
        {
            try
            {
                // The lookup is deferred to this point so that its failures fall into the catch
                // below.
                var syncRequest = getSyncRequest();

                // The transaction type only names the request in the log; Log.Enter runs after the
                // lookup, so a failed lookup logs the exit message with no matching enter.
                TransactionType trans = (TransactionType)syncRequest.RecordTypeID;
                Log.Enter("                 Mark" + trans + "Complete-Start");

                // queue an event up in the db
                var syncComplete = new SyncComplete
                                       {
                                           SyncReqID = syncRequest.SyncReqID,
                                           CompleteTime = DateTime.Now
                                       };
                ContextHelper.DataContext.SyncCompletes.InsertOnSubmit(syncComplete);
                ContextHelper.SubmitChanges();
                Log.Info("                      Record inserted into SyncComplete Table");

            }
            catch (Exception ex)
            {
                Log.Error("                     Caught Exception.");
                Log.Error("                     Message [" + ex.Message + "]", ex);
                Log.Error("                     InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("                  Mark Complete-End");
            }
        }


        #endregion

    }
}
