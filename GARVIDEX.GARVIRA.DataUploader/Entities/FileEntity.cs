/*
 * Holds a file's name and its raw byte contents together, unvalidated.
 */
namespace GARVIDEX.GARVIRA.DataUploader.Entities
{
    public class FileEntity
    {
        public string FileName { get; set; }

        public byte[] FileBytes { get; set; }
    }
}
