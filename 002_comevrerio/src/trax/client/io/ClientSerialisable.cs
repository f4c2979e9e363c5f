/*
 * The same contract as PBClientSerialisable, but over ClientSerialisor.
 */
namespace com.evrerio.trax.client.io
{
	public interface ClientSerialisable
	{

		void serialize(ClientSerialisor s);

		void deserialize(ClientSerialisor s);

		void v1SkipAware();

	}

}
