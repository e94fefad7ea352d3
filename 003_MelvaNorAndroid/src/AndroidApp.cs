/*
 * Adapts the shared client's app interface to Android. Work is either run on the main looper while
 * the caller waits, or only queued there. Popups go through Util, and a failed device request
 * restarts the app at SplashActivity. It also holds the UI task scheduler, which stays null until
 * SetUITaskScheduler is called; MelvaNorApplication.OnCreate sets it right after installing this
 * object.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using QuasaNor.Client.Services;
using Noodle;
using MelvaNor.Android.Activities;

namespace MelvaNor.Android
{
    public class AndroidApp : QuasaNor.Client.IApp
    {
        private TaskScheduler _taskScheduler;

        public void RunOnUIThread(Action action)
        {
            // On the main thread the action runs inline, because posting it and then waiting here
            // would block the very thread that has to run the post.
            if (global::Android.OS.Looper.MyLooper() == global::Android.OS.Looper.MainLooper)
            {
                action();
            }
            else
            {
                var handler = new Handler(Looper.MainLooper);
                var manualReset = new System.Threading.ManualResetEvent(false);

                handler.Post(() =>
                {
                    action();
                    manualReset.Set();
                });

                manualReset.WaitOne();
            }
        }

        /// <summary>
        /// Queues the action even when called from the main thread, so it always runs later and the
        /// caller never waits for it.
        /// </summary>
        public void RunOnUIThreadAsync(Action action)
        {
            new Handler(Looper.MainLooper).Post(action);
        }

        public void ShowPopup(string title, string message)
        {
            Util.ShowPopup(title, message, Application.Context);
        }

        public void HandleDeviceConnectionException(QuasaNor.Client.RequestException exception)
        {
            RunOnUIThread(() =>
                {
                    var intent = new Intent(Application.Context.ApplicationContext, typeof(SplashActivity));
                    // ClearTask with NewTask drops every activity in the task so the splash screen
                    // starts fresh, and NewTask is required because the application context is not
                    // an activity.
                    intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    intent.PutExtra("RequestExceptionMessage", exception.Message);
                    Application.Context.ApplicationContext.StartActivity(intent);
                });
        }

        public void SetUITaskScheduler(TaskScheduler scheduler)
        {
            _taskScheduler = scheduler;
        }

        public TaskScheduler UITaskScheduler => _taskScheduler;
    }
}
