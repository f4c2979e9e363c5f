/*
 * Notified with the shop channel that changed.
 */
namespace com.evrerio.me.client_modules.shared.gui.shop
{
	public interface IShopChannelListener
	{
		void handleShopChannelChanged(IShopChannel changedChannel);
	}
}
