/*
 * Reports the outcome of a version update to a remote updater web service, on top of a
 * NotifyHandler base. Initialize fills the base class's paths, script options and credentials from
 * application settings. ProcessStarting creates the web service client that both report methods
 * later use. Each report converts a local failed or completed entity into the service's data type,
 * calls the service, and maps the service's Response back into a local UploadingResponseEntity.
 */
using GARVIDEX.GARVIRA.VersionUpdater.Entities;
using GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.Properties;
using GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.UpdaterWebSvc;

namespace GARVIDEX.GARVIRA.VersionUpdater.VmsWeb
{
    class Notifier : NotifyHandler
    {
        /// <summary>
        /// Stays null until ProcessStarting runs, so both report methods depend on that call having
        /// happened first.
        /// </summary>
        private UpdaterWebSvc.GARVIRAUpdaterSvc _updaterSvc;

        #region NotifyHandler Overrides

        /// <summary>
        /// Each value is copied unchanged from application settings into a base class property,
        /// with no validation or defaults applied here.
        /// </summary>
        protected override void Initialize()
        {
            UpdatesFolderPath = Settings.Default.UpdatesFolderPath;
            DefaultFolderPath = Settings.Default.DefaultFolderPath;
            ScriptsFolderName = Settings.Default.ScriptsFolderName;
            PiScriptsCommand = Settings.Default.PiScriptsCommand;
            PiScriptsArgs = Settings.Default.PiScriptsArgs;
            PiScriptsFolderName = Settings.Default.PiScriptsFolderName;
            Domain = Settings.Default.Domain;
            EnableRaisingEvents = Settings.Default.EnableRaisingEvents;
            UserName = Settings.Default.UserName;
            UseShellExecute = Settings.Default.UseShellExecute;
            Password = Settings.Default.Password;
            PiScriptsSearchKey = Settings.Default.PiScriptsSearchKey;
            PiScriptsDefaultRuntime = Settings.Default.PiScriptsDefaultRuntime;
            UpdatesCoreFolderPath = Settings.Default.UpdatesCoreFolderPath;
            UpdatesCustomFolderPath = Settings.Default.UpdatesCustomFolderPath;
        }

        public override void ProcessStarting()
        {
            // A new client is built on each call, and it replaces any earlier one.
            _updaterSvc = new GARVIRAUpdaterSvc();
        }

        protected override UploadingResponseEntity ReportUpdateFailed(UpdateFailedEntity pFailed)
        {
            // The request is converted, sent, and its reply converted back in one expression;
            // there is no try/catch, so any exception from the service call passes to the caller.
            return ConvertToUploadingResponseEntity(_updaterSvc.UpdateFailed(ConvertToServerUpdateFailedEntity(pFailed)));
        }

        protected override UploadingResponseEntity ReportUpdateCompleted(UpdateCompletedEntity pCompleted)
        {
            return ConvertToUploadingResponseEntity(_updaterSvc.UpdateCompleted(ConvertToServerUpdateCompletedEntity(pCompleted)));
        }

        #endregion

        #region Helpers

        private MachineGARVIRAUpdateFailedData ConvertToServerUpdateFailedEntity(UpdateFailedEntity pFailed)
        {
            MachineGARVIRAUpdateFailedData theServerEntity = new MachineGARVIRAUpdateFailedData();

            // The local VersionUpdateId is sent as GARVIRAMachineUpdateID, which is how the service
            // matches this report to the update it issued.
            theServerEntity.GARVIRAMachineUpdateID = pFailed.VersionUpdateId;
            theServerEntity.Messages = pFailed.Messages;
            // The timestamp is passed through as given, with no time zone conversion.
            theServerEntity.FailedDateTime = pFailed.FailedDateTime;

            return theServerEntity;
        }

        private MachineGARVIRAUpdateCompletedData ConvertToServerUpdateCompletedEntity(UpdateCompletedEntity pCompleted)
        {
            MachineGARVIRAUpdateCompletedData theServerEntity = new MachineGARVIRAUpdateCompletedData();

            // This uses the same ID mapping as the failed report, but a completed report carries
            // no messages.
            theServerEntity.GARVIRAMachineUpdateID = pCompleted.VersionUpdateId;
            theServerEntity.CompletedDateTime = pCompleted.CompletedDateTime;

            return theServerEntity;
        }

        private UploadingResponseEntity ConvertToUploadingResponseEntity(Response pResponse)
        {
            UploadingResponseEntity theMachineResponse = new UploadingResponseEntity();

            // Only Success maps to Succeeded; DuplicateRecord becomes DuplicateRecordFound because the
            // service already holds this report. Every other status, including ones added to the service
            // later, falls through to Failed.
            theMachineResponse.Status = pResponse.Status == ResponseStatus.Success ? UploadingResponseStatus.Succeeded : pResponse.Status == ResponseStatus.DuplicateRecord ? UploadingResponseStatus.DuplicateRecordFound : UploadingResponseStatus.Failed;
            // The service's Message text is copied whatever the status, so a Succeeded result can
            // still carry text.
            theMachineResponse.Messages = pResponse.Message;

            return theMachineResponse;
        }

        #endregion
    }
}
