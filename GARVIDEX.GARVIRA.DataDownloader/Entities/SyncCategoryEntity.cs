#region Using Statements
using System;
#endregion

namespace GARVIDEX.GARVIRA.DataDownloader.Entities
{
    /// <summary>
    /// Pairs a product category with the sync request id that the constructor hands to the
    /// SyncEntity base.
    /// </summary>
    public class SyncCategoryEntity : SyncEntity
    {
        #region Current Entity

        private GARVIDEX.GARVIRA.Data.ProductCategory __Category;
        /// <summary>
        /// Plain pass-through to the backing field with no checks, so a caller can replace the
        /// category or set it to null.
        /// </summary>
        public GARVIDEX.GARVIRA.Data.ProductCategory Category
        {
            get { return __Category; }
            set { __Category = value; }
        }

        #endregion
        /// <summary>
        /// Constructor passing the sync request id to the base entity
        /// </summary>
        /// <param name="pSyncReqId"></param>
        public SyncCategoryEntity(Nullable<int> pSyncReqId)
            : base(pSyncReqId)
        {
            // Starts with an empty category so Category is not null right after construction.
            Category = new GARVIDEX.GARVIRA.Data.ProductCategory();
        }
    }
}
