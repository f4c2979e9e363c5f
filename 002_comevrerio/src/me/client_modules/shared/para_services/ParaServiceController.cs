using System.Collections;

using com.evrerio.me.client_modules.shared.gui;

namespace com.evrerio.me.client_modules.shared.para_services
{
	/// <summary>
	/// Collects every event with a chat into the chat para service (type 4), which is created on
	/// first need and added to the root service. The para service listens to each owner service of
	/// its events, so later changes and replacements there reach it.
	/// </summary>
	public class ParaServiceController
	{
		/// <summary>
		/// Next to the root service id, which server subscription ids never use.
		/// </summary>
		private const long CHAT_SERVICE_ID = -9223372036854775806L;

		private PushPluginController ppc;
		private ParaServiceChat chatService;

		public ParaServiceController(PushPluginController ppc)
		{
			this.ppc = ppc;
		}

		/// <summary>
		/// Called after a chat message was sent or received for the event. Adds the event to the
		/// chat para service, or replaces a different copy with the same ID held there.
		/// </summary>
		public virtual void handleChat(IPushEvent chatEvent)
		{
			if (chatEvent == null)
				return;
			lock (this)
			{
				PushEvent toAdd = (PushEvent) chatEvent;
				ParaServiceChat chats = getChatService();
				PushEvent held = (PushEvent) chats.getEvent(toAdd.ID);
				if (held == null)
				{
					chats.addEventAndNotify(toAdd);
				}
				else if (held != toAdd)
				{
					// The held copy is no longer its owner's event. It is unpinned first, since a
					// pinned event would only be marked outdated instead of removed.
					held.setPinned(false);
					chats.removeEventAndNotify(held);
					chats.addEventAndNotify(toAdd);
				}
				watchOwner(chats, toAdd.getSubscriptionId());
				chats.resortNowIfNecessary();
			}
		}

		/// <summary>
		/// Called once the stored pinned events were handed to their owner services. Those with a
		/// chat are put back into the chat para service; events of unknown services are skipped,
		/// as the controller skips them. storedPinnedEvents may be null.
		/// </summary>
		public virtual void loadingComplete(PushEvent[] storedPinnedEvents)
		{
			if (storedPinnedEvents == null)
				return;
			lock (this)
			{
				ParaServiceChat chats = null;
				for (int i = 0; i < storedPinnedEvents.Length; i++)
				{
					PushEvent loaded = storedPinnedEvents[i];
					if (loaded == null || loaded.PreviousChatMessages.Count <= 0 || ppc.getServiceToId(loaded.getSubscriptionId()) == null)
						continue;
					if (chats == null)
						chats = getChatService();
					if (chats.getEvent(loaded.ID) == null)
						chats.addLoadedPinnedEvent(loaded);
					watchOwner(chats, loaded.getSubscriptionId());
				}
				if (chats != null)
					chats.resortNowIfNecessary();
			}
		}

		/// <summary>
		/// Returns the chat para service among the root's children (a stored one is loaded there),
		/// creating and injecting a new one when there is none.
		/// </summary>
		private ParaServiceChat getChatService()
		{
			if (chatService != null)
				return chatService;
			IService[] services = ppc.ServicesCopy;
			for (int i = 0; i < services.Length; i++)
			{
				if (services[i] is ParaServiceChat)
				{
					chatService = (ParaServiceChat) services[i];
					return chatService;
				}
			}
			ParaServiceChat created = new ParaServiceChat(CHAT_SERVICE_ID, ppc);
			// Chats may alert as strongly as any service allows; the notification controller takes
			// the highest state of the para services referencing an event.
			created.setServiceState(IService_Fields.SERVICE_STATE_RING);
			chatService = created;
			// Adds it to the root and tells the service listeners.
			ppc.injectService(created);
			return created;
		}

		/// <summary>
		/// Registers the para service once as event listener of the event's owner service,
		/// remembering the owner in ownerChannels.
		/// </summary>
		private void watchOwner(ParaServiceChat chats, long subscriptionId)
		{
			Service owner = (Service) ppc.getServiceToId(subscriptionId);
			if (owner == null || owner == chats)
				return;
			if (chats.ownerChannels == null)
				chats.ownerChannels = ArrayList.Synchronized(new ArrayList(10));
			if (chats.ownerChannels.Contains(owner))
				return;
			chats.ownerChannels.Add(owner);
			ppc.addEventListener(chats, owner);
		}
	}
}
