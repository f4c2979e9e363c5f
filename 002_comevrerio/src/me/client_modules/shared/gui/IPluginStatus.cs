/*
 * Read-only status the GUI queries: position, connection, EULA, sync, unread count, activation,
 * update, roaming, busy state and text, quick tips, error code and sleep mode.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui
{
		
	public interface IPluginStatus
	{
		bool getPositionAvailable();

		sbyte BusyState{get;}

		sbyte PositioningSource {get;}

		bool getConnected();

		bool getEulaAccepted();

		bool isSynching();

		int getUnreadEvents();

		bool isActivated();

		bool isUpdateAvailable();

		bool isRoaming();

		String getBusyString();

		bool shouldShowQuicktip(sbyte screen);

		sbyte getErrorCode();

		bool isInSleepMode();
	}

}
