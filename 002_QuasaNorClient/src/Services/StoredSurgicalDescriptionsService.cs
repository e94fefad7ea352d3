/*
 * Stores surgical descriptions in the SQLite store, passing each query or write to
 * IDatabaseService as a callback and returning what the callback captured. An Id of zero marks a
 * new record.
 */
using QuasaNor.Client.Data;
using System.Collections.Generic;
using System.Linq;
using QuasaNor.Client.Domain;
using SQLite;

namespace QuasaNor.Client.Services
{
    public class StoredSurgicalDescriptionsService : IStoredSurgicalDescriptionsService
    {
        private readonly IDatabaseService _databaseService;

        public StoredSurgicalDescriptionsService(IDatabaseService databaseService)
        {
            _databaseService = databaseService;
        }

        public void InsertOrUpdate(StoredSurgicalDescription description)
        {
            // A null description throws the base Exception type, not ArgumentNullException.
            if (description == null) throw new System.Exception("You must provide a description");
            this._databaseService.RunLockedActionOnConnection(connection =>
            {
                // Zero inserts, and any other Id, negative ones included, updates; the devices
                // service instead inserts for any Id not above zero.
                if (description.Id == 0)
                {
                    connection.Insert(description);
                } else
                {
                    connection.Update(description);
                }
            });
        }
        
        public List<StoredSurgicalDescription> GetAllDescriptions()
        {
            List<StoredSurgicalDescription> surgicalDescriptions = null;
            this._databaseService.RunLockedActionOnConnection(connection =>
            {
                // No ordering is applied to the result.
                surgicalDescriptions = connection.Table<StoredSurgicalDescription>().ToList();
            });

            return surgicalDescriptions;
        }
        
        public StoredSurgicalDescription GetDescriptionById(int surgicalDescriptionId)
        {
            StoredSurgicalDescription storedSurgicalDescription = null;
            this._databaseService.RunLockedActionOnConnection(connection =>
            {
                // SingleOrDefault gives null when nothing matches and throws if more than one row
                // has this Id.
                storedSurgicalDescription = connection.Table<StoredSurgicalDescription>().SingleOrDefault(x => x.Id == surgicalDescriptionId);
            });

            return storedSurgicalDescription;
        }

        public void DeleteDescriptionById(int surgicalDescriptionId)
        {
            this._databaseService.RunLockedActionOnConnection(connection =>
            {
                // Deletes by primary key with no existence check beforehand.
                connection.Delete(surgicalDescriptionId, typeof(StoredSurgicalDescription));
            });
        }
    }
}
