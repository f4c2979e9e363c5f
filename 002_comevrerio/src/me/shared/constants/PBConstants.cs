/*
 * Collects the numeric codes, query-parameter keys, server paths and separator strings that shared
 * client and server code compares against, so each value here is a format both sides must agree
 * on. Numeric codes are sbyte constants in groups (urgency, action, content block, layout, icon,
 * sorting, service type, feed state), and each group numbers its members on its own, so the same
 * number means different things in different groups. String keys come in one family per request
 * type; several families repeat the same text as separate constants, while a few register and shop
 * keys alias other constants directly. These are C# const fields, so their values are copied into
 * each compiled caller, and a changed value only takes effect in code rebuilt against it.
 */
namespace com.evrerio.me.shared.constants
{
	/// <summary>
	/// Holds only constants; the public constructor makes an object with no state, and every value
	/// is read through the type name.
	/// </summary>
	public class PBConstants
	{
        public const string APP_ID = "evrerio-me";
		
		/// <summary>
		/// Urgency values rise with the names, from 0 for lowest to 4 for highest, so a numeric
		/// comparison orders items by urgency.
		/// </summary>
		public const sbyte URGENCY_LEVEL_LOWEST = 0;
		public const sbyte URGENCY_LEVEL_LOW = 1;
		public const sbyte URGENCY_LEVEL_MID = 2;
		public const sbyte URGENCY_LEVEL_HIGH = 3;
		public const sbyte URGENCY_LEVEL_HIGHEST = 4;
		
//		this is not selectable anymore, but is required to keep IDs	consistent
//		with the database
		
		public const sbyte URGENCY_INCOMING_CALL = 5;
		
		/// <summary>
		/// Action codes run from 0 to 9 without gaps; a new action needs a fresh number, since
		/// reusing one would make two actions indistinguishable.
		/// </summary>
		public const sbyte ACTION_OPEN_BROWSER = 0;
		public const sbyte ACTION_SIGNAL = 1;
		public const sbyte ACTION_NONE = 2;
		public const sbyte ACTION_LIST = 3;
		public const sbyte ACTION_CHAT = 4;
		public const sbyte ACTION_CALL = 5;
		public const sbyte ACTION_SMS = 6;
		public const sbyte ACTION_SHOW_ON_MAP = 7;
		public const sbyte ACTION_EMAIL = 8;
        public const sbyte ACTION_STORE = 9;
		/// <summary>
		/// TextDominatedContentBlock returns CONTENT_BLOCK_TEXT_DOMINATED (2) as its
		/// ContentBlockType.
		/// </summary>
		public const sbyte CONTENT_BLOCK_REFERENCE = 0;
		public const sbyte CONTENT_BLOCK_REVIEW = 1;
		public const sbyte CONTENT_BLOCK_TEXT_DOMINATED = 2;
		public const sbyte CONTENT_BLOCK_PICTURE_DOMINATED = 3;
		public const sbyte CONTENT_BLOCK_CHAT = 4;
		
		/// <summary>
		/// Snippet codes start again at 0 and are unrelated to the content block codes above.
		/// </summary>
		public const sbyte CONTENT_SNIPPET_TEXT = 0;
		public const sbyte CONTENT_SNIPPET_RATING = 1;
		
		public const sbyte EVENT_LAYOUT_TEXT_DOMINATED = 0;
		public const sbyte EVENT_LAYOUT_PICTURE_DOMINATED = 1;
		/// <summary>
		/// Each flag is a single bit above the layout values 0 and 1, so a layout and both flags
		/// fit in one sbyte without overlap: 1 | 0x40 | 0x20 = 0x61, which is 97, below the sbyte
		/// limit of 127.
		/// </summary>
		public const sbyte EVENT_LAYOUT_FLAG_WHEN = 0x40;
		public const sbyte EVENT_LAYOUT_FLAG_DISTANCE = 0x20;
	
		public const sbyte EVENT_TYPE_DEFAULT = 0;
		public const sbyte EVENT_TYPE_MONITOR_PRESENCE = 1;
		
		/// <summary>
		/// Icon codes are numbered apart from the action codes: ACTION_ICON_PHONE is 4 while
		/// ACTION_CALL is 5, so an action code cannot stand in for its icon code.
		/// </summary>
		public const sbyte ACTION_ICON_DEFAULT = 0;
		public const sbyte ACTION_ICON_NO_ICON = 1;
		public const sbyte ACTION_ICON_GLOBE = 2;
		public const sbyte ACTION_ICON_MAP = 3;
		public const sbyte ACTION_ICON_PHONE = 4;
		public const sbyte ACTION_ICON_ENVELOPE = 5;
        public const sbyte ACTION_ICON_CHATBUBBLES = 6;
        public const sbyte ACTION_ICON_CHATBUBBLES_ACTIVE = 7;

		public const sbyte SORTING_ICON_DISTANCE = 0;
		public const sbyte SORTING_ICON_ALPHABETIC = 1;
		public const sbyte SORTING_ICON_EVENT_TIME = 2;
		public const sbyte SORTING_ICON_RECEPTION_TIME = 3;
		public const sbyte SORTING_ICON_RATING = 4;
        public const sbyte SORTING_ICON_RELEVANCE = 5;
		
		/// <summary>
		/// 0 means allow here and active below; an sbyte field that is never assigned holds 0, so
		/// it reads as PRIVACY_POLICY_ALLOW or SUBSCRIPTION_STATE_ACTIVE.
		/// </summary>
		public const sbyte PRIVACY_POLICY_ALLOW = 0;
		public const sbyte PRIVACY_POLICY_DENY = 1;
		
		public const sbyte SUBSCRIPTION_STATE_ACTIVE = 0;
		public const sbyte SUBSCRIPTION_STATE_INACTIVE = 1;
		
//		these are to be used in the branding url parameter, these are	turned to a concrete STNativeAPI
//		these are equal to accessToken for easier NGN transition
		     

		public const string BRANDING_OPTION_EVRERIO = "evrerio";
		/// <summary>
		/// All option tokens are distinct lowercase strings, and each pairs by suffix with a
		/// BRAND_NAME_OPTION_* display text below.
		/// </summary>
		public const string BRANDING_OPTION_DORLERIO = "dorlerio";
		public const string BRANDING_OPTION_FASTFOOD = "evrerio_fastfood";
		public const string BRANDING_OPTION_DRARATIA = "plugin_welravan";
		public const string BRANDING_OPTION_JALDANEX_SDK = "sdk_jaldanex";
		public const string BRANDING_OPTION_EVLELIX_SDK = "sdk_evlelix";
		public const string BRANDING_OPTION_CYLANEX = "cylanex";
		
//		these are for display.
//		this is similar to the service categories.
		
		public const string BRAND_NAME_OPTION_EVRERIO = "Evrerio";
		/// <summary>
		/// Display names are not unique, as two options share the same text, so a display name
		/// cannot be mapped back to a single branding option.
		/// </summary>
		public const string BRAND_NAME_OPTION_DORLERIO = "Brand Family";
		public const string BRAND_NAME_OPTION_FASTFOOD = "Evrerio";
		public const string BRAND_NAME_OPTION_DRARATIA = "Brand Network";
		public const string BRAND_NAME_OPTION_JALDANEX_SDK = "jaldanex sdk";
		public const string BRAND_NAME_OPTION_EVLELIX_SDK = "evlelix sdk";
		public const string BRAND_NAME_OPTION_CYLANEX = "cylanex";
		
		/// <summary>
		/// Aliases the first branding option, so it follows any change to that constant.
		/// </summary>
		public const string DEFAULT_BRANDING = BRANDING_OPTION_EVRERIO;
		
		/// <summary>
		/// Kept as a string so it can be placed directly as the value of the clientVersion
		/// parameter.
		/// </summary>
		public const string DEFAULT_CLIENTVERSION = "1";
		
		/// <summary>
		/// Service type codes run from 0 to 5 without gaps.
		/// </summary>
		public const sbyte SERVICE_TYPE_REACTIVE_ONLY = 0;
		public const sbyte SERVICE_TYPE_PROACTIVE_ONLY = 1;
		public const sbyte SERVICE_TYPE_HYBRID = 2;
		public const sbyte SERVICE_TYPE_BUNDLE = 3;
		public const sbyte SERVICE_TYPE_PARA = 4;
		public const sbyte SERVICE_TYPE_PLACE_HOLDER = 5;
		
//		these are the counterparts for the actual sorting flags used in client-server transfer
//		see {@link PBConstants.SERVICE_SORTING_DISTANCE}	and	{@link PBConstants.SERVICE_SORTING_RECEPTION_DATE}
		public const sbyte SERVICE_SORTING_DISTANCE = - 1;
		public const sbyte SERVICE_SORTING_RECEPTION_DATE = - 2;

        /// <summary>
        /// CREDENTIALS_PARAKEY_BRANDING and KEY_BRANDING share the text branding but are separate
        /// constants, so changing one leaves the other as it is.
        /// </summary>
        public const string CREDENTIALS_PARAKEY_VERSION = "clientVersion";
        public const string CREDENTIALS_PARAKEY_BRANDING = "branding";
        public const string CREDENTIALS_PARAKEY_LAT = "latitude";
        public const string CREDENTIALS_PARAKEY_LON = "longitude";

		public const string KEY_VALUE_SEPARATOR = "=";

		public const string LINE_SEPARATOR = "\n";
		
	
		
		/// <summary>
		/// Both bases have no slash at either end, while the servlet paths from SUBSCRIPTION to
		/// GENERATE_NONCE begin with one, so joining them directly gives client/subscription;
		/// RECOMMENDATION has no leading slash, unlike the others in this block.
		/// </summary>
		public const string SERVERPATH_CLIENT_BASE = "client"; // without user
		public const string SERVERPATH_USER_BASE = "user";
		public const string SERVERPATH_SERVLET_CLIENT_SUBSCRIPTION = "/subscription";
		public const string SERVERPATH_SERVLET_CREDENTIALS = "/createCredentials";
		public const string SERVERPATH_SERVLET_CLIENT_ACTIVATION = "/account/activate.htm";
		public const string SERVERPATH_SERVLET_CLIENT_INTERN_REGISTER = "/json/account/register.json";
        public const string SERVERPATH_SERVLET_GENERATE_NONCE = "/generateNonce";
		public const string SERVERPATH_SERVLET_RECOMMENDATION = "recommend/recommend";
		
		public const string KEY_TRAX_USERNAME = "traxUsername";
        public const string KEY_DEVICE_STRING = "device";
		public const string KEY_HASHED_NONCE = "hashedNonce";
		public const string KEY_SESSION_ID = "sessionId";
		public const string KEY_BRANDING = "branding";
		
		public const string KEY_SERVICESUBSCRIPTION_ID = "id";
		/// <summary>
		/// Bulk ids are split by the single character |, while subscriptions are split by the
		/// five-character marker &lt;snip&gt;, so a separator search must match all of it.
		/// </summary>
		public const string KEY_SERVICESUBSCRIPTION_BULK_ID_SEPARATOR = "|";
		public const string KEY_SERVICESUBSCRIPTION_SEPARATOR = "<snip>";
		public const string KEY_SERVICESUBSCRIPTION_SERVICE_ID = "serviceID";
		public const string KEY_SERVICESUBSCRIPTION_LOGO_URL = "logourl";
		public const string KEY_SERVICESUBSCRIPTION_ICON_URL = "iconurl";
		public const string KEY_SERVICESUBSCRIPTION_CONFIG_URL = "configurl";
		public const string KEY_SERVICESUBSCRIPTION_SORTING = "eventsorting";
		public const string KEY_SERVICESUBSCRIPTION_SORTING_OPTIONS = "sortingOptions";
		public const string KEY_SERVICESUBSCRIPTION_SCOPES = "scopes";
		public const string KEY_SERVICESUBSCRIPTION_DEFAULT_SCOPE_INDEX = "defScope";
		public const string KEY_SERVICESUBSCRIPTION_TYPE = "type";
		public const string KEY_SERVICESUBSCRIPTION_REACTIVE_QUERY_STRING = "queryString";
		public const string KEY_SERVICESUBSCRIPTION_PERSISTENT_EVENT = "persistentevent";
		public const string KEY_SERVICESUBSCRIPTION_IS_SUSPENDED = "suspended";
		public const string KEY_SERVICESUBSCRIPTION_NAME = "name";
		public const string KEY_SERVICESUBSCRIPTION_NOTIFICATION_STRING = "notification";
		public const string KEY_SERVICESUBSCRIPTION_USERTOKEN = "usertoken";
		public const string KEY_SERVICESUBSCRIPTION_FEED_ID = "feedId";
        public const string KEY_SERVICESUBSCRIPTION_DEVICE_STRING = "device";
		public const string KEY_SERVICESUBSCRIPTION_PARENT_ID = "parentId";
		public const string KEY_SERVICESUBSCRIPTION_TIME_TILL_UNREAD_AGAIN = "timeTillUnread";
		public const string KEY_SERVICESUBSCRIPTION_ACCURACY = "accuracy";
		public const string KEY_SERVICESUBSCRIPTION_AUTOSUSPEND_IN_SLEEP_MODE = "autoSuspend";
		public const string KEY_SERVICESUBSCRIPTION_ABSOLUTE_SCOPE_LABELING = "scopLabeling";
		public const string KEY_SERVICESUBSCRIPTION_REMOVABLE = "removable";
		
		/// <summary>
		/// Two levels: ':' splits scope from label inside a pair and ';' splits pairs, as in
		/// 10:a;50:b.
		/// </summary>
		public const string KEY_SERVICESUBSCRIPTION_SCOPE_LABEL_SEPARATOR = ":";
		public const string KEY_SERVICESUBSCRIPTION_SCOPELABELPAIR_SEPARATOR = ";";
		
		/// <summary>
		/// Three levels use the same ':' and ';' as the scope pairs, plus ',' between sort indexes,
		/// so a parser must know which field it is reading.
		/// </summary>
		public const string KEY_SERVICESUBSCRIPTION_SORTINGOPTIONS_INTERN_SEPARATOR = ":";
		public const string KEY_SERVICESUBSCRIPTION_SORTINGOPTIONS_SEPARATOR = ";";
		public const string KEY_SERVICESUBSCRIPTION_SORTINGOPTIONS_SORTINDEX_SEPARATOR = ",";
		
		
		/// <summary>
		/// Placeholders take the ${name} form; a replacement must match the whole token, including
		/// ${ and the closing brace.
		/// </summary>
		public const string WILDCARD_USERTOKEN = "${usertoken}";
		public const string WILDCARD_LAT = "${lat}";
		public const string WILDCARD_LON = "${lon}";
		public const string WILDCARD_EVENTTITLE = "${eventtitle}";
		public const string WILDCARD_BRANDING = "${branding}";

        /// <summary>
        /// Shares the text device with KEY_DEVICE_STRING and KEY_SERVICESUBSCRIPTION_DEVICE_STRING,
        /// but differs from KEY_SHOP_DEVICE_ID, which is deviceID.
        /// </summary>
        public const string CREDENTIALS_PARAKEY_DEVICE = "device";
		
		public const string KEY_NONCE_OBTAINING_NONCE = "nonce";
		public const string KEY_NONCE_OBTAINING_SESSION_ID = "sessionId";
		
		/// <summary>
		/// The one-letter values are the exact parameter names; KEY_INTERN_SHOP_BUNDLE_ID and
		/// KEY_INTERN_SHOP_DEVICE_ID below alias these constants, so a change here changes both
		/// families.
		/// </summary>
		public const string KEY_SHOP_BUNDLE_ID = "p";
		public const string KEY_SHOP_SERVICE_TO_EDIT_ID = "s";
        public const string KEY_SHOP_DEVICE_ID = "deviceID";
		public const string KEY_SHOP_LAT = "lat";
		public const string KEY_SHOP_LON = "lon";
		public const string KEY_SHOP_TRAX_USERNAME = "traxUsername";
		public const string KEY_SHOP_HASHED_NONCE = "hashedNonce";
		public const string KEY_SHOP_SESSION_ID = "sessionId";
		
		public const string KEY_RECOMMENDATION_SUBSCRIPTION_ID = "subscriptionId";
		public const string KEY_RECOMMENDATION_EVENT_HEADLINE = "hline";
		public const string KEY_RECOMMENDATION_EVENT_LINK = "link";
		public const string KEY_RECOMMENDATION_TRAX_USERNAME = "traxUsername";
		public const string KEY_RECOMMENDATION_HASHED_NONCE = "hashedNonce";
		public const string KEY_RECOMMENDATION_SESSION_ID = "sessionId";
		public const string KEY_RECOMMENDATION_BRANDING = "branding";

        // JSON Queries
        public const string KEY_ACTIVATION_TRAX_USERNAME = "traxUser";
        /// <summary>
        /// The activation user key is traxUser, while the shop and recommendation families use
        /// traxUsername.
        /// </summary>
        public const string KEY_ACTIVATION_HASHED_NONCE = "hashedNonce";
        public const string KEY_ACTIVATION_SESSION_ID = "sessionId";

		// Contentevents with FeedId    
        public const string KEY_CONTENT_EVENTS_FEED_ID = "feedId";
        public const string KEY_CONTENT_EVENTS_EVENT_ID = "eventId";
        public const string FEED_CRON_ENTRY_RELATIVE = "relative";

	    /// <summary>
	    /// A byte (0 to 255), unlike the signed sbyte codes elsewhere in this class.
	    /// </summary>
	    public const byte DEFAULT_SCOPE = 10;
		
		//SubscriptionTier
		public const string SUBSCRIPTIONTIER_HOSTNAME = "subscriptiontier";
		/// <summary>
		/// The cache and live tiers share one host name and differ only by port, 8080 against 80.
		/// </summary>
		public const int SUBSCRIPTIONTIER_CACHE_PORT = 8080;
		public const int SUBSCRIPTIONTIER_LIVE_PORT = 80;
		//ServerPath
		public const string SERVERPATH_SERVLET_FEEDINFO = "trax/feedInfo";
		public const string SERVERPATH_SERVLET_DATACONVERT = "trax/dataConvert";
		public const string SERVERPATH_SERVLET_FEEDIDCONVERT = "trax/feedIdConvert";
		//KEYS
		public const string KEY_FEEDINFO_FEEDID = "feedId";
		public const string KEY_DATACONVERT_FEEDID = "feedId";
		public const string KEY_DATACONVERT_STRINGFEEDID = "stringFeedId";
		public const string KEY_DATACONVERT_ACCESSTOKEN = "accessToken";
		public const string KEY_FEEDINFO_SOURCE = "source";
		public const string KEY_FEEDINFO_ICONURL = "iconUrl";
		public const string KEY_FEEDINFO_DEFAULTITEMICONURL = "defaultItemIconUrl";
		public const string KEY_FEEDINFO_DEFAULTURGENCY = "defaultUrgency";
		public const string KEY_FEEDINFO_LIFETIME = "lifeTime";
		public const string KEY_FEEDINFO_RELOADSCHEDULE = "reloadSchedule";
		public const string KEY_FEEDINFO_SCOPE = "scope";
		public const string KEY_FEEDINFO_TITLE = "title";
		public const string KEY_FEEDINFO_FEEDCATEGORY = "feedCategory";
		public const string KEY_FEEDINFO_PARSERTYPE = "parserType";
		public const string KEY_FEEDINFO_RECIEVEFEEDACTIONS = "recieveFeedActions";
		public const string KEY_FEEDINFO_EXECUTEFEEDACTIONS = "executeFeedActions";
		public const string KEY_FEEDINFO_SHOWDETAILSFEEDACTIONS = "showDetailsFeedActions";
		public const string KEY_FEEDINFO_DELETEFEEDACTIONS = "deleteFeedActions";
		public const string KEY_FEEDINFO_AVAILABILIYREGIONS = "availabilityRegions";
		public const string KEY_FEEDINFO_FEEDPARSER = "feedParser";
		public const string KEY_FEEDINFO_STATE = "state";
		public const string KEY_DATACONVERT_TRAXUSER = "traxUser";
		public const string KEY_FEEDIDCONVERT_FEEDID = "feedId";
		
		//Feed States
		public const sbyte FEED_STATE_PUBLISHED = 2;
		public const sbyte FEED_STATE_DISABLED = 5;
		public const sbyte FEED_STATE_ADMINDISABLED = 6;

    
        //NEW SHOP
        public const string SERVERPATH_SERVLET_CLIENT_INTERN_SHOP_NEW = "user/json/channels/new.json";
        public const string SERVERPATH_SERVLET_CLIENT_INTERN_SHOP_MY = "user/json/channels/my.json";
        public const string SERVERPATH_SERVLET_CLIENT_INTERN_SHOP_DETAILS = "user/json/channels/detail.json";
        public const string SERVERPATH_SERVLET_CLIENT_INTERN_SHOP_SUBSCRIBE = "user/json/channels/subscribe.json";
        public const string SERVERPATH_SERVLET_CLIENT_INTERN_SHOP_UNSUBSCRIBE = "user/json/channels/unsubscribe.json";
        public const string KEY_INTERN_REGISTER_EMAIL = "email";
        public const string KEY_INTERN_REGISTER_PASSWORD = "passwrd";
        public const string KEY_INTERN_REGISTER_PRENAME = "prename";
        public const string KEY_INTERN_REGISTER_SURNAME = "surname";
        public const string KEY_INTERN_REGISTER_BIRTHYEAR = "birthyear";
        public const string KEY_INTERN_REGISTER_GENDER = "gender";
        public const string VALUE_INTERN_REGISTER_MALE = "m";
        public const string vALUE_INTERN_REGISTER_FEMALE = "f";
        public const string KEY_INTERN_REGISTER_LOGIN_ACTION = "loginaction";
        
        //New JSON Shop queries
        public const string KEY_INTERN_REGISTER_TRAX_USERNAME = KEY_ACTIVATION_TRAX_USERNAME;
        public const string KEY_INTERN_REGISTER_HASHED_NONCE = KEY_ACTIVATION_HASHED_NONCE;
        public const string KEY_INTERN_REGISTER_SESSION_ID = KEY_ACTIVATION_SESSION_ID;
        public const string KEY_INTERN_SHOP_TRAX_USER_NAME = "traxUsername";
        public const string KEY_INTERN_SHOP_HASHED_NONCE = "hashedNonce";
        public const string KEY_INTERN_SHOP_SESSION_ID = "sessionId";
        public const string KEY_INTERN_SHOP_DEVICE_ID = KEY_SHOP_DEVICE_ID;
        public const string KEY_INTERN_SHOP_BUNDLE_ID = KEY_SHOP_BUNDLE_ID;
        public const string KEY_INTERN_SHOP_FEED_ID = "feedId";
        public const string KEY_INTERN_SHOP_SUBSCRIPTION_ID = "subscId";
        public const string KEY_INTERN_SHOP_LAT = "lat";
        public const string KEY_INTERN_SHOP_LON = "lon";

        public PBConstants()
        {
        }
	} 
}
