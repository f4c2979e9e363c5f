/*
 * Wraps an IThreadRunnable with a period and the time of its last run. A caller checks
 * isReady(time) and then calls run(time), which records the time and delegates to the task. A
 * single-execution task reports Alive as false after its first run.
 */
using System;
using sys = System;
namespace com.evrerio.trax.shared.threadpool
{
public class PeriodicTask : IThreadRunnable
{
    virtual public IThreadRunnable Task
    {
        get
        {
            return task;
        }
        
    }
    virtual public int Periodicity
    {
        get
        {
            return periodicity;
        }
        
        set
        {
            periodicity = value;
        }
        
    }
    virtual public bool SingleExecution
    {
        get
        {
            return singleExecution;
        }
        
    }
    virtual public bool Alive
    {
        get
        {
            // A repeating task is always alive; a single-execution one is alive only until run has
            // been called.
            return !singleExecution || !alreadyRun;
        }
        
    }
    /// <summary> if a single-execution tasks it already run</summary>
    private bool alreadyRun;
    
    private long lastRun;
    
    private int periodicity;
    
    private IThreadRunnable task;
    
    private bool singleExecution = false;
    
    /// <summary>  
    /// * @param periodicity
    /// *  @param task
    /// </summary>
    public PeriodicTask(int periodicity, IThreadRunnable task, long time):this(periodicity, task, false, time)
    {
    }
    
    public PeriodicTask(int periodicity, IThreadRunnable task, bool singleExecution, long time)
    {
        this.periodicity = periodicity;
        this.task = task;
        this.singleExecution = singleExecution;
        lastRun = time;
    }
    
    /// <summary>  (non-Javadoc)
    /// * @see com.evrerio.trax.shared.threadpool.ThreadPool.Runnable#run()
    /// *
    /// </summary>
    public virtual void  Run()
    {
        // Subtracts the tick count of 1970-01-01 and divides by 10,000 ticks per millisecond,
        // giving local time in milliseconds.
        run((System.DateTime.Now.Ticks - 621355968000000000L) / 10000L);
    }
    
    public virtual void  run(long runTime)
    {
        // lastRun and alreadyRun are set before task.Run, so a task that throws still counts as
        // run.
        lastRun = runTime;
        alreadyRun = true;
        task.Run();
    }
    
    public virtual bool isReady(long time)
    {
        
        // With periodicity 1000 and lastRun 5000, time 5999 is not ready and 6000 is; a time
        // earlier than lastRun, as after a clock moved back, is always ready.
        return time - lastRun >= periodicity || lastRun > time;
    }
}
}
