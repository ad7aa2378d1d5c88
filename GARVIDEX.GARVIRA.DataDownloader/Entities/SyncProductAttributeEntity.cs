/*
 * Holds a list of ProductAttribute records tied to the sync request ID kept by the SyncEntity
 * base.
 */
using System;
using System.Collections.Generic;
using GARVIDEX.GARVIRA.Data;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Product Attribute Entity
    /// </summary>
    public class SyncProductAttributeEntity : SyncEntity
    {
        public SyncProductAttributeEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // Starts empty so callers can add items without a null check, though the setter may
            // still replace it.
            this.ProductAttributes = new List<ProductAttribute>();
        }

        public List<GARVIDEX.GARVIRA.Data.ProductAttribute> ProductAttributes { get; set; }
    }
}
