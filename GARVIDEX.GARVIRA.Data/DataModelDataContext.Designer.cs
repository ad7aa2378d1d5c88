namespace GARVIDEX.GARVIRA.Data
{
	using DbLinq.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using GARVIDEX.GARVIRA.Data.Properties;
	using log4net;
	using log4net.Ext.GARVIDEX;
	
	public class DataModelDataContext : DataContext
	{
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		public DataModelDataContext(string connectionString):
				base(connectionString)
		{
		}
		
		public DataModelDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource):
				base(connection, mappingSource)
		{
		}
		
		public DataModelDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource):
				base(connection, mappingSource)
		{
		}

		public Table<Attribute> Attributes
		{
			get
			{
				return this.GetTable<Attribute>();
			}
		}
		
		public Table<CardSettleRequest> CardSettleRequests
		{
			get
			{
				return this.GetTable<CardSettleRequest>();
			}
		}
		
		public Table<CardSettleTransaction> CardSettleTransactions
		{
			get
			{
				return this.GetTable<CardSettleTransaction>();
			}
		}
		
		public Table<CardTransaction> CardTransactions
		{
			get
			{
				return this.GetTable<CardTransaction>();
			}
		}
		
		public Table<CategoryAttribute> CategoryAttributes
		{
			get
			{
				return this.GetTable<CategoryAttribute>();
			}
		}
		
		public Table<Coil> Coils
		{
			get
			{
				return this.GetTable<Coil>();
			}
		}
		
		public Table<CoilQTY> CoilQTY
		{
			get
			{
				return this.GetTable<CoilQTY>();
			}
		}
		
		public Table<Coupon> Coupons
		{
			get
			{
				return this.GetTable<Coupon>();
			}
		}
		
		public Table<CouponType> CouponTypes
		{
			get
			{
				return this.GetTable<CouponType>();
			}
		}
		
		public Table<CustomMachineSetting> CustomMachineSettings
		{
			get
			{
				return this.GetTable<CustomMachineSetting>();
			}
		}
		
		public Table<DropShipType> DropShipTypes
		{
			get
			{
				return this.GetTable<DropShipType>();
			}
		}
		
		public Table<EffectiveProduct> EffectiveProducts
		{
			get
			{
				return this.GetTable<EffectiveProduct>();
			}
		}
		
		public Table<Event> Events
		{
			get
			{
				return this.GetTable<Event>();
			}
		}
		
		public Table<EventType> EventTypes
		{
			get
			{
				return this.GetTable<EventType>();
			}
		}
		
		public Table<Inventory> Inventories
		{
			get
			{
				return this.GetTable<Inventory>();
			}
		}
		
		public Table<MachineSetting> MachineSettings
		{
			get
			{
				return this.GetTable<MachineSetting>();
			}
		}
		
		public Table<Product> Products
		{
			get
			{
				return this.GetTable<Product>();
			}
		}
		
		public Table<ProductAttribute> ProductAttributes
		{
			get
			{
				return this.GetTable<ProductAttribute>();
			}
		}
		
		public Table<ProductCategory> ProductCategories
		{
			get
			{
				return this.GetTable<ProductCategory>();
			}
		}
		
		public Table<ProductCategory1> ProductCategory1
		{
			get
			{
				return this.GetTable<ProductCategory1>();
			}
		}
		
		public Table<ProductCategory2> ProductCategory2
		{
			get
			{
				return this.GetTable<ProductCategory2>();
			}
		}
		
		public Table<ProductCategory3> ProductCategory3
		{
			get
			{
				return this.GetTable<ProductCategory3>();
			}
		}
		
		public Table<ProductGroup> ProductGroups
		{
			get
			{
				return this.GetTable<ProductGroup>();
			}
		}
		
		public Table<ProductOverride> ProductOverrides
		{
			get
			{
				return this.GetTable<ProductOverride>();
			}
		}
		
		public Table<ProductOverrideAttribute> ProductOverrideAttributes
		{
			get
			{
				return this.GetTable<ProductOverrideAttribute>();
			}
		}
		
		public Table<RecordType> RecordTypes
		{
			get
			{
				return this.GetTable<RecordType>();
			}
		}
		
		public Table<SalesTransaction> SalesTransactions
		{
			get
			{
				return this.GetTable<SalesTransaction>();
			}
		}
		
		public Table<SalesTransactionDetail> SalesTransactionDetails
		{
			get
			{
				return this.GetTable<SalesTransactionDetail>();
			}
		}
		
		public Table<ShipOrder> ShipOrders
		{
			get
			{
				return this.GetTable<ShipOrder>();
			}
		}
		
		public Table<Shopper> Shoppers
		{
			get
			{
				return this.GetTable<Shopper>();
			}
		}
		
		public Table<SyncComplete> SyncCompletes
		{
			get
			{
				return this.GetTable<SyncComplete>();
			}
		}
		
		public Table<SyncRequest> SyncRequests
		{
			get
			{
				return this.GetTable<SyncRequest>();
			}
		}
		
		public Table<TenderType> TenderTypes
		{
			get
			{
				return this.GetTable<TenderType>();
			}
		}
		
		public Table<Transaction> Transactions
		{
			get
			{
				return this.GetTable<Transaction>();
			}
		}
		
		public Table<User> Users
		{
			get
			{
				return this.GetTable<User>();
			}
		}
		
		public Table<VersionInfo> VersionInfo
		{
			get
			{
				return this.GetTable<VersionInfo>();
			}
		}
		
		public Table<ViewAllProduct> ViewAllProducts
		{
			get
			{
				return this.GetTable<ViewAllProduct>();
			}
		}
		
		public Table<ViewAllProductAttribute> ViewAllProductAttributes
		{
			get
			{
				return this.GetTable<ViewAllProductAttribute>();
			}
		}
		
		public Table<ViewAttributePriority> ViewAttributePriorities
		{
			get
			{
				return this.GetTable<ViewAttributePriority>();
			}
		}
		
		public Table<ViewCategoryAttribute> ViewCategoryAttributes
		{
			get
			{
				return this.GetTable<ViewCategoryAttribute>();
			}
		}
		
		public Table<ViewCoil> ViewCoils
		{
			get
			{
				return this.GetTable<ViewCoil>();
			}
		}
		
		public Table<ViewEffectiveOverride> ViewEffectiveOverrides
		{
			get
			{
				return this.GetTable<ViewEffectiveOverride>();
			}
		}
		
		public Table<ViewOnlyCoil> ViewOnlyCoils
		{
			get
			{
				return this.GetTable<ViewOnlyCoil>();
			}
		}
		
		public Table<ViewProduct> ViewProducts
		{
			get
			{
				return this.GetTable<ViewProduct>();
			}
		}
		
		public Table<ViewProductAttribute> ViewProductAttributes
		{
			get
			{
				return this.GetTable<ViewProductAttribute>();
			}
		}
		
		public Table<ViewSyncToDo> ViewSyncToDos
		{
			get
			{
				return this.GetTable<ViewSyncToDo>();
			}
		}

        public DataModelDataContext() :
                base(System.Configuration.ConfigurationManager.ConnectionStrings["GARVIDEX.GARVIRA.Data.Properties.Settings.garviraConnectionString"].ConnectionString)
        {
        }
        public DataModelDataContext(System.Data.IDbConnection connection)
            : base(connection, new DbLinq.MySql.MySqlVendor())
        {
        }
        public DataModelDataContext(System.Data.IDbConnection connection, DbLinq.Vendor.IVendor sqlDialect)
            : base(connection, sqlDialect)
        {
        }
        public DataModelDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource, DbLinq.Vendor.IVendor sqlDialect)
            : base(connection, mappingSource, sqlDialect)
        {
        }

		public void DeleteAttributes(int attributeID)
		{
			this.ExecuteCommand("delete from attribute where attributeid = {0}", attributeID);
		}

		public void DeleteProductAttributes(int pProductId)
		{
			this.ExecuteCommand("delete from productattribute where productid = {0}", pProductId);
		}

		public void DeleteProductOverrideAttributes(int pProductOverrideId)
		{   
			this.ExecuteCommand("delete from productoverrideattribute where productOverrideID = {0}", pProductOverrideId);            
		}

        public enum VMSEventType
        {
            CC_SETTLE_PERMAFAIL = 4009
        }

		public void AddEvent(VMSEventType vmsEventType, string exceptionMessage)
		{
            string sql = "";
			try
			{
                sql = "CALL AddEvent({0}, 0, {1})";
				this.ExecuteCommand(sql, (int)vmsEventType, exceptionMessage);
			}
			catch (Exception ex)
			{
				Log.Error("Failed to create event (" + sql + ")", ex);
			}
		}

		public void InsertOrUpdateCoil(int machineId, string coilNumber, int productId, int capacity, string selection, int userId)
		{
			string query = "SELECT ChangePlanogram({0},{1},{2},{3},{4},{5}) AS CoilID;";
			string fullQuery = string.Format(query, coilNumber, capacity, productId, selection, machineId, userId);
            Log.Debug("InsertOrUpdateCoil: " + fullQuery);
			this.ExecuteCommand(query, coilNumber, capacity, productId, selection, machineId, userId);
		}

		public void CorrectAutoIncrement(string tableName, string columnName, int value)
		{
			this.ExecuteCommand("DROP PROCEDURE IF EXISTS `garvira`.`fixupid`");

			this.ExecuteCommand(String.Format(@"CREATE DEFINER=`root`@`localhost` PROCEDURE `fixupid`()
BEGIN
DECLARE v INT;
SET v = (SELECT MAX(`{1}`) FROM `{0}`);
SET v = v + 1;
if v < {2} then
	ALTER TABLE `{0}` AUTO_INCREMENT={2};
end if;
end", (tableName ?? "").Replace("`", "``"), (columnName ?? "").Replace("`", "``"), value));

			this.ExecuteCommand("call fixupid()");
			this.ExecuteCommand("drop procedure fixupid");
		}

		public void DeleteCategoryAttributes(int categoryId)
		{
			this.ExecuteCommand("delete from categoryattribute where categoryID = {0}", categoryId);
		}

		public void DeleteGroupProducts(int pGroupId)
		{
			this.ExecuteCommand("delete from productgroup where groupid = {0}", pGroupId);
		}

		/// <summary>
		/// Runs a SQL script file against the current database with the mysql command-line client.
		/// </summary>
		/// <param name="pFilePath">Working directory for the command.</param>
		/// <param name="pFileName">Script file fed to mysql.</param>
        public void RunScript(string pFilePath, string pFileName)
        {
            string setPath = "set Path=%" + Settings.Default.MySqlEnvironmentVariable + "%";

            string user = "";
            string password = "";

            foreach (string part in Connection.ConnectionString.Split(';'))
            {
                if (part.ToLower().StartsWith("user id"))
                    user = part.Substring(part.IndexOf('=') + 1);
                else if (part.ToLower().StartsWith("password"))
                    password = part.Substring(part.IndexOf('=') + 1);
            }

            string command = "mysql --user=\"" + user + "\" --password=\"" + password + "\" " + this.Connection.Database + " < \"" + pFileName + "\"";
            RunProcess(pFilePath, setPath, command);
        }

        private static void RunProcess(string pWorkingDirectory, string pSetPath,
            string pCommand)
        {

            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("cmd.exe");
            info.CreateNoWindow = true;
            info.UseShellExecute = false;

            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;

            info.WorkingDirectory = pWorkingDirectory;

            System.Diagnostics.Process process = System.Diagnostics.Process.Start(info);
            // The output is drained in the background so that the script cannot block on a full
            // pipe while the error output is read below.
            process.BeginOutputReadLine();

            process.StandardInput.WriteLine(pSetPath);
            process.StandardInput.WriteLine(pCommand);
            process.StandardInput.Flush();
            process.StandardInput.Close();

            string errorLine = process.StandardError.ReadToEnd();

            process.WaitForExit();

            try
            {
                process.Kill();
            }
            catch { }

            process.Close();

            if (!string.IsNullOrEmpty(errorLine))
                throw new Exception(errorLine);
        }
	}
}
