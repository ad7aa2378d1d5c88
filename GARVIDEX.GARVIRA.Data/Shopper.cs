/*
 * Holds one shopper row as a change-notifying object, mapped by attributes to the garvira.shopper
 * table, with the shopper's sales transactions kept in a linked set. Every column setter first
 * compares the new value with the stored one. Only on a real change does it raise
 * PropertyChanging, write the field and raise PropertyChanged, which is how a change tracker
 * learns which rows to update. The constructor builds the transaction set with attach and detach
 * callbacks, so adding or removing a transaction also sets or clears that transaction's Shopper
 * reference.
 */
namespace GARVIDEX.GARVIRA.Data
{
    using System.ComponentModel;
	using System.Data.Linq.Mapping;
    using System;
    using System.Diagnostics;
    using DbLinq.Data.Linq;
    
    /// <summary>
    /// Maps one row of garvira.shopper. Each setter raises PropertyChanging before the write and
    /// PropertyChanged after it, so a change tracker sees this object as modified.
    /// </summary>
    [Table(Name="garvira.shopper")]
    public class Shopper : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared args instance serves every PropertyChanging raise on every Shopper, so no
        /// object is allocated per change. Because the same instance is used for all properties, a
        /// changing listener learns only that this row is about to change, not which property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private string _emailAddress;
        
        private string _firstName;
        
        private bool _isDeleted;
        
        private string _lastName;
        
        private string _middleName;
        
        private string _secret;
        
        private int _shopperID;
        
        private string _shopperName;
        
        /// <summary>
        /// Created in the constructor; holds the rows of the FK_salestransaction association,
        /// matched on ShopperID.
        /// </summary>
        private EntitySet<SalesTransaction> _salesTransactions;

		public Shopper()
		{
			// The two callbacks run when a transaction is added to or removed from this set. They
			// keep each transaction's Shopper reference in step with set membership, so callers
			// need only touch one side of the link.
			this._salesTransactions = new EntitySet<SalesTransaction>(new Action<SalesTransaction>(this.SalesTransactions_Attach), new Action<SalesTransaction>(this.SalesTransactions_Detach));
        }
		
        [Column(Storage="_emailAddress", Name="emailAddress", DbType="varchar(255)", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public string EmailAddress
        {
            get
            {
                return this._emailAddress;
            }
            set
            {
                // String != compares contents, not references, so assigning an equal value raises
                // no events and the row stays unmodified; every column setter here has the same
                // guard.
                if ((this._emailAddress != value))
                {
                    // PropertyChanging fires while the old value is still in the field, so a
                    // listener can still see the original before it is overwritten.
                    this.SendPropertyChanging();
                    this._emailAddress = value;
                    this.SendPropertyChanged("EmailAddress");
                }
            }
        }
        
        [Column(Storage="_firstName", Name="firstName", DbType="varchar(64)", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public string FirstName
        {
            get
            {
                return this._firstName;
            }
            set
            {
                if ((this._firstName != value))
                {
                    this.SendPropertyChanging();
                    this._firstName = value;
                    this.SendPropertyChanged("FirstName");
                }
            }
        }
        
        /// <summary>
        /// Maps a tinyint(1) column onto a bool.
        /// </summary>
        [Column(Storage="_isDeleted", Name="isDeleted", DbType="tinyint(1)", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public bool IsDeleted
        {
            get
            {
                return this._isDeleted;
            }
            set
            {
                if ((this._isDeleted != value))
                {
                    this.SendPropertyChanging();
                    this._isDeleted = value;
                    this.SendPropertyChanged("IsDeleted");
                }
            }
        }
        
        [Column(Storage="_lastName", Name="lastName", DbType="varchar(64)", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public string LastName
        {
            get
            {
                return this._lastName;
            }
            set
            {
                if ((this._lastName != value))
                {
                    this.SendPropertyChanging();
                    this._lastName = value;
                    this.SendPropertyChanged("LastName");
                }
            }
        }
        
        [Column(Storage="_middleName", Name="middleName", DbType="varchar(64)", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public string MiddleName
        {
            get
            {
                return this._middleName;
            }
            set
            {
                if ((this._middleName != value))
                {
                    this.SendPropertyChanging();
                    this._middleName = value;
                    this.SendPropertyChanged("MiddleName");
                }
            }
        }
        
        [Column(Storage="_secret", Name="secret", DbType="char(64)", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public string Secret
        {
            get
            {
                return this._secret;
            }
            set
            {
                if ((this._secret != value))
                {
                    this.SendPropertyChanging();
                    this._secret = value;
                    this.SendPropertyChanged("Secret");
                }
            }
        }
        
        /// <summary>
        /// Primary key, marked IsDbGenerated so the database assigns it on insert; sales
        /// transactions are tied to this shopper through it.
        /// </summary>
        [Column(Storage="_shopperID", Name="shopperID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public int ShopperID
        {
            get
            {
                return this._shopperID;
            }
            set
            {
                if ((this._shopperID != value))
                {
                    this.SendPropertyChanging();
                    this._shopperID = value;
                    this.SendPropertyChanged("ShopperID");
                }
            }
        }
        
        [Column(Storage="_shopperName", Name="shopperName", DbType="varchar(255)", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public string ShopperName
        {
            get
            {
                return this._shopperName;
            }
            set
            {
                if ((this._shopperName != value))
                {
                    this.SendPropertyChanging();
                    this._shopperName = value;
                    this.SendPropertyChanged("ShopperName");
                }
            }
        }
        
        /// <summary>
        /// ThisKey and OtherKey both name ShopperID: transactions whose ShopperID equals this row's
        /// key belong to this set.
        /// </summary>
        [Association(Storage="_salesTransactions", OtherKey="ShopperID", ThisKey="ShopperID", Name="FK_salestransaction")]
        [DebuggerNonUserCode()]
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
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Raises PropertyChanging with the shared args; called before every field write and before
        /// each change to set membership.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged with the property's name after the write; the null check skips
        /// the call when nobody has subscribed.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Called by the set when a transaction is added: the shopper is reported as changing, then
        /// the transaction is pointed at this shopper.
        /// </summary>
        private void SalesTransactions_Attach(SalesTransaction entity)
        {
			this.SendPropertyChanging();
			entity.Shopper = this;
        }
        
        /// <summary>
        /// Called on removal: reports the change, then clears the transaction's Shopper reference
        /// to null.
        /// </summary>
        private void SalesTransactions_Detach(SalesTransaction entity)
        {
			this.SendPropertyChanging();
			entity.Shopper = null;
        }
    }
}
