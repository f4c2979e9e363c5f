/*
 * Keeps a bounded set of int keys, each with an expiry minute and a store time. A synchronized
 * Hashtable maps keys to Entry nodes, and a doubly linked list of the same nodes keeps insertion
 * order with the newest at head. add evicts from the tail once the map reaches MaxSize. contains
 * and getStoreTime drop expired entries lazily but never reorder the list. Items and Content let a
 * serialisor take and restore a snapshot.
 */
using System;
using System.Collections;
using com.evrerio.trax.client.io;

namespace com.evrerio.trax.client.lruqueue
{
	/// <summary>This class implements a lru queue consisting of an Integer key and a timestamp as
	/// value.  The timestamp is the validity of the key entry
	/// </summary>
	
	public class LruQueue:ClientSerialisable
	{
		public virtual Entry[] Items
		{
			get
			{
				// The array is sized from the map and filled by walking from tail along before
				// links, so index 0 holds the oldest entry.
				int count = size();
				Entry[] items = new Entry[count];
				
				// With an empty map the array has no slot for the loop's first write, so it
				// returns at once.
				if (items.Length == 0)
					return items;
				
				int i = 0;
				Entry entry = tail;

                do
                {
                    items[i] = entry;
                    i = i + 1;
                    Entry help = entry.before;
                    entry = help;
                }
                while (!(entry == null));
				
				return items;
			}
			
		}
		public virtual Entry[] Content
		{
            set
            {
                // The map and the linked list are cleared before the entries are re-added.
                map.Clear();
                head = null;
                tail = null;

                // Adding in array order puts each later element at head, so an oldest-first array
                // from Items keeps its order.
                for (int i = 0; i < value.Length; i++)
                {
                    add(value[i].obj, value[i].validUntil, value[i].storeTime);
                }
            }
			
		}
		public virtual int MaxSize
		{
			get
			{
                return this.maxSize;
			}

            set
            {
                this.maxSize = value;
            }
		}
		private int maxSize;

        private System.Collections.Hashtable map;
		
		private int CurrentTimeStampMinutes
		{
			get
			{
                // Ticks minus a fixed offset, divided by 10000, give milliseconds, which are then
                // truncated to whole minutes; for example 119999 ms gives minute 1.
                return systemMillisToMinutes((DateTime.Now.Ticks - 621355968000000000L) / 10000);
			}
		}
		private Entry head;
		private Entry tail;
		
		
		public LruQueue(int maxSize):this()
		{
			this.maxSize = maxSize;
		}

		public LruQueue()
		{
            map = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
		}
		
		private int systemMillisToMinutes(long systemMillis)
		{
			return (int) (systemMillis / (60*1000));
		}
		
		public virtual void add(int obj, int timeToLiveMinutes)
		{
            add(obj, timeToLiveMinutes, (DateTime.Now.Ticks - 621355968000000000L) / 10000);
		}
		
		private void  add(int obj, int timeToLiveMinutes, long storeTime)
		{
			Int32 key = obj;
			
			// Expiry is an absolute minute: store minute 100 plus a TTL of 30 gives validUntil
			// 130, which is still live at minute 130 and dropped at 131.
			int ttl = systemMillisToMinutes(storeTime) + timeToLiveMinutes;
			
			// remove the last if the queue is full
			if (map.Count >= maxSize && !map.ContainsKey(key))
			{
				// Only a new key triggers eviction when the map is full, and it evicts the tail.
				// That is the oldest insertion, because reads never move entries.
				int toDelete = tail.obj;
				remove(ref toDelete, tail);
			}
			
			// remove if update
			if (contains(obj))
			{
				
				// Reached only for a live key, because contains deletes an expired entry and
				// returns false, so that key is added fresh. A live entry is unlinked and re-added
				// at head, keeping its original store time while its expiry is recomputed.
				Entry e = (Entry) map[key];
				
				storeTime = e.storeTime;

                remove(ref key, e);
			}
			
			// add
			Entry entry = new Entry();
			
			map[key] = entry;
			
			entry.storeTime = storeTime;
			entry.validUntil = ttl;
			entry.obj = obj;
			
			// before points toward head and after toward tail, so the old head's before link must
			// point at the new entry.
			if (head == null)
			{
				head = entry;
				tail = entry;
				
				entry.before = null;
				entry.after = null;
			}
			else
			{
				entry.after = head;
				head = entry;
				entry.after.before = entry;
			}
		}
		
        public virtual void remove(int obj)
		{
			Int32 key = obj;
			Entry e = (Entry) map[key];
			if (e != null)
				remove(ref key, e);
		}
		
		public virtual bool contains(int obj)
		{
			return contains(obj, CurrentTimeStampMinutes);
		}

        protected internal virtual bool contains(int obj, int timestamp)
		{
			Int32 key = obj;
			Entry entry = (Entry) map[key];
			
			if (entry == null)
				return false;
			
			int timeValidUntil = timestamp;
			
			if (entry.validUntil < timeValidUntil)
			{
				remove(ref key, entry);
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Returns the store time in milliseconds, or -1 when the key is absent or expired; an
		/// expired key is also removed.
		/// </summary>
		public virtual long getStoreTime(int obj)
		{
			Int32 key = obj;
			Entry entry = (Entry) map[key];
			
			if (entry == null)
				return - 1;
			
			int timeValidUntil = CurrentTimeStampMinutes;
			
			if (entry.validUntil < timeValidUntil)
			{
				remove(ref key, entry);
				return - 1;
			}
			
			return entry.storeTime;
		}
		
		/// <summary>
		/// Unlinks e from the map and the list. No before link means e is the head; no after link
		/// means e is the tail, so its before entry becomes the new tail.
		/// </summary>
		private void  remove(ref int obj, Entry e)
		{
			map.Remove(obj);
			
			if (e.before == null)
			{
				head = e.after;
				if (e.after != null)
				{
					e.after.before = null;
				}
			}
			else
			{
				e.before.after = e.after;
				if (e.after != null)
				{
					e.after.before = e.before;
				}
				else
				{
					tail = e.before;
				}
			}
		}
		
		public override System.String ToString()
		{
			System.String ret = "";
			Entry e = head;

            while (e != null)
            {
                ret += e + "\n";
                Entry help = e.after;
                e = help;
            }
			return ret;
		}
		
		/// <summary>
		/// Reads the serialized content of this object from the given stream.
		/// </summary>
		/// <param name="s">The stream to read from.</param>
		/// <seealso cref="ClientSerialisor.readLRUQueue"/>
		public virtual void  deserialize(ClientSerialisor s)
		{
			// Reads in the same order serialize writes: queue content first, then the trailing
			// block.
			s.readLRUQueue(this);
			s.Serialisor.skipIntLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(ClientSerialisor s)
		{
			s.writeLRUQueue(this);
			s.Serialisor.writeZeroIntLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}

		/// <summary>
		/// Node shared by the map and the list; validUntil is in minutes, storeTime in
		/// milliseconds, and Timestamp exposes validUntil.
		/// </summary>
		public class Entry
		{
	
			internal int validUntil;
			internal long storeTime;
			internal int obj;
			
			internal Entry before;
			internal Entry after;
			
			public virtual int Obj
			{
				get
				{
					return obj;
				}
				
				set
				{
					obj = value;
				}
				
			}
			public virtual int Timestamp
			{
				get
				{
					return validUntil;
				}
				
				set
				{
					validUntil = value;
				}
				
			}
			public virtual long StoreTime
			{
				get
				{
					return storeTime;
				}
				
				set
				{
					storeTime = value;
				}
				
			}
			
			public override System.String ToString()
			{
				return obj + " " + validUntil;
			}
		}

		public virtual int size()
		{
			return map.Count;
		}
	}
}
