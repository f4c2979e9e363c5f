/*
 * Notified with the shop list that changed.
 */
namespace com.evrerio.me.client_modules.shared.gui.shop
{
	public interface IShopListListener
	{
		void handleShopListChanged(IShopList changedList);
	}
}
