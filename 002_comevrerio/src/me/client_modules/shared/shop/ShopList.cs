/*
 * Keeps the channel list of one shop request and tells registered listeners whenever it changes.
 * As a ShopJob it builds its own request URL in createUpdateUrl, and doProcess receives the parsed
 * JSON reply. doProcess turns the "chanlist" array into ShopChannel objects, reusing instances
 * cached by the ShopController. It then swaps in the new array and notifies listeners. Changes to
 * the loading state also trigger a notification. The listener list is a synchronized ArrayList,
 * and every compound operation on it locks its SyncRoot.
 */
using System;
using IShopList = com.evrerio.me.client_modules.shared.gui.shop.IShopList;
using JSONArray = com.evrerio.me.client_modules.shared.json.JSONArray;
using JSONObject = com.evrerio.me.client_modules.shared.json.JSONObject;
using IShopChannel = com.evrerio.me.client_modules.shared.gui.shop.IShopChannel;
using IShopChannel_Fields = com.evrerio.me.client_modules.shared.gui.shop.IShopChannel_Fields;
using IShopListListener = com.evrerio.me.client_modules.shared.gui.shop.IShopListListener;
namespace com.evrerio.me.client_modules.shared.shop
{
	
	public class ShopList:ShopJob, IShopList
	{
		virtual public IShopChannel[] Channels
		{
			get
			{
				// Callers get the internal array itself, which doProcess replaces wholesale rather
				// than edits.
				return this.shopChannels;
			}
			
		}
		
		private System.Collections.ArrayList listeners = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		private ShopChannel[] shopChannels = new ShopChannel[0];
		
		public ShopList(System.String loadUrl):base(loadUrl)
		{
		}
		
		
		public virtual void  addShopListListener(IShopListListener listener)
		{
			// The lock makes the check and the add atomic, so two threads cannot register the same
			// listener twice.
			lock (listeners.SyncRoot)
			{
				if (listeners.Contains(listener))
					return ;
				
				listeners.Add(listener);
			}
		}
		
		public virtual void  removeShopListListener(IShopListListener toRemove)
		{
			lock (listeners.SyncRoot)
			{
				listeners.Remove(toRemove);
			}
		}
		
		public virtual void  removeAllListeners()
		{
			lock (listeners.SyncRoot)
			{
				listeners.Clear();
			}
		}
		
		public override System.String createUpdateUrl()
		{
			System.String[] hashedNonceAndSessionID = ((PushPluginController) PushPluginController.instance()).obtainHashedNonceAndSessionID();
			// Parameters are only ever appended with '&', so BasicUrl must already contain the
			// query separator. Index 0 of the pair is the hashed nonce and index 1 is the session
			// id.
			System.String updateUrl = BasicUrl + "&hashedNonce=" + hashedNonceAndSessionID[0];
			updateUrl += "&sessionId=" + hashedNonceAndSessionID[1];
			
			com.evrerio.trax.shared.shape.Coord cur = PushPluginController.instance().LatestPosition;
			// Latitude and longitude are left out entirely until the controller knows a position.
			if (cur != null)
			{
				updateUrl += "&lat=" + SupportClass.DoubleToString(cur.Lat);
				updateUrl += "&lon=" + SupportClass.DoubleToString(cur.Lon);
			}
			
			updateUrl += "&traxUsername=" + ((PushPluginController) PushPluginController.instance()).UserName;
			
			return updateUrl;
		}
		
		public override void  setLoadingState(sbyte newLoadingState)
		{
			base.setLoadingState(newLoadingState);
			notifyListeners();
		}
		
		public override void  doProcess(ShopWorker worker, JSONObject update)
		{
			// remember shop channels
			JSONArray channelJSONArray = update.getJSONArray("chanlist");
			ShopChannel[] newList = new ShopChannel[channelJSONArray.length()];
			
			JSONObject channelJson;
			ShopController shopController = (ShopController) PushPluginController.instance().ShopController;
			for (int i = 0; i < newList.Length; i++)
			{
				// get channel as JSON object
				channelJson = channelJSONArray.getJSONObject(i);
				
				// get channel id as long
				long cid = channelJson.getLong("chan-id");
				
				//ShopChannel
				ShopChannel knownChannel = shopController.getCachedChannel(cid);
				
				// Reusing the cached instance keeps whatever state that channel object already
				// carries, instead of a fresh copy built only from name and icon URL.
				if (knownChannel != null)
				{
					newList[i] = knownChannel;
				}
				else
				{
					// construct ShopChannel out of JSON
					newList[i] = new ShopChannel(cid, channelJson.getString("chan-name"), channelJson.getString("chan-icon-url"));
				}
			}
			
			// Remove old channels in ShopList, as shop-list has been updated
			for (int i = 0; i < this.shopChannels.Length; i++)
			{
				// Each old channel is compared by ID against every new entry. A channel that no
				// longer appears gets its processing state set to CHANNEL_UP_TO_DATE.
				ShopChannel channelToTouch = this.shopChannels[i];
				bool stillUpToDate = false;
				
				for (int a = 0; a < newList.Length; a++)
				{
					if (newList[a].getID() == channelToTouch.getID())
					{
						stillUpToDate = true;
						break;
					}
				}
				
				if (!stillUpToDate)
				{
					channelToTouch.setProcessingState(IShopChannel_Fields.CHANNEL_UP_TO_DATE);
				}
			}
			
			// save current list
			this.shopChannels = newList;
			
			// update listeners of this shoplist
			notifyListeners();
		}
		
		private void  notifyListeners()
		{
			System.Object[] snapshot;
			// Listeners are copied out under the lock and called outside it, so a callback can add
			// or remove listeners without deadlocking or disturbing the loop.
			lock (listeners.SyncRoot)
			{
				snapshot = listeners.ToArray();
			}
			for (int i = 0; i < snapshot.Length; i++)
			{
				((IShopListListener) snapshot[i]).handleShopListChanged(this);
			}
		}
		
		public static ShopList createFakeList()
		{
			// Builds 15 channels with IDs 0 to 14 and one shared icon, without any request to a
			// server.
			ShopList fakeList = new ShopList("http://fake-shop.example");
			
			fakeList.shopChannels = new ShopChannel[15];
			
			for (int i = 0; i < fakeList.shopChannels.Length; i++)
			{
				ShopChannel newChannel = new ShopChannel(i, "fakeChannel " + i, "http://static.example/logo/eventful.png");
				fakeList.shopChannels[i] = newChannel;
			}
			
			return fakeList;
		}
	}
}
