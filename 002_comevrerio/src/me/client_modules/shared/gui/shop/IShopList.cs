/*
 * List of shop channels with a loading state and listener registration, including removing all
 * listeners.
 */
namespace com.evrerio.me.client_modules.shared.gui.shop
{
	public interface IShopList
	{
		IShopChannel[] Channels{get;}
		void addShopListListener(IShopListListener listener);
		void removeShopListListener(IShopListListener toRemove);
		void removeAllListeners();
		sbyte getLoadingState();
	}
}
