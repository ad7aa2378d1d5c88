/*
 * Holds the id of a version update, the message text describing its failure and the time it
 * failed, as plain settable properties with no validation.
 */
using System;

namespace GARVIDEX.GARVIRA.VersionUpdater.Entities
{
    public class UpdateFailedEntity
    {
        private int _versionUpdateId;
        private string _messages;
        private DateTime _failedDateTime;

        public int VersionUpdateId { get => _versionUpdateId; set => _versionUpdateId = value; }
        public string Messages { get => _messages; set => _messages = value; }
        public DateTime FailedDateTime { get => _failedDateTime; set => _failedDateTime = value; }
    }
}
