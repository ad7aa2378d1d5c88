/*
 * A bag of per-record-type collections of sync entities, which DownloadHandler.DownloadUpdates
 * returns in one object.
 */
using System.Collections.Generic;
using GARVIDEX.GARVIRA.DataDownloader.Entities;

namespace GARVIDEX.GARVIRA.DataDownloader
{
    #region public class UpdatesContainer

    /// <summary>
    /// There is no constructor, so every collection stays null until it is assigned, and readers
    /// must check for null.
    /// </summary>
    public class UpdatesContainer
    {
        #region Public Properties

        public List<SyncCategoryEntity> SyncCategories { get; set; }
        public List<SyncCategoryAttributeEntity> SyncCategoryAttributes { get; set; }
        public List<SyncCategoryFileEntity> SyncCategoryFiles { get; set; }
        public List<SyncProductEntity> SyncProducts { get; set; }
        public List<SyncProductFileEntity> SyncProductFiles { get; set; }
        /// <summary>
        /// The IEnumerable properties may hold lazy sequences, so enumerating them more than once
        /// can repeat the work that produces them.
        /// </summary>
        public IEnumerable<SyncProductAttributeEntity> SyncProductAttributes { get; set; }
        public IEnumerable<SyncProductOverrideAttributeEntity> SyncProductOverrideAttributes { get; set; }
        public List<SyncProductPriceEntity> SyncProductPrices { get; set; }
        /// <summary>
        /// Groups reuse the product entity types, SyncProductEntity here and
        /// SyncProductAttributeEntity for SyncGroupAttributes.
        /// </summary>
        public List<SyncProductEntity> SyncGroups { get; set; }
        public IEnumerable<SyncProductAttributeEntity> SyncGroupAttributes { get; set; }
        public List<SyncProductGroupEntity> SyncGroupProducts { get; set; }
        public List<SyncMachineProductEntity> SyncMachineProducts { get; set; }
        public List<SyncShopperEntity> SyncShoppers { get; set; }
        public List<SyncCouponEntity> SyncCoupons { get; set; }
        public List<SyncAttributeEntity> SyncAttributes { get; set; }
        public List<SyncProductOverrideEntity> SyncProductOverrides { get; set; }
        public List<SyncUserEntity> SyncUsers { get; set; }

        #endregion
    }

    #endregion
}
