/*
 * Holds one row of the garvira.coil table as a LINQ to SQL entity, with each property's Column
 * attribute naming its column, database type and nullability. Every setter follows the same order:
 * it returns early if the new value equals the stored one, otherwise it raises PropertyChanging,
 * writes the backing field, then raises PropertyChanged with the property's name. A data context
 * listening to these events can therefore see the row before it is altered and learn which column
 * changed afterwards.
 */
#pragma warning disable 1591

namespace GARVIDEX.GARVIRA.Data
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using System.Linq.Expressions;
	using System;
	using System.ComponentModel;


	/// <summary>
	/// Maps this class to the garvira.coil table. The property-change events let the LINQ data context
	/// track which rows were edited.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.coil")]
	public class Coil : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance is reused for every PropertyChanging event, so listeners always
		/// receive an empty property name and cannot tell which column is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _capacity;
		
		private int _coilID;
		
		private string _coilNumber;
		
		private int _machineID;
		
		private int _productID;
		
		private string _selection;
		
		private System.Nullable<System.DateTime> _spoiledAsOf;
		
		private int _userID;
		
		public Coil()
		{
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_capacity", Name="capacity", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		public int Capacity
		{
			get
			{
				return this._capacity;
			}
			set
			{
				// Assigning the value already stored raises no events, so the row is not reported
				// as changed.
				if ((this._capacity != value))
				{
					// This is raised before the field is written, so a listener can still read the
					// old value.
					this.SendPropertyChanging();
					this._capacity = value;
					this.SendPropertyChanged("Capacity");
				}
			}
		}

        /// <summary>
        /// The database supplies this key on insert (IsDbGenerated).
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_coilID", Name = "coilID", DbType = "int", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.Never, CanBeNull = false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int CoilID
		{
			get
			{
				return this._coilID;
			}
			set
			{
				if ((this._coilID != value))
				{
					this.SendPropertyChanging();
					this._coilID = value;
					this.SendPropertyChanged("CoilID");
				}
			}
		}
		
		/// <summary>
		/// The column is varchar(3) and non-null, but the setter checks neither length nor null, so
		/// those limits are enforced only by the database.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_coilNumber", Name="coilNumber", DbType="varchar(3)", AutoSync=AutoSync.Never, CanBeNull=false)]
		public string CoilNumber
		{
			get
			{
				return this._coilNumber;
			}
			set
			{
				if ((this._coilNumber != value))
				{
					this.SendPropertyChanging();
					this._coilNumber = value;
					this.SendPropertyChanged("CoilNumber");
				}
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_machineID", Name="machineID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		public int MachineID
		{
			get
			{
				return this._machineID;
			}
			set
			{
				if ((this._machineID != value))
				{
					this.SendPropertyChanging();
					this._machineID = value;
					this.SendPropertyChanged("MachineID");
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
		/// This attribute leaves out CanBeNull=false, so null is allowed here and is stored as a
		/// database NULL.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_selection", Name="selection", DbType="varchar(5)", AutoSync=AutoSync.Never)]
		public string Selection
		{
			get
			{
				return this._selection;
			}
			set
			{
				if ((this._selection != value))
				{
					this.SendPropertyChanging();
					this._selection = value;
					this.SendPropertyChanged("Selection");
				}
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_spoiledAsOf", Name="spoiledAsOf", DbType="datetime", AutoSync=AutoSync.Never)]
		public System.Nullable<System.DateTime> SpoiledAsOf
		{
			get
			{
				return this._spoiledAsOf;
			}
			set
			{
				// The comparison is lifted to nullables: null against null counts as equal, so
				// clearing an already empty date raises nothing, while null against any date
				// counts as a change.
				if ((this._spoiledAsOf != value))
				{
					this.SendPropertyChanging();
					this._spoiledAsOf = value;
					this.SendPropertyChanged("SpoiledAsOf");
				}
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_userID", Name="userID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		public int UserID
		{
			get
			{
				return this._userID;
			}
			set
			{
				if ((this._userID != value))
				{
					this.SendPropertyChanging();
					this._userID = value;
					this.SendPropertyChanged("UserID");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// With no subscribers, as on an entity not attached to a data context, the setter just
			// stores the value.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new argument object carries the caller's property name, for example "UserID"
				// from the UserID setter.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
