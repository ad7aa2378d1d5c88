/*
 * Maps one sale line to a row of garvira.salestransactiondetail through DbLinq mapping attributes,
 * and reports edits through the two change-notification events. Each column setter compares the
 * old and new values. Only when they differ does it raise PropertyChanging, store the value and
 * raise PropertyChanged with the property's name. Once the Product, SalesTransaction or ShipOrder
 * reference is loaded or assigned, the matching key setter throws, so the key can then only move
 * through the reference setter. Each reference setter takes this line out of the old parent's
 * SalesTransactionDetails, puts it into the new parent's, and copies the new parent's key into the
 * field.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System;
	
	/// <summary>
	/// One row of garvira.salestransactiondetail. ProductID, TransID and ShipOrderID each have a
	/// matching reference property. The setters keep each key and its reference in step, in both
	/// directions.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.salestransactiondetail")]
	public class SalesTransactionDetail : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every setter; it carries an empty property name, so a
		/// PropertyChanging handler learns that something on the row is about to change but not
		/// which column.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs("");
		
		private bool _isDropShip;
		
		private global::System.Nullable<int> _machineColumn;
		
		private decimal _price;
		
		private int _productID;
		
		private string _productName;
		
		private int _qty;
		
		private global::System.Nullable<int> _shipOrderID;
		
		private int _transDetailID;
		
		private int _transID;
		
		/// <summary>
		/// HasLoadedOrAssignedValue on this holder is what locks ProductID in its setter; the two
		/// holders below play the same part for TransID and ShipOrderID.
		/// </summary>
		private global::DbLinq.Data.Linq.EntityRef<Product> _product = new global::DbLinq.Data.Linq.EntityRef<Product>();
		
		private global::DbLinq.Data.Linq.EntityRef<SalesTransaction> _salesTransaction = new global::DbLinq.Data.Linq.EntityRef<SalesTransaction>();
		
		private global::DbLinq.Data.Linq.EntityRef<ShipOrder> _shipOrder = new global::DbLinq.Data.Linq.EntityRef<ShipOrder>();
		
		#pragma warning disable 0067
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		#pragma warning restore 0067
		
		#pragma warning disable 0067
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		#pragma warning restore 0067
		
		public SalesTransactionDetail()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isDropShip", Name="IsDropShip", DbType="bit(1)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool IsDropShip
		{
			get
			{
				return this._isDropShip;
			}
			set
			{
				// The check makes assigning the current value again silent: no events fire and
				// nothing is reported as changed.
				if ((this._isDropShip != value))
				{
					this.SendPropertyChanging();
					this._isDropShip = value;
					this.SendPropertyChanged("IsDropShip");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_machineColumn", Name="MachineColumn", DbType="int", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Nullable<int> MachineColumn
		{
			get
			{
				return this._machineColumn;
			}
			set
			{
				// Both sides are int?, so != is the lifted comparison: null against null counts as
				// equal, null against 5 as different, and events fire only in the second case.
				if ((this._machineColumn != value))
				{
					this.SendPropertyChanging();
					this._machineColumn = value;
					this.SendPropertyChanged("MachineColumn");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_price", Name="Price", DbType="decimal(10,2)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public decimal Price
		{
			get
			{
				return this._price;
			}
			set
			{
				// Decimal equality ignores trailing zeros, so replacing 1.0 with 1.00 raises no
				// events.
				if ((this._price != value))
				{
					this.SendPropertyChanging();
					this._price = value;
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productID", Name="ProductID", DbType="int", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
					// Changing only the key while a Product is present would leave the two
					// disagreeing, so the change is refused before any event fires. The Product
					// setter writes _productID directly, so it does not pass through this check.
					if (this._product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._productID = value;
					this.SendPropertyChanged("ProductID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_productName", Name="ProductName", DbType="varchar(2048)", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public string ProductName
		{
			get
			{
				return this._productName;
			}
			set
			{
				// String != compares contents, so assigning an equal string built elsewhere raises
				// no events.
				if ((this._productName != value))
				{
					this.SendPropertyChanging();
					this._productName = value;
					this.SendPropertyChanged("ProductName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_qty", Name="Qty", DbType="int", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int Qty
		{
			get
			{
				return this._qty;
			}
			set
			{
				if ((this._qty != value))
				{
					this.SendPropertyChanging();
					this._qty = value;
					this.SendPropertyChanged("Qty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_shipOrderID", Name="ShipOrderID", DbType="int", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Nullable<int> ShipOrderID
		{
			get
			{
				return this._shipOrderID;
			}
			set
			{
				if ((this._shipOrderID != value))
				{
					// Same guard as ProductID, tied to the ShipOrder reference; it also throws
					// when the new value is null and a ShipOrder is attached.
					if (this._shipOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._shipOrderID = value;
					this.SendPropertyChanged("ShipOrderID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_transDetailID", Name="TransDetailID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int TransDetailID
		{
			get
			{
				return this._transDetailID;
			}
			set
			{
				// The mapping marks this key as generated by the database on insert, so a new
				// instance holds 0 here until the key is assigned.
				if ((this._transDetailID != value))
				{
					this.SendPropertyChanging();
					this._transDetailID = value;
					this.SendPropertyChanged("TransDetailID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_transID", Name="TransID", DbType="int", AutoSync=global::System.Data.Linq.Mapping.AutoSync.Never, CanBeNull=false)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int TransID
		{
			get
			{
				return this._transID;
			}
			set
			{
				if ((this._transID != value))
				{
					// Same guard as ProductID, tied to the SalesTransaction reference.
					if (this._salesTransaction.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._transID = value;
					this.SendPropertyChanged("TransID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_product", OtherKey="ProductID", ThisKey="ProductID", Name="FK_salestransactiondetail_product", IsForeignKey=true)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public Product Product
		{
			get
			{
				return this._product.Entity;
			}
			set
			{
				Product previousValue = this._product.Entity;
				// Comparison is by reference, so assigning the same Product object again does
				// nothing.
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If the removal calls back into
						// this setter with null, previousValue is then already null and the call
						// returns at once instead of recursing.
						this._product.Entity = null;
						previousValue.SalesTransactionDetails.Remove(this);
					}
					// This is stored before Add for the same reason: a call back from Add with
					// this Product finds it already stored and does nothing.
					this._product.Entity = value;
					if ((value != null))
					{
						value.SalesTransactionDetails.Add(this);
						// The key is copied at this moment and not tracked afterwards; a Product
						// whose ProductID is still 0 leaves 0 here.
						this._productID = value.ProductID;
					}
					else
					{
						// Clearing the reference resets the key to 0, the int default.
						this._productID = default(int);
					}
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_salesTransaction", OtherKey="TransID", ThisKey="TransID", Name="FK_salestransactiondetail_salestransaction", IsForeignKey=true)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public SalesTransaction SalesTransaction
		{
			get
			{
				return this._salesTransaction.Entity;
			}
			set
			{
				SalesTransaction previousValue = this._salesTransaction.Entity;
				// Same steps as the Product setter, keeping TransID and the transaction's
				// SalesTransactionDetails in step.
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						this._salesTransaction.Entity = null;
						previousValue.SalesTransactionDetails.Remove(this);
					}
					this._salesTransaction.Entity = value;
					if ((value != null))
					{
						value.SalesTransactionDetails.Add(this);
						this._transID = value.TransID;
					}
					else
					{
						this._transID = default(int);
					}
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_shipOrder", OtherKey="ShipOrderID", ThisKey="ShipOrderID", Name="FK_std_shiporderid", IsForeignKey=true)]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public ShipOrder ShipOrder
		{
			get
			{
				return this._shipOrder.Entity;
			}
			set
			{
				ShipOrder previousValue = this._shipOrder.Entity;
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						this._shipOrder.Entity = null;
						previousValue.SalesTransactionDetails.Remove(this);
					}
					this._shipOrder.Entity = value;
					if ((value != null))
					{
						value.SalesTransactionDetails.Add(this);
						// Copies the order's int key into the nullable field; an order with
						// ShipOrderID 42 gives this line ShipOrderID 42.
						this._shipOrderID = value.ShipOrderID;
					}
					else
					{
						// Unlike the other two references, clearing ShipOrder makes the key null
						// rather than 0, matching the nullable column.
						this._shipOrderID = default(Nullable<int>);
					}
				}
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			// Does nothing when no handler is attached.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object is built on each call because, unlike the changing event, the
				// property name is part of it.
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
