/*
 * Keeps a local database copy of API cases and their stored media items, and answers paged,
 * filtered queries over it. Every database access goes through the database service's
 * RunLockedActionOnConnection; results are written to locals inside the callback and returned
 * after it. Syncing inserts or updates a case by its CaseId, blanking patient-identifying fields
 * when the StripPatientData setting is on. Deleting cases or media items also removes the media
 * and thumbnail files on disk through DeleteContent. Media item update and delete-by-id also
 * serialize on a private lock object, on top of the database lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client.Data;
using QuasaNor.Client.Domain;
using QuasaNor.Client.FileSystem;
using Android.Runtime;
using Noodle;

namespace QuasaNor.Client.Services
{
    /// <summary>
    /// Tells the Xamarin.Android linker to keep every member of this class, so members that are
    /// reached only through the interface or dependency injection are not trimmed away.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StoredCasesService : IStoredCasesService
    {
        private readonly IDatabaseService _databaseService;
        private IFileSystem _fileSystem;
        private ISettingsService _settingsService;
        /// <summary>
        /// Taken only by UpdateStoredMediaItem and DeleteStoredMediaItem(int). Insert and the
        /// object overload of DeleteStoredMediaItem rely on the database lock alone.
        /// </summary>
        private readonly object _isUpdatingOrDeletingLock = new object();

        public StoredCasesService(IDatabaseService databaseService,
            IFileSystem fileSystem, ISettingsService settingsService)
        {
            _settingsService = settingsService;

            _fileSystem = fileSystem;

         
            _databaseService = databaseService;
        }

        /// <summary>
        /// The list is copied with ToList before the task starts, so later changes to the caller's
        /// list do not affect the loop. Because the copy is made at call time, a null list throws
        /// straight away and not inside the task. Each case is synced in its own locked action, and
        /// the first exception stops the remaining cases and faults the returned task.
        /// </summary>
        public Task SyncCases(List<CaseDTO> cases,
            StoredDevice storedDevice)
        {
            return Task.Factory.StartNew(state =>
            {
                var list = (state as List<CaseDTO>);

                foreach (var r in list)
                {
                    SyncCase(r, storedDevice);
                }
            }, cases.ToList());
        }

        /// <summary>
        /// Looks up the row by the API's CaseId, or creates one if none exists, then copies fields
        /// and saves it. SingleOrDefault throws if more than one row shares the CaseId. Passing no
        /// device stores device id 0.
        /// </summary>
        public StoredCase SyncCase(
            CaseDTO caseItem,
            StoredDevice storedDevice = null)
        {
            StoredCase storedCase = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                storedCase = connection
                    .Table<StoredCase>()
                    .SingleOrDefault(x => x.CaseId == caseItem.Id);

                if (storedCase == null)
                {
                    storedCase = new StoredCase { CaseId = caseItem.Id };
                }

                // The setting defaults to false, so patient data is kept unless stripping is
                // turned on. When it is on, identifying fields are set to null even on an existing
                // row, erasing data from earlier syncs. Only DateCreated, IsOpen, the device id
                // and the last start and close times are kept.
                if (!_settingsService.Get("StripPatientData", false))
                {
                    storedCase.FirstName = caseItem.FirstName;
                    storedCase.LastName = caseItem.LastName;
                    storedCase.PatientId = caseItem.PatientId;
                    storedCase.StudyDate = caseItem.StudyDate;
                    storedCase.Sex = caseItem.Sex;
                    storedCase.DateCreated = caseItem.DateCreated;
                    storedCase.IsOpen = caseItem.IsOpen;
                    storedCase.StoredDeviceId = storedDevice?.Id ?? 0;
                    storedCase.AccessionNumber = caseItem.AccessionNumber;
                    storedCase.BirthDate = caseItem.BirthDate;
                    storedCase.RefPhysician = caseItem.RefPhysician;
                    storedCase.SchPhysician = caseItem.SchPhysician;
                    storedCase.PerformingPhysician = caseItem.PerformingPhysician;
                    storedCase.ProdId = caseItem.ProdId;
                    storedCase.ProdDescription = caseItem.ProdDescription;
                    storedCase.Modality = caseItem.Modality;
                    storedCase.Facility = caseItem.Facility;
                    storedCase.Notes = caseItem.Notes;
                    storedCase.LastStartedOn = caseItem.LastStartedOn;
                    storedCase.LastClosedOn = caseItem.LastClosedOn;
                }
                else
                {
                    storedCase.FirstName = null;
                    storedCase.LastName = null;
                    storedCase.PatientId = null;
                    storedCase.StudyDate = null;
                    storedCase.Sex = null;
                    storedCase.DateCreated = caseItem.DateCreated;
                    storedCase.IsOpen = caseItem.IsOpen;
                    storedCase.StoredDeviceId = storedDevice?.Id ?? 0;
                    storedCase.AccessionNumber = null;
                    storedCase.BirthDate = null;
                    storedCase.RefPhysician = null;
                    storedCase.SchPhysician = null;
                    storedCase.PerformingPhysician = null;
                    storedCase.ProdId = null;
                    storedCase.ProdDescription = null;
                    storedCase.Modality = null;
                    storedCase.Facility = null;
                    storedCase.Notes = null;
                    storedCase.LastStartedOn = caseItem.LastStartedOn;
                    storedCase.LastClosedOn = caseItem.LastClosedOn;
                }

                // A row loaded from the table has a positive Id and is updated. A case newly built
                // above is expected to have no positive Id and is inserted.
                if (storedCase.Id > 0)
                {
                    connection.Update(storedCase, typeof(StoredCase));
                    return;
                }
                connection.Insert(storedCase, typeof(StoredCase));
            });

            return storedCase;
        }

        /// <summary>
        /// A null device searches cases from all devices. A null request returns every matching row
        /// unsorted as a single page: index 0, page size int.MaxValue, total equal to the row
        /// count.
        /// </summary>
        public PagedList<StoredCase> GetStoredCases(GetAllCasesRequest request, StoredDevice storedDevice)
        {
            PagedList<StoredCase> storedCases = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                var casesTableQuery = storedDevice != null
                    ? connection
                        .Table<StoredCase>()
                        .Where(x => x.StoredDeviceId == storedDevice.Id)
                    : connection.Table<StoredCase>();

                if (request == null)
                {
                    var l = casesTableQuery.ToList();

                    storedCases = new PagedList<StoredCase>(l, 0, int.MaxValue,
                        l.Count);
                    return;
                }

                // Any sort value other than Newest, including the default, sorts ascending by
                // StudyDateSorted.
                var casesTableQuerySorted = request.SortBy != CasesSortByDTO.Newest
                    ? casesTableQuery.OrderBy(x => x.StudyDateSorted)
                    : casesTableQuery.OrderByDescending(x => x.StudyDateSorted);

                // Searches for substring matches in first name, last name or patient id. These
                // filters are added after the sort, and the sort order still applies to the
                // filtered rows.
                if (!string.IsNullOrEmpty(request.SearchText))
                {
                    var searchText = request.SearchText;

                    casesTableQuerySorted = casesTableQuerySorted
                        .Where(x => x.FirstName.Contains(searchText) ||
                                    x.LastName.Contains(searchText) ||
                                    x.PatientId.Contains(searchText));
                }
                // Both exclude flags can be set together, and then no case can match.
                if (request.ExcludeClosed)
                {
                    casesTableQuerySorted = casesTableQuerySorted
                        .Where(x => x.IsOpen == true);
                }
                if (request.ExcludeOpen)
                {
                    casesTableQuerySorted = casesTableQuerySorted
                        .Where(x => x.IsOpen == false);
                }

                // The total is counted after filtering but before paging, so it covers every
                // matching row. For example, with 45 matches, PageSize 20 and PageIndex 2, the
                // query skips 40 rows, takes 5, and reports a total of 45.
                var count = casesTableQuerySorted.Count();

                var casesTableQueryPaged = casesTableQuerySorted
                    .Skip(request.PageIndex * request.PageSize)
                    .Take(request.PageSize);

                storedCases = new PagedList<StoredCase>(casesTableQueryPaged, request.PageIndex,
                    request.PageSize, count);
            });

            return storedCases;
        }

        /// <summary>
        /// Reads all media rows before deleting them, so their files can still be removed
        /// afterwards. Both tables are cleared in one locked action. The return value counts only
        /// deleted cases, not media items.
        /// </summary>
        public int DeleteAllCases()
        {
            int numberOfCasesDeleted = 0;

            List<StoredMediaItem> mediaItems = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                numberOfCasesDeleted = connection.DeleteAll<StoredCase>();

                mediaItems = connection.Table<StoredMediaItem>().ToList();

                connection.DeleteAll<StoredMediaItem>();
            });


            // Files are deleted after the database lock is released. If a file delete throws, the
            // rows are already gone and later files are left on disk.
            foreach (var mediaItem in mediaItems)
            {
                DeleteContent(mediaItem);
            }

            return numberOfCasesDeleted;
        }

        /// <summary>
        /// Deletes the case row by primary key, then finds its media by StoredCaseId and deletes
        /// each item's files and row. The media loop runs even when no case row was deleted, and
        /// the return value counts only case rows.
        /// </summary>
        public int DeleteCase(int storedCaseId)
        {
            var numberOfCasesDeleted = 0;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                numberOfCasesDeleted = connection.Delete(storedCaseId, typeof(StoredCase));
            });

            foreach (var mediaItem in GetStoredMediaItemsForCase(storedCaseId))
            {
                DeleteStoredMediaItem(mediaItem);
            }

            return numberOfCasesDeleted;
        }

        /// <summary>
        /// Returns null when no row matches, and throws if several rows share the CaseId.
        /// </summary>
        public StoredCase GetStoredCaseByCaseId(string caseId)
        {
            StoredCase storedCase = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                storedCase = connection
                    .Table<StoredCase>()
                    .SingleOrDefault(x => x.CaseId == caseId);
            });

            return storedCase;
        }

        /// <summary>
        /// Matches rows whose MediaItemId is any of the given ids.
        /// </summary>
        public List<StoredMediaItem> GetStoredMediaItemsIn(
            params string[] mediaItemIds)
        {
            List<StoredMediaItem> storedMediaItems = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                storedMediaItems = connection
                    .Table<StoredMediaItem>()
                    .Where(x => mediaItemIds.Contains(x.MediaItemId))
                    .ToList();
            });

            return storedMediaItems;
        }

        /// <summary>
        /// This overload filters on the API case id stored in CaseId. The int overload below
        /// filters on the local StoredCaseId.
        /// </summary>
        public List<StoredMediaItem> GetStoredMediaItemsForCase(string caseId,
            MediaTypeEnumDTO? mediaType = null)
        {
            List<StoredMediaItem> storedMediaItems = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                if (!mediaType.HasValue)
                {
                    storedMediaItems = connection
                        .Table<StoredMediaItem>()
                        .Where(x =>
                            x.CaseId == caseId)
                        .ToList();
                    return;
                }

                // The value is copied into a non-nullable local so the query predicate compares
                // against a plain value.
                var localMediaType = mediaType.Value;

                storedMediaItems = connection
                    .Table<StoredMediaItem>()
                    .Where(x =>
                        x.CaseId == caseId &&
                        x.MediaType == localMediaType)
                    .ToList();
            });

            return storedMediaItems;
        }

        public List<StoredMediaItem> GetStoredMediaItemsForCase(int storedCaseId,
            MediaTypeEnumDTO? mediaType = null)
        {
            List<StoredMediaItem> storedMediaItems = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                if (!mediaType.HasValue)
                {
                    storedMediaItems = connection
                        .Table<StoredMediaItem>()
                        .Where(x =>
                            x.StoredCaseId == storedCaseId)
                        .ToList();
                    return;
                }

                var localMediaType = mediaType.Value;

                storedMediaItems = connection
                    .Table<StoredMediaItem>()
                    .Where(x =>
                        x.StoredCaseId == storedCaseId &&
                        x.MediaType == localMediaType)
                    .ToList();
            });

            return storedMediaItems;
        }

        /// <summary>
        /// Uses FirstOrDefault, so duplicate MediaItemIds return the first row instead of throwing
        /// as the case lookups do.
        /// </summary>
        public StoredMediaItem GetStoredMediaItemByMediaItemId(string mediaItemId)
        {
            StoredMediaItem storedMediaItem = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                storedMediaItem = connection
                    .Table<StoredMediaItem>()
                    .FirstOrDefault(x => x.MediaItemId == mediaItemId);
            });

            return storedMediaItem;
        }

        /// <summary>
        /// Stores the file path relative to the media folder. With MediaLocation "/m", "/m/a/b.jpg"
        /// is saved as "a/b.jpg". Replace removes every occurrence of that text, not only a leading
        /// one. The item passed in is changed in place, and the result of the insert is returned.
        /// </summary>
        public int InsertStoredMediaItem(StoredMediaItem storedMediaItem)
        {
            int result = 0;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                storedMediaItem.LocalFileLocation =
                    !string.IsNullOrEmpty(storedMediaItem.LocalFileLocation)
                        ? storedMediaItem.LocalFileLocation.Replace(_fileSystem.MediaLocation + "/", "")
                        : storedMediaItem.LocalFileLocation;

                result = connection.Insert(storedMediaItem, typeof(StoredMediaItem));
            });

            return result;
        }

        /// <summary>
        /// The private lock is taken first and the database lock inside it, in the same order as
        /// DeleteStoredMediaItem(int).
        /// </summary>
        public int UpdateStoredMediaItem(StoredMediaItem storedMediaItem)
        {
            int result = 0;

            lock (_isUpdatingOrDeletingLock)
            {
                _databaseService.RunLockedActionOnConnection(connection =>
                {
                    result = connection.Update(storedMediaItem, typeof(StoredMediaItem));
                });
            }

            return result;
        }

        /// <summary>
        /// Returns 0 when no row has this id. Otherwise it deletes the files while still holding
        /// both locks, then deletes the row, so a concurrent update cannot land between the two
        /// steps.
        /// </summary>
        public int DeleteStoredMediaItem(int storedMediaItemId)
        {
            int result = 0;

            lock (_isUpdatingOrDeletingLock)
            {
                _databaseService.RunLockedActionOnConnection(connection =>
                {
                    var mediaItem = connection
                        .Table<StoredMediaItem>()
                        .SingleOrDefault(x => x.Id == storedMediaItemId);

                    if (mediaItem == null)
                    {
                        result = 0;
                        return;
                    }

                    DeleteContent(mediaItem);

                    result = connection.Delete(storedMediaItemId, typeof(StoredMediaItem));
                });
            }

            return result;
        }

        /// <summary>
        /// A null item returns 0. Files are removed before the database lock is taken and without
        /// the private lock, using the item as passed rather than a freshly read row.
        /// </summary>
        public int DeleteStoredMediaItem(StoredMediaItem mediaItem)
        {
            if (mediaItem == null)
                return 0;

            DeleteContent(mediaItem);

            int result = 0;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                result = connection.Delete(mediaItem.Id, typeof(StoredMediaItem));
            });

            return result;
        }

        /// <summary>
        /// File paths come from the item's GetLocalThumbnailLocation and GetLocalLocation. Each
        /// file is deleted only when its path is non-empty and the file exists, so missing files
        /// are skipped and repeat calls do nothing.
        /// </summary>
        private void DeleteContent(
            StoredMediaItem mediaItem)
        {
            var localThumbnailLocation = mediaItem.GetLocalThumbnailLocation();

            var localLocation = mediaItem.GetLocalLocation();

            if (!string.IsNullOrEmpty(localThumbnailLocation) &&
                System.IO.File.Exists(localThumbnailLocation))
            {
                System.IO.File.Delete(localThumbnailLocation);
            }

            if (!string.IsNullOrEmpty(localLocation) &&
                System.IO.File.Exists(localLocation))
            {
                System.IO.File.Delete(localLocation);
            }
        }
    }
}
