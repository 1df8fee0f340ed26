// Stands in for the Windows Phone runtime (System.Windows.Threading): one UI thread that runs posted
// work, timer ticks and the phone's input one at a time; timers tick in real time.

using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal static readonly Dispatcher Main = new Dispatcher();

        private readonly Queue<Action> work = new Queue<Action>();
        private readonly List<DispatcherTimer> timers = new List<DispatcherTimer>();

        private Dispatcher()
        {
            Thread thread = new Thread(Run);
            thread.Name = "UI";
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// This stub returns nothing, whereas the platform's BeginInvoke returns a
        /// DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (work)
            {
                work.Enqueue(a);
                Monitor.PulseAll(work);
            }
        }

        /// <summary>
        /// Starting a running timer starts its interval again.
        /// </summary>
        internal void Schedule(DispatcherTimer timer, bool running)
        {
            lock (work)
            {
                timers.Remove(timer);
                if (running)
                {
                    timer.Due = DateTime.UtcNow + timer.Interval;
                    timers.Add(timer);
                }
                Monitor.PulseAll(work);
            }
        }

        private Action Next()
        {
            lock (work)
            {
                while (true)
                {
                    if (work.Count > 0)
                    {
                        return work.Dequeue();
                    }
                    DispatcherTimer timer = timers.OrderBy(t => t.Due).FirstOrDefault();
                    DateTime now = DateTime.UtcNow;
                    if (timer != null && timer.Due <= now)
                    {
                        timer.Due = now + timer.Interval;
                        return timer.RaiseTick;
                    }
                    Monitor.Wait(work, timer == null ? Timeout.InfiniteTimeSpan : timer.Due - now);
                }
            }
        }

        private void Run()
        {
            while (true)
            {
                Action next = Next();
                try
                {
                    next();
                }
                catch (Exception ex)
                {
                    // After the app's handler, the loop goes on with the next work even when the
                    // exception stays unhandled, whereas on the phone an unhandled exception ends
                    // the app.
                    Application.Current.RaiseUnhandledException(ex);
                }
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime Due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            Dispatcher.Main.Schedule(this, true);
        }

        public void Stop()
        {
            Dispatcher.Main.Schedule(this, false);
        }

        internal void RaiseTick()
        {
            if (Tick != null)
            {
                Tick(this, EventArgs.Empty);
            }
        }
    }
}
