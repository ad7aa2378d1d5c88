/*
 * Saves a coupon into the shared data context as an upsert keyed on CouponID, returning true on
 * success and false after logging any exception.
 */
using System;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    internal class CouponManager : ICouponManager
    {
        public bool UpdateCoupon(Coupon couponData)
        {
            Log.Enter("                UpdateCoupon()");

            try
            {
                // SingleOrDefault throws when more than one coupon has the ID, which ends in a
                // false return.
                var data =
                  ContextHelper.DataContext.Coupons.SingleOrDefault(p => p.CouponID == couponData.CouponID);

                string logMsg;
                // An unknown ID inserts the given object itself. A known ID copies seven fields
                // onto the stored row, so the ID and any field not listed keep their stored
                // values.
                if (data == null)
                {
                    ContextHelper.DataContext.Coupons.InsertOnSubmit(couponData);
                    logMsg = "                 Record inserted into Coupon Table";
                }
                else
                {
                    data.CouponCode = couponData.CouponCode;
                    data.CouponTypeID = couponData.CouponTypeID;
                    data.Discount = couponData.Discount;
                    data.EndDate = couponData.EndDate;
                    data.IsPercentage = couponData.IsPercentage;
                    data.StartDate = couponData.StartDate;
                    data.IsServerValidationRequired = couponData.IsServerValidationRequired;
                    logMsg = "                 [1] record updated in Coupon Table";
                }
                // One submit covers both branches. A MySQL failure here also resets the shared
                // context before the false return.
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
                Log.Exit("             UpdateCoupon()");
            }
        }

        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(typeof(CouponManager));
    }
}
