/*
 * Stored surgical description access: insert-or-update, listing all, and lookup and deletion by
 * int id.
 */
using QuasaNor.Client.Data;
using System.Collections.Generic;
using QuasaNor.Client.Domain;
using SQLite;

namespace QuasaNor.Client.Services
{
    public interface IStoredSurgicalDescriptionsService
    {
        void InsertOrUpdate(StoredSurgicalDescription description);
        List<StoredSurgicalDescription> GetAllDescriptions();
        StoredSurgicalDescription GetDescriptionById(int surgicalDescriptionId);
        void DeleteDescriptionById(int surgicalDescriptionId);
    }
}
