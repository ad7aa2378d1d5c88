/*
 * Holds one sync request row from garvira.syncrequest: which record (RecordID, RecordTypeID) is
 * requested and when, with links down to its SyncComplete rows and up to one RecordType. The
 * SyncCompletes set calls SyncCompletes_Attach and SyncCompletes_Detach on add and remove, which
 * set or clear each completion's SyncRequest. The RecordType property works like
 * SyncComplete.SyncRequest. It moves this request from the old type's SyncRequests to the new
 * type's, and copies the new type's key into RecordTypeID, which then cannot be written directly.
 */
namespace GARVIDEX.GARVIRA.Data
{
    using System.ComponentModel;
	using System.Data.Linq.Mapping;
    using System;
    using System.Diagnostics;
    using DbLinq.Data.Linq;
    
    /// <summary>
    /// Maps one row of garvira.syncrequest. It owns its SyncComplete rows and points at one RecordType.
    /// </summary>
    [Table(Name="garvira.syncrequest")]
    public class SyncRequest : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private int _recordID;
        
        private int _recordTypeID;
        
        private System.DateTime _requestTime;
        
        private int _syncReqID;
        
        private EntitySet<SyncComplete> _syncCompletes;

        /// <summary>
        /// Link up to the record type; once loaded or assigned, RecordTypeID is locked.
        /// </summary>
        private EntityRef<RecordType> _recordType;

		public SyncRequest()
		{
			// Two statements share this line: the completion set gets its add and remove
			// callbacks, and the type reference starts empty.
			this._syncCompletes = new EntitySet<SyncComplete>(new Action<SyncComplete>(this.SyncCompletes_Attach), new Action<SyncComplete>(this.SyncCompletes_Detach));this._recordType = default(EntityRef<RecordType>);
        }
		
        [Column(Storage="_recordID", Name="RecordID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public int RecordID
        {
            get
            {
                return this._recordID;
            }
            set
            {
                if ((this._recordID != value))
                {
                    this.SendPropertyChanging();
                    this._recordID = value;
                    this.SendPropertyChanged("RecordID");
                }
            }
        }
        
        [Column(Storage="_recordTypeID", Name="RecordTypeID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public int RecordTypeID
        {
            get
            {
                return this._recordTypeID;
            }
            set
            {
                if ((this._recordTypeID != value))
                {
					// Guards RecordTypeID the same way SyncComplete guards SyncReqID. With type 3
					// attached, setting RecordTypeID = 4 throws, so change RecordType instead.
					if (this._recordType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.SendPropertyChanging();
                    this._recordTypeID = value;
                    this.SendPropertyChanged("RecordTypeID");
                }
            }
        }
        
        [Column(Storage="_requestTime", Name="RequestTime", DbType="datetime", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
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
        
        /// <summary>
        /// Primary key generated by the database; completions point at it through their own
        /// SyncReqID.
        /// </summary>
        [Column(Storage="_syncReqID", Name="SyncReqID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public int SyncReqID
        {
            get
            {
                return this._syncReqID;
            }
            set
            {
                if ((this._syncReqID != value))
                {
                    this.SendPropertyChanging();
                    this._syncReqID = value;
                    this.SendPropertyChanged("SyncReqID");
                }
            }
        }
        
        /// <summary>
        /// Completions whose SyncReqID equals this request's key. The same FK_synccomplete_syncreq
        /// name appears on SyncComplete.SyncRequest, marking the two sides of one link.
        /// </summary>
        [Association(Storage="_syncCompletes", OtherKey="SyncReqID", ThisKey="SyncReqID", Name="FK_synccomplete_syncreq")]
        [DebuggerNonUserCode()]
        public EntitySet<SyncComplete> SyncCompletes
        {
            get
            {
                return this._syncCompletes;
            }
            set
            {
                this._syncCompletes = value;
            }
        }

        [Association(Storage="_recordType", OtherKey="RecordTypeID", ThisKey="RecordTypeID", Name="FK_syncrequest_recordType", IsForeignKey=true)]
        [DebuggerNonUserCode()]
        public RecordType RecordType
        {
            get
            {
                return this._recordType.Entity;
            }
            set
            {
                if ((this._recordType.Entity != value))
                {
                    // The old type's collection is left before the new one is joined, and the
                    // reference is cleared first so any callback from that removal sees null.
                    if ((this._recordType.Entity != null))
                    {
                        RecordType previousRecordType = this._recordType.Entity;
                        this._recordType.Entity = null;
                        previousRecordType.SyncRequests.Remove(this);
                    }
                    // Set before Add, so a callback from the new type's collection that assigns
                    // this property again finds the same value and does nothing.
                    this._recordType.Entity = value;
                    if ((value != null))
                    {
                        value.SyncRequests.Add(this);
                        // Copies the key into the field directly, skipping the RecordTypeID
                        // setter, which would throw now that the reference is assigned.
                        this._recordTypeID = value.RecordTypeID;
                    }
                    else
                    {
                        this._recordTypeID = default(int);
                    }
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        public event PropertyChangingEventHandler PropertyChanging;
        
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
        
        /// <summary>
        /// Runs on each add to SyncCompletes: reports this request as changing, then points the
        /// completion back at this request.
        /// </summary>
        private void SyncCompletes_Attach(SyncComplete entity)
        {
			this.SendPropertyChanging();
			entity.SyncRequest = this;
        }
        
        /// <summary>
        /// Runs on removal: reports the change and clears the completion's SyncRequest, whose
        /// setter then also resets its SyncReqID to 0.
        /// </summary>
        private void SyncCompletes_Detach(SyncComplete entity)
        {
			this.SendPropertyChanging();
			entity.SyncRequest = null;
        }
    }
}
