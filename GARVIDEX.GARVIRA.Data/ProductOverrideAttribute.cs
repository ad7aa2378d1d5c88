/*
 * Maps rows of the garvira.productoverrideattribute table to objects for DbLinq. Each row holds a
 * database-generated int key, two int foreign keys and a string of up to 254 characters. Every
 * scalar setter writes only when the new value differs, and it raises PropertyChanging before the
 * write and PropertyChanged after it, so change tracking sees real edits only. The two association
 * properties keep both sides in step: assigning a parent takes this row out of the old parent's
 * ProductOverrideAttributes, puts it into the new one's, and copies the parent's key into the
 * matching ID field.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Diagnostics;

using DbLinq.Data.Linq;
using DbLinq.Vendor;
namespace GARVIDEX.GARVIRA.Data
{
	[Table(Name="garvira.productoverrideattribute")]
	public class ProductOverrideAttribute : INotifyPropertyChanging, INotifyPropertyChanged
	{

		public ProductOverrideAttribute()
		{
		}
		
		private int _attributeID;
		
		private int _productOverrideAttributeID;
		private int _productOverrideID;
		
		private string _value;
		
		private EntityRef<Attribute> _attribute;
		
		private EntityRef<ProductOverride> _productOverride;
		
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises the event with one shared argument object whose property name is empty, so
		/// listeners learn that a change is coming but not which property.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if (PropertyChanging != null) 
				PropertyChanging(this, emptyChangingEventArgs);
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((PropertyChanged != null))
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_attributeID", Name="attributeID", DbType="int", IsPrimaryKey=false, IsDbGenerated=false, AutoSync = AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public int AttributeID
		{
			get
			{
				return _attributeID;
			}
			set
			{
				if ((_attributeID != value))
				{
					SendPropertyChanging();
					this._attributeID = value;
					SendPropertyChanged("AttributeID");
				}
			}
		}
		
		/// <summary>
		/// Static, so a single instance is created and reused by every entity and every change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key that the database assigns on insert, so new objects usually leave it at 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productOverrideAttributeID", Name="productOverrideAttributeID", IsPrimaryKey=true, IsDbGenerated=true, DbType="int", AutoSync = AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public int  ProductOverrideAttributeID
		{
			get
			{
				return this._productOverrideAttributeID;
			}
			set
			{
				if ((this._productOverrideAttributeID != value))
				{
					SendPropertyChanging();
					this._productOverrideAttributeID = value;
					SendPropertyChanged("ProductOverrideAttributeID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productOverrideID", Name="productOverrideID", IsPrimaryKey=false, IsDbGenerated=false, DbType="int", AutoSync = AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public int  ProductOverrideID {
			get {
				return this._productOverrideID;
			}
			set {
				if ((this._productOverrideID != value)) {
					SendPropertyChanging();
					this._productOverrideID = value;
					SendPropertyChanged("ProductOverrideID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_value", Name="value", DbType="varchar(254)", AutoSync = AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode()]
		public string  Value {
			get {
				return this._value;
			}
			set {
				// String != compares contents, so assigning an equal string raises no events.
				if ((this._value != value))
				{
					SendPropertyChanging();
					this._value = value;
					SendPropertyChanged("Value");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_attribute", OtherKey="AttributeID", ThisKey="AttributeID", IsForeignKey = true, Name = "FK_poaid_attrid")]
		[DebuggerNonUserCode()]
		public Attribute  Attribute {
			get {
				return this._attribute.Entity;
			}
			set {
				// Assigning the current parent again does nothing, which stops repeated Add calls
				// on the parent's collection.
				if ((this._attribute.Entity != value)) {
					if ((this._attribute.Entity != null)) {
						Attribute previousValue = this._attribute.Entity;
						// The link is cleared before Remove runs, so any code reached through
						// Remove that reads Attribute already sees no parent.
						this._attribute.Entity = null;
						previousValue.ProductOverrideAttributes.Remove(this);
					}
					this._attribute.Entity = value;
					if ((value != null)) {
						value.ProductOverrideAttributes.Add(this);
						// The key field is written directly rather than through AttributeID, so no
						// change events fire for it. For example, assigning an Attribute whose
						// AttributeID is 7 sets _attributeID to 7.
						this._attributeID = value.AttributeID;
					}
					else {
						// Assigning null resets the foreign key to 0.
						this._attributeID = default(int);
					}
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_productOverride", OtherKey="ProductOverrideID", ThisKey="ProductOverrideID", IsForeignKey = true, Name = "FK_poaid_poid")]
		[DebuggerNonUserCode()]
		public ProductOverride  ProductOverride {
			get {
				return this._productOverride.Entity;
			}
			set {
				// Same flow as Attribute: detach from the old ProductOverride, attach to the new
				// one, then copy its ProductOverrideID, or 0 for null, into _productOverrideID
				// without raising events.
				if ((this._productOverride.Entity != value)) {
					if ((this._productOverride.Entity != null)) {
						ProductOverride previousValue = this._productOverride.Entity;
						this._productOverride.Entity = null;
						previousValue.ProductOverrideAttributes.Remove(this);
					}
					this._productOverride.Entity = value;
					if ((value != null)) {
						value.ProductOverrideAttributes.Add(this);
						this._productOverrideID = value.ProductOverrideID;
					} else {
						this._productOverrideID = default(int);
					}
				}
			}
		}
	}
}
