/*
 * Analytics sink for GUI activity: actions triggered on events, channels entered or closed, help
 * opened, and page views with read time in milliseconds and list position.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui
{
	using Action = com.evrerio.me.shared.events.Action;


		public interface IAnalyticsReporter
		{
			void reportActionActivated(IPushEvent event_Renamed, Action action);
			void reportChannelEntered(IService enteredService);
			void reportHelpOpened(String screen);
			void reportPageView(IPushEvent event_Renamed, long readTimeMillis, int listPosition);
			void reportChannelClosed(IPushEvent leftEvent);
		}

}
