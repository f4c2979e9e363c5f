/*
 * Roaming monitor initialised with the TraX client and a storage handler.
 */
namespace com.evrerio.trax.client
{
	public interface IRoamingMonitor
	{
		void init(TraXClient tc, IStorageHandler storageHandler);
	}
}
