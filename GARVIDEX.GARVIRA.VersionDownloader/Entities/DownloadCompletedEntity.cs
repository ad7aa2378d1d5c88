/*
 * Record of a finished download, queued until its outcome is reported to the server.
 */
using System;

namespace GARVIDEX.GARVIRA.VersionDownloader.Entities
{
    public class DownloadCompletedEntity
    {
        public int? VersionUpdateId { get; set; }
        public int? UpdateDownloadId { get; set; }
        public DateTime CompletedDateTime { get; set; }
    }
}
