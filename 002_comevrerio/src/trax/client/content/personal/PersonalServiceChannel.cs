using com.evrerio.trax.client.io;

namespace com.evrerio.trax.client.content.personal
{
	/// <summary> The channel that holds the items of one personal service.
	/// </summary>
	public class PersonalServiceChannel : Channel
	{
		private long serviceId;

		virtual public long ServiceId
		{
			get
			{
				return serviceId;
			}

			set
			{
				serviceId = value;
			}

		}

		public override sbyte ChannelType
		{
			get
			{
				return CHANNEL_TYPE_PERSONAL_SERVICE;
			}

		}

		public PersonalServiceChannel()
		{
		}

		/// <summary>Nothing is derived from the items, so there is nothing to rebuild. </summary>
		override protected internal void itemsChanged()
		{
		}

		override public void deserialize(ClientSerialisor s)
		{
			base.deserialize(s);
			s.readPersonalServiceChannel(this);
			s.Serialisor.skipIntLenBytesOfNewerVersion();
		}

		override public void serialize(ClientSerialisor s)
		{
			base.serialize(s);
			s.writePersonalServiceChannel(this);
			s.Serialisor.writeZeroIntLenBytesForNewerVersion();
		}

		override public void v1SkipAware()
		{
		}
	}
}
