/*
 * Maps one row of the garvira.categoryattribute table for DbLinq, linking a product category to an
 * attribute with a string value. Each setter does nothing when the new value equals the old one.
 * Otherwise it raises PropertyChanging, stores the value and then raises PropertyChanged. The
 * Attribute and ProductCategory setters also keep the other side's CategoryAttributes collection
 * in step and copy the related entity's key into the matching foreign-key field.
 */
using System;
using DbLinq.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Diagnostics;

namespace GARVIDEX.GARVIRA.Data
{
	[Table(Name="garvira.categoryattribute")]
	public class CategoryAttribute : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _attributeID;
		
		private int _categoryAttributeID;
		
		private int _categoryID;
		
		private string _value;
		
		/// <summary>
		/// Holds the linked Attribute; the default EntityRef starts with no entity assigned.
		/// </summary>
		private EntityRef<Attribute> _attribute = default(EntityRef<Attribute>);

		private EntityRef<ProductCategory> _productCategory = default(EntityRef<ProductCategory>);

		public CategoryAttribute()
		{
		}

		[DebuggerNonUserCode()]
		[Column(Storage="_attributeID", Name="attributeID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		public int AttributeID
		{
      get
      {
        return this._attributeID;
      }
      set
      {
        // Assigning the current value again raises no events.
        if ((this._attributeID != value))
        {
          this.SendPropertyChanging();
          this._attributeID = value;
          this.SendPropertyChanged("AttributeID");
        }
      }
		}

		/// <summary>
		/// The primary key is marked as generated by the database, so a new row's value comes from
		/// the insert, not from this setter.
		/// </summary>
		[Column(Storage="_categoryAttributeID", Name="categoryAttributeID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public int CategoryAttributeID
		{
      get
      {
        return this._categoryAttributeID;
      }
      set
      {
        if ((this._categoryAttributeID != value))
        {
          this.SendPropertyChanging();
          this._categoryAttributeID = value;
          this.SendPropertyChanged("CategoryAttributeID");
        }
      }
		}

		[Column(Storage="_categoryID", Name="categoryID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public int CategoryID
		{
      get
      {
        return this._categoryID;
      }
      set
      {
        if ((this._categoryID != value))
        {
          this.SendPropertyChanging();
          this._categoryID = value;
          this.SendPropertyChanged("CategoryID");
        }
      }
		}

		/// <summary>
		/// The column is mapped as non-null varchar(254).
		/// </summary>
		[Column(Storage="_value", Name="value", DbType="varchar(254)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public string Value
		{
      get
      {
        return this._value;
      }
      set
      {
        // For strings this != compares contents, so an equal but separate string raises no events.
        if ((this._value != value))
        {
          this.SendPropertyChanging();
          this._value = value;
          this.SendPropertyChanged("Value");
        }
      }
		}

		[Association(Storage="_attribute", OtherKey="AttributeID", ThisKey="AttributeID", Name="FK_catattr_attrid", IsForeignKey=true)]
		[DebuggerNonUserCode()]
		public Attribute Attribute
		{
      get
      {
        return this._attribute.Entity;
      }
      set
      {
        Attribute previousValue = this._attribute.Entity;
        // The comparison is by reference, so only assigning a different Attribute instance starts
        // the relinking.
        if ((previousValue != value))
        {
          this.SendPropertyChanging();
          // Relinking runs in a fixed order: clear the old reference, leave the old attribute's
          // collection, set the new reference, join its collection, then sync the key. For
          // example, moving from an attribute with ID 3 to one with ID 7 takes this row out of the
          // first attribute's CategoryAttributes, adds it to the second's, and leaves _attributeID
          // at 7.
          if ((previousValue != null))
          {
            this._attribute.Entity = null;
            previousValue.CategoryAttributes.Remove(this);
          }
          this._attribute.Entity = value;
          if ((value != null))
          {
            value.CategoryAttributes.Add(this);
            // The key is written straight to the field; the change is announced as Attribute.
            this._attributeID = value.AttributeID;
          }
          else
          {
            // Setting the reference to null resets the key to 0.
            this._attributeID = default(int);
          }
          this.SendPropertyChanged("Attribute");
        }
      }
		}

		/// <summary>
		/// The local CategoryID is matched against ProductCategoryID on the category side.
		/// </summary>
		[Association(Storage="_productCategory", OtherKey="ProductCategoryID", ThisKey="CategoryID", Name="FK_catattr_catid", IsForeignKey=true)]
		[DebuggerNonUserCode()]
		public ProductCategory ProductCategory
		{
      get
      {
        return this._productCategory.Entity;
      }
      set
      {
        ProductCategory previousValue = this._productCategory.Entity;
        if ((previousValue != value))
        {
          this.SendPropertyChanging();
          if ((previousValue != null))
          {
            this._productCategory.Entity = null;
            previousValue.CategoryAttributes.Remove(this);
          }
          this._productCategory.Entity = value;
          if ((value != null))
          {
            value.CategoryAttributes.Add(this);
            // CategoryID takes the category's ProductCategoryID; the change is announced as
            // ProductCategory.
            this._categoryID = value.ProductCategoryID;
          }
          else
          {
            this._categoryID = default(int);
          }
          this.SendPropertyChanged("ProductCategory");
        }
      }
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void SendPropertyChanging()
		{
			// The handler is copied to a local so that it cannot become null between the check and
			// the call.
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				// All changing notifications share one argument object with an empty property
				// name, so listeners are not told which property is about to change.
				handler(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				// Unlike the changing event, each changed notification carries the property's
				// name.
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
