/*
 * Downloads queued URLs into a private temporary folder and remembers each URL's local file so
 * later requests reuse it. ProcessTask answers from this cache first and passes through URLs
 * starting with "/" as local paths. Only other URLs are downloaded through IDownloadService. Each
 * success raises FileDownloaded with the task's FileLocation filled in. Cancelling marks the task,
 * and the download's progress callback reads that mark.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using QuasaNor.Client.FileSystem;

namespace QuasaNor.Client.Services
{
	public class FileDownloadCache : QueueProcessor
	{
		private string _temporaryFolder;

		private ConcurrentDictionary<string, string> _downloaded;

		private IDownloadService _downloadService;

		public event EventHandler FileDownloaded = delegate { };

		public FileDownloadCache (IDownloadService downloadService, IFileSystem fileSystem, string directoryName)
		{
			_downloadService = downloadService;

			_downloaded = new ConcurrentDictionary<string, string> ();

			_temporaryFolder = Path.Combine (fileSystem.TemporaryLocation, directoryName);

			if (!Directory.Exists (_temporaryFolder))
				Directory.CreateDirectory (_temporaryFolder);

			// The folder is emptied on construction, so files from an earlier instance are never
			// reused, and the map always starts empty.
			foreach (var directory in Directory.GetDirectories (_temporaryFolder))
				Directory.Delete (directory, true);

			foreach (var file in Directory.GetFiles (_temporaryFolder))
				File.Delete (file);
		}

		public override void Dispose ()
		{
			FileDownloaded = null;

			base.Dispose ();

			if (_downloaded != null) {
				_downloaded.Clear ();

				_downloaded = null;
			}
		}

		public override void ProcessTask (IQueueTask task)
		{
			var fileDownloadTask = task as FileDownloadTask;

			if (fileDownloadTask == null)
				return;

			if (_downloaded.ContainsKey (fileDownloadTask.FileUrl)) {
				fileDownloadTask.FileLocation = _downloaded [fileDownloadTask.FileUrl];

				FileDownloaded (this, new FileDownloadedEventArgs (fileDownloadTask));

				return;
			}

			if (fileDownloadTask.FileUrl.StartsWith("/")) {
				fileDownloadTask.FileLocation = fileDownloadTask.FileUrl;

				FileDownloaded (this, new FileDownloadedEventArgs (fileDownloadTask));

				return;
			}

			string localPath = string.Empty;

			try {
				// The random name loses its extension, so the download service appends one from
				// the MediaExtension header.
				localPath = DownloadFile (fileDownloadTask, System.IO.Path.Combine (_temporaryFolder, System.IO.Path.GetFileNameWithoutExtension (System.IO.Path.GetRandomFileName ())));

				// The service has already deleted a cancelled download, so the File.Exists check
				// keeps it out of the cache.
				if (!string.IsNullOrEmpty (localPath) && File.Exists (localPath))
					_downloaded[fileDownloadTask.FileUrl] = localPath;
			} catch (Exception ex) {
				// Failures are logged and swallowed. No event is raised, so subscribers never hear
				// about them.
				Console.WriteLine ("There was a problem downloading " + fileDownloadTask.FileUrl + "." + ex.Message);

				return;
			}

			if (!fileDownloadTask.WasCanceled && !string.IsNullOrEmpty (localPath) && File.Exists (localPath)) {
				fileDownloadTask.FileLocation = localPath;

				FileDownloaded (this, new FileDownloadedEventArgs (fileDownloadTask));
			}
		}

		public void CancelFileDownload (string url)
		{
			// Equals below compares FileUrl only, so a fresh task holding just the URL equals any
			// queued task for that URL.
			CancelTask (new FileDownloadTask {
				FileUrl = url
			});
		}

		public void DownloadFile (string url, object state)
		{
			QueueTask (new FileDownloadTask {
				FileUrl = url,
				State = state
			});
		}

		public string GetFileForUrl (string url)
		{
			// Paths starting with "/" or "." come back unchanged without a cache lookup. Unknown
			// URLs give null.
			if (url.StartsWith ("/") || url.StartsWith ("."))
				return url;

			if (_downloaded.ContainsKey (url))
				return _downloaded[url];

			return null;
		}

		string DownloadFile (FileDownloadTask task, string destination)
		{
			bool cancel = false;

			// The lambda captures cancel, the same variable passed by ref. Each progress call
			// copies task.WasCanceled into it, and the service reads it after each chunk.
			return _downloadService.DownloadFile (task.FileUrl, destination, null, delegate (int progress, long totalBytesRead, long totalBytes) {
				cancel = task.WasCanceled;
			}, ref cancel);
		}

		public class FileDownloadedEventArgs : EventArgs
		{
			public FileDownloadedEventArgs (FileDownloadTask task)
			{
				Task = task;
			}

			public FileDownloadTask Task { get; protected set; }
		}

		public class FileDownloadTask : IQueueTask, IEquatable<IQueueTask>
		{
			private bool _wasCancelled;

			public void Cancel ()
			{
				_wasCancelled = true;
			}

			public bool WasCanceled {
				get { return _wasCancelled; }
			}

			public bool Equals (IQueueTask other)
			{
				if (other == null)
					return false;

				var task = other as FileDownloadTask;

				if (task == null)
					return false;

				return task.FileUrl == FileUrl;
			}

			public string FileUrl { get; set; }

			public object State { get; set; }

			public string FileLocation { get; set; }

			/// <summary>
			/// The copy keeps FileUrl and State but starts uncancelled and has no FileLocation.
			/// </summary>
			public IQueueTask Clone ()
			{
				return new FileDownloadTask {
					FileUrl = FileUrl,
					State = State
				};
			}
		}
	}
}
