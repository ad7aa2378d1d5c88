/*
 * Outcomes an upload attempt can report, including a duplicate-record case.
 */
namespace GARVIDEX.GARVIRA.VersionUpdater.Entities
{
    public enum UploadingResponseStatus
    {
        Succeeded,
        Failed,
        DuplicateRecordFound
    }
}
