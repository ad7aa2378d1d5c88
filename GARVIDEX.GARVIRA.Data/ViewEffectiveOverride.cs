/*
 * Maps rows of the garvira.vieweffectiveoverrides view onto ViewEffectiveOverride for LINQ to SQL.
 * Each row ties a productOverrideID and productID to an override moniker, an optional price,
 * priority and drop-ship id, a required effectiveDate with an optional terminationDate, optional
 * startHour and endHour, and the product's name and description. LINQ to SQL fills the private
 * fields named in each Storage string directly, bypassing the setters, and the setters' equality
 * checks only skip redundant stores. Several columns share names with ViewAllProduct and
 * ViewAllProductAttribute but use different types, which a join must reconcile.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	[System.Data.Linq.Mapping.TableAttribute(Name = "garvira.vieweffectiveoverrides")]
	public partial class ViewEffectiveOverride
    {
        /// <summary>
        /// Each row of garvira.vieweffectiveoverrides becomes one instance. No member is a primary key,
        /// so LINQ to SQL reads these rows but cannot submit changes to them.
        /// </summary>
        private System.Nullable<int> _dropShipID;

        private System.DateTime _effectiveDate;

        private System.Nullable<int> _endHour;

        private string _overrideMoniker;

        private System.Nullable<decimal> _price;

        private System.Nullable<int> _priority;

        private string _productDescription;

        private int _productID;

        private string _productName;

        private int _productOverrideID;

        private System.Nullable<int> _startHour;

        private System.Nullable<System.DateTime> _terminationDate;
        /// <summary>
        /// LINQ to SQL calls this parameterless constructor for each row before writing the mapped
        /// fields.
        /// </summary>
        public ViewEffectiveOverride()
        {
        }

        /// <summary>
        /// Declared int? here but long? in ViewAllProduct; a query comparing the two widens this
        /// side to long.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_dropShipID", Name = "dropShipID", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> DropShipID
        {
            get
            {
                return this._dropShipID;
            }
            set
            {
                if ((this._dropShipID != value))
                {
                    this._dropShipID = value;
                }
            }
        }

        /// <summary>
        /// A non-null DateTime: a NULL effectiveDate would make materializing the row fail, whereas
        /// TerminationDate is nullable and may be absent.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_effectiveDate", Name = "effectiveDate", DbType = "datetime", AutoSync = AutoSync.Never, CanBeNull = false)]
        public System.DateTime EffectiveDate
        {
            get
            {
                return this._effectiveDate;
            }
            set
            {
                // DateTime != compares Ticks only, so two values that differ just in Kind are
                // treated as equal and the assignment is skipped.
                if ((this._effectiveDate != value))
                {
                    this._effectiveDate = value;
                }
            }
        }

        /// <summary>
        /// A nullable int. The class applies no range or ordering check to startHour and endHour,
        /// so any value the view returns is stored as is.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_endHour", Name = "endHour", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> EndHour
        {
            get
            {
                return this._endHour;
            }
            set
            {
                if ((this._endHour != value))
                {
                    this._endHour = value;
                }
            }
        }

        /// <summary>
        /// A required varchar(100), the same declared type as Moniker in ViewAllProduct.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_overrideMoniker", Name = "overrideMoniker", DbType = "varchar(100)", AutoSync = AutoSync.Never, CanBeNull = false)]
        public string OverrideMoniker
        {
            get
            {
                return this._overrideMoniker;
            }
            set
            {
                if ((this._overrideMoniker != value))
                {
                    this._overrideMoniker = value;
                }
            }
        }

        /// <summary>
        /// decimal(19,4) keeps four fractional digits, so a value such as 12.3456 carries more
        /// precision than the two places of the decimal(6,2) Price in ViewAllProduct.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_price", Name = "price", DbType = "decimal(19,4)", AutoSync = AutoSync.Never)]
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

        /// <summary>
        /// A nullable int with the same name and type as priority in ViewAllProductAttribute.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_priority", Name = "priority", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> Priority
        {
            get
            {
                return this._priority;
            }
            set
            {
                if ((this._priority != value))
                {
                    this._priority = value;
                }
            }
        }

        /// <summary>
        /// Mapped as text rather than the varchar(4096) used for ProductDescription in
        /// ViewAllProduct, so no length is declared here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productDescription", Name = "productDescription", DbType = "text", AutoSync = AutoSync.Never)]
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
        /// A non-null int and not a key, so many override rows may share one productID and each
        /// loads as its own instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productID", Name = "productID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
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
        /// Declared text here, but varchar(2048) in ViewAllProduct and ViewCoil.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productName", Name = "productName", DbType = "text", AutoSync = AutoSync.Never)]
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
        /// A non-null int here, while ViewAllProductAttribute maps productOverrideID as int?, so a
        /// join between them compares int with int?.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_productOverrideID", Name = "productOverrideID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        public int ProductOverrideID
        {
            get
            {
                return this._productOverrideID;
            }
            set
            {
                if ((this._productOverrideID != value))
                {
                    this._productOverrideID = value;
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_startHour", Name = "startHour", DbType = "int", AutoSync = AutoSync.Never)]
        public System.Nullable<int> StartHour
        {
            get
            {
                return this._startHour;
            }
            set
            {
                if ((this._startHour != value))
                {
                    this._startHour = value;
                }
            }
        }

        /// <summary>
        /// Nullable, so an override can load with no termination date; C# comparisons such as
        /// TerminationDate &gt; someDate are false when it is null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Data.Linq.Mapping.ColumnAttribute(Storage = "_terminationDate", Name = "terminationDate", DbType = "datetime", AutoSync = AutoSync.Never)]
        public System.Nullable<System.DateTime> TerminationDate
        {
            get
            {
                return this._terminationDate;
            }
            set
            {
                if ((this._terminationDate != value))
                {
                    this._terminationDate = value;
                }
            }
        }
    }
}
