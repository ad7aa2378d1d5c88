/*
 * Supplies the web-service side of the version download cycle. Initialize caches the local folder
 * settings once, and ProcessStarting creates a fresh service proxy. Download and the two report
 * methods send their requests through that proxy, so each cycle must call ProcessStarting before
 * them. Each reply's status is folded into the three-way UploadingResponseStatus.
 */
using GARVIDEX.GARVIRA.VersionDownloader.Entities;
using GARVIDEX.GARVIRA.VersionDownloader.VmsWeb.Properties;
using GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.UpdaterWebSvc;

namespace GARVIDEX.GARVIRA.VersionDownloader.VmsWeb
{
    /// <summary>
    /// Bridges the base download handler to the updater web service: the offer for this machine
    /// becomes a VersionUpdateEntity with the local folders from settings, and each report reply
    /// becomes an UploadingResponseEntity.
    /// </summary>
    class Downloader : DownloadHandler
    {
        /// <summary>
        /// Replaced on every ProcessStarting call and null until the first one.
        /// </summary>
        private GARVIRAUpdaterSvc _updaterSvc;
        /// <summary>
        /// These five paths are read once from settings in Initialize and copied into every offer
        /// that Download builds.
        /// </summary>
        private string _corePathToDownload;
        private string _customPathToDownload;
        private string _corePathToMoveExtractedFile;
        private string _customPathToMoveExtractedFile;
        private string _pathToExtractFiles;

        #region DownloadHandler Overrides

        protected override void Initialize()
        {
            _corePathToDownload = Settings.Default.CorePathToDownload;
            _customPathToDownload = Settings.Default.CustomPathToDownload;
            _corePathToMoveExtractedFile = Settings.Default.CorePathToMoveExtractedFile;
            _customPathToMoveExtractedFile = Settings.Default.CustomPathToMoveExtractedFile;
            _pathToExtractFiles = Settings.Default.PathToExtractFiles;
        }

        public override void ProcessStarting()
        {
            _updaterSvc = new GARVIRAUpdaterSvc();
        }

        protected override VersionUpdateEntity Download()
        {
            // The request tells the service which machine is asking and which core and custom
            // versions it runs now; these values come from the base handler.
            MachineGARVIRAVersionUpdateData theOffer = _updaterSvc.GetVersionUpdate(new MachineGARVIRAUpdateRequestData
            {
                MachineSerialNo = MachineSerialNo,
                GARVIRACurrentCoreVersion = CurrentCoreVersion,
                GARVIRACurrentCustomVersion = CurrentCustomVersion
            });

            // No offer means no update for this machine.
            if (theOffer == null)
                return null;

            // The two IDs go to the constructor and later identify this offer in failure and
            // completion reports. The URLs, checksums and FTP login are copied from the reply as
            // given, while the folders come from local settings.
            return new VersionUpdateEntity(theOffer.VersionUpdateID, theOffer.UpdateDownloadID)
            {
                CoreVersion = theOffer.CoreVersion,
                CustomVersion = theOffer.CustomVersion,
                CoreDownloadUrl = theOffer.CoreDownloadUrl,
                CustomDownloadUrl = theOffer.CustomDownloadUrl,
                CoreChecksum = theOffer.CoreChecksum,
                CustomChecksum = theOffer.CustomChecksum,
                FtpUserName = theOffer.FtpUserName,
                FtpPassword = theOffer.FtpPassword,
                IsUrgentUpdate = theOffer.IsUrgentUpdate,
                CorePathToDownload = _corePathToDownload,
                CustomPathToDownload = _customPathToDownload,
                CorePathToMoveExtractedFile = _corePathToMoveExtractedFile,
                CustomPathToMoveExtractedFile = _customPathToMoveExtractedFile,
                PathToExtractFiles = _pathToExtractFiles
            };
        }

        /// <summary>
        /// Forwards the failure's IDs, messages and time to the service and turns the reply into
        /// the handler's status type.
        /// </summary>
        protected override UploadingResponseEntity ReportDownloadFailed(DownloadFailedEntity pFailed)
        {
            return ConvertToUploadingResponseEntity(_updaterSvc.DownloadFailed(new MachineGARVIRADownloadFailedData
            {
                VersionUpdateID = pFailed.VersionUpdateId,
                UpdateDownloadID = pFailed.UpdateDownloadId,
                Messages = pFailed.Messages,
                FailedDateTime = pFailed.FailedDateTime
            }));
        }

        /// <summary>
        /// Works like the failure report but sends the completion time and no messages.
        /// </summary>
        protected override UploadingResponseEntity ReportDownloadCompleted(DownloadCompletedEntity pCompleted)
        {
            return ConvertToUploadingResponseEntity(_updaterSvc.DownloadCompleted(new MachineGARVIRADownloadCompletedData
            {
                VersionUpdateID = pCompleted.VersionUpdateId,
                UpdateDownloadID = pCompleted.UpdateDownloadId,
                CompletedDateTime = pCompleted.CompletedDateTime
            }));
        }

        #endregion

        #region Helpers

        private UploadingResponseEntity ConvertToUploadingResponseEntity(Response pResponse)
        {
            UploadingResponseEntity theMachineResponse = new UploadingResponseEntity();

            // Success maps to Succeeded and DuplicateRecord maps to DuplicateRecordFound; every
            // other status maps to Failed.
            theMachineResponse.Status = pResponse.Status == ResponseStatus.Success ? UploadingResponseStatus.Succeeded : pResponse.Status == ResponseStatus.DuplicateRecord ? UploadingResponseStatus.DuplicateRecordFound : UploadingResponseStatus.Failed;
            // The reply's text is passed through unchanged, whatever the status.
            theMachineResponse.Messages = pResponse.Message;

            return theMachineResponse;
        }

        #endregion
    }
}
