/*
 * Holds one logged event row, with its date, optional user id, optional exception message and the
 * type it belongs to. Scalar setters follow the same compare, notify and store pattern as the
 * other entities. EventTypeID and the EventType association share one key. Once an EventType
 * entity has been loaded or assigned, the id can only change through the association, whose setter
 * keeps the old and new types' Events collections in step with this object.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System.ComponentModel;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using DbLinq.Data.Linq;
	using System;
	
	/// <summary>
	/// Maps a row of garvira.event. Once a type is attached, EventTypeID follows the EventType
	/// association.
	/// </summary>
	[Table(Name="garvira.event")]
	public class Event : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Non-nullable, so an event that was never given a date holds DateTime.MinValue.
		/// </summary>
		private System.DateTime _eventDate;
		
		private int _eventID;
		
		private int _eventTypeID;
		
		private string _exceptionMessage;
		
		private System.Nullable<int> _userID;
		
		private EntityRef<EventType> _eventType = default(EntityRef<EventType>);

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public Event()
		{
		}
		
		[Column(Storage="_eventDate", Name="EventDate", DbType="datetime", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public System.DateTime EventDate
		{
			get
			{
				return this._eventDate;
			}
			set
			{
				if ((this._eventDate != value))
				{
                    this.SendPropertyChanging();
					this._eventDate = value;
					this.SendPropertyChanged("EventDate");
				}
			}
		}
		
		[Column(Storage="_eventID", Name="EventID", DbType="int", IsPrimaryKey=true, IsDbGenerated=true, AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public int EventID
		{
			get
			{
				return this._eventID;
			}
			set
			{
				if ((this._eventID != value))
				{
                    this.SendPropertyChanging();
					this._eventID = value;
					this.SendPropertyChanged("EventID");
				}
			}
		}
		
		[Column(Storage="_eventTypeID", Name="EventTypeID", DbType="int", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
		public int EventTypeID
		{
			get
			{
				return this._eventTypeID;
			}
			set
			{
				if ((this._eventTypeID != value))
				{
					// Once the EventType reference holds an entity, a direct id change would no
					// longer match it, so the setter throws instead. The id must then be changed
					// by assigning EventType.
					if (this._eventType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.SendPropertyChanging();
					this._eventTypeID = value;
					this.SendPropertyChanged("EventTypeID");
				}
			}
		}
		
		[Column(Storage="_exceptionMessage", Name="ExceptionMessage", DbType="varchar(200)", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public string ExceptionMessage
		{
			get
			{
				return this._exceptionMessage;
			}
			set
			{
				if ((this._exceptionMessage != value))
				{
                    this.SendPropertyChanging();
					this._exceptionMessage = value;
					this.SendPropertyChanged("ExceptionMessage");
				}
			}
		}
		
		[Column(Storage="_userID", Name="UserID", DbType="int", AutoSync=AutoSync.Never)]
		[DebuggerNonUserCode]
		public System.Nullable<int> UserID
		{
			get
			{
				return this._userID;
			}
			set
			{
				if ((this._userID != value))
				{
                    this.SendPropertyChanging();
					this._userID = value;
					this.SendPropertyChanged("UserID");
				}
			}
		}
		
		[Association(Storage="_eventType", OtherKey="EventTypeID", ThisKey="EventTypeID", Name="FK_event_eventtype", IsForeignKey=true)]
		[DebuggerNonUserCode]
		public EventType EventType
		{
			get
			{
				return this._eventType.Entity;
			}
			set
			{
				if ((this._eventType.Entity != value))
				{
					if ((this._eventType.Entity != null))
					{
						EventType previousValue = this._eventType.Entity;
						// Clearing before Remove matters. Remove runs EventType.Events_Detach,
						// which sets this.EventType to null, and that nested call finds the link
						// already null and returns.
						this._eventType.Entity = null;
						previousValue.Events.Remove(this);
					}
					this._eventType.Entity = value;
					if ((value != null))
					{
						// Add runs EventType.Events_Attach, which assigns this.EventType back to
						// value. Because the link was set on the line above, that nested call does
						// nothing.
						value.Events.Add(this);
						// With a type whose EventTypeID is 2, this event's EventTypeID becomes 2.
						// It is written to the field, so no change events fire.
						this._eventTypeID = value.EventTypeID;
					}
					else
					{
						// The column is a non-null int, so removing the type resets the id to 0
						// rather than null.
						this._eventTypeID = default(int);
					}
				}
			}
		}

		protected virtual void SendPropertyChanging()
		{
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
                handler(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
