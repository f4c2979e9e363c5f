/*
 * Asks the shop server to end one subscription. The request URL carries the subscription ID, and
 * createUpdateUrl appends the login data. doProcess reads the reply, resets the channel's
 * processing state and reports failures.
 */
namespace com.evrerio.me.client_modules.shared.shop
{
	using System;
	using com.evrerio.me.client_modules.shared.gui;
	using com.evrerio.me.client_modules.shared.gui.shop;

	using com.evrerio.me.client_modules.shared.json;


	public class UnsubscribeJob : ShopJob
	{
		private IShopOperationErrorHandler errorHandler;

		private ShopChannel toUnsubscribe;

		public UnsubscribeJob(ShopChannel toUnsubscribe, IShopOperationErrorHandler eh)
		{
			this.toUnsubscribe = toUnsubscribe;
			BasicUrl = StringProvider.instance().getURL(IStringProvider_Fields.URL_INTERN_SHOP_UNSUBSCRIBE) + "?subscId=" + toUnsubscribe.getID();
			this.errorHandler = eh;
		}

		/// <summary>
		/// This form keeps no channel, so doProcess has no processing state to reset.
		/// </summary>
		public UnsubscribeJob(IService toUnsubscribe, IShopOperationErrorHandler eh)
		{
			BasicUrl = StringProvider.instance().getURL(IStringProvider_Fields.URL_INTERN_SHOP_UNSUBSCRIBE) + "?subscId=" + toUnsubscribe.getID();
			this.errorHandler = eh;
		}

		public override void doProcess(ShopWorker worker, JSONObject update)
		{
			// The channel is reset to CHANNEL_UP_TO_DATE whether or not the request succeeded;
			// only failures reach the error handler, with the text of resp-err.
			bool success = update.getBoolean("resp-succ");
			if (toUnsubscribe != null)
			{
				toUnsubscribe.setProcessingState(IShopChannel_Fields.CHANNEL_UP_TO_DATE);
			}
			if (!success && errorHandler != null)
			{
				errorHandler.handleError(update.optString("resp-err"));
			}
		}

		public override string createUpdateUrl()
		{
			string[] hashedNonceAndSessionID = ((PushPluginController) PushPluginController.instance()).obtainHashedNonceAndSessionID();
			// Null is returned as the URL when the nonce pair is missing, does not have exactly
			// two entries, or has an empty hashed nonce.
			if (hashedNonceAndSessionID == null || hashedNonceAndSessionID.Length != 2 || "".Equals(hashedNonceAndSessionID[0]))
			{
				return null;
			}
			else
			{
				string sb = BasicUrl;
				sb += "&traxUsername=" + ((PushPluginController) PushPluginController.instance()).UserName;
				sb += "&hashedNonce=" + hashedNonceAndSessionID[0];
				sb += "&sessionId=" + hashedNonceAndSessionID[1];
				return sb;
			}
		}
	}
}
