// Stand-in for the device's main thread: one thread that runs queued work one item at a time,
// with a SynchronizationContext set on it, so that an await begun on it resumes on it.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Android.App
{
    sealed class MainThread : SynchronizationContext
    {
        internal static readonly MainThread Instance = new MainThread();

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _thread;

        MainThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        internal bool IsCurrent => Thread.CurrentThread == _thread;

        // As on a device, what the queued work throws ends the process.
        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var work in _queue.GetConsumingEnumerable())
            {
                work();
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            _queue.Add(() => callback(state));
        }

        /// <summary>
        /// Runs the function on the main thread, waits for it and hands back its result, or
        /// throws what it threw.
        /// </summary>
        internal T Run<T>(Func<T> function)
        {
            if (IsCurrent)
            {
                return function();
            }
            var done = new TaskCompletionSource<T>();
            _queue.Add(() =>
            {
                try
                {
                    done.SetResult(function());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }
    }
}
