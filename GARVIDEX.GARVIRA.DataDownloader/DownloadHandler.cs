/*
 * Abstract base class for handlers that download updates. InitializeHandler must run first. It
 * creates the data manager proxy, reads the machine serial number and image path from the machine
 * settings, and then passes the custom machine settings and attributes to the subclass's
 * Initialize. After that, subclasses supply DownloadUpdates, which returns an UpdatesContainer,
 * and the completion callbacks. SetCustomSetting writes through the same proxy.
 */
using System.Collections.Generic;
using System.Linq;

using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.Data.Manager;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.DataDownloader
{
    #region public abstract class DownloadHandler

    public abstract class DownloadHandler
    {
        /// <summary>
        /// This stays null until InitializeHandler runs, so calling SetCustomSetting before then
        /// throws a NullReferenceException.
        /// </summary>
        private DataManagerProxy _dataMgr;

        private static readonly IAVTLog
            Log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region public abstract functions

        protected abstract void Initialize(List<CustomMachineSetting> pCustomMachineSettings,
                                           List<GARVIDEX.GARVIRA.Data.Attribute> pAttributes);

        public abstract UpdatesContainer DownloadUpdates();
        public abstract void             DownloadComplete(int pSyncReqId);

        public abstract void DownloadComplete(RecordType pRecordType,
                                              int        pNoOfRequests,
                                              int        pNoOfCompletes);

        public abstract void ProcessComplete(int pNoOfRecordsUpdated);

        #endregion

        #region Properties

        protected string MachineSerialNo {get;set;}

        public string LocalImagePath {get;set;}

        #endregion

        #region public void InitializeHandler()

        public void InitializeHandler()
        {
            Log.Enter("    InitializeHandler()");
            _dataMgr = new DataManagerProxy();
            FetchMachineSettings();
            // FetchMachineSettings runs before this call, so the subclass's Initialize can already
            // read MachineSerialNo and LocalImagePath.
            Initialize(pCustomMachineSettings: _dataMgr.GetCustomMachineSettings(),
                       pAttributes: _dataMgr.GetAttributes());
            Log.Exit("    InitializeHandler()");
        }

        #endregion

        #region protected void SetCustomSetting(key, value)

        protected void SetCustomSetting(string key, string value)
        {
            _dataMgr.SetCustomMachineSetting(key, value);
        }

        #endregion

        #region private void FetchMachineSettings()

        private void FetchMachineSettings()
        {
            Log.Enter("         FetchMachineSettings()");
            List<MachineSetting> settings = this._dataMgr.GetMachineSettings();
            // Single throws if either key is missing or appears more than once. That failure
            // aborts InitializeHandler before Initialize is reached.
            this.MachineSerialNo = settings.Single(p => p.Key == "MachineSerialNumber").Value;
            this.LocalImagePath  = settings.Single(p => p.Key == "ImagePath").Value;
            Log.Info("              MachineSerialNumber [" + MachineSerialNo + "]");
            Log.Info("              LocalImagePath [" + LocalImagePath + "]");
            Log.Exit("          FetchMachineSettings()");
        }

        #endregion
    }

    #endregion
}
