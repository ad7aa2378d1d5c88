/*
 * Wraps one Product together with the sync request ID held by the SyncEntity base.
 */
using System;
using GARVIDEX.GARVIRA.Data;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Product Entity
    /// </summary>
    public class SyncProductEntity : SyncEntity
    {
        public SyncProductEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // A new Product keeps the property non-null until a caller assigns one.
            this.Product = new Product();
        }

        public Product Product { get; set; }
    }
}
