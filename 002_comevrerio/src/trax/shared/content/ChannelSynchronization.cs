/*
 * Holds a channel id and transaction id pair and moves it through a Serialisor, which reads and
 * writes the two fields.
 */
namespace com.evrerio.trax.shared.content
{
	
	using Serialisable    = com.evrerio.trax.shared.io.Serialisable;
	using Serialisor      = com.evrerio.trax.shared.io.Serialisor;
	using Util            = com.evrerio.trax.shared.io.Util;
	
	public class ChannelSynchronization:Serialisable, Transactionable
	{
		virtual public int ChannelId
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
		virtual public int TransactionId
		{
			get
			{
				return transactionId;
			}
			
			set
			{
				this.transactionId = value;
			}
			
		}
		private int channelId;
		private int transactionId;
		

		public ChannelSynchronization()
		{
		}

		public ChannelSynchronization(int channelId, int transactionId)
		{
			this.channelId = channelId;
			this.transactionId = transactionId;
		}

		public virtual void  deserialize(Serialisor s)
		{
			s.readChannelSynchronization(this);
			// Runs after the fields so that bytes appended by a newer writer are passed over;
			// serialize writes a zero-length block at the same point, which keeps both sides
			// aligned.
			s.skipShortLenBytesOfNewerVersion();
		}

		public virtual void  serialize(Serialisor s)
		{
			s.writeChannelSynchronization(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}

		public virtual void  v1SkipAware()
		{
		}
	}
}
