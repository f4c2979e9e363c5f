using System;
using System.Collections;

namespace com.evrerio.me.client_modules.shared.shop
{
	using IHttpRequestor = com.evrerio.trax.client.io.IHttpRequestor;
	using JSONArray = com.evrerio.me.client_modules.shared.json.JSONArray;
	using JSONException = com.evrerio.me.client_modules.shared.json.JSONException;
	using JSONObject = com.evrerio.me.client_modules.shared.json.JSONObject;
	using ILogger_Fields = com.evrerio.me.client_modules.shared.gui.ILogger_Fields;
	using Semaphor = com.evrerio.trax.shared.threadpool.Semaphor;

	/// <summary>
	/// A single background thread takes shop jobs from a queue, fetches JSON over HTTP and hands it
	/// to the job. The queue is shared between callers and the thread, so every access locks its
	/// SyncRoot.
	/// </summary>
	public class ShopWorker
	{
		private const bool DEBUG = true;
		private ArrayList jobs = ArrayList.Synchronized(new ArrayList(10));
		private Semaphor waitSemaphor = new Semaphor();

		public virtual void init(IHttpRequestor requestor)
		{
			this.requestor = requestor;
		}

		private SupportClass.ThreadClass workerThread;
		private bool shutdown;
		private IHttpRequestor requestor;

		/// <summary>Initialize the worker thread if necessary. </summary>
		private void startThreadIfNecessary()
		{
			if (workerThread == null)
			{
				// The thread is created on the first add. shutDown nulls this field, so a later
				// add starts a fresh thread.
				workerThread = new SupportClass.ThreadClass(new System.Threading.ThreadStart(new Scheduler(this, this).Run));// We give Scheduller visibility into its outer class ShopWorker, even if that is private;
				shutdown = false;
				workerThread.Start();
			}
		}

		/// <summary>The given job is enqueued at the head if enqueueAsHead is set, otherwise at the back. If the queue already contains this job, it is only moved to the head if enqueueAsHead is set.</summary>
		protected internal virtual void  addJob(ShopJob job, bool enqueueAsHead)
		{
			startThreadIfNecessary();
			{
				lock (jobs.SyncRoot)
				{
			// A job already queued is never added twice. With enqueueAsHead it moves to the front,
			// otherwise it keeps its place.
			if (jobs.Contains(job))
			{
				if (enqueueAsHead)
				{
					jobs.Remove(job);
					jobs.Insert(0,job);
				}
			}
			else
			{
				job.setLoadingState(ShopJob.SCHEDULED_FOR_PROCESSING);
				if (enqueueAsHead)
				{
					jobs.Insert(0,job);
				}
				else
				{
					jobs.Add(job);
				}
			}
				}
			}
			// Wakes the worker if it is waiting on an empty queue.
			waitSemaphor.notifyAllS();
		}


		/// <summary>Initialize the worker thread if necessary, add the given jobs to the head of the job queue if enqueueAsHead is set, otherwise to the back</summary>
		protected internal virtual void  addJobs(ShopJob[] nuJobs, bool enqueueAsHead)
		{
			startThreadIfNecessary();
			{
				lock (jobs.SyncRoot)
				{
						ShopJob job;
				// Head inserts go at index i so a batch keeps its own order at the front. For
				// example, jobs A and B give [A, B, ...].
				for (int i = 0; i < nuJobs.Length; i++)
				{
							job = nuJobs[i];
					if (jobs.Contains(job))
					{
						if (enqueueAsHead)
						{
							jobs.Remove(job);
							jobs.Insert(i,job);
						}
					}
					else
					{
						nuJobs[i].setLoadingState(ShopJob.SCHEDULED_FOR_PROCESSING);
						if (enqueueAsHead)
						{
							jobs.Insert(i,job);
						}
						else
						{
							jobs.Add(nuJobs[i]);
						}
					}
				}
				}
			}
			waitSemaphor.notifyAllS();
		}

		public virtual void shutDown()
		{
			// The flag is set before waking and interrupting the thread so the loop sees it on its
			// next check.
			shutdown = true;
			waitSemaphor.notifyAllS();
			if (workerThread != null)
			{
				try
				{
					workerThread.Interrupt();
				}
				catch (System.Threading.ThreadStateException)
				{
				}
				workerThread = null;
			}
		}

		private class Scheduler : IThreadRunnable
		{
			private ShopWorker enclosingInstance;
			private ShopWorker shopWorker;
			private void  InitBlock(ShopWorker enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public ShopWorker Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			public Scheduler(ShopWorker enclosingInstance, ShopWorker shopWorker)
			{
				InitBlock(enclosingInstance);
				this.shopWorker = shopWorker;
			}
			public virtual void Run()
			{
				try
				{
					loop();
				}
				catch (System.Threading.ThreadInterruptedException)
				{
					// shutDown interrupts the worker wherever it waits; the thread then just ends.
				}
			}
			private void loop()
			{
				while (!Enclosing_Instance.shutdown)
				{
					// Nothing can load without a requestor, so the loop polls every 750 ms until
					// init is called.
					if (Enclosing_Instance.requestor == null)
					{
						try
						{
							System.Threading.Thread.Sleep(750);
						}
						catch (System.Threading.ThreadAbortException)
						{
						}
						continue;
					}
					if (Enclosing_Instance.jobs.Count <= 0)
					{
						Enclosing_Instance.waitSemaphor.waitS();
					}
					// Polls every 4 s while the network is down, and still stops on shutdown.
					while (!Enclosing_Instance.shutdown && !((PushPluginController) PushPluginController.instance()).NetworkAvailable)
					{
						System.Threading.Thread.Sleep(4000);
					}
					ShopJob job;
					{
						lock (Enclosing_Instance.jobs.SyncRoot)
						{
							// Checked again under the lock because the queue may have emptied, or
							// shutdown been requested, while the thread waited.
							if (Enclosing_Instance.shutdown || Enclosing_Instance.jobs.Count <= 0)
							{
								continue;
							}
							job = (ShopJob) Enclosing_Instance.jobs[0];
							Enclosing_Instance.jobs.RemoveAt(0);
						}
					}
					JSONObject updateJson = null;
					job.setLoadingState(ShopJob.CURRENTLY_PROCESSED);
					// Trials are counted before the check. A job that has used up its tries is
					// dropped without loading and is left in the CURRENTLY_PROCESSED state.
					job.incrementTrials();
					if (!job.shouldTryLoading())
					{
						continue;
					}
					string url = job.BasicUrl;
					try
					{
						//Creation of URL is time critical, therefore we do this a little bit later
						url = job.createUpdateUrl();
						if (url == null || url.Equals(""))
						{
							// A null or empty URL is treated like an I/O failure, so the job is
							// requeued.
							throw new System.IO.IOException("[ShopWorker] Creation of url for job " + job + " failed.");
						}
						
						updateJson = loadJob(url);
						job.process(shopWorker, updateJson);
					}
					catch (System.IO.IOException ioe)
					{
						((PushPluginController) PushPluginController.instance()).log(ILogger_Fields.DEBUG, "[ShopWorker] IOException during loading of " + url + ": " + ioe.Message + ". rescheduling.");
						//Reschedule, sicher ist sicher....
						{
							lock (Enclosing_Instance.jobs.SyncRoot)
							{
								// The job is requeued at the back without being set to
								// SCHEDULED_FOR_PROCESSING again. The trial count checked by
								// shouldTryLoading limits how often it retries.
								Enclosing_Instance.jobs.Add(job);
							}
						}
						continue;
					}
					catch (JSONException je)
					{
						((PushPluginController) PushPluginController.instance()).log(ILogger_Fields.DEBUG, "[ShopWorker] JasonException during loading of " + url + ": " + je.Message + ". aborted.");
						// A JSON error is not retried, and the job is dropped.
						continue;
					}
					job.setLoadingState(ShopJob.UP_TO_DATE);
				}
			}

			private JSONObject loadJob(string url)
			{
				// The response lines are joined without separators before parsing.
				string[] lines = Enclosing_Instance.requestor.httpRequestGET(url);
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int j = 0; j < lines.Length; j++)
				{
					sb.Append(lines[j]);
				}
				JSONObject o = new JSONObject(sb.ToString());
				return o;
			}
		}
	}
}
