/*
 * Wraps one ProductOverride together with the sync request ID held by the SyncEntity base.
 */
using System;
using GARVIDEX.GARVIRA.Data;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Product Override Entity
    /// </summary>
    public class SyncProductOverrideEntity : SyncEntity
    {
        public ProductOverride ProductOverride { get; set; }

        public SyncProductOverrideEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // A new ProductOverride keeps the property non-null until a caller assigns one.
            this.ProductOverride = new ProductOverride();
        }
    }
}
