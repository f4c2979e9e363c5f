/*
 * Maps GUI slot names to string keys so that screens can ask StringProvider for a text by slot.
 * Each value is const, so it is copied into the code that uses it at compile time. After a key
 * changes in IStringProvider_Fields, every user of that key must be rebuilt.
 */
using System;
namespace com.evrerio.me.client_modules.shared.gui
{
	/// <summary>
	/// Names of the shop, registration and menu text slots filled by StringProvider; each value
	/// is the IStringProvider_Fields string key of that slot.
	/// </summary>
	public struct ILocalization
	{
		/// <summary>
		/// The categories title reads the shop catalog string. Slot and key names differ here and
		/// in several slots below, so search by key when tracing where a text comes from.
		/// </summary>
		public const short TITLE_CATEGORIES = IStringProvider_Fields.STRING_SHOP_CATALOG;
		public const short TITLE_SEARCH = IStringProvider_Fields.STRING_SHOP_SEARCH;
		public const short TITLE_MY_CHANNELS = IStringProvider_Fields.STRING_SHOP_MY_CHANNELS;
		public const short MENU_OPTION_LOGIN = IStringProvider_Fields.STRING_REGISTER_SIGN_IN_TO_ACCOUNT;
		public const short MENU_OPTION_NEW_ACCOUNT = IStringProvider_Fields.STRING_REGISTER_CREATE_NEW_ACCOUNT;
		public const short REGISTER_SUCCESS = IStringProvider_Fields.STRING_REGISTER_SUCCESS;
		public const short REGISTER_COMPLETE = IStringProvider_Fields.STRING_REGISTER_COMPLETE;
		public const short REGISTER_BUSY = IStringProvider_Fields.STRING_REGISTERING;
		/// <summary>
		/// The wait hint during registration uses the general please-wait key. Editing that text
		/// also changes any other screen that reads the same key.
		/// </summary>
		public const short REGISTER_BE_PATIENT = IStringProvider_Fields.STRING_PLEASE_WAIT;
		public const short REGISTER_EMAIL = IStringProvider_Fields.STRING_EMAIL_ADDRESS;
		public const short REGISTER_FIRSTNAME = IStringProvider_Fields.STRING_FIRST_NAME;
		public const short REGISTER_LASTNAME = IStringProvider_Fields.STRING_FAMILY_NAME;
		public const short REGISTER_PASSWORD = IStringProvider_Fields.STRING_PASSWORD;
		public const short REGISTER_CONFIRM_PASSWORD = IStringProvider_Fields.STRING_CONFIRM_PASSWORD;
		public const short REGISTER_BIRTH_YEAR = IStringProvider_Fields.STRING_YEAR_OF_BIRTH;
		public const short REGISTER_MALE = IStringProvider_Fields.STRING_MALE;
		public const short REGISTER_FEMALE = IStringProvider_Fields.STRING_FEMALE;
		public const short CHANNEL_VIEW_MAP = IStringProvider_Fields.STRING_MAP_MODE;
		public const short CHANNEL_VIEW_NAVIGATE = IStringProvider_Fields.STRING_NAVIGATE_THERE;
		public const short CHANNEL_VIEW_LOCATION = IStringProvider_Fields.STRING_MY_LOCATION;
		/// <summary>
		/// The loading texts for featured channels and for searched channels use two different
		/// keys, so each can be worded on its own.
		/// </summary>
		public const short SEARCH_HOOD_LOADING_FEATURED_CHANNELS = IStringProvider_Fields.STRING_LOADING_FEATURED_CHANNELS;
		public const short SEARCH_HOOD_NOTHING_FOUND = IStringProvider_Fields.STRING_SHOP_NO_CHANNELS_FOUND;
		public const short SEARCH_HOOD_LOADING_SEARCH = IStringProvider_Fields.STRING_SHOP_LOADING_CHANNELS;
		public const short SEARCH_HOOD_SUBSCRIBE_NOW = IStringProvider_Fields.STRING_SHOP_SUBSCRIBE_NOW;
		public const short SEARCH_HOOD_UNSUBSCRIBE = IStringProvider_Fields.STRING_SHOP_UNSUBSCRIBE_NOW;
		public const short SEARCH_HOOD_ENTER_KEYWORDS = IStringProvider_Fields.STRING_SHOP_SEARCH_HINT;
		public const short SEARCH_HOOD_BUY_NOW = IStringProvider_Fields.STRING_SHOP_BUY_NOW;
		public const short SEARCH_HOOD_FREE = IStringProvider_Fields.STRING_SHOP_FREE;
		/// <summary>
		/// The paid slot shows the text stored under the already-bought key.
		/// </summary>
		public const short SEARCH_HOOD_PAID = IStringProvider_Fields.STRING_SHOP_ALREADY_BOUGHT;
		public const short SEARCH_HOOD_NO_COMMENTS = IStringProvider_Fields.STRING_NO_COMMENTS_YET;
		/// <summary>
		/// The buttons title uses the generic menu key, while the actions title below uses the
		/// menu-actions key.
		/// </summary>
		public const short TITLE_BUTTONS = IStringProvider_Fields.STRING_MENU_MENU;
		public const short ACTION_TITLE = IStringProvider_Fields.STRING_MENU_ACTIONS;
	}
}
