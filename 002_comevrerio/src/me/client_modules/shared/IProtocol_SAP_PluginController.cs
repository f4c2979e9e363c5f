/*
 * Calls the plugin controller makes into the protocol layer: send chat with an IChatListener, set
 * required services with their scales, and choose which users' connected status is observed.
 */
using System;
using UserEvent = com.evrerio.me.shared.events.UserEvent;

namespace com.evrerio.me.client_modules.shared
{
	public interface IProtocol_SAP_PluginController
	{
		void sendChatMessage(UserEvent sourceEvent, String targetEventId, String accessToken, IChatListener listener);
		void setRequiredServices(long[] serviceIDs, sbyte[] scales);

		String[] TraXUsersObservedForConnectedStatus {set;}
	}
}
