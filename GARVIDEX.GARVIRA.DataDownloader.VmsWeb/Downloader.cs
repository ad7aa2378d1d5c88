/*
 * Pulls pending synchronization requests for one machine from the VMS web service and turns them
 * into typed entities in an UpdatesContainer. DownloadUpdates makes one service call and loops
 * over the tables in the returned DataSet. It reads RecordTypeID from each table's first row and
 * hands the whole table to the matching Extract method. Each Extract method either maps rows
 * directly or calls a shared Get helper that groups rows by SyncReqID. Every row is parsed inside
 * its own try/catch, so one bad row is logged and skipped without losing the rest. The service
 * client created in DownloadUpdates is kept in a field, used again by DownloadComplete(int) and
 * disposed in ProcessComplete, so those calls must come after DownloadUpdates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.DataDownloader.Entities;
using log4net.Ext.GARVIDEX;
using GARVIDEX.GARVIRA.DataDownloader.VmsWeb.SyncWebSvc;

namespace GARVIDEX.GARVIRA.DataDownloader.VmsWeb
{
    /// <summary>
    /// DownloadHandler subclass for the VMS web source: the overrides below supply the download,
    /// per-request completion and end-of-run steps, and the private methods convert DataTable rows
    /// into sync entities.
    /// </summary>
    class Downloader : DownloadHandler
    {
        #region Members

        /// <summary>
        /// Logger keyed to the declaring type, found by reflection at field initialization; every
        /// method here writes its Enter/Info/Exit/Error trace through it.
        /// </summary>
        private readonly IAVTLog _log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType); 
        /// <summary>
        /// Web service client shared across one download cycle; it is assigned only in
        /// DownloadUpdates and disposed in ProcessComplete, so DownloadComplete(int) depends on
        /// DownloadUpdates having run first.
        /// </summary>
        private DownloaderSvc _vmsSync;
        #endregion

        #region Methods

        /// <summary>
        /// Empty override: nothing from the machine settings or attributes passed in is kept, so
        /// the download depends only on MachineSerialNo and the service response.
        /// </summary>
        protected override void Initialize(List<CustomMachineSetting> pCustomMachineSettings, List<GARVIDEX.GARVIRA.Data.Attribute> pAttributes)
        {
        }

        /// <summary>
        /// Returns one container whose Sync* properties are set only for record types found in
        /// non-empty tables; types absent from the response stay at whatever the container's
        /// constructor gives them.
        /// </summary>
        public override UpdatesContainer DownloadUpdates()
        {
            _log.Enter("     DownloadUpdates()");
            // A fresh client is created on every call, replacing any earlier one held in the
            // field, so each download cycle has its own client.
            _vmsSync = new DownloaderSvc();
            UpdatesContainer updates = new UpdatesContainer();
            // Single request for every pending sync request of this machine; no try/catch
            // surrounds it, so a service failure leaves DownloadUpdates without returning a
            // container.
            DataSet downloadDataSet = _vmsSync.GetSynchronizationRequestsByMachineSerialNumber(MachineSerialNo);

            // Each table is expected to hold requests of one record type only; tables are handled
            // in the order the DataSet lists them.
            foreach (DataTable table in downloadDataSet.Tables)
            {
                Console.WriteLine(DateTime.Now + " Found table [" + table.TableName + "] in response");
                _log.Info("          Found table [" + table.TableName + "] in response");

                // Empty tables are only reported. This check also protects the Rows[0] reads below
                // and in every Extract method, which would throw on a table with no rows.
                if (table.Rows.Count > 0)
                {
                    Console.WriteLine(DateTime.Now + "   [" + table.TableName + "] has " + table.Rows.Count + " sync requests");
                    _log.Info("          [" + table.TableName + "] has " + table.Rows.Count + " sync requests");
                    // Only the first row decides the type of the whole table. The value goes
                    // through ToString and Convert.ToInt32, so any numeric column type works, but
                    // a non-numeric or null value throws here and ends the whole download, not
                    // just this table.
                    RecordType recType = (RecordType)Convert.ToInt32(table.Rows[0]["RecordTypeID"].ToString());

                    // If two tables map to the same record type, the later table's result replaces
                    // the earlier one in the container, since each case assigns rather than
                    // appends.
                    switch (recType)
                    {
                        case RecordType.Product:
                            updates.SyncProducts = ExtractProducts(table);
                            break;
                        case RecordType.ProductFile:
                            updates.SyncProductFiles = ExtractProductImages(table);
                            break;
                        case RecordType.MachineProduct:
                            updates.SyncMachineProducts = ExtractMachineProducts(table);
                            break;
                        case RecordType.Shopper:
                            updates.SyncShoppers = ExtractShoppers(table);
                            break;
                        // Machine requests are logged and dropped: nothing goes into the container
                        // for them.
                        case RecordType.Machine:
                            Console.WriteLine(DateTime.Now + "  Machine Updates not implemented.");
                            _log.Info("          Machine Updates not implemented.");
                            break;
                        case RecordType.ProductCategory:
                            updates.SyncCategories = ExtractCategories(table);
                            break;
                        case RecordType.ProductAttribute:
                            updates.SyncProductAttributes = ExtractProductAttributes(table);
                            break;
                        case RecordType.Group:
                            updates.SyncGroups = ExtractGroups(table);
                            break;
                        case RecordType.GroupAttribute:
                            updates.SyncGroupAttributes = ExtractGroupAttributes(table);
                            break;
                        case RecordType.GroupProduct:
                            updates.SyncGroupProducts = ExtractGroupProducts(table);
                            break;
                        case RecordType.Coupon:
                            updates.SyncCoupons = ExtractCoupons(table);
                            break;
                        case RecordType.CategoryFile:
                            updates.SyncCategoryFiles = ExtractCategoryImages(table);
                            break;
                        case RecordType.Attribute:
                            updates.SyncAttributes = ExtractAttributes(table);
                            break;
                        case RecordType.ProductOverride:
                            updates.SyncProductOverrides = ExtractProductOverrides(table);
                            break;
                        case RecordType.ProductOverrideAttribute:
                            updates.SyncProductOverrideAttributes = ExtractProductOverrideAttributes(table);
                            break;
                        case RecordType.ProductCategoryAttribute:
                            updates.SyncCategoryAttributes = ExtractCategoryAttributes(table);
                            break;
                        case RecordType.MachineUser:
                            updates.SyncUsers = ExtractUsers(table);
                            break;
                        // Casting an int to an enum always succeeds, so any ID without a named
                        // RecordType member lands here; it is logged but not written to the
                        // console.
                        default:
                            _log.Info("          Unknown RecordTypeID [" + table.Rows[0]["RecordTypeID"] + "]");
                            break;
                    }
                }
                else
                {
                    // Row count is always zero in this branch, so the message reports "0 sync
                    // requests" for the table.
                    Console.WriteLine(DateTime.Now + "  Table has " + table.Rows.Count + " sync requests");
                    _log.Info("          Table has " + table.Rows.Count + " sync requests");
                }
                Console.WriteLine();
            }

            _log.Exit("      DownloadUpdates()");
            return updates;
        }

        /// <summary>
        /// Tells the service that one sync request has been applied for this machine; it uses the
        /// client created by DownloadUpdates.
        /// </summary>
        public override void DownloadComplete(int pSyncReqId)
        {
            _vmsSync.MarkSyncRequestComplete(MachineSerialNo, pSyncReqId);
        }

        /// <summary>
        /// Console-only progress line for one record type, e.g. 3 completes of 4 Product requests
        /// prints "[3] out of [4] Product record(s) downloaded"; nothing goes to the log.
        /// </summary>
        public override void DownloadComplete(RecordType pRecordType, int pNoOfRequests, int pNoOfCompletes)
        {
            // Enum.GetName returns null for a value with no named member, and string concatenation
            // turns that null into an empty type name.
            string msg = "    [" + pNoOfCompletes + "] out of [" + pNoOfRequests + "] " + Enum.GetName(typeof(RecordType), pRecordType) + " record(s) downloaded";
            Console.WriteLine(DateTime.Now + msg);
        }

        /// <summary>
        /// End-of-run step: prints the total and releases the service client.
        /// </summary>
        public override void ProcessComplete(int pNoOfRecordsUpdated)
        {
            Console.WriteLine("-------------------------------------------------------");
            Console.WriteLine(DateTime.Now + "    Total [" + pNoOfRecordsUpdated + "] record(s) downloaded");
            Console.WriteLine("-------------------------------------------------------");
            // Any exception from Dispose is swallowed so that the summary and the end of the cycle
            // are not interrupted by cleanup.
            try
            {
                _vmsSync.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// One SyncCategoryEntity per row, with no grouping by SyncReqID, so duplicate IDs give
        /// duplicate entities.
        /// </summary>
        private List<SyncCategoryEntity> ExtractCategories(DataTable pTable)
        {
            _log.Enter("     ExtractCategories()");
            // Rows[0] is safe here only because DownloadUpdates calls this with a non-empty table.
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Category update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            List<SyncCategoryEntity> recs = new List<SyncCategoryEntity>();

            // A row that fails any cast or lookup is logged in the catch and left out, so its
            // SyncReqID is missing from the result and the rest of the table still goes through.
            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncCategoryEntity rec = new SyncCategoryEntity((int)row["SyncReqID"]);
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    rec.Category.ProductCategoryID = (int)row["ProductCategoryID"];
                    rec.Category.CategoryName = row["CategoryName"].ToString();
                    rec.Category.CategoryDescription = row["CategoryDescription"].ToString();
                    // A DBNull parent becomes an empty string through ToString, so a root category
                    // keeps the entity's default ParentCategoryID; a non-null value must be a
                    // boxed int or the cast throws and the row is skipped.
                    if (!string.IsNullOrEmpty(row["ParentCategoryID"].ToString())) rec.Category.ParentCategoryID = (int)row["ParentCategoryID"];
                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    // The message, the exception object and the inner exception are logged
                    // separately; the loop then moves on to the next row.
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            _log.Exit("      ExtractCategories()");
            return recs;
        }

        /// <summary>
        /// Thin wrapper that adds tracing around GetSyncCategoryAttributes, which groups rows by
        /// SyncReqID.
        /// </summary>
        private List<SyncCategoryAttributeEntity> ExtractCategoryAttributes(DataTable pTable)
        {
            _log.Enter("     ExtractCategoryAttributes()");
            // Field<int> needs RecordTypeID stored as an int; this read is outside any try block,
            // so another type throws out of the whole download.
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Category Attribute update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0].Field<int>("RecordTypeID") + "]");

            var recs = GetSyncCategoryAttributes(pTable);

            _log.Exit("      ExtractCategoryAttributes()");
            return recs;
        }

        /// <summary>
        /// One entity per row, holding the full download URL of a category image.
        /// </summary>
        private List<SyncCategoryFileEntity> ExtractCategoryImages(DataTable pTable)
        {
            _log.Enter("     ExtractCategoryImages()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] CategoryImage update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            List<SyncCategoryFileEntity> recs = new List<SyncCategoryFileEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncCategoryFileEntity rec = new SyncCategoryFileEntity((int)row["SyncReqID"]);
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    // The URL is the configured ImageBaseUrl with the row's path appended as it
                    // is, with no separator added: base "B/" and path "c1.png" give "B/c1.png". A
                    // DBNull path adds nothing, leaving just the base URL.
                    rec.FileUrl = Properties.Settings.Default.ImageBaseUrl + row["CategoryImagePath"];
                    _log.Info("              Url [" + rec.FileUrl + "]");
                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            _log.Exit("      ExtractCategoryImages()");
            return recs;
        }

        /// <summary>
        /// Products and groups share GetSyncProducts; false selects the product branch, which reads
        /// the product-only columns.
        /// </summary>
        private List<SyncProductEntity> ExtractProducts(DataTable pTable)
        {
            _log.Enter("     ExtractProducts()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Product update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0].Field<int>("RecordTypeID") + "]");
            // Grouping and null handling for product rows are all in GetSyncProducts.
            var recs = GetSyncProducts(pTable, false);

            _log.Exit("      ExtractProducts()");
            return recs;
        }

        /// <summary>
        /// Tracing wrapper over GetSyncUsers; the table's type ID is read as an int for the log
        /// line, outside any try block.
        /// </summary>
        private List<SyncUserEntity> ExtractUsers(DataTable pTable)
        {
            _log.Enter("     ExtractUsers()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Product update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0].Field<int>("RecordTypeID") + "]");
            var recs = GetSyncUsers(pTable);

            _log.Exit("      ExtractUsers()");
            return recs;
        }

        /// <summary>
        /// Tracing wrapper over GetSyncProductOverrides, which maps one entity per row.
        /// </summary>
        private List<SyncProductOverrideEntity> ExtractProductOverrides(DataTable pTable)
        {
            _log.Enter("     ExtractProductOverrides()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Product override update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            var recs = GetSyncProductOverrides(pTable);

            _log.Exit("      ExtractProductOverrides()");
            return recs;
        }

        /// <summary>
        /// Same URL building as ExtractCategoryImages, but the result is not logged per row.
        /// </summary>
        private List<SyncProductFileEntity> ExtractProductImages(DataTable pTable)
        {
            _log.Enter("     ExtractProductImages()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] ProductImage update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            List<SyncProductFileEntity> recs = new List<SyncProductFileEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncProductFileEntity rec = new SyncProductFileEntity((int)row["SyncReqID"]);
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    // ImageBaseUrl plus ProductImagePath, joined with no separator or check.
                    rec.FileUrl = Properties.Settings.Default.ImageBaseUrl + row["ProductImagePath"];
                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            _log.Exit("      ExtractProductImages()");
            return recs;
        }

        /// <summary>
        /// Result is the value collection of a dictionary keyed by SyncReqID, so rows that share a
        /// request are merged into one entity.
        /// </summary>
        private IEnumerable<SyncProductAttributeEntity> ExtractProductAttributes(DataTable pTable)
        {
            _log.Enter("     ExtractProductAttributes()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Product Attribute update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            var recs = GetSyncProductAttributes(pTable);

            _log.Exit("      ExtractProductAttributes()");
            return recs;
        }

        private IEnumerable<SyncProductOverrideAttributeEntity> ExtractProductOverrideAttributes(DataTable pTable)
        {
            _log.Enter("     ExtractProductOverrideAttributes()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Product Override Attribute update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            var recs = GetSyncProductOverrideAttributes(pTable);

            _log.Exit("      ExtractProductOverrideAttributes()");
            return recs;
        }

        /// <summary>
        /// Groups are stored as SyncProductEntity items with IsGroup set, through the same helper
        /// as products.
        /// </summary>
        private List<SyncProductEntity> ExtractGroups(DataTable pTable)
        {
            _log.Enter("     ExtractGroups()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Group update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            // true makes GetSyncProducts skip the product-only columns and fill fixed defaults, so
            // a group table need not contain DropShipID, MaxLifetimeDays, IsDeleted or Moniker.
            var recs = GetSyncProducts(pTable, true);

            _log.Exit("      ExtractGroups()");
            return recs;
        }

        /// <summary>
        /// Group attributes use the same helper and entity type as product attributes, so group
        /// rows must have the ProductAttributeID and ProductID columns.
        /// </summary>
        private IEnumerable<SyncProductAttributeEntity> ExtractGroupAttributes(DataTable pTable)
        {
            _log.Enter("     ExtractGroupAttributes()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Group Attribute update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            var recs = GetSyncProductAttributes(pTable);

            _log.Exit("      ExtractGroupAttributes()");
            return recs;
        }

        /// <summary>
        /// Rows sharing a SyncReqID are merged into one entity that collects all their ProductGroup
        /// links.
        /// </summary>
        private List<SyncProductGroupEntity> ExtractGroupProducts(DataTable pTable)
        {
            _log.Enter("     ExtractGroupProducts()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Product Group update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            List<SyncProductGroupEntity> recs = new List<SyncProductGroupEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    int syncReqId = (int)row["SyncReqID"];
                    _log.Info("              Extracting SyncReqID [" + syncReqId + "]");
                    // Linear search per row, so the work grows with rows times distinct requests.
                    // Rows with IDs 7, 7, 9 give two entities, the first holding two
                    // ProductGroups.
                    SyncProductGroupEntity rec = recs.Find(p => p.SyncReqId == syncReqId);

                    if (rec == null)
                    {
                        rec = new SyncProductGroupEntity(syncReqId);
                        recs.Add(rec);
                    }

                    // The entity is already in the list before these casts run, so a row whose
                    // columns fail to convert leaves its request present but adds no ProductGroup
                    // for that row.
                    rec.GroupProducts.Add(new ProductGroup
                    {
                        ProductGroupID = (int)row["ProductGroupID"],
                        GroupID = (int)row["GroupID"],
                        ProductID = (int)row["ProductID"],
                        Price = (decimal)row["Price"]
                    });
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            _log.Exit("      ExtractGroupProducts()");
            return recs;
        }

        /// <summary>
        /// One entity per row describing the contents of one machine column (coil).
        /// </summary>
        private List<SyncMachineProductEntity> ExtractMachineProducts(DataTable pTable)
        {
            _log.Enter("     ExtractMachineProducts()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] MachineProduct update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            List<SyncMachineProductEntity> recs = new List<SyncMachineProductEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncMachineProductEntity rec = new SyncMachineProductEntity((int)row["SyncReqID"]);
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    // MachineColumn is required and must be an int; it is stored as text, so
                    // column 12 becomes "12".
                    rec.Coil.CoilNumber = row.Field<int>("MachineColumn").ToString();
                    // A null product is stored as -1 and a null MaxQty as 0; SpoiledAsOf stays
                    // nullable.
                    rec.Coil.ProductID = row.Field<int?>("ProductID") ?? -1;
                    rec.Coil.Capacity = row.Field<int?>("MaxQty") ?? 0;
                    rec.Coil.SpoiledAsOf = row.Field<DateTime?>("SpoiledAsOf");
                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            _log.Exit("      ExtractMachineProducts()");
            return recs;
        }

        /// <summary>
        /// One entity per row; a row with a null Active value throws in Field&lt;bool&gt; and is
        /// skipped.
        /// </summary>
        private List<SyncShopperEntity> ExtractShoppers(DataTable pTable)
        {
            _log.Enter("     ExtractShoppers()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Shopper update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            List<SyncShopperEntity> recs = new List<SyncShopperEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncShopperEntity rec = new SyncShopperEntity((int)row["SyncReqID"]);
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    rec.Shopper.ShopperName = row.Field<string>("ShopperName");
                    rec.Shopper.Secret = row.Field<string>("HashedSecret");
                    rec.Shopper.FirstName = row.Field<string>("FirstName");
                    // Only these three optional fields are turned from null into empty strings;
                    // ShopperName, Secret and FirstName can stay null.
                    rec.Shopper.MiddleName = row.Field<string>("MiddleName") ?? "";
                    rec.Shopper.LastName = row.Field<string>("LastName") ?? "";
                    rec.Shopper.EmailAddress = row.Field<string>("EmailAddress") ?? "";
                    // The flag is inverted: Active true gives IsDeleted false.
                    rec.Shopper.IsDeleted = !row.Field<bool>("Active");
                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            _log.Exit("      ExtractShoppers()");
            return recs;
        }

        /// <summary>
        /// One entity per row. Every column except EndDate is cast directly, so a DBNull in any of
        /// them skips the row.
        /// </summary>
        private List<SyncCouponEntity> ExtractCoupons(DataTable pTable)
        {
            _log.Enter("     ExtractCoupons()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Coupon update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            List<SyncCouponEntity> recs = new List<SyncCouponEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncCouponEntity rec = new SyncCouponEntity((int)row["SyncReqID"]);
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    rec.Coupon.CouponID = (int)row["CouponID"];
                    rec.Coupon.CouponTypeID = (int)row["CouponTypeID"];
                    rec.Coupon.CouponCode = row["CouponCode"].ToString();
                    rec.Coupon.StartDate = (DateTime)row["StartDate"];
                    // An open-ended coupon keeps a null EndDate.
                    rec.Coupon.EndDate = row.Field<DateTime?>("EndDate");
                    rec.Coupon.Discount = (decimal)row["Discount"];
                    rec.Coupon.IsPercentage = (bool)row["IsPercentage"];
                    rec.Coupon.IsServerValidationRequired = (bool)row["IsServerValidationRequired"];
                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            _log.Exit("      ExtractCoupons()");
            return recs;
        }

        /// <summary>
        /// Tracing wrapper over GetSyncAttributes, which groups attribute definitions by SyncReqID.
        /// </summary>
        private List<SyncAttributeEntity> ExtractAttributes(DataTable pTable)
        {
            _log.Enter("     ExtractAttributes()");
            _log.Info("          Extracting [" + pTable.Rows.Count + "] Attribute update requests from table [" + pTable.TableName + "] of type [" + pTable.Rows[0]["RecordTypeID"] + "]");
            var recs = GetSyncAttributes(pTable);

            _log.Exit("      ExtractAttributes()");
            return recs;
        }

        /// <summary>
        /// Shared by products and groups; each row becomes one SyncProductEntity, and isGroup
        /// decides which columns are read and which values are fixed.
        /// </summary>
        private List<SyncProductEntity> GetSyncProducts(DataTable pTable, bool isGroup)
        {
            List<SyncProductEntity> recs = new List<SyncProductEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncProductEntity rec = new SyncProductEntity(row.Field<int>("SyncReqID"));
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    rec.Product.IsGroup = isGroup;
                    rec.Product.ProductID = row.Field<int>("ProductID");
                    // A null price becomes 0 and a null category stays null; a null SyncReqID or
                    // ProductID throws and the row is skipped.
                    rec.Product.Price = row.Field<decimal?>("Price") ?? 0;
                    rec.Product.ProductName = row.Field<string>("ProductName");
                    rec.Product.ProductDescription = row.Field<string>("ProductDescription");
                    rec.Product.Sku = row.Field<string>("SKU");
                    rec.Product.ProductCategoryID = row.Field<int?>("CategoryID");

                    // Product rows read their own ship, lifetime, deletion and moniker columns;
                    // IsDeleted must not be null.
                    if (!isGroup)
                    {
                        rec.Product.DropShipID = row.Field<int?>("DropShipID");
                        rec.Product.MaxLifetimeDays = row.Field<int?>("MaxLifetimeDays");
                        rec.Product.IsDeleted = row.Field<bool>("IsDeleted");
                        // With no Moniker value, one is built from the name by replacing spaces
                        // with underscores: "Cold Brew Coffee" becomes "Cold_Brew_Coffee". If
                        // ProductName is also null, Replace throws and the row is skipped.
                        rec.Product.Moniker = row.Field<string>("Moniker") ?? rec.Product.ProductName.Replace(' ', '_');
                    }
                    else
                    {
                        // Groups get fixed values: DropShipID 0, no lifetime, never deleted, and a
                        // moniker always built from the name.
                        rec.Product.DropShipID = 0;
                        rec.Product.MaxLifetimeDays = null;
                        rec.Product.IsDeleted = false;
                        rec.Product.Moniker = rec.Product.ProductName.Replace(' ', '_');
                    }

                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            return recs;
        }

        /// <summary>
        /// One entity per row. Only SyncReqID, ProductOverrideID, ProductID and EffectiveDate are
        /// required; every other column may be null.
        /// </summary>
        private List<SyncProductOverrideEntity> GetSyncProductOverrides(DataTable pTable)
        {
            List<SyncProductOverrideEntity> recs = new List<SyncProductOverrideEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncProductOverrideEntity rec = new SyncProductOverrideEntity((int)row["SyncReqID"]);
                    ProductOverride po = rec.ProductOverride;
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    po.ProductOverrideID = row.Field<int>("ProductOverrideID");
                    po.ProductID = row.Field<int>("ProductID");
                    po.OverrideMoniker = row.Field<string>("OverrideMoniker");
                    // EffectiveDate is read as a non-nullable DateTime, so a null start date skips
                    // the row, while TerminationDate may be null.
                    po.EffectiveDate = row.Field<DateTime>("EffectiveDate");
                    po.TerminationDate = row.Field<DateTime?>("TerminationDate");
                    po.StartHour = row.Field<int?>("StartHour");
                    po.EndHour = row.Field<int?>("EndHour");
                    po.Priority = row.Field<int?>("Priority");
                    po.ProductName = row.Field<string>("ProductName");
                    po.DropShipID = row.Field<int?>("DropShipID");
                    po.Price = row.Field<decimal?>("Price");
                    po.ProductDescription = row.Field<string>("ProductDescription");

                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            return recs;
        }

        /// <summary>
        /// One entity per row for a machine user; the user's fields are filled on the entity's own
        /// User object.
        /// </summary>
        private List<SyncUserEntity> GetSyncUsers(DataTable pTable)
        {
            List<SyncUserEntity> recs = new List<SyncUserEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    SyncUserEntity rec = new SyncUserEntity((int)row["SyncReqID"]);
                    User user = rec.User;
                    _log.Info("              Extracting SyncReqID [" + rec.SyncReqId + "]");
                    user.UserMachineID = row.Field<int>("UserMachineID");
                    user.UserName = row.Field<string>("UserName");
                    user.PinCode = row.Field<string>("PinCode");
                    // IsActive must be stored as an sbyte: any non-zero value means active. A null
                    // or a value of another type throws in Field<sbyte> and the row is skipped.
                    user.IsActive = (row.Field<sbyte>("IsActive") == 0 ? false : true);

                    recs.Add(rec);
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }
            return recs;
        }

        /// <summary>
        /// Groups rows into one SyncProductAttributeEntity per SyncReqID, using a dictionary, so
        /// lookup does not need a scan of earlier requests.
        /// </summary>
        private IEnumerable<SyncProductAttributeEntity> GetSyncProductAttributes(DataTable pTable)
        {
            Dictionary<int, SyncProductAttributeEntity> recsMap = new Dictionary<int, SyncProductAttributeEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    int syncReqId = row.Field<int>("SyncReqID");
                    _log.Info("              Extracting SyncReqID [" + syncReqId + "]");
                    SyncProductAttributeEntity rec = null;
                    // The ContainsKey check and the null test together give get-or-create
                    // behaviour: the first row of a request creates the entity, and later rows
                    // reuse it.
                    if (recsMap.ContainsKey(syncReqId)) rec = recsMap[syncReqId];

                    if (rec == null)
                    {
                        recsMap[syncReqId] = new SyncProductAttributeEntity(syncReqId);
                        rec = recsMap[syncReqId];
                    }

                    rec.ProductAttributes.Add(new ProductAttribute
                    {
                        AttributeID = row.Field<int>("AttributeID"),
                        ProductAttributeID = row.Field<int>("ProductAttributeID"),
                        ProductID = row.Field<int>("ProductID"),
                        Value = row.Field<string>("Value")
                    });
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }

            // The dictionary's value collection is returned as it is rather than copied into a
            // list.
            return recsMap.Values;
        }

        /// <summary>
        /// Same get-or-create grouping as GetSyncProductAttributes, for override attributes keyed
        /// by SyncReqID.
        /// </summary>
        private IEnumerable<SyncProductOverrideAttributeEntity> GetSyncProductOverrideAttributes(DataTable pTable)
        {
            Dictionary<int, SyncProductOverrideAttributeEntity> recsMap = new Dictionary<int, SyncProductOverrideAttributeEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    int syncReqId = row.Field<int>("SyncReqID");
                    _log.Info("              Extracting SyncReqID [" + syncReqId + "]");
                    SyncProductOverrideAttributeEntity rec = null;
                    if (recsMap.ContainsKey(syncReqId)) rec = recsMap[syncReqId];

                    if (rec == null)
                    {
                        recsMap[syncReqId] = new SyncProductOverrideAttributeEntity(syncReqId);
                        rec = recsMap[syncReqId];
                    }

                    rec.ProductOverrideAttributes.Add(new ProductOverrideAttribute
                    {
                        AttributeID = row.Field<int>("AttributeID"),
                        ProductOverrideAttributeID = row.Field<int>("ProductOverrideAttributeID"),
                        ProductOverrideID = row.Field<int>("ProductOverrideID"),
                        Value = row.Field<string>("Value")
                    });
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }

            // Returned as the dictionary's value collection; callers see one entity per distinct
            // SyncReqID.
            return recsMap.Values;
        }


        /// <summary>
        /// Groups category attribute rows by SyncReqID into a list, using the same linear Find as
        /// ExtractGroupProducts.
        /// </summary>
        private List<SyncCategoryAttributeEntity> GetSyncCategoryAttributes(DataTable pTable)
        {
            List<SyncCategoryAttributeEntity> recs = new List<SyncCategoryAttributeEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    int syncReqId = row.Field<int>("SyncReqID");
                    _log.Info("              Extracting SyncReqID [" + syncReqId + "]");
                    // The first row of a request creates and adds its entity; later rows with the
                    // same ID append to it.
                    SyncCategoryAttributeEntity rec = recs.Find(c => c.SyncReqId == syncReqId);

                    if (rec == null)
                    {
                        rec = new SyncCategoryAttributeEntity(syncReqId);
                        recs.Add(rec);
                    }

                    rec.CategoryAttributes.Add(new CategoryAttribute
                    {
                        AttributeID = row.Field<int>("AttributeID"),
                        CategoryAttributeID = row.Field<int>("CategoryAttributeID"),
                        CategoryID = row.Field<int>("CategoryID"),
                        Value = row.Field<string>("Value")
                    });
                }
                catch (Exception ex)
                {
                    _log.Error("             Caught Exception.");
                    _log.Error("             Message [" + ex.Message + "]", ex);
                    _log.Error("             InnerException [" + ex.InnerException + "]");
                }
            }

            return recs;
        }

        /// <summary>
        /// Groups attribute definitions by SyncReqID; each row adds one Attribute with an ID and
        /// name to its request's entity.
        /// </summary>
        private List<SyncAttributeEntity> GetSyncAttributes(DataTable pTable)
        {
            List<SyncAttributeEntity> recs = new List<SyncAttributeEntity>();

            foreach (DataRow row in pTable.Rows)
            {
                try
                {
                    int syncReqId = (int)row["SyncReqID"];
                    _log.Info("              Extracting SyncReqID [" + syncReqId + "]");
                    SyncAttributeEntity rec = recs.Find(p => p.SyncReqId == syncReqId);

                    if (rec == null)
                    {
                        rec = new SyncAttributeEntity(syncReqId);
                        recs.Add(rec);
                    }

                    rec.Attributes.Add(new GARVIDEX.GARVIRA.Data.Attribute
                    {
                        AttributeID = (int)row["AttributeID"],
                        AttributeName = row["AttributeName"].ToString()
                    });
                }
                catch (Exception ex)
                {
                    // Unlike the other helpers, only one error line is written here, with the
                    // exception passed to the logger; the row is then skipped.
                    _log.Error("             Caught Exception.", ex);
                }
            }
            return recs;
        }
        #endregion
    }
}
