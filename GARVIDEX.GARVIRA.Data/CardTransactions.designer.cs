namespace GARVIDEX.GARVIRA.Data
{
	using System;
	using System.Data;
	using DbLinq.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using System.ComponentModel;
			[Table(Name = "garvira.cardsettlerequest")]
			public class CardSettleRequest : INotifyPropertyChanging, INotifyPropertyChanged
			{
				private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);				private string _authTransactionID;
				private int _cardSettleReqID;
				private int _cardTransID;
				private System.Nullable<System.DateTime> _lastTry;
				private DateTime _requestTime;
				private decimal _transactionAmount;
				private int _tries;
				
		        private EntityRef<CardTransaction> _cardTransaction = default(EntityRef<CardTransaction>);
				private EntitySet<CardSettleTransaction> _cardSettleTransactions;

		    public CardSettleRequest()
		    {
                        _cardSettleTransactions = new EntitySet<CardSettleTransaction>(new Action<CardSettleTransaction>(this.CardSettleTransactions_Attach), new Action<CardSettleTransaction>(this.CardSettleTransactions_Detach));
		    }

		
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_authTransactionID", Name="AuthTransactionID", DbType="varchar(200)", AutoSync=AutoSync.Never, CanBeNull=false)]
			public string AuthTransactionID
			{
				get
				{
					return this._authTransactionID;
				}
				set
				{
					if ((this._authTransactionID != value))
					{
						this.SendPropertyChanging();
						this._authTransactionID = value;
						this.SendPropertyChanged("AuthTransactionID");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_cardSettleReqID", Name="CardSettleReqID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
			public int CardSettleReqID
			{
				get
				{
					return this._cardSettleReqID;
				}
				set
				{
					if ((this._cardSettleReqID != value))
					{
						this.SendPropertyChanging();
						this._cardSettleReqID = value;
						this.SendPropertyChanged("CardSettleReqID");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_cardTransID", Name="CardTransID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
			public int CardTransID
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
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_lastTry", Name="LastTry", DbType="datetime", AutoSync=AutoSync.Never)]
			public System.Nullable<System.DateTime> LastTry
			{
				get
				{
					return this._lastTry;
				}
				set
				{
					if ((this._lastTry != value))
					{
						this.SendPropertyChanging();
						this._lastTry = value;
						this.SendPropertyChanged("LastTry");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_requestTime", Name="RequestTime", DbType="datetime", AutoSync=AutoSync.Never, CanBeNull=false)]
			public System.DateTime RequestTime
			{
				get
				{
					return this._requestTime;
				}
				set
				{
					if ((this._requestTime != value))
					{
						this.SendPropertyChanging();
						this._requestTime = value;
						this.SendPropertyChanged("RequestTime");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_transactionAmount", Name="TransactionAmount", DbType="decimal(10,2)", AutoSync=AutoSync.Never, CanBeNull=false)]
			public decimal TransactionAmount
			{
				get
				{
					return this._transactionAmount;
				}
				set
				{
					if ((this._transactionAmount != value))
					{
						this.SendPropertyChanging();
						this._transactionAmount = value;
						this.SendPropertyChanged("TransactionAmount");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_tries", Name="Tries", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
			public int Tries
			{
				get
				{
					return this._tries;
				}
				set
				{
					if ((this._tries != value))
					{
						this.SendPropertyChanging();
						this._tries = value;
						this.SendPropertyChanged("Tries");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Association(Storage="_cardTransaction", Name="FK_cardsettlerequest_cardTrans", ThisKey="CardTransID", OtherKey="CardTransID", IsForeignKey=true)]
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
							previousValue.CardSettleRequests.Remove(this);
						}
						this._cardTransaction.Entity = value;
						if ((value != null))
						{
							value.CardSettleRequests.Add(this);
							this._cardTransID = value.CardTransID;
						}
						else
						{
							this._cardTransID = default(int);
						}
					}
				}
			}
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Association(Storage="_cardSettleTransactions", Name="FK_cardsettletransaction_cardsettlerequest", ThisKey="CardSettleReqID", OtherKey="CardSettleReqID")]
			public EntitySet<CardSettleTransaction> CardSettleTransactions
			{
				get
				{
					return this._cardSettleTransactions;
				}
				set
				{
					this._cardSettleTransactions = value;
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
	
		
			private void CardSettleTransactions_Attach(CardSettleTransaction entity)
			{
				this.SendPropertyChanging();
				entity.CardSettleRequest = this;
			}
			
			private void CardSettleTransactions_Detach(CardSettleTransaction entity)
			{
				this.SendPropertyChanging();
				entity.CardSettleRequest = null;
			}
		}
		[Table(Name="garvira.cardsettletransaction")]
		public class CardSettleTransaction : INotifyPropertyChanging, INotifyPropertyChanged
		{
			
			private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
			
			private int _cardSettleReqID;
			
			private System.DateTime _cardSettleTime;
			
			private int _cardSettleTransID;
			
			private bool _isApproved;
			
			private string _settleTransactionID;
			private EntityRef<CardSettleRequest> _cardSettleRequest = default(EntityRef<CardSettleRequest>);
			

		    public CardSettleTransaction()
		    {
		    }
		
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_cardSettleReqID", Name="CardSettleReqID", DbType="int", IsPrimaryKey=true, AutoSync=AutoSync.Never, CanBeNull=false)]
			public int CardSettleReqID
			{
				get
				{
					return this._cardSettleReqID;
				}
				set
				{
					if ((this._cardSettleReqID != value))
					{
						if (this._cardSettleRequest.HasLoadedOrAssignedValue)
						{
							throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
						}
						this.SendPropertyChanging();
						this._cardSettleReqID = value;
						this.SendPropertyChanged("CardSettleReqID");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_cardSettleTime", Name="CardSettleTime", DbType="datetime", AutoSync=AutoSync.Never, CanBeNull=false)]
			public System.DateTime CardSettleTime
			{
				get
				{
					return this._cardSettleTime;
				}
				set
				{
					if ((this._cardSettleTime != value))
					{
						this.SendPropertyChanging();
						this._cardSettleTime = value;
						this.SendPropertyChanged("CardSettleTime");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_cardSettleTransID", Name="CardSettleTransID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
			public int CardSettleTransID
			{
				get
				{
					return this._cardSettleTransID;
				}
				set
				{
					if ((this._cardSettleTransID != value))
					{
						this.SendPropertyChanging();
						this._cardSettleTransID = value;
						this.SendPropertyChanged("CardSettleTransID");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_isApproved", Name="IsApproved", DbType="bit(1)", AutoSync=AutoSync.Never, CanBeNull=false)]
			public bool IsApproved
			{
				get
				{
					return this._isApproved;
				}
				set
				{
					if ((this._isApproved != value))
					{
						this.SendPropertyChanging();
						this._isApproved = value;
						this.SendPropertyChanged("IsApproved");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_settleTransactionID", Name="SettleTransactionID", DbType="varchar(200)", AutoSync=AutoSync.Never, CanBeNull=false)]
			public string SettleTransactionID
			{
				get
				{
					return this._settleTransactionID;
				}
				set
				{
					if ((this._settleTransactionID != value))
					{
						this.SendPropertyChanging();
						this._settleTransactionID = value;
						this.SendPropertyChanged("SettleTransactionID");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Association(Storage="_cardSettleRequest", Name="FK_cardsettletransaction_cardsettlerequest", ThisKey="CardSettleReqID", OtherKey="CardSettleReqID", IsForeignKey=true)]
			public CardSettleRequest CardSettleRequest
			{
				get
				{
					return this._cardSettleRequest.Entity;
				}
				set
				{
					CardSettleRequest previousValue = this._cardSettleRequest.Entity;
					if ((previousValue != value))
					{
						if ((previousValue != null))
						{
							this._cardSettleRequest.Entity = null;
							previousValue.CardSettleTransactions.Remove(this);
						}
						this._cardSettleRequest.Entity = value;
						if ((value != null))
						{
							value.CardSettleTransactions.Add(this);
							this._cardSettleReqID = value.CardSettleReqID;
						}
						else
						{
							this._cardSettleReqID = default(int);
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
		}
		[Table(Name="garvira.cardtransaction")]
		public class CardTransaction : INotifyPropertyChanging, INotifyPropertyChanged
		{
			
			private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
			
			private string _authTransactionID;
			
			private decimal _authTransAmount;
			
			private string _cardNumber;
			
			private int _cardTransID;
			
			private bool _isApproved;
			
			private int _tenderTypeID;
			
			private System.DateTime _transTime;
			private EntitySet<CardSettleRequest> _cardSettleRequests;
			
			private EntitySet<SalesTransaction> _salesTransactions;
			
			private EntitySet<Transaction> _transactions;

		    public CardTransaction()
		    {
                        _cardSettleRequests = new EntitySet<CardSettleRequest>(new Action<CardSettleRequest>(this.CardSettleRequests_Attach), new Action<CardSettleRequest>(this.CardSettleRequests_Detach));
                        _salesTransactions = new EntitySet<SalesTransaction>(new Action<SalesTransaction>(this.SalesTransactions_Attach), new Action<SalesTransaction>(this.SalesTransactions_Detach));
                        _transactions = new EntitySet<Transaction>(new Action<Transaction>(this.Transactions_Attach), new Action<Transaction>(this.Transactions_Detach));
		    }
		
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_authTransactionID", Name="AuthTransactionID", DbType="varchar(200)", AutoSync=AutoSync.Never, CanBeNull=false)]
			public string AuthTransactionID
			{
				get
				{
					return this._authTransactionID;
				}
				set
				{
					if ((this._authTransactionID != value))
					{
						this.SendPropertyChanging();
						this._authTransactionID = value;
						this.SendPropertyChanged("AuthTransactionID");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_authTransAmount", Name="AuthTransAmount", DbType="decimal(10,2)", AutoSync=AutoSync.Never, CanBeNull=false)]
			public decimal AuthTransAmount
			{
				get
				{
					return this._authTransAmount;
				}
				set
				{
					if ((this._authTransAmount != value))
					{
						this.SendPropertyChanging();
						this._authTransAmount = value;
						this.SendPropertyChanged("AuthTransAmount");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_cardNumber", Name="CardNumber", DbType="varchar(30)", AutoSync=AutoSync.Never, CanBeNull=false)]
			public string CardNumber
			{
				get
				{
					return this._cardNumber;
				}
				set
				{
					if ((this._cardNumber != value))
					{
						this.SendPropertyChanging();
						this._cardNumber = value;
						this.SendPropertyChanged("CardNumber");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_cardTransID", Name="CardTransID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
			public int CardTransID
			{
				get
				{
					return this._cardTransID;
				}
				set
				{
					if ((this._cardTransID != value))
					{
						this.SendPropertyChanging();
						this._cardTransID = value;
						this.SendPropertyChanged("CardTransID");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_isApproved", Name="IsApproved", DbType="bit(1)", AutoSync=AutoSync.Never, CanBeNull=false)]
			public bool IsApproved
			{
				get
				{
					return this._isApproved;
				}
				set
				{
					if ((this._isApproved != value))
					{
						this.SendPropertyChanging();
						this._isApproved = value;
						this.SendPropertyChanged("IsApproved");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_tenderTypeID", Name="TenderTypeID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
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
						this.SendPropertyChanging();
						this._tenderTypeID = value;
						this.SendPropertyChanged("TenderTypeID");
					}
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Column(Storage="_transTime", Name="TransTime", DbType="datetime", AutoSync=AutoSync.Never, CanBeNull=false)]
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
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Association(Storage="_cardSettleRequests", Name="FK_cardsettlerequest_cardTrans", ThisKey="CardTransID", OtherKey="CardTransID")]
			public EntitySet<CardSettleRequest> CardSettleRequests
			{
				get
				{
					return this._cardSettleRequests;
				}
				set
				{
					this._cardSettleRequests = value;
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Association(Storage="_salesTransactions", Name="FK_salestransaction_cardtransaction", ThisKey="CardTransID", OtherKey="CardTransID")]
			public EntitySet<SalesTransaction> SalesTransactions
			{
				get
				{
					return this._salesTransactions;
				}
				set
				{
					this._salesTransactions = value;
				}
			}
			
				[global::System.Diagnostics.DebuggerNonUserCode()]
				[Association(Storage="_transactions", Name="FK_transaction_cardTrans", ThisKey="CardTransID", OtherKey="CardTransID")]
			public EntitySet<Transaction> Transactions
			{
				get
				{
					return this._transactions;
				}
				set
				{
					this._transactions = value;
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

			private void CardSettleRequests_Attach(CardSettleRequest entity)
			{
				this.SendPropertyChanging();
				entity.CardTransaction = this;
			}
			
			private void CardSettleRequests_Detach(CardSettleRequest entity)
			{
				this.SendPropertyChanging();
				entity.CardTransaction = null;
			}
			
			private void SalesTransactions_Attach(SalesTransaction entity)
			{
				this.SendPropertyChanging();
				entity.CardTransaction = this;
			}
			
			private void SalesTransactions_Detach(SalesTransaction entity)
			{
				this.SendPropertyChanging();
				entity.CardTransaction = null;
			}
			
			private void Transactions_Attach(Transaction entity)
			{
				this.SendPropertyChanging();
				entity.CardTransaction = this;
			}
			
			private void Transactions_Detach(Transaction entity)
			{
				this.SendPropertyChanging();
				entity.CardTransaction = null;
			}

		}

	
		
		
		
}
#pragma warning restore 1591
