/*
 * Adds a channel id to a channel-item transaction and defines its wire format, text form and
 * equality. Writing stores the base transaction, then the channel fields, then a zero-length
 * block. Reading follows the same order and skips any extra bytes a newer format appended after
 * the channel fields, so the read and write order must stay matched.
 */
using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.content
{
	public class ChannelTransaction:ChannelItemTransaction
	{
		public virtual int ChannelId
        {
            get
            {
                return this.channelId;
            }
            set
            {
                this.channelId = value;
            }
        }
		private int channelId;
		public ChannelTransaction(int channelId, ChannelItem[] delta, int transactionId):base(delta, transactionId)
		{
			this.channelId = channelId;
		}
		
		public ChannelTransaction()
		{
			// for serializable
		}

        public override void deserialize(Serialisor s)
        {
            base.deserialize(s);
            s.readChannelTransaction(this);
            s.skipIntLenBytesOfNewerVersion();
        }

        public override void serialize(Serialisor s)
        {
            base.serialize(s);
            s.writeChannelTransaction(this);
            s.writeZeroIntLenBytesForNewerVersion();
        }


		public override void v1SkipAware()
		{
			// nothing to do
		}

		/// <summary>
		/// Example: channel 3, transaction 7 with two items gives "channelId 3, transactionId 7,
		/// with 2 channel items"; a null Delta leaves off the item count.
		/// </summary>
		public override String ToString()
		{
			String result = "channelId " + channelId + ", transactionId " + TransactionId;
			if(Delta != null)
				result += ", with " + Delta.Length + " channel items";
			return result;
		}
		
		public virtual String toStringWithContent()
		{
			String result = ToString() + "\n";
			for(int i=0; i<Delta.Length; i++)
			{
				ChannelItem item = Delta[i];
				result += item.ToString() + "\n";
			}
			return result;
		}
		
		public override bool Equals(Object obj)
		{
			if(obj == null)
				return false;
			if(this.GetType() != obj.GetType())
				return false;
			
			ChannelTransaction other = (ChannelTransaction) obj;
			if(this.channelId != other.channelId)
				return false;
			// If both fields hold the same array, or both are null, the element comparison is
			// skipped. Otherwise both arrays must be non-null and the same length, and each pair
			// of items, in order, must match under both Equals and fieldsEqual.
			if(this.Delta != other.Delta)
			{
				if(Delta == null || other.Delta == null || Delta.Length != other.Delta.Length)
					return false;
				for(int i=0; i<Delta.Length; i++)
				{
					ChannelItem tmpMyItem = Delta[i];
					ChannelItem tmpOtherItem = other.Delta[i];
					if(!tmpMyItem.Equals(tmpOtherItem))
						return false;
					if(!tmpMyItem.fieldsEqual(tmpOtherItem))
						return false;
				}
			}
			if(TransactionId != other.TransactionId)
				return false;
			return true;
		}
		
		/// <summary>
		/// Hashes the channel id and transaction id, which Equals also compares, so equal transactions
		/// hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return unchecked(channelId * 31 + TransactionId.GetHashCode());
		}
	}
}
