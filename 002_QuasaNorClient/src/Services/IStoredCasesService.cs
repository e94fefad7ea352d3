/*
 * The local case store: it syncs one or many CaseDTO values, optionally tied to a StoredDevice,
 * answers paged queries driven by a GetAllCasesRequest, deletes cases, and reads and writes stored
 * media items. Cases are reached either by the API's string case id or by the local int stored
 * case id, and media items by their string media item id or int stored id.
 */
using Noodle;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuasaNor.Client.Data;
using QuasaNor.Client.Domain;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client.FileSystem;
using Environment = System.Environment;

namespace QuasaNor.Client.Services
{
    public interface IStoredCasesService
    {
        Task SyncCases(List<CaseDTO> cases, StoredDevice storedDevice);
        StoredCase SyncCase(CaseDTO caseItem, StoredDevice storedDevice = null);
        PagedList<StoredCase> GetStoredCases(GetAllCasesRequest request, StoredDevice storedDevice = null);
        int DeleteAllCases();
        int DeleteCase(int storedCaseId);
        /// <summary>
        /// Return stored case matching the case Id provided.
        /// </summary>
        StoredCase GetStoredCaseByCaseId(string caseId);
        /// <summary>
        /// Return a list of stored items matching the medi aitem ids provided.
        /// </summary>
        List<StoredMediaItem> GetStoredMediaItemsIn(params string[] mediaItemIds);
        /// <summary>
        /// The two overloads differ only in the key: the string case id from the API, or the int id
        /// of the local stored case; mediaType defaults to null.
        /// </summary>
        List<StoredMediaItem> GetStoredMediaItemsForCase(string caseId, MediaTypeEnumDTO? mediaType = null);
        List<StoredMediaItem> GetStoredMediaItemsForCase(int storedCaseId, MediaTypeEnumDTO? mediaType = null);
        StoredMediaItem GetStoredMediaItemByMediaItemId(string mediaItemId);
        int InsertStoredMediaItem(StoredMediaItem storedMediaItem);
        int UpdateStoredMediaItem(StoredMediaItem storedMediaItem);
        int DeleteStoredMediaItem(int storedMediaItemId);
        int DeleteStoredMediaItem(StoredMediaItem mediaItem);
    }
}
