/*
 * Holds the shared data of a channel-item transaction, an array of changed items and a transaction
 * id, and hands serialization to the Serialisor's channel-item-transaction read and write methods.
 * Subclasses extend deserialize and serialize by calling these first and then handling their own
 * fields, and must implement v1SkipAware.
 */
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.content
{
	public abstract class ChannelItemTransaction:Serialisable
	{
		public virtual ChannelItem[] Delta
        {
            get
            {
                return delta;
            }
            set
            {
                this.delta = value;
            }
        }
        public virtual int TransactionId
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
		private ChannelItem[] delta;
		
		private int transactionId;
		
		public ChannelItemTransaction(ChannelItem[] delta, int transactionId)
		{
			this.delta = delta;
			this.transactionId = transactionId;
		}
		
		public ChannelItemTransaction()
		{
			// for serializable
		}

		public virtual void  deserialize(Serialisor s)
		{
			s.readChannelItemTransaction(this);
		}

		public virtual void  serialize(Serialisor s)
		{
			s.writeChannelItemTransaction(this);
		}

		public abstract void v1SkipAware();
	}
}
