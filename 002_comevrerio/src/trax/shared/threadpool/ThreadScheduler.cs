using System;

namespace com.evrerio.trax.shared.threadpool
{
	/// <summary>
	/// Runs tasks later or periodically.
	/// </summary>
	public interface ThreadScheduler
	{
		void  executeLater(IThreadRunnable task, int millisInFuture);
		
		void  addPeriodicTask(IThreadRunnable task, int periodicity);
		
		void  updatePeriodicity(IThreadRunnable task, int periodicity);
		
		void  die();
	}
}
