/*
 * Holds one effective product row as a change-tracked object for a DbLinq data context. Scalar
 * columns are plain properties whose setters compare against the stored value. On a real change
 * they fire PropertyChanging before the write and PropertyChanged after it. The DropShipType and
 * ProductCategory associations wrap EntityRef fields. Their setters move this object between the
 * old and new parent's EffectiveProducts collections and copy the parent's key into the matching
 * id field. SendPropertyChanging and SendPropertyChanged are the only places in this class that
 * raise the events, and subclasses may override them.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System.ComponentModel;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using DbLinq.Data.Linq;
	using System;
	
	/// <summary>
	/// Maps a row of garvira.effectiveproduct. Each column setter does nothing when the new value
	/// equals the old one. Otherwise it raises PropertyChanging, stores the value, then raises
	/// PropertyChanged with the property name.
	/// </summary>
	[Table(Name="garvira.effectiveproduct")]
	public class EffectiveProduct : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// event, so handlers learn that something is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Id of the drop ship type, where null means none. The DropShipType setter also writes
		/// this field directly, without raising either event.
		/// </summary>
		private System.Nullable<int> _dropShipID;
		
		private bool _isDeleted;
		
		private bool _isGroup;
		
		private System.Nullable<decimal> _listPrice;
		
		private System.Nullable<int> _maxLifetimeDays;
		
		private string _moniker;
		
		private System.Nullable<decimal> _price;
		
		private System.Nullable<int> _productCategoryID;
		
		private string _productDescription;
		
		private int _productID;
		
		private string _productName;
		
		private string _sku;
		
		/// <summary>
		/// Starts as the default EntityRef. DropShipType reads and writes its Entity, which stays
		/// null until a parent is assigned.
		/// </summary>
		private EntityRef<DropShipType> _dropShipType = default(EntityRef<DropShipType>);
		
		private EntityRef<ProductCategory> _productCategory = default(EntityRef<ProductCategory>);

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public EffectiveProduct()
		{
		}
		
		[Column(Storage="_dropShipID", Name="dropShipID", DbType="int", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<int> DropShipID
		{
			get
			{
				return this._dropShipID;
			}
			set
			{
				// The comparison is lifted over Nullable<int>. Going from null to null is no
				// change and fires nothing, while null to 7 or 7 to null counts as a change.
				if ((this._dropShipID != value))
				{
                    // Changing fires before the field is written, so its handlers still read the
                    // old value.
                    this.SendPropertyChanging();
					this._dropShipID = value;
					this.SendPropertyChanged("DropShipID");
				}
			}
		}
		
		[Column(Storage="_isDeleted", Name="isDeleted", DbType="tinyint(1)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public bool IsDeleted
		{
			get
			{
				return this._isDeleted;
			}
			set
			{
				if ((this._isDeleted != value))
				{
                    this.SendPropertyChanging();
					this._isDeleted = value;
					this.SendPropertyChanged("IsDeleted");
				}
			}
		}
		
		[Column(Storage="_isGroup", Name="IsGroup", DbType="tinyint(1)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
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
                    this.SendPropertyChanging();
					this._isGroup = value;
					this.SendPropertyChanged("IsGroup");
				}
			}
		}
		
		/// <summary>
		/// decimal(6,2) stores up to four digits before the point and two after, so the largest
		/// value the column holds is 9999.99.
		/// </summary>
		[Column(Storage="_listPrice", Name="listPrice", DbType="decimal(6,2)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<decimal> ListPrice
		{
			get
			{
				return this._listPrice;
			}
			set
			{
				// Setting 19.99 when 19.99 is already stored does nothing; setting it when the
				// field is null raises both events.
				if ((this._listPrice != value))
				{
                    this.SendPropertyChanging();
					this._listPrice = value;
					this.SendPropertyChanged("ListPrice");
				}
			}
		}
		
		[Column(Storage="_maxLifetimeDays", Name="maxLifetimeDays", DbType="int", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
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
                    this.SendPropertyChanging();
					this._maxLifetimeDays = value;
					this.SendPropertyChanged("MaxLifetimeDays");
				}
			}
		}
		
		[Column(Storage="_moniker", Name="moniker", DbType="varchar(100)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public string Moniker
		{
			get
			{
				return this._moniker;
			}
			set
			{
				// String != compares contents, so assigning an equal string from another instance
				// fires no events.
				if ((this._moniker != value))
				{
                    this.SendPropertyChanging();
					this._moniker = value;
					this.SendPropertyChanged("Moniker");
				}
			}
		}
		
		[Column(Storage="_price", Name="price", DbType="decimal(6,2)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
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
                    this.SendPropertyChanging();
					this._price = value;
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		[Column(Storage="_productCategoryID", Name="productCategoryID", DbType="int", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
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
                    this.SendPropertyChanging();
					this._productCategoryID = value;
					this.SendPropertyChanged("ProductCategoryID");
				}
			}
		}
		
		[Column(Storage="_productDescription", Name="productDescription", DbType="varchar(4096)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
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
                    this.SendPropertyChanging();
					this._productDescription = value;
					this.SendPropertyChanged("ProductDescription");
				}
			}
		}
		
		/// <summary>
		/// Primary key filled by the database, so a newly constructed object holds 0 here until
		/// something assigns it.
		/// </summary>
		[Column(Storage="_productID", Name="productID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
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
                    this.SendPropertyChanging();
					this._productID = value;
					this.SendPropertyChanged("ProductID");
				}
			}
		}
		
		[Column(Storage="_productName", Name="productName", DbType="varchar(2048)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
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
                    this.SendPropertyChanging();
					this._productName = value;
					this.SendPropertyChanged("ProductName");
				}
			}
		}
		
		/// <summary>
		/// The backing field _sku maps to column sku, which holds at most 32 characters.
		/// </summary>
		[Column(Storage="_sku", Name="sku", DbType="varchar(32)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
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
                    this.SendPropertyChanging();
					this._sku = value;
					this.SendPropertyChanged("Sku");
				}
			}
		}
		
		[Association(Storage="_dropShipType", OtherKey="TypeID", ThisKey="DropShipID", Name="FK_effectiveproduct_dropShipID_dropshiptype_typeID", IsForeignKey=true)]
		[DebuggerNonUserCode]
		public DropShipType DropShipType
		{
			get
			{
				return this._dropShipType.Entity;
			}
			set
			{
				// This is a reference comparison, so reassigning the same parent does nothing and
				// none of the collection calls below run.
				if ((this._dropShipType.Entity != value))
				{
					if ((this._dropShipType.Entity != null))
					{
						DropShipType previousValue = this._dropShipType.Entity;
						// The old link is cleared before Remove is called. If removal calls back
						// into this setter with null, the equality check above then finds nothing
						// to change and the call stops there.
						this._dropShipType.Entity = null;
						previousValue.EffectiveProducts.Remove(this);
					}
					// The new entity is stored before Add for the same reason: a callback that
					// assigns this object back to the same parent is then a no-op.
					this._dropShipType.Entity = value;
					if ((value != null))
					{
						value.EffectiveProducts.Add(this);
						// Copies the parent's key, so a type with TypeID 4 leaves DropShipID at 4.
						// It is written to the field rather than through the DropShipID property,
						// so no change events fire for it.
						this._dropShipID = value.TypeID;
					}
					else
					{
						// Detaching leaves DropShipID null, matching a row with no drop ship type.
						this._dropShipID = default(Nullable<int>);
					}
				}
			}
		}
		
		[Association(Storage="_productCategory", OtherKey="ProductCategoryID", ThisKey="ProductCategoryID", Name="FK_effectiveproduct_productcategory", IsForeignKey=true)]
		[DebuggerNonUserCode]
		public ProductCategory ProductCategory
		{
			get
			{
				return this._productCategory.Entity;
			}
			set
			{
				if ((this._productCategory.Entity != value))
				{
					if ((this._productCategory.Entity != null))
					{
						ProductCategory previousValue = this._productCategory.Entity;
						this._productCategory.Entity = null;
						previousValue.EffectiveProducts.Remove(this);
					}
					this._productCategory.Entity = value;
					if ((value != null))
					{
						value.EffectiveProducts.Add(this);
						// Same pattern as DropShipType: the category's ProductCategoryID is copied
						// into the field without raising events, and assigning null clears it.
						this._productCategoryID = value.ProductCategoryID;
					}
					else
					{
						this._productCategoryID = default(Nullable<int>);
					}
				}
			}
		}

		protected virtual void SendPropertyChanging()
		{
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot leave a null to invoke.
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
                handler(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
