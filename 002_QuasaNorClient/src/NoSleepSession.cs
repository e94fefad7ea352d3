using System;
using Android.OS;

namespace QuasaNor.Client
{
	public class NoSleepSession : IDisposable
	{
		private PowerManager.WakeLock _wakeLock;

		public NoSleepSession()
		{
			// The wake lock is created and acquired asynchronously, so it may not be held yet when
			// the constructor returns.
			App.RunOnUIThreadAsync(() => {
				_wakeLock = PowerManager.FromContext(Android.App.Application.Context)
					.NewWakeLock(WakeLockFlags.ScreenBright | WakeLockFlags.OnAfterRelease, "MelvaNor");
				_wakeLock.Acquire();
			});
		}

		public void Dispose()
		{
			// Posted like the acquire, so the release runs after it on the UI thread.
			App.RunOnUIThreadAsync(() => _wakeLock.Release());
		}
	}
}
