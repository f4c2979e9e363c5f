/*
 * Channel item transaction tagged with a service id and a source-of-synch value. serialize writes
 * the base transaction, then these fields through the Serialisor, then an empty int-length
 * extension block. deserialize reads in the same order and skips any such block.
 */
using System;
namespace com.evrerio.trax.shared.content.personal
{
	
	[Serializable]
	public class PersonalServiceTransaction:ChannelItemTransaction, SourceOfSynchIdentifieable
	{
		virtual public long ServiceId
		{
			get
			{
				return serviceId;
			}
			
			set
			{
				this.serviceId = value;
			}
			
		}
		virtual public int SourceOfSynch
		{
			get
			{
				return sourceOfSynch;
			}
			
			set
			{
				this.sourceOfSynch = value;
			}
			
		}
		private long serviceId;
		
		private int sourceOfSynch;
		
		public PersonalServiceTransaction(int sourceOfSynch, long serviceId, ChannelItem[] delta, int transactionId):base(delta, transactionId)
		{
			this.sourceOfSynch = sourceOfSynch;
			this.serviceId = serviceId;
		}

		/// <summary>
		/// Leaves serviceId and sourceOfSynch at 0 until they are set or filled in by deserialize.
		/// </summary>
		public PersonalServiceTransaction()
		{
		}

		public override void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.deserialize(s);
			s.readPersonalServiceTransaction(this);
			// This int-length skip pairs with the int-length write in serialize; the event classes
			// use short-length blocks instead.
			s.skipIntLenBytesOfNewerVersion();
		}
		
		public override void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.serialize(s);
			s.writePersonalServiceTransaction(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder strb = new System.Text.StringBuilder();
			ChannelItem[] items = Delta;
			for (int i = 0; i < items.Length; i++)
			{
				// Items are appended back to back with no separator.
				strb.Append(items[i]);
			}
			return "[PersonalServiceTransaction] serviceId=" + serviceId + ", sourceOfSynch=" + sourceOfSynch + ", " + items.Length + " items: " + strb;
		}
	}
}
