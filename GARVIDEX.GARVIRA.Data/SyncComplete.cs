/*
 * Holds one completion row for a sync request, mapped to garvira.synccomplete, with a completion
 * time and a reference to the request it completes. SyncReqID is both this row's primary key and
 * its foreign key. The setters keep that key and the SyncRequest reference consistent: the key can
 * be set directly only while no request is loaded or assigned, and assigning a request copies its
 * key in.
 */
namespace GARVIDEX.GARVIRA.Data
{
    using System.ComponentModel;
	using System.Data.Linq.Mapping;
    using System;
    using System.Diagnostics;
    using DbLinq.Data.Linq;
    
    [Table(Name="garvira.synccomplete")]
    public class SyncComplete : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private DateTime _completeTime;
        
        private int _syncReqID;
        
        /// <summary>
        /// Starts empty. HasLoadedOrAssignedValue turns true once a request is loaded or assigned,
        /// which locks SyncReqID against direct writes.
        /// </summary>
        private EntityRef<SyncRequest> _syncRequest;

		public SyncComplete()
		{
			this._syncRequest = default(EntityRef<SyncRequest>);
        }
		
        [Column(Storage="_completeTime", Name="CompleteTime", DbType="datetime", AutoSync=AutoSync.Never, CanBeNull=false)]
        [DebuggerNonUserCode()]
        public System.DateTime CompleteTime
        {
            get
            {
                return this._completeTime;
            }
            set
            {
                if ((this._completeTime != value))
                {
                    this.SendPropertyChanging();
                    this._completeTime = value;
                    this.SendPropertyChanged("CompleteTime");
                }
            }
        }
        
        [Column(Storage="_syncReqID", Name="SyncReqID", DbType="int", IsPrimaryKey=true, AutoSync=AutoSync.Never, CanBeNull=false)]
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
					// Once a request is attached, changing the key alone would make it disagree
					// with the reference. For example, with request 7 attached, setting SyncReqID
					// = 8 throws; change the SyncRequest property instead.
					if (this._syncRequest.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.SendPropertyChanging();
                    this._syncReqID = value;
                    this.SendPropertyChanged("SyncReqID");
                }
            }
        }
        
        [Association(Storage="_syncRequest", OtherKey="SyncReqID", ThisKey="SyncReqID", Name="FK_synccomplete_syncreq", IsForeignKey=true)]
        [DebuggerNonUserCode()]
        public SyncRequest SyncRequest
        {
            get
            {
                return this._syncRequest.Entity;
            }
            set
            {
                // When the request's attach or detach callback sets this property to the value it
                // already holds, this check makes the call a no-op and ends the round trip.
                if ((this._syncRequest.Entity != value))
                {
                    if ((this._syncRequest.Entity != null))
                    {
                        // The reference is cleared before Remove, so the old request's detach
                        // callback, which sets this property to null, finds it already null and
                        // returns.
                        SyncRequest previousSyncRequest = this._syncRequest.Entity;
                        this._syncRequest.Entity = null;
                        previousSyncRequest.SyncCompletes.Remove(this);
                    }
                    // Assigned before Add, so the attach callback that sets this property to value
                    // finds it already set and returns.
                    this._syncRequest.Entity = value;
                    if ((value != null))
                    {
                        value.SyncCompletes.Add(this);
                        // Writes the field directly because the SyncReqID setter would throw now
                        // that a request is assigned.
                        this._syncReqID = value.SyncReqID;
                    }
                    else
                    {
                        // With no request, the key falls back to 0.
                        this._syncReqID = default(int);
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
    }
}
