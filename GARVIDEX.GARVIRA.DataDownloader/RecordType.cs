/*
 * Numeric codes for the kinds of records that are synchronised, used to report completion for each
 * type.
 */
namespace GARVIDEX.GARVIRA.DataDownloader
{
    /// <summary>
    /// The values run from 1 to 18 with no zero member, so default(RecordType) is not a named
    /// value.
    /// </summary>
    public enum RecordType
    {
        Product = 1,
        ProductFile = 2,
        MachineProduct = 3,
        Machine = 4,
        ProductCategory = 5,
        ProductAttribute = 6,
        Group = 7,
        GroupAttribute = 8,
        GroupProduct = 9,
        Coupon = 10,
        CategoryFile = 11,
        Attribute = 12,
        ProductOverride = 13,
        ProductOverrideAttribute = 14,
        ProductCategoryAttribute = 15,
        ShipOrder = 16,
        MachineUser = 17,
        Shopper = 18
    }
}
