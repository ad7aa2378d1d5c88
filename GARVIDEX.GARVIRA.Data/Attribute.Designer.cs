namespace GARVIDEX.GARVIRA.Data
{
	using DbLinq.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.attribute")]
	public class Attribute : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs("");
		
		private int _attributeID;
		
		private string _attributeName;
		
		private EntitySet<CategoryAttribute> _categoryAttributes;
		
		private EntitySet<ProductOverrideAttribute> _productOverrideAttributes;
		
		private EntitySet<ProductAttribute> _productAttributes;
		
		public Attribute()
		{
			this._categoryAttributes = new EntitySet<CategoryAttribute>(new Action<CategoryAttribute>(this.CategoryAttributes_Attach), new Action<CategoryAttribute>(this.CategoryAttributes_Detach));
			this._productOverrideAttributes = new EntitySet<ProductOverrideAttribute>(new Action<ProductOverrideAttribute>(this.ProductOverrideAttributes_Attach), new Action<ProductOverrideAttribute>(this.ProductOverrideAttributes_Detach));
			this._productAttributes = new EntitySet<ProductAttribute>(new Action<ProductAttribute>(this.ProductAttributes_Attach), new Action<ProductAttribute>(this.ProductAttributes_Detach));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_attributeID", Name="attributeID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCode()]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_attributeName", Name="attributeName", DbType="varchar(100)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCode()]
		public string AttributeName
		{
			get
			{
				return this._attributeName;
			}
			set
			{
				if ((this._attributeName != value))
				{
					this.SendPropertyChanging();
					this._attributeName = value;
					this.SendPropertyChanged("AttributeName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_categoryAttributes", OtherKey="AttributeID", ThisKey="AttributeID", Name="FK_catattr_attrid")]
		[global::System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<CategoryAttribute> CategoryAttributes
		{
			get
			{
				return this._categoryAttributes;
			}
			set
			{
				this._categoryAttributes = value;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_productOverrideAttributes", OtherKey="AttributeID", ThisKey="AttributeID", Name="FK_poaid_attrid")]
		[global::System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<ProductOverrideAttribute> ProductOverrideAttributes
		{
			get
			{
				return this._productOverrideAttributes;
			}
			set
			{
				this._productOverrideAttributes = value;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_productAttributes", OtherKey="AttributeID", ThisKey="AttributeID", Name="FK_productattribute_attribute")]
		[global::System.Diagnostics.DebuggerNonUserCode()]
		public EntitySet<ProductAttribute> ProductAttributes
		{
			get
			{
				return this._productAttributes;
			}
			set
			{
				this._productAttributes = value;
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
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void CategoryAttributes_Attach(CategoryAttribute entity)
		{
			this.SendPropertyChanging();
			entity.Attribute = this;
		}
		
		private void CategoryAttributes_Detach(CategoryAttribute entity)
		{
			this.SendPropertyChanging();
			entity.Attribute = null;
		}
		
		private void ProductOverrideAttributes_Attach(ProductOverrideAttribute entity)
		{
			this.SendPropertyChanging();
			entity.Attribute = this;
		}
		
		private void ProductOverrideAttributes_Detach(ProductOverrideAttribute entity)
		{
			this.SendPropertyChanging();
			entity.Attribute = null;
		}
		
		private void ProductAttributes_Attach(ProductAttribute entity)
		{
			this.SendPropertyChanging();
			entity.Attribute = this;
		}
		
		private void ProductAttributes_Detach(ProductAttribute entity)
		{
			this.SendPropertyChanging();
			entity.Attribute = null;
		}
    }
}
