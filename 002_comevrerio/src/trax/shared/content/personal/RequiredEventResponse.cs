/*
 * Serialisable response pairing a ChannelItem event with a subscription id, read and written
 * through the Serialisor and followed by its int-length trailer.
 */
using com.evrerio.trax.shared.content.personal;
using com.evrerio.trax.shared.io;


namespace com.evrerio.trax.shared.content.personal
{
	public class RequiredEventResponse : Serialisable
	{
		internal ChannelItem event_Renamed;
		private long subscriptionId;

		public virtual long SubscriptionId
		{
			get { return subscriptionId; }
		}

		/// <summary>
		/// The setter is named SubscriptionIds while the getter is SubscriptionId; both use the
		/// same field.
		/// </summary>
		public virtual long SubscriptionIds
		{
			set { this.subscriptionId = value;  }
		}

		public virtual ChannelItem Event
		{
			get { return event_Renamed; }
			set { event_Renamed = value; }
		}

		public RequiredEventResponse(ChannelItem event_Renamed, long subscriptionId)
		{
			this.event_Renamed = event_Renamed;
			this.subscriptionId = subscriptionId;
		}

		/// <summary>
		/// Leaves the event null and the id at zero until deserialize fills them.
		/// </summary>
		public RequiredEventResponse()
		{
		}

		public virtual void deserialize(Serialisor s)
		{
			s.readRequiredEventResponse(this);
			s.skipIntLenBytesOfNewerVersion();
		}

		public virtual void serialize(Serialisor s)
		{
			s.writeRequiredEventResponse(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}
	}
}
