/*
 * A runnable that hands one asynchronous response for a job id to an App_SAP_TraXAPI through
 * update. Any exception from update is logged at warning level instead of escaping the worker
 * thread.
 */
using System;

using com.evrerio.trax.shared.io.logging;
using com.evrerio.trax.shared.saps;

namespace com.evrerio.trax.shared.threadpool
{
	public class ThreadedAppNotifier : IThreadRunnable
	{
		private App_SAP_TraXAPI app;
		private AsynchronousResponse response;
		private String jobId;
		
		public ThreadedAppNotifier(App_SAP_TraXAPI app, String jobId, AsynchronousResponse response)
		{
			this.app = app;
			this.response = response;
			this.jobId = jobId;
		}

		public virtual void  Run()
		{
			try {
				app.update(jobId, response);
			} catch (Exception e) {
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "exception :", e);
			}
		}
	}
}
