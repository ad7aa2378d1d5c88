/*
 * Pulls one batch of pending sync records from the handler and applies each kind of record to the
 * local store through the data manager proxy. It also downloads category and product images into
 * local folders, and reports back which requests finished. Process is the entry point: it calls
 * DownloadUpdates once, then runs sixteen per-kind helpers in a fixed order, adds up the success
 * counts they return and hands the total to ProcessComplete. Each helper acknowledges every
 * successful entry that carries a sync request id, then acknowledges its record kind as a whole
 * when at least one entry succeeded. Each helper also catches its own exceptions, so the later
 * kinds still run. The two image helpers go through SaveFile, which checks the target name,
 * downloads into a temp subfolder, removes older files with the same base name and moves the new
 * file into place.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.DataDownloader.Entities;
using GARVIDEX.GARVIRA.DataDownloader.Properties;
using log4net.Ext.GARVIDEX;

#endregion

namespace GARVIDEX.GARVIRA.DataDownloader
{
    /// <summary>
    /// Holds three pieces of state, all set once during construction: the handler, the image root
    /// path copied from it, and a data manager proxy created for this instance. The logger is
    /// static and shared by all instances, and it is named after the declaring type found by
    /// reflection. No member reassigns these fields after InitializeProcessor, so a later change to
    /// the handler's LocalImagePath is never seen by SaveFile.
    /// </summary>
    internal class MainProcessor
    {

        #region - Instance Members -

        /// <summary>
        /// Join point for logging.
        /// </summary>
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Path to store local image files.
        /// </summary>
        private string _localImagePath;

        /// <summary>
        /// The data manager connection.
        /// </summary>
        private DataManagerProxy _dataMgr;

        /// <summary>
        /// Application related handler instance that access additional resources.
        /// </summary>
        private DownloadHandler _handler;

        #endregion

        /// <summary>
        /// Initializes an instance of the <see cref="MainProcessor"/> class.
        /// </summary>
        /// <param name="pHandler">The instance of the Handler for additional resources required by the processor.</param>
        internal MainProcessor(DownloadHandler pHandler)
        {
            Log.Enter(" ::MainProcessor()");

            // All setup is delegated here, so the instance is ready for Process as soon as the
            // constructor returns. A null handler makes construction fail at the LocalImagePath
            // read in InitializeProcessor rather than later during a download cycle.
            InitializeProcessor(pHandler);
            
            Log.Exit("  ::MainProcessor()");
        }

        /// <summary>
        /// Initializes the <see cref="MainProcessor"/> instance.
        /// </summary>
        /// <param name="pHandler">The handler.</param>
        private void InitializeProcessor(DownloadHandler pHandler)
        {
            Log.Enter("     InitializeProcessor()");

            // Build data manager
            _dataMgr = new DataManagerProxy();
            // This single handler reference serves the whole lifetime of the instance.
            // DownloadUpdates, both DownloadComplete overloads and ProcessComplete are all called
            // on it, so every acknowledgement goes back to the same handler that supplied the
            // records.
            _handler = pHandler;

            // The image root is copied once at this point. SaveFile combines it with a category or
            // product folder name and then with the temp folder name. For example, a root of
            // C:\Images with folder names Products and Temp gives C:\Images\Products as the
            // destination and C:\Images\Products\Temp as the staging folder.
            _localImagePath = _handler.LocalImagePath;

            Log.Exit("      InitializeProcessor()");
        }

        /// <summary>
        /// Processes the attribute updates.
        /// </summary>
        /// <param name="pSyncAttributes">Attribute records to update.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessAttributesUpdates(List<SyncAttributeEntity> pSyncAttributes)
        {
            // Applies each attribute sync entry through UpdateAttribute and returns how many
            // entries the data manager accepted, not how many attribute rows they held. For
            // example, three entries where the second returns false give a result of 2. That run
            // sends a per-request acknowledgement for entries one and three (when they carry a
            // SyncReqId) and one type-level acknowledgement of 3 requests with 2 completed.
            Log.Enter("     ProcessAttributeUpdates()");

            // The count is declared outside the try so that the number reached before an exception
            // is still returned. If the third of five entries throws, the method returns 2 and the
            // last two entries are never attempted.
            var updateCount = 0;
            try
            {
                #region - Process Attributes -

                // Null and empty input are handled the same way: only "Requests not found" is
                // logged, no acknowledgement of either kind is sent and 0 is returned.
                if ((pSyncAttributes != null) && (pSyncAttributes.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncAttributes.Count + "] Attribute update requests");
                    foreach (var syncAttr in pSyncAttributes)
                    {
                        // SyncReqId is optional. An entry without one is still applied and
                        // counted, but the per-request UpdateComplete below sends nothing for it,
                        // because that overload only acts when the id has a value.
                        if (syncAttr.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncAttr.SyncReqId.Value + "]");
                            // Attributes[0] is read here and again below, so each entry must carry
                            // at least one attribute. An empty list throws
                            // ArgumentOutOfRangeException, which the outer catch logs; that ends
                            // the loop for every later entry as well.
                            Log.Info("                  AttributeID [" + syncAttr.Attributes[0].AttributeID + "]");
                        }
                        else
                        {
                            Log.Info("              Processing AttributeID [" + syncAttr.Attributes[0].AttributeID + "]");
                        }
                        Log.Info("                  [" + syncAttr.Attributes.Count + "] Attribute requests found");

                        // Only the first element of Attributes is passed, keyed by its own
                        // AttributeID, although the count logged just above includes every element
                        // in the list. A false result skips both the increment and the
                        // acknowledgement, so the entry is simply not reported as done.
                        if (!_dataMgr.UpdateAttribute(syncAttr.Attributes[0], syncAttr.Attributes[0].AttributeID))
                        {
                            continue;
                        }
                        // The increment comes before the acknowledgement. If DownloadComplete
                        // throws, the entry is already counted in the returned total, but the loop
                        // stops at the catch.
                        updateCount++;
                        UpdateComplete(syncAttr.SyncReqId);
                    }
                    Log.Info("          ["+updateCount+"] out of [" + pSyncAttributes.Count +"] Attribute record(s) updated");
                    // The type-level acknowledgement receives the full input count together with
                    // the success count. UpdateComplete drops it when no entry succeeded, and the
                    // line is never reached if an exception left the loop early.
                    UpdateComplete(RecordType.Attribute, pSyncAttributes.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }

                #endregion

            }
            catch (Exception ex)
            {
                // Any exception from an entry, the data manager or the handler ends up here and is
                // only logged, so Process continues with the next record kind. The inner exception
                // is concatenated through its ToString, so when there is none it prints as empty
                // brackets.
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                // The exit trace runs on every path, including after a caught exception, so entry
                // and exit lines in the log stay paired.
                Log.Exit("      ProcessAttributeUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the data marked for updating.
        /// </summary>
        internal void Process()
        {
            // Runs one full download cycle. It has no catch of its own, so an exception from
            // DownloadUpdates, from reading the returned batch or from ProcessComplete propagates
            // to the caller. Each Process helper, by contrast, contains its own failures and
            // returns a partial count.
            Log.Enter(" Process()");

            #region - Process Changes for each table -

            // Running total of accepted sync entries across all sixteen kinds. Every helper
            // returns 0 for null or empty input, so kinds with nothing pending add nothing to it.
            var updateCount = 0;

            // DownloadUpdates is called once per cycle, and its result supplies every collection
            // passed below. The helpers only read the collection they are given and never ask the
            // handler for more records.
            var syncItems = _handler.DownloadUpdates();

            // Process Attributes
            updateCount += ProcessAttributesUpdates(syncItems.SyncAttributes);

            // Process and update Product Categories
            updateCount += ProcessCategoryUpdates(syncItems.SyncCategories);

            // Process and update Category Attributes
            updateCount += ProcessCategoryAttributeUpdates(syncItems.SyncCategoryAttributes);

            // Process Products
            updateCount += ProcessProductUpdates(syncItems.SyncProducts);

            // Process Product Attributes
            updateCount += ProcessProductAttributesUpdates(syncItems.SyncProductAttributes);

            // Process Product Overrides
            updateCount += ProcessProductOverrideUpdates(syncItems.SyncProductOverrides);

            // Process Product Override Attributes
            updateCount += ProcessProductOverrideAttributesUpdates(syncItems.SyncProductOverrideAttributes);

            // Process Groups
            updateCount += ProcessGroupUpdates(syncItems.SyncGroups);

            // Process Group Attributes
            updateCount += ProcessGroupAttributesUpdates(syncItems.SyncGroupAttributes);

            // Process and update Group Products
            updateCount += ProcessGroupProductUpdates(syncItems.SyncGroupProducts);

            // Process and update Machine Products
            updateCount += ProcessMachineProductUpdates(syncItems.SyncMachineProducts);

            // Process and update Shoppers
            updateCount += ProcessShopperUpdates(syncItems.SyncShoppers);

            // Process and update Coupons
            updateCount += ProcessCouponUpdates(syncItems.SyncCoupons);

            // Process and updateFiles
            updateCount += ProcessCategoryFileUpdates(syncItems.SyncCategoryFiles);

            // Process and update Product Files
            updateCount += ProcessProductFileUpdates(syncItems.SyncProductFiles);

            // Process and update Machine Users
            updateCount += ProcessMachineUserUpdates(syncItems.SyncUsers);
 
            // The total counts sync entries rather than rows. For example, one product attribute
            // entry holding eight attributes plus two saved product images gives 3.
            Log.Info("     Total [" + updateCount + "] record(s) downloaded");
            #endregion

            // ProcessComplete is called with the total even when it is 0. The type-level
            // DownloadComplete calls, in contrast, are skipped for any kind in which nothing
            // succeeded.
            _handler.ProcessComplete(updateCount);

            Log.Exit("  Process()");
        }

        /// <summary>
        /// Processes the category updates.
        /// </summary>
        /// <param name="pSyncCategories">The update records(s).</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessCategoryUpdates( ICollection<SyncCategoryEntity> pSyncCategories)
        {
            // Follows the same per-entry flow as the attribute helper. Each entry carries a single
            // Category object instead of a list, so there is no first-element requirement, but the
            // Category itself must be non-null because its fields are read for logging before
            // UpdateCategory runs.
            Log.Enter("     ProcessCategoryUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Categories -

                if ((pSyncCategories != null) && (pSyncCategories.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncCategories.Count + "] Category update requests");
                    foreach (var syncCat in pSyncCategories)
                    {
                        if (syncCat.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncCat.SyncReqId.Value + "]");
                            Log.Info("                  ProductCategoryID [" + syncCat.Category.ProductCategoryID + "]");
                        }
                        else
                        {
                            Log.Info("              Processing ProductCategoryID [" + syncCat.Category.ProductCategoryID + "]");
                        }
                        Log.Info("                  CategoryName [" + syncCat.Category.CategoryName + "]");
                        Log.Info("                  CategoryDescription [" + syncCat.Category.CategoryDescription + "]");
                        // String concatenation turns a null value into empty text, so a category
                        // without a parent id logs as empty brackets instead of throwing.
                        Log.Info("                  ParentCategoryID [" + syncCat.Category.ParentCategoryID + "]");

                        // The whole category object goes to UpdateCategory in one call. A false
                        // result leaves this entry out of both the count and the per-request
                        // acknowledgement.
                        if (!_dataMgr.UpdateCategory(syncCat.Category))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncCat.SyncReqId);
                    }
                    Log.Info("          ["+updateCount+"] out of [" + pSyncCategories.Count +"] Category record(s) updated");
                    // The acknowledgement is reported under RecordType.ProductCategory, with the
                    // number of category entries received and the number accepted.
                    UpdateComplete(RecordType.ProductCategory, pSyncCategories.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessCategoryUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the records identifying the Category Attributes to update.
        /// </summary>
        /// <param name="pSyncCategoryAttributes">The synchronize category attribute records.</param>
        /// <returns>The count of records processed.</returns>
        private int ProcessCategoryAttributeUpdates(ICollection<SyncCategoryAttributeEntity> pSyncCategoryAttributes)
        {
            // Each entry holds a list of category attributes that are written together for one
            // category. One accepted call counts as a single update whatever the list length, so
            // an entry with six attributes adds 1 to the total.
            Log.Enter("     ProcessCategoryAttributeUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process CategoryAttributes -

                if ((pSyncCategoryAttributes != null) && (pSyncCategoryAttributes.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncCategoryAttributes.Count+ "] CategoryAttribute update requests");
                    foreach (var syncCatAttr in pSyncCategoryAttributes)
                    {
                        // The category id is taken from the first element before anything is
                        // logged, so an entry with an empty list throws here and is reported only
                        // through the catch. The same id keys the whole list passed below.
                        var catId = syncCatAttr.CategoryAttributes[0].CategoryID;

                        if (syncCatAttr.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncCatAttr.SyncReqId.Value + "]");
                            Log.Info("                  CategoryID [" + catId + "]");
                        }
                        else
                        {
                            Log.Info("              Processing CategoryID [" + catId + "]");
                        }
                        Log.Info("                  [" + syncCatAttr.CategoryAttributes.Count + "] CategoryAttribute requests found");

                        // Unlike the attribute helper, the complete list is handed to
                        // InsertOrUpdateCategoryAttributes together with the first element's
                        // CategoryID. Every element of the entry is therefore stored under that
                        // one category.
                        if (!_dataMgr.InsertOrUpdateCategoryAttributes(syncCatAttr.CategoryAttributes, catId))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncCatAttr.SyncReqId);
                    }
                    Log.Info("          ["+updateCount+"] out of [" + pSyncCategoryAttributes.Count +"] CategoryAttribute record(s) updated");
                    UpdateComplete(RecordType.ProductCategoryAttribute, pSyncCategoryAttributes.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessCategoryAttributeUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the category file updates.
        /// </summary>
        /// <param name="pSyncCategoryFiles">The update records(s).</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessCategoryFileUpdates(ICollection<SyncCategoryFileEntity> pSyncCategoryFiles)
        {
            // Downloads category images into the folder named by the CategoryImagesFolderName
            // setting under the image root. Success here means SaveFile downloaded and moved the
            // file; nothing is written through the data manager, and the acknowledgement uses
            // RecordType.CategoryFile.
            Log.Enter("     ProcessCategoryFileUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Categories image Files -

                if ((pSyncCategoryFiles != null) && (pSyncCategoryFiles.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncCategoryFiles.Count + "] CategoryFile update requests");
                    foreach (var syncFile in pSyncCategoryFiles)
                    {
                        if (syncFile.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncFile.SyncReqId.Value + "]");
                            Log.Info("                  Category FileUrl [" + syncFile.FileUrl + "]");
                        }
                        else
                        {
                            Log.Info("              Processing Category FileUrl [" + syncFile.FileUrl + "]");
                        }

                        // FileNameToSave may be null or empty, in which case SaveFile names the
                        // file after the last segment of FileUrl. A false result covers an invalid
                        // name, a failed download and any exception raised inside SaveFile, and in
                        // each of these cases no acknowledgement is sent.
                        if (!SaveFile(syncFile.FileUrl, Settings.Default.CategoryImagesFolderName, syncFile.FileNameToSave))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncFile.SyncReqId);
                    }
                    Log.Info("          ["+updateCount+"] out of [" + pSyncCategoryFiles.Count +"] CategoryFile record(s) updated");
                    UpdateComplete(RecordType.CategoryFile, pSyncCategoryFiles.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessCategoryFileUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the product updates.
        /// </summary>
        /// <param name="pSyncProducts">The sync products.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessProductUpdates(ICollection<SyncProductEntity> pSyncProducts)
        {
            // Applies product entries through UpdateProduct, one product per entry. Every logged
            // field is read from Product, so a null Product throws before the update and ends the
            // loop through the catch.
            Log.Enter("     ProcessProductUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Products -

                if ((pSyncProducts != null) && (pSyncProducts.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncProducts.Count + "] Product update requests");
                    foreach (var syncProd in pSyncProducts)
                    {
                        if (syncProd.SyncReqId.HasValue)
                        {
                            Log.Info("          Processing SyncReqID [" + syncProd.SyncReqId.Value + "]");
                            Log.Info("              ProductID [" + syncProd.Product.ProductID + "]");
                        }
                        else
                        {
                            Log.Info("          Processing ProductID [" + syncProd.Product.ProductID + "]");
                        }
                        Log.Info("                  ProductName [" + syncProd.Product.ProductName + "]");
                        Log.Info("                  ProductDescription [" + syncProd.Product.ProductDescription + "]");
                        Log.Info("                  Price [" + syncProd.Product.Price + "]");
                        Log.Info("                  SKU [" + syncProd.Product.Sku + "]");
                        Log.Info("                  ProductCategoryID [" + syncProd.Product.ProductCategoryID + "]");
                        // DropShipType is an object reference that may be null, so the log shows
                        // "(null)" instead of dereferencing Type. The other fields are
                        // concatenated directly and need no such guard.
                        Log.Info("                  DropShipType [" + ((syncProd.Product.DropShipType == null) ? "(null)" : syncProd.Product.DropShipType.Type) + "]");
                        Log.Info("                  MaxLifetimeDays [" + syncProd.Product.MaxLifetimeDays + "]");
                        Log.Info("                  Moniker [" + syncProd.Product.Moniker + "]");
                        Log.Info("                  IsDeleted [" + syncProd.Product.IsDeleted + "]");

                        // UpdateProduct receives the product as logged, including its IsDeleted
                        // flag. The group helper uses this same call for group records.
                        if (!_dataMgr.UpdateProduct(syncProd.Product))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncProd.SyncReqId);
                    }
                    Log.Info("          ["+updateCount+"] out of [" + pSyncProducts.Count+ "] Product record(s) updated");
                    UpdateComplete(RecordType.Product, pSyncProducts.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("          ProcessProductUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the product override updates.
        /// </summary>
        /// <param name="pSyncProductOverrides">The sync product overrides.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessProductOverrideUpdates(ICollection<SyncProductOverrideEntity> pSyncProductOverrides)
        {
            // Applies product override entries one at a time through
            // InsertOrUpdateProductOverride. Most of the override fields are nullable, so each is
            // logged with an explicit "(NULL)" fallback before the record is written.
            Log.Enter("     ProcessProductOverrideUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Product Overrides -

                if ((pSyncProductOverrides != null) && (pSyncProductOverrides.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncProductOverrides.Count + "] Product override update requests");
                    foreach (var syncProdOverride in pSyncProductOverrides)
                    {
                        if (syncProdOverride.SyncReqId.HasValue)
                        {
                            Log.Info("          Processing SyncReqID [" + syncProdOverride.SyncReqId.Value + "]");
                            Log.Info("              ProductOverrideID [" + syncProdOverride.ProductOverride.ProductOverrideID + "]");
                        }
                        else
                        {
                            Log.Info("          Processing ProductOverrideID [" + syncProdOverride.ProductOverride.ProductOverrideID + "]");
                        }
                        // For a nullable value that has a value, ToString gives the text of the
                        // underlying value. The conditionals below print "(NULL)" only for empty
                        // values, and the ?? operator does the same for the reference-typed name
                        // and description.
                        var prodOverride = syncProdOverride.ProductOverride;
                        Log.Info("                  ProductOverrideID  [" + prodOverride.ProductOverrideID + "]");
                        Log.Info("                  ProductID          [" + prodOverride.ProductID + "]");
                        Log.Info("                  OverrideMoniker    [" + prodOverride.OverrideMoniker + "]");
                        Log.Info("                  EffectiveDate      [" + prodOverride.EffectiveDate + "]");
                        Log.Info("                  TerminationDate    [" + ((prodOverride.TerminationDate.HasValue) ? prodOverride.TerminationDate.ToString() : "(NULL)") + "]");
                        Log.Info("                  StartHour          [" + ((prodOverride.StartHour.HasValue) ? prodOverride.StartHour.ToString() : "(NULL)") + "]");
                        Log.Info("                  EndHour            [" + ((prodOverride.EndHour.HasValue) ? prodOverride.EndHour.ToString() : "(NULL)") + "]");
                        Log.Info("                  Priority           [" + ((prodOverride.Priority.HasValue) ? prodOverride.Priority.ToString() : "(NULL)") + "]");
                        Log.Info("                  ProductName        [" + (prodOverride.ProductName ?? "(NULL)") + "]");
                        Log.Info("                  ProductDescription [" + (prodOverride.ProductDescription ?? "(NULL)") + "]");
                        Log.Info("                  Price              [" + ((prodOverride.Price.HasValue) ? prodOverride.Price.ToString() : "(NULL)") + "]");
                        Log.Info("                  DropShipID         [" + ((prodOverride.DropShipID.HasValue) ? prodOverride.DropShipID.ToString() : "(NULL)") + "]");

                        // The override object is passed as received. True counts as one update and
                        // acknowledges the entry's SyncReqId; false leaves the entry unreported.
                        if (!_dataMgr.InsertOrUpdateProductOverride(prodOverride))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncProdOverride.SyncReqId);
                    }
                    Log.Info("          ["+updateCount+"] out of [" + pSyncProductOverrides.Count + "] Product override record(s) updated");
                    UpdateComplete(RecordType.ProductOverride, pSyncProductOverrides.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("          ProcessProductUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the machine user updates.
        /// </summary>
        /// <param name="pSyncUsers">The sync users to process.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessMachineUserUpdates(ICollection<SyncUserEntity> pSyncUsers)
        {
            // Applies machine user entries through InsertOrUpdateUser. The pin code is never
            // written to the log; a fixed mask stands in its place.
            Log.Enter("     ProcessMachineUserUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Machine Users -

                if ((pSyncUsers != null) && (pSyncUsers.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncUsers.Count + "] machine user update requests");
                    foreach (var syncUser in pSyncUsers)
                    {
                        if (syncUser.SyncReqId.HasValue)
                        {
                            Log.Info("          Processing SyncReqID [" + syncUser.SyncReqId.Value + "]");
                            Log.Info("              UserMachineID [" + syncUser.User.UserMachineID + "]");
                        }
                        else
                        {
                            // Without a SyncReqId, the user is identified by name and machine id
                            // together. For example, a user named ops on machine id 12 logs as
                            // "Processing User [ops (12)]".
                            Log.Info("          Processing User [" + syncUser.User.UserName + " (" + syncUser.User.UserMachineID + ")]");
                        }
                        var user = syncUser.User;
                        Log.Info("                  UserName  [" + user.UserName + "]");
                        Log.Info("                  UserMachineID  [" + user.UserMachineID + "]");
                        Log.Info("                  PinCode  [****]");
                        Log.Info("                  IsActive  [" + user.IsActive + "]");

                        // The user object goes to InsertOrUpdateUser unchanged. Acknowledgements
                        // use RecordType.MachineUser and follow the same rule as the other
                        // helpers: per request only when accepted, per type only when at least one
                        // entry was accepted.
                        if (!_dataMgr.InsertOrUpdateUser(user))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncUser.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + pSyncUsers.Count + "] Machine user record(s) updated");
                    UpdateComplete(RecordType.MachineUser, pSyncUsers.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("          ProcessMachineUserUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the product file updates.
        /// </summary>
        /// <param name="pSyncProductFiles">The sync product files.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessProductFileUpdates(ICollection<SyncProductFileEntity> pSyncProductFiles)
        {
            // Follows the same flow as the category image helper but saves into the folder named
            // by the ProductImagesFolderName setting and acknowledges under
            // RecordType.ProductFile. Category and product images therefore never share a
            // destination or a temp folder.
            Log.Enter("     ProcessProductFileUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Products image Files -

                if ((pSyncProductFiles != null) && (pSyncProductFiles.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncProductFiles.Count + "] ProductFile update requests");
                    foreach (var syncFile in pSyncProductFiles)
                    {
                        if (syncFile.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncFile.SyncReqId.Value + "]");
                            Log.Info("                  Product FileUrl [" + syncFile.FileUrl + "]");
                        }
                        else
                        {
                            Log.Info("              Processing Product FileUrl [" + syncFile.FileUrl + "]");
                        }

                        // Names are resolved and checked inside SaveFile against this folder. Two
                        // entries that resolve to the same base name replace each other's files,
                        // because SaveFile clears all extensions of that name before each move.
                        if (!SaveFile(syncFile.FileUrl, Settings.Default.ProductImagesFolderName, syncFile.FileNameToSave))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncFile.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + pSyncProductFiles.Count + "] ProductFile record(s) updated");
                    UpdateComplete(RecordType.ProductFile, pSyncProductFiles.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessCategoryFileUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes records identifying the Product Attributes to update.
        /// </summary>
        /// <param name="pSyncProdAttributes">Product attributes to update.</param>
        /// <returns>Count of rows actually updated.</returns>
        private int ProcessProductAttributesUpdates(IEnumerable<SyncProductAttributeEntity> pSyncProdAttributes)
        {
            // Takes an IEnumerable and materializes it once with ToList, so Count and the loop see
            // the same items and a lazy source is enumerated only once. A null argument becomes an
            // empty list and is reported as "Requests not found".
            Log.Enter("     ProcessProductAttributesUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process ProductAttributes -

                var syncProdAttributesList = ((pSyncProdAttributes != null) ? pSyncProdAttributes.ToList() : new List<SyncProductAttributeEntity>());

                if (syncProdAttributesList.Count > 0)
                {
                    Log.Info("          Processing [" + syncProdAttributesList.Count+ "] ProductAttribute update requests");
                    foreach (var syncProdAttr in syncProdAttributesList)
                    {
                        if (syncProdAttr.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncProdAttr.SyncReqId.Value + "]");
                            Log.Info("                  ProductID [" + syncProdAttr.ProductAttributes[0].ProductID + "]");
                        }
                        else
                        {
                            Log.Info("              Processing ProductID [" + syncProdAttr.ProductAttributes[0].ProductID + "]");
                        }
                        Log.Info("                  [" + syncProdAttr.ProductAttributes.Count + "] ProductAttribute requests found");

                        // The first element's ProductID keys the whole list passed to
                        // UpdateProductAttributes, so all attributes in one entry are stored for
                        // that product. The list must be non-empty, because index 0 is read here
                        // and in the log lines above.
                        if (!_dataMgr.UpdateProductAttributes(syncProdAttr.ProductAttributes, syncProdAttr.ProductAttributes[0].ProductID))
                        {
                            continue;
                        }

                        updateCount++;
                        UpdateComplete(syncProdAttr.SyncReqId);
                    }
                    Log.Info("          ["+updateCount+"] out of [" + syncProdAttributesList.Count +"] ProductAttribute record(s) updated");
                    UpdateComplete(RecordType.ProductAttribute, syncProdAttributesList.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }

                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessProductAttributesUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the product override attributes updates.
        /// </summary>
        /// <param name="pSyncProdOverrideAttributes">The sync product override attributes.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessProductOverrideAttributesUpdates(IEnumerable<SyncProductOverrideAttributeEntity> pSyncProdOverrideAttributes)
        {
            // Uses the same shape as the product attribute helper, but each entry's list is keyed
            // by the first element's ProductOverrideID and written through
            // UpdateProductOverrideAttributes. Null input likewise becomes an empty list.
            Log.Enter("     ProcessProductOverrideAttributesUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process ProductAttributes -

                var syncProdAttrOverrideList = ((pSyncProdOverrideAttributes != null) ? pSyncProdOverrideAttributes.ToList() : new List<SyncProductOverrideAttributeEntity>());

                if (syncProdAttrOverrideList.Count > 0)
                {
                    Log.Info("          Processing [" + syncProdAttrOverrideList.Count + "] ProductOverrideAttribute update requests");
                    foreach (var syncProdAttrOverride in syncProdAttrOverrideList)
                    {
                        if (syncProdAttrOverride.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncProdAttrOverride.SyncReqId.Value + "]");
                            Log.Info("                  ProductID [" + syncProdAttrOverride.ProductOverrideAttributes[0].ProductOverrideID + "]");
                        }
                        else
                        {
                            Log.Info("              Processing ProductOverrideID [" + syncProdAttrOverride.ProductOverrideAttributes[0].ProductOverrideID + "]");
                        }
                        Log.Info("                  [" + syncProdAttrOverride.ProductOverrideAttributes.Count + "] ProductOverrideAttribute requests found");

                        // The whole attribute list goes in one call. An accepted entry adds 1 no
                        // matter how many override attributes it holds, and its SyncReqId is
                        // acknowledged immediately afterwards.
                        if (!_dataMgr.UpdateProductOverrideAttributes(syncProdAttrOverride.ProductOverrideAttributes, syncProdAttrOverride.ProductOverrideAttributes[0].ProductOverrideID))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncProdAttrOverride.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + syncProdAttrOverrideList.Count + "] ProductOverrideAttribute record(s) updated");
                    UpdateComplete(RecordType.ProductOverrideAttribute, syncProdAttrOverrideList.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }

                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessProductOverrideAttributesUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the group updates.
        /// </summary>
        /// <param name="pSyncGroups">The sync groups.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessGroupUpdates(ICollection<SyncProductEntity> pSyncGroups)
        {
            // Group entries arrive as SyncProductEntity and are written with UpdateProduct exactly
            // as products are. Only the log labels and the RecordType.Group acknowledgement differ
            // from the product helper.
            Log.Enter("     ProcessGroupUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Groups -

                if ((pSyncGroups != null) && (pSyncGroups.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncGroups.Count + "] Group update requests");
                    foreach (var syncGroup in pSyncGroups)
                    {
                        if (syncGroup.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncGroup.SyncReqId.Value + "]");
                            Log.Info("                  GroupID [" + syncGroup.Product.ProductID + "]");
                        }
                        else
                        {
                            Log.Info("              Processing GroupID [" + syncGroup.Product.ProductID + "]");
                        }
                        Log.Info("                  GroupName [" + syncGroup.Product.ProductName + "]");
                        Log.Info("                  GroupDescription [" + syncGroup.Product.ProductDescription + "]");
                        Log.Info("                  Price [" + syncGroup.Product.Price + "]");
                        Log.Info("                  SKU [" + syncGroup.Product.Sku + "]");
                        Log.Info("                  GroupCategoryID [" + syncGroup.Product.ProductCategoryID + "]");

                        // Because the write goes through UpdateProduct, the group's id, name,
                        // price and category are read from the Product members that the log above
                        // labels as group fields.
                        if (!_dataMgr.UpdateProduct(syncGroup.Product))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncGroup.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + pSyncGroups.Count + "] Group record(s) updated");
                    UpdateComplete(RecordType.Group, pSyncGroups.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessGroupUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes records identifying the Group Attributes to update.
        /// </summary>
        /// <param name="pSyncGroupAttributes">Group attributes to update.</param>
        /// <returns>Count of rows actually updated.</returns>
        private int ProcessGroupAttributesUpdates(IEnumerable<SyncProductAttributeEntity> pSyncGroupAttributes)
        {
            // Group attribute entries use SyncProductAttributeEntity and UpdateProductAttributes,
            // so group attributes are stored as product attributes keyed by the group's ProductID.
            // Null input becomes an empty list, as in the product attribute helper.
            Log.Enter("     ProcessGroupAttributeUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process GroupAttributes -

                var syncGroupAttributesList = ((pSyncGroupAttributes != null) ? pSyncGroupAttributes.ToList() : new List<SyncProductAttributeEntity>());

                if (syncGroupAttributesList.Count > 0)
                {
                    Log.Info("          Processing [" + syncGroupAttributesList.Count + "] GroupAttribute update requests");
                    foreach (var syncGroupAttr in syncGroupAttributesList)
                    {
                        if (syncGroupAttr.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncGroupAttr.SyncReqId.Value + "]");
                            Log.Info("                  GroupID [" + syncGroupAttr.ProductAttributes[0].ProductID + "]");
                        }
                        else
                        {
                            Log.Info("              Processing GroupID [" + syncGroupAttr.ProductAttributes[0].ProductID + "]");
                        }
                        Log.Info("                  [" + syncGroupAttr.ProductAttributes.Count + "] GroupAttribute requests found");

                        // The first element's ProductID, logged above as the group id, keys the
                        // whole list. An empty list throws here or in the log lines before it, and
                        // the catch then ends the loop.
                        if (!_dataMgr.UpdateProductAttributes(syncGroupAttr.ProductAttributes, syncGroupAttr.ProductAttributes[0].ProductID))
                        {
                            continue;
                        }

                        updateCount++;
                        UpdateComplete(syncGroupAttr.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + syncGroupAttributesList.Count + "] GroupAttribute record(s) updated");
                    UpdateComplete(RecordType.GroupAttribute, syncGroupAttributesList.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }

                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessGroupAttributeUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the group product updates.
        /// </summary>
        /// <param name="pSyncProductGroups">The sync group products.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessGroupProductUpdates(ICollection<SyncProductGroupEntity> pSyncProductGroups)
        {
            // Each entry lists the products that belong to one group. The first element's GroupID
            // identifies that group for the whole list, so every element of one entry is expected
            // to share it.
            Log.Enter("     ProcessGroupProductUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process GroupProducts -

                if ((pSyncProductGroups != null) && (pSyncProductGroups.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncProductGroups.Count + "] GroupProduct update requests");
                    foreach (var syncProdGroup in pSyncProductGroups)
                    {
                        if (syncProdGroup.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncProdGroup.SyncReqId.Value + "]");
                            Log.Info("                  GroupID [" + syncProdGroup.GroupProducts[0].GroupID + "]");
                        }
                        else
                        {
                            Log.Info("              Processing GroupID [" + syncProdGroup.GroupProducts[0].GroupID + "]");
                        }
                        Log.Info("                  [" + syncProdGroup.GroupProducts.Count + "] GroupProduct requests found");

                        // UpdateGroupProducts receives the complete list and the group id
                        // together. One accepted entry counts once, however many products it
                        // links.
                        if (!_dataMgr.UpdateGroupProducts(syncProdGroup.GroupProducts, syncProdGroup.GroupProducts[0].GroupID))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncProdGroup.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + pSyncProductGroups.Count + "] GroupProduct record(s) updated");
                    UpdateComplete(RecordType.GroupProduct, pSyncProductGroups.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("          ProcessGroupProductUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the machine product updates.
        /// </summary>
        /// <param name="pSyncMachineProducts">The sync machine products.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessMachineProductUpdates(ICollection<SyncMachineProductEntity> pSyncMachineProducts)
        {
            // Applies machine product (coil) entries through UpdateMachineProduct. Before the
            // write, each coil's MachineID is replaced with a value derived from its coil number.
            Log.Enter("     ProcessMachineProductUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Machine Products -

                if ((pSyncMachineProducts != null) && (pSyncMachineProducts.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncMachineProducts.Count + "] MachineProduct update requests");
                    foreach (var syncMachineProd in pSyncMachineProducts)
                    {
                        if (syncMachineProd.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncMachineProd.SyncReqId.Value + "]");
                            Log.Info("                  MachineColumn [" + syncMachineProd.Coil.CoilNumber + "]");
                        }
                        else
                        {
                            Log.Info("              Processing MachineColumn [" + syncMachineProd.Coil.CoilNumber + "]");
                        }
                        #region - Determine correct MachineId -

                        // The incoming MachineID is overwritten on the coil object itself before
                        // logging and saving. For example, coil number "214" gives machine 2, "57"
                        // gives 0, and a non-numeric or null coil number also gives 0.
                        syncMachineProd.Coil.MachineID = GetMachineIdForCoil(syncMachineProd.Coil.CoilNumber);

                        #endregion

                        Log.Info("                  ProductID [" + syncMachineProd.Coil.ProductID + "]");
                        Log.Info("                  CoilCapacity [" + syncMachineProd.Coil.Capacity + "]");
                        Log.Info("                  MachineID [" + syncMachineProd.Coil.MachineID + "]");

                        // The coil is saved with the derived MachineID, which is the value the log
                        // line above shows. A false result leaves the entry uncounted and
                        // unacknowledged.
                        if (!_dataMgr.UpdateMachineProduct(syncMachineProd.Coil))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncMachineProd.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + pSyncMachineProducts.Count + "] MachineProduct record(s) updated");
                    UpdateComplete(RecordType.MachineProduct, pSyncMachineProducts.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessMachineProductUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the shopper updates.
        /// </summary>
        /// <param name="pSyncShoppers">The sync shoppers collection.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessShopperUpdates(ICollection<SyncShopperEntity> pSyncShoppers)
        {
            // Applies shopper entries through InsertOrUpdateShopper, one Shopper per entry,
            // acknowledged under RecordType.Shopper.
            Log.Enter("     ProcessShopperUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Shoppers -

                if ((pSyncShoppers != null) && (pSyncShoppers.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncShoppers.Count + "] Shopper update requests");
                    foreach (var syncShopper in pSyncShoppers)
                    {
                        if (syncShopper.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncShopper.SyncReqId.Value + "]");
                            Log.Info("                  ShopperName [" + syncShopper.Shopper.ShopperName + "]");
                        }
                        else
                        {
                            Log.Info("              Processing ShopperName [" + syncShopper.Shopper.ShopperName + "]");
                        }
                        // The name parts and email address are concatenated directly, so any null
                        // part appears as empty text and the line is still written.
                        Log.Info("                  " + syncShopper.Shopper.LastName + ", " + syncShopper.Shopper.FirstName + " " + syncShopper.Shopper.MiddleName + "[" + syncShopper.Shopper.EmailAddress + "]");

                        if (!_dataMgr.InsertOrUpdateShopper(syncShopper.Shopper))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncShopper.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + pSyncShoppers.Count + "] Shopper record(s) updated");
                    UpdateComplete(RecordType.Shopper, pSyncShoppers.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessShopperUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Processes the coupon updates.
        /// </summary>
        /// <param name="pSyncCoupons">The sync coupon collection.</param>
        /// <returns>The number of records processed.</returns>
        private int ProcessCouponUpdates(ICollection<SyncCouponEntity> pSyncCoupons)
        {
            // Applies coupon entries through UpdateCoupon, one Coupon per entry, acknowledged
            // under RecordType.Coupon.
            Log.Enter("     ProcessCouponUpdates()");

            var updateCount = 0;
            try
            {
                #region - Process Coupons -

                if ((pSyncCoupons != null) && (pSyncCoupons.Count > 0))
                {
                    Log.Info("          Processing [" + pSyncCoupons.Count + "] Coupon update requests");
                    foreach (var syncCoupon in pSyncCoupons)
                    {
                        if (syncCoupon.SyncReqId.HasValue)
                        {
                            Log.Info("              Processing SyncReqID [" + syncCoupon.SyncReqId.Value + "]");
                            Log.Info("                  CouponID [" + syncCoupon.Coupon.CouponID + "]");
                        }
                        else
                        {
                            Log.Info("              Processing CouponID [" + syncCoupon.Coupon.CouponID + "]");
                        }
                        // CouponType and the date, discount and flag fields are written through
                        // their default ToString, so the log reflects the values exactly as
                        // received before the update.
                        Log.Info("                  CouponTypeID [" + syncCoupon.Coupon.CouponType + "]");
                        Log.Info("                  CouponCode [" + syncCoupon.Coupon.CouponCode + "]");
                        Log.Info("                  StartDate [" + syncCoupon.Coupon.StartDate + "]");
                        Log.Info("                  Endate [" + syncCoupon.Coupon.EndDate + "]");
                        Log.Info("                  Discount [" + syncCoupon.Coupon.Discount + "]");
                        Log.Info("                  IsPercentage [" + syncCoupon.Coupon.IsPercentage + "]");
                        Log.Info("                  IsServerValidationRequired [" + syncCoupon.Coupon.IsServerValidationRequired + "]");

                        // The coupon object is passed as received; true counts it and acknowledges
                        // its SyncReqId.
                        if (!_dataMgr.UpdateCoupon(syncCoupon.Coupon))
                        {
                            continue;
                        }
                        updateCount++;
                        UpdateComplete(syncCoupon.SyncReqId);
                    }
                    Log.Info("          [" + updateCount + "] out of [" + pSyncCoupons.Count + "] Coupon record(s) updated");
                    UpdateComplete(RecordType.Coupon, pSyncCoupons.Count, updateCount);
                }
                else
                {
                    Log.Info("          Requests not found");
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error("         Caught Exception.");
                Log.Error("         Message [" + ex.Message + "]", ex);
                Log.Error("         InnerException [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("      ProcessCouponUpdates()");
            }
            return updateCount;
        }

        /// <summary>
        /// Saves the remote file to local folder.
        /// </summary>
        /// <param name="pFileUrl">The URL file path.</param>
        /// <param name="pLocalFolderName">Name of the local folder.</param>
        /// <param name="pFileNameToSave">The file name to save.</param>
        /// <returns><c>true</c> if process succeeded, <c>false</c> if failed for any reason.</returns>
        private bool SaveFile(string pFileUrl, string pLocalFolderName, string pFileNameToSave)
        {
            // Stages each image in a temp subfolder. Old copies in the destination are removed
            // only after the new file has been fully downloaded, so a failed download leaves the
            // previous image in place. Every failure, whether an invalid name, a failed download
            // or an exception, returns false.
            Log.Enter("             SaveFile()");

            try
            {
                string fileName;
                string searchName;

                // The file name is derived here. For a URL ending in img/cola.png with no name
                // given, the result is cola.png with search pattern cola.*. With FileNameToSave
                // set to P17, it becomes P17.png with pattern P17.*, so the URL supplies only the
                // extension.
                if (string.IsNullOrEmpty(pFileNameToSave))
                {
                    fileName = Path.GetFileName(pFileUrl);
                    // The wildcard pattern matches every extension of the same base name. A new
                    // cola.png therefore replaces an older cola.jpg, and it also matches names
                    // such as cola.old.png.
                    searchName = Path.GetFileNameWithoutExtension(pFileUrl) + ".*";     // any extension
                }
                else
                {
                    fileName = pFileNameToSave + Path.GetExtension(pFileUrl);
                    searchName = pFileNameToSave + ".*";
                }

                // The destination is the image root plus the per-kind folder name, and the temp
                // folder sits inside the destination, so the move below stays within one folder
                // tree.
                var destPath = Path.Combine(_localImagePath, pLocalFolderName);
                var tempPath = Path.Combine(destPath, Settings.Default.TempImagesFolderName);

                // The name must resolve directly inside both the destination and the temp folder;
                // if either check fails, nothing is deleted or downloaded. A URL whose last
                // segment is empty, for example one ending in a slash with no name given, yields
                // an empty name and fails here.
                if (!IsFileNameInFolder(destPath, fileName) || !IsFileNameInFolder(tempPath, fileName))
                {
                    Log.Info("                  Invalid image file name [" + fileName + "] ");
                    return false;
                }

                #region - Delete old temp files -
                
                Log.InfoFormat("                  Cleaning temp image files from [{0}] searchName: {1}", tempPath, searchName);
                // Leftovers from an earlier interrupted download of the same base name are cleared
                // first, so the new file can be written and later moved without colliding with
                // them.
                DeleteExistingFiles(tempPath, searchName);

                #endregion

                #region - Download file to temp location -

                // After the checks above, fileName is known to be a non-empty plain name, which is
                // what the assert records for debug builds.
                Debug.Assert(fileName != null, "fileName != null");
                // From this point tempPath names the staged file itself, not the temp folder, and
                // the move below takes it as its source.
                tempPath = Path.Combine(tempPath, fileName);

                // DownloadFile reports its own failures and returns false instead of throwing. A
                // partly written temp file may remain, and the cleanup step of the next SaveFile
                // call for the same name removes it.
                if (!DownloadFile(pFileUrl, tempPath))
                {
                    Log.Info("                  Failed download image [" + destPath + "] ");
                    return false;
                }
                Log.Info("                  Success of download [" + destPath + "] ");

                #endregion

                #region - Remove old files -
                
                Log.InfoFormat("                  Deleting previous image files from [{0}] searchName: {1}", destPath, searchName);
                // Existing files with the same base name are removed from the destination only
                // now, after the download has succeeded, so a failed download never empties the
                // destination.
                DeleteExistingFiles(destPath, searchName);

                #endregion

                #region - Move File -

                destPath = Path.Combine(destPath, fileName);

                Log.Info("                  Moving File from [" + tempPath + "] to [" + destPath + "]");
                // File.Move throws if the target already exists, for example when the deletion
                // above could not remove it. That exception is caught below, the method returns
                // false and the staged file stays in the temp folder.
                File.Move(tempPath, destPath);

                #endregion

                return true;
            }
            catch (Exception ex)
            {
                // Any exception in naming, path handling or the move is logged here and reported
                // to the caller as false, so the calling helper leaves that entry unacknowledged.
                Log.Error("                Caught Exception.");
                Log.Error("                Message [" + ex.Message + "]", ex);
                Log.Error("                InnerException [" + ex.InnerException + "]");
                return false;
            }
            finally
            {
                Log.Exit("              SaveFile()");
            }
        }

        /// <summary>
        /// Determines whether the file name is a plain name that resolves directly inside the folder.
        /// </summary>
        /// <param name="pFolder">The folder.</param>
        /// <param name="pFileName">The file name.</param>
        /// <returns><c>true</c> if the file resolves directly inside the folder, otherwise <c>false</c>.</returns>
        private static bool IsFileNameInFolder(string pFolder, string pFileName)
        {
            // Rejects empty names and any name that still contains a directory part. For example,
            // Path.GetFileName turns ..\x.png into x.png, which differs from the input, so the
            // name is refused.
            if (string.IsNullOrEmpty(pFileName) || pFileName != Path.GetFileName(pFileName))
            {
                return false;
            }
            // Both sides are compared as full paths with trailing separators trimmed, so a folder
            // given as C:\Images\Products\ still compares equal to C:\Images\Products.
            var folder = Path.GetFullPath(pFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // This resolves the combined path and takes its directory. A name of ".." passes the
            // first check, but it resolves to the folder's parent, whose own directory is the
            // grandparent, so the comparison fails.
            var parent = Path.GetDirectoryName(Path.GetFullPath(Path.Combine(pFolder, pFileName)));
            // Directory names are compared ordinally and without regard to case. A null parent,
            // which happens when the path resolves to a root, counts as a mismatch.
            return (parent != null) &&
                   string.Equals(folder, parent.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Deletes the existing files from the local folder.
        /// </summary>
        /// <param name="pPath">The path.</param>
        /// <param name="pSearchName">Name of the search.</param>
        private static void DeleteExistingFiles(string pPath, string pSearchName)
        {
            // Deletes matching files in one folder without descending into subfolders, so the temp
            // folder inside the destination is untouched when the destination is cleaned. Failures
            // are logged and never reported to the caller.
            Log.Enter("                 DeleteExistingFiles()");

            try
            {
                var di = new DirectoryInfo(pPath);
                // A folder that does not exist makes GetFiles throw DirectoryNotFoundException.
                // The catch below absorbs it, so SaveFile carries on; with a missing temp folder,
                // the later write into it then fails.
                var deleteFilesList = di.GetFiles(pSearchName, SearchOption.TopDirectoryOnly).ToList();

                Log.Info("                      [" + deleteFilesList.Count + "] files found");

                // The null and Exists filter skips entries that vanished after the listing was
                // taken. Because the try encloses the whole loop, the first delete that throws
                // stops it, and the remaining matches stay on disk.
                foreach (var fi in deleteFilesList.Where(f => (f != null) && (f.Exists)))
                {
                    #region - Delete file -

                    fi.Delete();

                    Log.Info("                      Deleted file " + fi.Name);

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. SaveFile then continues, and a file left in the
                // destination makes the later move fail.
                Log.Error("Delete existing files failed: " + ex.Message, ex);
            }
            Log.Exit("                  DeleteExistingFiles()");
        }

        /// <summary>
        /// Downloads the file.
        /// </summary>
        /// <param name="pFileUrl">The URL.</param>
        /// <param name="pPath">The path.</param>
        /// <returns><c>true</c> if the file has been downloaded, otherwise <c>false</c>.</returns>
        private static bool DownloadFile(string pFileUrl, string pPath)
        {
            // Copies the response body to the given path and returns true only after the whole
            // stream has been written. Every error path returns false after logging, so callers
            // never see an exception from this method.
            Log.Enter(string.Format("                 DownloadFile(\"{0}\" to \"{1}\")", pFileUrl, pPath));
            try
            {
                #region - Build WebRequest -
                // The cast requires an HTTP or HTTPS address. WebRequest.Create returns another
                // request type for other schemes, and the resulting InvalidCastException is
                // handled by the general catch.
                var myWebRequest = (HttpWebRequest) WebRequest.Create(pFileUrl);
                myWebRequest.AllowWriteStreamBuffering = true;
                // The setting is in seconds while HttpWebRequest.Timeout expects milliseconds. For
                // example, a value of 30 gives 30000.
                myWebRequest.Timeout = Settings.Default.ImageReqTimeoutInSec * 1000;

                using (var webResponse = myWebRequest.GetResponse())
                using (var reader = webResponse.GetResponseStream())
                {
                    // The body is copied in 2048-byte chunks until Read returns 0, which marks the
                    // end of the stream. A response of 5000 bytes therefore needs at least three
                    // writes.
                    const int BUFF_SIZE = 2048;
                    var readBuff = new Byte[BUFF_SIZE];
                    // FileMode.Create truncates any file already at this path, so a leftover that
                    // survived the temp cleanup is overwritten rather than appended to.
                    using (var saveFile = new FileStream(pPath, FileMode.Create))
                    {
                        Log.Info("                     Writing file to [" + pPath + "]");
                        Debug.Assert(reader != null, "reader != null");
                        var readCount = reader.Read(readBuff, 0, BUFF_SIZE);

                        while (readCount > 0)
                        {
                            saveFile.Write(readBuff,0,readCount);
                            readCount = reader.Read(readBuff, 0, BUFF_SIZE);
                        }
                    }
                }
                #endregion
                return true;
            }
            catch (WebException webEx) {
                #region - catch WebExceptions -
                // Protocol errors come with the server's response, which lets a 404 be told apart
                // from other status codes. Both cases are logged at Info level and return false,
                // so SaveFile treats them the same.
                if (webEx.Status == WebExceptionStatus.ProtocolError && webEx.Response != null)
                {
                    var response = (HttpWebResponse)webEx.Response;
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        Log.Info("                      File not found on Server");
                        return false;
                    }
                    else
                    {
                        Log.Info("                      Other error downloading file");
                        return false;
                    }
                }
                else
                {
                    // Failures without an HTTP response, such as a timeout or a failed connection,
                    // are logged at Error level with the full exception text.
                    Log.Error(string.Format("                       Exception caught in process: {0}", webEx));
                    return false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("                       Exception caught in process: {0}", ex));
                return false;
            }
            finally
            {
                Log.Exit("                  DownloadFile()");
            }
        }

        #region - Update Complete Processors -

        /// <summary>
        /// Updates the download complete indicator for the record, based upon the SyncReqId sent from the server store.
        /// </summary>
        /// <param name="pSyncReqId">The p sync req id.</param>
        private void UpdateComplete(int? pSyncReqId)
        {
            // Entries without a SyncReqId get no individual acknowledgement, although they still
            // count toward the totals and toward the type-level call.
            if (pSyncReqId.HasValue)
            {
                _handler.DownloadComplete(pSyncReqId.Value);
            }
        }

        /// <summary>
        /// Updates the download complete indicator for the record, based upon RecordType.
        /// </summary>
        /// <param name="pRecordType">Type of the p record.</param>
        /// <param name="pNoOfRequests">The total number of requests.</param>
        /// <param name="pNoOfCompletes">The number of completed requests.</param>
        private void UpdateComplete(RecordType pRecordType, int pNoOfRequests, int pNoOfCompletes)
        {
            // The type-level call is made only when at least one entry succeeded. For example,
            // five requests with zero completes send nothing, while five requests with two
            // completes send (type, 5, 2).
            if (pNoOfCompletes > 0)
            {
                _handler.DownloadComplete(pRecordType, pNoOfRequests, pNoOfCompletes);
            }
        }

        #endregion

        /// <summary>
        /// Gets the machine id by the coil number.
        /// </summary>
        /// <param name="pCoilNumber">The coil number reference.</param>
        /// <returns>int representing the machine id.</returns>
        private static int GetMachineIdForCoil(string pCoilNumber)
        {
            // Maps a coil number to a machine id by integer division and falls back to 0 on any
            // parse failure. A null, empty, non-numeric or out-of-range string therefore yields 0.
            try
            {
                // Division truncates toward zero. For example, "214" gives 2, "99" gives 0 and
                // "-250" gives -2, so two coil numbers that share a hundreds block map to the same
                // machine.
                return (int.Parse(pCoilNumber)/100);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
