/*
 * Maps one row of garvira.productoverride to an object. The row has a required product ID, moniker
 * and effective date, plus nullable price, name, description, priority, hours, termination date
 * and drop-ship ID. Column setters raise PropertyChanging and then PropertyChanged only on a real
 * change. The Product and DropShipType references keep the ProductOverrides collection on the
 * other side in step and copy that side's key into ProductID or DropShipID. A child set of
 * ProductOverrideAttribute rows is created in the constructor with attach and detach callbacks, so
 * each added attribute points back at this override and each removed one is cleared.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System;
	using System.ComponentModel;
	using DbLinq.Data.Linq;
	using System.Data.Linq.Mapping;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.productoverride")]
	public class ProductOverride : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances, so every PropertyChanging event from this class carries an
		/// empty property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Null means no drop-ship type is linked, which is also what clearing DropShipType leaves
		/// behind.
		/// </summary>
		private Nullable<int> _dropShipID;

		/// <summary>
		/// A required column, unlike TerminationDate, which may be null.
		/// </summary>
		private DateTime _effectiveDate;

		/// <summary>
		/// Nullable like StartHour; this class puts no range or ordering rule on the two hours.
		/// </summary>
		private Nullable<int> _endHour;
		
		private string _overrideMoniker;

		/// <summary>
		/// The column is decimal(19,4), so a price keeps four decimal places here against two on
		/// ProductGroup's price.
		/// </summary>
		private Nullable<decimal> _price;

		private Nullable<int> _priority;

		private string _productDescription;
		
		private int _productID;
		
		private string _productName;
		
		private int _productOverrideID;
		
		private Nullable<int> _startHour;
		
		private Nullable<System.DateTime> _terminationDate;

		/// <summary>
		/// Holds the attribute rows whose ProductOverrideID matches this row's ProductOverrideID.
		/// </summary>
		private EntitySet<ProductOverrideAttribute> _productOverrideAttributes;
		
		private EntityRef<DropShipType> _dropShipType;
		
		private EntityRef<Product> _product;

		public ProductOverride()
		{
			// The set is built around this instance's attach and detach methods, so adding or
			// removing an attribute also sets or clears that attribute's back-reference.
			this._productOverrideAttributes = new EntitySet<ProductOverrideAttribute>(new Action<ProductOverrideAttribute>(this.ProductOverrideAttributes_Attach), new Action<ProductOverrideAttribute>(this.ProductOverrideAttributes_Detach));
			this._dropShipType = default(EntityRef<DropShipType>);
			this._product = default(EntityRef<Product>);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_dropShipID", Name="dropShipID", DbType="int", AutoSync=AutoSync.Never)]
		public Nullable<int> DropShipID
		{
			get
			{
				return this._dropShipID;
			}
			set
			{
				// Nullable comparison treats null against null as equal and raises nothing, while
				// null against 0 counts as a change.
				if ((this._dropShipID != value))
				{
					this.SendPropertyChanging();
					this._dropShipID = value;
					this.SendPropertyChanged("DropShipID");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_effectiveDate", Name="effectiveDate", DbType="datetime", AutoSync=AutoSync.Never, CanBeNull=false)]
		public DateTime EffectiveDate
		{
			get
			{
				return this._effectiveDate;
			}
			set
			{
				if ((this._effectiveDate != value))
				{
					this.SendPropertyChanging();
					this._effectiveDate = value;
					this.SendPropertyChanged("EffectiveDate");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_endHour", Name="endHour", DbType="int", AutoSync=AutoSync.Never)]
		public Nullable<int> EndHour
		{
			get
			{
				return this._endHour;
			}
			set
			{
				if ((this._endHour != value))
				{
					this.SendPropertyChanging();
					this._endHour = value;
					this.SendPropertyChanged("EndHour");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_overrideMoniker", Name="overrideMoniker", DbType="varchar(100)", AutoSync=AutoSync.Never, CanBeNull=false)]
		public string OverrideMoniker
		{
			get
			{
				return this._overrideMoniker;
			}
			set
			{
				// String inequality compares contents, so assigning an equal but separate string
				// raises no events.
				if ((this._overrideMoniker != value))
				{
					this.SendPropertyChanging();
					this._overrideMoniker = value;
					this.SendPropertyChanged("OverrideMoniker");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_price", Name="price", DbType="decimal(19,4)", AutoSync=AutoSync.Never)]
		public Nullable<decimal> Price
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

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_priority", Name="priority", DbType="int", AutoSync=AutoSync.Never)]
		public Nullable<int> Priority
		{
			get
			{
				return this._priority;
			}
			set
			{
				if ((this._priority != value))
				{
					this.SendPropertyChanging();
					this._priority = value;
					this.SendPropertyChanged("Priority");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productDescription", Name="productDescription", DbType="text", AutoSync=AutoSync.Never)]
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

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productID", Name="productID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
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

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productName", Name="productName", DbType="text", AutoSync=AutoSync.Never)]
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
		/// This is the primary key, and the column is marked as generated by the database on
		/// insert.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productOverrideID", Name="productOverrideID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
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
					this.SendPropertyChanging();
					this._productOverrideID = value;
					this.SendPropertyChanged("ProductOverrideID");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_startHour", Name="startHour", DbType="int", AutoSync=AutoSync.Never)]
		public Nullable<int> StartHour
		{
			get
			{
				return this._startHour;
			}
			set
			{
				if ((this._startHour != value))
				{
					this.SendPropertyChanging();
					this._startHour = value;
					this.SendPropertyChanged("StartHour");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_terminationDate", Name="terminationDate", DbType="datetime", AutoSync=AutoSync.Never)]
		public Nullable<System.DateTime> TerminationDate
		{
			get
			{
				return this._terminationDate;
			}
			set
			{
				if ((this._terminationDate != value))
				{
					this.SendPropertyChanging();
					this._terminationDate = value;
					this.SendPropertyChanged("TerminationDate");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_productOverrideAttributes", OtherKey="ProductOverrideID", ThisKey="ProductOverrideID", Name="FK_poaid_poid")]
		public EntitySet<ProductOverrideAttribute> ProductOverrideAttributes
		{
			get
			{
				return this._productOverrideAttributes;
			}
			set
			{
				// Assigning replaces the whole set, including the attach and detach callbacks
				// bound in the constructor, and raises no change events.
				this._productOverrideAttributes = value;
			}
		}

		/// <summary>
		/// This link joins this row's DropShipID to DropShipType.TypeID.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_dropShipType", OtherKey="TypeID", ThisKey="DropShipID", Name="FK_productoverride_dropShipID_dropshiptype_typeID", IsForeignKey=true)]
		public DropShipType DropShipType
		{
			get
			{
				return this._dropShipType.Entity;
			}
			set
			{
				DropShipType previousValue = this._dropShipType.Entity;
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						// The reference is cleared before removal from the old type's
						// ProductOverrides, so a callback into this setter with null finds nothing
						// left to undo.
						this._dropShipType.Entity = null;
						previousValue.ProductOverrides.Remove(this);
					}
					this._dropShipType.Entity = value;
					if ((value != null))
					{
						value.ProductOverrides.Add(this);
						// The key is copied into the field directly, so DropShipID changes without
						// raising either event.
						this._dropShipID = value.TypeID;
					}
					else
					{
						// Clearing the link makes DropShipID null, not 0.
						this._dropShipID = default(Nullable<int>);
					}
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_product", OtherKey="ProductID", ThisKey="ProductID", Name="FK_productoverride_productID_product_productID", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._product.Entity;
			}
			set
			{
				Product previousValue = this._product.Entity;
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						this._product.Entity = null;
						previousValue.ProductOverrides.Remove(this);
					}
					this._product.Entity = value;
					if ((value != null))
					{
						value.ProductOverrides.Add(this);
						// Assigning a Product with ProductID 7 sets ProductID to 7 without raising
						// events; clearing the link instead sets 0, a value the required column
						// still accepts as non-null.
						this._productID = value.ProductID;
					}
					else
					{
						this._productID = default(int);
					}
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			// Copying the handler into a local means the null test and the call use the same
			// delegate, even if a handler is detached in between.
			System.ComponentModel.PropertyChangingEventHandler h = this.PropertyChanging;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler h = this.PropertyChanged;
			if ((h != null))
			{
				h(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// The set calls this when an attribute is added. It raises PropertyChanging for this
		/// override, then points the attribute's ProductOverride at this instance; no
		/// PropertyChanged follows.
		/// </summary>
		private void ProductOverrideAttributes_Attach(ProductOverrideAttribute entity)
		{
			this.SendPropertyChanging();
			entity.ProductOverride = this;
		}

		/// <summary>
		/// The set calls this on removal. It raises PropertyChanging for this override and sets the
		/// attribute's ProductOverride to null.
		/// </summary>
		private void ProductOverrideAttributes_Detach(ProductOverrideAttribute entity)
		{
			this.SendPropertyChanging();
			entity.ProductOverride = null;
		}
	}
}
