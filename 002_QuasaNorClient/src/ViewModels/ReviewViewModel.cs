/*
 * Shows a paged list of cases for review, read from the server through CoreClient when it is
 * available and from the stored cases service when offline. Initialize, SearchFor and LoadMore all
 * go through LoadPage, which hands each page to LoadForResponse to fill Cases and the paging
 * properties. IsLoading is set by loads and by remote deletes, and while it is set Initialize,
 * LoadMore, SearchFor and LoadPage return null. Deletes use the local store, the server or both,
 * depending on availability. An offline download completion can reload the current page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuasaNor.Api;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Network;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
	public class ReviewViewModel : ClientViewModelBase
	{
		private IStoredCasesService _storedCasesService;
		private IMediaDownloadService _mediaDownloadService;
		private string _searchText;
		/// <summary>
		/// Number of cases requested per page, both from the server and from the local store.
		/// </summary>
		public const int PageSize = 20;
		
		public ReviewViewModel(CoreClient coreClient, IStoredCasesService storedCasesService, IMediaDownloadService mediaDownloadService)
			: base(coreClient)
		{
			_storedCasesService = storedCasesService;
			_mediaDownloadService = mediaDownloadService;
			_mediaDownloadService.DownloadCompleted += MediaDownloadServiceDownloadComplete;
		}

		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			_storedCasesService = null;
			if (_mediaDownloadService!= null)
			{
				// Unsubscribing lets the download service drop its reference to this view model,
				// so the handler is not called after disposal.
				_mediaDownloadService.DownloadCompleted -= MediaDownloadServiceDownloadComplete;
				_mediaDownloadService = null;
			}
		}

	    /// <summary>
	    /// The same collection instance is kept for the view model's lifetime and is only cleared
	    /// and refilled, so views bound to Cases stay attached.
	    /// </summary>
	    private readonly ObservableCollection<CaseDTO> _cases = new ObservableCollection<CaseDTO>();

		public ObservableCollection<CaseDTO> Cases
		{
			get { return _cases; }
		}

		private bool _canLoadMore;

		private int _currentPage;

	    public int TotalNumberOfCases
	    {
		    get { return _totalNumberOfCases; }
			private set
			{
				if (_totalNumberOfCases == value) return;
			    _totalNumberOfCases = value;
			    RaisePropertyChanged();
			}
	    }

		private int _totalNumberOfPages;
		private int _totalNumberOfCases;

	    public int TotalNumberOfPages
		{
			get { return _totalNumberOfPages; }
			private set
			{
				if (_totalNumberOfPages == value) return;
				_totalNumberOfPages = value;
				RaisePropertyChanged();
			}
		}

		public int CurrentPage
		{
			get { return _currentPage; }
			private set
			{
				if (_currentPage == value) return;
				_currentPage = value;
				RaisePropertyChanged();
			}
		}

		public bool CanLoadMore
		{
			get { return _canLoadMore; }
			private set
			{
				if (_canLoadMore == value) return;
				_canLoadMore = value;
				RaisePropertyChanged();
			}
		}

		private string _deleteErrorMessage;

		public string DeleteErrorMessage
		{
			get { return _deleteErrorMessage; }
			set 
			{
				_deleteErrorMessage = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Returns null instead of a task when a load is already running, so callers must check
		/// before awaiting. The search filter is reset before page 1 is loaded.
		/// </summary>
		public Task Initialize()
		{
			if (IsLoading) return null;
			_searchText = null;
			return LoadPage(false, 1);
		}

		/// <summary>
		/// Appends the next page only when the last response reported more pages; otherwise it
		/// returns null.
		/// </summary>
		public Task LoadMore()
		{
			if (IsLoading) return null;
			return CanLoadMore
					   ? LoadPage(true, (CurrentPage + 1))
					   : null;
		}

		public Task SearchFor(string searchText)
		{
			if (IsLoading) return null;
			_searchText = searchText;
			return LoadPage(false, 1);
		}

		/// <summary>
		/// Offline, only the stored copy is removed; online, only the server delete is sent.
		/// </summary>
		public void Delete(string caseId)
		{
			if (!CoreClient.IsAvailable)
			{
				DeleteLocally(caseId);
				return;
			}

			DeleteRemotely(caseId);
		}

		/// <summary>
		/// This deletes the cases locally that is stored when the application is running in offline mode
		/// </summary>
		/// <param name="caseId"></param>
		public void DeleteLocally(string caseId)
		{
			var foundInCases = Cases.SingleOrDefault(x => x.Id == caseId);
			if (foundInCases == null)
			{
				return;
			}

			var foundStored = _storedCasesService.GetStoredCaseByCaseId(caseId);
			if (foundStored == null)
			{
				return;
			}

			_storedCasesService.DeleteCase(foundStored.Id);

			if (!CoreClient.IsAvailable)
			{
				Cases.Remove(foundInCases);	
			}
			
		}

		/// <summary>
		/// This deletes the cases remotely that is stored in the api when the application is running in online mode
		/// </summary>
		/// <param name="caseId"></param>
		public void DeleteRemotely(string caseId)
		{
			if(!CoreClient.IsAvailable)
			{
				return;
			}

			var caseItem = Cases.SingleOrDefault(x => x.Id == caseId);
			if (caseItem == null)
			{
				return;
			}

			// IsLoading blocks new loads until the server callback clears it. The case leaves the
			// list only if the server reports it deleted.
			IsLoading = true;

			CoreClient.DeleteCase(
				caseItem.Id,
				response =>
				{
					if (response.WasCaseDeleted)
					{
						Cases.Remove(caseItem);
					}

					IsLoading = false;
				},
				TryHandleRequestException);
		}

		/// <summary>
		/// The stored copy is removed whenever one exists. Offline, the list entry goes at once;
		/// online, it stays until the server confirms, and a refusal sets DeleteErrorMessage to the
		/// translated text.
		/// </summary>
		public void DeleteLocallyAndRemotely(string caseId)
		{
			CaseDTO caseItem = Cases.SingleOrDefault(x => x.Id == caseId);
			if (caseItem == null)
			{
				return;
			}

			var foundStored = _storedCasesService.GetStoredCaseByCaseId(caseId);
			if (foundStored != null)
			{
				_storedCasesService.DeleteCase(foundStored.Id);

				if (!CoreClient.IsAvailable)
				{
					Cases.Remove(caseItem);
				}
			}

			if (CoreClient.IsAvailable)
			{
				IsLoading = true;

				CoreClient.DeleteCase(
					caseItem.Id,
					response =>
					{
						if (response.WasCaseDeleted)
						{
							Cases.Remove(caseItem);
						}

						if (!response.WasCaseDeleted)
						{
							DeleteErrorMessage = "Case.DeleteError".Translate();
						}

						IsLoading = false;
					},
					TryHandleRequestException);
			}
		}

		/// <summary>
		/// Page numbers are 1-based here and 0-based in requests, so page 3 is sent as PageIndex 2.
		/// The offline branch loads synchronously and still returns null.
		/// </summary>
		private Task LoadPage(bool isAppending, int pageNumber)
		{
			if (IsLoading)
			{
				return null;
			}

			IsLoading = true;
			CurrentPage = pageNumber;

			if (!CoreClient.IsAvailable)
			{
				var cases = _storedCasesService.GetStoredCases(
					new GetAllCasesRequest
					{
						SearchText = _searchText,
						SortBy = CasesSortByDTO.Latest,
						PageIndex = CurrentPage - 1,
						PageSize = PageSize
					},
					null);

				// Wraps the stored page in the same response shape the server returns, so
				// LoadForResponse handles both sources alike.
				var response = new GetAllCasesResponse
				{
					Cases = cases.ToList().Select(x => x.ToCase()).ToList(),
					TotalPages = cases.TotalPages,
					TotalCount = cases.TotalCount,
					PageIndex = cases.PageIndex,
					PageSize = cases.PageSize
				};

				LoadForResponse(response, isAppending);
				return null;
			}

			return CoreClient.GetReviewCases(
				response => LoadForResponse(response, isAppending),
				TryHandleRequestException,
				_searchText,
				CurrentPage - 1,
				PageSize);
		}

		private void LoadForResponse(GetAllCasesResponse response, bool isAppending)
		{
			TotalNumberOfCases = response.TotalCount;
			TotalNumberOfPages = response.TotalPages;
			// CurrentPage is taken back from the response. For example, PageIndex 1 with
			// TotalPages 3 gives CurrentPage 2 and CanLoadMore true. PageIndex 2 gives 3 and
			// false. A result with 0 pages gives 1 < 0, which is false.
			CurrentPage = response.PageIndex + 1;
			CanLoadMore = CurrentPage < TotalNumberOfPages;
			// A fresh load or search replaces the list, while LoadMore appends to it.
			if (isAppending == false)
			{
				Cases.Clear();
			}

			foreach (var caseItem in response.Cases)
			{
				Cases.Add(caseItem);
			}

			IsLoading = false;
		}

		public void MediaDownloadServiceDownloadComplete(object sender, EventArgs e)
		{
			// Acts only offline. A finished download for a case not yet listed, with no load
			// running, reloads the current page on the UI thread. Because the reload does not
			// append, the list then holds only that page's cases.
			if (!CoreClient.IsAvailable)
			{
				// Offline - so check and refresh view
				var args = (MediaDownloadCompletedEventArgs)e;
				if (args == null)
				{
					return;
				}

				var caseExists = Cases.Any(x => x.Id == args.Case.Id);
				if (!caseExists && !IsLoading)
				{
					App.RunOnUIThreadAsync(() =>
					{
						LoadPage(false, CurrentPage);
					});

					return;
				}
			}
		}
	}
}
