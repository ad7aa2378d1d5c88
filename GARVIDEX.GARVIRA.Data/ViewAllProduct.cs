/*
 * Gives LINQ to SQL a flat shape for rows of the garvira.viewallproducts view, carrying product,
 * category, pricing, inventory, machine and coil columns in one object. Each ColumnAttribute names
 * a private field through Storage, so when a query materializes a row, LINQ to SQL writes those
 * fields directly and the property setters do not run. The setters matter only to code that
 * assigns values afterwards. Several columns share names with ViewCoil and ViewEffectiveOverride
 * but not always their types, which matters when joining them.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewallproducts")]
	public partial class ViewAllProduct
    {
        /// <summary>
        /// Each row of garvira.viewallproducts becomes one instance. No member sets IsPrimaryKey, so
        /// LINQ to SQL has no identity for these rows and cannot submit inserts, updates or deletes
        /// for them. Treat instances as read-only snapshots.
        /// </summary>
        private string _categoryName;

        private string _coilNumber;

        /// <summary>
        /// Nullable because DropShipID is mapped without CanBeNull = false, so a NULL in the view
        /// loads as null. It is long? here, while ViewEffectiveOverride maps its dropShipID as
        /// int?; a query comparing the two widens the int side.
        /// </summary>
        private System.Nullable<long> _dropShipID;

        private System.Nullable<long> _inventoryCount;

        /// <summary>
        /// Raw bytes of the InventoryID column, which is declared binary(0). ViewCoil maps a column
        /// of the same name as int?, so the two cannot be compared directly in a query.
        /// </summary>
        private byte[] _inventoryID;

        /// <summary>
        /// A plain bool with no null state: IsGroup is declared tinyint(1) with CanBeNull = false,
        /// and a NULL from the view would make materializing the row fail.
        /// </summary>
        private bool _isGroup;

        private System.Nullable<decimal> _listPrice;

        private System.Nullable<int> _machineID;

        private System.Nullable<int> _maxLifetimeDays;

        private string _moniker;

        private System.Nullable<decimal> _price;

        private System.Nullable<int> _productCategoryID;

        private string _productDescription;

        /// <summary>
        /// ProductID is the only int column here marked CanBeNull = false; MachineID,
        /// ProductCategoryID and MaxLifetimeDays are all int? and may load as null.
        /// </summary>
        private int _productID;

        private string _productName;

        private string _serialNumber;

        /// <summary>
        /// The Storage string "_sku" is resolved by name at run time. Renaming this field without
        /// changing that string breaks the mapping when the first query builds the model, not at
        /// compile time.
        /// </summary>
        private string _sku;
        /// <summary>
        /// LINQ to SQL creates each instance through this parameterless constructor and then fills
        /// the mapped fields, so every field holds its default until the row is read.
        /// </summary>
        public ViewAllProduct()
        {
        }

        /// <summary>
        /// DebuggerNonUserCode lets the debugger step over these accessors under Just My Code. The
        /// DbType text describes the column to LINQ to SQL for the SQL it builds; nothing in this
        /// class checks a value against varchar(128), so a longer string can still be assigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_categoryName", Name = "CategoryName", DbType = "varchar(128)", AutoSync = AutoSync.Never)]
        public string CategoryName
        {
            get
            {
                return this._categoryName;
            }
            set
            {
                // String != is an ordinal value comparison, so assigning an equal string is
                // skipped; with no change notification in this class, the check only saves a
                // redundant store.
                if ((this._categoryName != value))
                {
                    this._categoryName = value;
                }
            }
        }

        /// <summary>
        /// CanBeNull = false declares that the view never returns NULL here, yet the string field
        /// still holds null until a row or a caller sets it. varchar(3) allows up to three
        /// characters, the same declared type as CoilNumber in ViewCoil.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_coilNumber", Name = "CoilNumber", DbType = "varchar(3)", AutoSync = AutoSync.Never, CanBeNull = false)]
        public string CoilNumber
        {
            get
            {
                return this._coilNumber;
            }
            set
            {
                if ((this._coilNumber != value))
                {
                    this._coilNumber = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_dropShipID", Name = "DropShipID", DbType = "bigint", AutoSync = AutoSync.Never)]
        public System.Nullable<long> DropShipID
        {
            get
            {
                return this._dropShipID;
            }
            set
            {
                // Lifted comparison on long?: null against null counts as equal and is skipped,
                // while null against 5 is unequal and stores 5.
                if ((this._dropShipID != value))
                {
                    this._dropShipID = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_inventoryCount", Name = "InventoryCount", DbType = "bigint", AutoSync = AutoSync.Never)]
        public System.Nullable<long> InventoryCount
        {
            get
            {
                return this._inventoryCount;
            }
            set
            {
                if ((this._inventoryCount != value))
                {
                    this._inventoryCount = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_inventoryID", Name = "InventoryID", DbType = "binary(0)", AutoSync = AutoSync.Never)]
        public byte[] InventoryID
        {
            get
            {
                return this._inventoryID;
            }
            set
            {
                // For byte[] this compares references, not contents, so a different array holding
                // the same bytes is still stored.
                if ((this._inventoryID != value))
                {
                    this._inventoryID = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_isGroup", Name = "IsGroup", DbType = "tinyint(1)", AutoSync = AutoSync.Never, CanBeNull = false)]
        public bool IsGroup
        {
            get
            {
                return this._isGroup;
            }
            set
            {
                if ((this._isGroup != value))
                {
                    this._isGroup = value;
                }
            }
        }

        /// <summary>
        /// decimal(6,2) keeps two digits after the point and four before it, so ListPrice ranges
        /// from -9999.99 to 9999.99; ViewEffectiveOverride maps its price as the wider
        /// decimal(19,4).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_listPrice", Name = "ListPrice", DbType = "decimal(6,2)", AutoSync = AutoSync.Never)]
        public System.Nullable<decimal> ListPrice
        {
            get
            {
                return this._listPrice;
            }
            set
            {
                if ((this._listPrice != value))
                {
                    this._listPrice = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_machineID", Name = "MachineID", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> MachineID
        {
            get
            {
                return this._machineID;
            }
            set
            {
                if ((this._machineID != value))
                {
                    this._machineID = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_maxLifetimeDays", Name = "MaxLifetimeDays", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> MaxLifetimeDays
        {
            get
            {
                return this._maxLifetimeDays;
            }
            set
            {
                if ((this._maxLifetimeDays != value))
                {
                    this._maxLifetimeDays = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_moniker", Name = "Moniker", DbType = "varchar(100)", AutoSync = AutoSync.Never, CanBeNull = false)]
        public string Moniker
        {
            get
            {
                return this._moniker;
            }
            set
            {
                if ((this._moniker != value))
                {
                    this._moniker = value;
                }
            }
        }

        /// <summary>
        /// Same decimal(6,2) range as ListPrice; both are nullable, so callers must handle a row
        /// that carries no price.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_price", Name = "Price", DbType = "decimal(6,2)", AutoSync = AutoSync.Never)]
        public System.Nullable<decimal> Price
        {
            get
            {
                return this._price;
            }
            set
            {
                if ((this._price != value))
                {
                    this._price = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productCategoryID", Name = "ProductCategoryID", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> ProductCategoryID
        {
            get
            {
                return this._productCategoryID;
            }
            set
            {
                if ((this._productCategoryID != value))
                {
                    this._productCategoryID = value;
                }
            }
        }

        /// <summary>
        /// Declared varchar(4096) here, whereas ViewEffectiveOverride maps productDescription as
        /// text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productDescription", Name = "ProductDescription", DbType = "varchar(4096)", AutoSync = AutoSync.Never)]
        public string ProductDescription
        {
            get
            {
                return this._productDescription;
            }
            set
            {
                if ((this._productDescription != value))
                {
                    this._productDescription = value;
                }
            }
        }

        /// <summary>
        /// Not a primary key, so LINQ to SQL keeps no identity cache for it: two rows with the same
        /// ProductID load as two separate instances.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productID", Name = "ProductID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int ProductID
        {
            get
            {
                return this._productID;
            }
            set
            {
                if ((this._productID != value))
                {
                    this._productID = value;
                }
            }
        }

        /// <summary>
        /// Declared varchar(2048), the same as ProductName in ViewCoil; ViewEffectiveOverride maps
        /// its productName as text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productName", Name = "ProductName", DbType = "varchar(2048)", AutoSync = AutoSync.Never)]
        public string ProductName
        {
            get
            {
                return this._productName;
            }
            set
            {
                if ((this._productName != value))
                {
                    this._productName = value;
                }
            }
        }

        /// <summary>
        /// Declared varchar(3) and non-nullable, like CoilNumber.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_serialNumber", Name = "SerialNumber", DbType = "varchar(3)", AutoSync = AutoSync.Never, CanBeNull = false)]
        public string SerialNumber
        {
            get
            {
                return this._serialNumber;
            }
            set
            {
                if ((this._serialNumber != value))
                {
                    this._serialNumber = value;
                }
            }
        }

        /// <summary>
        /// The property is Sku while the column is SKU; the Name string, not the property name, is
        /// what appears in the generated SQL, so only that string must match the view.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_sku", Name = "SKU", DbType = "varchar(32)", AutoSync = AutoSync.Never)]
        public string Sku
        {
            get
            {
                return this._sku;
            }
            set
            {
                if ((this._sku != value))
                {
                    this._sku = value;
                }
            }
        }
    }
}
