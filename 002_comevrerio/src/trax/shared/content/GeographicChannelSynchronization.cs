/*
 * Holds a channel id with two int arrays, cell ids and transaction ids. It writes and reads them
 * through the Serialisor, followed by the int-length trailer call.
 */
using com.evrerio.trax.shared.io;
namespace com.evrerio.trax.shared.content
{
	
	/// <summary> Utility data structure used by GeographicChannelSynchronizationInfo</summary>
	public class GeographicChannelSynchronization:Serialisable
	{
		public virtual int ChannelId
		{
			get
			{
				return channelId;
			}
			
			set
			{
				this.channelId = value;
			}
			
		}
		public virtual int[] CellIds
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
		public virtual int[] TransactionIds
		{
			get
			{
				return transactionIds;
			}
			
			set
			{
				this.transactionIds = value;
			}
			
		}
		private int channelId;
		private int[] cellIds;
		private int[] transactionIds;
		
		/// <summary>
		/// The arrays are stored by reference, not copied, so later changes made by the caller show
		/// through.
		/// </summary>
		public GeographicChannelSynchronization(int channelId, int[] cellIds, int[] transactionIds)
		{
			this.channelId = channelId;
			this.cellIds = cellIds;
			this.transactionIds = transactionIds;
		}
		
		public GeographicChannelSynchronization()
		{
		}
		
		/// <summary>
		/// Reading and writing use the int-length trailer variants rather than the short-length
		/// ones used by the other types here. The read and write pair must stay matched.
		/// </summary>
		public virtual void  deserialize(Serialisor s)
		{
			s.readGeographicChannelSynchronization(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(Serialisor s)
		{
			s.writeGeographicChannelSynchronization(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
	}
}
