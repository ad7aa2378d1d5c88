/*
 * Holds one event type row and the collection of Events that reference it. The constructor wires
 * the Events set to Events_Attach and Events_Detach. Adding or removing an Event therefore updates
 * that event's EventType link, and through it its EventTypeID.
 */
namespace GARVIDEX.GARVIRA.Data
{
	using System.ComponentModel;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using DbLinq.Data.Linq;
	using System;
	
	/// <summary>
	/// Maps a row of garvira.eventtype. One type owns many Events.
	/// </summary>
	[Table(Name="garvira.eventtype")]
	public class EventType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _eventTypeID;
		
		private string _type;
		
		private EntitySet<Event> _events;

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public EventType()
		{
			this._events = new EntitySet<Event>(new Action<Event>(this.Events_Attach), new Action<Event>(this.Events_Detach));
		}
		
		/// <summary>
		/// Not database generated, unlike the Event key, so callers must supply this id themselves.
		/// </summary>
		[Column(Storage="_eventTypeID", Name="EventTypeID", DbType="int", IsPrimaryKey=true, AutoSync=AutoSync.Never, CanBeNull=false)]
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
                    this.SendPropertyChanging();
					this._eventTypeID = value;
					this.SendPropertyChanged("EventTypeID");
				}
			}
		}
		
		[Column(Storage="_type", Name="Type", DbType="varchar(50)", AutoSync=AutoSync.Never, CanBeNull=false)]
		[DebuggerNonUserCode]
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
		
		[Association(Storage="_events", OtherKey="EventTypeID", ThisKey="EventTypeID", Name="FK_event_eventtype")]
		[DebuggerNonUserCode]
		public EntitySet<Event> Events
		{
			get
			{
				return this._events;
			}
			set
			{
				// Replaces the set built in the constructor outright, and this setter runs no
				// attach or detach for events already in either set.
				this._events = value;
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
		
		private void Events_Attach(Event entity)
		{
			// Raises PropertyChanging on the type with the shared empty name because its
			// collection is changing; no PropertyChanged follows.
			this.SendPropertyChanging();
			// Pointing the event at this type also copies EventTypeID into the event through the
			// Event.EventType setter.
			entity.EventType = this;
		}
		
		private void Events_Detach(Event entity)
		{
			this.SendPropertyChanging();
			// Setting null through Event.EventType resets that event's EventTypeID to 0.
			entity.EventType = null;
		}
	}
}
