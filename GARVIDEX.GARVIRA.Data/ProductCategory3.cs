/*
 * Maps a standalone product category row with an ID, a name and a description and no associations.
 * Setters skip the write when the value is unchanged; otherwise they raise PropertyChanging, store
 * the value and raise PropertyChanged with the property's name.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Diagnostics;

namespace GARVIDEX.GARVIRA.Data
{
	/// <summary>
	/// Maps one row of garvira.productcategory3, a flat table with only an ID, a name and a description
	/// and no associations.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.productcategory3")]
	public class ProductCategory3 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private backing fields

		/// <summary>
		/// Description column, nullable, up to 2048 characters.
		/// </summary>
		private string _productCategory3Description;
		private int _productCategory3Id;
		private string _productCategory3Name;
		#endregion

		#region Constructors

		public ProductCategory3()
		{
		}

		#endregion
		#region Column mappings

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory3Description", Name="ProductCategory3Description", DbType="varchar(2048)",  AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public string ProductCategory3Description
		{
			get
			{
				return _productCategory3Description;
			}
			set
			{
				// Compares string contents, so an equal value leaves the field and both events
				// untouched.
				if ((_productCategory3Description != value))
				{
					this.SendPropertyChanging();
					this._productCategory3Description = value;
					this.SendPropertyChanged("ProductCategory3Description");
				}
			}
		}

		/// <summary>
		/// Primary key not marked as generated by the database, so the ID assigned here is the
		/// value mapped to the key column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory3Id", Name="ProductCategory3ID", DbType="int", IsPrimaryKey=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public int ProductCategory3Id
		{
			get
			{
				return _productCategory3Id;
			}
			set
			{
				if ((_productCategory3Id != value))
				{
					this.SendPropertyChanging();
					this._productCategory3Id = value;
					this.SendPropertyChanged("ProductCategory3Id");
				}
			}
		}

		/// <summary>
		/// Unlike the name columns of ProductCategory1 and ProductCategory2, this mapping does not
		/// set CanBeNull=false; the name is capped at 64 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory3Name", Name="ProductCategory3Name", DbType="varchar(64)", IsPrimaryKey=false, AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public string ProductCategory3Name
		{
			get
			{
				return _productCategory3Name;
			}
			set
			{
				if ((_productCategory3Name != value))
				{
					this.SendPropertyChanging();
					this._productCategory3Name = value;
					this.SendPropertyChanged("ProductCategory3Name");
				}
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
		/// Notifies listeners before a change, passing the shared args with an empty property name.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		/// <summary>
		/// One static args object serves every ProductCategory3 instance.
		/// </summary>
		static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs("");

		#endregion
		#region SendPropertyChanged
		/// <summary>
		/// Passes fresh args naming the property the setter just wrote.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
		#endregion
	}
}
#pragma warning restore 1591
