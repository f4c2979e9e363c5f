/*
 * Called when a shop operation fails; its message parameter is named as optional.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui.shop
{
	public interface IShopOperationErrorHandler
	{
		void handleError(String optionalErrorMessage);
	}
}
