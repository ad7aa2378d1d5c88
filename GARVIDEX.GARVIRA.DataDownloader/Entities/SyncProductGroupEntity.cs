/*
 * Holds a list of ProductGroup records, exposed as GroupProducts, tied to the sync request ID kept
 * by the SyncEntity base.
 */
using System;
using System.Collections.Generic;
using GARVIDEX.GARVIRA.Data;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Product Group Entity
    /// </summary>
    public class SyncProductGroupEntity : SyncEntity
    {
        public SyncProductGroupEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // Starts empty, so callers can add items without a null check.
            this.GroupProducts = new List<ProductGroup>();
        }

        public List<ProductGroup> GroupProducts { get; set; }
    }
}
