/*
 * Maps one shipment to a row of garvira.shiporder: recipient, address and contact fields, shipping
 * method and amount, a cancellation flag and a database-generated key. Every column setter follows
 * the same pattern. It compares the old and new values, and only when they differ does it raise
 * PropertyChanging with a shared empty-name args object, store the value, then raise
 * PropertyChanged with the property's name. The sale lines that use the shipment sit in an
 * EntitySet built in the constructor with this class's attach and detach methods. Those methods
 * route each addition or removal through SalesTransactionDetail.ShipOrder, so the line's reference
 * and ShipOrderID follow the set.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System;
	
	/// <summary>
	/// One row of garvira.shiporder: the recipient, address and shipping choice shared by the sale
	/// lines in SalesTransactionDetails.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.shiporder")]
	public class ShipOrder : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs("");
		
		private string _address1;
		
		private string _address2;
		
		private string _city;
		
		private string _email;
		
		private bool _isCancelled;
		
		private string _name;
		
		private string _phone;
		
		private string _shipMethod;
		
		private int _shipOrderID;
		
		private global::System.Nullable<decimal> _shippingAmount;
		
		private string _shipToken;
		
		private string _state;
		
		private string _zip;
		
		/// <summary>
		/// Other side of FK_std_shiporderid; built in the constructor and replaceable through the
		/// property setter.
		/// </summary>
		private global::DbLinq.Data.Linq.EntitySet<SalesTransactionDetail> _salesTransactionDetails;
		
		#pragma warning disable 0067
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		#pragma warning restore 0067
		
		#pragma warning disable 0067
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		#pragma warning restore 0067
		
		public ShipOrder()
		{
			// The two methods are passed as the set's add and remove callbacks; binding them here
			// ties the set to this instance.
			this._salesTransactionDetails = new global::DbLinq.Data.Linq.EntitySet<SalesTransactionDetail>(this.attach_SalesTransactionDetails, this.detach_SalesTransactionDetails);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_address1", Name="address1", DbType="varchar(200)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string Address1
		{
			get
			{
				return this._address1;
			}
			set
			{
				// Assigning an equal string leaves the row untouched; null compared with a
				// non-null string counts as a change.
				if ((this._address1 != value))
				{
					this.SendPropertyChanging();
					this._address1 = value;
					this.SendPropertyChanged("Address1");
				}
			}
		}
		
		/// <summary>
		/// Unlike Address1, this column is mapped without CanBeNull=false, so the mapping allows
		/// NULL here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_address2", Name="address2", DbType="varchar(200)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string Address2
		{
			get
			{
				return this._address2;
			}
			set
			{
				if ((this._address2 != value))
				{
					this.SendPropertyChanging();
					this._address2 = value;
					this.SendPropertyChanged("Address2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_city", Name="city", DbType="varchar(200)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string City
		{
			get
			{
				return this._city;
			}
			set
			{
				if ((this._city != value))
				{
					this.SendPropertyChanging();
					this._city = value;
					this.SendPropertyChanged("City");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_email", Name="email", DbType="varchar(200)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string Email
		{
			get
			{
				return this._email;
			}
			set
			{
				if ((this._email != value))
				{
					this.SendPropertyChanging();
					this._email = value;
					this.SendPropertyChanged("Email");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isCancelled", Name="isCancelled", DbType="tinyint(1)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool IsCancelled
		{
			get
			{
				return this._isCancelled;
			}
			set
			{
				if ((this._isCancelled != value))
				{
					this.SendPropertyChanging();
					this._isCancelled = value;
					this.SendPropertyChanged("IsCancelled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_name", Name="name", DbType="varchar(200)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if ((this._name != value))
				{
					this.SendPropertyChanging();
					this._name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_phone", Name="phone", DbType="varchar(30)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string Phone
		{
			get
			{
				return this._phone;
			}
			set
			{
				if ((this._phone != value))
				{
					this.SendPropertyChanging();
					this._phone = value;
					this.SendPropertyChanged("Phone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_shipMethod", Name="shipMethod", DbType="varchar(255)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ShipMethod
		{
			get
			{
				return this._shipMethod;
			}
			set
			{
				if ((this._shipMethod != value))
				{
					this.SendPropertyChanging();
					this._shipMethod = value;
					this.SendPropertyChanged("ShipMethod");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_shipOrderID", Name="shipOrderID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int ShipOrderID
		{
			get
			{
				return this._shipOrderID;
			}
			set
			{
				// The mapping marks this key as database-generated. Sale lines copy it when
				// ShipOrder is assigned to them, so a line attached while this is still 0 carries
				// 0.
				if ((this._shipOrderID != value))
				{
					this.SendPropertyChanging();
					this._shipOrderID = value;
					this.SendPropertyChanged("ShipOrderID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_shippingAmount", Name="shippingAmount", DbType="decimal(19,5)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Nullable<decimal> ShippingAmount
		{
			get
			{
				return this._shippingAmount;
			}
			set
			{
				// Lifted decimal? comparison: null against null is equal and null against 0
				// differs. 5.0 against 5.00 is equal, so no events fire.
				if ((this._shippingAmount != value))
				{
					this.SendPropertyChanging();
					this._shippingAmount = value;
					this.SendPropertyChanged("ShippingAmount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_shipToken", Name="shipToken", DbType="varchar(255)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ShipToken
		{
			get
			{
				return this._shipToken;
			}
			set
			{
				if ((this._shipToken != value))
				{
					this.SendPropertyChanging();
					this._shipToken = value;
					this.SendPropertyChanged("ShipToken");
				}
			}
		}
		
		/// <summary>
		/// The mapping limits this column to two characters and Zip to ten; the setters neither
		/// shorten the value nor check its length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_state", Name="state", DbType="varchar(2)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string State
		{
			get
			{
				return this._state;
			}
			set
			{
				if ((this._state != value))
				{
					this.SendPropertyChanging();
					this._state = value;
					this.SendPropertyChanged("State");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_zip", Name="zip", DbType="varchar(10)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string Zip
		{
			get
			{
				return this._zip;
			}
			set
			{
				if ((this._zip != value))
				{
					this.SendPropertyChanging();
					this._zip = value;
					this.SendPropertyChanged("Zip");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_salesTransactionDetails", OtherKey="ShipOrderID", ThisKey="ShipOrderID", Name="FK_std_shiporderid")]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::DbLinq.Data.Linq.EntitySet<SalesTransactionDetail> SalesTransactionDetails
		{
			get
			{
				return this._salesTransactionDetails;
			}
			set
			{
				// The set is stored as given; its add and remove callbacks are whatever it was
				// built with, not necessarily this instance's methods.
				this._salesTransactionDetails = value;
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			// Also called from the attach and detach callbacks, so adding or removing a sale line
			// announces a change on this order too.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_SalesTransactionDetails(SalesTransactionDetail entity)
		{
			// Announces the change on this order first. It then hands the line to its ShipOrder
			// setter, which takes the line out of any previous order's set, stores this order and
			// copies ShipOrderID into the line.
			this.SendPropertyChanging();
			entity.ShipOrder = this;
		}
		
		private void detach_SalesTransactionDetails(SalesTransactionDetail entity)
		{
			this.SendPropertyChanging();
			// Runs the line's ShipOrder setter with null, which sets the line's ShipOrderID to
			// null; if the line already points at no order, the setter does nothing.
			entity.ShipOrder = null;
		}
	}
}
