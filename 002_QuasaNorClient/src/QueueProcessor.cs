using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace QuasaNor.Client
{
	/// <summary>
	/// Handles a thread-safe queue of tasks to perform. Each task is dequeued and a worker thread is doing the processing.
	/// You must start() this thread.
	/// </summary>
	public abstract class QueueProcessor : IDisposable
	{

		public interface IQueueTask : IEquatable<IQueueTask>
		{
			bool WasCanceled { get; }
			void Cancel();
			IQueueTask Clone();
		}

		/// <summary>
		/// Starts signalled so the worker passes its first wait at once; with _isRunning false it
		/// then dequeues nothing and waits again.
		/// </summary>
		private AutoResetEvent _waitHandle = new AutoResetEvent(true);
		private bool _isRunning = false;
		private readonly Queue<IQueueTask> _queue = new Queue<IQueueTask>();
		/// <summary>
		/// Any reference type works as a lock; this object is used only for locking.
		/// </summary>
		private object _lock = new List<string>();
		private IQueueTask _currentTask;
		private Task _processThread;
		private bool _isCancellationRequested = false;

		protected QueueProcessor()
		{
			// The worker starts at construction but processes nothing until Start sets _isRunning
			// and signals the handle.
			_processThread = Task.Factory.StartNew(ProcessQueueThread, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
		}

		public int Queued
		{
			get
			{
				lock (_lock)
				{
					var c = _queue.Count;

					// The task being processed counts as queued, so with 2 waiting and 1 in
					// progress this returns 3.
					if (_currentTask != null)
						c++;

					return c;
				}
			}
		}

		public  bool IsRunning
		{
			get 
			{
				return _isRunning;
			}
		}

		public void DequeueAll()
		{
			lock (_lock)
			{
				var t = _currentTask;
				if (t != null)
				{
					t.Cancel();
				}

				foreach (var item in _queue)
				{
					item.Cancel();
				}

				_queue.Clear();
			}
		}

		/// <summary>
		/// Cancels the in-progress task and optionally requeues a clone, because the cancelled
		/// original cannot be resumed.
		/// </summary>
		public void Stop(bool requeueCurrentTask = false)
		{
			_isRunning = false;

			lock (_lock)
			{
				// Pause the current task (thats being downloaded)
				if (_currentTask != null)
				{
					_currentTask.Cancel();
	                
					// Only re-queue the current task if we were working on it
					if (requeueCurrentTask) {
						_queue.Enqueue(_currentTask.Clone());
					}

                    _currentTask = null;
				}
			}
		}

		public void Start()
		{
			_isRunning = true;
			_waitHandle.Set();
		}

		public bool IsQueued(IQueueTask task)
		{
			if (task == null)
				throw new ArgumentNullException("task");

			lock (_lock)
			{
				// Cancelled tasks do not count as queued, so an equal task can be queued again
				// after a cancel.
				if (_currentTask != null && _currentTask.Equals(task) && !_currentTask.WasCanceled)
					return true;

				return _queue.Any(item => item.Equals(task) && !item.WasCanceled);
			}
		}

		public void QueueTask(IQueueTask task)
		{
			lock (_lock)
			{
				// IsQueued takes the same lock again; this works because Monitor locks are
				// reentrant.
				if (IsQueued(task))
					return;

				_queue.Enqueue(task);

				if (_isRunning)
					_waitHandle.Set();
			}
		}

		public void CancelTask(IQueueTask task)
		{
			if (task == null)
				throw new ArgumentNullException("task");

			lock (_lock)
			{
				if (_currentTask != null && task.Equals(_currentTask))
				{
					_currentTask.Cancel();
				}

				var items = _queue.Where(item => item.Equals(task));
				foreach (var item in items)
				{
					item.Cancel();
				}
			}
		}

		/// <summary>
		/// Thread that waits on is triggered by the _waitHandle triggered event. After dequeing
		/// a task, it's passed to the ProcessTask() method which is expect to perform it's own event loop
		/// until the Task has been processed. This will block the Dequeue thread.
		/// </summary>
		private void ProcessQueueThread()
		{
			for (; ; )
			{
				if (_isCancellationRequested)
					break;

				var h = _waitHandle;
				if (h == null)
					break;

				// One signal drains the whole queue, so several QueueTask calls while busy are
				// handled in a single pass.
				h.WaitOne();

				if (_isCancellationRequested)
					break;

				IQueueTask task;
				while ((task = DequeueTask()) != null)
				{
					try
					{
						// Cancelled tasks are skipped; the finally still clears _currentTask so
						// the next dequeue does not throw.
						if (task.WasCanceled)
							continue;

						ProcessTask(task);
					}
					catch (Exception ex){
						TaskException(task, ex);
					}
					finally
					{
						lock (_lock)
						{
							_currentTask = null;
						}
					}
				}
			}
		}

		private IQueueTask DequeueTask()
		{
			lock(_lock)
			{
				if (_currentTask != null)
					throw new Exception("You must set _currentTask = null before dequeing a new item");

				// Stop makes the drain loop end here, leaving the rest of the queue for the next
				// Start.
				if (!_isRunning)
					return null;
			
				IQueueTask t = null;
				if (_queue.Count > 0)
				{
					t = _queue.Dequeue();
				}
				_currentTask = t;
				return t;
			}
		}

        public abstract void ProcessTask(IQueueTask task);

		public virtual void TaskException(IQueueTask task, Exception ex)
		{
			Console.WriteLine("Task called exception. " + ex.Message);
		}

		public virtual void Dispose()
		{
			if (_isCancellationRequested)
				return;
			
			// Set before signalling so the woken worker sees it and exits its loop instead of
			// waiting again.
			_isCancellationRequested = true;

			Task p;

			lock (_lock)
			{
				Stop();

				foreach (var item in _queue)
					item.Cancel();

				_queue.Clear();
				
				_currentTask = null;
			}

			if (_waitHandle != null)
			{
				_waitHandle.Set();
				_waitHandle.Dispose();
				_waitHandle = null;
			}

			p = _processThread;
			_processThread = null;

			// Blocks until the worker's current ProcessTask returns; calling Dispose from inside
			// ProcessTask would wait on itself.
			if (p != null)
				p.Wait();
		}
	}
}
