/*
 * Holds the result of an upload: its status and the message text that goes with it.
 */
namespace GARVIDEX.GARVIRA.VersionDownloader.Entities
{
    public class UploadingResponseEntity
    {
        #region Properties
        public UploadingResponseStatus Status { get; set; }
        public string Messages { get; set; }
        #endregion
    }
}
