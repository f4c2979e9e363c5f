using System;
namespace dotnet.com.evrerio.me.shared.constants
{
	/// <summary>
	/// Request paths, parameter names, list ids and JSON keys shared with the store service; the
	/// values must match what the server expects.
	/// </summary>
	internal class ShopConstants
	{
		public ShopConstants()
		{
		}
		/// <summary>*
		/// Value of list-id parameter for request when user searches in plugin catalog
		/// </summary>
		public const long LIST_ID_CATALOG = - 1;
		
		/// <summary>*
		/// Value of list-id parameter for request when user requests featured channels
		/// </summary>
		public const long LIST_ID_FEATURED = - 2;
		
		/// <summary>*
		/// Value of list-id parameter for request when user requests personal recommendations
		/// </summary>
		public const long LIST_ID_RECOMMENDATIONS = - 3;
		
		/// <summary>*
		/// Value of list-id parameter for request when user requests personal channels (my channels)
		/// </summary>
		public const long LIST_ID_MY = - 4;
		
		/// <summary>*
		/// Value of list-id parameter for request when user searches (general search not results of 
		/// plugin catalog)
		/// </summary>
		public const long LIST_ID_SEARCH = - 5;
		
		/// <summary>*
		/// State of payment for the user is not known
		/// </summary>
		public const byte PAY_STATE_UNKNOWN = 0;
		
		/// <summary>*
		/// Payment state value pay-for-free
		/// </summary>
		public const byte PAY_STATE_FREE = 1;
		
		/// <summary>*
		/// Payment state value paid-already
		/// </summary>
		public const byte PAY_STATE_PAID = 2;
		
		/// <summary>*
		/// Payment State value to-be-paid
		/// </summary>
		public const byte PAY_STATE_TO_PAY = 3;
		
		
		/// <summary>*
		/// Relative path of the URL for loading lists
		/// </summary>
		public const System.String URL_LIST = "/store2/channels/list.json";
		
		/// <summary>*
		/// Relative path of the URL for search requests
		/// </summary>
		public const System.String URL_SEARCH = "/store2/channels/search.json";
		
		/// <summary>*
		/// Relative path of the URL for search-suggestions requests.
		/// </summary>
		public const System.String URL_SEARCH_SUGGESTIONS = "/store2/channels/search_suggestions.json";
		
		/// <summary>*
		/// Relative path of the URL for channel detail requests
		/// </summary>
		public const System.String URL_DETAIL = "/store2/channels/detail.json";
		
		/// <summary>*
		/// Relative path of URL for channel ratings page requests
		/// </summary>
		public const System.String URL_RATINGS = "/store2/channels/ratings.json";
		
		/// <summary>*
		/// Relative path of URL for subscribing requests
		/// </summary>
		public const System.String URL_SUBSCRIBE = "/store2/channels/subscribe.json";
		
		/// <summary>*
		/// Relative path of URL for unsubscribing requests
		/// </summary>
		public const System.String URL_UNSUBSCRIBE = "/store2/channels/unsubscribe.json";
		
		/// <summary>*
		/// Relative path of URL for config requests
		/// </summary>
		public const System.String URL_CONFIG = "/store2/channels/config.json";
		
		/// <summary>*
		/// Relative path of URL for paying for subscription
		/// </summary>
		public const System.String URL_PAYMENT = "/store2/channels/payment.json";
		
		/// <summary>*
		/// Relative path of URL for updating the rating of a channel
		/// </summary>
		public const System.String URL_UPDATE_RATING = "/store2/channels/rate.json";
		
		
		
		/// <summary>*
		/// Key for channel-JSONArray 
		/// </summary>
		public const System.String JSON_LIST_CHANNELS = "channels";
		
		/// <summary>*
		/// Key for search-suggestion-JSONArray
		/// </summary>
		public const System.String JSON_LIST_CATEGORIES = "categories";
		
		/// <summary>*
		/// Key for ratings-JSONArray
		/// </summary>
		public const System.String JSON_LIST_RATINGS = "ratings";
		
		/// <summary>*
		/// Key for query-suggestions in search-suggestions request
		/// </summary>
		public const System.String JSON_QUERY_SUGGESTION_LIST = "qry-sugg-list";
		
		/// <summary>*
		/// Key for query-suggestion in search-suggestions request
		/// </summary>
		public const System.String JSON_QUERY_SUGGESTION = "qry-sugg";
		
		/// <summary>*
		/// Key for a channel id in a channel array-item
		/// </summary>
		public const System.String JSON_CHANNEL_ID = "chan-id";
		
		/// <summary>*
		/// Key for a channel name in a channel array-item
		/// </summary>
		public const System.String JSON_CHANNEL_NAME = "chan-name";
		
		/// <summary>*
		/// Key for a channel icon url in a channel array-item
		/// </summary>
		public const System.String JSON_CHANNEL_ICON_URL = "chan-icon-url";
		
		/// <summary>*
		/// Key for a channel provider in a channel array-item
		/// </summary>
		public const System.String JSON_CHANNEL_PUBLISHER = "chan-publisher";
		
		/// <summary>*
		/// Key for a channel rating value in a channel array-item
		/// </summary>
		public const System.String JSON_CHANNEL_RATING = "chan-rtng";

		/// <summary>*
		/// Key for a channel (rating (count)) value in a channel array-item
		/// </summary>
		public const System.String JSON_CHANNEL_RATINGCOUNT = "chan-rtng-cnt";

		/// <summary>*
		/// Key for a channel comment count value in a channel array-item
		/// </summary>
		public const System.String JSON_CHANNEL_COMMENTCOUNT = "chan-cmt-cnt";

		/// <summary>*
		/// Key for a channel prize name in a channel array-item
		/// </summary>
		public const System.String JSON_CHANNEL_PRIZE = "chan-prze";
		
		/// <summary>*
		/// Key for a channel state of payment value in a channel array-item. 
		/// </summary>
		/// <remarks>*
		/// Values can be seen from PAY_STATE_XXXX constants.
		/// </remarks>
		public const System.String JSON_CHANNEL_PAY_STATE = "chan-pystt";
		
		
		
		/// <summary>*
		/// Key for list id in response of list-request
		/// </summary>
		public const System.String JSON_LIST_ID = "list-id";
		
		/// <summary>*
		/// Key for a list name in response of list-request
		/// </summary>
		public const System.String JSON_LIST_NAME = "list-name";
		
		/// <summary>*
		/// Key for a list logo url in response of list-request
		/// </summary>
		public const System.String JSON_LIST_ICON_URL = "list-icon-url";
		
		/// <summary>*
		/// Key for channel-detail-response for a channel description in detail
		/// </summary>
		public const System.String JSON_CHANNEL_DESCRIPTION = "chan-desc";
		
		/// <summary>*
		/// Key for description image url
		/// </summary>
		public const System.String JSON_CHANNEL_DESC_IMAGE_URL = "chan-dsc-url";
		
		/// <summary>*
		/// Key for channel-detail-response to retrieve comment of a channel
		/// </summary>
		public const System.String JSON_CHANNEL_TOP_COMMENTS = "chan-top-cmnts";
		
		/// <summary>*
		/// Key for channel-detail-response for my-comment
		/// </summary>
		public const System.String JSON_CHANNEL_MY_COMMENT = "chan-my-cmt";

		/// <summary>*
		/// Key for channel-detail-response to retrieve sub channels of a channel
		/// </summary>
		public const System.String JSON_CHANNEL_SUB_CHANNELS = "chan-subchans";
		
		/// <summary>*
		/// Key for channel-detail-response chanel-image-url
		/// </summary>
		public const System.String JSON_CHANNEL_IMAGE_URL = "chan-img";
		
		/// <summary>*
		/// Key for the preview-events of a channel in channel-detail-response to achieve a
		/// live preview of the channel in plugin
		/// </summary>
		public const System.String JSON_CHANNEL_PREVIEW_EVENTS = "chan-prev-evts";
		
		
		
		/// <summary>*
		/// Key for comment author in response of a comment-request
		/// </summary>
		public const System.String JSON_COMMENT_AUTHOR = "cmt-athr";
		
		/// <summary>*
		/// Key for comment in response of a comment-request
		/// </summary>
		public const System.String JSON_COMMENT_TEXT = "cmt-txt";
		
		/// <summary>*
		/// Key for rating in response of a comment-request
		/// </summary>
		public const System.String JSON_COMMENT_RATING = "cmt-rtng";
		
		
		/// <summary>*
		/// Key for entry in JSON-created as a ShopChannel-container which tells if the channel is in
		/// preview-subscription-state
		/// </summary>
		public const System.String JSON_CHANNEL_ISPREVIEW = "chan-ispreview";
		
		/// <summary>
		/// Query parameter names for store requests; lat and lon carry the device position.
		/// </summary>
		public struct ServletParameter
		{
			/// <summary>*
			/// parameter for channel-id (channel-request, update-comment-request)
			/// </summary>
			public const System.String ID = "id";
			
			/// <summary>*
			/// parameter for lat (all commands except update-comment-request)
			/// </summary>
			public const System.String LAT = "lat";
			
			/// <summary>*
			/// parameter for lon (all commands except update-comment-request)
			/// </summary>
			public const System.String LON = "lon";
			
			/// <summary>*
			/// parameter for the requested offset (list-request, search-requests) 
			/// </summary>
			public const System.String OFFSET = "offset";
			
			/// <summary>*
			/// parameter for quantity (list-request, search-requests)
			/// </summary>
			public const System.String QUANTITY = "quantity";
			
			/// <summary>*
			/// parameter for query-string (search-request, search-suggestions-request)
			/// </summary>
			public const System.String QUERY = "query";
			
			/// <summary>*
			/// parameter for score of request (update-comment-request) 
			/// </summary>
			public const System.String SCORE = "score";
			
			/// <summary>*
			/// parameter for comment of request (update-comment-request)
			/// </summary>
			public const System.String COMMENT = "comment";
		}
	}
}
