/*
 * Wraps an AutoResetEvent. Each notifyAllS lets one waiting thread through and resets the event. A
 * signal given while nobody waits stays set until the next waitS.
 */
using System;

namespace com.evrerio.trax.shared.threadpool
{

    /// <summary>
    /// A thread safe, waiting semaphor based on an auto-reset event.
    /// </summary>
    public class Semaphor
    {
        System.Threading.AutoResetEvent ev = new System.Threading.AutoResetEvent(false);

        public void notifyAllS()
        {
            ev.Set();
            
        }
        public void waitS()
        {
            ev.WaitOne();

        }
        public void waitS(long deltaT)
        {
            // The long is clamped into int range for WaitOne. Any value below -1 becomes -1, which
            // WaitOne treats as an infinite wait.
            if (deltaT > Int32.MaxValue)
                deltaT = Int32.MaxValue;
            else if (deltaT < -1)
                deltaT = -1;

            ev.WaitOne((int)deltaT, false);

        }
    }
}
