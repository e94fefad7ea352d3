/*
 * Default IApp that runs UI work inline or as a background task. It cannot show popups, and it
 * writes device connection errors to the console.
 */
using System;
using System.Threading.Tasks;
using QuasaNor.Client.Services;

namespace QuasaNor.Client
{
	public class DefaultApp : IApp
	{
		private TaskScheduler _scheduler;

		public void RunOnUIThread (Action action)
		{
			action ();
		}

		/// <summary>
		/// Queued with Task.Factory.StartNew, and returns without waiting for the action to run.
		/// </summary>
		public void RunOnUIThreadAsync (Action action)
		{
			Task.Factory.StartNew (action);
		}

		public void ShowPopup (string title, string message)
		{
			throw new NotSupportedException ("You must install a custom application to handle popups.");
		}

		public void HandleDeviceConnectionException (RequestException exception)
		{
			Console.WriteLine ("Device connection exception: " + exception.Message);
		}

		/// <summary>
		/// Null until SetUITaskScheduler supplies a scheduler.
		/// </summary>
		public TaskScheduler UITaskScheduler { 
			get {
				return _scheduler;
			}
		}

		public void SetUITaskScheduler (TaskScheduler scheduler)
		{
			_scheduler = scheduler;
		}
	}
}
