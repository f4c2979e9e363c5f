/*
 * A shop channel with name, description, icon and nested sub-channels. Its processing state is an
 * IShopOperation_Fields constant, and listeners can be added and removed on it.
 */
using System;

namespace com.evrerio.me.client_modules.shared.gui.shop
{
	


		public interface IShopChannel
		{
			String Name {get;}
			String Description {get;}
			String IconUrl{get;}

			IShopChannel[] SubChannels{get;}

			void addShopChannelListener(IShopChannelListener nuListener);
			void removeShopChannelListener(IShopChannelListener toRemove);
			void removeAllListeners();

			/// <returns> one of IShopOperation_Fields Constants </returns>
			sbyte getProcessingState();
		}

}
