/*
 * Maps one row of the garvira.product table to an object for the DbLinq data layer, with scalar
 * columns, one-to-many child collections and two parent references. Scalar setters report changes
 * through SendPropertyChanging and SendPropertyChanged. Each child collection is an EntitySet
 * built in the constructor with attach and detach callbacks, which set or clear the child's back
 * reference whenever an item enters or leaves the set. The two parent setters for DropShipType and
 * ProductCategory keep the parent's Products collection and the matching foreign-key field in step
 * with the reference.
 */
using System;
using System.Data.SqlTypes;
using DbLinq.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.ComponentModel;
using System.Linq.Expressions;

namespace GARVIDEX.GARVIRA.Data
{
	/// <summary>
	/// Row of garvira.product. Each scalar setter raises PropertyChanging before the field is written
	/// and PropertyChanged with the property name after. It does this only when the new value
	/// differs, so assigning an equal value raises nothing.
	/// </summary>
	[Table(Name="garvira.product")]	
	public class Product
		: INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// event, so listeners learn that some property is about to change but not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int? _dropShipID;
		
		private bool _isDeleted;
		
		private bool _isDropShip;
		
		private bool _isGroup;
		
		private int? _maxLifetimeDays;
		
		private string _moniker;
		
		private decimal? _price;
		
		private int? _productCategory1id;
		
		private int? _productCategory2Id;
		
		private int? _productCategory3Id;
		
		private int? _productCategory4id;
		
		private int? _productCategory5id;
		
		private int? _productCategoryID;
		
		private string _productDescription;
		
		private int _productID;
		
		private string _productName;
		
		private string _sku;
		
		/// <summary>
		/// Child collections for the one-to-many associations declared further down; each is
		/// replaced in the constructor by a set wired to this product's attach and detach
		/// callbacks.
		/// </summary>
		private EntitySet<ProductAttribute> _productAttributes;
		
		private EntitySet<ProductGroup> _productGroups;
		
		private EntitySet<ProductGroup> _productGroups1;
		
		private EntitySet<ProductOverride> _productOverrides;
		
		private EntitySet<SalesTransactionDetail> _salesTransactionDetails;
		
		private EntitySet<Transaction> _transactions;

		/// <summary>
		/// Parent references start empty; the DropShipType and ProductCategory getters return null
		/// until one is assigned or loaded.
		/// </summary>
		private EntityRef<DropShipType> _dropShipType = default(EntityRef<DropShipType>);
		
		private EntityRef<ProductCategory> _productCategory = default(EntityRef<ProductCategory>);
		
		public Product()
		{
			// Passing the attach and detach callbacks here is what keeps both sides linked: adding
			// a ProductAttribute to this set calls ProductAttributes_Attach, which sets its
			// Product to this product, and removing it calls ProductAttributes_Detach, which
			// clears it.
			this._productAttributes = new EntitySet<ProductAttribute>(new Action<ProductAttribute>(this.ProductAttributes_Attach), new Action<ProductAttribute>(this.ProductAttributes_Detach));
			this._productGroups = new EntitySet<ProductGroup>(new Action<ProductGroup>(this.ProductGroups_Attach), new Action<ProductGroup>(this.ProductGroups_Detach));
			this._productGroups1 = new EntitySet<ProductGroup>(new Action<ProductGroup>(this.ProductGroups1_Attach), new Action<ProductGroup>(this.ProductGroups1_Detach));
			this._productOverrides = new EntitySet<ProductOverride>(new Action<ProductOverride>(this.ProductOverrides_Attach), new Action<ProductOverride>(this.ProductOverrides_Detach));
			this._salesTransactionDetails = new EntitySet<SalesTransactionDetail>(new Action<SalesTransactionDetail>(this.SalesTransactionDetails_Attach), new Action<SalesTransactionDetail>(this.SalesTransactionDetails_Detach));
			this._transactions = new EntitySet<Transaction>(new Action<Transaction>(this.Transactions_Attach), new Action<Transaction>(this.Transactions_Detach));
		}
		
		/// <summary>
		/// No CanBeNull is given, and the field is int?, so the column may hold NULL;
		/// DropShipType's setter also writes this field directly.
		/// </summary>
		[Column(Storage="_dropShipID", Name="dropShipID", DbType="int", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int? DropShipID
		{
			get
			{
				return this._dropShipID;
			}
			set
			{
				// The comparison on int? is lifted: null against 5 counts as a change, while null
				// against null and 5 against 5 do not, so no events fire for those.
				if ((this._dropShipID != value))
				{
					this.SendPropertyChanging();
					this._dropShipID = value;
					this.SendPropertyChanged("DropShipID");
				}
			}
		}
		
		[Column(Storage="_isDeleted", Name="isDeleted", DbType="tinyint(1)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[System.Diagnostics.DebuggerNonUserCode()]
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
		
		[Column(Storage="_isDropShip", Name="IsDropShip", DbType="bit(1)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public bool IsDropShip
		{
			get
			{
				return this._isDropShip;
			}
			set
			{
				if ((this._isDropShip != value))
				{
					this.SendPropertyChanging();
					this._isDropShip = value;
					this.SendPropertyChanged("IsDropShip");
				}
			}
		}
		
		[Column(Storage="_isGroup", Name="IsGroup", DbType="tinyint(1)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[System.Diagnostics.DebuggerNonUserCode()]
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
		
		[Column(Storage="_maxLifetimeDays", Name="maxLifetimeDays", DbType="int", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int? MaxLifetimeDays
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
		[System.Diagnostics.DebuggerNonUserCode()]
		public string Moniker
		{
			get
			{
				return this._moniker;
			}
			set
			{
				// String inequality compares the text, so assigning a different string instance
				// holding the same characters raises nothing.
				if ((this._moniker != value))
				{
					this.SendPropertyChanging();
					this._moniker = value;
					this.SendPropertyChanged("Moniker");
				}
			}
		}
		
		/// <summary>
		/// decimal(6,2) allows at most four digits before the point and two after, so the largest
		/// value is 9999.99; the setter itself does not check this range.
		/// </summary>
		[Column(Storage="_price", Name="price", DbType="decimal(6,2)", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public decimal? Price
		{
			get
			{
				return this._price;
			}
			set
			{
				// Decimal comparison ignores trailing zeros, so changing 1.5m to 1.50m is not
				// treated as a change and raises no events.
				if ((this._price != value))
				{
					this.SendPropertyChanging();
					this._price = value;
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		/// <summary>
		/// The five numbered category columns are plain nullable ints with no association declared
		/// here, unlike ProductCategoryID, which backs the ProductCategory reference.
		/// </summary>
		[Column(Storage="_productCategory1id", Name="productCategory1ID", DbType="int", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int? ProductCategory1id
		{
			get
			{
				return this._productCategory1id;
			}
			set
			{
				if ((this._productCategory1id != value))
				{
					this.SendPropertyChanging();
					this._productCategory1id = value;
					this.SendPropertyChanged("ProductCategory1id");
				}
			}
		}
		
		[Column(Storage="_productCategory2Id", Name="productCategory2ID", DbType="int", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int? ProductCategory2Id
		{
			get
			{
				return this._productCategory2Id;
			}
			set
			{
				if ((this._productCategory2Id != value))
				{
					this.SendPropertyChanging();
					this._productCategory2Id = value;
					this.SendPropertyChanged("ProductCategory2Id");
				}
			}
		}
		
		[Column(Storage="_productCategory3Id", Name="productCategory3ID", DbType="int", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int? ProductCategory3Id
		{
			get
			{
				return this._productCategory3Id;
			}
			set
			{
				if ((this._productCategory3Id != value))
				{
					this.SendPropertyChanging();
					this._productCategory3Id = value;
					this.SendPropertyChanged("ProductCategory3Id");
				}
			}
		}
		
		[Column(Storage="_productCategory4id", Name="productCategory4ID", DbType="int", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int? ProductCategory4id
		{
			get
			{
				return this._productCategory4id;
			}
			set
			{
				if ((this._productCategory4id != value))
				{
					this.SendPropertyChanging();
					this._productCategory4id = value;
					this.SendPropertyChanged("ProductCategory4id");
				}
			}
		}
		
		[Column(Storage="_productCategory5id", Name="productCategory5ID", DbType="int", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int? ProductCategory5id
		{
			get
			{
				return this._productCategory5id;
			}
			set
			{
				if ((this._productCategory5id != value))
				{
					this.SendPropertyChanging();
					this._productCategory5id = value;
					this.SendPropertyChanged("ProductCategory5id");
				}
			}
		}
		
		[Column(Storage="_productCategoryID", Name="productCategoryID", DbType="int", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int? ProductCategoryID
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
		[System.Diagnostics.DebuggerNonUserCode()]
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
		/// Primary key whose value the database generates; it is also the ThisKey of every child
		/// association below, so children copy it through their Product setters.
		/// </summary>
		[Column(Storage="_productID", Name="productID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[System.Diagnostics.DebuggerNonUserCode()]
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
		[System.Diagnostics.DebuggerNonUserCode()]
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
		/// The property is Sku, the field _sku and the column sku. The Storage string must match
		/// the field name exactly.
		/// </summary>
		[Column(Storage="_sku", Name="sku", DbType="varchar(32)", AutoSync=AutoSync.Never)]
		[System.Diagnostics.DebuggerNonUserCode()]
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
		
		[Association(Storage="_productAttributes", OtherKey="ProductID", ThisKey="ProductID", Name="FK_productattribute_product")]
		[System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<ProductAttribute> ProductAttributes
		{
			get
			{
				return this._productAttributes;
			}
			// Replacing the whole set raises no change events, and the new set only has attach and
			// detach behaviour if it was built with its own callbacks.
			set
			{
				this._productAttributes = value;
			}
		}
		
		/// <summary>
		/// This association matches the children's GroupID against this product's ProductID, while
		/// ProductGroups1 matches their ProductID; the attach callbacks also differ, setting
		/// Product here and Product1 there.
		/// </summary>
		[Association(Storage="_productGroups", OtherKey="GroupID", ThisKey="ProductID", Name="FK_productgroup_group")]
		[System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<ProductGroup> ProductGroups
		{
			get
			{
				return this._productGroups;
			}
			set
			{
				this._productGroups = value;
			}
		}
		
		[Association(Storage="_productGroups1", OtherKey="ProductID", ThisKey="ProductID", Name="FK_productgroup_product")]
		[System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<ProductGroup> ProductGroups1
		{
			get
			{
				return this._productGroups1;
			}
			set
			{
				this._productGroups1 = value;
			}
		}
		
		[Association(Storage="_productOverrides", OtherKey="ProductID", ThisKey="ProductID", Name="FK_productoverride_productID_product_productID")]
		[System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<ProductOverride> ProductOverrides
		{
			get
			{
				return this._productOverrides;
			}
			set
			{
				this._productOverrides = value;
			}
		}
		
		[Association(Storage="_salesTransactionDetails", OtherKey="ProductID", ThisKey="ProductID", Name="FK_salestransactiondetail_product")]
		[System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<SalesTransactionDetail> SalesTransactionDetails
		{
			get
			{
				return this._salesTransactionDetails;
			}
			set
			{
				this._salesTransactionDetails = value;
			}
		}
		
		[Association(Storage="_transactions", OtherKey="ProductID", ThisKey="ProductID", Name="FK_transaction_product")]
		[System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<Transaction> Transactions
		{
			get
			{
				return this._transactions;
			}
			set
			{
				this._transactions = value;
			}
		}
		
		[Association(Storage="_dropShipType", OtherKey="TypeID", ThisKey="DropShipID", Name="FK_product_dropShipID_dropshiptype_typeID", IsForeignKey=true)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public DropShipType DropShipType
		{
			get
			{
				return this._dropShipType.Entity;
			}
			set
			{
				// The old parent is captured before any change so it can be removed from its
				// Products collection after the reference is cleared.
				DropShipType previousValue = this._dropShipType.Entity;
				if ((_dropShipType.Entity != value))
				{
					if ((previousValue != null))
					{
						// Clearing the reference before calling Remove means that if removal leads
						// back into this setter with null, the inequality check finds nothing to
						// change and the call chain stops.
						this._dropShipType.Entity = null;
						previousValue.Products.Remove(this);
					}
					// The new reference is stored before calling Add, so a callback that assigns
					// this same parent back finds it already equal and does nothing.
					this._dropShipType.Entity = value;
					if ((value != null))
					{
						value.Products.Add(this);
						// The foreign key is written to the field, not through the DropShipID
						// property, so no PropertyChanging or PropertyChanged events fire for it.
						// Assigning a DropShipType whose TypeID is 3 leaves DropShipID at 3.
						this._dropShipID = value.TypeID;
					}
					else
					{
						// Setting the reference to null also sets the nullable foreign key to
						// null.
						this._dropShipID = default(Nullable<int>);
					}
				}
			}
		}
		
		[Association(Storage="_productCategory", OtherKey="ProductCategoryID", ThisKey="ProductCategoryID", Name="FK_product_productcategory", IsForeignKey=true)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public ProductCategory ProductCategory
		{
			get
			{
				return this._productCategory.Entity;
			}
			set
			{
				// Same sequence as DropShipType: capture the old parent, clear the reference,
				// remove from the old parent's Products collection, store the new parent, then add
				// to its collection.
				ProductCategory previousValue = this._productCategory.Entity;
				if ((_productCategory.Entity != value))
				{
					if ((previousValue != null))
					{
						this._productCategory.Entity = null;
						previousValue.Products.Remove(this);
					}
					this._productCategory.Entity = value;
					if ((value != null))
					{
						value.Products.Add(this);
						// Copies the parent's key into the field without raising events; a
						// category with ProductCategoryID 12 leaves ProductCategoryID at 12.
						this._productCategoryID = value.ProductCategoryID;
					}
					else
					{
						this._productCategoryID = default(Nullable<int>);
					}
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called before a field is written; listeners receive the shared empty-name arguments.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Raised only when at least one handler is subscribed; with no handlers the call
				// does nothing.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called after the field is written, with a new event-args object that carries the
		/// property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Invoked by the ProductAttributes set when an item is added. It raises PropertyChanging
		/// on this product (no PropertyChanged follows) and then sets the child's Product. In
		/// ProductAttribute's setter that stores this product and copies its ProductID, so a
		/// product with ProductID 7 gives the attribute ProductID 7.
		/// </summary>
		private void ProductAttributes_Attach(ProductAttribute entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		/// <summary>
		/// Invoked when an item is removed from the set; setting the child's Product to null makes
		/// ProductAttribute clear its ProductID to 0.
		/// </summary>
		private void ProductAttributes_Detach(ProductAttribute entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void ProductGroups_Attach(ProductGroup entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void ProductGroups_Detach(ProductGroup entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		/// <summary>
		/// Attaches through Product1 rather than Product, which is what separates this collection
		/// from ProductGroups.
		/// </summary>
		private void ProductGroups1_Attach(ProductGroup entity)
		{
			this.SendPropertyChanging();
			entity.Product1 = this;
		}
		
		private void ProductGroups1_Detach(ProductGroup entity)
		{
			this.SendPropertyChanging();
			entity.Product1 = null;
		}
		
		/// <summary>
		/// The remaining attach and detach callbacks follow the same pattern, each setting or
		/// clearing the child's Product reference for its own collection.
		/// </summary>
		private void ProductOverrides_Attach(ProductOverride entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void ProductOverrides_Detach(ProductOverride entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void SalesTransactionDetails_Attach(SalesTransactionDetail entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void SalesTransactionDetails_Detach(SalesTransactionDetail entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void Transactions_Attach(Transaction entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void Transactions_Detach(Transaction entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
	}
}
