// Stand-in for Android.OS, which no registry serves here.
using System;

namespace Android.OS
{
    [Flags]
    public enum WakeLockFlags
    {
        Partial = 0x1,
        ScreenDim = 0x6,
        ScreenBright = 0xa,
        Full = 0x1a,
        AcquireCausesWakeup = 0x10000000,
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

            public bool IsHeld
            {
                get { return _count > 0; }
            }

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
