/*
 * Maps rows of the recordtype table to objects for DbLinq, and raises change events before and
 * after a column value changes so that listeners can see edits. It also holds a one-to-many set of
 * SyncRequest children, matched on RecordTypeID. The set's attach and detach callbacks set or
 * clear each child's back-reference and signal a pending change on this entity.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using DbLinq.Data.Linq;
using DbLinq.Vendor;
namespace GARVIDEX.GARVIRA.Data
{
	[Table(Name="garvira.recordtype")]
	public class RecordType: INotifyPropertyChanging, INotifyPropertyChanged
	{
	
		/// <summary>
		/// Every changing notification reuses this one instance with an empty property name,
		/// because SendPropertyChanging is not told which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
	
		private int _recordTypeID;
		private string _type;
		private EntitySet<SyncRequest> _syncRequests;
	
		public RecordType()
		{
  // These callbacks run when a SyncRequest is added to or removed from the set, which keeps each
  // child's RecordType in step.
  _syncRequests = new EntitySet<SyncRequest>(SyncRequests_Attach, SyncRequests_Detach);
		}
	
		[Column(Storage="_recordTypeID", Name="RecordTypeID", DbType="int", IsPrimaryKey=true, CanBeNull=false, AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode()]
		public int RecordTypeID
		{
			get
			{
				return this._recordTypeID;
			}
			set
			{
				// Assigning an equal value raises no events, so the entity is not signalled as
				// changed.
				if ((this._recordTypeID != value))
				{
	
        
        this.SendPropertyChanging();
					this._recordTypeID = value;
				this.SendPropertyChanged("RecordTypeID");
				}
			}
		}
		
		[Column(Storage="_type", Name="Type", DbType="varchar(15)", CanBeNull=false, AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode()]
		public string Type
		{
			get
			{
				return this._type;
			}
			set
			{
				if ((this._type != value))
				{
	
        
        this.SendPropertyChanging();
					this._type = value;
				this.SendPropertyChanged("Type");
				}
			}
		}
		
		[Association(Storage="_syncRequests", OtherKey="RecordTypeID", ThisKey="RecordTypeID", Name="FK_syncrequest_recordType")]
		[DebuggerNonUserCode()]
		public EntitySet<SyncRequest> SyncRequests
		{
			get
			{
				return this._syncRequests;
			}
			set
			{
				this._syncRequests = value;
			}
		}
	
		protected virtual void SendPropertyChanging()
		{
			if (PropertyChanging != null)
				PropertyChanging(this, emptyChangingEventArgs);
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
			{
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	
    private void SyncRequests_Attach(SyncRequest entity)
    {        
    			// The changing event is raised before the child's back-reference is rewritten, so
    			// listeners get it before the link changes.
    			this.SendPropertyChanging();
			entity.RecordType = this;
		}

		private void SyncRequests_Detach(SyncRequest entity)
		{        
			this.SendPropertyChanging();
			entity.RecordType = null;
		}
    }
}
