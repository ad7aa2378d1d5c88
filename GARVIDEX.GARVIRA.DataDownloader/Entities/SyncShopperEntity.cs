/*
 * Wraps one Shopper together with the sync request ID held by the SyncEntity base.
 */
using System;
using GARVIDEX.GARVIRA.Data;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Shopper Entity
    /// </summary>
    public class SyncShopperEntity : SyncEntity
    {
        public SyncShopperEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // A new Shopper keeps the property non-null until a caller assigns one.
            this.Shopper = new GARVIDEX.GARVIRA.Data.Shopper();
        }

        public Shopper Shopper { get; set; }
    }
}
