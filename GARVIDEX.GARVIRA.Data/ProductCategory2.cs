/*
 * Maps a standalone product category row with an ID, a name and a description and no associations.
 * Every setter compares before writing, and when the value differs it raises PropertyChanging,
 * stores the value, then raises PropertyChanged naming the property.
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
	/// Maps one row of garvira.productcategory2, a flat table with only an ID, a name and a description
	/// and no associations.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.productcategory2")]
	public class ProductCategory2 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private backing fields

		/// <summary>
		/// Backing store for the description, a nullable column of up to 2048 characters.
		/// </summary>
		private string _productCategory2Description;
		private int _productCategory2Id;
		private string _productCategory2Name;
		#endregion

		#region Constructors

		public ProductCategory2()
		{
		}

		#endregion
		#region Column mappings

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory2Description", Name="ProductCategory2Description", DbType="varchar(2048)",  AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public string ProductCategory2Description
		{
			get
			{
				return _productCategory2Description;
			}
			set
			{
				// A value comparison on strings, so writing the same text twice fires events only
				// the first time.
				if ((_productCategory2Description != value))
				{
					this.SendPropertyChanging();
					this._productCategory2Description = value;
					this.SendPropertyChanged("ProductCategory2Description");
				}
			}
		}

		/// <summary>
		/// The key is generated by the database on insert, and the column is mapped as not
		/// nullable.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory2Id", Name="ProductCategory2ID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public int ProductCategory2Id
		{
			get
			{
				return _productCategory2Id;
			}
			set
			{
				if ((_productCategory2Id != value))
				{
					this.SendPropertyChanging();
					this._productCategory2Id = value;
					this.SendPropertyChanged("ProductCategory2Id");
				}
			}
		}

		/// <summary>
		/// The name is limited to 64 characters and mapped as a non-null column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory2Name", Name="ProductCategory2Name", DbType="varchar(64)", IsPrimaryKey=false, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public string ProductCategory2Name
		{
			get
			{
				return _productCategory2Name;
			}
			set
			{
				if ((_productCategory2Name != value))
				{
					this.SendPropertyChanging();
					this._productCategory2Name = value;
					this.SendPropertyChanged("ProductCategory2Name");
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
		/// Raised before any field changes, with an empty property name taken from the shared
		/// static args.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		/// <summary>
		/// Created once for the whole type, since the args never carry a property name.
		/// </summary>
		static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs("");

		#endregion
		#region SendPropertyChanged
		/// <summary>
		/// Allocates new args per call so the name of the property that changed reaches listeners.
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
