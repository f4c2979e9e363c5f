/*
 * Holds process-wide build, branding, timing, positioning, credential and server-URL settings as
 * static members of a partial class. Members marked const are fixed at compile time. The static
 * fields can be reassigned at run time by any code, so every reader sees the most recent
 * assignment.
 */
namespace com.evrerio.me.client_modules.shared
{
	
	public partial class DefaultOptions
	{
		/// <summary>
		/// The private constructor stops code outside the class from creating instances, so the
		/// members are only used statically.
		/// </summary>
		private DefaultOptions()
		{
		}
		
		
		public const int BUILD_NUMBER_CORE = 59;
		
		public static long VERSION = 51L;
		public static int LOOKUP_PORT = 31005;
		/// <summary>
		/// This can refer to BRANDING_OPTION_EVRERIO, which is declared further down, because a
		/// const is a compile-time value and does not depend on initializer order.
		/// </summary>
		public static string BRANDING = BRANDING_OPTION_EVRERIO;
		public static string BRAND_NAME = "Evrerio";
		public const string BRANDING_OPTION_EVRERIO = "evrerio";
		public const string BRANDING_OPTION_DORLERIO = "dorlerio";
		public const string BRANDING_OPTION_JALDANEX = "sdk_jaldanex";
		public static bool SHOW_POWERED_BY_LINE = false;
		
		public static int TIME_TO_SHOW_MISSING_LOCATION_WARNING = 8000;
		public static int TIME_TO_SHOW_MISSING_HHTP_CONNECTION_WARNING = 10000;
		public static int TIME_TO_SHOW_MISSING_TRAX_CONNECTION_WARNING = 15000;
		public static int SLEEP_MODE_DELAY = 1500;
		
		public static string UPDATE_FILE_NAME = "evrerio.cab";
		
		/// <summary>
		/// These three selector values are distinct from the priority arrays below, which use their
		/// own numbers.
		/// </summary>
		public const sbyte POS_USE_ALL = 0;
		public const sbyte POS_USE_GPS = 1;
		public const sbyte POS_USE_WLAN = 2;
		
		public static sbyte[] POSITIONING_PRIORITIES_ALL = new sbyte[]{6, 0, 3};
		public static sbyte[] POSITIONING_PRIORITIES_GPS_ONLY = new sbyte[]{0, 3};
		public static sbyte[] POSITIONING_PRIORITIES_NON_SLEEPING_NO_GPS = new sbyte[]{6, 3};
		public static sbyte[] POSITIONING_PRIORITIES_SLEEPING = new sbyte[]{3};
		/// <summary>
		/// This is the same array object as POSITIONING_PRIORITIES_ALL, not a copy, so writing an
		/// element through either name changes both.
		/// </summary>
		public static sbyte[] POSITIONING_PRIORITIES_NON_SLEEPING = POSITIONING_PRIORITIES_ALL;
		
		public static int MAX_CHAT_EVENT_STORAGE_HISTORY = 100;
		public static bool USE_INTERNAL_SHOP = false;
		public const string PASS_WORD = "PLACEHOLDER_PASSWORD";
		public const string SKYHOOK_USERNAME = "PLACEHOLDER_USERNAME";
		public const string SKYHOOK_REALM = "realm.example";
		public static bool RELEASE = true;
		public static string URL_SERVER_TIER = "p";
		public static string URL_RELEASE = "r5";
		public static bool USE_FAKE_CREDENTIALS = false;
		public static short LANGUAGE = 0;
		public static bool USE_METRIC_SYSTEM = false;
		public static string DEFAULT_USER_NAME = "";
		public static float DEFAULT_FAKE_POSITION_X = 11.57f;
		public static float DEFAULT_FAKE_POSITION_Y = 48.13f;
		public static bool ALLOW_LOGGING = true;
		
		public const string URL_APPLICATION = "aq";
		public static string URL_LOOKUP = "lu";
		public static string URL_WWW = "ww";
		public static string URL_MIDDLE_WARE = "mw";
		public static string URL_ANALYTICS = "ax";
		public static string URL_SHOP = "st";
		public static string URL_DOWNLOAD = "dl";
		/// <summary>
		/// Static field initializers run in textual order before the static constructor body, so
		/// this value is in place before any member of the class is first used.
		/// </summary>
		public static int TRAX_LOG_LEVEL = com.evrerio.trax.shared.io.logging.TraXLog.LOG_LEVEL_FINEST;
		
		static DefaultOptions()
		{
		}
	}
}
