/*
 * Base for periodic background work. A System.Timers.Timer, started in the constructor, fires
 * every 2000 ms by default and calls Work. Ticks are skipped while the timer is disabled or while
 * an earlier run is still going, and Worked is raised after each run that finishes without an
 * exception.
 */
using System;
using System.Timers;

namespace QuasaNor.Client
{
	public abstract class TimedTask : IDisposable 
	{
		/// <summary>
		/// Static, so the lock is shared by every TimedTask instance and only one subclass's Work
		/// runs at a time across the process.
		/// </summary>
		private static object _isWorkingLock = new object();

		private Timer _timer;

		private bool _isWorking;
        private bool _isDisposed;

		protected TimedTask()
		{
            _timer = new Timer();
			_timer.Elapsed += OnElapsed;
			_timer.Interval = 2000;
			_timer.Start();
		}
			
        private void OnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
		{
            if (!Enabled || _isWorking)
                return;

			lock (_isWorkingLock)
			{
				// Checked again inside the lock because another timer tick may have started work
				// between the unlocked check and acquiring the lock.
				if (_isWorking)
					return;

				_isWorking = true;
				try
				{
					Work();
					Worked(this, EventArgs.Empty);
				}
				catch (Exception e)
				{
					Console.WriteLine("Exception in Work() of TimedTask (AutoDownloadService): " + e.Message);
				}
				finally
				{
					_isWorking = false;
				}
			}
		}

		public abstract void Work ();

		public event EventHandler Worked = delegate {};

		public double Interval
		{
			get
			{
				return _timer.Interval;
			}

			set
			{
				_timer.Interval = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return _timer.Enabled;
			}

			set
			{
				if (value == _timer.Enabled)
					return;

				_timer.Enabled = value;
			}
		}

		public bool IsWorking
		{
			get 
			{
				return _isWorking;
			}
		}

		public void Dispose()
		{
	        if (_isDisposed)
	            return;

	        _isDisposed = true;

            var timer = _timer;
            _timer = null;

            if (timer != null)
	        {
                timer.Elapsed -= OnElapsed;
                timer.Dispose();
	        }
		}
	}
}
