/*
 * Holds a list of Data.CategoryAttribute records tied to the sync request ID kept by the
 * SyncEntity base.
 */
using System;
using System.Collections.Generic;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Category Attribute Entity
    /// </summary>
    public class SyncCategoryAttributeEntity : SyncEntity
    {
        public List<GARVIDEX.GARVIRA.Data.CategoryAttribute> CategoryAttributes { get; set; }

        public SyncCategoryAttributeEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // Created empty here, though the public setter can still replace the list or set it to
            // null.
            this.CategoryAttributes = new List<Data.CategoryAttribute>();
        }
    }
}
