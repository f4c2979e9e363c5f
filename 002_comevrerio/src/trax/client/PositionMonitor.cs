/*
 * Tracks the device position and checks each new fix against the registered position-update jobs.
 * When a job triggers, its result is sent to the application behind the job's handle. Jobs are
 * stored by a string key that an IDMapper derives from the (handle id, request id) pair. For every
 * fix, newPositionFix works in this order: update heading and latest fix, check all jobs, notify
 * one-shot and permanent listeners, then pass the smallest distance and time to the next job
 * update to the efficiency control. The first fix also wakes threads blocked in waitForFirstFix.
 * The efficiency control must be set before fixes arrive or jobs are added, because those paths
 * call it unconditionally.
 */
using System;
using Coord = com.evrerio.trax.shared.shape.Coord;
using Angle = com.evrerio.trax.shared.coordref.Angle;
using CoordinateReferenceSystem = com.evrerio.trax.shared.coordref.CoordinateReferenceSystem;
using PositionUpdate = com.evrerio.trax.shared.positiontrack.PositionUpdate;
using PositionUpdateJob = com.evrerio.trax.shared.positiontrack.PositionUpdateJob;
using PositionUpdateFieldManager = com.evrerio.trax.shared.positiontrack.PositionUpdateFieldManager;
using HandleManager = com.evrerio.trax.shared.saps.HandleManager;
using TraXHandle = com.evrerio.trax.shared.saps.TraXHandle;
using AsynchronousRequest = com.evrerio.trax.shared.saps.AsynchronousRequest;
using SynchronousRequest = com.evrerio.trax.shared.saps.SynchronousRequest;
using SynchronousResponse = com.evrerio.trax.shared.saps.SynchronousResponse;
using TraXAPI_SAP_App = com.evrerio.trax.shared.saps.TraXAPI_SAP_App;
using NonBlockingAsynchTraXAPI_SAP_App = com.evrerio.trax.shared.saps.NonBlockingAsynchTraXAPI_SAP_App;
using PositionUpdateRequest = com.evrerio.trax.shared.saps.asynch.PositionUpdateRequest;
using PositionUpdateResponse = com.evrerio.trax.shared.saps.asynch.PositionUpdateResponse;
using PollingResponse = com.evrerio.trax.shared.saps.synch.PollingResponse;
using TraXLog = com.evrerio.trax.shared.io.logging.TraXLog;
using BunchOfIds = com.evrerio.trax.shared.ids.BunchOfIds;
using IDMapper = com.evrerio.trax.shared.ids.IDMapper;
using SingleCPUThread = com.evrerio.trax.shared.threadpool.SingleCPUThread;
using Semaphor = com.evrerio.trax.shared.threadpool.Semaphor;
using PositionListenerInvoker = com.evrerio.trax.client.threadpool.PositionListenerInvoker;
using PositionListener = com.evrerio.trax.client.positiontrack.PositionListener;
using PositionProviderEfficiencyControl = com.evrerio.trax.client.positiontrack.PositionProviderEfficiencyControl;
using IntField = com.evrerio.trax.shared.fields.IntField;
namespace com.evrerio.trax.client
{
	
	public class PositionMonitor:IPositionMonitor, TraXAPI_SAP_App, NonBlockingAsynchTraXAPI_SAP_App, PositionListener
	{
		virtual public System.Collections.Hashtable CurrentJobs
		{
			get
			{
				return jobs;
			}
		}
		virtual public PositionProviderEfficiencyControl EfficiencyControl
		{
			set
			{
				this.efficiencyControl = value;
			}
		}
		/// <summary>
		/// Upper bound, in meters, for the confidence read from an incoming fix.
		/// </summary>
		private const int MAX_INACCURACY_THAT_AVOIDS_CHASING_JOBS = 200;
		private System.Collections.Hashtable jobs = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
		private IDMapper idmapper = new IDMapper();
		private Coord firstFix;
		/// <summary>
		/// A one-element array holding the most recent valid update. synchRequest wraps this same
		/// array in its reply.
		/// </summary>
		private PositionUpdate[] lastUpdate;
		
		/// <summary>Used to hand over the events to the plugin
		/// </summary>
		private HandleManager hm;
		
		/// <summary>
		/// Waited on in waitForFirstFix and signalled once, when the first fix arrives.
		/// </summary>
		private Semaphor lock_Renamed = new Semaphor();
		private System.Collections.ArrayList positionListeners = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		/// <summary>
		/// Listeners in this list are served by the next fix only and are removed right after it.
		/// </summary>
		private System.Collections.ArrayList waitingForNextFix = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		/// <summary>
		/// Running minima, refilled for every fix by triggerSingleJob. The start values act as "no
		/// constraint" when there are no jobs.
		/// </summary>
		private int minDistance = System.Int32.MaxValue / 2;
		private long minTime = System.Int32.MaxValue;
		/// <summary>
		/// Counts every addObservation call and is never decreased.
		/// </summary>
		private int added;
		private PositionProviderEfficiencyControl efficiencyControl;
		private SingleCPUThread singleCPUThread;
		
		public PositionMonitor(HandleManager hm, SingleCPUThread singleCPUThread)
		{
			// Starting with an invalid placeholder lets the first real fix skip heading
			// calculation, because calcHeading needs both updates valid.
			this.lastUpdate = new PositionUpdate[]{new PositionUpdate()};
			this.lastUpdate[0].Valid = false;
			this.hm = hm;
			this.singleCPUThread = singleCPUThread;
		}
		
		public virtual void  addPositionListener(PositionListener pl)
		{
			positionListeners.Add(pl);
			
			// A listener added after the first fix immediately receives the latest known update
			// instead of waiting for the next one.
			if (firstFix != null)
			{
				pl.newPositionFix(lastUpdate[0]);
			}
		}
		
		private static void  calcHeading(PositionUpdate oldPU, PositionUpdate newPU)
		{
			// The heading is the normalized angle from the previous position to the new one, in
			// degrees. No heading is set unless both updates are valid.
			if (oldPU != null && oldPU.Valid && newPU != null && newPU.Valid)
			{
				double heading = Angle.toDegrees(Angle.normalizePositive(Angle.angle(oldPU.Position, newPU.Position)));
				PositionUpdateFieldManager.setHeading(newPU, heading);
			}
		}
		
		/// <param name="up">PositionUpdate
		/// </param>
		/// <see cref="com.evrerio.trax.client.positiontrack.PositionListener.newPositionFix">PositionUpdate
		/// </see>
		public virtual void  newPositionFix(PositionUpdate up)
		{
			// ignore invalid position fixes
			if (!up.Valid)
			{
				return ;
			}
			
			// get accuracy
			IntField cconf = PositionUpdateFieldManager.getConfidenceMeters(up);
			int confidence = cconf == null ? 0 : cconf.Value;
			if (confidence > MAX_INACCURACY_THAT_AVOIDS_CHASING_JOBS)
			{
				confidence = MAX_INACCURACY_THAT_AVOIDS_CHASING_JOBS;
			}
			
			// we need that for heading value
			PositionUpdate oldUp = lastUpdate[0];
			// set additional fields
			calcHeading(oldUp, up);
			
			lastUpdate[0] = up;
			
			// Only the first valid fix sets firstFix and releases waitForFirstFix. Later fixes
			// just log.
			if (firstFix == null)
			{
				firstFix = up.Position;
				lock_Renamed.notifyAllS();
				if(TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINE))
				{
					TraXLog.log(TraXLog.LOG_LEVEL_FINE, "[PositionMonitor] First position fix received: " + up.Position.X + "/" + up.Position.Y);
				}
			}
			else
			{
				if(TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINEST))
				{
					TraXLog.log(TraXLog.LOG_LEVEL_FINEST, "[PositionMonitor] New position fix received: " + up.Position.X + "/" + up.Position.Y + " is checked against " + jobs.Count + " jobs.");
				}
			}
			
			// iterate over all observe jobs
			bool somethingCouldChange = false;
			
			resetMins();
			System.Collections.ArrayList keys;
			// Jobs are walked over a snapshot of the keys taken under the lock, so jobs can be
			// added or removed during the walk. A key removed in the meantime yields null and is
			// skipped.
			lock (jobs.SyncRoot)
			{
				keys = new System.Collections.ArrayList(jobs.Keys);
			}
			System.Collections.IEnumerator it = keys.GetEnumerator();
			while (it.MoveNext())
			{
				// interface id (string)
				System.String inte = (System.String) it.Current;
				PositionUpdateJob j = (PositionUpdateJob) jobs[inte];
				if (j == null)
				{
					continue;
				}
				
				// Every job is checked even after one has triggered, because each also contributes
				// to the distance and time minima.
				bool upd = triggerSingleJob(j, inte, up);
				
				if (!somethingCouldChange)
				{
					somethingCouldChange = upd;
				}
			}
			
			// One-shot listeners are notified and cleared before the permanent listeners get the
			// same fix.
			notifyAboutFix(up, waitingForNextFix);
			waitingForNextFix.Clear();
			notifyAboutFix(up, positionListeners);
			
			communicateMins();
			
			if (somethingCouldChange && TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINE))
			{
				TraXLog.log(TraXLog.LOG_LEVEL_FINE, "[PositionMonitor] Position fix triggered an update: " + up.Position);
			}
		}
		
		private void  resetMins()
		{
			this.minDistance = System.Int32.MaxValue / 2;
			this.minTime = System.Int32.MaxValue;
		}
		
		private void  communicateMins()
		{
			// Reports the smallest distance in meters and time in milliseconds until any job could
			// next need a position.
			this.efficiencyControl.sleep(minDistance, minTime);
		}
		
		/// <returns> true if something could change.
		/// </returns>
		private bool triggerSingleJob(PositionUpdateJob j, System.String inte, PositionUpdate up)
		{
			// check if update should be trigger
			PositionUpdate triggering = j.triggersUpdate(up);
			bool somethingCouldChange = false;
			
			if (triggering != null)
			{
				// The key maps back to {handle id, request id}, matching the order addObservation
				// stores them in. The method returns true only when the response was actually
				// handed to an application.
				BunchOfIds ids = idmapper.reverseLookup(inte);
				if (ids != null)
				{
					TraXHandle handle = hm.lookupHandle(ids.ids[0]);
					if (handle != null && handle.App != null)
					{
						handle.App.update(ids.ids[1], new PositionUpdateResponse(triggering));
						somethingCouldChange = true;
					}
				}
			}
			
			// The job's distance and time are folded into the running minima. For example, jobs
			// needing 300 m and 120 m leave minDistance at 120.
			int distanceToNextUpdateMeters = j.getMinDistanceToNextUpdate(CoordinateReferenceSystem.getInstanceById(up.CoordinateReferenceSystemId), up.Position);
			long timeToNextUpdateMillis = j.MinMillisToNextUpdate;
			
			if (distanceToNextUpdateMeters < minDistance)
			{
				minDistance = distanceToNextUpdateMeters;
			}
			if (timeToNextUpdateMillis < minTime)
			{
				minTime = timeToNextUpdateMillis;
			}
			
			return somethingCouldChange;
		}
		
		private void  notifyAboutFix(PositionUpdate up, System.Collections.ArrayList positionListeners)
		{
			int size = positionListeners.Count;
			for (int i = 0; i < size; i++)
			{
				PositionListener t = (PositionListener) positionListeners[i];
				t.newPositionFix(up);
			}
		}
		
		public virtual Coord waitForFirstFix()
		{
			try
			{
				// Blocks until newPositionFix stores the first position, re-waiting after each
				// wakeup until firstFix is set.
				while (firstFix == null)
				{
					lock_Renamed.waitS();
				}
			}
			catch (System.Threading.ThreadAbortException e)
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[PositionMonitor] waiting for position fix interrupted", e);
			}
			
			return firstFix;
		}
		
		/// <summary>Removes all PositionUpdate jobs of the handle handleId</summary>
		public virtual void  removeAll(System.String handleId)
		{
			System.Collections.ArrayList keys;
			lock (jobs.SyncRoot)
			{
				keys = new System.Collections.ArrayList(jobs.Keys);
			}
			foreach (System.String inte in keys)
			{
				BunchOfIds ids = idmapper.reverseLookup(inte);
				// Each job key is mapped back to its pair, and jobs whose first id equals handleId
				// are removed through removeObservation.
				if (ids != null && System.String.Equals(handleId, ids.ids[0]))
				{
					removeObservation(handleId, ids.ids[1]);
				}
			}
		}
		
		/// <summary>Adds a PositionUpdate job</summary>
		public virtual void  addObservation(AsynchronousRequest req)
		{
			BunchOfIds ids = new BunchOfIds(new System.String[]{req.HandleId, req.Id});
			System.String inte = idmapper.lookupString(ids);
			PositionUpdateJob put = ((PositionUpdateRequest) req).Job;
			// Adding again under the same handle and request id replaces the earlier job.
			jobs[inte] = put;
			
			PositionUpdate pu = null;
			// If the provider sleeps or no position is known yet, it is woken and the job is
			// checked on the next fix. Otherwise the job is checked right away against the last
			// known position.
			if(efficiencyControl.Sleeping
				|| (pu = efficiencyControl.LastKnownPosition) == null)
			{
				efficiencyControl.wakeup();
			}
			else
			{
				// optimize: check if the job triggers for position update
				// that we know
				triggerSingleJob(put, inte, pu);
				// The minima are not reset first, so the value reported is the smaller of the last
				// fix's minima and this job's needs.
				communicateMins();
			}

			if(TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
			{
				TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[PositionMonitor] new PositionUpdateJob Added: " + put + ", now " + jobs.Count + " in total");
			}
			added++;
		}
		
		/// <summary>Removes a PositionUpdate job</summary>
		public virtual void  removeObservation(System.String handleId, System.String jobId)
		{
			BunchOfIds ids = new BunchOfIds(new System.String[]{handleId, jobId});
			// Nothing happens if the pair was never added or has already been removed.
			if (idmapper.containsString(ids))
			{
				System.String inte = idmapper.removeString(ids);
				jobs.Remove(inte);
			}
		}
		
		/// <seealso cref="com.evrerio.trax.shared.saps.TraXAPI_SAP_App.synchRequest">SynchronousRequest
		/// </seealso>
		public virtual SynchronousResponse synchRequest(System.String handleId, SynchronousRequest req)
		{
			// Replies with the latest stored update, without waiting for a new fix.
			return new PollingResponse(lastUpdate);
		}
		
		/// <returns> number of PositionUpdates jobs that have ever been added.
		/// </returns>
		public virtual int countAdded()
		{
			return added;
		}
		
		/// <returns> number of PositionUpdates jobs that are still active.
		/// </returns>
		public virtual int countPendingJobs()
		{
			return jobs.Count;
		}
		
		public virtual void  registerForNextFix(int maxWaitForHotMillis, PositionListener listener)
		{
			// Wakes the provider and queues the listener for the next fix. It also schedules a
			// delayed call carrying the update current at registration time, which runs after
			// maxWaitForHotMillis whether or not a fix arrived.
			efficiencyControl.wakeup();
			this.waitingForNextFix.Add(listener);
			singleCPUThread.executeLater(new PositionListenerInvoker(listener, lastUpdate[0]), maxWaitForHotMillis);
		}
		
		public virtual PositionUpdate getCurrentFix(int maxHotAgeMillis)
		{
			PositionUpdate lastKnown = lastUpdate[0];
			
			// While the provider is awake, the latest update is returned as is, even if it is the
			// invalid placeholder. While it sleeps, only a valid update no older than
			// maxHotAgeMillis is returned, and otherwise null.
			if(efficiencyControl.Sleeping)
			{
				// if last conf is young enough return it
				if(lastKnown.Valid)
				{
					System.DateTime currentTimestamp = System.DateTime.Now;
					// Ticks are 100 ns, so dividing by 10000 gives milliseconds. A fix 3 s old
					// gives 30,000,000 ticks, which is 3000 ms and passes a limit of 5000.
					if((currentTimestamp.Ticks - lastKnown.Time.Ticks) / 10000L <= maxHotAgeMillis)
					{
						return lastKnown;
					}
				}
				return null;
			}
			return lastKnown;
		}
	}
}
