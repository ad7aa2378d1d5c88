/*
 * Base class for a version downloader. Subclasses supply the transport that fetches updates and
 * reports outcomes, and this class keeps the per-machine settings and retries the reports. A
 * caller runs InitializeHandler, which creates the data manager and then calls the subclass's
 * Initialize, before DownloadUpdate. DownloadUpdate reloads the machine settings. When the serial
 * number is missing or empty, it prompts on the console, renames the computer and restarts it
 * instead of downloading. Outcomes passed to ProcessFailed or ProcessCompleted are queued in
 * memory and retried on each later call until the server accepts them or reports a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.VersionDownloader.Entities;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.VersionDownloader
{
    public abstract class DownloadHandler
    {


        #region Private Properties

        /// <summary>
        /// Created in InitializeHandler. Every settings read or write goes through it, so
        /// DownloadUpdate and the setters hit a null reference if InitializeHandler has not run
        /// first.
        /// </summary>
        private DataManagerProxy _dataMgr;
        /// <summary>
        /// Set only by RestartPC and never cleared, so once a restart has been requested
        /// IsRebooting stays true for the rest of this instance's life.
        /// </summary>
        private bool _isRebooting = false;

        /// <summary>
        /// Current versions as read by FetchMachineSettings. They are empty strings until it runs,
        /// and also empty when their setting row had to be created.
        /// </summary>
        private string _coreVersion = "";
        private string _customVersion = "";
        private readonly string _keyCurrentCoreVersion = "CurrentCoreVersion";
        private readonly string _keyCurrentCustomVersion = "CurrentCustomVersion";
        /// <summary>
        /// The last-downloaded versions and the last update ID are never read here. They are only
        /// created empty when missing and are written by the public setters.
        /// </summary>
        private readonly string _keyDownloadedCoreVersion = "LastDownloadedCoreVersion";
        private readonly string _keyDownloadedCustomVersion = "LastDownloadedCustomVersion";

        private readonly string _keyLastVersionUpdateID = "LastVersionUpdateID";
        private readonly string _keyMachineSerialNumber = "MachineSerialNumber";
        /// <summary>
        /// Outcomes the server has not yet accepted. They are held only in memory, so anything
        /// still queued is lost when the process ends.
        /// </summary>
        private readonly List<DownloadCompletedEntity> _listCompleted = new List<DownloadCompletedEntity>();
        private readonly List<DownloadFailedEntity> _listFailed = new List<DownloadFailedEntity>();
        private string _machineSerialNo = "";
        private static readonly IAVTLog _log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Properties Getters

        /// <summary>
        /// Called by InitializeHandler right after the data manager is created.
        /// </summary>
        protected abstract void Initialize();
        public abstract void ProcessStarting();

        /// <summary>
        /// Called by DownloadUpdate only after the settings are loaded, so MachineSerialNo and the
        /// current version properties hold the stored values when it runs.
        /// </summary>
        protected abstract VersionUpdateEntity Download();
        /// <summary>
        /// Used by the report loops. Succeeded or DuplicateRecordFound drops the entry from the
        /// queue and any other status keeps it. A null response throws inside the loop, which is
        /// caught and ends that pass.
        /// </summary>
        protected abstract UploadingResponseEntity ReportDownloadFailed(DownloadFailedEntity pFailed);
        protected abstract UploadingResponseEntity ReportDownloadCompleted(DownloadCompletedEntity pCompleted);

        protected string MachineSerialNo
        {
            get { return _machineSerialNo; }
        }

        protected string CurrentCoreVersion
        {
            get { return _coreVersion; }
        }

        protected string CurrentCustomVersion
        {
            get { return _customVersion; }
        }

        /// <summary>
        /// True while at least one failed outcome is still waiting for the server to accept it.
        /// </summary>
        public bool IsWaitingForReportingDownloadFailed
        {
            get
            {
                if (_listFailed.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public bool IsWaitingForReportingDownloadCompleted
        {
            get
            {
                if (_listCompleted.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public bool IsRebooting
        {
            get { return _isRebooting; }
        }



        #endregion

        #region Public Methods

        public void InitializeHandler()
        {
            _log.Enter("    InitializeHandler()");

            _dataMgr = new DataManagerProxy();
            Initialize();

            _log.Exit("    InitializeHandler()");
        }

        /// <summary>
        /// Returns null without downloading when FetchMachineSettings had to ask for a serial
        /// number, because that path has already renamed the computer and started a restart.
        /// </summary>
        public VersionUpdateEntity DownloadUpdate()
        {
            _log.Enter("     DownloadUpdate()");
            try
            {
                if (!FetchMachineSettings())
                {
                    return Download();
                }
                return null;
            }
            finally
            {
                _log.Exit("     DownloadUpdate()");
            }
        }

        /// <summary>
        /// Stores the id as decimal text, so 42 becomes "42".
        /// </summary>
        public void SetLastVersionUpdateID(int pVersionUpdateID)
        {
            SetMachineSetting(_keyLastVersionUpdateID, pVersionUpdateID.ToString());
        }

        public void SetLastDownloadedCoreVersion(string pVersion)
        {
            SetMachineSetting(_keyDownloadedCoreVersion, pVersion);
        }

        public void SetLastDownloadedCustomVersion(string pVersion)
        {
            SetMachineSetting(_keyDownloadedCustomVersion, pVersion);
        }

        public void ProcessFailed(int? pVersionUpdateID, int? pUpdateDownloadID, string pMessages)
        {
            _log.Enter("        ProcessFailed()");
            try
            {
                // The timestamp is taken when the failure is queued, not when it finally reaches
                // the server.
                _listFailed.Add(new DownloadFailedEntity
                {
                    VersionUpdateId = pVersionUpdateID,
                    UpdateDownloadId = pUpdateDownloadID,
                    Messages = pMessages,
                    FailedDateTime = DateTime.Now
                });

                // Retrying the whole queue here also resends older entries that failed to report
                // earlier.
                ReportAllFailedDownloads();
            }
            finally
            {
                _log.Exit("        ProcessFailed()");
            }
        }

        public void ProcessCompleted(int? pVersionUpdateID, int? pUpdateDownloadID)
        {
            _log.Enter("        ProcessCompleted()");
            try
            {
                _listCompleted.Add(new DownloadCompletedEntity
                {
                    VersionUpdateId = pVersionUpdateID,
                    UpdateDownloadId = pUpdateDownloadID,
                    CompletedDateTime = DateTime.Now,
                });

                ReportAllCompletedDownloads();
            }
            finally
            {
                _log.Exit("        ProcessCompleted()");
            }
        }

        public void ReportAllFailedDownloads()
        {
            _log.Enter("            ReportAllFailedDownloads()");
            try
            {
                // Iterates over a copy so entries can be removed from the queue inside the loop
                // without breaking the enumeration.
                foreach (var failed in _listFailed.ToList())
                {
                    _log.Info("                     Reporting Download Failed");
                    // A null id prints as empty brackets, e.g. "VersionUpdateID []", because
                    // concatenating a null int? adds nothing.
                    _log.Info("                         VersionUpdateID [" + failed.VersionUpdateId + "]");
                    _log.Info("                         UpdateDownloadID [" + failed.UpdateDownloadId + "]");

                    var resp = ReportDownloadFailed(failed);

                    if (resp.Status == UploadingResponseStatus.Succeeded)
                    {
                        _log.Info("                         Download Failed has been reported to main server");
                        _listFailed.Remove(failed);
                    }
                    else if (resp.Status == UploadingResponseStatus.DuplicateRecordFound)
                    {
                        // A duplicate means the server already has this outcome, so it is dropped
                        // like a success instead of being retried on every pass.
                        _log.Info("                         Duplicate record found on main server");
                        _log.Error("                            Message [" + resp.Messages + "]");
                        _listFailed.Remove(failed);
                    }
                    else
                    {
                        // The entry stays queued for the next ProcessFailed call or direct call to
                        // this method.
                        _log.Info("                         Reporting failed");
                        _log.Error("                            Message [" + resp.Messages + "]");
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // An exception ends the pass. Entries already accepted stay removed, the rest stay
                // queued, and nothing is rethrown to the caller.
                _log.Error("                    Caught Exception.");
                _log.Error("                    Message [" + ex.Message + "]", ex);
                _log.Error("                    InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                _log.Exit("            ReportAllFailedDownloads()");
            }
        }

        public void ReportAllCompletedDownloads()
        {
            _log.Enter("            ReportAllCompletedDownloads()");
            try
            {
                // Follows the same retry rules as ReportAllFailedDownloads: accepted or duplicate
                // entries leave the queue and the others wait for the next pass.
                foreach (var completed in _listCompleted.ToList())
                {
                    _log.Info("                     Reporting Download Completed");
                    _log.Info("                         VersionUpdateID [" + completed.VersionUpdateId + "]");
                    _log.Info("                         UpdateDownloadID [" + completed.UpdateDownloadId + "]");
                    var resp = ReportDownloadCompleted(completed);
                    if (resp.Status == UploadingResponseStatus.Succeeded)
                    {
                        _log.Info("                         Download Completed has been reported to main server");
                        _listCompleted.Remove(completed);
                    }
                    else if (resp.Status == UploadingResponseStatus.DuplicateRecordFound)
                    {
                        _log.Info("                         Duplicate record found on main server");
                        _log.Error("                            Message [" + resp.Messages + "]");
                        _listCompleted.Remove(completed);
                    }
                    else
                    {
                        _log.Info("                         Reporting failed");
                        _log.Error("                            Message [" + resp.Messages + "]");
                    }

                }                
            }
            catch (Exception ex)
            {
                _log.Error("                    Caught Exception.");
                _log.Error("                    Message [" + ex.Message + "]", ex);
                _log.Error("                    InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                _log.Exit("           ReportAllCompletedDownloads()");
            }        
        
        }

        #endregion

        #region Private Methods

        internal void RestartPC()
        {
            // The flag is set before the command starts, so IsRebooting reads true even if
            // starting the process throws.
            _isRebooting = true;
            // shutdown -r restarts the machine, -f forces running applications to close, and -t 03
            // waits three seconds first.
            Process.Start("shutdown.exe ", "-r -f -t 03");
        }

        /// <summary>
        /// Returns true when the serial number had to be entered, and in that case the remaining
        /// settings are not read or created on this call. False means the serial is set and the
        /// version fields are loaded.
        /// </summary>
        private bool FetchMachineSettings()
        {
            _log.Enter("         FetchMachineSettings()");
            _dataMgr.ReloadDb();
            var machineSettings = _dataMgr.GetMachineSettings();


            if (machineSettings.Any(p => p.Key == _keyMachineSerialNumber))
            {
                // Single throws if the key appears more than once, so a duplicated setting row
                // stops the whole update.
                _machineSerialNo = machineSettings.Single(p => p.Key == _keyMachineSerialNumber).Value;
                if (string.IsNullOrEmpty(_machineSerialNo))
                {
                    // The key is present but empty, so the existing row is updated instead of a
                    // second one being inserted.
                    SetMachineSerialNumber(false);
                    return true;
                }
            }
            else
            {
                // The key is absent, so a new row is inserted.
                SetMachineSerialNumber(true);
                return true;
            }
            
            

            _log.Info("              MachineSerialNumber [" + MachineSerialNo + "]");
            // A missing version row is created empty and the field is reset to empty, so a machine
            // with no history reports empty current versions.
            if (machineSettings.Any(p => p.Key == _keyCurrentCoreVersion))
                _coreVersion = machineSettings.Single(p => p.Key == _keyCurrentCoreVersion).Value;
            else
                InsertMachineSetting(_keyCurrentCoreVersion, _coreVersion = "");

            
            _log.Info("              CurrentCoreVersion [" + CurrentCoreVersion + "]");
            if (machineSettings.Any(p => p.Key == _keyCurrentCustomVersion))
                _customVersion = machineSettings.Single(p => p.Key == _keyCurrentCustomVersion).Value;
            else
                InsertMachineSetting(_keyCurrentCustomVersion, _customVersion = "");

            
            _log.Info("              CurrentCustomVersion [" + CurrentCustomVersion + "]");
            if (machineSettings.All(p => p.Key != _keyLastVersionUpdateID))
                InsertMachineSetting(_keyLastVersionUpdateID, "");

            if (machineSettings.All(p => p.Key != _keyDownloadedCoreVersion))
                InsertMachineSetting(_keyDownloadedCoreVersion, "");

            if (machineSettings.All(p => p.Key != _keyDownloadedCustomVersion))
                InsertMachineSetting(_keyDownloadedCustomVersion, "");

            _log.Exit("          FetchMachineSettings()");

            return false;
        }

        private void SetMachineSetting(string pKey, string pValue)
        {
            _dataMgr.SetMachineSetting(pKey, pValue);
        }

        private void InsertMachineSetting(string pKey, string pValue)
        {
            _log.Enter("            InsertMachineSetting()");
            _log.Info("                 Key [" + pKey + "]");
            _log.Info("                 Value [" + pValue + "]");
            _dataMgr.InsertMachineSettingKey(pKey, pValue);
            _log.Exit("            InsertMachineSetting()");
        }

        /// <summary>
        /// Loops until a non-empty line is read, and whitespace is accepted as it is. At end of
        /// input Console.ReadLine returns null, which also ends the loop, so null is returned.
        /// </summary>
        private string ReadMahineSerialNumber()
        {
            _log.Enter("            ReadMahineSerialNumber()");
            string serialNumber = string.Empty;
            Console.WriteLine();
            while (serialNumber == string.Empty)
            {
                Console.WriteLine("Please Enter Machine Serial Number: ");
                serialNumber = Console.ReadLine();
            }
            _log.Exit("            ReadMahineSerialNumber()");
            return serialNumber;
        }

        /// <summary>
        /// pIsInsert chooses insert for a missing key and update for an empty one. The typed value
        /// is stored and then used as the new computer name, which ends in a restart.
        /// </summary>
        private void SetMachineSerialNumber(bool pIsInsert)
        {
            _log.Enter("                SetMachineSerialNumber()");
            if (pIsInsert)
            {
                InsertMachineSetting(_keyMachineSerialNumber, _machineSerialNo = ReadMahineSerialNumber());
            }
            else
            {
                SetMachineSetting(_keyMachineSerialNumber, _machineSerialNo = ReadMahineSerialNumber());
            }
            _log.Info("              Machine Serial Number '" + _machineSerialNo + "' has been successfully saved.");
            Console.WriteLine("Machine Serial Number '" + _machineSerialNo + "' has been successfully saved.");

            SetComputerName(_machineSerialNo);
            _log.Exit("                SetMachineSerialNumber()");
        }

        private void SetComputerName(string pName)
        {
            _log.Enter("                     SetComputerName()");
            // Binds the WMI Win32_ComputerSystem instance for the current machine name so that its
            // Rename method can be invoked.
            var mc = new ManagementObject(@"root\CIMV2", "Win32_ComputerSystem.Name='" + Environment.MachineName + "'", null);
            ManagementBaseObject inParams = mc.GetMethodParameters("Rename");
            inParams["Name"] = pName;
            ManagementBaseObject outParams = mc.InvokeMethod("Rename", inParams, null);
            // Rename reports success as 0. Any other code clears the stored serial and throws
            // before a restart is started.
            uint returnValue = Convert.ToUInt32(outParams["ReturnValue"]);
            if (returnValue != 0)
            {
                // The serial number is cleared so that it is asked for, and the rename tried, again.
                SetMachineSetting(_keyMachineSerialNumber, "");
                throw new Exception("Renaming the computer to '" + pName + "' failed with code " + returnValue + ".");
            }
            _log.Info("                         Changed computer name to '" + _machineSerialNo + "'.");
            _log.Info("                             Restarting PC to change computer name.");
            Console.WriteLine("Changed computer name to '" + _machineSerialNo + "'.");
            Console.WriteLine("Restarting PC to change computer name.");
            // The new name takes effect only through this restart, and IsRebooting becomes true
            // here.
            RestartPC();
            _log.Exit("                     SetComputerName()");
        }

        #endregion
    }
}
