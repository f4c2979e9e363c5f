using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.content;

namespace com.evrerio.trax.client.content
{
	/// <summary> 
	/// Here you see what the client side channel has in common with the server side.
	/// These are the methods you'd find in a typical implementation of <tt>Channel</tt>.
	/// 
	/// It is worth your while to have a thourough look at this class.
	/// 
	/// The operations you find here, are those that the clientside needs to deal with
	/// the channel either as a composite, or a channel that consists of ChannelItem's.
	/// 
	/// Operations for providing and accessing organizational properties of a channel
	/// are also carried into their own classes on the clientside. To read more on them,
	/// refer to:
	/// 
	/// -ChannelItem
	/// <ul>
	/// <li> Access and change rights ( UserField and sets of already build UserFields)
	/// <li> ContextRelationship towards other channels by identity and field mapping
	/// ( decides scope of contexts and ability to interact spatially)
	/// <li> ReactiveIlustrations, to be added for feedback during drag and drop
	/// <li> A class that defines what is put on the socket, and how it is 
	/// consumed by the server side.
	///
	/// <p>
	///
	/// -ServersideChannel
	/// <ul>
	/// <li>More precise info on the instantiating and merging of channels on the 
	/// serverside
	/// <li>Specific operations on the serverside channel for uinque policies on 
	/// at a request of typical actions like incoming query or incoming 
	/// client update.
	/// 
	/// </ul>
	/// 
	/// 
	/// </summary>
	
	public abstract class Channel : com.evrerio.trax.shared.content.Channel
	{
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

		public abstract sbyte ChannelType { get; } 
		public Channel(): this(0)
		{
		}
		
		public Channel(int id)
		{
			this.id = id;
		}
		
		/// <summary>
		/// Replaces the items with the delta, then records the transaction, then runs the change
		/// hook, and only then notifies the listener, so the listener always sees the reindexed
		/// state.
		/// </summary>
		virtual public void  mergeUpdate(ChannelItem[] delta, MergeUpdateListener updateListener, int transactionId)
		{
			setItems(delta);
			this.lastTransactionId = transactionId;
			// Subclasses rebuild their derived structures here, before the listener is called.
			itemsChanged();
			// The listener may be null, in which case no notification is made.
			if (updateListener != null)
			{
				updateListener.itemsUpdated();
			}
		}
		
		/// <summary>To be overrided by sub classes that need to invalidate some datastructures on change. </summary>
		override protected internal void  preSetItems()
		{
		}
		
		/// <summary>To be overrided by subclasses that need to invalidate their datastructures when new items come in. </summary>
		override protected internal void  postSetItems()
		{
		}
		
		override public void  deserialize(ClientSerialisor cs)
		{
			cs.readChannel(this);
		}
		
		override public void  serialize(ClientSerialisor cs)
		{
			cs.writeChannel(this);
		}
	}
}
