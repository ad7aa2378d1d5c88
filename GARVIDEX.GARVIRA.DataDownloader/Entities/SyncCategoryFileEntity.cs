/*
 * Stands for a category file download tied to a sync request, adding nothing to the FileUrl and
 * FileNameToSave it inherits from SyncFileEntity.
 */
using System;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Category File Entity
    /// </summary>
    public class SyncCategoryFileEntity : SyncFileEntity
    {
        public SyncCategoryFileEntity(Nullable<Int32> pSyncReqId)
            : base(pSyncReqId)
        {
        }
    }
}
