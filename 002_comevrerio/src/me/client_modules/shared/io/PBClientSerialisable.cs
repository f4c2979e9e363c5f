/*
 * Serialisation contract over PBClientSerialisor: serialize, deserialize and v1SkipAware.
 */
namespace com.evrerio.me.client_modules.shared.io
{
	public interface PBClientSerialisable
	{

		void serialize(PBClientSerialisor s);

		void deserialize(PBClientSerialisor s);

		void v1SkipAware();

	}

}
