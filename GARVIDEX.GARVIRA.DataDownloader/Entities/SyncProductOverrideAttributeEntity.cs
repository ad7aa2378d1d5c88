/*
 * Holds a list of ProductOverrideAttribute records tied to the sync request ID kept by the
 * SyncEntity base.
 */
using System;
using System.Collections.Generic;
using GARVIDEX.GARVIRA.Data;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Product Override Attribute Entity
    /// </summary>
    public class SyncProductOverrideAttributeEntity : SyncEntity
    {
        public List<GARVIDEX.GARVIRA.Data.ProductOverrideAttribute> ProductOverrideAttributes { get; set; }

        public SyncProductOverrideAttributeEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // Starts empty so callers can add items at once, though the public setter may still
            // swap the list or set it to null.
            this.ProductOverrideAttributes = new List<ProductOverrideAttribute>();
        }
    }
}
