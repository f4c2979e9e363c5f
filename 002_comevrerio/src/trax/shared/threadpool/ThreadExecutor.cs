using System;

namespace com.evrerio.trax.shared.threadpool
{
	/// <summary>
	/// Runs a task, now or as soon as a thread is free.
	/// </summary>
	public interface ThreadExecutor
	{
		void  execute(IThreadRunnable task);
	}
}
