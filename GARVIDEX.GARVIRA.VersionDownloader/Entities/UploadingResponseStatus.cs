/*
 * Lists the possible upload outcomes, with duplicate records reported separately from plain
 * failures.
 */
namespace GARVIDEX.GARVIRA.VersionDownloader.Entities
{
    public enum UploadingResponseStatus
    {
        Succeeded,
        Failed,
        DuplicateRecordFound
    }
}
