using System;

using com.evrerio.trax.shared.io;

using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.client_modules.shared.gui.shop;
using com.evrerio.me.client_modules.shared.json;

namespace com.evrerio.me.client_modules.shared.shop
{
	/// <summary> A job for the shopping worker to process. Should not be seen as an extra thread but as a
	/// single task for the thread.
	/// 
	/// </summary>
	/// <version>  $Id$
	/// </version>
	public abstract class ShopJob
	{
		/* SHOP-API */
		
		/// <summary> The maximum amount of trials for downloading an xml file.</summary>
		private const int DEFAULT_MAX_TRIALS = 10;
		
		/// <summary> Shows that the item is up to date and a new process is not needed.</summary>
		public const sbyte UP_TO_DATE = 0;
		
		/// <summary> The state after scheduling for processing.</summary>
		public const sbyte SCHEDULED_FOR_PROCESSING = 1;
		
		/// <summary> The state while currently being processed.</summary>
		public const sbyte CURRENTLY_PROCESSED = 2;
		
		/// <summary> The state after process has failed.</summary>
		public const sbyte FAILED = 3;
		
		/// <summary> The number of trials made for loading this update.</summary>
		private int trials;
		
		/// <summary> The loading state. </summary>
		private sbyte loadingState;
		
		/// <summary> The url to load the XML from.</summary>
		private System.String url;

		/// <summary> Gets the basic url.
		/// 
		/// </summary>
		/// <returns> The url.
		/// </returns>
		/// <summary>  Sets the basic url.
		/// 
		/// </summary>
		/// <param name="url">The url to set.
		/// </param>
		virtual public System.String BasicUrl
		{
			get
			{
				return url;
			}
			
			set
			{
				url = value;
			}
			
		}

		/// <summary> Do the actual process. I.e. downloading and processing of the incoming data.
		/// 
		/// </summary>
		/// <param name="worker">The parenting shop worker.
		/// </param>
		/// <param name="update">The object to process.
		/// </param>
		public abstract void  doProcess(ShopWorker worker, JSONObject update);
		
		/// <summary> Creates the url to load from.
		/// 
		/// <p>
		/// The (full) url to load the XML representation from.
		/// </summary>
		public abstract System.String createUpdateUrl();
		
		/// <summary> Default constructor.  Nothing special.</summary>
		public ShopJob()
		{
			// Starts with an empty URL. Subclasses set BasicUrl afterwards.
			this.url = "";
		}
		
		/// <param name="loadUrl">The url to load from.
		/// </param>
		public ShopJob(System.String loadUrl)
		{
			this.url = loadUrl;
		}
		
		/// <summary> Generic delegation method to assure that the internal state is correct.</summary>
		public virtual void  process(ShopWorker worker, JSONObject update)
		{
			// trials is reset only after doProcess returns normally. If it throws, the count
			// accumulated so far is kept.
			doProcess(worker, update);
			trials = 0;
		}
		
		/// <summary> Increment the number of trials by one.</summary>
		public virtual void  incrementTrials()
		{
			trials++;
		}
		
		/// <summary> Sets the loading state of this job.
		/// 
		/// 
		/// </summary>
		/// <param name="newLoadingState">the {UP_TO_DATE|SCHEDULED_FOR_PROCESSING|CURRENTLY_PROCESSED|FAILED}.
		/// </param>
		public virtual void  setLoadingState(sbyte newLoadingState)
		{
			this.loadingState = newLoadingState;
		}
		
		/// <summary> Gets the loading state of this job.
		/// 
		/// 
		/// </summary>
		/// <returns>  the {UP_TO_DATE|SCHEDULED_FOR_PROCESSING|CURRENTLY_PROCESSED|FAILED}.
		/// </returns>
		public virtual sbyte getLoadingState()
		{
			return loadingState;
		}

		/// <returns>True if it is still useful to try loading (i.e. not more trials than
		/// <code>DEFAULT_MAX_TRIALS</code>).
		/// </returns>
		public virtual bool shouldTryLoading()
		{
			// The comparison is strict: trials 10 still returns true, and 11 returns false. A job
			// with trials starting at 0 can thus make up to 11 attempts.
			bool tooMuchTrials = trials > DEFAULT_MAX_TRIALS;
			if (tooMuchTrials)
			{
				// Querying has a side effect: once over the limit, the job is marked FAILED here.
				setLoadingState(FAILED);
			}
			return !tooMuchTrials;
		}
	}
}
