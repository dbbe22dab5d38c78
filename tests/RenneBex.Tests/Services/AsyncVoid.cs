using System;
using System.Threading;
using Xunit;

namespace RenneBex.Tests.Services
{
    /// <summary>
    /// Runs an `async void` service method and waits until it has finished: such a method tells the synchronisation
    /// context it started on when it starts and when it ends.
    /// </summary>
    internal sealed class AsyncVoid : SynchronizationContext
    {
        private int running;

        public override void OperationStarted() { Interlocked.Increment(ref running); }
        public override void OperationCompleted() { Interlocked.Decrement(ref running); }
        public override void Post(SendOrPostCallback d, object state) { ThreadPool.QueueUserWorkItem(_ => d(state)); }

        public static void Run(Action call)
        {
            var context = new AsyncVoid();
            SynchronizationContext previous = Current;
            SetSynchronizationContext(context);
            try { call(); }
            finally { SetSynchronizationContext(previous); }
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref context.running) == 0, 30000), "the call did not finish");
        }
    }
}
