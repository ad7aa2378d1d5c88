/*
 * Pairs a product ID with a Decimal price for one sync request.
 */
using System;

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    public class SyncProductPriceEntity : SyncEntity
    {
        /// <summary>
        /// Both values default to zero until a caller sets them.
        /// </summary>
        public int ProductId { get; set; }
        public Decimal Price { get; set; }

        public SyncProductPriceEntity(Nullable<Int32> pSyncReqId) : base(pSyncReqId)
        {
        }
    }
}
