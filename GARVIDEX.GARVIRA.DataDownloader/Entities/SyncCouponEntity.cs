/*
 * Wraps one Coupon together with the sync request ID held by the SyncEntity base.
 */
using System;
using GARVIDEX.GARVIRA.Data;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Coupon Entity
    /// </summary>
    public class SyncCouponEntity : SyncEntity
    {
        public SyncCouponEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
            // A new Coupon keeps the property non-null until a caller assigns one.
            this.Coupon = new GARVIDEX.GARVIRA.Data.Coupon();
        }

        public Coupon Coupon { get; set; }
    }
}
