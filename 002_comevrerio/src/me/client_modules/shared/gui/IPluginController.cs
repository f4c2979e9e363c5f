/*
 * Central facade the GUI uses to drive the client. It is set up through init with a TraX factory,
 * or through fakeInit with a push-core simulator configuration. It exposes services and events,
 * positioning, pictures, analytics, shop and storage, and accepts user actions such as reading,
 * pinning, chatting, sorting and scope changes. Changes reach the GUI through four listener kinds
 * (event, sorting, service and plugin status), each with an add method and a matching remove
 * method. shutDown and lowOnMemory let the host signal the end of its work or memory pressure.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui
{
	using Action = com.evrerio.me.shared.events.Action;

	using Coord = com.evrerio.trax.shared.shape.Coord;
	using ITraXClientFactory = me.client_modules.shared.ITraXClientFactory;
	using IProtocol_SAP_PluginController = me.client_modules.shared.IProtocol_SAP_PluginController;
	using IShopController = me.client_modules.shared.gui.shop.IShopController;

	using IStorageHandler = com.evrerio.trax.client.IStorageHandler;

	public interface IPluginController
	{
		IService[] ServicesCopy{get;}
		IPluginStatus CurrentStatus{get;}
		/// <summary>
		/// Write-only: the GUI reports which event or service was read, and this interface offers
		/// no getter to read it back.
		/// </summary>
		IPushEvent EventRead{set;}
		IService ServiceRead{set;}
		String ActivationURL{get;}
		String UpdateURL{get;}
		IPositionUpdateListener PositionUpdateListener{set;}
		ILogger Logger {set;}
		com.evrerio.trax.shared.shape.Coord LatestPosition{get;}
		float LatestPositionAccuracy{get;}
		String CurrentPositionAccuracyString{get;}
		/// <summary>
		/// The only way this interface takes a position in; LatestPosition and
		/// LatestPositionAccuracy are read-only.
		/// </summary>
		void feedPosition(com.evrerio.trax.shared.shape.Coord coord);

		sbyte BatteryState {set;}
		IAnalyticsReporter AnalyticsReporter{get;}
		IPictureController PictureController{get;}
		Boolean EulaAccepted{set;}
		IShopController ShopController{get;}
		IStorageHandler StorageHandler{get;}



		/// <summary>
		/// The two setup paths differ in their source: init takes a real TraX factory and a
		/// coordinate, while fakeInit takes a simulator configuration instead.
		/// </summary>
		void init(ITraXClientFactory traxFactory, Coord fakeCoord, object[] optionalInitialActionIcons, IPackagePictureProvider optionalPicturePack);
		void fakeInit(com.evrerio.me.client_modules.push_core_simulator.PushSimulatorConfig config, object[] actionIcons, IPackagePictureProvider picturePack);
		IService getServiceToId(long ID);

		/// <summary>
		/// Takes the bundle, an array of service IDs and an array of short positions.
		/// </summary>
		void setServicesSorting(IService bundleParent, long[] services, short[] positions);
		void setServiceState(IService toChange, sbyte nuState, Boolean finished);

		void setStatusEverythingRead();
		void sendChatMessage(IPushEvent targetEvent, String message);
	String getReactiveQueryURL(IService service);
	String registerLogin(String email, String password);
	String registerCreateAccount(String email, String password, String firstName, String lastName, sbyte gender, int birthYear);

		String getShopURLAdd(IService bundle);
		String getShopURLMyServices(IService bundle);
		String getShopURLedit(IService bundle, IService toModify);

		void pinEvent(IPushEvent pinEvent, Boolean nowPinned);

		void callAccepted(IPushEvent correspondingEvent, Boolean accepted);

		/// <summary>
		/// Add takes the listener together with a service. Remove takes only the listener, so a
		/// caller needs to keep the listener reference, not the service.
		/// </summary>
		void addEventListener(IEventListener nuListener, IService rootService);
		void removeEventListener(IEventListener toRemove);

		void addEventSortingListener(IEventSortingListener nuListener, IService service);
		void removeEventSortingListener(IEventSortingListener toRemove);

		void addServiceListener(IServiceListener nuListener);
		void removeServiceListener(IServiceListener toRemove);

		void addPluginStatusListener(IPluginStatusListener toAdd);
		void removePluginStatusListener(IPluginStatusListener toRemove);

		void setChatBlocked(IPushEvent toBlock, Boolean blocked);

		/// <summary>
		/// One method checks a given alert mode against an event, the other returns the highest
		/// allowance for it; both use sbyte modes.
		/// </summary>
		Boolean getAlertAllowed(IPushEvent newEvent, sbyte alertMode);
		sbyte getMaximumAlertAllowance(IPushEvent toNotify);

		String getNotificationString(IPushEvent newEvent, IService inChildService);

		void setPhoneIsAsleep(Boolean nowSleeping);

		void quickTipShown(sbyte screen);

		void changeServiceScope(IService toModify, int nuScopIndex);

		String getUrlToUrlAction(IPushEvent event_Renamed, Action action);
		void shutDown();

		void lowOnMemory();

		/// <summary>
		/// useGps changes the GPS choice and usesGPS queries it.
		/// </summary>
		void useGps(Boolean useGpsNow);
		Boolean usesGPS();
		void refreshPositioningPriorities();



	}
}
