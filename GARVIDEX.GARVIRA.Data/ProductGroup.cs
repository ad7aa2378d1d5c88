/*
 * Maps one row of the garvira.productgroup table to an object whose column properties raise
 * PropertyChanging before a write and PropertyChanged after it, and only when the new value
 * differs from the stored one. Two Product references hang off the row. Product is keyed through
 * GroupID and Product1 through ProductID. Each of their setters keeps the matching collection on
 * the Product side in step and copies that product's ProductID into its own key field.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System;
	using System.ComponentModel;
	using DbLinq.Data.Linq;
	using System.Data.Linq.Mapping;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.productgroup")]
	public class ProductGroup : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging event from
		/// every ProductGroup, so listeners learn that a change is coming but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _groupID;

		/// <summary>
		/// The column is decimal(6,2): two decimal places, up to 9999.99 in either sign.
		/// </summary>
		private decimal _price;

		private int _productGroupID;
		
		private int _productID;

		private EntityRef<Product> _product;
		
		private EntityRef<Product> _product1;

		public ProductGroup()
		{

			// Both references start out holding no entity, so Product and Product1 return null
			// until they are assigned.
			this._product = default(EntityRef<Product>);
			this._product1 = default(EntityRef<Product>);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_groupID", Name="groupID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		public int GroupID
		{
			get
			{
				return this._groupID;
			}
			set
			{
				// Equal values skip the write and both events, so writing 5 over 5 raises nothing;
				// decimal equality ignores scale, so 1.50 over 1.5 is skipped too.
				if ((this._groupID != value))
				{
					this.SendPropertyChanging();
					this._groupID = value;
					this.SendPropertyChanged("GroupID");
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_price", Name="price", DbType="decimal(6,2)", AutoSync=AutoSync.Never, CanBeNull=false)]
		public decimal Price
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
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productGroupID", Name="productGroupID", DbType="int", IsPrimaryKey=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		public int ProductGroupID
		{
			get
			{
				return this._productGroupID;
			}
			set
			{
				if ((this._productGroupID != value))
				{
					this.SendPropertyChanging();
					this._productGroupID = value;
					this.SendPropertyChanged("ProductGroupID");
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

		/// <summary>
		/// This link joins this row's GroupID to the Product's ProductID, so assigning Product
		/// rewrites GroupID, not ProductID.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_product", OtherKey="ProductID", ThisKey="GroupID", Name="FK_productgroup_group", IsForeignKey=true)]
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
						// The reference is cleared before this row leaves the old product's
						// ProductGroups. If that removal calls back into this setter with null, it
						// finds the current value already null and does nothing.
						this._product.Entity = null;
						previousValue.ProductGroups.Remove(this);
					}
					this._product.Entity = value;
					if ((value != null))
					{
						value.ProductGroups.Add(this);
						// The key is written to the field directly, so GroupID changes without
						// PropertyChanging or PropertyChanged. For example, assigning a Product
						// whose ProductID is 42 makes GroupID 42.
						this._groupID = value.ProductID;
					}
					else
					{
						// With no product, the key falls back to 0.
						this._groupID = default(int);
					}
				}
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_product1", OtherKey="ProductID", ThisKey="ProductID", Name="FK_productgroup_product", IsForeignKey=true)]
		public Product Product1
		{
			get
			{
				return this._product1.Entity;
			}
			set
			{
				Product previousValue = this._product1.Entity;
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						this._product1.Entity = null;
						previousValue.ProductGroups1.Remove(this);
					}
					this._product1.Entity = value;
					if ((value != null))
					{
						// Same steps as Product, but the row joins ProductGroups1 and the
						// product's ID lands in ProductID.
						value.ProductGroups1.Add(this);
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
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Unlike the changing event, each changed event names the property in a freshly
				// built args object.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
