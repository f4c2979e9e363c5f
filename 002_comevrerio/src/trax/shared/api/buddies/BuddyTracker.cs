/*
 * Keeps one user's buddies under observation. Assigning TrackedBuddies sends a proximity request
 * for each new buddy and, if its config enables tracking, a distance-based position request; both
 * are removed for buddies dropped from the set. Each job id is a fixed prefix plus the buddy id,
 * so update routes an asynchronous response back to its buddy by prefix and suffix. Proximity
 * events move the buddy to a next config and re-issue its requests, and position responses go to
 * the listener.
 */
using System.Collections;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.coordref;
using com.evrerio.trax.shared.api.saps.asynch;
using com.evrerio.trax.shared.positiontrack;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.content;

namespace com.evrerio.trax.shared.api.buddies
{
	
	/// <seealso cref="BuddyListener">
	/// </seealso>
	/// <seealso cref="App_SAP_TraXAPI">
	/// </seealso>
	public class BuddyTracker:App_SAP_TraXAPI, IBuddyTracker
	{
		/// <summary>
		/// Prefixes for job ids: the buddy id is appended to build an id and recovered with
		/// Substring.
		/// </summary>
		private const System.String proxRequestId = "prox";
		private const System.String taxiRequestId = "taxi";

		private IBuddyListener listener;
		private NonBlockingAsynchTraXAPI_SAP_App api;
		private com.evrerio.trax.shared.saps.TraXHandle th;
		private System.String userId;
		private TrackingConfig generalTrackingConfig;
		private string[] trackedBuddies;
		private Hashtable buddyToTrackingContext;

		public BuddyTracker(IBuddyListener listener, NonBlockingAsynchTraXAPI_SAP_App api, HandleManager hm, System.String userId, TrackingConfig config)
		{
			this.listener = listener;
			this.api = api;
			this.th = hm.createHandle();
			this.th.App = this;
			this.userId = userId;
			this.generalTrackingConfig = config;
		}
		

		public virtual string[] TrackedBuddies
		{
		     set
		     {
		        // Builds the new table beside the old one so existing contexts can be found and
		        // kept. A null array counts as empty and stops every buddy.
		        Hashtable buddyToTrackingContext = Hashtable.Synchronized(new Hashtable());

		        int num = value == null?0:value.Length;

		        for (int i = 0; i < num; i++)
		        {
		            System.String buddy = value[i];

		            // A buddy that is already tracked keeps its context and current config, and no
		            // new requests are sent for it.
		            TrackingContext tc = (TrackingContext) (this.buddyToTrackingContext == null?null:this.buddyToTrackingContext[buddy]);

		            if (tc != null)
		            {
		                buddyToTrackingContext[buddy] = tc;
		            }
		            else
		            {
		                trackNewBuddy(buddy, generalTrackingConfig, buddyToTrackingContext);
		            }
		        }

		        // Example: with old {a,b} and new {b,c}, b keeps its context, c gets new requests,
		        // and a has both requests removed.
		        if (this.buddyToTrackingContext != null)
		        {
		            IEnumerator it = this.buddyToTrackingContext.Keys.GetEnumerator();
		            while (it.MoveNext())
		            {
		                System.String o = (System.String) it.Current;

		                if (!buddyToTrackingContext.ContainsKey(o))
		                {
		                    stopTrackingBuddy(o);
		                }
		            }
		        }

		        // Until these assignments run, update still reads the old table.
		        this.trackedBuddies = value;
		        this.buddyToTrackingContext = buddyToTrackingContext;
		    }
		}
		
		
		/// <summary>
		/// Removing a buddy also clears its position at the listener, through
		/// stopDistanceTrackingBuddy.
		/// </summary>
		private void  stopTrackingBuddy(System.String buddy)
		{
			this.api.removeObservation(th.Id, proxRequestFromBuddy(buddy));
			stopDistanceTrackingBuddy(buddy);
		}
		
		private void  stopDistanceTrackingBuddy(System.String buddy)
		{
			this.api.removeObservation(th.Id, taxiRequestFromBuddy(buddy));
			listener.unsetBuddyPosition(buddy);
		}
		
		private void startDistanceTrackingBuddy(System.String buddyId, TrackingConfig trackingConfig)
		{
			// With tracking disabled no position request goes out, and the proximity request is
			// untouched.
			if (trackingConfig.EnableTracking)
			{
				DistanceJob dj = new DistanceJob(trackingConfig.UpdateDistanceMeters);
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
					TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[BuddyTracker] of user " + userId + " sending out distance observation : " + dj);
				api.addObservation(new PositionUpdateRequest(taxiRequestFromBuddy(buddyId), th.Id, buddyId, dj));
			}
		}
		
		private void  trackNewBuddy(System.String buddyId, TrackingConfig trackingConfig, Hashtable buddyToTrackingContext)
		{
			// A null config, as when update finds no next config for an event, drops the buddy
			// from the table and removes its requests.
			if (trackingConfig == null)
			{
				buddyToTrackingContext.Remove(buddyId);
				stopTrackingBuddy(buddyId);
			}
			else
			{
				ProximityObservation proxObs = new ProximityObservation(this.userId, buddyId, trackingConfig.ProximityDistanceToLeaveConfig, trackingConfig.SeparationDistanceToLeaveConfig, trackingConfig.BorderlineDistance);
				proxObs.TriggerPolicy = 0;
				ProximityRequest proxReq = new ProximityRequest(proxRequestFromBuddy(buddyId), th.Id, new ProximityObservation[]{proxObs});
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
					TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[BuddyTracker] of user " + userId + " sending out proximity observations: " + proxReq);
				// A new context for this config replaces any entry for the buddy in the given
				// table.
				TrackingContext tc = new TrackingContext(buddyId, trackingConfig);
				buddyToTrackingContext[buddyId] = tc;
				api.addObservation(proxReq);
				startDistanceTrackingBuddy(buddyId, trackingConfig);
			}
		}
		
		public virtual void  update(System.String jobId, AsynchronousResponse res)
		{
			if (jobId.StartsWith(proxRequestId))
			{
				ProximityResponse proxRes = ((ProximityResponse) res);
				ProximityObserved[] result = proxRes.Responses;
				// Only the first result is read, and an empty array is ignored.
				if (result.Length > 0)
				{
					sbyte newState = result[0].Event;
					System.String buddyId = buddyFromProxRequest(jobId);
					if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
						TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[BuddyTracker] of user " + userId + " got a new event for " + buddyId + " (distance=" + result[0].Distance + "m) -> " + newState);
					TrackingContext tc = (TrackingContext) buddyToTrackingContext[buddyId];
					// A response for a buddy without a context removes that buddy's requests
					// instead of being acted on.
					if (tc != null)
					{
						TrackingConfig tConfig = tc.CurrentConfig;
						// Code 2 ends only distance tracking, and 3 restarts it with the current
						// config. Codes 0 and 1 switch to the next config on proximity or
						// separation and re-issue the buddy's requests.
						switch (newState)
						{
							
							case 2: 
								stopDistanceTrackingBuddy(buddyId);
								break;
							case 3: 
								startDistanceTrackingBuddy(buddyId, tConfig);
								break;
							
							case 0: 
								TrackingConfig newConfig0 = tConfig.NextConfigOnProximity;
								tc.CurrentConfig = newConfig0;
								trackNewBuddy(buddyId, newConfig0, buddyToTrackingContext);
								break;
							
							case 1: 
								TrackingConfig newConfig1 = tConfig.NextConfigOnSeparation;
								tc.CurrentConfig = newConfig1;
								trackNewBuddy(buddyId, newConfig1, buddyToTrackingContext);
								break;
							}
					}
					else
					{
						stopTrackingBuddy(buddyId);
					}
				}
			}
			else if (jobId.StartsWith(taxiRequestId))
			{
				System.String buddyId = buddyFromTaxiRequest(jobId);
				TrackingContext tc = (TrackingContext) buddyToTrackingContext[buddyId];
				if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
					TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[BuddyTracker] of user " + userId + " got a position updated for " + buddyId + " (TrackingContext = " + tc + ")");
				// The listener gets the position only while the buddy has a context.
				if (tc != null)
				{
					listener.setBuddyPosition(buddyId, ((PositionUpdateResponse) res).PositionUpdate.Position);
				}
				else
				{
					stopTrackingBuddy(buddyId);
				}
			}
		}

		
		private System.String buddyFromTaxiRequest(System.String jobId)
		{
			// Example: "taxiann" gives "ann", the inverse of taxiRequestFromBuddy.
			return jobId.Substring(taxiRequestId.Length);
		}
		
		private System.String taxiRequestFromBuddy(System.String buddy)
		{
			return taxiRequestId + buddy;
		}
		
		private System.String buddyFromProxRequest(System.String jobId)
		{
			return jobId.Substring(proxRequestId.Length);
		}
		
		private System.String proxRequestFromBuddy(System.String buddy)
		{
			return proxRequestId + buddy;
		}
	}
}
