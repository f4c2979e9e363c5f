/*
 * Runs queued one-off tasks and periodic tasks on the single thread that calls Run. It wakes
 * whenever execute, addPeriodicTask, executeLater, updatePeriodicity or die signals the semaphore.
 * Each pass moves the queued tasks out under locker and runs them outside it. Once a tick has
 * passed, the pass also runs the periodic tasks that report ready; the tick is the greatest common
 * divisor of all periodicities, so every period falls on a tick. die stops the loop, after which
 * cleanup tasks, tasks submitted during cleanup, and a final task run in that order.
 */
using System;
using System.Collections;
using TraXLog = com.evrerio.trax.shared.io.logging.TraXLog;
namespace com.evrerio.trax.shared.threadpool
{
	
	/// <seealso cref="ThreadScheduler">
	/// </seealso>
	public class SingleCPUThread:ThreadScheduler, ThreadExecutor, IThreadRunnable
	{
		public virtual ReusableObjects ReusableObjects
		{
			get
			{
				return reusableObjects;
			}
			
		}
		
		/// <summary>
		/// Pending one-off tasks, filled by execute and emptied by Run under locker.
		/// </summary>
		private System.Collections.ArrayList cpuTasks = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		private System.Collections.ArrayList periodicTasks = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		
		/// <summary>
		/// Scratch list reused by Run to hold a snapshot, so that tasks run without holding locker.
		/// </summary>
		private System.Collections.ArrayList tmpCpuTasks = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		private System.Collections.ArrayList tmpPeriodicTasks = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		
		private IThreadRunnable[] cleanUpTasks;
		/// <summary>
		/// Stays null until cleanup starts; from then on execute adds tasks here, and Run runs them
		/// after the cleanup tasks.
		/// </summary>
		private ArrayList postCleanUpTasks;
		
		private Semaphor lock_Renamed = new Semaphor();
		private bool running = true;
		
		/// <summary>
		/// Greatest common divisor of all periodicities in milliseconds. Int32.MaxValue means no
		/// periodic task exists, which makes the loop wait until it is signalled.
		/// </summary>
		private int smallestPeriodicity = System.Int32.MaxValue;
		/// <summary>
		/// Time of the last periodic pass in milliseconds (ticks divided by 10000), in the same
		/// units as every timestamp in Run.
		/// </summary>
		private long lastPeriodicRun = (System.DateTime.Now.Ticks - 621355968000000000) / 10000;
		
		private ReusableObjects reusableObjects = new ReusableObjects();
		
		private long periodicTasksDone = 0;
		private long cpuTasksScheduled = 0;
		private long cpuTasksDone = 0;
		private System.Object locker = new System.Object();
		
		public virtual void  execute(IThreadRunnable task)
		{
			// before killing. it's not allowed to run it.
			if (postCleanUpTasks != null)
			{
				postCleanUpTasks.Add(task);
				return ;
			}
			object tempLock;
			if ((tempLock = locker) != null)
				System.Threading.Monitor.Enter(tempLock);
			try
			{
				cpuTasksScheduled++;
				cpuTasks.Add(task);
			}
			finally
			{
				if (tempLock != null)
					System.Threading.Monitor.Exit(tempLock);
			}
			
			lock_Renamed.notifyAllS();
		}
		
		public virtual void  addPeriodicTask(IThreadRunnable task, int periodicity)
		{
			addPeriodicTask(task, periodicity, false);
		}
		
		public virtual void  executeLater(IThreadRunnable task, int millisInFuture)
		{
			addPeriodicTask(task, millisInFuture, true);
		}
		
		/// <summary>
		/// Folds the new periodicity into the divisor: with tasks of 300 and 500 ms, the loop ticks
		/// every 100 ms. executeLater uses this same entry point with singleExecution set.
		/// </summary>
		private void  addPeriodicTask(IThreadRunnable task, int periodicity, bool singleExecution)
		{
			object tempLock;
			if ((tempLock = locker) != null)
				System.Threading.Monitor.Enter(tempLock);
			try
			{
				smallestPeriodicity = (smallestPeriodicity == System.Int32.MaxValue)?periodicity:ggt(smallestPeriodicity, periodicity);
				periodicTasks.Add(new PeriodicTask(periodicity, task, singleExecution, (System.DateTime.Now.Ticks - 621355968000000000) / 10000));
			}
			finally
			{
				if (tempLock != null)
					System.Threading.Monitor.Exit(tempLock);
			}
			
			lock_Renamed.notifyAllS();
		}
		
		/// <summary>
		/// Changes only the first entry holding the same task reference, then recomputes the
		/// divisor. An unknown task leaves everything unchanged.
		/// </summary>
		public virtual void  updatePeriodicity(IThreadRunnable task, int periodicity)
		{
			object tempLock;
			if ((tempLock = locker) != null)
				System.Threading.Monitor.Enter(tempLock);
			try
			{
				// just replace the value.
				for (int i = 0; i < periodicTasks.Count; i++)
				{
					PeriodicTask currPT = (PeriodicTask) periodicTasks[i];
					if (currPT.Task == task)
					{
						currPT.Periodicity = periodicity;
						
						calcSmallestPeriodicity();
						lock_Renamed.notifyAllS();
						return ;
					}
				}
			}
			finally
			{
				if (tempLock != null)
					System.Threading.Monitor.Exit(tempLock);
			}
		}
		
		/// <summary>
		/// Rebuilds the divisor from scratch, because a gcd cannot be undone when a task is removed
		/// or changed. An empty list gives Int32.MaxValue.
		/// </summary>
		private void  calcSmallestPeriodicity()
		{
			int smallest = System.Int32.MaxValue;
			for (int i = 0; i < periodicTasks.Count; i++)
			{
				PeriodicTask currPT = (PeriodicTask) periodicTasks[i];
				int currPer = currPT.Periodicity;
				smallest = (smallest == System.Int32.MaxValue)?currPer:ggt(smallest, currPer);
			}
			smallestPeriodicity = smallest;
		}
		
		/// <summary>
		/// Euclid's algorithm: ggt(300, 500) goes to ggt(500, 300), then ggt(300, 200), ggt(200,
		/// 100) and ggt(100, 0), which returns 100.
		/// </summary>
		private static int ggt(int a, int b)
		{
			if (b == 0)
				return a;
			return ggt(b, a % b);
		}
		
		/// <summary>
		/// Only sets state and wakes the loop. The cleanup and final tasks run later on the Run
		/// thread, after its current pass ends.
		/// </summary>
		public virtual void  die(IThreadRunnable[] cleanUpTasks, IThreadRunnable finalTask)
		{
			this.cleanUpTasks = cleanUpTasks;
			this.finalTask = finalTask;
			
			running = false;
			
			lock_Renamed.notifyAllS();
		}
		
		public virtual void  die()
		{
			die(null, null);
		}
		
		private IThreadRunnable finalTask = null;
		public virtual void  Run()
		{
			// Main loop
			while (running)
			{
				try
				{
					long timeToWait;
					
					// Waits only when no task is queued, the next tick is still ahead, and
					// lastPeriodicRun is not in the future. If the clock has moved back, it skips
					// waiting so the periodic check below runs.
					if (running && cpuTasks.Count == 0 && (timeToWait = (lastPeriodicRun + smallestPeriodicity) - (System.DateTime.Now.Ticks - 621355968000000000) / 10000) > 0 && lastPeriodicRun <= (System.DateTime.Now.Ticks - 621355968000000000) / 10000)
					{
						do 
						{
							// may be interruped by killing threads.
							lock_Renamed.waitS(timeToWait);
						}
						while (running && cpuTasks.Count == 0 && (timeToWait = (lastPeriodicRun + smallestPeriodicity) - (System.DateTime.Now.Ticks - 621355968000000000) / 10000) > 0 && lastPeriodicRun <= (System.DateTime.Now.Ticks - 621355968000000000) / 10000);
					}
					
					// Copying under locker and then clearing cpuTasks lets other threads keep
					// queuing while this batch runs; tasks queued meanwhile run on the next pass.
					tmpCpuTasks.Clear();
					
					object tempLock;
					if ((tempLock = locker) != null)
						System.Threading.Monitor.Enter(tempLock);
					try
					{
						int countCpuTasks = cpuTasks.Count;
						if (running && countCpuTasks > 0)
						{
							for (int i = 0; i < countCpuTasks; i++)
							{
								tmpCpuTasks.Add(cpuTasks[i]);
							}
							cpuTasks.Clear();
						}
					}
					finally
					{
						if (tempLock != null)
							System.Threading.Monitor.Exit(tempLock);
					}
					
					// A failing task is logged and the batch goes on. Once running is false, the
					// rest of the snapshot is not run.
					for (int i = 0, countCpuTasks = tmpCpuTasks.Count; i < countCpuTasks && running; i++)
					{
						try
						{
							((IThreadRunnable) tmpCpuTasks[i]).Run();
							cpuTasksDone++;
						}
						catch (System.Exception e)
						{
							if (TraXLog.isLoggable(TraXLog.ERROR))
								TraXLog.log(TraXLog.ERROR, "[SingleCPUThread] exception ", e);
						}
					}
					
					long now = (System.DateTime.Now.Ticks - 621355968000000000) / 10000;
					// Runs periodic tasks when a full tick has passed, or when lastPeriodicRun
					// lies after now because the clock was set back.
					if ((lastPeriodicRun <= (now - smallestPeriodicity)) || (lastPeriodicRun > now))
					{
						tmpPeriodicTasks.Clear();
						object tempPeriodicLock;
						if ((tempPeriodicLock = locker) != null)
							System.Threading.Monitor.Enter(tempPeriodicLock);
						try
						{
							for (int i = 0; i < periodicTasks.Count; i++)
							{
								PeriodicTask currPerTask = (PeriodicTask) periodicTasks[i];
								// evict dead task.
								if (!currPerTask.Alive)
								{
									// Removing an entry shifts later entries down, so i steps back
									// to examine the one that moved into slot i.
									periodicTasks.RemoveAt(i);
									i--;
									
									// may not be the smallest one anymore.
									calcSmallestPeriodicity();
									continue;
								}
								
								if (currPerTask.isReady(now))
								{
									tmpPeriodicTasks.Add(currPerTask);
								}
							}
						}
						finally
						{
							if (tempPeriodicLock != null)
								System.Threading.Monitor.Exit(tempPeriodicLock);
						}
						
						for (int i = 0, size = tmpPeriodicTasks.Count; i < size && running; i++)
						{
							// have alle tasks ready.
							PeriodicTask periodicTask = (PeriodicTask) tmpPeriodicTasks[i];
							
							try
							{
								periodicTask.run(now);
								periodicTasksDone++;
							}
							catch (System.Exception e)
							{
								if (TraXLog.isLoggable(TraXLog.ERROR))
									TraXLog.log(TraXLog.ERROR, "[SingleCPUThread] exception ", e);
							}
						}
						// Takes a fresh time rather than now, so the next tick is counted from the
						// end of this pass.
						lastPeriodicRun = (System.DateTime.Now.Ticks - 621355968000000000) / 10000;
					}
				}
				catch (System.Exception e)
				{
					if (TraXLog.isLoggable(TraXLog.ERROR))
						TraXLog.log(TraXLog.ERROR, "[SingleCPUThread] exception ", e);
				}
			}
			
			// shutdown thread
			// clean up tasks
			if (cleanUpTasks != null)
			{
				// From here on, execute diverts tasks into this list instead of cpuTasks.
				postCleanUpTasks = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
				
				for (int i = 0; i < cleanUpTasks.Length; i++)
				{
					try
					{
						cleanUpTasks[i].Run();
					}
					catch (System.Exception e)
					{
						if (TraXLog.isLoggable(TraXLog.ERROR))
							TraXLog.log(TraXLog.ERROR, "[SingleCPUThread] exception ", e);
					}
				}
				try
				{
					// The count is taken once, so tasks added while these run are not run, and one
					// exception ends the rest of this list.
					int size = postCleanUpTasks.Count;
					for (int i = 0; i < size; i++)
					{
						IThreadRunnable task = (IThreadRunnable) postCleanUpTasks[i];
						task.Run();
					}
				}
				catch (System.Exception e)
				{
					if (TraXLog.isLoggable(TraXLog.ERROR))
						TraXLog.log(TraXLog.ERROR, "[SingleCPUThread] exception ", e);
				}
			}
			
			// Runs even when no cleanup tasks were given.
			if (finalTask != null)
			{
				try
				{
					finalTask.Run();
				}
				catch (System.Exception e)
				{
					if (TraXLog.isLoggable(TraXLog.ERROR))
						TraXLog.log(TraXLog.ERROR, "[SingleCPUThread] exception ", e);
				}
			}
		}
	}
}
