/*
 * Delivery that carries two arrays, normal channel transactions and geographic channel
 * transactions, and either may be null. reset clears both, and hasData reports whether at least
 * one is set. Serialisation uses the Serialisor's channel-delivery methods followed by the
 * short-length newer-version trailer.
 */
namespace com.evrerio.trax.shared.content
{
	using com.evrerio.trax.shared.io;

	public class ChannelDelivery:Delivery
	{
		virtual public GeographicChannelTransaction[] GeographicChannels
		{
			get
			{
				return geographicChannels;
			}
			
			set
			{
				geographicChannels = value;
			}
			
		}
		virtual public ChannelTransaction[] NormalChannels
		{
			get
			{
				return normalChannels;
			}
			
			set
			{
				normalChannels = value;
			}
			
		}
		private ChannelTransaction[] normalChannels;
		private GeographicChannelTransaction[] geographicChannels;
		
		public ChannelDelivery(ChannelTransaction[] normalChannels, GeographicChannelTransaction[] geographicChannels)
		{
			this.normalChannels = normalChannels;
			this.geographicChannels = geographicChannels;
		}
		
        /// <summary>
        /// Leaves both arrays null, so hasData stays false until they are set or deserialized.
        /// </summary>
        public ChannelDelivery () {}

		public override void  reset()
		{
			this.normalChannels = null;
			this.geographicChannels = null;
		}
		
		virtual public bool hasData()
		{
			// Tests for null only: a zero-length normal array with a null geographic array still
			// counts as data.
			return normalChannels != null || geographicChannels != null;
		}

        public override void deserialize(Serialisor s) 
        {
            s.readChannelDelivery(this);
            // Skips any bytes a newer version appended, so the stream stays aligned.
            s.skipShortLenBytesOfNewerVersion();
        }

        public override void serialize(Serialisor s) 
        {
            s.writeChannelDelivery(this);
            s.writeZeroShortLenBytesForNewerVersion();
        }

        public override void v1SkipAware() 
        {
        }

	}
}
