// Stand-in for the device's UI thread (device runtime): one thread that runs the main Looper's
// queue under a SynchronizationContext, so RunOnUiThread, Handler.Post, View.Post and the
// continuations of the app's awaits all run there, one at a time. It counts the app's HTTP calls
// in flight so the host can wait until the app is idle.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;

namespace Android.StandIn
{
    public sealed class UiLooper : IDisposable
    {
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly object gate = new object();
        private readonly Thread thread;
        private readonly ActivityListener httpListener;
        private bool running;
        private bool stopped;
        private int busyWork;
        private long lastActivityTicks;

        public UiLooper()
        {
            SynchronizationContext = new UiSynchronizationContext(this);
            running = true;
            thread = new Thread(Run) { IsBackground = true, Name = "UI thread" };
            thread.Start();
            // The app's HTTP calls (HttpClient in any library) count as work in progress.
            httpListener = new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.AllData,
                ActivityStarted = activity => BeginWork(),
                ActivityStopped = activity => EndWork()
            };
            ActivitySource.AddActivityListener(httpListener);
        }

        /// <summary>
        /// How long Invoke waits for the UI thread to run a call.
        /// </summary>
        public static readonly TimeSpan InvokeTimeout = TimeSpan.FromSeconds(60);

        public SynchronizationContext SynchronizationContext { get; private set; }

        public Thread Thread
        {
            get { return thread; }
        }

        /// <summary>
        /// Raised on the UI thread for an exception that escaped queued work and that no
        /// AndroidEnvironment handler marked handled (on a device the app would crash).
        /// </summary>
        public event Action<Exception> Crashed;

        /// <summary>
        /// Makes Looper.MainLooper run on this thread.
        /// </summary>
        public void Install()
        {
            Looper.MainLooper.Dispatcher = Post;
            Looper.MainLooper.DispatcherThread = thread;
        }

        public void Post(Action action)
        {
            lock (gate)
            {
                if (stopped)
                {
                    return;
                }
                queue.Enqueue(action);
                Touch();
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>
        /// Work outside the queue that the app waits for (an HTTP call, a service on a worker).
        /// </summary>
        public void BeginWork()
        {
            lock (gate)
            {
                busyWork++;
                Touch();
            }
        }

        public void EndWork()
        {
            lock (gate)
            {
                busyWork = Math.Max(0, busyWork - 1);
                Touch();
                Monitor.PulseAll(gate);
            }
        }

        private void Touch()
        {
            lastActivityTicks = System.Environment.TickCount64;
        }

        /// <summary>
        /// Runs a function on the UI thread and waits for its result; exceptions come back to the
        /// caller.
        /// </summary>
        public T Invoke<T>(Func<T> function)
        {
            if (Thread.CurrentThread == thread)
            {
                return function();
            }
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    completion.SetResult(function());
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            });
            try
            {
                if (!completion.Task.Wait(InvokeTimeout) && !completion.Task.IsCompleted)
                {
                    throw new TimeoutException("The UI thread did not run the call within " + InvokeTimeout.TotalSeconds + " s (is it blocked?)");
                }
                return completion.Task.GetAwaiter().GetResult();
            }
            catch (AggregateException ex) when (ex.InnerExceptions.Count == 1)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
            finally
            {
                Touch();
            }
        }

        public void Invoke(Action action)
        {
            Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        /// <summary>
        /// Waits until nothing is queued, no counted work is in flight and nothing happened for a
        /// short settle time, or until the timeout; true when idle.
        /// </summary>
        public bool WaitForIdle(int timeoutMilliseconds, int settleMilliseconds = 75)
        {
            long deadline = System.Environment.TickCount64 + timeoutMilliseconds;
            lock (gate)
            {
                while (true)
                {
                    long now = System.Environment.TickCount64;
                    bool quiet = queue.Count == 0 && !running && busyWork == 0;
                    if (quiet && now - lastActivityTicks >= settleMilliseconds)
                    {
                        return true;
                    }
                    if (now >= deadline)
                    {
                        return false;
                    }
                    long wait = quiet ? Math.Min(settleMilliseconds - (now - lastActivityTicks), deadline - now) : Math.Min(20, deadline - now);
                    Monitor.Wait(gate, (int)Math.Max(1, wait));
                }
            }
        }

        private void Run()
        {
            SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
            while (true)
            {
                Action action;
                lock (gate)
                {
                    running = false;
                    Monitor.PulseAll(gate);
                    while (queue.Count == 0 && !stopped)
                    {
                        Monitor.Wait(gate);
                    }
                    if (stopped)
                    {
                        return;
                    }
                    action = queue.Dequeue();
                    running = true;
                }
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    if (!AndroidEnvironment.RaiseUnhandledException(ex))
                    {
                        Crashed?.Invoke(ex);
                    }
                }
                finally
                {
                    lock (gate)
                    {
                        Touch();
                    }
                }
            }
        }

        public void Dispose()
        {
            httpListener.Dispose();
            lock (gate)
            {
                stopped = true;
                queue.Clear();
                Monitor.PulseAll(gate);
            }
            if (Thread.CurrentThread != thread)
            {
                thread.Join(2000);
            }
            if (Looper.MainLooper.DispatcherThread == thread)
            {
                Looper.MainLooper.Dispatcher = null;
                Looper.MainLooper.DispatcherThread = null;
            }
        }

        /// <summary>
        /// Posts continuations to the UI queue; Send runs at once on the UI thread, else waits.
        /// </summary>
        private sealed class UiSynchronizationContext : SynchronizationContext
        {
            private readonly UiLooper looper;

            public UiSynchronizationContext(UiLooper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                looper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                looper.Invoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
