namespace com.evrerio.trax.shared.analytics
{
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;

	/// <summary>
	/// abstract superclass for all events with an event ID.
	/// </summary>
	public abstract class ClientEventWithEventId : ClientEventWithSubscriptionID
	{

		protected internal string eventId;

		/// <summary>
		/// The queue writes the id as an index into its event id table, not in this event's block.
		/// </summary>
		public virtual string EventId
		{
			get
			{
				return eventId;
			}
			set
			{
				this.eventId = value;
			}
		}


		public override string TypeSpecificInfo
		{
			get
			{
				return base.TypeSpecificInfo + "#" + eventId;
			}
		}

		public ClientEventWithEventId(long subId) : base(subId)
		{
		}



		public override int GetHashCode()
		{
			int prime = 31;
			int result = base.GetHashCode();
			result = prime * result + ((eventId == null) ? 0 : eventId.GetHashCode());
			return result;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}
			if (!base.Equals(obj))
			{
				return false;
			}
			if (GetType() != obj.GetType())
			{
				return false;
			}
			ClientEventWithEventId other = (ClientEventWithEventId) obj;
			return eventId == null ? other.eventId == null : eventId.Equals(other.eventId);
		}

		public override void serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public override void deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.skipShortLenBytesOfNewerVersion();
		}

		public override void v1SkipAware()
		{
		}

		public override string ToString()
		{
			return "ClientEventWithEventId (" + eventId + ")";
		}
	}

} // namespace com.evrerio.trax.shared.analytics
