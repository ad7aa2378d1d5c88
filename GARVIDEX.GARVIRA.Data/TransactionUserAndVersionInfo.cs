/*
 * Maps three database tables onto entity classes for DbLinq: a sales record linked to a card
 * payment row and a product row, a user account row, and a schema version row. Every column setter
 * compares the new value with the stored one and, only when they differ, raises PropertyChanging,
 * writes the field, then raises PropertyChanged with the property's name. This lets a data context
 * listening to these events see only real edits. Transaction also keeps its two foreign key fields
 * in step with its association references. Assigning a referenced entity copies that entity's key
 * and updates its Transactions collection, while setting a key directly is refused once the
 * reference holds a value.
 */
namespace GARVIDEX.GARVIRA.Data {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq.Mapping;
    using System.Diagnostics;
    using System.Linq.Expressions;
    using DbLinq.Data.Linq;

    /// <summary>
    /// An entity that maps Transaction table columns to Transaction class properties.
    /// </summary>
    [Table(Name = "garvira.transaction")]
    public class Transaction : INotifyPropertyChanging, INotifyPropertyChanged {
        /// <summary>
        /// Null means this sale has no card transaction; the field is written both by CardTransID
        /// and by the CardTransaction setter.
        /// </summary>
        private int? _cardTransID;
        private decimal? _cashDispensed;

        private decimal? _cashReceived;

        private int _machineColumn;

        private decimal _price;

        private int _productID;

        private String _productName;

        private decimal _salesMtr;

        private int _tenderTypeID;

        private int _transID;

        private DateTime _transTime;

        private int _vendMtr;

        /// <summary>
        /// Holds the related card transaction row once it has been loaded or assigned; its
        /// HasLoadedOrAssignedValue flag decides whether CardTransID may still be set directly.
        /// </summary>
        private EntityRef<CardTransaction> _cardTransaction = new EntityRef<CardTransaction>();

        private EntityRef<Product> _product = new EntityRef<Product>();

        /// <summary>
        /// Carries an empty property name, so PropertyChanging reports only that some property is
        /// about to change, not which. One instance is reused for every notification on every
        /// Transaction, since it holds no per-call data.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        public Transaction() {
        }

        /// <summary>
        /// To move a sale to another card transaction once the reference is set, assign
        /// CardTransaction instead. Example: after CardTransaction is set to a row with key 7,
        /// setting CardTransID to 9 throws, while setting it to 7 does nothing because equal values
        /// skip the check.
        /// </summary>
        [Column(Storage = "_cardTransID", Name = "CardTransID", DbType = "int", AutoSync = AutoSync.Never)]
        [DebuggerNonUserCode]
        public int? CardTransID {
            get {
                return this._cardTransID;
            }

            set {
                // Lifted nullable comparison: null against 5 differs, null against null does not,
                // so assigning null to an already null key raises no events.
                if ((this._cardTransID != value)) {
                    // The guard runs before any event is raised, so a rejected assignment leaves
                    // listeners with no half-finished notification.
                    if (this._cardTransaction.HasLoadedOrAssignedValue) {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }

                    this.SendPropertyChanging();
                    this._cardTransID = value;
                    this.SendPropertyChanged("CardTransID");
                }
            }
        }

        /// <summary>
        /// Nullable, so a sale can record no dispensed cash; nothing here rounds or range-checks
        /// values to fit decimal(10,2).
        /// </summary>
        [Column(Storage = "_cashDispensed", Name = "CashDispensed", DbType = "decimal(10,2)", AutoSync = AutoSync.Never)]
        [DebuggerNonUserCode]
        public decimal? CashDispensed {
            get {
                return this._cashDispensed;
            }

            set {
                if ((this._cashDispensed != value)) {
                    this.SendPropertyChanging();
                    this._cashDispensed = value;
                    this.SendPropertyChanged("CashDispensed");
                }
            }
        }

        [Column(Storage = "_cashReceived", Name = "CashReceived", DbType = "decimal(10,2)", AutoSync = AutoSync.Never)]
        [DebuggerNonUserCode]
        public decimal? CashReceived {
            get {
                return this._cashReceived;
            }

            set {
                if ((this._cashReceived != value)) {
                    this.SendPropertyChanging();
                    this._cashReceived = value;
                    this.SendPropertyChanged("CashReceived");
                }
            }
        }

        [Column(Storage = "_machineColumn", Name = "MachineColumn", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public int MachineColumn {
            get {
                return this._machineColumn;
            }

            set {
                if ((this._machineColumn != value)) {
                    this.SendPropertyChanging();
                    this._machineColumn = value;
                    this.SendPropertyChanged("MachineColumn");
                }
            }
        }

        [Column(Storage = "_price", Name = "Price", DbType = "decimal(10,2)", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public decimal Price {
            get {
                return this._price;
            }

            set {
                if ((this._price != value)) {
                    this.SendPropertyChanging();
                    this._price = value;
                    this.SendPropertyChanged("Price");
                }
            }
        }

        /// <summary>
        /// Same guard as CardTransID, here against the Product reference. Because the field is a
        /// plain int, an unlinked transaction reads as 0 rather than null.
        /// </summary>
        [Column(Storage = "_productID", Name = "ProductID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public int ProductID {
            get {
                return this._productID;
            }

            set {
                if ((this._productID != value)) {
                    if (this._product.HasLoadedOrAssignedValue) {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }

                    this.SendPropertyChanging();
                    this._productID = value;
                    this.SendPropertyChanged("ProductID");
                }
            }
        }

        /// <summary>
        /// String inequality compares contents, so assigning an equal but separate string raises no
        /// events.
        /// </summary>
        [Column(Storage = "_productName", Name = "ProductName", DbType = "varchar(50)", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public String ProductName {
            get {
                return this._productName;
            }

            set {
                if ((this._productName != value)) {
                    this.SendPropertyChanging();
                    this._productName = value;
                    this.SendPropertyChanged("ProductName");
                }
            }
        }

        [Column(Storage = "_salesMtr", Name = "SalesMtr", DbType = "decimal(10,2)", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public decimal SalesMtr {
            get {
                return this._salesMtr;
            }

            set {
                if ((this._salesMtr != value)) {
                    this.SendPropertyChanging();
                    this._salesMtr = value;
                    this.SendPropertyChanged("SalesMtr");
                }
            }
        }

        [Column(Storage = "_tenderTypeID", Name = "TenderTypeID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public int TenderTypeID {
            get {
                return this._tenderTypeID;
            }

            set {
                if ((this._tenderTypeID != value)) {
                    this.SendPropertyChanging();
                    this._tenderTypeID = value;
                    this.SendPropertyChanged("TenderTypeID");
                }
            }
        }

        /// <summary>
        /// Primary key whose value the database generates on insert, so code creating a new
        /// Transaction need not set it.
        /// </summary>
        [Column(Storage = "_transID", Name = "TransID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false, IsPrimaryKey = true, IsDbGenerated = true)]
        [DebuggerNonUserCode]
        public int TransID {
            get {
                return this._transID;
            }

            set {
                if ((this._transID != value)) {
                    this.SendPropertyChanging();
                    this._transID = value;
                    this.SendPropertyChanged("TransID");
                }
            }
        }

        /// <summary>
        /// DateTime is a value type, so a Transaction whose time was never assigned holds
        /// DateTime.MinValue.
        /// </summary>
        [Column(Storage = "_transTime", Name = "TransTime", DbType = "datetime", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public DateTime TransTime {
            get {
                return this._transTime;
            }

            set {
                if ((this._transTime != value)) {
                    this.SendPropertyChanging();
                    this._transTime = value;
                    this.SendPropertyChanged("TransTime");
                }
            }
        }

        [Column(Storage = "_vendMtr", Name = "VendMtr", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public int VendMtr {
            get {
                return this._vendMtr;
            }

            set {
                if ((this._vendMtr != value)) {
                    this.SendPropertyChanging();
                    this._vendMtr = value;
                    this.SendPropertyChanged("VendMtr");
                }
            }
        }

        /// <summary>
        /// The setter detaches from the old card transaction, attaches to the new one and copies
        /// its key, raising no change events. Example: moving from a row with key 3 to one with key
        /// 8 removes this sale from the first row's Transactions, adds it to the second's, and
        /// leaves CardTransID at 8.
        /// </summary>
        [Association(Name = "FK_transaction_cardTrans", Storage = "_cardTransaction", ThisKey = "CardTransID", OtherKey = "CardTransID", IsForeignKey = true)]
        [DebuggerNonUserCode]
        public CardTransaction CardTransaction {
            get {
                return this._cardTransaction.Entity;
            }

            set {
                CardTransaction previousValue = this._cardTransaction.Entity;
                if ((previousValue != value)) {
                    if ((previousValue != null)) {
                        // The reference is cleared before the old owner's collection is told, so
                        // while Remove runs this entity already reports no card transaction.
                        this._cardTransaction.Entity = null;
                        previousValue.Transactions.Remove(this);
                    }

                    this._cardTransaction.Entity = value;
                    if ((value != null)) {
                        value.Transactions.Add(this);
                        // The key is written to the field, not through CardTransID, whose guard
                        // would throw now that the reference holds a value.
                        this._cardTransID = value.CardTransID;
                    }
                    else {
                        // Clearing the association also clears the key, leaving CardTransID null.
                        this._cardTransID = default(Nullable<int>);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors CardTransaction for the product link. Assigning a product with ProductID 12 adds
        /// this sale to that product's Transactions and sets ProductID to 12.
        /// </summary>
        [Association(Name = "FK_transaction_product", Storage = "_product", ThisKey = "ProductID", OtherKey = "ProductID", IsForeignKey = true)]
        [DebuggerNonUserCode]
        public Product Product {
            get {
                return this._product.Entity;
            }

            set {
                Product previousValue = this._product.Entity;
                if ((previousValue != value)) {
                    if ((previousValue != null)) {
                        this._product.Entity = null;
                        previousValue.Transactions.Remove(this);
                    }

                    this._product.Entity = value;
                    if ((value != null)) {
                        value.Transactions.Add(this);
                        this._productID = value.ProductID;
                    }
                    else {
                        // ProductID cannot be null, so unlinking from a product resets the key to
                        // 0.
                        this._productID = default(int);
                    }
                }
            }
        }

        /// <summary>
        /// Raised with the shared empty-name arguments before each column field changes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised after a column field changes, naming the property that changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called by every column setter just before the field is written; with no subscribers it
        /// does nothing.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// A new argument object is built on each call because it carries the property name, which
        /// each setter passes as a literal matching its own property name.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// An entity that maps user table columns to User class properties.
    /// </summary>
    [Table(Name = "garvira.user")]
    public class User : INotifyPropertyChanging, INotifyPropertyChanged {
        /// <summary>
        /// Same shared empty-name arguments as in Transaction, kept separately for this class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private bool _isActive;

        private string _pinCode;

        private int _userMachineID;

        private string _userName;

        public User() {
        }

        /// <summary>
        /// The tinyint(1) column maps to a bool, so the setter raises events only when the flag
        /// actually flips.
        /// </summary>
        [Column(Storage = "_isActive", Name = "isActive", DbType = "tinyint(1)", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public bool IsActive {
            get {
                return this._isActive;
            }

            set {
                if ((this._isActive != value)) {
                    this.SendPropertyChanging();
                    this._isActive = value;
                    this.SendPropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Compared by content, so reassigning the same text raises no events.
        /// </summary>
        [Column(Storage = "_pinCode", Name = "pinCode", DbType = "varchar(15)", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public string PinCode {
            get {
                return this._pinCode;
            }

            set {
                if ((this._pinCode != value)) {
                    this.SendPropertyChanging();
                    this._pinCode = value;
                    this.SendPropertyChanged("PinCode");
                }
            }
        }

        /// <summary>
        /// Primary key that is not database generated, so the caller must supply a value before
        /// inserting a User.
        /// </summary>
        [Column(Storage = "_userMachineID", Name = "userMachineID", DbType = "int", AutoSync = AutoSync.Never, CanBeNull = false, IsPrimaryKey = true)]
        [DebuggerNonUserCode]
        public int UserMachineID {
            get {
                return this._userMachineID;
            }

            set {
                if ((this._userMachineID != value)) {
                    this.SendPropertyChanging();
                    this._userMachineID = value;
                    this.SendPropertyChanged("UserMachineID");
                }
            }
        }

        [Column(Storage = "_userName", Name = "userName", DbType = "varchar(50)", AutoSync = AutoSync.Never, CanBeNull = false)]
        [DebuggerNonUserCode]
        public string UserName {
            get {
                return this._userName;
            }

            set {
                if ((this._userName != value)) {
                    this.SendPropertyChanging();
                    this._userName = value;
                    this.SendPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Raised with empty-name arguments before any User column changes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised after a User column changes, naming the property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs before each User field store; does nothing when no handler is attached.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Builds fresh arguments per call so each notification names the changed property.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// An entity that maps versioninfo table columns to VersionInfo class properties.
    /// </summary>
    [Table(Name = "garvira.versioninfo")]
    public class VersionInfo : INotifyPropertyChanging, INotifyPropertyChanged {
        /// <summary>
        /// Shared empty-name arguments for every VersionInfo change notification.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Nullable, so a version row may have no application time recorded.
        /// </summary>
        private DateTime? _appliedOn;

        private string _description;

        private long _version;

        public VersionInfo() {
        }

        [Column(Storage = "_appliedOn", Name = "AppliedOn", DbType = "datetime", AutoSync = AutoSync.Never)]
        [DebuggerNonUserCode]
        public DateTime? AppliedOn {
            get {
                return this._appliedOn;
            }

            set {
                if ((this._appliedOn != value)) {
                    this.SendPropertyChanging();
                    this._appliedOn = value;
                    this.SendPropertyChanged("AppliedOn");
                }
            }
        }

        /// <summary>
        /// Maps a nullable text column; null and empty text are different values here and switching
        /// between them raises events.
        /// </summary>
        [Column(Storage = "_description", Name = "Description", DbType = "text", AutoSync = AutoSync.Never)]
        [DebuggerNonUserCode]
        public string Description {
            get {
                return this._description;
            }

            set {
                if ((this._description != value)) {
                    this.SendPropertyChanging();
                    this._description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// The bigint(20) column maps to long and serves as the primary key, supplied by the caller
        /// rather than generated.
        /// </summary>
        [Column(Storage = "_version", Name = "Version", DbType = "bigint(20)", AutoSync = AutoSync.Never, CanBeNull = false, IsPrimaryKey = true)]
        [DebuggerNonUserCode]
        public long Version {
            get {
                return this._version;
            }

            set {
                if ((this._version != value)) {
                    this.SendPropertyChanging();
                    this._version = value;
                    this.SendPropertyChanged("Version");
                }
            }
        }

        /// <summary>
        /// Raised with empty-name arguments before any VersionInfo column changes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised after a VersionInfo column changes, naming the property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs before each VersionInfo field store; does nothing when no handler is attached.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Builds fresh arguments per call so listeners learn which VersionInfo property changed.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
