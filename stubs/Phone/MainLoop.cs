// Stand-in for the phone's main (UI) thread: a single-threaded loop that runs posted actions and
// async continuations, and counts the app's async void handlers still running.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        int _operations;

        public Thread Thread { get; } = Thread.CurrentThread;

        public bool Idle => _operations == 0 && _queue.Count == 0;

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        /// <summary>
        /// Runs posted work until the condition holds once nothing is left queued; false when the
        /// timeout runs out first.
        /// </summary>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var end = timeout == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + timeout;
            while (true)
            {
                while (_queue.TryTake(out var action))
                {
                    action();
                }
                if (condition())
                {
                    return true;
                }
                var left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                {
                    return false;
                }
                if (_queue.TryTake(out var next, left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50)))
                {
                    next();
                }
            }
        }
    }
}
