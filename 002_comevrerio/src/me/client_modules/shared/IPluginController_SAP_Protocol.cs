/*
 * Declares the calls the protocol layer makes into the plugin controller: write-only setters for
 * services, activation, update and sync state, and callbacks that replace, post, delete and chat
 * on user events by service ID.
 */
namespace com.evrerio.me.client_modules.shared
{
	using System;
	using PersonalServices = com.evrerio.trax.shared.content.personal.PersonalServices;

	public interface IPluginController_SAP_Protocol
	{
		PersonalServices Services{set;}
		Boolean ClientActivated{set;}
		long UpdateAvailable{set;}
		Boolean SynchingContent{set;}

		void replaceEvents(long serviceID, ClientUserEvent[] allReplaceEvents);
		void postUserEvent(long serviceID, ClientUserEvent newUserEvent);
		/// <summary>
		/// The two overloads differ only in how they name the target: one takes an event ID string,
		/// the other the event itself.
		/// </summary>
		Boolean receiveChatMessage(long serviceIds, String eventID, String message);
		Boolean receiveChatMessage(long serviceIds, ClientUserEvent newUserEvent, String message);

		//för att ta bort reggade t müllevents
		void deleteUserEvent(long serviceID, String eventID);

		void notifyConnectedStatusOfTraXUsers(String[] accessTokens, sbyte[] connectedState);
	}
}
