/*
 * List screen state for stored annotations, loaded from the local store or first synced from the
 * connected device. It keeps the full list, a text-sorted subset whose Tag matches CurrentTag, and
 * a sorted list of distinct tags, and raises AnnotationsUpdated after each change. A load
 * requested while IsLoading is set is ignored. ConnectClientTo enables device download only when
 * the core client reports itself available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
    public class AnnotationsViewModel : ClientViewModelBase
	{
        #region Private Properties
        private bool _canDownloadFromDevice;
        private readonly IStoredAnnotationsService _storedAnnotationsService;
        private List<string> _annotationTags = new List<string>();
        #endregion

        #region Constructor
        public AnnotationsViewModel(IStoredAnnotationsService storedAnnotationsService, CoreClient coreClient) 
            : base(coreClient)
		{
            _storedAnnotationsService = storedAnnotationsService;
		}
        #endregion

        #region Properties
        public List<StoredAnnotation> AllAnnotations { get; set; } = new List<StoredAnnotation>();
        public List<StoredAnnotation> SortedAnnotations { get; set; } = new List<StoredAnnotation>();
	    public List<string> AnnotationTags => _annotationTags;
	    public string CurrentTag { get; set; }

        public bool CanDownloadFromDevice
		{
			get
			{
				return _canDownloadFromDevice;
			}

			set
			{
				_canDownloadFromDevice = value;

				RaisePropertyChanged("CanDownloadFromDevice");
			}
		}
        #endregion

        #region Events
        public event EventHandler AnnotationsUpdated = delegate {};
        #endregion

        #region Methods
        /// <summary>
        /// Rebuilds on a background task, so AnnotationsUpdated is raised off the calling thread.
        /// The continuation clears IsLoading whether or not the work threw.
        /// </summary>
        public void Load()
        {
            if (IsLoading)
                return;

            IsLoading = true;

            Task.Factory.StartNew(() => {

                AllAnnotations.Clear();
                SortedAnnotations.Clear();
                AnnotationTags.Clear();

                AllAnnotations = _storedAnnotationsService.GetAllAnnotations();
                // Tag equality is exact, so a null CurrentTag selects only annotations without a
                // tag.
                SortedAnnotations.AddRange(AllAnnotations.Where(x => x.Tag == CurrentTag));
                SortedAnnotations.Sort(StoredAnnotation.CompareByText);

                // Collects each distinct tag once. With tags A, null, A and B this yields A, null,
                // B, which the sort turns into null, A, B.
                foreach (var item in AllAnnotations) 
                {
                    if (!AnnotationTags.Contains(item.Tag)) 
                    {
                        AnnotationTags.Add(item.Tag);
                    }
                }
                AnnotationTags.Sort();

                AnnotationsUpdated(this, EventArgs.Empty);

            }).ContinueWith(task => IsLoading = false);
        }

        public void LoadFromDevice()
        {
            if (IsLoading || !CanDownloadFromDevice)
                return;
            
            IsLoading = true;

            // Passes null for the first two arguments, then two callbacks. The success callback
            // syncs a non-null list into the store and rebuilds the same lists as Load from the
            // store. The error callback clears IsLoading and hands the exception to
            // TryHandleRequestException.
            CoreClient.GetAnnotations(null, null, list =>
            {
                if (list != null)
                    _storedAnnotationsService.SyncAnnotations(list);
	            AllAnnotations.Clear();
	            SortedAnnotations.Clear();
	            AnnotationTags.Clear();
	            AllAnnotations = _storedAnnotationsService.GetAllAnnotations();
	            SortedAnnotations.AddRange(AllAnnotations.Where(x => x.Tag == CurrentTag));
	            SortedAnnotations.Sort(StoredAnnotation.CompareByText);
	            foreach (var item in AllAnnotations)
	            {
		            if (!AnnotationTags.Contains(item.Tag))
		            {
			            AnnotationTags.Add(item.Tag);
		            }
	            }
	            AnnotationTags.Sort();

	            AnnotationsUpdated(this, EventArgs.Empty);
	            // Cleared only after listeners have been notified of the rebuilt lists.
	            IsLoading = false;
            }, exception =>
            {
                IsLoading = false;
                TryHandleRequestException(exception);
            });
        }

        public void DeleteAnnotation(StoredAnnotation annotation)
        {
            _storedAnnotationsService.DeleteAnnotationById(annotation.Id);

            // SingleOrDefault assumes at most one entry per Id in each list; a missing entry is
            // simply skipped.
            var matchingAll = AllAnnotations.SingleOrDefault(x => x.Id == annotation.Id);
            if (matchingAll != null)
                AllAnnotations.Remove(matchingAll);

            var matchingSorted = SortedAnnotations.SingleOrDefault(x => x.Id == annotation.Id);
            if (matchingSorted != null)
                SortedAnnotations.Remove(matchingSorted);

            AnnotationsUpdated(this, EventArgs.Empty);
        }
        #endregion

        #region Methods (Overrides)
        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (AllAnnotations != null) {
                AllAnnotations.Clear();
                AllAnnotations = null;
            }

            if (SortedAnnotations != null) {
                SortedAnnotations.Clear();
                SortedAnnotations = null;
            }

            if (_annotationTags != null) {
                _annotationTags.Clear();
                _annotationTags = null;
            }

            // Dropping the event's delegate releases all subscribers.
            AnnotationsUpdated = null;
        }

        /// <summary>
        /// After the base connects, device download is offered only when CoreClient.IsAvailable is
        /// true; LoadFromDevice returns early otherwise.
        /// </summary>
        public override void ConnectClientTo(ConnectionSession connectionSession)
        {
            base.ConnectClientTo(connectionSession);

            CanDownloadFromDevice = CoreClient.IsAvailable;
        }
        #endregion
    }
}
