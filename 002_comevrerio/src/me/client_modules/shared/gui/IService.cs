using System;
using Service = com.evrerio.me.client_modules.shared.Service;

namespace com.evrerio.me.client_modules.shared.gui
{

	/// <summary>
	/// A subscribed channel or a bundle of channels, with its events.
	/// </summary>
	public interface IService
	{
		bool Unread{get;}

		IPushEvent[] Events{get;}

		int OverallEventCount{get;}

		int UnreadEventsCount{get;}

		String IconUrl{get;set;}

		sbyte getServiceType();

		sbyte getServiceState();

		String getName();

		long getID();

		/// <returns> null if the service has got no child service with the given eventID </returns>
		IPushEvent getEvent(String id);

		IService[] ChildServices{get;}

		/// <summary>
		/// The parent bundle of this service.
		/// </summary>
		IService Bundle{get;}

		String getConfigurationURL();

		/// <summary>
		/// Place of the service on the main deck.
		/// </summary>
		short getDeckPosition();

		/// <summary>
		/// Index into getScopes() of the scope now in use.
		/// </summary>
		int CurrentScopeIndex{get;}

		bool hasAdjustableScope();

		Service.Scope[] getScopes();

		bool getAbsoluteScopeLabeling();

		bool isRemovable();
	}

}
