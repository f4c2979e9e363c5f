/*
 * Holds one shop channel node that the background ShopWorker refreshes from the server. Each
 * instance puts itself in the shop controller's cache when it is built. doProcess reads a JSON
 * update, sets the description, and rebuilds the child array: it reuses cached channels by ID and
 * constructs (and so caches) new ones for unknown IDs, then notifies listeners. createUpdateUrl
 * builds the GET URL the worker loads before calling doProcess.
 */
using System;
using System.Collections;

namespace com.evrerio.me.client_modules.shared.shop
{

	using IShopChannel = com.evrerio.me.client_modules.shared.gui.shop.IShopChannel;
	using IShopChannelListener = com.evrerio.me.client_modules.shared.gui.shop.IShopChannelListener;
	using IShopChannel_Fields = com.evrerio.me.client_modules.shared.gui.shop.IShopChannel_Fields;
	using JSONArray = com.evrerio.me.client_modules.shared.json.JSONArray;
	using JSONObject = com.evrerio.me.client_modules.shared.json.JSONObject;
	using Coord = com.evrerio.trax.shared.shape.Coord;

	public class ShopChannel : ShopJob, IShopChannel
	{
		private string description = "";
		private long ID;
		private long subscriptionID;
		private string name;
		private string iconUrl;
		private bool isSubscribed = false;
		/// <summary>
		/// Starts as an empty array so SubChannels never yields null before the first update;
		/// doProcess replaces the array as a whole rather than editing it.
		/// </summary>
		private ShopChannel[] children = new ShopChannel[0];
		private sbyte processingState;
		private ArrayList listeners = ArrayList.Synchronized(new ArrayList(10));

		/// <summary>
		/// The caching call at the end runs on every construction, which is how doProcess later
		/// finds existing children through getCachedChannel instead of building duplicates.
		/// </summary>
		public ShopChannel(long ID, string name, string iconUrl)
		{
			this.ID = ID;
			this.name = name;
			this.iconUrl = iconUrl;
			((ShopController) PushPluginController.instance().ShopController).cacheChannel(this);
		}

		public virtual string Description
		{
			get
			{
				return description;
			}
		}

		protected internal virtual long getID()
		{
			return ID;
		}
		virtual public string IconUrl
		{
			get
			{
				return iconUrl;
			}
		}

		virtual public string Name
		{
			get
			{
				return name;
			}
		}

		virtual public long SubscriptionID
		{
			get
			{
				return subscriptionID;
			}
			set
			{
				this.subscriptionID = value;
			}
		}

		virtual public IShopChannel[] SubChannels
		{
			get
			{
				return children;
			}
		}

		virtual public bool Subscribed
		{
			get
			{
				return isSubscribed;
			}
			set
			{
				// Only a real change clears the children: going from true to false empties
				// SubChannels, while setting true again on a subscribed channel keeps them.
				if (isSubscribed != value)
				{
					children = new ShopChannel[0];
				}
				isSubscribed = value;
			}
		}

		public virtual void addShopChannelListener(IShopChannelListener nuListener)
		{
			{
				lock (listeners.SyncRoot)
				{
					// Duplicates are ignored, so a listener registered twice is still notified
					// once per change.
					if (listeners.Contains(nuListener))
					{
						return ;
					}
					listeners.Add(nuListener);
				}
			}
		}

		public virtual void removeShopChannelListener(IShopChannelListener toRemove)
		{
			{
				lock (listeners.SyncRoot)
				{
					listeners.Remove(toRemove);
				}
			}
		}

		public virtual void removeAllListeners()
		{
			{
				lock (listeners.SyncRoot)
				{
					listeners.Clear();
				}
			}
		}

		public override void doProcess(ShopWorker worker, JSONObject update)
		{
			description = update.getString("chan-desc");
			JSONArray jsonArray = update.getJSONArray("children");
			ShopChannel[] newChildren = new ShopChannel[jsonArray.length()];
			JSONObject child;
			ShopChannel alreadyCachedChildChannel;
			ShopController shopController = (ShopController) PushPluginController.instance().ShopController;
			for (int i = 0; i < newChildren.Length; i++)
			{
				child = jsonArray.getJSONObject(i);
				long childID = child.getLong("chan-id");
				// A channel already built for this ID is reused, which keeps any listeners
				// attached to that object; setting its state also fires that child's own
				// listeners.
				alreadyCachedChildChannel = shopController.getCachedChannel(childID);
				if (alreadyCachedChildChannel != null)
				{
					newChildren[i] = alreadyCachedChildChannel;
					alreadyCachedChildChannel.setProcessingState(IShopChannel_Fields.CHANNEL_UP_TO_DATE);
				}
				else
				{
					// The new child's constructor puts it into the controller cache, so the next
					// update finds it there.
					newChildren[i] = new ShopChannel(childID, child.getString("chan-name"), child.getString("chan-icon-url"));
				}
			}
			children = newChildren;// If our children are deleted, we delete these references
			notifyListeners();
		}

		private void  notifyListeners()
		{
			{
				// Listeners run while the lock is held, so another thread adding or removing a
				// listener waits until every callback has returned.
				lock (listeners.SyncRoot)
				{
					// A snapshot, so a listener that removes itself does not make the next one skipped.
					System.Object[] snapshot = listeners.ToArray();
					for (int i = 0; i < snapshot.Length; i++)
					{
						((IShopChannelListener) snapshot[i]).handleShopChannelChanged(this);
					}
				}
			}
		}

		public override string createUpdateUrl()
		{
			string[] hashedNonceAndSessionID = ((PushPluginController) PushPluginController.instance()).obtainHashedNonceAndSessionID();
			// A missing pair, a pair of the wrong length or an empty hash gives null, which
			// ShopWorker turns into an IOException and requeues the job.
			if (hashedNonceAndSessionID == null || hashedNonceAndSessionID.Length != 2 || "".Equals(hashedNonceAndSessionID[0]))
			{
				return null;
			}
			
			string url = StringProvider.instance().getURL(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.URL_INTERN_SHOP_DETAILS_PAGE);
			// Subscribed channels are addressed by subscription ID, others by channel ID; an
			// unsubscribed channel with ID 42 yields a query starting with ?feedId=42.
			if (isSubscribed)
			{
				url += "?subscId=" + subscriptionID;
			}
			else
			{
				url += "?feedId=" + ID;
			}
			url += "&deviceID=" + ((PushPluginController) PushPluginController.instance()).PlatformHandler.DeviceIdentification;
			url += "&hashedNonce=" + hashedNonceAndSessionID[0];
			url += "&sessionId=" + hashedNonceAndSessionID[1];
			
			Coord lastPos = PushPluginController.instance().LatestPosition;
			if (lastPos != null)
			{
				url += "&lat=" + SupportClass.DoubleToString(lastPos.Lat);
				url += "&lon=" + SupportClass.DoubleToString(lastPos.Lon);
			}
			url += "&traxUsername=" + ((PushPluginController) PushPluginController.instance()).UserName;
			return url;
		}

		public virtual sbyte getProcessingState()
		{
			return processingState;
		}

		/// <summary>
		/// Listeners are notified even when the new state equals the old one.
		/// </summary>
		public virtual void setProcessingState(sbyte processingState)
		{
			this.processingState = processingState;
			notifyListeners();
		}
	}
}
