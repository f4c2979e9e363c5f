/*
 * Mutable pair of a channel item and a distance, both of which can be replaced after construction.
 */
using com.evrerio.trax.shared.content;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.client.content
{
	/// <summary>* Also contains the position of the last calculation.
	/// 
	/// </summary>
	public class DistanceToChannelItem
	{
		public virtual double Distance
		{
			set
			{
				this.distance = value;
			}
			get
			{
				return this.distance;
			}
			
		}		public virtual ChannelItem Item
		{
			set
			{
				this.item = value;
			}
			get
			{
				return this.item;
			}
			
		}
		
		private ChannelItem item;
		
		/// <summary>
		/// Stored in whatever unit the caller supplies, with no conversion here.
		/// </summary>
		private double distance;
		
		public DistanceToChannelItem(ChannelItem item, double distance)
		{
			this.item = item;
			this.distance = distance;
		}
	}
}
