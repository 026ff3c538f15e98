// Stands in for the main thread of an Android app's process: its Looper, which runs the work
// posted to it one piece at a time, and the SynchronizationContext Xamarin.Android sets on it, so
// that an await begun there goes on there. An exception escaping posted work crashes the app (the
// device records it and ends the process); when the process ends, work still posted is dropped.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android
{
    internal sealed class MainThread : SynchronizationContext
    {
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly Thread thread;
        private readonly Action<MainThread, Exception> crashed;
        private bool busy;
        private bool ended;
        /// <summary>
        /// The async void methods begun here and not yet done.
        /// </summary>
        private int operations;

        /// <summary>
        /// crashed gets an exception that app code let escape here.
        /// </summary>
        public MainThread(Action<MainThread, Exception> crashed)
        {
            this.crashed = crashed;
            thread = new Thread(loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent
        {
            get { return Thread.CurrentThread == thread; }
        }

        /// <summary>
        /// Nothing runs or waits here, and no async void method begun here waits for anything.
        /// </summary>
        public bool Idle
        {
            get
            {
                lock (queue)
                {
                    return !busy && queue.Count == 0 && operations == 0;
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public void Post(Action action)
        {
            lock (queue)
            {
                if (!ended)
                {
                    queue.Enqueue(action);
                    Monitor.PulseAll(queue);
                }
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Run(() => d(state));
        }

        /// <summary>
        /// Runs action here and returns once it is done (at once when called here); what it
        /// throws is thrown to the caller. Throws when the process ends first.
        /// </summary>
        public void Run(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            bool done = false;
            ExceptionDispatchInfo error = null;
            Post(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                lock (queue)
                {
                    done = true;
                    Monitor.PulseAll(queue);
                }
            });
            lock (queue)
            {
                while (!done && !ended)
                {
                    Monitor.Wait(queue);
                }
            }
            if (!done)
            {
                throw new InvalidOperationException("The app's process ended");
            }
            error?.Throw();
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
        }

        /// <summary>
        /// The process ends: posted work is dropped, and the thread stops after what it runs now.
        /// </summary>
        public void End()
        {
            lock (queue)
            {
                ended = true;
                queue.Clear();
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>
        /// Waits for the thread of an ended process to stop.
        /// </summary>
        public void Join()
        {
            if (!IsCurrent && !thread.Join(10000))
            {
                throw new TimeoutException("The main thread of the ended process is still running");
            }
        }

        private void loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action action;
                lock (queue)
                {
                    while (queue.Count == 0 && !ended)
                    {
                        Monitor.Wait(queue);
                    }
                    if (ended)
                    {
                        return;
                    }
                    action = queue.Dequeue();
                    busy = true;
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    crashed(this, e);
                }
                finally
                {
                    lock (queue)
                    {
                        busy = false;
                    }
                }
            }
        }
    }
}
