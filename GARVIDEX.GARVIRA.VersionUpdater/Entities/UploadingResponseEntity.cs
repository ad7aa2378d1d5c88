/*
 * Pairs an uploading response status with its message text; both are plain settable properties
 * with no checks.
 */
namespace GARVIDEX.GARVIRA.VersionUpdater.Entities
{
    public class UploadingResponseEntity
    {
        private UploadingResponseStatus _status;
        private string _messages;

        public UploadingResponseStatus Status { get => _status; set => _status = value; }
        public string Messages { get => _messages; set => _messages = value; }
    }
}
