// Stand-in for Android's main (UI) thread: one thread that runs posted work in order, with a
// SynchronizationContext, so awaits in the app come back to it as on a phone.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class UiThread : SynchronizationContext
    {
        private static readonly Lazy<UiThread> s_current = new Lazy<UiThread>(() => new UiThread());

        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue =
            new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread _thread;
        private long _lastWork = Environment.TickCount64;
        private int _operations;
        private int _running;

        private UiThread()
        {
            this._thread = new Thread(this.Loop) { IsBackground = true, Name = "UI thread" };
            this._thread.Start();
        }

        /// <summary>
        /// The one UI thread of this process, started on first use.
        /// </summary>
        public static UiThread Current => s_current.Value;

        public bool IsOnThread => Thread.CurrentThread == this._thread;

        /// <summary>
        /// What an exception that nothing caught on the UI thread does; on a phone the app ends.
        /// </summary>
        public Action<Exception> UnhandledException { get; set; } = e =>
        {
            Console.Error.WriteLine("The app stopped: " + e);
            Environment.Exit(1);
        };

        /// <summary>
        /// Runs after each piece of work, while the thread has nothing else to do in between.
        /// </summary>
        internal event Action AfterWork;

        public override void Post(SendOrPostCallback d, object state)
        {
            this._queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (this.IsOnThread)
            {
                d(state);
            }
            else
            {
                this.Invoke(() => d(state));
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref this._operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref this._operations);

        /// <summary>
        /// Runs the action on the UI thread and waits for it; its exception is thrown here.
        /// </summary>
        public void Invoke(Action action)
        {
            this.Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        public T Invoke<T>(Func<T> func)
        {
            if (this.IsOnThread)
            {
                return func();
            }

            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                this.Post(_ =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }

            if (error != null)
            {
                throw new AggregateException(error);
            }

            return result;
        }

        /// <summary>
        /// Waits until no work is queued or running, no async void method of the app is still
        /// going, and none of that has changed for the quiet time; at most until the limit.
        /// </summary>
        public void WaitForIdle(int quietMilliseconds = 150, int limitMilliseconds = 15000)
        {
            var limit = Stopwatch.StartNew();
            while (limit.ElapsedMilliseconds < limitMilliseconds)
            {
                var busy = this._queue.Count > 0 || Volatile.Read(ref this._running) > 0 || Volatile.Read(ref this._operations) > 0;
                if (!busy && Environment.TickCount64 - Volatile.Read(ref this._lastWork) >= quietMilliseconds)
                {
                    return;
                }

                Thread.Sleep(10);
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in this._queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref this._running);
                try
                {
                    callback(state);
                    this.AfterWork?.Invoke();
                }
                catch (Exception e)
                {
                    this.UnhandledException(e);
                }
                finally
                {
                    Volatile.Write(ref this._lastWork, Environment.TickCount64);
                    Interlocked.Decrement(ref this._running);
                }
            }
        }
    }
}
