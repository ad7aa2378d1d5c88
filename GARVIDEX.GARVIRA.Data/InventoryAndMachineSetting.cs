/*
 * Maps two MySQL-style tables to LINQ to SQL entity classes: Inventory holds one row per inventory
 * item and MachineSetting holds one string key/value pair per row. Each column property writes a
 * private backing field named in the Storage attribute, so LINQ to SQL fills and reads those
 * fields directly when loading or saving. Each property setter raises PropertyChanging, writes the
 * field, and then raises PropertyChanged. That lets a tracking DataContext record the old value
 * before the change and lets bound listeners react afterwards.
 */
namespace GARVIDEX.GARVIRA.Data {
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    
    /// <summary>
    /// The table name is schema-qualified as garvira.inventory.
    /// </summary>
    [System.Data.Linq.Mapping.TableAttribute(Name="garvira.inventory")]
    public class Inventory : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// One shared instance with an empty property name is reused by every Inventory for every
        /// changing notification, so PropertyChanging listeners are not told which property is
        /// about to change.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs("");
        
        private string _coilNumber;
        
        private int _inventoryID;
        
        private System.Nullable<int> _machineID;
        
        private sbyte _pendingSale;
        
        private string _serialNumber;
        
        public Inventory() {
        }
        
        /// <summary>
        /// The column is varchar(3) and may not be null, but the setter checks neither length nor
        /// null; only the database constraints or LINQ to SQL reject such values at submit time.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_coilNumber", Name="coilNumber", DbType="varchar(3)", AutoSync=AutoSync.Never, CanBeNull=false)]
        public string CoilNumber {
            get {
                return this._coilNumber;
            }
            set {
                // String inequality compares contents, so assigning an equal string raises neither
                // event and leaves the entity unmodified.
                if ((this._coilNumber != value)) {
                    // The changing notification must come before the field write, because a
                    // tracking DataContext uses it to capture the original value for its update.
                    this.SendPropertyChanging();
                    this._coilNumber = value;
                    this.SendPropertyChanged("CoilNumber");
                }
            }
        }

        /// <summary>
        /// The database generates the primary key. With AutoSync.Never, LINQ to SQL is not asked to
        /// read the column back after an insert, so the property keeps whatever value it held in
        /// memory.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_inventoryID", Name="inventoryID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
        public int InventoryID {
            get {
                return this._inventoryID;
            }
            set {
                if ((this._inventoryID != value)) {
                    this.SendPropertyChanging();
                    this._inventoryID = value;
                    this.SendPropertyChanged("InventoryID");
                }
            }
        }
        
        /// <summary>
        /// Without CanBeNull=false, a null value maps to NULL in the machineID column.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_machineID", Name="machineID", DbType="int", AutoSync=AutoSync.Never)]
        public System.Nullable<int> MachineID {
            get {
                return this._machineID;
            }
            set {
                // The lifted comparison treats two nulls as equal and null versus any number (for
                // example null versus 5) as different, so only a real change raises events.
                if ((this._machineID != value)) {
                    this.SendPropertyChanging();
                    this._machineID = value;
                    this.SendPropertyChanged("MachineID");
                }
            }
        }
        
        /// <summary>
        /// An sbyte holds -128 to 127, so any value read from the tinyint column must fit that
        /// range.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pendingSale", Name="pendingSale", DbType="tinyint(6)", AutoSync=AutoSync.Never, CanBeNull=false)]
        public sbyte PendingSale {
            get {
                return this._pendingSale;
            }
            set {
                if ((this._pendingSale != value)) {
                    this.SendPropertyChanging();
                    this._pendingSale = value;
                    this.SendPropertyChanged("PendingSale");
                }
            }
        }
        
        /// <summary>
        /// Unlike CoilNumber, this column allows NULL, so a null serial number is stored as NULL.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_serialNumber", Name="serialNumber", DbType="varchar(32)", AutoSync=AutoSync.Never)]
        public string SerialNumber {
            get {
                return this._serialNumber;
            }
            set {
                if ((this._serialNumber != value)) {
                    this.SendPropertyChanging();
                    this._serialNumber = value;
                    this.SendPropertyChanged("SerialNumber");
                }
            }
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// This is virtual so subclasses can change or extend how notifications are sent. With no
        /// subscribers, the change happens silently.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// A new argument object carrying the property name is created on each call, so
        /// PropertyChanged listeners can tell which property changed.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Each row is one setting, and the string key is the row's identity. Values are kept as text,
    /// so any typed use must parse Value itself.
    /// </summary>
    [System.Data.Linq.Mapping.TableAttribute(Name="garvira.machinesettings")]
    public class MachineSetting : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs("");
        
        private string _key;
        
        private string _value;
        
        public MachineSetting() {
        }
        
        /// <summary>
        /// In the database, the columns are named _key and _value, matching the field names. Key is
        /// the primary key, limited to 32 characters, and may not be null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_key", Name="_key", DbType="varchar(32)", IsPrimaryKey=true, AutoSync=AutoSync.Never, CanBeNull=false)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Key {
            get {
                return this._key;
            }
            set {
                if ((this._key != value)) {
                    this.SendPropertyChanging();
                    this._key = value;
                    this.SendPropertyChanged("Key");
                }
            }
        }
        
        /// <summary>
        /// The value is limited to 256 characters and may not be null. An empty string is the only
        /// way to store a setting with no content.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_value", Name="_value", DbType="varchar(256)", AutoSync=AutoSync.Never, CanBeNull=false)]
        public string Value {
            get {
                return this._value;
            }
            set {
                if ((this._value != value)) {
                    this.SendPropertyChanging();
                    this._value = value;
                    this.SendPropertyChanged("Value");
                }
            }
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// This works the same way as in Inventory, but it uses this class's own shared empty-name
        /// argument instance.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
