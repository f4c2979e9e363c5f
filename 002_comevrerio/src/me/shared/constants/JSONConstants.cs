namespace com.evrerio.me.shared.constants
{
    /// <summary>This class contains various JSON constants that are really used in all specific configurations.
    /// 
    /// </summary>
    public class JSONConstants
    {

        /// <summary>
        /// Keys for the operation result; the short values keep JSON payloads small for mobile
        /// transfer.
        /// </summary>
        public const string OPERATION_RESPONSE = "response";
        /// <summary>
        /// Key for the operation's success flag in a response.
        /// </summary>
        public const string OPERATION_RESPONSE_SUCCESS = "resp-succ";
        /// <summary>
        /// Key for the error message text in a response.
        /// </summary>
        public const string OPERATION_RESPONSE_ERROR_MESSAGE = "resp-err";
        /// <summary>
        /// All information about a subscribed channel nested within this one; NOT NULL 
        /// </summary>
        public const string CHANNEL_LIST = "chanlist";
        /// <summary>
        /// Information about one subscribed channel 
        /// </summary>
        public const string CHANNEL = "chan";
        /// <summary>
        /// Contains the ID of a channel 
        /// </summary>
        public const string CHANNEL_ID = "chan-id";
        /// <summary>
        /// Contains the localised Name of a channel 
        /// </summary>
        public const string CHANNEL_NAME = "chan-name";
        /// <summary>
        /// A URL pointing at a PNG icon file of specific dimensions for this channel; 
        /// NULL identifies the need for local display of a placeholder image or URL pointing at that. 
        /// </summary>
        public const string CHANNEL_ICON_URL = "chan-icon-url";
        /// <summary>
        /// Identifies a company offering contents using the Evrerio backend; NULL if this isn't specified 
        /// </summary>
        public const string CHANNEL_PUBLISHER = "chan-publisher";
        /// <summary>
        /// Identifies availability of unsubscribing from a channel in the local environment 
        /// </summary>
        public const string CHANNEL_REMOVABLE = "chan-remvbl";
        /// <summary>
        /// Identifies the availability of adding channels in the local environment 
        /// </summary>
        public const string CHANNEL_ADDABLE = "chan-addbl";
        /// <summary>
        /// Identifies the availability of raising subscriptions to other headline publications
        /// </summary>
        public const string CHANNEL_RAISABLE = "chan-raisbl";
        /// <summary>
        /// Identifies whether this subscription only serves a preview on contents 
        /// </summary>
        public const string CHANNEL_ISPREVIEW = "chan-ispreview";
        /// <summary>
        /// ID of the addable subscription (for unsubscribing); undefined if user is not subscribed to the channel 
        /// </summary>
        public const string CHANNEL_SUBSCRIPTION_ID = "chan-sub-id";
        /// <summary>
        /// Contains certain channel details 
        /// </summary>
        public const string CHANNEL_DETAILS = "chan-detls";
        /// <summary>
        /// Description text of the channel 
        /// </summary>
        public const string CHANNEL_DESCRIPTION = "chan-desc";
        /// <summary>
        /// Contains a list of subchannels of the described channel 
        /// </summary>
        public const string CHANNEL_SUB_CHANNELS = "children";

        /// <summary>
        /// Private constructor: this class only holds constants and is never instantiated.
        /// </summary>
        private JSONConstants()
        {
        }
    }
}
