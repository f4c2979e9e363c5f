using System;

using com.evrerio.trax.shared.constants;
namespace com.evrerio.trax.client.constants
{
	
		/// <summary>This class contains all client-side differential coefficients and constant values
		/// 
		/// </summary>
		public class ClientConstants
		{
		/// <summary>This byte-sequence is sent first when sending a request to the CellID-Reader</summary>
		public static readonly sbyte[] socketCellIdMagic = SupportClass.ToSByteArray(SupportClass.ToByteArray("m*a*g*i*c"));
		/// <summary>This byte is sent AFTER the magic upon the subscription order for CellID- position information</summary>
		public static readonly sbyte[] socketCellIdReaderSubscriptionCommand = new sbyte[] { (sbyte) (SupportClass.ToSByteArray(SupportClass.ToByteArray("a")))[0] };
		/// <summary>This byte is sent by the CellID-Reader upon successful connection</summary>
		public static readonly sbyte[] socketCellIdAck = new sbyte[] { (sbyte) (SupportClass.ToSByteArray(SupportClass.ToByteArray("1")))[0] };
		/// <summary>Interval-length in milliseconds between J2ME-based polls of a cell-id reader. Only one CellID reader should be run, otherwise
		/// the combination delay (the maximum interval between two contributions by S60 or J2ME-based CID readers) would only be half as long
		/// </summary>
		public const int J2MEBasedCellIdReaderInterval = 5000;
		/// <summary>Interval-length in milliseconds between J2ME-based polls of an MCC OTA API
		/// </summary>
		public const int J2MEBasedMCCReaderInterval = 20000;
		/// <summary>Timeout in milliseconds for failed connection attempts to the cell-id reader</summary>
		public const int socketCellIdReaderReconnectTimeout = 10000;
		/// <summary>Default port the cell-id reader should be listening one, of course this may change</summary>
		public const int socketCellIdReaderPort = 33001;
		/// <summary>Host to connect to; currently the S60-client-based reader must be run on the same machine as this client</summary>
		public const System.String socketCellIdReaderHost = "127.0.0.1";
		/// <summary>Near-location information may only be used to update the position if the last update is at most that old (in millis)</summary>
		public const int maxMillisAgeOfHotPolledPosition = 5000;
		/// <summary>Near-location information may only be used to update the position if the next one arrives at most after that period of time (in millis)</summary>
		public const int maxMillisWaitForHotPolledPosition = 5000;
		/// <summary>Time in milliseconds that may not have passed since the last positionupdate in order to accept a distant CID-position</summary>
		public const int millisDelayBeforeAcceptingJumpingPosition = 60000;
		/// <summary>Second position is accepted if the distance to the previous one is below that value in meters</summary>
		public const int maxDistanceMetersShortJump = 100;
		/// <summary>Second position is accepted if the previous position isn't too old and the velocity of jumping doesn't exceed this value</summary>
		public const int maxAssumableVelocityMetersPerSecondForShortJump = 41;
		/// <summary>Second position is accepted if the distance to the previous one is below that value in meters</summary>
		public const int maxDistanceMetersLongJump = 2000;
		/// <summary>Second position is accepted if the previous position isn't too old and the velocity of jumping doesn't exceed this value</summary>
		public const int maxAssumableVelocityMetersPerSecondForLongJump = 83;
		/// <summary>version to use for the Cell-ID WLAN storage database</summary>
		public const System.String cellIDCodingClientVersionInfo = "2";
		/// <summary>max. age of cached positions obtained from the Cell-ID-based Coding Server</summary>
		public const long cellIDCodingMaxMillisCacheOfValidPosition = 5L * 24 * 3600 * 1000;
		/// <summary>max. age of cached invalid results obtained from the Cell-ID-based Coding Server</summary>
		public const long cellIDCodingMaxMillisCacheOfInvalidPosition = 1L * 24 * 3600 * 1000;
		
		/// <summary>max number of position-providers the PositionManager manages</summary>
		public const int POS_MMGT_MAX_PROVIDERS = 7;
		/// <summary>
		/// interval in milliseconds at which to check for the availability of new position data sources
		/// </summary>
		public const int POS_MMGT_CHECK_INTERVAL = 10000;
		
		/// <summary>
		/// timeout in milliseconds after which a BluetoothGPSModeHandler yields an error state and we may try to fall back to Local Cell-ID
		/// </summary>
		public const int POS_MMGT_INTIAL_BLUETOOTH_GPS_TIMEOUT = 60000;
		
		/// <summary>timeout in milliseconds after which a LocalCellIdBasedModeHandler yields an error state and we may try to fall back to Cell-ID-based dinstant modes*/
		/// </summary>
		public const int POS_MMGT_INTIAL_LOCAL_CELL_ID_TIMEOUT = 20000;
		
		/// <summary>timeout in milliseconds after which a ManualPositionModeHandler yields an error state so that the user is informed by a dialog*/
		/// </summary>
		public const int POS_MMGT_INTIAL_MANUAL_OR_UNSPECIFIED_TIMEOUT = 1200000;
		
		/// <summary>timeout in milliseconds after which a SkyhookWPSModeHandler yields an error state so that the user is informed by a dialog */
		public const int POS_MMGT_INTIAL_SKYHOOK = 1200000;
		
		/// <summary>timeout in milliseconds after which a RandomWaypointPositionPRovider yields an error state so that the user is informed by a dialog*/
		/// </summary>
		public const int POS_MMGT_INTIAL_SIMULATOR_TIMEOUT = 15000;
		
		/// <summary>
		/// speed in meters per second used for position extrapolation
		/// </summary>
		public const int POS_MMGT_MAX_METERS_PER_SECOND = 14;
		
		/// <summary>Time in seconds the GPS receiver is on every position poll </summary>
		public const int POS_MMGT_EMBEDDED_GPS_INTERVAL_SECS = 25;
		
		/// <summary>Time in seconds after which the position polling times out</summary>
		public const int POS_MMGT_EMBEDDED_GPS_TIMEOUT_SECS = 25;
		
		/// <summary>max acceptable age of a GPS fix in secs</summary>
		public const int POS_MMGT_EMBEDDED_GPS_MAXAGE_SECS = 25;
		
		/// <summary>
		/// Treated as "no initial timeout": int.MaxValue milliseconds is about 24.8 days.
		/// </summary>
		public static readonly int POS_MMGT_INTIAL_EMBEDDED_GPS_TIMEOUT = int.MaxValue;
		
		/// <summary>GPS sleep time in milliseconds to be answered with an OnGPSDisabledException */
		public const int POS_MMGT_EMBEDDED_GPS_SLEEP_RELEVANT_FOR_SWITCH_OFF = 30000;
		
		/// <summary>initial accuracy of new position in meters*/
		public const int POS_DEFAULT_ACCURACY_EMBEDDED_GPS = 20;
		/// <summary>
		/// Default accuracies are in meters, one per position source; the local Cell-ID value of
		/// 300 is the least precise.
		/// </summary>
		public const int POS_DEFAULT_ACCURACY_BLUETOOTH_GPS = 20;
		public const int POS_DEFAULT_ACCURACY_LOCAL_CELL_ID = 300;
		public const int POS_DEFAULT_ACCURACY_MANUAL_OR_UNSPECIFIED_TIMEOUT = 100;
		public const int POS_DEFAULT_ACCURACY_SIMULATOR = 50;
		public const int POS_DEFAULT_ACCURACY_BLUETOOTH_A_GPS = 20;
		public const int POS_DEFAULT_ACCURACY_SKYHOOK = 30;
		
		/// <summary>
		/// Interval between checks for availability of network connection (in ms)
		/// </summary>
		public const int checkConnectionInterval = 10000;
		
		/// <summary>
		/// Reconnection waits range from 20 s to 180 s; the maximum is reached after 10
		/// reconnection problems.
		/// </summary>
		public const int COMM_INITIAL_RECONNECTION_TIME_OUT_MIN = 20000;
		public const int COMM_INITIAL_RECONNECTION_TIME_OUT_MAX = 180000; //max 3 min, see Series 60 APPUI
		public const int COMM_INITIAL_RECONNECTION_PROBLEMS_TO_REACH_MAX = 10;
		/// <summary>
		/// Keep-alive checks run every 30 s, more often than the 45 s ping period.
		/// </summary>
		public static readonly int COMM_KEEP_ALIVE_CHECK_INTERVAL = 30000;
		public const int COMM_INITIAL_PING_PERIOD = 45000; //45 secs interval at which a ping with the server should be done
		/// <summary>
		/// The ping answer wait of 25 s is shorter than the 45 s ping period, so a late answer is
		/// settled before the next ping.
		/// </summary>
		public const int COMM_INITIAL_PING_RESPONSE_WAIT = 25000; //wait 25 secs for answer to ping
		
		/// <summary>
		/// Key for user name in persisted properties
		/// </summary>
		public const System.String STORAGE_KEY_CREDENTIALS = "trax_user_name";
		/// <summary>
		/// Key for the stored authentication token in persisted properties.
		/// </summary>
		public const System.String STORAGE_KEY_TOKEN = "trax_token";

		/// <summary>
		/// Key for content channel in persisted properties
		/// </summary>
		public const System.String STORAGE_KEY_CONTENT_CHANNEL = "trax_content_channel";
		
		/// <summary>Key for home network MCC in persisted properties
		/// </summary>
		public const System.String STORAGE_KEY_HOME_NETWORK = "home_MCC";
		
		
		/// <summary>
		/// Key for current client platform in persisted properties
		/// </summary>
		public const System.String STORAGE_KEY_PLATFORM = "key_platform";
		
		
		/// <summary>
		/// Key for current network cap in persisted properties
		/// </summary>
		public const System.String STORAGE_KEY_NETWORK = "key_network";
		
		
		/// <summary>
		/// Key for current user location (country) in persisted properties
		/// </summary>
		public const System.String STORAGE_KEY_COUNTRY = "key_country";
		/// <summary>
		/// Placeholder default; init replaces it with the configured value.
		/// </summary>
		public static System.String contentTypeBitmapBaseURL = "http://content.example/bitmaps/";
		public static void  init(System.Collections.Hashtable props)
		{
			// If the key is absent the Hashtable indexer returns null, which replaces the default
			// URL with null.
			ClientConstants.contentTypeBitmapBaseURL = (System.String) props["contentTypeBitmapBaseURL"];
		}
		
		/// <summary>
		/// Each array lists alternative system property names for one value, tried as alternatives
		/// across devices.
		/// </summary>
		public static readonly System.String[] CellIdLACKeys = new System.String[]{"com.sonyericsson.net.lac", "LocAreaCode"};
		public static readonly System.String[] CellIdCIDKeys = new System.String[]{"com.sonyericsson.net.cellid", "CellID"};
		public static readonly System.String[] MCCKeys = new System.String[]{"com.sonyericsson.net.mcc", "MCC"};
		public static readonly System.String[] MNCKeys = new System.String[]{"com.sonyericsson.net.mnc", "MNC"};
		public static readonly System.String[] IMEIKeys = new System.String[]{"com.sonyericsson.imei", "IMEI"};

}
}
