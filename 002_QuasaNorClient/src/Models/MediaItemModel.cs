using System;
using Noodle;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.Models
{
    /// <summary>
    /// One media item of a case as the screens show it: the recorder's item, its stored copy when
    /// there is one, and the state of its download through the media download service.
    /// </summary>
    public class MediaItemModel : ViewModelBase
    {
        private readonly ConnectionSession _connectionSession;
        private IMediaDownloadService _mediaDownloadService;
        private StoredMediaItem _storedMediaItem;
        private bool _isWorking;
        private int _percentageDownloaded = -1;

        public MediaItemModel(MediaItemDTO mediaItem, CaseDTO caseItem, StoredMediaItem storedMediaItem)
            : this(mediaItem, caseItem, storedMediaItem, null)
        {
        }

        public MediaItemModel(MediaItemDTO mediaItem, CaseDTO caseItem, StoredMediaItem storedMediaItem, ConnectionSession connectionSession)
            : this(mediaItem, caseItem, storedMediaItem, connectionSession, false)
        {
        }

        /// <summary>
        /// A model built from a finished download has nothing left to download, so it does not
        /// follow the download service.
        /// </summary>
        public MediaItemModel(MediaItemDTO mediaItem, CaseDTO caseItem, StoredMediaItem storedMediaItem, ConnectionSession connectionSession, bool downloaded)
        {
            MediaItem = mediaItem;
            Case = caseItem;
            _storedMediaItem = storedMediaItem;
            _connectionSession = connectionSession;

            if (downloaded) { return; }

            _mediaDownloadService = EngineContext.Resolve<IMediaDownloadService>();
            _mediaDownloadService.DownloadStarting += OnDownloadStarting;
            _mediaDownloadService.DownloadProgressChanged += OnDownloadProgressChanged;
            _mediaDownloadService.DownloadCompleted += OnDownloadCompleted;
            _mediaDownloadService.DownloadError += OnDownloadError;
            _isWorking = !IsStored && _mediaDownloadService.IsQueued(MediaItem.Id);
        }

        public MediaItemDTO MediaItem { get; private set; }

        public CaseDTO Case { get; private set; }

        public StoredMediaItem StoredMediaItem
        {
            get { return _storedMediaItem; }
            set
            {
                _storedMediaItem = value;
                RaiseStoredChanged();
            }
        }

        public bool IsStored
        {
            get { return _storedMediaItem != null; }
        }

        /// <summary>
        /// The stored file when there is one, else the recorder's URL for the connection session.
        /// </summary>
        public string FileUrl
        {
            get
            {
                if (IsStored) { return _storedMediaItem.GetLocalLocation(); }
                return _connectionSession != null ? _connectionSession.ServiceInfo.GetMediaItemFileUrl(MediaItem.Id) : null;
            }
        }

        public string ThumbnailUrl
        {
            get
            {
                if (IsStored) { return _storedMediaItem.GetLocalThumbnailLocation(); }
                return _connectionSession != null ? _connectionSession.ServiceInfo.GetMediaItemThumbnailUrl(MediaItem.Id) : null;
            }
        }

        public string AnnotationText
        {
            get { return IsStored ? _storedMediaItem.AnnotationText : MediaItem.AnnotationText; }
        }

        /// <summary>
        /// True while the item is queued or downloading.
        /// </summary>
        public bool IsWorking
        {
            get { return _isWorking; }
        }

        /// <summary>
        /// -1 while nothing is downloading.
        /// </summary>
        public int PercentageDownloaded
        {
            get { return _percentageDownloaded; }
        }

        /// <summary>
        /// Queues the download of an item of the connected recorder that isn't stored yet.
        /// </summary>
        public void Download()
        {
            if (IsStored || _connectionSession == null || _mediaDownloadService == null) { return; }

            _isWorking = true;
            RaiseOnUIThread("IsWorking");
            _mediaDownloadService.QueueDownload(Case, MediaItem, _connectionSession.Device, _connectionSession.ServiceInfo);
        }

        public void CancelDownload()
        {
            if (_mediaDownloadService == null) { return; }

            _mediaDownloadService.CancelDownload(MediaItem.Id);
            SetIdle();
        }

        public static int CompareByIndex(MediaItemModel x, MediaItemModel y)
        {
            return x.MediaItem.Index.CompareTo(y.MediaItem.Index);
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Case, MediaItem.MediaType, MediaItem.Index);
        }

        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_mediaDownloadService != null)
            {
                _mediaDownloadService.DownloadStarting -= OnDownloadStarting;
                _mediaDownloadService.DownloadProgressChanged -= OnDownloadProgressChanged;
                _mediaDownloadService.DownloadCompleted -= OnDownloadCompleted;
                _mediaDownloadService.DownloadError -= OnDownloadError;
                _mediaDownloadService = null;
            }
        }

        private void OnDownloadStarting(object sender, EventArgs e)
        {
            var args = e as MediaDownloadStartingEventArgs;
            if (args == null || args.MediaItem.Id != MediaItem.Id) { return; }

            _isWorking = true;
            RaiseOnUIThread("IsWorking");
        }

        private void OnDownloadProgressChanged(MediaItemDTO mediaItem, int progress)
        {
            if (mediaItem.Id != MediaItem.Id) { return; }

            _percentageDownloaded = progress;
            RaiseOnUIThread("PercentageDownloaded");
        }

        private void OnDownloadCompleted(object sender, EventArgs e)
        {
            var args = e as MediaDownloadCompletedEventArgs;
            if (args == null || args.MediaItem.Id != MediaItem.Id) { return; }

            _storedMediaItem = args.StoredMediaItem;
            App.RunOnUIThreadAsync(RaiseStoredChanged);
            SetIdle();
        }

        private void OnDownloadError(object sender, EventArgs e)
        {
            var args = e as MediaDownloadErrorEventArgs;
            if (args == null || args.MediaItem.Id != MediaItem.Id) { return; }

            SetIdle();
        }

        /// <summary>
        /// The percentage is reset before IsWorking is raised, so a listener of IsWorking sees -1.
        /// </summary>
        private void SetIdle()
        {
            _percentageDownloaded = -1;
            _isWorking = false;
            RaiseOnUIThread("PercentageDownloaded");
            RaiseOnUIThread("IsWorking");
        }

        private void RaiseStoredChanged()
        {
            RaisePropertyChanged("StoredMediaItem");
            RaisePropertyChanged("IsStored");
            RaisePropertyChanged("AnnotationText");
            RaisePropertyChanged("FileUrl");
            RaisePropertyChanged("ThumbnailUrl");
        }

        /// <summary>
        /// The download service reports on its own thread, while the screens listen on the UI
        /// thread.
        /// </summary>
        private void RaiseOnUIThread(string propertyName)
        {
            App.RunOnUIThreadAsync(() => RaisePropertyChanged(propertyName));
        }
    }
}
