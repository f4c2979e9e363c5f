/*
 * Localized text and URL lookup keyed by small integer constants. getString maps a STRING_ key to
 * text, getURL maps a URL_ key to an address, and switchToLanguage loads the texts of another
 * LANGUAGE_KEY_. The keys live in IStringProvider_Fields as gap-free runs starting at zero:
 * STRING_ keys up to 152 and URL_ keys up to 35. Each run is closed by a count constant one past
 * its last key, so an implementation can hold each run in an array of exactly that length.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui
{

	public interface IStringProvider
	{
		/// <summary>
		/// The key is a short because string keys reach 152, beyond sbyte's maximum of 127. URL
		/// keys stop at 35 and fit the sbyte taken by getURL.
		/// </summary>
		String getString(short stringKey);
		String getURL(sbyte urlKey);
		/// <summary>
		/// The TraX lookup host name, without scheme or port.
		/// </summary>
		String getLookupURL();
		/// <summary>
		/// Loads the texts of one language; nuLanguage is a LANGUAGE_KEY_ constant.
		/// </summary>
		void switchToLanguage(short nuLanguage);
		/// <summary>
		/// Takes a language, a key to override and the replacement text; both shorts match the type
		/// of the LANGUAGE_KEY_ and STRING_ constants.
		/// </summary>
		void override_Renamed(short language, short toOverride, String overrideString);

	}
	/// <summary>
	/// Constant holder for IStringProvider keys; callers write IStringProvider_Fields.STRING_OK and
	/// pass it to getString. The values are plain numbers, so a URL_ key, being sbyte, would also
	/// convert silently to getString's short parameter.
	/// </summary>
	public struct IStringProvider_Fields {
		// The string content keys:

		public const short STRING_WHEN = 0;
		/// <summary>
		/// Keys run without gaps from here: each group below continues where the previous one
		/// stopped.
		/// </summary>
		public const short STRING_DISTANCE = 1;

		/// <summary>
		/// Menu labels, keys 2 to 7; more menu labels follow later at 47, 51 to 55, 67, 81, 82, 146
		/// and 147.
		/// </summary>
		public const short STRING_MENU_OFF = 2;
		public const short STRING_MENU_SERVICES = 3;
		public const short STRING_MENU_ACTIVATE = 4;
		public const short STRING_MENU_HELP = 5;
		public const short STRING_MENU_IMPRESSUM = 6;
		public const short STRING_MENU_REARRANGE_SERVICE = 7;

		/// <summary>
		/// Both chat blocking states have their own label, so a menu can show whichever applies.
		/// </summary>
		public const short STRING_MENU_BLOCK_CHAT = 8;
		public const short STRING_MENU_UNBLOCK_CHAT = 9;

		/// <summary>
		/// Message bodies here pair with the dialog titles at 12 and 13 in the same order, roaming
		/// then update.
		/// </summary>
		public const short STRING_MESSAGE_ROAMING_WARNING = 10;
		public const short STRING_MESSAGE_UPDATE_AVAILABLE = 11;

		public const short STRING_DIALOG_TITLE_ROAMING_WARNING = 12;
		public const short STRING_DIALOG_TITLE_UPDATE_AVAILABLE = 13;

		/// <summary>
		/// Notification texts, keys 14 to 20; the closed-client notification is separate at 49.
		/// </summary>
		public const short STRING_NOTIFICATION_CLIENT_STARTED = 14;
		public const short STRING_NOTIFICATION_INCOMING_CALL = 15;
		public const short STRING_NOTIFICATION_CLIENT_NOW_CONNECTED = 16;
		public const short STRING_NOTIFICATION_CLIENT_LOST_CONNECTION = 17;
		public const short STRING_NOTIFICATION_CLIENT_IS_CONNECTED = 18;
		public const short STRING_NOTIFICATION_CLIENT_NOT_CONNECTED = 19;
		public const short STRING_NOTIFICATION_NEW_EVENT = 20;

		/// <summary>
		/// Chat and list texts; the finer sending failures are at 74 and 75.
		/// </summary>
		public const short STRING_CURRENTLY_NO_EVENTS = 21;
		public const short STRING_NO_PREVIOUS_MESSAGES = 22;
		public const short STRING_CHAT_SENDING = 23;
		public const short STRING_CHAT_SENDING_FAILED = 24;
		public const short STRING_CHAT_YOU_PREFIX = 25;
		public const short STRING_ENTER_CHAT = 26;

		/// <summary>
		/// Action labels, keys 27 to 35.
		/// </summary>
		public const short STRING_SHOW_DETAILS = 27;
		public const short STRING_CALL = 28;
		public const short STRING_SEND_SMS = 29;
		public const short STRING_SHOW_ON_MAP = 30;
		public const short STRING_SEND_EVENT = 31;
		public const short STRING_SELECT_ACTION = 32;
		public const short STRING_ACCEPT_CALL = 33;
		public const short STRING_DECLINE_CALL = 34;
		public const short STRING_SEND = 35;

		public const short STRING_ACTIVATE_NOW = 36;

		public const short STRING_MESSAGE_NO_POSITIONING_AVAILABLE = 37;

		public const short STRING_YES = 38;
		public const short STRING_NO = 39;

		/// <summary>
		/// Metric unit words; the imperial ones are separate at 64 to 66.
		/// </summary>
		public const short STRING_METER = 40;
		public const short STRING_KILOMETER = 41;

		/// <summary>
		/// Relative-time words from just now to days ago; STRING_AGO_PREFIX at 100 is separate.
		/// </summary>
		public const short STRING_JUST_NOW = 42;
		public const short STRING_MINUTES_AGO = 43;
		public const short STRING_HOURS_AGO = 44;
		public const short STRING_YESTERDAY = 45;
		public const short STRING_DAYS_AGO = 46;

		public const short STRING_MENU_CONFIGURE_SERVICE = 47;

		public const short STRING_DIALOG_TITLE_BUSY = 48;

		public const short STRING_NOTIFICATION_CLIENT_CLOSED = 49;
		public const short STRING_CLIENT_IS_CLOSED_TEXT = 50;

		/// <summary>
		/// More menu labels, keys 51 to 55.
		/// </summary>
		public const short STRING_MENU_BACK = 51;
		public const short STRING_MENU_ZOOM_IN = 52;
		public const short STRING_MENU_ZOOM_OUT = 53;
		public const short STRING_MENU_ADD = 54;
		public const short STRING_MENU_REMOVE = 55;

		public const short STRING_COLLECTING_INFO = 56;

		public const short STRING_ERROR_NO_CONNECTION = 57;

		/// <summary>
		/// Paired with STRING_FARTHER_THAN at 80.
		/// </summary>
		public const short STRING_CLOSER_THAN = 58;

		/// <summary>
		/// Texts for the initialisation steps, numbered 59 to 62 in the listed order.
		/// </summary>
		public const short STRING_INIT_PRE_POSITION = 59;
		public const short STRING_INIT_PRE_CREDENTIALS = 60;
		public const short STRING_INIT_PRE_DASHBOARD = 61;
		public const short STRING_INIT_PRE_CONTENT = 62;

		public const short STRING_CANCEL = 63;

		/// <summary>
		/// Imperial units, kept apart from the metric pair at 40 and 41.
		/// </summary>
		public const short STRING_MILES = 64;
		public const short STRING_YARD = 65;
		public const short STRING_FEET = 66;

		public const short STRING_MENU_EDIT = 67;

		public const short STRING_DIALOG_SHUTTING_DOWN = 68;

		/// <summary>
		/// Quick tip texts for three screens; the dialog title for them is at 90.
		/// </summary>
		public const short STRING_QUICKTIP_MAIN_DECK = 69;
		public const short STRING_QUICKTIP_FLIP_LIST_SCREEN = 70;
		public const short STRING_QUICKTIP_SERVICES_SCREEN = 71;

		public const short STRING_OK = 72;

		public const short STRING_OUTDATED = 73;

		/// <summary>
		/// Finer failures beside the general STRING_CHAT_SENDING_FAILED at 24, naming whether the
		/// sender or the target was not connected.
		/// </summary>
		public const short STRING_CHAT_SENDING_FAILED_SENDER_NOT_CONNECTED = 74;
		public const short STRING_CHAT_SENDING_FAILED_TARGET_NOT_CONNECTED = 75;

		/// <summary>
		/// Four service modes, ordered ring, vibrate, silent, off.
		/// </summary>
		public const short STRING_SERVICE_MODE_RING = 76;
		public const short STRING_SERVICE_MODE_VIBRATE = 77;
		public const short STRING_SERVICE_MODE_SILENT = 78;
		public const short STRING_SERVICE_MODE_OFF = 79;

		public const short STRING_FARTHER_THAN = 80;

		/// <summary>
		/// Menu labels for both pin states.
		/// </summary>
		public const short STRING_MENU_PIN = 81;
		public const short STRING_MENU_UNPIN = 82;

		public const short STRING_WITHIN = 83;

		/// <summary>
		/// Connection state labels, offline before online.
		/// </summary>
		public const short STRING_OFFLINE = 84;
		public const short STRING_ONLINE = 85;

		/// <summary>
		/// The EULA screen's title, text and both buttons.
		/// </summary>
		public const short STRING_EULA_TITLE = 86;
		public const short STRING_EULA_TEXT = 87;
		public const short STRING_EULA_DECLINE = 88;
		public const short STRING_EULA_ACCEPT = 89;

		public const short STRING_DIALOG_TITLE_QUICK_TIP = 90;

		/// <summary>
		/// GPS option label and the texts of the GPS-off dialog.
		/// </summary>
		public const short STRING_USE_GPS = 91;
		public const short STRING_GPS_OFF_DIALOG_MESSAGE = 92;
		public const short STRING_GPS_OFF_DIALOG_TITLE = 93;

		public const short STRING_GPS_ONLY_IN_FOREGROUND = 94;

		/// <summary>
		/// GPS levels from off to high as consecutive keys 95 to 98.
		/// </summary>
		public const short STRING_GPS_IS_OFF = 95;
		public const short STRING_GPS_IS_SET_LOW = 96;
		public const short STRING_GPS_IS_SET_MEDIUM = 97;
		public const short STRING_GPS_IS_SET_HIGH = 98;

		public const short STRING_HINT_ENLARGE_SCOPE = 99;

		/// <summary>
		/// Prefix for relative times, and the map loading header and text.
		/// </summary>
		public const short STRING_AGO_PREFIX = 100;
		public const short STRING_MAP_LOADING_MESSAGE_HEADER = 101;
		public const short STRING_MAP_LOADING_MESSAGE_TEXT = 102;

		public const short STRING_ADD_CHANNEL_NAME = 103;

		public const short STRING_GOTO_SETTINGS_HINT = 104;
		public const short STRING_ERROR = 105;

		public const short STRING_MAP_FIRST_LAUNCH = 106;

		public const short STRING_CHANNEL_STORE = 107;

		public const short STRING_HIDE = 108;
		public const short STRING_VIEW_ON_MAP = 109;

		public const short STRING_RUNNING_IN_BACKGROUND_TITLE = 110;
		public const short STRING_CHANNELS_IN_BACKGROUND = 111;

		public const short STRING_LOCATION_NOT_FOUND = 112;

		/// <summary>
		/// Shop section labels: catalog, search, own channels.
		/// </summary>
		public const short STRING_SHOP_CATALOG = 113;
		public const short STRING_SHOP_SEARCH = 114;
		public const short STRING_SHOP_MY_CHANNELS = 115;

		/// <summary>
		/// Registration texts, keys 116 to 121.
		/// </summary>
		public const short STRING_REGISTER_SIGN_IN_TO_ACCOUNT = 116;
		public const short STRING_REGISTER_CREATE_NEW_ACCOUNT = 117;

		public const short STRING_REGISTER_SUCCESS = 118;
		public const short STRING_REGISTER_COMPLETE = 119;

		public const short STRING_REGISTERING = 120;
		public const short STRING_PLEASE_WAIT = 121;

		/// <summary>
		/// Labels for the account form fields, keys 122 to 129, matching the parameters of
		/// IPluginController.registerCreateAccount.
		/// </summary>
		public const short STRING_EMAIL_ADDRESS = 122;
		public const short STRING_FIRST_NAME = 123;
		public const short STRING_FAMILY_NAME = 124;
		public const short STRING_PASSWORD = 125;
		public const short STRING_CONFIRM_PASSWORD = 126;
		public const short STRING_YEAR_OF_BIRTH = 127;
		public const short STRING_MALE = 128;
		public const short STRING_FEMALE = 129;

		/// <summary>
		/// Map screen labels.
		/// </summary>
		public const short STRING_MAP_MODE = 130;
		public const short STRING_NAVIGATE_THERE = 131;
		public const short STRING_MY_LOCATION = 132;

		/// <summary>
		/// Shop, rating and nickname texts, keys 133 to 145.
		/// </summary>
		public const short STRING_LOADING_FEATURED_CHANNELS = 133;
		public const short STRING_SHOP_NO_CHANNELS_FOUND = 134;
		public const short STRING_SHOP_LOADING_CHANNELS = 135;
		public const short STRING_SHOP_SUBSCRIBE_NOW = 136;
		public const short STRING_SHOP_UNSUBSCRIBE_NOW = 137;
		public const short STRING_SHOP_SEARCH_HINT = 138;
		public const short STRING_SHOP_BUY_NOW = 139;
		public const short STRING_SHOP_FREE = 140;
		public const short STRING_SHOP_ALREADY_BOUGHT = 141;
		public const short STRING_DIALOG_TITLE_RATE = 142;
		public const short STRING_DIALOG_TITLE_NICKNAME = 143;
		public const short STRING_NICKNAME = 144;
		public const short STRING_NO_COMMENTS_YET = 145;

		public const short STRING_MENU_MENU = 146;
		public const short STRING_MENU_ACTIONS = 147;

		/// <summary>
		/// WLAN positioning texts, the last string keys, ending at 152.
		/// </summary>
		public const short STRING_WLAN_POS_DESC = 148;
		public const short STRING_BUTTON_WLAN_ACCEPT = 149;
		public const short STRING_BUTTON_GPS_ONLY = 150;
		public const short STRING_WLAN = 151;
		public const short STRING_POSITIONING = 152;

		/// <summary>
		/// One past the highest string key, 152. A new key must take 153 and raise this count, or
		/// an array sized by it ends one short.
		/// </summary>
		public const int STRINGS_COUNT = 153;

		// The URLs!!!!

		public const sbyte URL_HELP_OVERVIEW = 0;
		/// <summary>
		/// Help page keys for the help screens, 0 to 4.
		/// </summary>
		public const sbyte URL_HELP_FLIPLIST = 1;
		public const sbyte URL_HELP_SERVICES = 2;
		public const sbyte URL_HELP_RESULT_LIST = 3;
		public const sbyte URL_HELP_CHANNEL_MAP = 4;
		/// <summary>
		/// Server addresses from activation through service removal, keys 5 to 14.
		/// </summary>
		public const sbyte URL_ACTIVATION = 5;
		public const sbyte URL_UPDATE_BASIC_URL = 6;
		public const sbyte URL_MIDDLEWARE = 7;
		public const sbyte URL_SERVICE_META_DATA = 8;
		public const sbyte URL_CREATE_CREDENTIALS = 9;
		public const sbyte URL_EMAIL_SERVLET = 10;
		public const sbyte URL_NONCE_CREATION = 11;
		public const sbyte URL_STATIC_MAP_SOURCE = 12;
		public const sbyte URL_ADD_SERVICE = 13;
		public const sbyte URL_REMOVE_SERVICE = 14;

		/// <summary>
		/// URL_LOOKUP is a getURL key; getLookupURL returns a bare host name through its own
		/// method.
		/// </summary>
		public const sbyte URL_LOOKUP = 15;
		public const sbyte URL_SHOP_ADD = 16;
		public const sbyte URL_SHOP_MY = 17;
		 public const sbyte URL_SHOP_EDIT = 18;
		public const sbyte URL_CELLID_CODE = 19;
		public const sbyte URL_GOOGLE_MAPS_SITE = 20;
		/// <summary>
		/// Keys 21 to 29 share the URL_INTERN_ prefix: registration, then shop list, search,
		/// suggestions, detail, ratings, subscribe, unsubscribe and rating update.
		/// </summary>
		public const sbyte URL_INTERN_REGISTER = 21;
		public const sbyte URL_INTERN_SHOP_LIST = 22;
		 public const sbyte URL_INTERN_SHOP_SEARCH = 23;
		 public const sbyte URL_INTERN_SHOP_SEARCHSUGGESTIONS = 24;
		 public const sbyte URL_INTERN_SHOP_DETAIL = 25;
		 public const sbyte URL_INTERN_SHOP_RATINGS = 26;
		 public const sbyte URL_INTERN_SHOP_SUBSCRIBE = 27;
		 public const sbyte URL_INTERN_SHOP_UNSUBSCRIBE = 28;
		 public const sbyte URL_INTERN_SHOP_UPDATE_RATING = 29;


		 /// <summary>
		 /// Pages for the two location error cases, not allowed and not activated.
		 /// </summary>
		 public const sbyte URL_LOCATION_ERROR_NOT_ALLOWED = 30;
		 public const sbyte URL_LOCATION_ERROR_NOT_ACTIVATED = 31;

		 /// <summary>
		 /// Metadata and further shop page keys; 35 is the last, one below URLS_COUNT.
		 /// </summary>
		 public const sbyte URL_CLIENT_META_DATA = 32;
		 public const sbyte URL_INTERN_SHOP_ADD_PAGE = 33;
		 public const sbyte URL_SERVER_META_DATA = 34;
		 public const sbyte URL_INTERN_SHOP_DETAILS_PAGE = 35;

		/// <summary>
		/// One past the highest URL key, 35; typed int, unlike the sbyte keys.
		/// </summary>
		public const int URLS_COUNT = 36;

		// The languages available to choose from:

		public const short LANGUAGE_KEY_ENGLISH = 0;
		/// <summary>
		/// The languages run 0 to 2, the values switchToLanguage accepts.
		/// </summary>
		public const short LANGUAGE_KEY_CHINESE_TRADITIONAL = 1;
		public const short LANGUAGE_KEY_GERMAN = 2;
	}
}
