// Stand-in for the Android host: Android.OS. The UI thread is one queue that the host pumps
// (Looper.MainLooper); Handler, RunOnUiThread, Forms' main-thread calls and await continuations on
// the UI thread all go through it. Build answers as a phone of API level 29.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        static Looper main;
        readonly object gate = new object();
        readonly List<(long due, long seq, Action action)> queue = new List<(long, long, Action)>();
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        long seq;

        Looper(Thread thread) { Thread = thread; }

        public Thread Thread { get; private set; }
        internal bool IsCurrentThread => Thread == Thread.CurrentThread;
        /// <summary>Milliseconds since the looper was made: the clock of delayed posts.</summary>
        public long Now => clock.ElapsedMilliseconds;

        public static Looper MainLooper => main ?? PrepareMainLooper();

        /// <summary>Makes the calling thread the UI thread (the host's), with await continuations posted back to it.</summary>
        public static Looper PrepareMainLooper()
        {
            // Calling this again rebinds the main looper to the calling thread and installs a
            // fresh synchronization context, whereas Android throws once the main looper is
            // already prepared.
            if (main == null)
                main = new Looper(Thread.CurrentThread);
            main.Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(main));
            return main;
        }

        internal void Clear()
        {
            lock (gate) queue.Clear();
        }

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (gate)
            {
                queue.Add((Now + System.Math.Max(0, delayMillis), seq++, action));
                Monitor.PulseAll(gate);
            }
        }

        Action TakeDue()
        {
            lock (gate)
            {
                var now = Now;
                int best = -1;
                for (int i = 0; i < queue.Count; i++)
                    if (queue[i].due <= now && (best < 0 || queue[i].due < queue[best].due || (queue[i].due == queue[best].due && queue[i].seq < queue[best].seq)))
                        best = i;
                if (best < 0) return null;
                var action = queue[best].action;
                queue.RemoveAt(best);
                return action;
            }
        }

        /// <summary>Runs every message that is due, including those they post, until none is due.</summary>
        public void RunUntilIdle()
        {
            Action action;
            while ((action = TakeDue()) != null)
                action();
        }

        /// <summary>Runs the queue for the given time, taking in what other threads post meanwhile.</summary>
        public void Run(int milliseconds)
        {
            var end = Now + milliseconds;
            while (true)
            {
                RunUntilIdle();
                long wait;
                lock (gate)
                {
                    wait = end - Now;
                    foreach (var q in queue)
                        wait = System.Math.Min(wait, q.due - Now);
                    if (wait > 0)
                        Monitor.Wait(gate, (int)System.Math.Min(wait, 50));
                }
                if (Now >= end)
                {
                    RunUntilIdle();
                    return;
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;
            public LooperSynchronizationContext(Looper looper) { this.looper = looper; }
            public override void Post(SendOrPostCallback d, object state) => looper.Enqueue(() => d(state), 0);
            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0);
                    done.Wait();
                }
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { Looper = looper; }
        public Looper Looper { get; }
        public bool Post(Action action) { Looper.Enqueue(action, 0); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Looper.Enqueue(action, delayMillis); return true; }
    }

    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Bundle() { }
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
        public void PutBoolean(string key, bool value) => values[key] = value;
        /// <summary>
        /// Here and in GetInt, a value stored under another type makes the cast throw, whereas
        /// Android's Bundle logs the mismatch and returns the default.
        /// </summary>
        public bool GetBoolean(string key) => values.TryGetValue(key, out var v) && (bool)v;
        public void PutInt(string key, int value) => values[key] = value;
        public int GetInt(string key) => values.TryGetValue(key, out var v) ? (int)v : 0;
    }

    public enum BuildVersionCodes { Lollipop = 21, LollipopMr1 = 22, Q = 29 }

    public static class Build
    {
        public static string Model => "Host";
        public static string Manufacturer => "Host";
        public static string Device => "host";
        public static string CpuAbi => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture == System.Runtime.InteropServices.Architecture.Arm64 ? "arm64-v8a" : "x86_64";
        public static class VERSION
        {
            /// <summary>
            /// Always API level 29, whatever system the host runs on.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public static string Release => "10";
        }
    }

    public static class Environment
    {
        public static string DirectoryDownloads => "Download";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(App.HostScreen.DataFolder, "external"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(ExternalStorageDirectory.Path, type));
    }

    public sealed class PowerManager : Java.Lang.Object
    {
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();
        /// <summary>
        /// The lock only flips a flag and keeps nothing awake. Releasing a lock that is not held
        /// does nothing here, whereas Android's reference-counted lock throws.
        /// </summary>
        public sealed class WakeLock : Java.Lang.Object
        {
            bool held;
            public void Acquire() => held = true;
            public void Release() => held = false;
        }
    }

    [Flags]
    public enum WakeLockFlags { Full = 26 }
}
