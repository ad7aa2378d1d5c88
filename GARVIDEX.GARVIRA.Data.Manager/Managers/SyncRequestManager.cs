/*
 * Finds records that have entries in the sync to-do view, and queues new sync requests. Each query
 * joins ViewSyncToDos to a record table on RecordID and keeps rows whose RecordTypeID equals the
 * integer value of a TransactionType. Results are sorted by id. AddSyncRequest inserts a
 * SyncRequest row stamped with local time and submits it at once. All three work through the
 * static ContextHelper data context.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net.Ext.GARVIDEX;
using System.Reflection;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    internal partial class SyncRequestManager : ISyncRequestManager
    {
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Inner join: a to-do entry with no matching TransID is dropped, and a transaction with
        /// two matching to-do rows is returned twice.
        /// </summary>
        public List<SalesTransaction> GetRequestedSalesTransactions()
        {
            var matchingTrans = from sr in ContextHelper.DataContext.ViewSyncToDos
                            join tran in ContextHelper.DataContext.SalesTransactions
                            on sr.RecordID equals tran.TransID

                            where
                            sr.RecordTypeID == (int)TransactionType.SalesTransaction
                            select tran;


            // The query runs here, returning transactions in ascending TransID order.
            return matchingTrans.OrderBy(o => o.TransID).ToList();
        }

        /// <summary>
        /// Returns the to-do entries themselves, not coils; the coil join only removes entries
        /// whose CoilID has no Coil row.
        /// </summary>
        public List<ViewSyncToDo> GetRequestedPlanogramChanges()
        {
           var matchingTrans = from sr in ContextHelper.DataContext.ViewSyncToDos
                            join coil in ContextHelper.DataContext.Coils
                            on sr.RecordID equals coil.CoilID
                            where
                            sr.RecordTypeID == (int)TransactionType.CoilConfigChange
                            select sr;
           return matchingTrans.OrderBy(o => o.RecordID).ToList();
        }

        /// <summary>
        /// Errors are logged and swallowed, so callers get no sign that the insert failed.
        /// RequestTime uses local time, not UTC.
        /// </summary>
        internal void AddSyncRequest(int recordId, TransactionType transType)
        {         
            Log.Enter("                    AddSyncRequest()");
            try
            {
                SyncRequest itemToAdd = new SyncRequest { RecordID = recordId, RecordTypeID = (int)transType, RequestTime = DateTime.Now };
                ContextHelper.DataContext.SyncRequests.InsertOnSubmit(itemToAdd);
                // Submitting inside the try writes each request as its own change, so one failed
                // insert is caught and logged here rather than thrown.
                ContextHelper.SubmitChanges();
                Log.Info("                         Record has been inserted into SyncRequest Table");
            }
            catch (Exception ex)
            {
                Log.Error("                        Caught Exception.");
                Log.Error("                        Message [" + ex.Message + "]", ex);
                Log.Error("                        InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("                     AddSyncRequest()");
            }
        }
    }
}
