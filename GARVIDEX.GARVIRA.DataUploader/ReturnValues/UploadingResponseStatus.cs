namespace GARVIDEX.GARVIRA.DataUploader.ReturnValues
{
    /// <summary>
    /// Outcome of one record's upload; a record the server already holds is reported apart from a
    /// failure.
    /// </summary>
    public enum UploadingResponseStatus
    {
        Succeeded,
        Failed,
        DuplicateRecordFound
    }
}
