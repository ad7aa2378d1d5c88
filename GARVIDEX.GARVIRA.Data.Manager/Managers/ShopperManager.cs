/*
 * Saves a shopper as an upsert keyed on the shopper name, compared after trimming and lowercasing.
 * It reports success as true and any logged exception as false.
 */
using System;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    internal class ShopperManager: IShopperManager
    {
        public bool InsertOrUpdateShopper(Shopper shopper)
        {
            Log.Enter("                InsertOrUpdateShopper()");

            try
            {
                // A null ShopperName throws here and returns false. With this normalisation, a
                // stored ' Kiosk01 ' matches an incoming 'kiosk01'.
                var shopperName = shopper.ShopperName.Trim().ToLower();
                
                // More than one stored name normalising to the same value makes SingleOrDefault
                // throw, so such duplicates block every update for that name.
                var data = ContextHelper.DataContext.Shoppers.SingleOrDefault(s => s.ShopperName.Trim().ToLower() == shopperName);

                string logMsg;
                if (data == null)
                {
                    ContextHelper.DataContext.Shoppers.InsertOnSubmit(shopper);
                    logMsg = "                 Record inserted into Shopper Table";
                }
                else
                {
                    // Only these six fields are copied, so the stored ShopperName and ShopperID
                    // are kept, and the log names the row by those stored values.
                    data.FirstName = shopper.FirstName;
                    data.MiddleName = shopper.MiddleName;
                    data.LastName = shopper.LastName;
                    data.Secret = shopper.Secret;
                    data.EmailAddress = shopper.EmailAddress;
                    data.IsDeleted = shopper.IsDeleted;

                    logMsg = String.Format("                 Record ['{0}', ShopperID={1}] updated in Shopper Table", data.ShopperName, data.ShopperID);
                }
                ContextHelper.SubmitChanges();

                Log.Info(logMsg);

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");

                return false;
            }
            finally
            {
                Log.Exit("             InsertOrUpdateShopper()");
            }
        }

        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(typeof(ShopperManager));

    }
}
