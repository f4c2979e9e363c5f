/*
 * Adds a subscription id to a client event and folds it into everything the base event does. The
 * id is appended to TypeSpecificInfo after a '#' and is combined into the hash and equality. It is
 * also written to or read from the stream right after the base fields. Serialising and
 * deserialising both call base first, so the base fields always come before the id in the stream.
 */
namespace com.evrerio.trax.shared.analytics
{
	using Serialisable = com.evrerio.trax.shared.io.Serialisable;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;

	/// <summary>
	/// abstract superclass for all events with a subscription ID.
	/// </summary>
	public abstract class ClientEventWithSubscriptionID : ClientEvent
	{

		private long subscriptionID;

		public virtual long SubscriptionID
		{
			get
			{
				return subscriptionID;
			}
			set
			{
				this.subscriptionID = value;
			}
		}


		public override string TypeSpecificInfo
		{
			get
			{
				return base.TypeSpecificInfo + "#" + subscriptionID;
			}
		}

		public ClientEventWithSubscriptionID(long subId)
		{
			this.subscriptionID = subId;
		}



		public override int GetHashCode()
		{
			int prime = 31;
			int result = base.GetHashCode();
			// Folds the upper 32 bits of the id onto the lower 32 before the int cast, e.g. id
			// 0x100000002 xor 0x1 gives 0x100000003, which the cast cuts to 3.
			result = prime * result + (int) (subscriptionID ^ (SupportClass.URShift(subscriptionID, 32)));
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
			ClientEventWithSubscriptionID other = (ClientEventWithSubscriptionID) obj;
			if (subscriptionID != other.subscriptionID)
			{
				return false;
			}
			return true;
		}

		public override void serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeSubscriptionClientEvent(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public override void deserialize(Serialisor s)
		{
			base.deserialize(s);
			// Mirrors serialize step for step; reading in a different order than writing would
			// misalign every later field.
			s.readSubscriptionClientEvent(this);
			s.skipShortLenBytesOfNewerVersion();
		}

		public override void v1SkipAware()
		{
		}

		public override string ToString()
		{
			return "ClientEventWithSubscriptionID (" + subscriptionID + ")";
		}
	}

} // namespace com.evrerio.trax.shared.analytics
