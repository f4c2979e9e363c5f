using System.Collections.Generic;
using System.Threading;

namespace RensaRix
{
    /// <summary>
    /// Single background thread running queued callbacks in FIFO order; start must be called before
    /// any other member.
    /// </summary>
    class WorkerThread
    {
        Thread t;
        Queue<WorkerItem> callbacks;
        ManualResetEvent waiter;
        ManualResetEvent holder;
        private readonly object monitor = new object();
        private readonly object runningMonitor = new object();
        private bool running = false;

        public void start()
        {
            this.t = new Thread(new ThreadStart(this.run));
            callbacks = new Queue<WorkerItem>(100);
            // Starts signalled so the first loop pass checks the queue without waiting.
            waiter = new ManualResetEvent(true);
            holder = new ManualResetEvent(true);
            this.running = true;
            this.t.Start();
        }

        public void stop()
        {
            lock (this.monitor)
            {
                this.callbacks.Clear();
                this.running = false;
                this.waiter.Set();
            }

            // Set again outside the lock so a run loop idling on the waiter, or held, wakes and
            // sees running false.
            this.waiter.Set();
            this.holder.Set();
        }

        /// <summary>
        /// Blocks the run loop before its next item; an item already executing still finishes.
        /// </summary>
        public void hold()
        {
            this.holder.Reset();
        }

        public void resume()
        {
            this.holder.Set();
        }

        private void run()
        {
            while (true)
            {
                // The holder gates each pass; it stays set until hold resets it.
                this.holder.WaitOne();
                WorkerItem item = null;
                lock (this.monitor)
                {
                    if (!this.running)
                    {
                        break;
                    }

                    if (this.callbacks.Count > 0)
                    {
                        item = this.callbacks.Dequeue();
                    }
                }

                if (item == null)
                {
                    // Idle path: sleeps until an enqueue or stop signals, then resets for the next
                    // wait.
                    this.waiter.WaitOne();
                    this.waiter.Reset();
                }
                else
                {
                    // Runs outside the lock so callbacks may enqueue more items without
                    // deadlocking.
                    item.callback(item.state);
                }
            }
        }

        /// <summary>
        /// Adds a work item to the working queue
        /// </summary>
        /// <param name="callback"></param>
        public void addWorkingItem(WaitCallback callback)
        {
            this.addWorkingItem(callback, null);
        }

        /// <summary>
        /// Adds a work item to the working queue
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        public void addWorkingItem(WaitCallback callback, object state)
        {
            lock (this.monitor)
            {
                var item = new WorkerItem();
                item.callback = callback;
                item.state = state;
                this.callbacks.Enqueue(item);
                // Signalled inside the lock so the item is visible before the worker wakes.
                this.waiter.Set();
            }
        }

        /// <summary>
        /// Worker item for the queue.
        /// </summary>
        private class WorkerItem
        {
            public WaitCallback callback;
            public object state;
        }
    }
}
