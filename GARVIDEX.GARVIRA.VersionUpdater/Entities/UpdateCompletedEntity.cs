/*
 * Holds the id of a version update and the time it was completed, as plain get/set properties with
 * no checks.
 */
using System;

namespace GARVIDEX.GARVIRA.VersionUpdater.Entities
{
    public class UpdateCompletedEntity
    {
        private int _versionUpdateId;
        private DateTime _completedDateTime;

        public int VersionUpdateId { get => _versionUpdateId; set => _versionUpdateId = value; }
        public DateTime CompletedDateTime { get => _completedDateTime; set => _completedDateTime = value; }
    }
}
