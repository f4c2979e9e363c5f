/*
 * Provides the base for services that hold events owned by other services and are told when those
 * events change. Subclasses supply the four handlers for bulk, changed, removed and new events,
 * and the constructor sets type code 4. OwnerlessEvents walks the held events and asks the plugin
 * controller for each event's owning service by its subscription id.
 */
using System.Collections;
using com.evrerio.me.client_modules.shared.gui;

namespace com.evrerio.me.client_modules.shared.para_services
{
 public abstract class ParaService : Service, com.evrerio.me.client_modules.shared.gui.IEventListener {
  public ParaService(long ID, PushPluginController ppc) : base(ID,ppc) {
   serviceType = 4;
  }
  public abstract void handleBulkEventChange(com.evrerio.me.client_modules.shared.gui.IService inService, com.evrerio.me.client_modules.shared.gui.IPushEvent[] removedEvents, com.evrerio.me.client_modules.shared.gui.IPushEvent[] newEvents);
  public abstract void handleEventChanged(com.evrerio.me.client_modules.shared.gui.IPushEvent changedEvent, com.evrerio.me.client_modules.shared.gui.IService inService);
  public abstract void handleEventRemoved(com.evrerio.me.client_modules.shared.gui.IPushEvent removed, com.evrerio.me.client_modules.shared.gui.IService inService);
  public abstract void handleNewEvent(com.evrerio.me.client_modules.shared.gui.IPushEvent newEvent, com.evrerio.me.client_modules.shared.gui.IService inService);
  
  public virtual com.evrerio.me.client_modules.shared.gui.IPushEvent[] OwnerlessEvents {
   get {
    ArrayList c = ArrayList.Synchronized(new ArrayList(10));
    com.evrerio.me.client_modules.shared.gui.IPushEvent[] events = this.Events;
    for(int i=0; i < events.Length; i++) {
     // An event whose subscription id maps to no service is skipped, as is one whose owner still
     // holds an event with that ID; only events their owner has dropped are collected.
     Service pi = (Service)Ppc.getServiceToId(events[i].getSubscriptionId());
     if(pi==null || pi.getEvent(events[i].ID)!=null)
      continue;
     c.Add(events[i]);
    }
    com.evrerio.me.client_modules.shared.gui.IPushEvent[] alreadyShown = new com.evrerio.me.client_modules.shared.gui.IPushEvent[c.Count];
    for(int i=0; alreadyShown.Length > i; i++) {
     alreadyShown[i] = (com.evrerio.me.client_modules.shared.gui.IPushEvent)c[i];
    }
    return alreadyShown;
   }
  }
 }
}
