/*
 * Record of a failed download and its messages, queued until the server accepts the report.
 */
using System;

namespace GARVIDEX.GARVIRA.VersionDownloader.Entities
{
    public class DownloadFailedEntity
    {
        public int? VersionUpdateId { get; set; }
        public int? UpdateDownloadId { get; set; }
        public string Messages { get; set; }
        public DateTime FailedDateTime { get; set; }
    }
}
