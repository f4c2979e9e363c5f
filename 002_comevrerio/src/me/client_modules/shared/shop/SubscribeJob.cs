using System;


using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.client_modules.shared.gui.shop;
using com.evrerio.me.client_modules.shared.json;

namespace com.evrerio.me.client_modules.shared.shop
{
	/// <summary> A subscribe job for the shopping worker for downloading a channel.</summary>
	/// <version>  $Id$
	/// </version>
	public class SubscribeJob:ShopJob
	{
		/// <summary>key of the subscribe url in the string provider</summary>
		private const int URL_SUBSCRIBE = IStringProvider_Fields.URL_INTERN_SHOP_SUBSCRIBE;

		/// <summary>channel to subscribe to</summary>
		private ShopChannel toSubscribe;
		
		/// <summary>parent bundle (may be null)</summary>
		private IService parentBundle;
		
		/// <seealso cref="IShopClient.subscribeChannel(com.evrerio.me.client_modules.shared.gui.shop.IShopChannel, com.evrerio.me.client_modules.shared.gui.shop.IShopOperationErrorHandler) ">
		/// #subscribeChannel(IShopChannel, IShopOperationErrorHandler)
		/// </seealso>
		/// <summary>Holds the error handler passed on construction.</summary>
		private IShopOperationErrorHandler errorHandler;
		
		/// <summary> Default Constructor </summary>
		public SubscribeJob(ShopChannel toSubscribe, IService parentBundle, IShopOperationErrorHandler eh):base()
		{
			this.toSubscribe = toSubscribe;
			this.parentBundle = parentBundle;
			// The feed id becomes the first query parameter. createUpdateUrl appends the rest with
			// '&', relying on this '?'.
			BasicUrl = StringProvider.instance().getURL(URL_SUBSCRIBE) + "?feedId=" + toSubscribe.getID();
			// The channel is marked as being added as soon as the job is built. Only a failed
			// response resets it.
			toSubscribe.setProcessingState(IShopChannel_Fields.CHANNEL_BEING_ADDED);
			this.errorHandler = eh;
		}
		
		/// <summary> Checks for failed load and sets the loading state accordingly.</summary>
		public override void  doProcess(ShopWorker worker, JSONObject update)
		{
			// On success the channel keeps CHANNEL_BEING_ADDED here.
			bool failed = !update.getBoolean("resp-succ");
			
			if (failed)
			{
				//reset this state
				toSubscribe.setProcessingState(IShopChannel_Fields.CHANNEL_UP_TO_DATE);
			}
			
			if (failed && errorHandler != null)
			{
				// The error text is passed on only when a handler was given.
				errorHandler.handleError(update.optString("resp-err"));
			}
		}
		
		/// <seealso cref="ShopJob.createUpdateUrl() ">
		/// #createUpdateUrl()
		/// </seealso>
		public override System.String createUpdateUrl()
		{
			System.String[] nonceAndSession = ((PushPluginController) PushPluginController.instance()).obtainHashedNonceAndSessionID();
			// Returns null unless there are exactly two entries and the first is non-empty.
			if (nonceAndSession == null || nonceAndSession.Length != 2 || "".Equals(nonceAndSession[0]))
			{
				return null;
			}
			
			System.String url = BasicUrl;
			
			url += "&traxUsername=" + ((PushPluginController) PushPluginController.instance()).UserName;
			// The parent parameter is added only when the job was created for a bundle.
			if (parentBundle != null)
			{
				url += "&p=" + parentBundle.getID();
			}
			url += "&hashedNonce=" + nonceAndSession[0];
			url += "&sessionId=" + nonceAndSession[1];
			return url;
		}
	}
}
