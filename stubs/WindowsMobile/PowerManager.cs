// Stands in for PowerManager, the library that passes on the Windows CE power notifications (the
// phone going to sleep and waking up). A desktop has no such notifications, so they are raised by
// hand through a file: write "suspend" or "resume" into rensarix-power in the temp folder, e.g.
//     echo suspend > /tmp/rensarix-power      echo resume > /tmp/rensarix-power
// The stand-in looks for the file twice a second, deletes it and raises PowerNotify. A file left
// from before EnableNotifications is dropped.
// It is declared in namespace RensaRix.PowerManager because Program has `using PowerManager;` inside
// namespace RensaRix and names the class PowerManager.PowerManager.
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace RensaRix.PowerManager
{
    public class PowerManager : IDisposable
    {
        public static readonly string FILE = Path.Combine(Path.GetTempPath(), "rensarix-power");

        private const int POLL_MS = 500;

        /// <summary>
        /// The power changes a notification can carry.
        /// </summary>
        [Flags]
        public enum PowerInfoFlags
        {
            /// <summary>
            /// The phone goes to sleep.
            /// </summary>
            CurrentPowerStateExternal_1 = 0x1,
            /// <summary>
            /// The phone has woken up.
            /// </summary>
            SystemManagedResume = 0x2
        }

        /// <summary>
        /// One power notification.
        /// </summary>
        public class PowerInfo
        {
            public PowerInfoFlags Flags;
        }

        /// <summary>
        /// Raised once for each notification; GetNextPowerInfo reads it.
        /// </summary>
        public event EventHandler PowerNotify;

        private Queue infos = Queue.Synchronized(new Queue());

        private Thread watcher;

        private volatile bool disposed;

        /// <summary>
        /// Starts raising PowerNotify.
        /// </summary>
        public void EnableNotifications()
        {
            if (watcher != null)
                return;
            try { File.Delete(FILE); }
            catch (IOException) { }
            watcher = new Thread(watch);
            watcher.IsBackground = true;
            watcher.Start();
        }

        /// <summary>
        /// The oldest notification not read yet; Flags is empty when there is none.
        /// </summary>
        public PowerInfo GetNextPowerInfo()
        {
            return infos.Count > 0 ? (PowerInfo)infos.Dequeue() : new PowerInfo();
        }

        public void Dispose()
        {
            disposed = true;
        }

        private void watch()
        {
            while (!disposed)
            {
                Thread.Sleep(POLL_MS);
                if (!File.Exists(FILE))
                    continue;
                string what;
                try
                {
                    what = File.ReadAllText(FILE).Trim().ToLowerInvariant();
                    // An empty file may still be being written; it is read again next time.
                    if (what.Length == 0)
                        continue;
                    File.Delete(FILE);
                }
                catch (IOException)
                {
                    continue;
                }
                PowerInfo pi = new PowerInfo();
                if (what == "suspend")
                    pi.Flags = PowerInfoFlags.CurrentPowerStateExternal_1;
                else if (what == "resume")
                    pi.Flags = PowerInfoFlags.SystemManagedResume;
                else
                    continue;
                infos.Enqueue(pi);
                EventHandler h = PowerNotify;
                if (h != null && !disposed)
                    h(this, EventArgs.Empty);
            }
        }
    }
}
