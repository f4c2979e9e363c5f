namespace com.evrerio.me.shared.events
{
	using com.evrerio.me.shared.io;
	
	/// <summary> A <code>ContentBlock</code> is a part of the actual push event</summary>
	/// <seealso cref="PushEvent">
	/// </seealso>
	public abstract class ContentBlock:PBSerialisable
	{
		/// <summary> Gets the type id for this content block instance. The Ids are provided in the
		/// {@link ContentBlockType} class.
		/// </summary>
		/// <returns> The type of this content block.
		/// </returns>
		abstract public sbyte ContentBlockType
		{
			// Type id used to pick the concrete block when reading.
			get;
			
		}
		
		
		/// <summary> Deserializes a passed serialised form of this content block into the fields contained in this instance.</summary>
		/// <param name="pbs"> Serialisor which wraps the reading input source.
		/// </param>
		public abstract void  deserialize(PBSerialisor pbs);
		
		/// <summary> Serialises this content block into a usable format depending on the supplied serialisor.</summary>
		/// <param name="pbs"> Serialisor which wraps the writing output target.
		/// </param>
		public abstract void  serialize(PBSerialisor pbs);
		
		/// <summary> Allows to grab data from items interpreted during deserialisation. This may
		/// happen in situations where newer instances send specific information
		/// elements which might result in an inconsistency when parsed by
		/// a client which doesn't know about this element. So at the end of
		/// deserialising, the item can check using this converting method
		/// if some value must be set in a dependent item.
		/// </summary>
		public abstract void  v1SkipAware();
	}
}
