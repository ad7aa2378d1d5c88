/*
 * Maps a standalone product category row holding only an ID, a name and a description, with no
 * links to other tables. Each setter raises PropertyChanging before the write and PropertyChanged
 * with the property's name after it, and only when the value actually changes.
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
	/// Maps one row of garvira.productcategory1, a flat table with only an ID, a name and a description
	/// and no associations.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.productcategory1")]
	public class ProductCategory1 : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private backing fields

		/// <summary>
		/// Backing store for a nullable description column of up to 2048 characters.
		/// </summary>
		private string _productCategory1Description;
		private int _productCategory1id;
		private string _productCategory1Name;
		#endregion

		#region Constructors

		public ProductCategory1()
		{
		}

		#endregion
		#region Column mappings

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory1Description", Name="ProductCategory1Description", DbType="varchar(2048)",  AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public string ProductCategory1Description
		{
			get
			{
				return _productCategory1Description;
			}
			set
			{
				// Strings compare by value here, so reassigning identical text raises no events.
				if ((_productCategory1Description != value))
				{
					this.SendPropertyChanging();
					this._productCategory1Description = value;
					this.SendPropertyChanged("ProductCategory1Description");
				}
			}
		}

		/// <summary>
		/// The database generates this key on insert, and CanBeNull=false marks the column as never
		/// null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory1id", Name="ProductCategory1ID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public int ProductCategory1id
		{
			get
			{
				return _productCategory1id;
			}
			set
			{
				if ((_productCategory1id != value))
				{
					this.SendPropertyChanging();
					this._productCategory1id = value;
					this.SendPropertyChanged("ProductCategory1id");
				}
			}
		}

		/// <summary>
		/// The name column is capped at 64 characters and may not be null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productCategory1Name", Name="ProductCategory1Name", DbType="varchar(64)", IsPrimaryKey=false, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public string ProductCategory1Name
		{
			get
			{
				return _productCategory1Name;
			}
			set
			{
				if ((_productCategory1Name != value))
				{
					this.SendPropertyChanging();
					this._productCategory1Name = value;
					this.SendPropertyChanged("ProductCategory1Name");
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
		/// Listeners receive the shared empty-name args, so this event alone does not tell them
		/// which property will change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		/// <summary>
		/// Static, so every ProductCategory1 object shares this one args instance.
		/// </summary>
		static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs("");

		#endregion
		#region SendPropertyChanged
		/// <summary>
		/// Builds fresh args on each call, carrying the name the setter passed in.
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
