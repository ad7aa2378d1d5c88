/*
 * Holds a list of Data.Attribute records tied to the sync request ID kept by the SyncEntity base.
 */
using System;
using System.Collections.Generic;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Attribute Entity
    /// </summary>
    public class SyncAttributeEntity : SyncEntity
    {
        public List<GARVIDEX.GARVIRA.Data.Attribute> Attributes { get; set; }

        public SyncAttributeEntity(Nullable<Int32> pSyncReqID) : base(pSyncReqID)
        {
            // Starts empty, so callers can add items without a null check.
            Attributes = new List<GARVIDEX.GARVIRA.Data.Attribute>();
        }
    }
}
