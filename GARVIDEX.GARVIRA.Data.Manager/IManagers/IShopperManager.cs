/*
 * Declares inserting or updating a shopper, returning a success flag.
 */
namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface IShopperManager
    {
        bool InsertOrUpdateShopper(Shopper shopper);
    }
}
