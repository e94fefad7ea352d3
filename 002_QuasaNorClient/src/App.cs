/*
 * Static facade that forwards UI-thread dispatch, popups, connection-error handling and the UI
 * task scheduler to one replaceable IApp instance, which starts as a DefaultApp.
 */
using System;
using System.Threading.Tasks;

namespace QuasaNor.Client
{
    public class App
    {
        private static IApp _app = new DefaultApp();

        /// <summary>
        /// Replaces the target for every later static call; calls made before this reach the
        /// DefaultApp created when the type loads.
        /// </summary>
        public static void InstallApplication(IApp app)
        {
            _app = app;
        }

        public static void RunOnUIThread(Action action)
        {
            _app.RunOnUIThread(action);
        }

        public static void RunOnUIThreadAsync(Action action)
        {
            _app.RunOnUIThreadAsync(action);
        }

        public static void ShowPopup(string title, string message)
        {
            _app.ShowPopup(title, message);
        }

        public static void HandleDeviceConnectionException(RequestException exception)
        {
            _app.HandleDeviceConnectionException(exception);
        }

        /// <summary>
        /// ClientBase runs its request continuations on this scheduler, so callbacks run wherever
        /// the installed IApp's scheduler places them.
        /// </summary>
        public static TaskScheduler UITaskScheduler
        {
            get { return _app.UITaskScheduler; }
        }

        public static void SetUITaskScheduler(TaskScheduler scheduler)
        {
            _app.SetUITaskScheduler(scheduler);
        }
    }
}
