/*
 * Keeps the list of media items for one case, optionally limited to images or videos. The list is
 * filled from the connected device through CoreClient, or from locally stored copies when the
 * device is unavailable. ForCase picks the case and filter, and Initialize then loads the list.
 * While CheckForNewItems is on, a five-second timer compares the case's still and video counts
 * with the list and, when they differ, refetches and merges the items. Download and USB completion
 * events add items while offline. The delete and copy methods change both the list and local
 * storage, and each raises MediaItemsUpdated so views can refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Domain;
using QuasaNor.Client.FileSystem;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;
using QuasaNor.Client.USB;

namespace QuasaNor.Client.ViewModels
{
    public class MediaItemsViewModel : ClientViewModelBase
    {
        private IStoredCasesService _storedCasesService;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event EventHandler MediaItemsUpdated = (e, o) => { };
        public event EventHandler NewMediaItemsChecking = (e, o) => { };
        public event EventHandler NewMediaItemsChecked = (e, o) => { };
        public event EventHandler DownloadCompleted = (e, o) => { };

        private CaseDTO _caseItem;
        /// <summary>
        /// Null means no filter: both images and videos are listed and counted.
        /// </summary>
        private MediaTypeEnumDTO? _mediaType;

        /// <summary>
        /// Kept in MediaItemModel.CompareByIndex order by re-sorting after each single insert.
        /// </summary>
        private List<MediaItemModel> _mediaItems = new List<MediaItemModel>();

        /// <summary>
        /// Ticks every 5000 ms on a timer thread, and only while the CheckForNewItems setter has
        /// started it.
        /// </summary>
        private System.Timers.Timer _checkForMediaItemsTimer;

        public MediaItemsViewModel(CoreClient client, IStoredCasesService storedCasesService, IMediaDownloadService mediaDownloadService, IFileSystem fileSystem, IUSBChunkProcessor usbProcessor) : base(client)
        {
            _usbProcessor = usbProcessor;
            // The USB processor and the download service both route to one handler, which ignores
            // any args that are not MediaDownloadCompletedEventArgs.
            _usbProcessor.MediaItemCreated += MediaDownloadServiceDownloadComplete;
            _fileSystem = fileSystem;

            _storedCasesService = storedCasesService;

            _checkForMediaItemsTimer = new System.Timers.Timer();
            _checkForMediaItemsTimer.Elapsed += CheckForNewMediaItems;
            _checkForMediaItemsTimer.Interval = 5000;

            _mediaDownloadService = mediaDownloadService;
            _mediaDownloadService.DownloadCompleted += MediaDownloadServiceDownloadComplete;
        }

        public bool IsCheckingForNewItems => _isCheckingForNewItems;
        public CaseDTO Case => _caseItem;
        public List<MediaItemModel> MediaItems => _mediaItems;

        /// <summary>
        /// Forwards every valid completion to DownloadCompleted listeners. It adds to the list only
        /// while the device is unavailable; when online, items come from Initialize and the polling
        /// fetch instead.
        /// </summary>
        public void MediaDownloadServiceDownloadComplete(object sender, EventArgs e)
        {
            var args = e as MediaDownloadCompletedEventArgs;

            if (args == null)
            {
                return;
            }


            DownloadCompleted(this, args);
            
            if (!CoreClient.IsAvailable)
            {
                // An item is added only if it passes the filter, belongs to the current case and
                // has an Id not yet listed, so a repeated event for the same item adds nothing.
                // _caseItem must already be set by ForCase, or _caseItem.Id throws.
                if ((_mediaType == null || _mediaType == args.MediaItem.MediaType) && args.Case.Id == _caseItem.Id && _mediaItems.All(x => x.MediaItem.Id != args.MediaItem.Id))
                {
                    _mediaItems.Add(new MediaItemModel(args.MediaItem, _caseItem, args.StoredMediaItem, null, true));
                    _mediaItems.Sort(MediaItemModel.CompareByIndex);
                    // Only this path marshals MediaItemsUpdated to the UI thread; the other raises
                    // happen on the caller's thread.
                    App.RunOnUIThreadAsync(() =>
                    {
                        MediaItemsUpdated(this, EventArgs.Empty);
                    });
                }
            }
        }

        /// <summary>
        /// Stops ticks from overlapping, since one check can block for up to 20 seconds while ticks
        /// arrive every 5.
        /// </summary>
        bool _isCheckingForNewItems;
        CancellationTokenSource _checkForNewItemsTokenSource;
        private IMediaDownloadService _mediaDownloadService;

        /// <summary>
        /// Runs on the timer thread and blocks it, waiting up to 10 s for the case request and up
        /// to 10 s more for the item request. The early returns skip the tick while a check is
        /// running, while polling is off, while offline, or before a case is set.
        /// </summary>
        void CheckForNewMediaItems(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            if(_isCheckingForNewItems)
            {
                return;
            }

            if (!CheckForNewItems)
            {
                return;
            }

            if (!CoreClient.IsAvailable)
            {
                return;
            }

            if (_caseItem == null)
            {
                return;
            }

            NewMediaItemsChecking(this, EventArgs.Empty);

            _checkForNewItemsTokenSource = new CancellationTokenSource();
            _isCheckingForNewItems = true;
            Task getMediaItemsTask = null;

            // The callback checks the flag and the case Id again, because polling may stop or
            // ForCase may switch cases while the request is in flight.
            var getCaseTask = CoreClient.GetCaseById(_caseItem.Id, (response) =>
            {
                if (!CheckForNewItems)
                {
                    return;
                }

                if (response.Case == null || _caseItem == null)
                {
                    return;
                }

                if (response.Case.Id != _caseItem.Id)
                {
                    return;
                }

                bool itemcountChanged = false;

                // Example: with the Image filter and NumberOfStills 12 against 11 listed items, a
                // fetch follows. With no filter, 12 stills plus 3 videos is compared with the list
                // count of 15. An add and a remove between ticks that leave the count unchanged
                // trigger no fetch.
                switch (_mediaType)
                {
                    case MediaTypeEnumDTO.Image:
                        {
                            itemcountChanged = response.Case.NumberOfStills != _mediaItems.Count;
                            break;
                        }
                    case MediaTypeEnumDTO.Video:
                        {
                            itemcountChanged = response.Case.NumberOfVideos != _mediaItems.Count;
                            break;
                        }
                    default:
                        {
                            itemcountChanged = response.Case.NumberOfStills + response.Case.NumberOfVideos != _mediaItems.Count;
                            break;
                        }
                }

				if (itemcountChanged && CheckForNewItems && CoreClient.IsAvailable)
                {
                    // This is assigned inside the callback and read after the case wait below, so
                    // the wait below only happens if this callback has run by then.
                    getMediaItemsTask = CoreClient.GetMediaItemsForCase(_caseItem.Id, _mediaType, (newMediaItems) =>
                    {
                        if (!CheckForNewItems)
                        {
                            return;
                        }

                        var changed = false;

                        // Adds only Ids not already listed, keeping the existing models and their
                        // download state.
                        foreach (var newMediaItem in newMediaItems)
                        {
                            if (_mediaItems.All(x => x.MediaItem.Id != newMediaItem.Id))
                            {
                                _mediaItems.Add(new MediaItemModel(newMediaItem, _caseItem, null, CoreClient.ConnectionSession));
                                _mediaItems.Sort(MediaItemModel.CompareByIndex);
                                changed = true;
                            }
                        }

                        // Any listed item whose Id the device no longer returns is dropped, so the
                        // list mirrors the device after a fetch.
                        var toBeRemovedItems = _mediaItems.Where(potentiallyOldMediaItem => newMediaItems.All(x => x.Id != potentiallyOldMediaItem.MediaItem.Id)).ToList();

                        changed = changed || toBeRemovedItems.Any();

                        foreach (var toBeRemovedItem in toBeRemovedItems)
                        {
                            _mediaItems.Remove(toBeRemovedItem);
                        }

                        if (changed)
                        {
                            MediaItemsUpdated(this, EventArgs.Empty);
                        }
                    }, (exception) =>
                    {
                        // A RequestException ends this poll quietly and the next tick tries again.
                        // Any other exception is rethrown.
                        if (exception is RequestException)
                        {
                            return;
                        }

                        throw exception;
                    }, _checkForNewItemsTokenSource.Token);
                }
            }, (exception) =>
            {
                if (exception is RequestException)
                {
                    return;
                }

                throw exception;
            }, _checkForNewItemsTokenSource.Token);

            // On timeout, the shared token cancels the case request and any item request started
            // with it.
            if (!getCaseTask.Wait(new TimeSpan(0, 0, 10)))
            {
                _checkForNewItemsTokenSource.Cancel();
            }

            if (getMediaItemsTask != null)
            {
                if (!getMediaItemsTask.Wait(new TimeSpan(0, 0, 10)))
                {
                    _checkForNewItemsTokenSource.Cancel();
                }
            }

            // Cleared only after both waits, so the next tick can start a fresh check.
            _isCheckingForNewItems = false;

            NewMediaItemsChecked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only items with a stored copy are affected. Offline, such an item exists only as that
        /// copy, so it leaves the list. Online, it stays as a device item with its StoredMediaItem
        /// cleared.
        /// </summary>
        public void DeleteMediaItemsLocally(List<MediaItemModel> mediaItems)
        {


            var storedItems = mediaItems.Where(x => x.IsStored).ToList();

            foreach (var storedItem in storedItems)
            {
                _storedCasesService.DeleteStoredMediaItem(storedItem.StoredMediaItem.Id);
            }

            if (!CoreClient.IsAvailable)
            {
                foreach (var storedItem in storedItems)
                {
                    _mediaItems.Remove(storedItem);
                }
            }
            else
            {
                foreach (var storedItem in storedItems)
                {
                    storedItem.StoredMediaItem = null;
                }
            }

            MediaItemsUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Throws at once when offline. Downloads are cancelled first, so none of these items
        /// finishes downloading during the delete. Stored copies and list entries are removed only
        /// in the success callback, and failures go to TryHandleRequestException.
        /// </summary>
        public Task DeleteMediaItems(List<MediaItemModel> mediaItems)
        {
            if (!CoreClient.IsAvailable)
            {
                throw new Exception("You cannot delete items remotely when you are not connected to a device.");
            }

            foreach (var mediaItem in mediaItems)
            {
                mediaItem.CancelDownload();
            }

            return CoreClient.DeleteMediaItems(mediaItems.Select(x => x.MediaItem.Id).ToList(), (response) =>
            {
                foreach (var mediaItem in mediaItems.Where(x => x.StoredMediaItem != null))
                {
                    _storedCasesService.DeleteStoredMediaItem(mediaItem.StoredMediaItem.Id);
                }

                foreach (var mediaItem in mediaItems)
                {
                    // MediaItems returns the same list instance as _mediaItems.
                    MediaItems.Remove(mediaItem);
                }

                MediaItemsUpdated(this, EventArgs.Empty);
            }, TryHandleRequestException);
        }

        /// <summary>
        /// Stops polling, disposes each model and unsubscribes from both services, so they no
        /// longer call into this instance.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            _checkForNewItems = false;

            if(_checkForMediaItemsTimer != null)
            {
                _checkForMediaItemsTimer.Stop();
                _checkForMediaItemsTimer.Elapsed -= CheckForNewMediaItems;
                _checkForMediaItemsTimer.Dispose();
                _checkForMediaItemsTimer = null;
            }

            if(_mediaItems != null)
            {
                foreach (var mediaItem in _mediaItems)
                {
                    mediaItem.Dispose();
                }

                _mediaItems.Clear();
                _mediaItems = null;
            }

            if (_mediaDownloadService != null)
            {
                _mediaDownloadService.DownloadCompleted -= MediaDownloadServiceDownloadComplete;
                _mediaDownloadService = null;
            }

            if(_usbProcessor != null)
            {
                _usbProcessor.MediaItemCreated -= MediaDownloadServiceDownloadComplete;
                _usbProcessor = null;
            }

            MediaItemsUpdated = null;

            _storedCasesService = null;

        }

        /// <summary>
        /// Only resets state. The list is emptied and views are told, and Initialize must be called
        /// to load the new case.
        /// </summary>
        public void ForCase(CaseDTO caseItem, MediaTypeEnumDTO? mediaType = null)
        {
            _caseItem = caseItem;
            _mediaType = mediaType;

            _mediaItems.Clear();

            MediaItemsUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns null rather than a Task when a load is already running or when offline, so
        /// callers must check for null before awaiting. Offline, stored items are ordered by Index.
        /// Online, each device item is paired with its stored copy by MediaItemId, and
        /// SingleOrDefault throws if two stored copies share one Id.
        /// </summary>
        public Task Initialize()
        {
            if (IsLoading)
            {
                return null;
            }

            IsLoading = true;

            _mediaItems.Clear();

            MediaItemsUpdated(this, EventArgs.Empty);

            if (!CoreClient.IsAvailable)
            {
                var orderedMediaItems = _storedCasesService.GetStoredMediaItemsForCase(_caseItem.Id, _mediaType).Select(x => x.ToMediaItemModel(_caseItem)).OrderBy(x => x.MediaItem.Index);

                _mediaItems.AddRange(orderedMediaItems);
                MediaItemsUpdated(this, EventArgs.Empty);
                IsLoading = false;
                return null;
            }

            return CoreClient.GetMediaItemsForCase(_caseItem.Id, _mediaType, (mediaItems) =>
            {
                var storedMediaItems = _storedCasesService.GetStoredMediaItemsIn(mediaItems.Select(x => x.Id).ToArray());

                _mediaItems.AddRange(mediaItems.Select(x => new MediaItemModel(x, _caseItem, storedMediaItems.SingleOrDefault(y => y.MediaItemId == x.Id), CoreClient.ConnectionSession)));
                MediaItemsUpdated(this, EventArgs.Empty);
                IsLoading = false;
            }, TryHandleRequestException);
        }

        bool _checkForNewItems;
        /// <summary>
        /// Setting true starts the timer, and the first check runs about 5 s later. Setting false
        /// stops further ticks, and in-flight callbacks then bail out on this flag.
        /// </summary>
        public bool CheckForNewItems
        {
            get => _checkForNewItems;
            set
            {
                _checkForNewItems = value;
                if (_checkForNewItems)
                {
                    _checkForMediaItemsTimer.Start();
                    return;
                }
                _checkForMediaItemsTimer.Stop();
            }
        }

        private IUSBChunkProcessor _usbProcessor;
        private IFileSystem _fileSystem;

        /// <summary>
        /// Example: "/media/img.jpg" becomes "/media/img-&lt;new guid&gt;.jpg". The new GUID gives
        /// a different path on every call, so an existing file is not reused.
        /// </summary>
        public string GetLocationForSavingNewStoredMediaItem(string currentFileName)
        {
            var fileName = Guid.NewGuid().ToString();

            var directory = Path.GetDirectoryName(currentFileName);
            var withoutExtension = Path.GetFileNameWithoutExtension(currentFileName);
            var extension = Path.GetExtension(currentFileName);

            return Path.Combine(directory, withoutExtension + "-" + fileName + extension);
        }

        /// <summary>
        /// Example: "/media/img.jpg" becomes "/media/img-thumbnail.jpg". Unlike the method above,
        /// the same input always gives the same path.
        /// </summary>
        public string GetThumbnailLocationForSavingNewStoredMediaItem(string currentPath)
        {
            var directory = Path.GetDirectoryName(currentPath);
            var withoutExtension = Path.GetFileNameWithoutExtension(currentPath);
            var extension = Path.GetExtension(currentPath);

            return Path.Combine(directory, withoutExtension + "-" + "thumbnail" + extension);
        }

        /// <summary>
        /// Copies the case, type, index and annotation from the model's stored item, so
        /// model.StoredMediaItem must not be null. The new copy keeps the same Index, so sorting
        /// places it by index alongside its source.
        /// </summary>
        public void CreateNewStoredMediaItem(string pathOfNewImage, MediaItemModel model)
        {
            var newStoredMediaItem = new StoredMediaItem
            {
                AnnotationText = model.StoredMediaItem.AnnotationText,
                CaseId = model.StoredMediaItem.CaseId,
                MediaType = model.StoredMediaItem.MediaType,
                Index = model.StoredMediaItem.Index,
                LocalFileLocation = pathOfNewImage,
                StoredCaseId = model.StoredMediaItem.StoredCaseId
            };

            _storedCasesService.InsertStoredMediaItem(newStoredMediaItem);


            var newModel = newStoredMediaItem.ToMediaItemModel(_caseItem);

            _mediaItems.Add(newModel);

            _mediaItems.Sort(MediaItemModel.CompareByIndex);

            MediaItemsUpdated(this, EventArgs.Empty);
        }
    }
}
