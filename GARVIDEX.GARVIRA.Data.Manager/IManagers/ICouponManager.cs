/*
 * Declares a single coupon update that returns a success flag.
 */
namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface ICouponManager
    {
        bool UpdateCoupon(Coupon couponData);
    }
}
