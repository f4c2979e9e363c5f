/*
 * Notified of event changes within a service, one event at a time or as a bulk change with arrays
 * of removed and new events.
 */
namespace com.evrerio.me.client_modules.shared.gui
{
	public interface IEventListener
	{
		void handleNewEvent(IPushEvent newEvent, IService inService);
		void handleEventRemoved(IPushEvent removed, IService inService);
		void handleEventChanged(IPushEvent changedEvent, IService inService);
		void handleBulkEventChange(IService inService, IPushEvent[] removedEvents, IPushEvent[] newEvents);
	}
}
