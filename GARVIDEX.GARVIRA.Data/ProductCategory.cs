/*
 * Represents a product category row that can nest under another category and own collections of
 * attributes, products, effective products and subcategories. The constructor builds each
 * collection with attach and detach callbacks. Adding an item to a collection points that item
 * back at this category, and removing it clears that reference. For subcategories, the back
 * reference is this class's own parent setter, which adds or removes the child in the parent's
 * collection and copies the parent's key into ParentCategoryID. Scalar setters raise
 * PropertyChanging before a write and PropertyChanged after it, and only when the new value
 * differs.
 */
using System;
using DbLinq.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Diagnostics;

namespace GARVIDEX.GARVIRA.Data
{
	/// <summary>
	/// Maps one row of garvira.productcategory. A category may point at a parent category and owns its
	/// attributes, products, effective products and child categories through EntitySets whose
	/// attach/detach callbacks keep both sides of each link in step.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.productcategory")]
	public class ProductCategory : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private backing fields

		private string _categoryDescription;
		private string _categoryName;
		private System.Nullable<int> _parentCategoryID;
		private int _productCategoryID;
		/// <summary>
		/// Holds the parent category; its Entity stays null until a parent is assigned through
		/// ParentCategoryIDProductCategory.
		/// </summary>
		private EntityRef<ProductCategory> _parentCategoryIDProductCategory = default(EntityRef<ProductCategory>);
		private EntitySet<CategoryAttribute> _categoryAttributes;
		private EntitySet<EffectiveProduct> _effectiveProducts;
		private EntitySet<ProductCategory> _productCategories;
		private EntitySet<Product> _products;
		#endregion

		#region Constructors

		public ProductCategory()
		{
			// Each set is given this instance's callbacks, so they run for every add and remove on
			// this category's collections.
			_categoryAttributes = new EntitySet<CategoryAttribute>(CategoryAttributes_Attach, CategoryAttributes_Detach);
			_effectiveProducts = new EntitySet<EffectiveProduct>(EffectiveProducts_Attach, EffectiveProducts_Detach);
			_productCategories = new EntitySet<ProductCategory>(ProductCategories_Attach, ProductCategories_Detach);
			_products = new EntitySet<Product>(Products_Attach, Products_Detach);
		}

		#endregion
		#region Column mappings

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_categoryDescription", Name="categoryDescription", DbType="varchar(1024)",  AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public string CategoryDescription
		{
			get
			{
				return _categoryDescription;
			}
			set
			{
				// String inequality compares by value, so assigning an equal string raises no
				// events.
				if ((_categoryDescription != value))
				{
					this.SendPropertyChanging();
					this._categoryDescription = value;
					this.SendPropertyChanged("CategoryDescription");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_categoryName", Name="categoryName", DbType="varchar(128)", IsPrimaryKey=false, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public string CategoryName
		{
			get
			{
				return _categoryName;
			}
			set
			{
				if ((_categoryName != value))
				{
					this.SendPropertyChanging();
					this._categoryName = value;
					this.SendPropertyChanged("CategoryName");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_parentCategoryID", Name="parentCategoryID", DbType="int", IsPrimaryKey=false, AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<int> ParentCategoryID
		{
			get
			{
				return _parentCategoryID;
			}
			set
			{
				// This is a lifted comparison on the nullable: null against null counts as equal,
				// while null against 5 counts as different and fires both events.
				if ((_parentCategoryID != value))
				{
					this.SendPropertyChanging();
					this._parentCategoryID = value;
					this.SendPropertyChanged("ParentCategoryID");
				}
			}
		}

		/// <summary>
		/// Primary key. The mapping does not mark it as generated by the database, so the value set
		/// here is the one mapped to the key column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategoryID", Name="productCategoryID", DbType="int", IsPrimaryKey=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public int ProductCategoryID
		{
			get
			{
				return _productCategoryID;
			}
			set
			{
				if ((_productCategoryID != value))
				{
					this.SendPropertyChanging();
					this._productCategoryID = value;
					this.SendPropertyChanged("ProductCategoryID");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_productcategory", Storage="_parentCategoryIDProductCategory", ThisKey="ParentCategoryID", OtherKey="ProductCategoryID", IsForeignKey=true)]
		[DebuggerNonUserCode]
		public ProductCategory ParentCategoryIDProductCategory
		{
			get
			{
				return this._parentCategoryIDProductCategory.Entity;
			}
			set
			{
				// The order of steps in this setter stops the two sides from recursing. Removing
				// this category from the old parent's collection runs that parent's detach
				// callback, which sets this property to null. Because Entity was cleared first,
				// that inner call sees null equal to null and returns. Likewise, the Add below
				// runs the attach callback, which assigns the same parent again and returns at
				// once because Entity already holds it.
				ProductCategory previousValue = this._parentCategoryIDProductCategory.Entity;

				if ((previousValue != value))
				{
					if ((previousValue != default(ProductCategory)))
					{
						this._parentCategoryIDProductCategory.Entity = default(ProductCategory);
						previousValue.ProductCategories.Remove(this);
					}
					this._parentCategoryIDProductCategory.Entity = value;
					if ((value != default(ProductCategory)))
					{
						value.ProductCategories.Add(this);
						// Writes the backing field directly, so no change events fire for
						// ParentCategoryID. For example, a parent with ProductCategoryID 7 gives
						// this row ParentCategoryID 7.
						this._parentCategoryID = value.ProductCategoryID;
					}
					else
					{
						// Removing the parent also sets the foreign key value to null.
						this._parentCategoryID = default(Nullable<int>);
					}
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_catattr_catid", Storage="_categoryAttributes", ThisKey="ProductCategoryID", OtherKey="CategoryID")]
		[DebuggerNonUserCode]
		public EntitySet<CategoryAttribute> CategoryAttributes
		{
			get
			{
				return this._categoryAttributes;
			}
			// Replaces the whole set; a set assigned here keeps whatever callbacks it was built
			// with, not the ones wired in the constructor.
			set
			{
				this._categoryAttributes = value;
			}
		}

		/// <summary>
		/// This is the other end of the FK_productcategory self-association: the categories whose
		/// ParentCategoryID equals this ProductCategoryID.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_productcategory", Storage="_productCategories", ThisKey="ProductCategoryID", OtherKey="ParentCategoryID")]
		[DebuggerNonUserCode]
		public EntitySet<ProductCategory> ProductCategories
		{
			get
			{
				return this._productCategories;
			}
			set
			{
				this._productCategories = value;
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_product_productcategory", Storage="_products", ThisKey="ProductCategoryID", OtherKey="ProductCategoryID")]
		[DebuggerNonUserCode]
		public EntitySet<Product> Products
		{
			get
			{
				return this._products;
			}
			set
			{
				this._products = value;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_effectiveproduct_productcategory", Storage="_effectiveProducts", ThisKey="ProductCategoryID", OtherKey="ProductCategoryID")]
		[DebuggerNonUserCode]
		public EntitySet<EffectiveProduct> EffectiveProducts
		{
			get
			{
				return this._effectiveProducts;
			}
			set
			{
				this._effectiveProducts = value;
			}
		}

		#endregion
		
		#region Changed handling

		#region INotifyPropertyChanging, INotifyPropertyChanged

		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		#region SendPropertyChanging
		/// <summary>
		/// Sends args with an empty property name, so listeners learn only that something on this
		/// object is about to change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		/// <summary>
		/// A single static instance serves every call on every object, since its content never
		/// varies.
		/// </summary>
		static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs("");

		#endregion
		#region SendPropertyChanged
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
		#endregion
		#region EntitySet CTIs

		/// <summary>
		/// Raises PropertyChanging on this category before pointing the attribute back at it; the
		/// detach callback below mirrors this by assigning null.
		/// </summary>
		private void CategoryAttributes_Attach(CategoryAttribute entity)
		{
			this.SendPropertyChanging();
			entity.ProductCategory = this;
		}

		private void CategoryAttributes_Detach(CategoryAttribute entity)
		{
			this.SendPropertyChanging();
			entity.ProductCategory = null;
		}

		private void EffectiveProducts_Attach(EffectiveProduct entity)
		{
			this.SendPropertyChanging();
			entity.ProductCategory = this;
		}

		private void EffectiveProducts_Detach(EffectiveProduct entity)
		{
			this.SendPropertyChanging();
			entity.ProductCategory = null;
		}

		/// <summary>
		/// Runs when a category is added as a child. Assigning the parent reference goes through
		/// the setter above, which sets the child's ParentCategoryID to this category's key.
		/// </summary>
		private void ProductCategories_Attach(ProductCategory entity)
		{
			this.SendPropertyChanging();
			entity.ParentCategoryIDProductCategory = this;
		}

		/// <summary>
		/// When this is reached from the parent setter, the child's Entity is already null, so the
		/// assignment returns without further work.
		/// </summary>
		private void ProductCategories_Detach(ProductCategory entity)
		{
			this.SendPropertyChanging();
			entity.ParentCategoryIDProductCategory = null;
		}

		/// <summary>
		/// Products and effective products follow the same pattern: raise PropertyChanging here,
		/// then set the item's ProductCategory to this category, or to null on detach.
		/// </summary>
		private void Products_Attach(Product entity)
		{
			this.SendPropertyChanging();
			entity.ProductCategory = this;
		}

		private void Products_Detach(Product entity)
		{
			this.SendPropertyChanging();
			entity.ProductCategory = null;
		}
		#endregion
	}
}
#pragma warning restore 1591
