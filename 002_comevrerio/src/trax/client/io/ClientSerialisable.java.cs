using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.client.io
{
	
	/// <summary>This interface defines the serialisation process for objects needed in client-server
	/// communication. The objects are serialised so they can be sent over the
	/// network and deserialised by the other side of communication.
	/// </summary>
	
	public interface ClientSerialisable : Serialisable
	{
	}
}
