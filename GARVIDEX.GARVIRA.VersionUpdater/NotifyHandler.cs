/*
 * Records the outcome of a version update and reports it to a main server through abstract calls
 * that subclasses implement. InitializeHandler must run first. It creates the data manager, reads
 * the machine serial number and then lets the subclass fill the path, script and credential
 * properties. ProcessFailed and ProcessCompleted each re-read the downloaded-update settings,
 * queue a timestamped entity for the last update ID and try to send every queued entity. Entities
 * the server does not accept stay queued for a later pass. On completion the downloaded core and
 * custom versions are also written back as the current versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.VersionUpdater.Entities;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.VersionUpdater
{
    public abstract class NotifyHandler
    {
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// These are keys in the machine settings table. The downloaded and last-update keys are
        /// read in FetchDownloadedSettings, and the current keys are written by ProcessCompleted.
        /// </summary>
        private readonly string _keyCurrentCoreVersion = "CurrentCoreVersion";
        private readonly string _keyCurrentCustomVersion = "CurrentCustomVersion";
        private readonly string _keyDownloadedCoreVersion = "LastDownloadedCoreVersion";
        private readonly string _keyDownloadedCustomVersion = "LastDownloadedCustomVersion";
        private readonly string _keyLastVersionUpdateID = "LastVersionUpdateID";
        /// <summary>
        /// These queues hold outcomes not yet accepted by the server. Only this instance holds
        /// them, so an entry is dropped only by a Succeeded or DuplicateRecordFound response.
        /// </summary>
        private readonly List<UpdateCompletedEntity> _listCompleted = new List<UpdateCompletedEntity>();
        private readonly List<UpdateFailedEntity> _listFailed = new List<UpdateFailedEntity>();
        /// <summary>
        /// FetchDownloadedSettings fills these fields. They stay as empty strings and zero until
        /// the first Process call.
        /// </summary>
        private string _downloadedCoreVersion = "";
        private DataManagerProxy _dataMgr;
        private string _downloadedCustomVersion = "";
        private int _lastVersionUpdateID;
        private string _machineSerialNo = "";

        protected string MachineSerialNo
        {
            get { return _machineSerialNo; }
        }

        /// <summary>
        /// The subclass sets these in Initialize. This base class never reads them itself.
        /// </summary>
        public string UpdatesFolderPath { get; protected set; }

        public string UpdatesCustomFolderPath { get; protected set; }

        public string DefaultFolderPath { get; protected set; }

        public string PiScriptsFolderName { get; protected set; }

        public string PiScriptsCommand { get; protected set; }

        public string PiScriptsSearchKey { get; protected set; }

        public string PiScriptsArgs { get; protected set; }

        public int PiScriptsDefaultRuntime { get; protected set; }

        public bool UseShellExecute { get; protected set; }

        public bool EnableRaisingEvents { get; protected set; }

        public string Domain { get; protected set; }

        public string ScriptsFolderName { get; protected set; }

        public string UserName { get; protected set; }

        public string Password { get; protected set; }

        public string UpdatesCoreFolderPath { get; protected set; }


        /// <summary>
        /// This is true while at least one failed outcome remains queued because its report
        /// returned Failed or another status, or because the pass threw at or before it.
        /// </summary>
        public bool IsWaitingForReportingUpdateFailed
        {
            get { return _listFailed.Count > 0; }
        }

        public bool IsWaitingForReportingUpdateCompleted
        {
            get { return _listCompleted.Count > 0; }
        }

        public void InitializeHandler()
        {
            Log.Enter("    InitializeHandler()");
            // The data manager is created, and the machine serial number read, before the
            // subclass's Initialize runs. Any Process or Fetch call made before InitializeHandler
            // throws NullReferenceException.
            _dataMgr = new DataManagerProxy();
            FetchMachineSettings();
            Initialize();


            Log.Exit("    InitializeHandler()");
        }

        protected abstract void Initialize();

        /// <summary>
        /// The settings are re-read first, so the failure is tied to the update ID stored at that
        /// moment. If a key is missing or duplicated, or the ID is not an integer, the exception
        /// escapes before anything is queued. Reporting errors are caught inside
        /// ReportAllFailedUpdates, so the caller learns whether the send worked only through
        /// IsWaitingForReportingUpdateFailed.
        /// </summary>
        public void ProcessFailed(string pMessages)
        {
            Log.Enter("        ProcessFailed()");
            try
            {
                FetchDownloadedSettings();
                var entity = new UpdateFailedEntity
                             {
                                 VersionUpdateId = _lastVersionUpdateID,
                                 Messages = pMessages,
                                 FailedDateTime = DateTime.Now
                             };
                _listFailed.Add(entity);
                // This sends the new entity and also retries any failures still queued from
                // earlier calls.
                ReportAllFailedUpdates();
            }
            finally
            {
                Log.Exit("        ProcessFailed()");
            }
        }

        public void ProcessCompleted()
        {
            Log.Enter("        ProcessCompleted()");
            try
            {
                FetchDownloadedSettings();


                var entity = new UpdateCompletedEntity
                             {
                                 VersionUpdateId = _lastVersionUpdateID,
                                 CompletedDateTime = DateTime.Now
                             };
                _listCompleted.Add(entity);
                ReportAllCompletedUpdates();

                // These calls run whether or not the report was accepted, because
                // ReportAllCompletedUpdates catches its own exceptions. For example, if the server
                // answers Failed, the entity stays queued and the current versions still become
                // the downloaded ones. An exception from SetMachineSetting propagates to the
                // caller after the report attempt.
                SetCurrentCoreVersion(_downloadedCoreVersion);
                SetCurrentCustomVersion(_downloadedCustomVersion);
            }
            finally
            {
                Log.Exit("        ProcessCompleted()");
            }
        }


        /// <summary>
        /// The base class does no bookkeeping when an update starts. All start behaviour lives in
        /// the subclass.
        /// </summary>
        public abstract void ProcessStarting();

        public void ReportAllFailedUpdates()
        {
            Log.Enter("            ReportAllFailedUpdates()");
            try
            {
                UploadingResponseEntity response;

                // The loop walks a copy made by ToList, so removing entries from _listFailed
                // inside it does not invalidate the enumerator.
                foreach (var updateFailedEntity in _listFailed.ToList())
                {
                    Log.Info("                     Reporting Update Failed");
                    Log.Info("                         VersionUpdateID [" +
                             updateFailedEntity.VersionUpdateId +
                             "]");

                    response = ReportUpdateFailed(updateFailedEntity);
                    // A duplicate means the server already holds the record, so it is dropped just
                    // like a success. Failed and any unrecognised status keep the entry for the
                    // next pass.
                    switch (response.Status)
                    {
                        case UploadingResponseStatus.Succeeded:
                            Log.Info("                         Update Failed has been reported to main server");
                            _listFailed.Remove(updateFailedEntity);
                            break;
                        case UploadingResponseStatus.DuplicateRecordFound:
                            Log.Info("                         Duplicate record found on main server");
                            Log.Error("                            Message [" + response.Messages + "]");
                            _listFailed.Remove(updateFailedEntity);
                            break;
                        case UploadingResponseStatus.Failed:
                        default:
                            Log.Info("                         Reporting failed");
                            Log.Error("                            Message [" + response.Messages + "]");
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception from ReportUpdateFailed ends the pass. Entries removed before it
                // stay removed, while the entry that threw and every later one remain queued.
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + exception.Message + "]", exception);
                Log.Error("                    InnerException [" + exception.InnerException + "]");
            }
            finally
            {
                Log.Exit("            ReportAllFailedUpdates()");
            }
        }

        /// <summary>
        /// The returned Status decides whether the entity leaves the queue. Throwing stops the
        /// whole pass.
        /// </summary>
        protected abstract UploadingResponseEntity ReportUpdateFailed(UpdateFailedEntity pFailed);

        /// <summary>
        /// This applies the same queue rules as ReportAllFailedUpdates to _listCompleted. It is
        /// public, so queued completions can be retried without a new update finishing.
        /// </summary>
        public void ReportAllCompletedUpdates()
        {
            Log.Enter("            ReportAllCompletedUpdates()");
            try
            {
                UploadingResponseEntity response;


                foreach (var updateCompletedEntity in _listCompleted.ToList())
                {
                    Log.Info("                     Reporting Update Completed");
                    Log.Info("                         VersionUpdateID [" +
                             updateCompletedEntity.VersionUpdateId +
                             "]");

                    response = ReportUpdateCompleted(updateCompletedEntity);
                    // DuplicateRecordFound counts as delivered and removes the entry. Failed or an
                    // unknown status leaves the entry for a later call.
                    switch (response.Status)
                    {
                        case UploadingResponseStatus.Succeeded:
                            Log.Info("                         Update Completed has been reported to main server");
                            _listCompleted.Remove(updateCompletedEntity);
                            break;
                        case UploadingResponseStatus.DuplicateRecordFound:
                            Log.Info("                         Duplicate record found on main server");
                            Log.Error("                            Message [" + response.Messages + "]");
                            _listCompleted.Remove(updateCompletedEntity);
                            break;
                        case UploadingResponseStatus.Failed:
                        default:
                            Log.Info("                         Reporting failed");
                            Log.Error("                            Message [" + response.Messages + "]");
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception stops the pass here. The completion that threw and all later ones
                // stay in _listCompleted.
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + exception.Message + "]", exception);
                Log.Error("                    InnerException [" + exception.InnerException + "]");
            }
            finally
            {
                Log.Exit("           ReportAllCompletedUpdates()");
            }
        }

        /// <summary>
        /// The response Status decides removal from the queue. An exception skips the rest of the
        /// pass.
        /// </summary>
        protected abstract UploadingResponseEntity ReportUpdateCompleted(UpdateCompletedEntity pCompleted);

        /// <summary>
        /// Single throws if the MachineSerialNumber key is absent or appears more than once, so
        /// InitializeHandler fails before the subclass's Initialize runs.
        /// </summary>
        private void FetchMachineSettings()
        {
            Log.Enter("         FetchMachineSettings()");
            List<MachineSetting> results = _dataMgr.GetMachineSettings();


            _machineSerialNo = results.Single(p => p.Key == "MachineSerialNumber").Value;

            Log.Info("              MachineSerialNumber [" + MachineSerialNo + "]");
            Log.Exit("          FetchMachineSettings()");
        }

        private void FetchDownloadedSettings()
        {
            Log.Enter("            FetchDownloadedSettings()");

            // ReloadDb runs before every read, so each Process call reads the settings as they are
            // then. Nothing is reused from earlier calls.
            _dataMgr.ReloadDb();
            List<MachineSetting> results = _dataMgr.GetMachineSettings();

            // Int32.Parse throws FormatException for a non-numeric value and OverflowException
            // outside int range. Single throws when a key is missing or duplicated. Any of these
            // aborts the calling Process method before an entity is queued, and fields assigned
            // earlier in this method keep their new values.
            _lastVersionUpdateID = Int32.Parse(results.Single(p => p.Key == _keyLastVersionUpdateID).Value);
            _downloadedCoreVersion = results.Single(p => p.Key == _keyDownloadedCoreVersion).Value;
            _downloadedCustomVersion = results.Single(p => p.Key == _keyDownloadedCustomVersion).Value;

            Log.Info("                 LastVersionUpdateID [" +
                     _lastVersionUpdateID +
                     "]");
            Log.Info("                 LastDownloadedCoreVersion [" +
                     _downloadedCoreVersion +
                     "]");
            Log.Info("                 LastDownloadedCustomVersion [" +
                     _downloadedCustomVersion +
                     "]");

            Log.Exit("            FetchDownloadedSettings()");
        }


        /// <summary>
        /// Only the two current-version setters use this. Unlike InsertMachineSetting, it writes
        /// without logging the key or value.
        /// </summary>
        private void SetMachineSetting(string pKey, string pValue)
        {
            _dataMgr.SetMachineSetting(pKey, pValue);
        }


        private void InsertMachineSetting(string pKey, string pValue)
        {
            Log.Enter("            InsertMachineSetting()");
            Log.Info("                 Key [" +
                     pKey +
                     "]");
            Log.Info("                 Value [" +
                     pValue +
                     "]");

            _dataMgr.InsertMachineSettingKey(pKey, pValue);
            Log.Exit("            InsertMachineSetting()");
        }

        /// <summary>
        /// This stores the downloaded core version under CurrentCoreVersion. ProcessCompleted is
        /// its only caller.
        /// </summary>
        private void SetCurrentCoreVersion(string pVersion)
        {
            SetMachineSetting(_keyCurrentCoreVersion, pVersion);
        }

        /// <summary>
        /// This stores the downloaded custom version under CurrentCustomVersion. It runs just after
        /// the core version is set, so a failure here leaves the core version already updated.
        /// </summary>
        private void SetCurrentCustomVersion(string pVersion)
        {
            SetMachineSetting(_keyCurrentCustomVersion, pVersion);
        }
    }
}
