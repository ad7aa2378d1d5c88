namespace GARVIDEX.GARVIRA.Data
{
	using DbLinq.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="garvira.salestransaction")]
	public class SalesTransaction : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Nullable<int> _cardTransID;
		
		private System.Nullable<decimal> _cashDispensed;
		
		private System.Nullable<decimal> _cashReceived;
		
		private System.Nullable<int> _couponID;
		
		private System.Nullable<int> _customerID;
		
		private System.Nullable<decimal> _discountAmount;
		
		private System.Nullable<int> _shopperID;
		
		private string _surcharges;
		
		private int _tenderTypeID;
		
		private decimal _transAmount;
		
		private int _transID;
		
		private System.DateTime _transTime;

		private EntitySet<SalesTransactionDetail> _salesTransactionDetails;

		private EntityRef<Shopper> _shopper;

		private EntityRef<CardTransaction> _cardTransaction;

		private EntityRef<TenderType> _tenderType;

		public SalesTransaction()
		{
			this._shopper = default(EntityRef<Shopper>);
			this._cardTransaction = default(EntityRef<CardTransaction>);
			this._tenderType = default(EntityRef<TenderType>);
			this._salesTransactionDetails = new EntitySet<SalesTransactionDetail>(new Action<SalesTransactionDetail>(this.SalesTransactionDetails_Attach), new Action<SalesTransactionDetail>(this.SalesTransactionDetails_Detach));
		}

		///<summary>
		/// CardTransID
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cardTransID", Name="CardTransID", DbType="int", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<int> CardTransID
		{
			get
			{
				return this._cardTransID;
			}
			set
			{
				if ((this._cardTransID != value))
				{
					if (this._cardTransaction.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._cardTransID = value;
					this.SendPropertyChanged("CardTransID");
				}
			}
		}
		
		///<summary>
		/// CashDispensed
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cashDispensed", Name="CashDispensed", DbType="decimal(10,2)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<decimal> CashDispensed
		{
			get
			{
				return this._cashDispensed;
			}
			set
			{
				if ((this._cashDispensed != value))
				{
					this.SendPropertyChanging();
					this._cashDispensed = value;
					this.SendPropertyChanged("CashDispensed");
				}
			}
		}
		
		///<summary>
		/// CashReceived
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cashReceived", Name="CashReceived", DbType="decimal(10,2)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<decimal> CashReceived
		{
			get
			{
				return this._cashReceived;
			}
			set
			{
				if ((this._cashReceived != value))
				{
					this.SendPropertyChanging();
					this._cashReceived = value;
					this.SendPropertyChanged("CashReceived");
				}
			}
		}

		///<summary>
		/// CouponID
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_couponID", Name="CouponID", DbType="int", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<int> CouponID
		{
			get
			{
				return this._couponID;
			}
			set
			{
				if ((this._couponID != value))
				{
					this.SendPropertyChanging();
					this._couponID = value;
					this.SendPropertyChanged("CouponID");
				}
			}
		}

		///<summary>
		/// CustomerID
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_customerID", Name="CustomerID", DbType="int", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<int> CustomerID
		{
			get
			{
				return this._customerID;
			}
			set
			{
				if ((this._customerID != value))
				{
					this.SendPropertyChanging();
					this._customerID = value;
					this.SendPropertyChanged("CustomerID");
				}
			}
		}

		///<summary>
		/// DiscountAmount
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_discountAmount", Name="DiscountAmount", DbType="decimal(10,2)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<decimal> DiscountAmount
		{
			get
			{
				return this._discountAmount;
			}
			set
			{
				if ((this._discountAmount != value))
				{
					this.SendPropertyChanging();
					this._discountAmount = value;
					this.SendPropertyChanged("DiscountAmount");
				}
			}
		}
		
		///<summary>
		/// ShopperID
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_shopperID", Name="ShopperID", DbType="int", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<int> ShopperID
		{
			get
			{
				return this._shopperID;
			}
			set
			{
				if ((this._shopperID != value))
				{
					if (this._shopper.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._shopperID = value;
					this.SendPropertyChanged("ShopperID");
				}
			}
		}
		
		///<summary>
		/// Surcharges
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_surcharges", Name="Surcharges", DbType="text", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public string Surcharges
		{
			get
			{
				return this._surcharges;
			}
			set
			{
				if ((this._surcharges != value))
				{
					this.SendPropertyChanging();
					this._surcharges = value;
					this.SendPropertyChanged("Surcharges");
				}
			}
		}
		
		///<summary>
		/// TenderTypeID
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_tenderTypeID", Name="TenderTypeID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public int TenderTypeID
		{
			get
			{
				return this._tenderTypeID;
			}
			set
			{
				if ((this._tenderTypeID != value))
				{
					if (this._tenderType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._tenderTypeID = value;
					this.SendPropertyChanged("TenderTypeID");
				}
			}
		}
		
		///<summary>
		/// TransAmount
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_transAmount", Name="TransAmount", DbType="decimal(10,2)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public decimal TransAmount
		{
			get
			{
				return this._transAmount;
			}
			set
			{
				if ((this._transAmount != value))
				{
					this.SendPropertyChanging();
					this._transAmount = value;
					this.SendPropertyChanged("TransAmount");
				}
			}
		}
		
		///<summary>
		/// TransID
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_transID", Name="TransID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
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
					this.SendPropertyChanging();
					this._transID = value;
					this.SendPropertyChanged("TransID");
				}
			}
		}
		
		///<summary>
		/// TransTime
		///</summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_transTime", Name="TransTime", DbType="datetime", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public System.DateTime TransTime
		{
			get
			{
				return this._transTime;
			}
			set
			{
				if ((this._transTime != value))
				{
					this.SendPropertyChanging();
					this._transTime = value;
					this.SendPropertyChanged("TransTime");
				}
			}
		}
		
		///<summary>
		/// One-to-Many
		///</summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_salesTransactionDetails", OtherKey="TransID", ThisKey="TransID", Name="FK_salestransactiondetail_salestransaction")]
		[DebuggerNonUserCode]
		public EntitySet<SalesTransactionDetail> SalesTransactionDetails
		{
			get
			{
				return this._salesTransactionDetails;
			}
			set
			{
				this._salesTransactionDetails = value;
			}
		}

		///<summary>
		/// Many-to-One
		///</summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_shopper", OtherKey="ShopperID", ThisKey="ShopperID", Name="FK_salestransaction", IsForeignKey=true)]
		[DebuggerNonUserCode]
		public Shopper Shopper
		{
			get
			{
				return this._shopper.Entity;
			}
			set
			{
				Shopper previousValue = this._shopper.Entity;
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						this._shopper.Entity = null;
						previousValue.SalesTransactions.Remove(this);
					}
					this._shopper.Entity = value;
					if ((value != null))
					{
						value.SalesTransactions.Add(this);
						this._shopperID = value.ShopperID;
					}
					else
					{
						this._shopperID = default(Nullable<int>);
					}
				}
			}
		}
		
		///<summary>
		/// Many-to-One
		///</summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_cardTransaction", OtherKey="CardTransID", ThisKey="CardTransID", Name="FK_salestransaction_cardtransaction", IsForeignKey=true)]
		[DebuggerNonUserCode]
		public CardTransaction CardTransaction
		{
			get
			{
				return this._cardTransaction.Entity;
			}
			set
			{
				CardTransaction previousValue = this._cardTransaction.Entity;
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						this._cardTransaction.Entity = null;
						previousValue.SalesTransactions.Remove(this);
					}
					this._cardTransaction.Entity = value;
					if ((value != null))
					{
						value.SalesTransactions.Add(this);
						this._cardTransID = value.CardTransID;
					}
					else
					{
						this._cardTransID = default(Nullable<int>);
					}
				}
			}
		}
		
		///<summary>
		/// Many-to-One
		///</summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Storage="_tenderType", OtherKey="TenderTypeID", ThisKey="TenderTypeID", Name="FK_salestransaction_tendertype", IsForeignKey=true)]
		[DebuggerNonUserCode]
		public TenderType TenderType
		{
			get
			{
				return this._tenderType.Entity;
			}
			set
			{
				TenderType previousValue = this._tenderType.Entity;
				if ((previousValue != value))
				{
					if ((previousValue != null))
					{
						this._tenderType.Entity = null;
						previousValue.SalesTransactions.Remove(this);
					}
					this._tenderType.Entity = value;
					if ((value != null))
					{
						value.SalesTransactions.Add(this);
						this._tenderTypeID = value.TenderTypeID;
					}
					else
					{
						this._tenderTypeID = default(int);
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
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void SalesTransactionDetails_Attach(SalesTransactionDetail entity)
		{
			this.SendPropertyChanging();
			entity.SalesTransaction = this;
		}
		
		private void SalesTransactionDetails_Detach(SalesTransactionDetail entity)
		{
			this.SendPropertyChanging();
			entity.SalesTransaction = null;
		}
	}
}
#pragma warning restore 1591
