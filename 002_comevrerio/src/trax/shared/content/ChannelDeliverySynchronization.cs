/*
 * Channel delivery type of DeliverySynchronization, carrying arrays of normal and geographic
 * channel synchronizations. Reading and writing are handed to Serialisor.
 */
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.content
{
	public class ChannelDeliverySynchronization:DeliverySynchronization
	{
		
		virtual public GeographicChannelSynchronization[] GeographicChannels
		{
			
			get
			{
				return geographicChannels;
			}
			
			set
			{
				this.geographicChannels = value;
			}
			
		}
		virtual public ChannelSynchronization[] NormalChannels
		{
			
			get
			{
				return normalChannels;
			}
			
			set
			{
				this.normalChannels = value;
			}
			
		}
		/// <summary>
		/// Must stay equal to case 1 in DeliverySynchronization.getCleanDeliverySynchronization,
		/// which builds this class back from the type byte.
		/// </summary>
		override public sbyte DeliveryType
		{
			get
			{
				return 1;
			}
			
		}
		private ChannelSynchronization[] normalChannels;
		private GeographicChannelSynchronization[] geographicChannels;
		
		public ChannelDeliverySynchronization(ChannelSynchronization[] normalChannels, GeographicChannelSynchronization[] geographicChannels)
		{
			this.normalChannels = normalChannels;
			this.geographicChannels = geographicChannels;
		}
		
		/// <summary>
		/// Used by the factory to create an empty instance for deserialize to fill.
		/// </summary>
		public ChannelDeliverySynchronization()
		{
		}
		
		/// <summary>
		/// Reads the body and then skips the trailing length-prefixed bytes. This mirrors
		/// serialize, which writes the body and then a zero length.
		/// </summary>
		public override void  deserialize(Serialisor s)
		{
			s.readChannelDeliverySynchronization(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  serialize(Serialisor s)
		{
			s.writeChannelDeliverySynchronization(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
	}
}
