/*
 * Gives sync callers one object that forwards pending-record queries to a request manager and
 * completion marking to a complete manager. Both managers are held in static fields that every
 * constructor call replaces, so all instances share the most recently created set. Results come
 * back unchanged from the managers. ReloadDb goes to ContextHelper instead, the same call
 * DataManagerProxy.ReloadDb makes.
 */
using System.Collections.Generic;
using GARVIDEX.GARVIRA.Data.Manager.Managers;

namespace GARVIDEX.GARVIRA.Data.Manager
{
    /// <summary>
    /// Facade for the various manager classes
    /// Just makes references to the underlying managers
    /// </summary>
    public class SyncManagerProxy : GARVIDEX.GARVIRA.Data.Manager.IManagers.ISyncRequestManager, GARVIDEX.GARVIRA.Data.Manager.IManagers.ISyncCompleteManager
    {
        /// <summary>
        /// These manager fields are static, so all SyncManagerProxy instances share the ones set by
        /// the latest constructor call.
        /// </summary>
        private static SyncRequestManager _syncRequestMgr;
        private static SyncCompleteManager _syncCompleteMgr;
        private static MachineSettingsManager _machineSettingsMgr;

        /// <summary>
        /// Each new proxy replaces all three static managers, and existing instances switch to them
        /// too.
        /// </summary>
        public SyncManagerProxy()
        {
            _syncRequestMgr = new SyncRequestManager();
            _syncCompleteMgr = new SyncCompleteManager();
            _machineSettingsMgr = new MachineSettingsManager();
        }

        // not a database mgr method
        public void ReloadDb()
        {
            ContextHelper.ReInitializeDataModel();
        }

        #region ISyncRequestManager Members


        public List<CardTransaction> GetRequestedCardTransactions()
        {
            return _syncRequestMgr.GetRequestedCardTransactions();
        }

        public List<SalesTransaction> GetRequestedSalesTransactions()
        {
            return _syncRequestMgr.GetRequestedSalesTransactions();
        }

        /// <summary>
        /// This is public here but not part of ISyncRequestManager; it returns to-do entries rather
        /// than coil records.
        /// </summary>
        public List<ViewSyncToDo> GetRequestedPlanogramChanges()
        {
            return _syncRequestMgr.GetRequestedPlanogramChanges();
        }

        public List<CardSettleTransData> GetRequestedSettleTransactions()
        {
            return _syncRequestMgr.GetRequestedSettleTransactions();
        }

        public List<Event> GetRequestedEvents()
        {
            return _syncRequestMgr.GetRequestedEvents();
        }

        public List<CoilQTY> GetRequestedCoilQtys()
        {
            return _syncRequestMgr.GetRequestedCoilQtys();
        }
        #endregion

        #region ISyncCompleteManager Members

        /// <summary>
        /// Forwards directly; any error handling is up to the complete manager.
        /// </summary>
        public void MarkSyncComplete(int recordId, TransactionType transType)
        {
            _syncCompleteMgr.MarkSyncComplete(recordId, transType);
        }

        public void MarkSyncRequestComplete(ViewSyncToDo syncRequest)
        {
            _syncCompleteMgr.MarkSyncRequestComplete(syncRequest);
        }


        #endregion
    }
}
