using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.content;

namespace com.evrerio.trax.client.content
{
	/// <summary> A channel whose items are not bound to a place. It stores a last transaction id
	/// with its items.
	/// </summary>
	public class NormalChannel : Channel
	{
		private int lastTransactionId;

		virtual public int LastTransactionId
		{
			get
			{
				return lastTransactionId;
			}

			set
			{
				lastTransactionId = value;
			}

		}

		public override sbyte ChannelType
		{
			get
			{
				return CHANNEL_TYPE_NORMAL;
			}

		}

		public NormalChannel()
		{
		}

		/// <summary>Nothing is derived from the items, so there is nothing to rebuild. </summary>
		override protected internal void itemsChanged()
		{
		}

		override public void deserialize(ClientSerialisor s)
		{
			base.deserialize(s);
			s.readNormalChannel(this);
			s.Serialisor.skipIntLenBytesOfNewerVersion();
		}

		override public void serialize(ClientSerialisor s)
		{
			base.serialize(s);
			s.writeNormalChannel(this);
			s.Serialisor.writeZeroIntLenBytesForNewerVersion();
		}

		override public void v1SkipAware()
		{
		}
	}
}
