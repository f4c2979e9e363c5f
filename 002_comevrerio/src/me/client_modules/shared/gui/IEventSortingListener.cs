/*
 * Notified when the event order of a service has changed.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
	public interface IEventSortingListener
	{
		void handleResorting(IService changedService);
	}

}
