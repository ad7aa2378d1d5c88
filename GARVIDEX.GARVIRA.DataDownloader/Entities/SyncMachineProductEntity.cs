/*
 * Wraps one Coil together with the sync request ID held by the SyncEntity base.
 */
using System;
using GARVIDEX.GARVIRA.Data;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    public class SyncMachineProductEntity : SyncEntity
    {
        public SyncMachineProductEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // Starts with a new Coil so the property is not null.
            this.Coil = new Coil();
        }

        public Coil Coil { get; set; }
    }
}
