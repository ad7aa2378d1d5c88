/*
 * Declares the contract that an upload target implements. It has one upload method per record
 * kind, each returning an UploadingResponse, plus calls for starting a run, adjusting transaction
 * numbers, and reporting completion per record type and for the whole run. InitializeHandler has
 * to be called before any of them. It creates the data manager proxy and reads the serial number,
 * image path and compatibility level from the machine settings. Only then does it hand the custom
 * machine settings to the subclass's Initialize. Subclasses declare which record kinds they take
 * through the IsHandling flags, whose setters only they can reach.
 */
using System.Collections.Generic;
using System.Linq;

using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.DataUploader.Entities;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.DataUploader
{
    #region public abstract class UploadHandler

    /// <summary>
    /// Base for a kiosk upload target. Subclasses send each kind of record and report completion;
    /// this class owns the machine settings they rely on.
    /// </summary>
    public abstract class UploadHandler
    {
        /// <summary>
        /// Null until InitializeHandler creates it. FetchMachineSettings and the custom settings
        /// passed to Initialize both come through this one proxy, and subclasses cannot reach it.
        /// </summary>
        private DataManagerProxy _dataMgr;

        private static readonly IAVTLog
            Log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region public abstract functions

        /// <summary>
        /// Called once per InitializeHandler, after MachineSerialNo, LocalImagePath and
        /// VmsCompatLevel are set, so an override can already use them.
        /// </summary>
        protected abstract void Initialize(List<CustomMachineSetting> pCustomMachineSettings);

        public abstract void ProcessStart();
        public abstract void AdjustTransactionNumbers();

        public abstract UploadingResponse UploadCardTransaction(CardTransaction pCardTransaction);
        public abstract UploadingResponse UploadSalesTransaction(SalesTransaction pSalesTransaction, List<FileEntity> pTransFiles);
        public abstract UploadingResponse UploadCardSettleTransaction(CardSettleTransData pCardSettleTransaction);
        public abstract UploadingResponse UploadEvent(Event pEvent);
        public abstract UploadingResponse UploadPlanogramChange(Coil planogramData);
        public abstract UploadingResponse UploadCoilQty(CoilQTY pCoilQty);

        public abstract void UploadComplete(TransactionType pTransactionType, int pNoOfRequests, int pNoOfCompletes);
        public abstract void ProcessComplete(int pNoOfRecordsUploaded);

        #endregion

        #region Properties

        /// <summary>
        /// All six flags start false until a subclass sets them.
        /// </summary>
        public bool IsHandlingCardTransactionsUpload {get;protected set;}
        public bool IsHandlingSalesTransactionsUpload {get;protected set;}
        public bool IsHandlingCardSettleTransactionsUpload {get;protected set;}
        public bool IsHandlingEventsUpload {get;protected set;}
        public bool IsHandlingPlanogramUpload {get;protected set;}
        public bool IsHandlingCoilQtysUpload {get;protected set;}

        protected string MachineSerialNo {get;set;}

        public string LocalImagePath {get;set;}

        protected int VmsCompatLevel {get;set;}

        #endregion

        #region public void InitializeHandler()

        /// <summary>
        /// Must run before MainProcessor is created, since it reads LocalImagePath.
        /// </summary>
        public void InitializeHandler()
        {
            Log.Enter("    InitializeHandler()");
            _dataMgr = new DataManagerProxy();
            FetchMachineSettings();
            Initialize(_dataMgr.GetCustomMachineSettings());
            Log.Exit("    InitializeHandler()");
        }

        #endregion

        #region private void FetchMachineSettings()

        private void FetchMachineSettings()
        {
            Log.Enter("         FetchMachineSettings()");
            List<MachineSetting> settings = this._dataMgr.GetMachineSettings();
            // Single throws InvalidOperationException when a key is missing or appears more than
            // once, so a bad settings table stops InitializeHandler before Initialize runs. Keys
            // are matched exactly, case included.
            this.MachineSerialNo = settings.Single(p => p.Key == "MachineSerialNumber").Value;
            this.LocalImagePath  = settings.Single(p => p.Key == "ImagePath").Value;
            // int.Parse throws FormatException for a value that is not a whole number, so "2"
            // gives 2 but "2.0" fails, and a null value throws ArgumentNullException.
            this.VmsCompatLevel  = int.Parse(settings.Single(p => p.Key == "VmsCompatLevel").Value);
            Log.Info("              MachineSerialNumber [" + MachineSerialNo + "]");
            Log.Info("              LocalImagePath [" + LocalImagePath + "]");
            Log.Info("              VmsCompatLevel [" + VmsCompatLevel + "]");
            Log.Exit("          FetchMachineSettings()");
        }

        #endregion
    }

    #endregion
}
