/*
 * Downloads a case's media items from a remote service, one queued task at a time, and stores them
 * on the device. QueueDownload, CancelDownload and IsQueued wrap their arguments in DownloadTask
 * objects that compare by media item id and pass them to the QueueProcessor base. ProcessTask
 * fetches the thumbnail and then the file into a temporary folder, moves both into the device
 * folder and records a StoredMediaItem. Progress, start, completion and errors are reported
 * through events. Connectivity changes start or stop the queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Runtime;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Network;
using QuasaNor.Client.Domain;
using QuasaNor.Client.FileSystem;
using QuasaNor.Client.Network;

namespace QuasaNor.Client.Services
{
    [Preserve(AllMembers = true)]
    public class MediaDownloadService : QueueProcessor, IMediaDownloadService
    {
        private readonly IStoredCasesService _storedCasesService;
        private readonly IDownloadService _downloadService;
        private readonly IFileSystem _fileSystem;
        private readonly IBroadCaster _broadcaster;
        private readonly INetworkConnectivity _networkConnectivity;
        /// <summary>
        /// Written only by OnConnectionChanged; ProcessTask and TaskException query the status
        /// themselves instead of reading this field.
        /// </summary>
        private bool _isConnected;

        public MediaDownloadService(IStoredCasesService storedCasesService, IDownloadService downloadService, IFileSystem fileSystem, IBroadCaster broadcaster, INetworkConnectivity networkConnectivity)
        {
            _storedCasesService = storedCasesService;
            _downloadService = downloadService;
            _fileSystem = fileSystem;
            _broadcaster = broadcaster;
            _networkConnectivity = networkConnectivity;
            // OnConnectionChanged is the only caller of Start in this class, so a queue stopped
            // for lack of network resumes through this event.
            _networkConnectivity.ConnectionChanged += OnConnectionChanged;
        }

		public event EventHandler DownloadError;

		public event EventHandler DownloadStarting;

		public event EventHandler DownloadCompleted;

		public event DownloadProgressChanged DownloadProgressChanged;

		/// <summary>
		/// serviceInfo defaults to null, but the DownloadTask constructor throws
		/// ArgumentNullException on any null argument, so callers must supply it.
		/// </summary>
		public void QueueDownload(CaseDTO caseItem, MediaItemDTO mediaItem, StoredDevice storedDevice, ServiceInfo serviceInfo = null)
        {
            QueueTask(new DownloadTask(mediaItem, caseItem, storedDevice, serviceInfo));
        }

        public void CancelDownload(string mediaItemId)
        {
            // The id-only task acts as a key; DownloadTask.Equals matches on media item id, so it
            // equals the queued task for the same item.
            CancelTask(new DownloadTask(mediaItemId));
        }

        public bool IsQueued(string mediaItemId)
        {
            return base.IsQueued(new DownloadTask(mediaItemId));
        }

        /// <summary>
        /// Returns silently for a task that is not a DownloadTask or is canceled. If the network is
        /// unreachable, it stops the queue instead of downloading. An item that is already stored
        /// raises DownloadStarting and then DownloadCompleted with the existing record, and nothing
        /// is fetched.
        /// </summary>
        public override void ProcessTask(IQueueTask task)
        {
            var downloadTask = task as DownloadTask;
            if (downloadTask == null) return;
            if (downloadTask.WasCanceled) return;
            if (_networkConnectivity.GetNetworkConnectivityStatus() == NetworkConnectivityStatus.NotReachable)
            {
                // No event is raised on this path.
                Stop(true);
                return;
            }
            // The using block disposes the session on every exit, including the early returns and
            // the rethrow.
            using (new NoSleepSession())
            {
                DownloadStarting?.Invoke(this, new MediaDownloadStartingEventArgs(downloadTask.MediaItem, downloadTask.Case));
                var storedMediaItem = _storedCasesService.GetStoredMediaItemsIn(new[] { downloadTask.MediaItem.Id }).FirstOrDefault();
                if (storedMediaItem != null)
                {
                    var downloadCompletedArgsExisting = new MediaDownloadCompletedEventArgs(downloadTask.Case, downloadTask.MediaItem, storedMediaItem);
                    DownloadCompleted?.Invoke(this, downloadCompletedArgsExisting);
                    return;
                }
                try
                {
                    // Cancelation is checked between phases and polled by the download callbacks;
                    // after a cancel, the branches below delete the temp files fetched so far.
                    if (downloadTask.WasCanceled) return;
                    // SyncCase runs before any file arrives and is not undone on a later cancel;
                    // its Id links the stored media item to the local case.
                    var newCase = _storedCasesService.SyncCase(downloadTask.Case, downloadTask.Device);
                    var newGuidThumbnail = "";
                    // The thumbnail's GUID is reused as the file's temp name, so both temp files
                    // share one base name and the thumbnail adds a -thumbnail suffix.
                    var thumbnailTmpLocation = DownloadThumbnail(downloadTask, out newGuidThumbnail);
                    if (downloadTask.WasCanceled)
                    {
                        if (File.Exists(thumbnailTmpLocation)) File.Delete(thumbnailTmpLocation);
                        return;
                    }
                    Version serviceVersion;
                    Dictionary<string, Version> services;
                    var fileTmpLocation = DownloadFile(downloadTask, out serviceVersion, out services, newGuidThumbnail);
                    if (downloadTask.WasCanceled)
                    {
                        if (File.Exists(fileTmpLocation)) File.Delete(fileTmpLocation);
                        if (File.Exists(thumbnailTmpLocation)) File.Delete(thumbnailTmpLocation);
                        return;
                    }
                    // Both destinations keep the file names of the temp paths returned by the
                    // download service, placed in the device's folder.
                    var destFileLocation = Path.Combine(_fileSystem.FolderForDevice(downloadTask.Device.Id), Path.GetFileName(fileTmpLocation));
                    var destFileThumbnailLocation = Path.Combine(_fileSystem.FolderForDevice(downloadTask.Device.Id), Path.GetFileName(thumbnailTmpLocation));
                    if (downloadTask.MediaItem.MediaType == MediaTypeEnumDTO.Image)
                    {
                        // Unlike the video branches, the image branch does not clear the
                        // destination first; File.Move throws IOException if the file exists, and
                        // the catch reports that as a DownloadError.
                        File.Move(fileTmpLocation, destFileLocation);
                    }
                    else
                    {
                        if (services.ContainsKey("evo"))
                        {
                            if (services["evo"] <= new Version(2, 2, 6, 46))
                            {
                                destFileLocation = Path.ChangeExtension(destFileLocation, @"mp4");
                                if (File.Exists(destFileLocation)) File.Delete(destFileLocation);
                                File.Move(fileTmpLocation, destFileLocation);
                            }
                            else
                            {
                                if (File.Exists(destFileLocation)) File.Delete(destFileLocation);
                                File.Move(fileTmpLocation, destFileLocation);
                            }
                        }
                        else
                        {
                            if (File.Exists(destFileLocation)) File.Delete(destFileLocation);
                            File.Move(fileTmpLocation, destFileLocation);
                        }
                    }
                    // The thumbnail location is not saved on the StoredMediaItem.
                    File.Move(thumbnailTmpLocation, destFileThumbnailLocation);
                    storedMediaItem = new StoredMediaItem
                    {
                        AnnotationText = downloadTask.MediaItem.AnnotationText,
                        CaseId = downloadTask.Case.Id,
                        MediaItemId = downloadTask.MediaItem.Id,
                        MediaType = downloadTask.MediaItem.MediaType,
                        Index = downloadTask.MediaItem.Index,
                        LocalFileLocation = destFileLocation,
                        StoredCaseId = newCase.Id
                    };
                    _storedCasesService.InsertStoredMediaItem(storedMediaItem);
                    var downloadCompletedArgs = new MediaDownloadCompletedEventArgs(downloadTask.Case, downloadTask.MediaItem, storedMediaItem);
                    DownloadCompleted?.Invoke(this, downloadCompletedArgs);
                }
                catch (Exception ex)
                {
                    // Listeners get the error first; a bare throw keeps the original stack trace.
                    var errorArgs = new MediaDownloadErrorEventArgs(ex, downloadTask.MediaItem, downloadTask.Case);
                    DownloadError?.Invoke(this, errorArgs);
                    // TaskException re-queues a task that failed offline.
                    throw;
                }
            }
        }

        /// <summary>
        /// The out parameters take whatever the header callback set, or null if it never ran.
        /// </summary>
        private string DownloadFile(DownloadTask task, out Version serviceVersion, out Dictionary<string, Version> services, string newGuid)
        {
            var cancel = false;
            var previousPercentage = 0;
            Version currentServiceVersion = null;
            Dictionary<string, Version> currentServices = null;
            // Only the progress lambda captures cancel, so passing it by ref lets the download
            // service see the flag that callback copies from the task.
            var newFileLocation = _downloadService.DownloadFile(task.ServiceInfo.GetMediaItemFileUrl(task.MediaItem.Id), Path.Combine(_fileSystem.TemporaryLocation, newGuid), response =>
            {
                try
                {
                    currentServiceVersion = Version.Parse(response.Headers["ServiceVersion"]);
                    currentServices = response.Headers["Services"].Split(';').ToDictionary(x => x.Split(':').First(), x => Version.Parse(x.Split(':').Skip(1).First()));
                }
                catch (Exception)
                {
                    currentServiceVersion = new Version(2, 2, 6, 46);
                    currentServices = new Dictionary<string, Version>();
                    currentServices.Add("evo", new Version(2, 2, 6, 46));
                    currentServices.Add("core", new Version(1, 1, 0, 0));
                }
            }, (progress, totalBytesRead, totalBytes) =>
            {
                cancel = task.WasCanceled;
                if (!cancel)
                {
                    // The file fills 6–100 of the overall bar for images and 21–100 for videos,
                    // continuing where the thumbnail's share ends.
                    var currentProgress = task.MediaItem.MediaType == MediaTypeEnumDTO.Image ? GetOverallPercentage(progress, 6, 100) : GetOverallPercentage(progress, 21, 100);
                    // An event fires only after a rise of at least 3 points; previousPercentage
                    // starts at 0, so a video's first callback at 21 is reported at once.
                    if (currentProgress - previousPercentage >= 3)
                    {
                        previousPercentage = currentProgress;
                        OnDownloadProgressChanged(task.MediaItem, currentProgress);
                    }
                }
            }, ref cancel);
            serviceVersion = currentServiceVersion;
            services = currentServices;
            return newFileLocation;
        }

        /// <summary>
        /// Creates the GUID shared with DownloadFile and fetches the thumbnail to
        /// TemporaryLocation/GUID-thumbnail, with no header callback.
        /// </summary>
        private string DownloadThumbnail(DownloadTask task, out string newGuid)
        {
            var cancel = false;
            var previousPercentage = 0;
            newGuid = System.Guid.NewGuid().ToString();
            return _downloadService.DownloadFile(task.ServiceInfo.GetMediaItemThumbnailUrl(task.MediaItem.Id), Path.Combine(_fileSystem.TemporaryLocation, newGuid) + "-thumbnail", null, (progress, totalBytesRead, totalBytes) =>
            {
                cancel = task.WasCanceled;
                if (!cancel)
                {
                    // The thumbnail covers 0–5 for images and 0–20 for videos. With the 3-point
                    // threshold, an image thumbnail reports at most once: at 60% it reports 3, and
                    // at 100% it reaches 5, only 2 higher, so nothing more is reported.
                    var currentProgress = task.MediaItem.MediaType == MediaTypeEnumDTO.Image ? GetOverallPercentage(progress, 0, 5) : GetOverallPercentage(progress, 0, 20);
                    if (currentProgress - previousPercentage >= 3)
                    {
                        previousPercentage = currentProgress;
                        OnDownloadProgressChanged(task.MediaItem, currentProgress);
                    }
                }
            }, ref cancel);
        }

        /// <summary>
        /// Maps a 0–100 percentage linearly into min–max, and the integer division rounds down. For
        /// 50 in 21–100, 79 × 50 / 100 = 39, giving 60.
        /// </summary>
        private int GetOverallPercentage(int currentTaskProgress, int min, int max)
        {
            var diff = (max - min) * currentTaskProgress / 100;
            return min + diff;
        }

        private void OnDownloadProgressChanged(MediaItemDTO mediaItem, int progress)
        {
            var handler = DownloadProgressChanged;
            handler?.Invoke(mediaItem, progress);
        }

        private void OnConnectionChanged(object sender, EventArgs eventArgs)
        {
            // The status is queried again rather than taken from the event, so any change that
            // leaves the network reachable restarts the queue.
            _isConnected = _networkConnectivity.GetNetworkConnectivityStatus() != NetworkConnectivityStatus.NotReachable;
            if (_isConnected)
            {
                Start();
            }
            else
            {
                Stop(true);
            }
        }

        /// <summary>
        /// A task that fails while offline is queued again as a fresh clone, and the queue stops
        /// until the connection returns; online failures are not retried.
        /// </summary>
        public override void TaskException(IQueueTask task, Exception ex)
        {
            // Base handling runs for every failure before connectivity is checked.
            base.TaskException(task, ex);
            if (_networkConnectivity.GetNetworkConnectivityStatus() != NetworkConnectivityStatus.NotReachable)
            {
                return;
            }
            // QueueTask would skip the clone as equal to the task still being processed.
            Stop(true);
        }

        /// <summary>
        /// ProcessTask and the download callbacks poll the cancel flag; equality uses only
        /// MediaItem.Id.
        /// </summary>
        private class DownloadTask : IQueueTask
        {
            private bool _canceled;

            public DownloadTask(MediaItemDTO mediaItem, CaseDTO caseItem, StoredDevice storedDevice, ServiceInfo serviceInfo)
            {
                if (mediaItem == null) throw new ArgumentNullException(nameof(mediaItem));
                if (caseItem == null) throw new ArgumentNullException(nameof(caseItem));
                if (storedDevice == null) throw new ArgumentNullException(nameof(storedDevice));
                if (serviceInfo == null) throw new ArgumentNullException(nameof(serviceInfo));
                MediaItem = mediaItem;
                Case = caseItem;
                Device = storedDevice;
                ServiceInfo = serviceInfo;
            }

            /// <summary>
            /// This key holds only a media item id; Case, Device and ServiceInfo stay null.
            /// </summary>
            internal DownloadTask(string mediaItemId)
            {
                MediaItem = new MediaItemDTO
                {
                    Id = mediaItemId
                };
            }

            public MediaItemDTO MediaItem { get; private set; }

            public CaseDTO Case { get; private set; }

            public StoredDevice Device { get; private set; }

            public ServiceInfo ServiceInfo { get; set; }

            public bool WasCanceled => _canceled;

            public void Cancel()
            {
                _canceled = true;
            }

            public bool Equals(IQueueTask other)
            {
                if (other == null) return false;
                var otherDownloadTask = other as DownloadTask;
                if (otherDownloadTask == null) return false;
                return otherDownloadTask.MediaItem.Id == MediaItem.Id;
            }

            /// <summary>
            /// The clone shares the same media, case, device and service info objects but starts
            /// uncanceled, because _canceled is not copied.
            /// </summary>
            public IQueueTask Clone()
            {
                return new DownloadTask(MediaItem, Case, Device, ServiceInfo);
            }
        }
    }
}
