/*
 * Declares UI-thread action runners, a UI task scheduler set through SetUITaskScheduler, titled
 * popups, and handling of device connection RequestException values.
 */
using Noodle;
using System;
using System.Threading.Tasks;

namespace QuasaNor.Client
{
    public interface IApp
    {
        void RunOnUIThread(Action action);
        void RunOnUIThreadAsync(Action action);
        System.Threading.Tasks.TaskScheduler UITaskScheduler { get; }
        void SetUITaskScheduler(System.Threading.Tasks.TaskScheduler scheduler);
        void ShowPopup(string title, string message);
        void HandleDeviceConnectionException(RequestException exception);
    }
}
