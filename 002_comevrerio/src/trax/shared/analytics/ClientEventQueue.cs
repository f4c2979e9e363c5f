/*
 * Queues client analytics events in arrival order and assigns small integer ids to their
 * subscription ids and event ids. Serialisation goes through a Serialisor, which reads and writes
 * the whole queue. As a piggy-backed PDU provider, getAndCleanData serializes the queue and
 * empties it in one locked step, so no event is lost or sent twice between the two steps. logEvent
 * keeps event times non-decreasing and tracks the oldest time for OldestDataAge.
 */
using System;
namespace com.evrerio.trax.shared.analytics
{
	
	using Serialisable = com.evrerio.trax.shared.io.Serialisable;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;
	using SerialisorFactoryFactory = com.evrerio.trax.shared.io.SerialisorFactoryFactory;
	using IPiggyBackedPDUProvider = com.evrerio.trax.shared.io.openConnection.IPiggyBackedPDUProvider;
	
	
	public class ClientEventQueue:Serialisable, IPiggyBackedPDUProvider
	{
		/// <summary>
		/// Reset to Int64.MaxValue by clear, meaning an empty queue.
		/// </summary>
		private long oldestData=System.Int64.MaxValue;
		public virtual int Size
		{
			get
			{
				return events.Count;
			}
			
		}
		public virtual System.Collections.Hashtable SubsIdTable
		{
			get
			{
				return subsIdTable;
			}
			
			set
			{
				this.subsIdTable = value;
			}
			
		}
		public virtual sbyte PDUType
		{
			get
			{
				return 47;
			}
			
		}
		public virtual System.Collections.Hashtable EventIdTable
		{
			get
			{
				return eventIdTable;
			}
			
			set
			{
				this.eventIdTable = value;
			}
			
		}
		/// <summary>Gets the timestamp of the oldest ClientEvent in this queue
		/// </summary>
		/// <returns> millis of the oldest event in this queue or Long.MaxValue if
		/// there are no events.
		/// </returns>
		virtual public long OldestDataAge
		{
			get
			{
				return oldestData;
			}
			
		}
		private System.Collections.ArrayList events;
		private System.Collections.Hashtable subsIdTable; // trax-event-subs-ID->action-subs-id
		private System.Collections.Hashtable eventIdTable; // event-id->action-id
		
		public ClientEventQueue()
		{
			events = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
			subsIdTable = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
			eventIdTable = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
		}
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readClientEventQueue(this);
			// serialize appends the trailer that this call skips, and the two must stay paired.
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeClientEventQueue(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
			// pass
		}
		
		public virtual void  logEvent(ClientEvent e)
		{
			lock (this)
			{
				events.Add(e);
				// Each event is compared only with the one before it. If an event at 990 follows
				// one at 1000, its time becomes 1001, so stored times never decrease.
				if (events.Count > 1)
				{
					ClientEvent last = (ClientEvent) events[events.Count - 2];
					if (last.Time > e.Time)
					{
						e.Time = last.Time + 1;
					}
				}
				
				if (e is ClientEventWithSubscriptionID)
				{
					ClientEventWithSubscriptionID csub = (ClientEventWithSubscriptionID) e;
					long svSubsId = csub.SubscriptionID;
					if (!subsIdTable.Contains((System.Int64) svSubsId))
					{
						// this svSubsId does not have a trax-event-subscription-ID yet
						int traxEventSubsID = subsIdTable.Count;
						subsIdTable[svSubsId] = (System.Int32) traxEventSubsID;
					}
					else
					{
						int traxEventSubsID = (System.Int32) subsIdTable[svSubsId];
					}
				}
				
				if (e is ClientEventWithEventId)
				{
					ClientEventWithEventId csub = (ClientEventWithEventId) e;
					System.String eventId = csub.EventId;
					if (!eventIdTable.Contains((System.Object) eventId))
					{
						// this eventId does not have an id yet
						int id = eventIdTable.Count;
						eventIdTable[eventId] = (System.Int32) id;
					}
					else
					{
						int id = (System.Int32) eventIdTable[eventId];
					}
				}
				
				oldestData = System.Math.Min(oldestData, e.Time);
			}
		}
		
		/// <returns> number of events in this queue.
		/// </returns>
		public virtual int size()
		{
			return events.Count;
		}
		
		/// <param name="i">index, must be less than size()
		/// </param>
		/// <returns> the ith event.
		/// </returns>
		public virtual ClientEvent get_Renamed(int i)
		{
			return (ClientEvent) events[i];
		}
		
		public  override bool Equals(System.Object obj)
		{
			if (!(obj is ClientEventQueue))
			{
				return false;
			}
			
			ClientEventQueue ceq = (ClientEventQueue) obj;
			// Only the events and the subscription table are compared. The event id table and
			// oldestData play no part.
			bool a = SupportClass.EqualsSupport.Equals(this.events, ceq.events);
			bool b = SupportClass.EqualsSupport.Equals(this.subsIdTable, ceq.subsIdTable);
			
			return a && b;
		}
		
		public virtual void  clear()
		{
			oldestData = System.Int64.MaxValue;
			events.Clear();
			subsIdTable.Clear();
			eventIdTable.Clear();
		}
		
		public virtual sbyte[] getAndCleanData()
		{
			// Locks on the same object as logEvent, so an event logged during this call lands
			// wholly in this batch or wholly in the next.
			lock (this)
			{
				System.IO.MemoryStream baos = new System.IO.MemoryStream();
				System.IO.BinaryWriter dout = new System.IO.BinaryWriter(baos);
				Serialisor ser = SerialisorFactoryFactory.Instance.createInstance(null, dout);
				serialize(ser);
				dout.Close();
				clear();
				return SupportClass.ToSByteArray(baos.ToArray());
			}
		}
		
		public virtual bool hasData()
		{
			return size() > 0;
		}
		
		public  override System.String ToString()
		{
			return base.ToString() + " " + SupportClass.CollectionToString(events);
		}
		
		public  override int GetHashCode()
		{
			// Equal queues hold the same number of events.
			return events.Count;
		}
	}
}
