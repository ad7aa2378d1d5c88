/*
 * Maps rows of the garvira.viewcoils view onto ViewCoil for LINQ to SQL. Each row ties a coil id
 * and coil number in a machine to a product, with an optional quantity, inventory id, selection
 * and spoiled-as-of time. LINQ to SQL writes the private fields named in each Storage string
 * directly while loading, so the setters run only when other code assigns values. CoilNumber,
 * ProductID and ProductName have the same types as in ViewAllProduct, but MachineID and
 * InventoryID do not, which matters to any query joining the two.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.viewcoils")]
	public partial class ViewCoil
    {
        /// <summary>
        /// Each row of garvira.viewcoils becomes one instance, linking a coil in a machine to the
        /// product loaded in it. No primary key is mapped, so instances are not tracked for
        /// updates.
        /// </summary>
        private int _coilID;

        private string _coilNumber;

        private System.Nullable<int> _coilQty;

        private System.Nullable<int> _inventoryID;

        private int _machineID;

        private int _productID;

        private string _productName;

        private string _selection;

        private System.Nullable<System.DateTime> _spoiledAsOf;
        /// <summary>
        /// LINQ to SQL constructs each instance here, then sets the mapped fields from the row.
        /// </summary>
        public ViewCoil()
        {
        }

        /// <summary>
        /// CoilID, MachineID and ProductID are plain int with CanBeNull = false; a NULL in any of
        /// them would make materializing the row fail.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_coilID", Name = "CoilID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int CoilID
        {
            get
            {
                return this._coilID;
            }
            set
            {
                if ((this._coilID != value))
                {
                    this._coilID = value;
                }
            }
        }

        /// <summary>
        /// Declared varchar(3) and non-nullable, typed as in ViewAllProduct, so coil numbers
        /// compare directly between the two.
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

        /// <summary>
        /// Nullable, so a coil with no quantity recorded loads as null rather than 0; code that
        /// sums quantities must decide how to treat null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_coilQty", Name = "CoilQty", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> CoilQty
        {
            get
            {
                return this._coilQty;
            }
            set
            {
                if ((this._coilQty != value))
                {
                    this._coilQty = value;
                }
            }
        }

        /// <summary>
        /// Declared int? here, while ViewAllProduct maps InventoryID as byte[]; the two cannot be
        /// compared directly in a query.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_inventoryID", Name = "InventoryID", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> InventoryID
        {
            get
            {
                return this._inventoryID;
            }
            set
            {
                if ((this._inventoryID != value))
                {
                    this._inventoryID = value;
                }
            }
        }

        /// <summary>
        /// A non-null int here but int? in ViewAllProduct, so a join on MachineID compares int with
        /// int?.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_machineID", Name = "MachineID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int MachineID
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
        /// Declared varchar(5) and nullable, so Selection may be null or up to five characters.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_selection", Name = "Selection", DbType = "varchar(5)", AutoSync = AutoSync.Never)]
        public string Selection
        {
            get
            {
                return this._selection;
            }
            set
            {
                if ((this._selection != value))
                {
                    this._selection = value;
                }
            }
        }

        /// <summary>
        /// A datetime column mapped to DateTime?; null means the view gave no value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_spoiledAsOf", Name = "SpoiledAsOf", DbType = "datetime", AutoSync = AutoSync.Never)]
        public System.Nullable<System.DateTime> SpoiledAsOf
        {
            get
            {
                return this._spoiledAsOf;
            }
            set
            {
                // DateTime equality compares Ticks only and ignores Kind, so a Utc and a Local
                // value with the same ticks count as equal and the store is skipped.
                if ((this._spoiledAsOf != value))
                {
                    this._spoiledAsOf = value;
                }
            }
        }
    }
}
