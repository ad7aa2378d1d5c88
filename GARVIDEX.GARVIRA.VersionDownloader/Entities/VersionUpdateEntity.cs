/*
 * Describes one available update: core and custom versions with their download URLs, checksums,
 * local paths, FTP credentials and an urgency flag.
 */
namespace GARVIDEX.GARVIRA.VersionDownloader.Entities
{
    public class VersionUpdateEntity
    {
        /// <summary>
        /// The two ids are fixed by the constructor and exposed read-only, and either may be null.
        /// </summary>
        private readonly int? _downloadId;
        private readonly int? _updateId;

        #region Public Properties

        public int? VersionUpdateId
        {
            get { return _updateId; }
        }
        public int? UpdateDownloadId
        {
            get { return _downloadId; }
        }
        public string CoreVersion { get; set; }
        public string CustomVersion { get; set; }
        public string CoreDownloadUrl { get; set; }
        public string CustomDownloadUrl { get; set; }
        public string CoreChecksum { get; set; }
        public string CustomChecksum { get; set; }
        public string CorePathToDownload { get; set; }
        public string CustomPathToDownload { get; set; }
        public string CorePathToMoveExtractedFile { get; set; }
        public string CustomPathToMoveExtractedFile { get; set; }
        public string PathToExtractFiles { get; set; }
        public string FtpUserName { get; set; }
        public string FtpPassword { get; set; }
        public bool IsUrgentUpdate { get; set; }

        #endregion

        /// <summary>
        /// The parameters come in the order update id, then download id.
        /// </summary>
        public VersionUpdateEntity(int? pVersionUpdateId, int? pUpdateDownloadId)
        {
            _updateId = pVersionUpdateId;
            _downloadId = pUpdateDownloadId;
        }
    }
}
