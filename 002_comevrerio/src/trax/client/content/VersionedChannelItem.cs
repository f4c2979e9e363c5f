/*
 * Extends a ChannelItem with the id of the transaction that last updated it, and serialises it
 * through ClientSerialisor followed by an int-length trailer that readers skip.
 */
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.content;
using com.evrerio.trax.client.io;

namespace com.evrerio.trax.client.content
{
	public class VersionedChannelItem:ChannelItem, com.evrerio.trax.client.io.ClientSerialisable
	{
		virtual public int LastUpdateTransactionId
		{
			get
			{
				return lastUpdateTransactionId;
			}
			set
			{
				lastUpdateTransactionId = value;
			}
			
		}
		private int lastUpdateTransactionId;
		
		/// <summary>
		/// Takes the source item's id and its FieldList reference; the list object is shared, not
		/// copied.
		/// </summary>
		public VersionedChannelItem(ChannelItem d, int transactionId):base()
		{
			Id=(d.Id);
			UpdatedFields=(d.UpdatedFields);
			LastUpdateTransactionId = transactionId;
		}
		
		public VersionedChannelItem()
		{
		}
		
		public virtual void  deserialize(ClientSerialisor s)
		{
			s.readVersionedChannelItem(this);
			// Skips whatever extra int-length block a newer writer appended, so the stream stays
			// aligned for the next read.
			s.Serialisor.skipIntLenBytesOfNewerVersion();
		}
		
		public  virtual void  serialize(ClientSerialisor s)
		{
			s.writeVersionedChannelItem(this);
			s.Serialisor.writeZeroIntLenBytesForNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
	}
}
