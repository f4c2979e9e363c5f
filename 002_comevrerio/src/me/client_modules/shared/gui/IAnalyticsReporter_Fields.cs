using System;
namespace com.evrerio.me.client_modules.shared.gui
{
	/// <summary>
	/// Constants for analytics reporting: a minimum display time in milliseconds and the screen
	/// identifiers that reports carry.
	/// </summary>
	public struct IAnalyticsReporter_Fields
	{
		/// <summary> the time an event have to have been present on screen to get tracked.
		/// (in milliseconds)
		/// </summary>
		public static readonly int MIN_EVENT_DISPLAY_TO_REPORT_TIME = 1000;
		
		/// <summary> main deck of service overview </summary>
		public static readonly System.String SCREEN_MAIN_DECK = "MainDeck";
		
		/// <summary> event flip list </summary>
		public static readonly System.String SCREEN_FLIP_LIST = "FlipListScreen";
		
		/// <summary> result list of search </summary>
		public static readonly System.String SCREEN_RESULT_LIST = "ResultListScreen";
		
		/// <summary> channel map </summary>
		public static readonly System.String SCREEN_CHANNEL_MAP = "ChannelMapScreen";
		
		/// <summary> services list </summary>
		public static readonly System.String SCREEN_SERVICES = "ServicesScreen";
	}
}
