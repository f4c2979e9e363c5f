/*
 * Extends a channel transaction with a list of cell ids. It serializes the base fields first, then
 * its own fields, then an empty trailer block. Deserialize reads in that same order, so the two
 * methods must stay in step.
 */
using Serialisor = com.evrerio.trax.shared.io.Serialisor;

namespace com.evrerio.trax.shared.content
{
	
	public class GeographicChannelTransaction : ChannelTransaction
	{
		virtual public int[] CellIds
		{
			get
			{
				return cellIds;
			}
			
			set
			{
				this.cellIds = value;
			}
			
		}
		
		private int[] cellIds;
		
		public GeographicChannelTransaction(int channelId, ChannelItem[] delta, int transactionId, int[] cellIds):base(channelId, delta, transactionId)
		{
			this.cellIds = cellIds;
		}
		
		/// <summary>
		/// Leaves CellIds null until it is set or read in by deserialize.
		/// </summary>
		public GeographicChannelTransaction()
		{
		}
		
		
		public override void  deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readGeographicChannelTransaction(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		public override void  serialize(Serialisor s)
		{
			base.serialize(s);
			s.writeGeographicChannelTransaction(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
	}
}
