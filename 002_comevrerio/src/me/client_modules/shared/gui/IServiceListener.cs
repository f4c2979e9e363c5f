/*
 * Notified when a service is added, deleted or changed.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
	public interface IServiceListener
	{
		void handleNewService(IService newService);
		void handleServiceDeleted(IService deletedService);
		void handleServiceChanged(IService changedService);
	}
}
