/*
 * Base for the Sync*Entity types, storing the nullable sync request ID passed to their
 * constructors.
 */
using System;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    public abstract class SyncEntity
    {
        /// <summary>
        /// Set only in the constructor and may be null.
        /// </summary>
        private readonly Nullable<Int32> _syncReqId;
        public Nullable<Int32> SyncReqId => this._syncReqId;

        protected SyncEntity(Nullable<Int32> pSyncReqId)
        {
            this._syncReqId = pSyncReqId;
        }
    }
}
