/*
 * Mirrors chat events held by other services and keeps this service's copies in step as their
 * owners report changes. Updates only replace events already held under the same ID; an event not
 * seen before is not added. A changed event only marks the read state dirty and notifies
 * listeners.
 */
using System.Collections;
using System.Threading;

namespace com.evrerio.me.client_modules.shared.para_services
{
 public class ParaServiceChat : ParaService {
  protected internal ArrayList ownerChannels;
	public ParaServiceChat(long ID, PushPluginController ppc) : base(ID, ppc) {
		SortingPriorities = new sbyte[] {-2};
	}
	public override void handleBulkEventChange(com.evrerio.me.client_modules.shared.gui.IService inService, com.evrerio.me.client_modules.shared.gui.IPushEvent[] removedEvents, com.evrerio.me.client_modules.shared.gui.IPushEvent[] newEvents) {
		// The whole batch runs under the lock of the events list, and resorting happens only once,
		// after the lock is released.
		object syncRoot = events.SyncRoot;
		Monitor.Enter(syncRoot);
		try {
			for (int i = 0; i < removedEvents.Length; i++) {
				if (events.Contains(removedEvents[i]))
					removeEventAndNotify((PushEvent) removedEvents[i]);
			}
			for (int i = 0; i < newEvents.Length; i++) {
				PushEvent pushEvent = (PushEvent) newEvents[i];
				PushEvent remapEvent = (PushEvent) getEvent(pushEvent.ID);
				if (remapEvent != null) {
					removeEventAndNotify(remapEvent);
					addEventAndNotify(pushEvent);
				}
			}
		} finally {
			Monitor.Exit(syncRoot);
		}
		resortNowIfNecessary();
	}
  public override void handleEventChanged(com.evrerio.me.client_modules.shared.gui.IPushEvent changedEvent, com.evrerio.me.client_modules.shared.gui.IService inService) {
 		if(events.Contains(changedEvent)) {
			readStateDirty = true;
 			notifyListeners_changed(changedEvent);
 		}
  }
  public override void handleEventRemoved(com.evrerio.me.client_modules.shared.gui.IPushEvent removed, com.evrerio.me.client_modules.shared.gui.IService inService) { 
   // Removals for events not held here are ignored.
   if(getEvent(removed.ID)==null)
    return;
   removeEventAndNotify(removed.ID);
  }
  public override void handleNewEvent(com.evrerio.me.client_modules.shared.gui.IPushEvent newEvent, com.evrerio.me.client_modules.shared.gui.IService inService) {
    PushEvent oldEvent = (PushEvent) getEvent(newEvent.ID);
	if(oldEvent!=null) {
		removeEventAndNotify(oldEvent.ID);
		((PushEvent) newEvent).ChatMessages = oldEvent.PreviousChatMessages;
		addEventAndNotify((PushEvent)newEvent);
	}
  }
 }
}
