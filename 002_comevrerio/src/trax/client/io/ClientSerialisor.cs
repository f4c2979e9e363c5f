/*
 * Converts client-side content to and from a binary stream. Primitive values go through the static
 * Util helpers on in_Renamed and out_Renamed, and field lists, item bodies and arrays go through
 * the shared Serialisor in ser. Each writeX/readX pair must emit and consume the same values in
 * the same order, or every later value is misaligned. Channels are written as a type byte, an id
 * and an item count with the items. readChannel() consumes that type byte to build an empty
 * channel, then hands this instance to the channel's deserialize.
 */
namespace com.evrerio.trax.client.io
{
	using System;
	using Hashtable = System.Collections.Hashtable;
	using FieldList = com.evrerio.trax.shared.fields.FieldList;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;
	using SerialisorFactoryFactory = com.evrerio.trax.shared.io.SerialisorFactoryFactory;
	using Util = com.evrerio.trax.shared.io.Util;
	using Channel = com.evrerio.trax.client.content.Channel;
	using Dashboard = com.evrerio.trax.client.content.Dashboard;
	using GeographicChannel = com.evrerio.trax.client.content.GeographicChannel;
	using NormalChannel = com.evrerio.trax.client.content.NormalChannel;
	using VersionedChannelItem = com.evrerio.trax.client.content.VersionedChannelItem;
	using Entry = com.evrerio.trax.client.lruqueue.LruQueue.Entry;
	using LruQueue = com.evrerio.trax.client.lruqueue.LruQueue;
	using PersonalServiceChannel = com.evrerio.trax.client.content.personal.PersonalServiceChannel;
	
	public class ClientSerialisor
	{
		virtual public Serialisor Serialisor
		{
			get
			{
				return ser;
			}
			
		}
		private System.IO.BinaryReader in_Renamed;
		private System.IO.BinaryWriter out_Renamed;
		/// <summary>
		/// Shared serialiser. Its output is interleaved with the Util calls, so it has to work on
		/// the same reader and writer. The two-argument constructor arranges this by creating it
		/// from them.
		/// </summary>
		private Serialisor ser;
		
		/// <summary>
		/// Obtains the shared serialiser from SerialisorFactoryFactory.Instance for the given
		/// streams, then delegates to the three-argument constructor.
		/// </summary>
		public ClientSerialisor(System.IO.BinaryReader in_Renamed, System.IO.BinaryWriter out_Renamed):this(in_Renamed, out_Renamed, SerialisorFactoryFactory.Instance.createInstance(in_Renamed, out_Renamed))
		{
		}
		
		public ClientSerialisor(System.IO.BinaryReader in_Renamed, System.IO.BinaryWriter out_Renamed, Serialisor ser)
		{
			this.in_Renamed = in_Renamed;
			this.out_Renamed = out_Renamed;
			this.ser = ser;
		}
		
		public virtual void  writeChannel(Channel channel)
		{
			// The type byte is written here but not read by readChannel(Channel). readChannel()
			// reads it first to choose the channel class before any id is read.
			Util.writeByte(out_Renamed, channel.ChannelType);
			Util.writeInt(out_Renamed, channel.Id);
			writeClientSerialisables(channel.Items);
		}
		
		public virtual void  readChannel(Channel channel)
		{
			channel.Id = Util.readInt(in_Renamed);
			channel.Items = readVersionedChannelItems();
		}
		
		/// <summary>
		/// A null array is written as count 0, so it reads back as an empty array, not null. Each
		/// element serialises itself through this instance.
		/// </summary>
		private void  writeClientSerialisables(ClientSerialisable[] sers)
		{
			if (sers == null)
			{
				Util.writeInt(out_Renamed, 0);
			}
			else
			{
				Util.writeInt(out_Renamed, sers.Length);
				for (int i = 0; i < sers.Length; i++)
				{
					sers[i].serialize(this);
				}
			}
		}
		
		private VersionedChannelItem[] readVersionedChannelItems()
		{
			// The count comes straight from the stream, and a negative value makes the array
			// allocation throw OverflowException. Every element is built as a VersionedChannelItem
			// whatever type was written.
			int i = Util.readInt(in_Renamed);
			VersionedChannelItem[] ret = new VersionedChannelItem[i];
			for (int j = 0; j < i; j++)
			{
				ret[j] = new VersionedChannelItem();
				ret[j].deserialize(this);
			}
			return ret;
		}
		
		public virtual void  writeNormalChannel(NormalChannel channel)
		{
			Util.writeInt(out_Renamed, channel.LastTransactionId);
		}
		
		public virtual void  readNormalChannel(NormalChannel channel)
		{
			channel.LastTransactionId = Util.readInt(in_Renamed);
		}
		
		public virtual void  writeGeographicChannel(GeographicChannel channel)
		{
			Util.writeByte(out_Renamed, channel.Scope);
			System.Collections.Hashtable map = channel.CellIdToTransactions;
			Util.writeInt(out_Renamed, map.Count);
            // Pairs are written in Hashtable enumeration order, which is unspecified. Keys and
            // values must be boxed ints or the casts throw InvalidCastException.
            for (System.Collections.IEnumerator it = map.Keys.GetEnumerator(); it.MoveNext(); )
			{
                int key = (int)it.Current;
				int value_Renamed = (int) map[key];
				Util.writeInt(out_Renamed, key);
				Util.writeInt(out_Renamed, value_Renamed);
			}
		}
		
		public virtual void  readGeographicChannel(GeographicChannel channel)
		{
			channel.Scope = Util.readByte(in_Renamed);
			int count = Util.readInt(in_Renamed);
            // The rebuilt map is a synchronized Hashtable and replaces the channel's map entirely
            // rather than merging into it.
            System.Collections.Hashtable cellIdToTransactions = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
			for (int i = 0; i < count; i++)
			{
				// The key is read before the value, because C# evaluates the indexer argument
				// before the right-hand side. A repeated key keeps the last value read.
				cellIdToTransactions[Util.readInt(in_Renamed)] = Util.readInt(in_Renamed);
			}
			channel.CellIdToTransactions = cellIdToTransactions;
		}
		
		public virtual Channel readChannel()
		{
			// The leading type byte picks an empty channel instance, whose own deserialize then
			// reads the rest.
			Channel ret = Channel.getCleanChannel(Util.readByte(in_Renamed));
			ret.deserialize(this);
			return ret;
		}
		
		public virtual void  readDashboard(Dashboard dashboard)
		{
			dashboard.LastTransactionId = Util.readInt(in_Renamed);
			// A fresh FieldList is filled from the shared serialiser after the transaction id,
			// matching the order used in writeDashboard.
			FieldList fl = new FieldList();
			fl.deserialize(ser);
			dashboard.Fields = fl;
		}
		
		public virtual void  writeDashboard(Dashboard dashboard)
		{
			Util.writeInt(out_Renamed, dashboard.LastTransactionId);
			dashboard.Fields.serialize(ser);
		}
		
		public virtual void  writeVersionedChannelItem(VersionedChannelItem item)
		{
			// The item body goes through the shared serialiser first, then LastUpdateTransactionId
			// follows as an int. readVersionedChannelItem reads them in the same order.
			item.serialize(ser);
			Util.writeInt(out_Renamed, item.LastUpdateTransactionId);
		}
		
		public virtual void  readVersionedChannelItem(VersionedChannelItem item)
		{
			item.deserialize(ser);
			item.LastUpdateTransactionId = Util.readInt(in_Renamed);
		}
		
		public virtual void  writePersonalServiceChannel(PersonalServiceChannel channel)
		{
			Util.writeLong(out_Renamed, channel.ServiceId);
		}
		
		public virtual void  readPersonalServiceChannel(PersonalServiceChannel channel)
		{
			channel.ServiceId = Util.readLong(in_Renamed);
		}
		
		public virtual void  writeTrackingConnection(TrackingConnection c)
		{
			// The order is fixed: five ints, AppId and UserId, five doubles, CurrentBin, the
			// weights array, then two optional values. readTrackingConnection mirrors it exactly.
			Util.writeInt(out_Renamed, c.getPingPeriodMillis());
			Util.writeInt(out_Renamed, c.TimeToWaitForPingResponseMillis);
			Util.writeInt(out_Renamed, c.ProblemsToReachMax);
			Util.writeInt(out_Renamed, c.ReconnectionTimeoutMinMillis);
			Util.writeInt(out_Renamed, c.ReconnectionTimeoutMaxMillis);
			Util.writeShortLenString(out_Renamed, c.AppId);
			Util.writeShortLenString(out_Renamed, c.UserId);
            Util.writeDouble(out_Renamed, c.MinWeight);
            Util.writeDouble(out_Renamed, c.MaxWeight);
            Util.writeDouble(out_Renamed, c.InitialWeight);
            Util.writeDouble(out_Renamed, c.WeightScale);
            Util.writeDouble(out_Renamed, c.GrowthExponent);
			Util.writeInt(out_Renamed, c.CurrentBin);
			ser.writeIntLenDoubles(c.Weights);
			System.String securityToken = c.SecurityToken;
			// A boolean flag tells whether the optional token follows, so the reader knows whether
			// to consume a string.
			if (securityToken != null)
			{
				Util.writeBoolean(out_Renamed, true);
				Util.writeShortLenString(out_Renamed, securityToken);
			}
			else
			{
				Util.writeBoolean(out_Renamed, false);
			}
			System.String[] trackingURLs = c.TrackingURLs;
			if (trackingURLs != null)
			{
				Util.writeBoolean(out_Renamed, true);
				ser.writeShortLenStrings(trackingURLs);
			}
			else
			{
				Util.writeBoolean(out_Renamed, false);
			}
		}
		
		public virtual void  readTrackingConnection(TrackingConnection c)
		{
			c.setPingPeriodMillis(Util.readInt(in_Renamed));
			c.TimeToWaitForPingResponseMillis = Util.readInt(in_Renamed);
			c.ProblemsToReachMax = Util.readInt(in_Renamed);
			c.ReconnectionTimeoutMinMillis = Util.readInt(in_Renamed);
			c.ReconnectionTimeoutMaxMillis = Util.readInt(in_Renamed);
			c.AppId = Util.readShortLenString(in_Renamed);
			c.UserId = Util.readShortLenString(in_Renamed);
            c.MinWeight = Util.readDouble(in_Renamed);
            c.MaxWeight = Util.readDouble(in_Renamed);
            c.InitialWeight = Util.readDouble(in_Renamed);
            c.WeightScale = Util.readDouble(in_Renamed);
            c.GrowthExponent = Util.readDouble(in_Renamed);
			c.CurrentBin = Util.readInt(in_Renamed);
			c.Weights = ser.readIntLenDoubles();
			// When a flag is false, the property is left untouched rather than set to null, so any
			// earlier value survives.
			if (Util.readBoolean(in_Renamed))
			{
				c.SecurityToken = Util.readShortLenString(in_Renamed);
			}
			if (Util.readBoolean(in_Renamed))
			{
				c.TrackingURLs = ser.readShortLenStrings();
			}
		}
		
		public virtual void  readLRUQueue(LruQueue queue)
		{
			queue.MaxSize = Util.readInt(in_Renamed);
			int nItems = Util.readInt(in_Renamed);
			// Entries are rebuilt in stream order and replace the queue's content wholesale.
			// MaxSize is set before them.
			Entry[] vv = new Entry[nItems];
			for (int i = 0; i < nItems; i++)
			{
				Entry e = new Entry();
				e.Obj = Util.readInt(in_Renamed);
				e.Timestamp = Util.readInt(in_Renamed);
				e.StoreTime = Util.readLong(in_Renamed);
				vv[i] = e;
			}
			queue.Content = vv;
		}
		
		public virtual void  writeLRUQueue(LruQueue queue)
		{
			Util.writeInt(out_Renamed, queue.MaxSize);
			// The count comes from size(), while the entries come from enumerating Items. The two
			// must agree or the reader loses alignment.
			Util.writeInt(out_Renamed, queue.size());
			System.Collections.IEnumerator it = queue.Items.GetEnumerator();
			while (it.MoveNext())
			{
				Entry e = (Entry) it.Current;
				Util.writeInt(out_Renamed, e.Obj);
				Util.writeInt(out_Renamed, e.Timestamp);
				Util.writeLong(out_Renamed, e.StoreTime);
			}
		}
	}
}
