/*
 * Stands for a product file download, inheriting FileUrl and FileNameToSave from SyncFileEntity
 * and adding nothing.
 */
using System;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Product File Entity
    /// </summary>
    public class SyncProductFileEntity : SyncFileEntity
    {
        public SyncProductFileEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
        }
    }
}
