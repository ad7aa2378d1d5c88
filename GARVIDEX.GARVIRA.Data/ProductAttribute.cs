/*
 * Maps one row of garvira.productattribute, holding its own key, the ids of a product and an
 * attribute, and a text value. The Attribute and Product setters store the parent reference first
 * and then add this row to the parent's collection. That call reaches
 * Product.ProductAttributes_Attach, which assigns the same product back, and the equality check
 * turns that nested assignment into a no-op.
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
	/// Row of garvira.productattribute linking one Product to one Attribute with a text Value. Its
	/// Product reference and the product's ProductAttributes set are kept in step from both sides.
	/// </summary>
	[Table(Name="garvira.productattribute")]	
	public class ProductAttribute
		: INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Shared empty-name arguments, so PropertyChanging listeners are not told which property
		/// is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _attributeID;
		
		private int _productAttributeID;
		
		private int _productID;
		
		private string _value;

		private EntityRef<Attribute> _attribute = default(EntityRef<Attribute>);
		
		private EntityRef<Product> _product = default(EntityRef<Product>);
		
		/// <summary>
		/// Nothing to set up: the parent references start empty through their field initializers,
		/// and this class owns no child collections.
		/// </summary>
		public ProductAttribute()
		{
		}
		
		[Column(Storage="_attributeID", Name="attributeID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int AttributeID
		{
			get
			{
				return this._attributeID;
			}
			set
			{
				if ((this._attributeID != value))
				{
					this.SendPropertyChanging();
					this._attributeID = value;
					this.SendPropertyChanged("AttributeID");
				}
			}
		}
		
		/// <summary>
		/// Database-generated primary key; like every scalar here it is non-nullable, so a new
		/// instance holds 0 until a value is assigned or loaded.
		/// </summary>
		[Column(Storage="_productAttributeID", Name="productAttributeID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public int ProductAttributeID
		{
			get
			{
				return this._productAttributeID;
			}
			set
			{
				if ((this._productAttributeID != value))
				{
					this.SendPropertyChanging();
					this._productAttributeID = value;
					this.SendPropertyChanged("ProductAttributeID");
				}
			}
		}
		
		[Column(Storage="_productID", Name="productID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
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
		
		/// <summary>
		/// Non-nullable varchar(100); the setter stores whatever string it is given without
		/// checking length or null.
		/// </summary>
		[Column(Storage="_value", Name="value", DbType="varchar(100)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				if ((this._value != value))
				{
					this.SendPropertyChanging();
					this._value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}
		
		[Association(Storage="_attribute", OtherKey="AttributeID", ThisKey="AttributeID", Name="FK_productattribute_attribute", IsForeignKey=true)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public Attribute Attribute
		{
			get
			{
				return this._attribute.Entity;
			}
			set
			{
				Attribute previousValue = this._attribute.Entity;
				if ((_attribute.Entity != value))
				{
					if ((previousValue != null))
					{
						this._attribute.Entity = null;
						// Removing from the old attribute's collection happens after the reference
						// is cleared, so any callback that sets this property to null finds it
						// already null.
						previousValue.ProductAttributes.Remove(this);
					}
					this._attribute.Entity = value;
					if ((value != null))
					{
						value.ProductAttributes.Add(this);
						this._attributeID = value.AttributeID;
					}
					else
					{
						// The column is a non-nullable int, so clearing the reference sets
						// AttributeID to 0 rather than null.
						this._attributeID = default(int);
					}
				}
			}
		}
		
		[Association(Storage="_product", OtherKey="ProductID", ThisKey="ProductID", Name="FK_productattribute_product", IsForeignKey=true)]
		[System.Diagnostics.DebuggerNonUserCode()]
		public Product Product
		{
			get
			{
				return this._product.Entity;
			}
			set
			{
				Product previousValue = this._product.Entity;
				if ((_product.Entity != value))
				{
					if ((previousValue != null))
					{
						this._product.Entity = null;
						// Removal from the old product's set triggers ProductAttributes_Detach
						// there, which assigns null back to this property; since the reference is
						// already null, that nested call changes nothing.
						previousValue.ProductAttributes.Remove(this);
					}
					this._product.Entity = value;
					if ((value != null))
					{
						// Adding to the new product's set triggers ProductAttributes_Attach, which
						// assigns the same product here; because the reference was stored first,
						// the check finds them equal and stops.
						value.ProductAttributes.Add(this);
						// The key is copied directly, so no PropertyChanged events fire for
						// ProductID; a new Product whose ProductID is still 0 gives this row
						// ProductID 0.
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
				// Each notification creates new event arguments carrying the name of the property
				// that changed.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
