/*
 * Carries two floats, a maximum distance and a maximum primary sort index, on a subscription-bound
 * client event. It writes and reads them through the Serialisor after the base class's own data,
 * then makes the short-length trailer call.
 */
using com.evrerio.trax.shared.analytics;
namespace com.evrerio.trax.shared.analytics
{
		
	public class ChannelCloseEvent:ClientEventWithSubscriptionID
	{
		public virtual float MaxDistance
		{
			get
			{
				return maxDistance;
			}
			
			set
			{
				this.maxDistance = value;
			}
			
		}
		public virtual float MaxPrimarySortIndex
		{
			get
			{
				return maxPrimarySortIndex;
			}
			
			set
			{
				this.maxPrimarySortIndex = value;
			}
			
		}
		internal float maxDistance;
		internal float maxPrimarySortIndex;
		
		public ChannelCloseEvent():this(- 1L)
		{
		}
		public ChannelCloseEvent(long subId):base(subId)
		{
			// Every instance gets event type code 7, since the parameterless constructor chains
			// here with subscription id -1.
			eventType = 7;
		}
		
		
		public override System.String ToString()
		{
			return "ChannelCloseEvent";
		}

		
		public override void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.serialize(s);
			
			s.writeChannelCloseEvent(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.deserialize(s);
			
			s.readChannelCloseEvent(this);
			s.skipShortLenBytesOfNewerVersion();
		}
	}
}
