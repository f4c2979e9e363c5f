/*
 * Starts a new thread for every task instead of reusing threads. The named overloads append a
 * running number to the name, so "worker" becomes "worker1", then "worker2".
 */
using System;
namespace com.evrerio.trax.shared.threadpool
{
	
	/// <seealso cref="NamedThreadExecutor">
	/// </seealso>
	/// <seealso cref="ThreadExecutor">
	/// </seealso>
	public class AlwaysNewThreadStarter:NamedThreadExecutor, ThreadExecutor
	{
		/// <summary>
		/// Shared by both naming overloads and starting at 1, so the numbers continue across both.
		/// </summary>
		private int count = 1;
		
		public virtual void  execute(IThreadRunnable run)
		{
			SupportClass.ThreadClass thrd = new SupportClass.ThreadClass(new System.Threading.ThreadStart(run.Run));
			thrd.Start();
		}
		
		public virtual void  execute(IThreadRunnable run, System.String threadName)
		{
			SupportClass.ThreadClass thrd = new SupportClass.ThreadClass(new System.Threading.ThreadStart(run.Run), threadName + count++);
			thrd.Start();
		}
		
		public virtual void  execute(IThreadRunnable run, int threadPriority)
		{
			SupportClass.ThreadClass thrd = new SupportClass.ThreadClass(new System.Threading.ThreadStart(run.Run), "AlwaysNewThreadStarter" + count++);
			// threadPriority is cast straight to ThreadPriority, so callers pass that enum's
			// numeric values.
			thrd.Priority = (System.Threading.ThreadPriority) threadPriority;
			thrd.Start();
		}
	}
}
