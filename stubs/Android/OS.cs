// Stand-in for Android.OS, which no registry serves here: the main looper with its message queue
// (run by the host on its main thread), Handler, Bundle, Build, Environment (folders under the
// app's data folder), ParcelFileDescriptor and wake locks.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        M = 23
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The stand-in behaves as Android 6.0 (API 23).
            /// </summary>
            public static BuildVersionCodes SdkInt
            {
                get { return BuildVersionCodes.M; }
            }
        }
    }

    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// A thread's message queue. The main looper's queue is run by the host on its main thread
    /// (Android.Host.AndroidHost.Pump); messages are run in order of due time, then of posting.
    /// </summary>
    public sealed class Looper : Java.Lang.Object
    {
        [ThreadStatic]
        private static Looper _myLooper;

        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private readonly SortedDictionary<(long, long), Action> _queue = new SortedDictionary<(long, long), Action>();
        private long _sequence;

        private Looper(Thread thread)
        {
            Thread = thread;
        }

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; private set; }

        public static Looper MyLooper()
        {
            return _myLooper;
        }

        /// <summary>
        /// Makes the calling thread the main (UI) thread: its looper becomes the main looper and its
        /// SynchronizationContext posts to it.
        /// </summary>
        public static void PrepareMainLooper()
        {
            if (_myLooper != null && _myLooper == MainLooper)
                return;
            _myLooper = MainLooper = new Looper(Thread.CurrentThread);
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        /// <summary>
        /// Lets the main looper go: its queued messages are dropped and the calling thread's
        /// SynchronizationContext is cleared.
        /// </summary>
        internal static void QuitMainLooper()
        {
            if (SynchronizationContext.Current is LooperSynchronizationContext)
                SynchronizationContext.SetSynchronizationContext(null);
            MainLooper = null;
        }

        internal static long Now
        {
            get { return Clock.ElapsedMilliseconds; }
        }

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (_queue)
            {
                _queue.Add((Now + Math.Max(0, delayMillis), _sequence++), action);
                Monitor.PulseAll(_queue);
            }
        }

        internal void Remove(Action action)
        {
            lock (_queue)
            {
                foreach (var key in new List<(long, long)>(_queue.Keys))
                {
                    if (_queue[key] == action)
                        _queue.Remove(key);
                }
            }
        }

        /// <summary>
        /// Runs one message that is due, waiting up to waitMillis for one; false when none ran.
        /// </summary>
        internal bool RunOne(int waitMillis)
        {
            Action action = null;
            lock (_queue)
            {
                var deadline = Now + waitMillis;
                while (action == null)
                {
                    long wait = deadline - Now;
                    if (_queue.Count > 0)
                    {
                        foreach (var entry in _queue)
                        {
                            if (entry.Key.Item1 <= Now)
                            {
                                action = entry.Value;
                                _queue.Remove(entry.Key);
                            }
                            else
                                wait = Math.Min(wait, entry.Key.Item1 - Now);
                            break;
                        }
                    }
                    if (action != null || wait <= 0)
                        break;
                    Monitor.Wait(_queue, (int)wait);
                }
            }
            if (action == null)
                return false;
            action();
            return true;
        }

        /// <summary>
        /// Milliseconds until the next message is due (0 when one is due now), -1 when the queue is empty.
        /// </summary>
        internal long NextDueIn()
        {
            lock (_queue)
            {
                foreach (var entry in _queue)
                    return Math.Max(0, entry.Key.Item1 - Now);
                return -1;
            }
        }
    }

    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        private readonly Looper _looper;

        public LooperSynchronizationContext(Looper looper)
        {
            _looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _looper.Enqueue(() => d(state), 0);
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MyLooper() == _looper)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                _looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler() : this(Looper.MyLooper())
        {
        }

        public Handler(Looper looper)
        {
            _looper = looper ?? throw new Java.Lang.RuntimeException("Can't create handler inside thread that has not called Looper.prepare()");
        }

        public Looper Looper
        {
            get { return _looper; }
        }

        public bool Post(Action action)
        {
            _looper.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            _looper.Enqueue(action, delayMillis);
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            _looper.Remove(action);
        }
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal ICollection<string> KeySet()
        {
            return _values.Keys;
        }

        internal bool ContainsKey(string key)
        {
            return _values.ContainsKey(key);
        }

        internal void Remove(string key)
        {
            _values.Remove(key);
        }

        internal object Get(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) ? value : null;
        }

        internal void Put(string key, object value)
        {
            _values[key] = value;
        }

        private T Get<T>(string key, T defaultValue)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is T typed ? typed : defaultValue;
        }

        public void PutString(string key, string value)
        {
            Put(key, value);
        }

        public void PutBoolean(string key, bool value)
        {
            Put(key, value);
        }

        public void PutInt(string key, int value)
        {
            Put(key, value);
        }

        public string GetString(string key)
        {
            return Get<string>(key, null);
        }

        public bool GetBoolean(string key)
        {
            return Get(key, false);
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            return Get(key, defaultValue);
        }

        public int GetInt(string key)
        {
            return Get(key, 0);
        }

    }

    /// <summary>
    /// The phone's storage, under the app's data folder (HOME, which the host points at it).
    /// </summary>
    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        internal static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "sdcard")); }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(ExternalStorageDirectory, type);
        }
    }

    public enum ParcelFileMode
    {
        ReadOnly = 0x10000000
    }

    /// <summary>
    /// An open file handed across processes: here, the file's path and mode.
    /// </summary>
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        private ParcelFileDescriptor(string path, ParcelFileMode mode)
        {
            Path = path;
            Mode = mode;
        }

        public string Path { get; private set; }

        public ParcelFileMode Mode { get; private set; }

        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            if (mode == ParcelFileMode.ReadOnly && !System.IO.File.Exists(file.Path))
                throw new Java.IO.FileNotFoundException(file.Path + ": open failed: ENOENT (No such file or directory)");
            return new ParcelFileDescriptor(file.Path, mode);
        }

        /// <summary>
        /// Reads the file as the receiving app would through the descriptor.
        /// </summary>
        public Stream OpenInputStream()
        {
            return new FileStream(Path, FileMode.Open, FileAccess.Read);
        }
    }

    [Flags]
    public enum WakeLockFlags
    {
        ScreenBright = 0xa,
        OnAfterRelease = 0x20000000
    }

    /// <summary>
    /// Wake locks are counted and held in memory; nothing here sleeps.
    /// </summary>
    public class PowerManager : Java.Lang.Object
    {
        public static PowerManager FromContext(Android.Content.Context context)
        {
            return (PowerManager)context.GetSystemService(Android.Content.Context.PowerService);
        }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            return new WakeLock(levelAndFlags, tag);
        }

        public class WakeLock : Java.Lang.Object
        {
            private int _count;

            internal WakeLock(WakeLockFlags flags, string tag)
            {
                Flags = flags;
                Tag = tag;
            }

            public WakeLockFlags Flags { get; private set; }

            public string Tag { get; private set; }

            public void Acquire()
            {
                _count++;
            }

            public void Release()
            {
                if (_count == 0)
                    throw new Java.Lang.RuntimeException("WakeLock under-locked " + Tag);
                _count--;
            }
        }
    }
}
