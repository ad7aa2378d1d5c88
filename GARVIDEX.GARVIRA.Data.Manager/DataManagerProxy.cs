/*
 * Gives callers one object for category, product, machine-product, machine-settings, coupon and
 * shopper operations. Each interface method passes its arguments to one manager and returns that
 * manager's result unchanged. The managers live in static fields, and every constructor call
 * replaces them, so all proxy instances share the set created last. ReloadDb and ExecuteScript go
 * to the static ContextHelper rather than to a manager. WaitForMySqlToStart blocks until a proxy
 * can be built, and optionally used to read machine settings, retrying every ten seconds.
 */
using System;
using System.Collections.Generic;
using GARVIDEX.GARVIRA.Data.Manager.Managers;
using MySql.Data.MySqlClient;
using log4net.Ext.GARVIDEX;
using System.Reflection;
using System.Threading;

namespace GARVIDEX.GARVIRA.Data.Manager
{
    /// <summary>
    /// Facade for the various manager classes
    /// Just makes references to the underlying managers
    /// </summary>
    public class DataManagerProxy : GARVIDEX.GARVIRA.Data.Manager.IManagers.ICategoryManager, GARVIDEX.GARVIRA.Data.Manager.IManagers.IProductManager, GARVIDEX.GARVIRA.Data.Manager.IManagers.IMachineProductManager, GARVIDEX.GARVIRA.Data.Manager.IManagers.IMachineSettingsManager, GARVIDEX.GARVIRA.Data.Manager.IManagers.ICouponManager
    {
        /// <summary>
        /// Logger for this type; among the shown methods only WaitForMySqlToStart writes to it.
        /// </summary>
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// These manager fields are static, so they are shared by every DataManagerProxy instance
        /// rather than owned by one.
        /// </summary>
        private static CategoryManager _categoryMgr;
        private static ProductManager _productMgr;
        private static MachineProductManager _machineProductMgr;
        private static MachineSettingsManager _machineSettingsMgr;
        private static CouponManager _couponMgr;
        /// <summary>
        /// The shopper manager is the only target of InsertOrUpdateShopper, even though that method
        /// sits in the product region.
        /// </summary>
        private static ShopperManager _shopperMgr;

        /// <summary>
        /// Every call overwrites all six static managers, so instances created earlier also start
        /// using the new ones. WaitForMySqlToStart runs this on each retry.
        /// </summary>
        public DataManagerProxy()
        {
            _categoryMgr = new CategoryManager();
            _productMgr = new ProductManager();
            _machineProductMgr = new MachineProductManager();
            _machineSettingsMgr = new MachineSettingsManager();
            _couponMgr = new CouponManager();
            _shopperMgr = new ShopperManager();
        }

        // not a database mgr method
        public void ReloadDb()
        {
            // Uses the same static ContextHelper call as SyncManagerProxy.ReloadDb, so both
            // proxies reach one data-model reload.
            ContextHelper.ReInitializeDataModel();
        }

        // not a database mgr method
        public void ExecuteScript(string pFilePath, string pFileName)
        {
            ContextHelper.ExecuteScript(pFilePath, pFileName);
        }

        #region ICategoryManager Members

        public bool UpdateCategory(ProductCategory categoryData)
        {
            return _categoryMgr.UpdateCategory(categoryData);
        }

        public bool InsertOrUpdateCategoryAttributes(List<CategoryAttribute> listCategoryAttributes, int categoryId)
        {
            return _categoryMgr.InsertOrUpdateCategoryAttributes(listCategoryAttributes, categoryId);
        }

        #endregion

        #region IProductManager Members

        public List<Attribute> GetAttributes()
        {
            return _productMgr.GetAttributes();
        }

        public bool UpdateProduct(Product productData)
        {
            return _productMgr.UpdateProduct(productData);
        }

        public bool InsertOrUpdateProductOverride(ProductOverride productOverride)
        {
            return _productMgr.InsertOrUpdateProductOverride(productOverride);
        }

        /// <summary>
        /// Unlike its neighbours in this region, this goes to the shopper manager, not the product
        /// manager.
        /// </summary>
        public bool InsertOrUpdateShopper(Shopper shopper)
        {
            return _shopperMgr.InsertOrUpdateShopper(shopper);
        }

        /// <summary>
        /// User writes are served by the product manager, not a separate user manager.
        /// </summary>
        public bool InsertOrUpdateUser(User user)
        {
            return _productMgr.InsertOrUpdateUser(user);
        }

        public bool UpdateProductAttributes(List<ProductAttribute> listProductAttributes, int productId)
        {
            return _productMgr.UpdateProductAttributes(listProductAttributes, productId);
        }

        public bool UpdateProductOverrideAttributes(List<ProductOverrideAttribute> listProductOverrideAttributes, int productOverrideId)
        {
            return _productMgr.UpdateProductOverrideAttributes(listProductOverrideAttributes, productOverrideId);
        }

        public bool UpdateGroupProducts(List<ProductGroup> listGroupProducts, int groupId)
        {
            return _productMgr.UpdateGroupProducts(listGroupProducts, groupId);
        }

        public bool UpdateProductPrice(int productId, decimal price)
        {
            return _productMgr.UpdateProductPrice(productId, price);
        }

        public bool UpdateAttribute(Attribute attribute, int attributeID)
        {
            return _productMgr.UpdateAttribute(attribute, attributeID);
        }

        #endregion

        #region IMachineProductManager Members

        public bool UpdateMachineProduct(Coil coilData)
        {
            return _machineProductMgr.UpdateMachineProduct(coilData);
        }

        #endregion

        #region IMachineSettingsManager Members

        public List<MachineSetting> GetMachineSettings()
        {
            return _machineSettingsMgr.GetMachineSettings();
        }

        public List<CustomMachineSetting> GetCustomMachineSettings()
        {
            return _machineSettingsMgr.GetCustomMachineSettings();
        }

        public void InsertMachineSettingKey(string pKey, string pValue)
        {
            _machineSettingsMgr.InsertMachineSettingKey(pKey, pValue);
        }

        public void InsertCustomMachineSettingKey(string pKey, string pValue)
        {
            _machineSettingsMgr.InsertCustomMachineSettingKey(pKey, pValue);
        }

        public void SetMachineSetting(string pKey, string pValue)
        {
            _machineSettingsMgr.SetMachineSetting(pKey, pValue);
        }

        public void SetCustomMachineSetting(string pKey, string pValue)
        {
            _machineSettingsMgr.SetCustomMachineSetting(pKey, pValue);
        }

        #endregion

        #region ICouponManager Members

        public bool UpdateCoupon(Coupon couponData)
        {
            return _couponMgr.UpdateCoupon(couponData);
        }
        #endregion



        /// <summary>
        /// Has no timeout or attempt limit and blocks the calling thread until one attempt
        /// completes without throwing. With testConnection false, only construction is tried, so it
        /// returns as soon as the managers can be created. Any exception type triggers a retry, not
        /// just MySQL ones.
        /// </summary>
        public static void WaitForMySqlToStart(bool testConnection)
        {
            bool mySqlIsRunning = false;

            Log.Enter(" WaitForMySQLToStart()");
            while (!mySqlIsRunning)
            {
                try
                {
                    // Building a new proxy on each attempt recreates the shared static managers,
                    // which all instances then use.
                    DataManagerProxy dataTester = new DataManagerProxy();
                    if (testConnection) dataTester.GetMachineSettings();
                    mySqlIsRunning = true; // this is never hit if GetMachineSettings isn't working
                }
                catch (Exception e)
                {
                    Log.Info("Caught Exception waiting for MySQL service start (" + e.Message + ")");
                    // Waits 10000 ms between attempts; for example, three failures add about 30
                    // seconds before the fourth try.
                    Thread.Sleep(10000);
                }
            }
            Log.Exit("  Service running");
            Log.Exit("  WaitForMySQLToStart()");
        }
    }
}
