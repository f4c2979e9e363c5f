/*
 * Keeps shop channels in a synchronized cache keyed by feed ID and turns shop requests into jobs
 * queued on one ShopWorker. List and channel updates, subscribe and unsubscribe requests all go
 * through shopWorker.addJob or addJobs, sometimes with a list queued right after the operation so
 * it gets refreshed. Service events from PushPluginController update the cached channels'
 * Subscribed and SubscriptionID values, which getShopChannelToService also sets. init hands the
 * HTTP requestor to the worker and registers for service events only when
 * DefaultOptions.USE_INTERNAL_SHOP is set; shutDown passes on to the worker.
 */
using System;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.client_modules.shared.gui.shop;
using com.evrerio.trax.client.io;

namespace com.evrerio.me.client_modules.shared.shop
{
	public class ShopController : IShopController, IServiceListener
	{
		/// <summary>
		/// Creates the list on first access from the add-page URL plus a deviceID query parameter.
		/// Every get, including later ones, queues the list on the worker with the flag true.
		/// </summary>
		public virtual IShopList CompleteAddList
		{
			get
			{
				if (completeAddList == null)
				{
					completeAddList = new ShopList((StringProvider.instance().getURL(IStringProvider_Fields.URL_INTERN_SHOP_ADD_PAGE) + "?deviceID=" + ((PushPluginController) PushPluginController.instance()).PlatformHandler.DeviceIdentification));
				}
				shopWorker.addJob(completeAddList, true);
				return completeAddList;
			}
			
		}

        /// <summary>
        /// Stays null until CompleteAddList is first read.
        /// </summary>
        private ShopList completeAddList = null;
		
		private ShopWorker shopWorker = new ShopWorker();
		/// <summary>
		/// Keys are boxed long feed IDs, so a lookup with an int key of the same number finds
		/// nothing, because a boxed int never equals a boxed long. Every access in this class locks
		/// SyncRoot.
		/// </summary>
		private System.Collections.Hashtable shopChannelsCache = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
		
		public ShopController()
		{
		}
		
		public virtual void  init(IHttpRequestor httpRequestor)
		{
			if (DefaultOptions.USE_INTERNAL_SHOP)
			{
				PushPluginController.instance().addServiceListener(this);
			}
			shopWorker.init(httpRequestor);
		}
		
		public virtual void  shutDown()
		{
			shopWorker.shutDown();
		}
		
		/// <summary>
		/// Null is ignored. Any other IShopList that is not a ShopList throws InvalidCastException
		/// at the cast.
		/// </summary>
		public virtual void requestUpdate(IShopList toUpdate)
		{
			if (toUpdate == null)
			{
				return ;
			}
			shopWorker.addJob((ShopList) toUpdate, false);
		}
		
		public virtual void requestUpdate(IShopChannel toUpdate)
		{
			if (toUpdate == null)
			{
				return ;
			}
			shopWorker.addJob((ShopChannel) toUpdate, false);
		}

        /// <summary>
        /// When a list is given, it goes into one addJobs call after the subscribe job, so it is
        /// queued behind that job.
        /// </summary>
        public virtual void subscribeToChannel(IShopChannel toSubscribe, IService parentBundle, IShopList optionalListToUpdate, IShopOperationErrorHandler optionalErrorHandler)
        {
            SubscribeJob job = new SubscribeJob((ShopChannel)toSubscribe, parentBundle, optionalErrorHandler);
            if (optionalListToUpdate != null)
            {
                this.shopWorker.addJobs(new ShopJob[] { job, (ShopList)optionalListToUpdate }, true);
            }
            else
            {
                this.shopWorker.addJob(job, true);
            }
        }

        /// <summary>
        /// Queues an unsubscribe for a service, with no list to refresh.
        /// </summary>
        public virtual void unsubscribeChannel(IService toUnsubscribe, IShopOperationErrorHandler errorHandler)
        {
            UnsubscribeJob job = new UnsubscribeJob(toUnsubscribe, errorHandler);
            shopWorker.addJob(job, true);
        }

        public virtual void unsubscribeChannel(IShopChannel toUnsubscribe, IShopList optionalListToUpdate, IShopOperationErrorHandler optionalErrorHandler)
        {
            UnsubscribeJob job = new UnsubscribeJob((ShopChannel)toUnsubscribe, optionalErrorHandler);
            if (optionalListToUpdate != null)
            {
                shopWorker.addJobs(new ShopJob[] { job, (ShopList)optionalListToUpdate }, true);
            }
            else
            {
                shopWorker.addJob(job, true);
            }
        }
		
		/// <summary>
		/// Finds or creates the cached channel for the bundle's feed ID and always queues an update
		/// for it. An empty Description means the channel has not been loaded yet, so the answer is
		/// true. Otherwise the answer is true only when SubChannels has at least one entry.
		/// </summary>
		public virtual bool hasAdditionalChannels(IService bundle)
		{
			long feedID = ((Service) bundle).FeedID;
			
			bool someAnswer = false;
			
            lock (this.shopChannelsCache.SyncRoot)
            {
                ShopChannel shopChannel = (ShopChannel)shopChannelsCache[feedID];

                if (shopChannel == null)
                {
                    shopChannel = new ShopChannel(feedID, bundle.getName(), bundle.IconUrl);
                    shopChannelsCache[feedID] = shopChannel;
                }
                // calls update, which sets the description string
                this.shopWorker.addJob(shopChannel, false);
                if (shopChannel.Description.Equals(""))
                {
                    // don't know yet
                    // we just return true, because an operation is needed to come to a result.
                    someAnswer = true;
                }
                else
                {
                    someAnswer = (shopChannel.SubChannels.Length > 0);
                }
            }
			
			return someAnswer;
		}
		
		// Only used for caching errands (seed the cache, when the channel information is already known).
		protected internal virtual void  cacheChannel(ShopChannel toCache)
		{
			// The first channel cached for a feed ID wins; later calls with the same ID leave the
			// entry unchanged.
			long aFeedID;
			lock (shopChannelsCache.SyncRoot)
			{
				aFeedID = toCache.getID();
				
				if (shopChannelsCache.ContainsKey(aFeedID))
				{
					return ;
				}
				// don't overwrite
				shopChannelsCache[aFeedID] = toCache;
			}
		}
		
		/// <summary>
		/// Returns null when no channel is cached for the ID.
		/// </summary>
		protected internal virtual ShopChannel getCachedChannel(long feedID)
		{
			ShopChannel returnValue;
			// no checks, maybe its in there maybe not.
			lock (shopChannelsCache.SyncRoot)
			{
				returnValue = (ShopChannel) shopChannelsCache[feedID];
			}
			return returnValue;
		}

        /// <summary>
        /// Only services of the bundle type are tracked; all other types return with no change.
        /// </summary>
        public virtual void handleNewService(IService newService)
        {
            //  add it to the cache, and mark it as subscribed ..
            if (newService.getServiceType() != com.evrerio.me.shared.constants.PBConstants.SERVICE_TYPE_BUNDLE)
                return;

            ShopChannel channel = getOrCreateChannel(newService);

            channel.Subscribed = true;
            channel.SubscriptionID = newService.getID();
        }

        public virtual void handleServiceChanged(IService changedService)
        {
        }

        /// <summary>
        /// Sets Subscribed to false but keeps the channel in the cache with its old SubscriptionID.
        /// The outer lock is the same monitor getOrCreateChannel takes, and re-entering it on the
        /// same thread does not block.
        /// </summary>
        public virtual void handleServiceDeleted(IService deletedService)
        {
            lock (this.shopChannelsCache.SyncRoot)
            {
                ShopChannel channel = getOrCreateChannel(deletedService);
                channel.Subscribed = false;
            }
        }

        /// <summary>
        /// Marks the channel subscribed whenever it is asked for, even if it was never subscribed
        /// through the shop.
        /// </summary>
        public virtual IShopChannel getShopChannelToService(IService service)
        {
            ShopChannel theChannel = getOrCreateChannel(service);

            theChannel.Subscribed = true;
            theChannel.SubscriptionID = service.getID();

            return theChannel;
        }

        /// <summary>
        /// The lookup and the insert happen under one lock, so two threads asking for the same feed
        /// ID get the same ShopChannel instance.
        /// </summary>
        private ShopChannel getOrCreateChannel(IService service)
        {
            lock (this.shopChannelsCache.SyncRoot)
            {
                long fid;
                fid = ((Service)service).FeedID;

                if (shopChannelsCache.ContainsKey(fid))
                {
                    return (ShopChannel)shopChannelsCache[fid];
                }
                else
                {
                    ShopChannel newChannel = new ShopChannel(fid, service.getName(), service.IconUrl);
                    this.shopChannelsCache[fid] = newChannel;

                    return newChannel;
                }
            }
        }

        /// <summary>
        /// Checks a copy of the current services and returns false as soon as one has the same feed
        /// ID.
        /// </summary>
        public virtual bool canCopyToMainDeck(IService toCopy)
        {
            IService[] services = PushPluginController.instance().ServicesCopy;
            long fid = ((Service)toCopy).FeedID;

            for (int i = 0; i < services.Length; i++)
            {
                if (((Service)services[i]).FeedID == fid)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The new channel is not put into the cache. Only its feed ID comes from the service; the
        /// name and icon are fixed strings. It is subscribed with no parent bundle and no list.
        /// </summary>
        public virtual void copyToMainDeck(IService toCopy, IShopOperationErrorHandler optionalErrorHandler)
        {
            // well, subscribing works exactly the same, so we use this method.
            ShopChannel newChannel = new ShopChannel(((Service)toCopy).FeedID, "TEMP!", "http:\\www.fail.fail\u000Cail.png");
            this.subscribeToChannel(newChannel, null, null, optionalErrorHandler);
        }
	}
}
