namespace com.evrerio.me.client_modules.shared.gui.shop
{
	/// <summary>
	/// Subscribes and unsubscribes store channels and keeps store lists up to date.
	/// </summary>
	public interface IShopController
	{
		IShopList CompleteAddList{get;}
		/// <summary>
		/// The list and the error handler are optional; the list given is refreshed after the
		/// operation.
		/// </summary>
		void subscribeToChannel(IShopChannel toSubscribe, IService parentBundle, IShopList optionalListToUpdate, IShopOperationErrorHandler optionalErrorHandler);

		/// <summary>
		/// The CurrentAddList represents the add-list of the bundle, NOT the complete add list
		/// </summary>
		bool hasAdditionalChannels(IService bundle);
		void unsubscribeChannel(IShopChannel toUnsubscribe, IShopList optionalListToUpdate, IShopOperationErrorHandler optionalErrorHandler);
		
		/// <summary>
		/// convenient method for unsubscribing a channel if there is no shop channel with the proper information available 
		/// </summary>
		void unsubscribeChannel(IService toUnsubscribe, IShopOperationErrorHandler optionalErrorHandler);
		/// <summary>
		/// Starts a reload; the result reaches the list or channel listeners.
		/// </summary>
		void requestUpdate(IShopList toUpdate);
		void requestUpdate(IShopChannel toUpdate);
		IShopChannel getShopChannelToService(IService service);
		/// <summary>
		/// Check this before calling copyToMainDeck.
		/// </summary>
		bool canCopyToMainDeck(IService toCopy);
		void copyToMainDeck(IService toCopy, IShopOperationErrorHandler optionalErrorHandler);
	}

}
