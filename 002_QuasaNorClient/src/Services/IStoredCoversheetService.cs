/*
 * Stored coversheet access: list all, insert from a temporary file path and a name, update the
 * name or pdf by id, and look up or delete by id.
 */
using System.Collections.Generic;
using QuasaNor.Client.Domain;

namespace QuasaNor.Client.Services
{
    public interface IStoredCoversheetService
    {
        List<StoredCoversheet> GetAllStoredCoversheets();
        StoredCoversheet InsertStoredCoversheet(string tempLocalFileLocation, string name);
        StoredCoversheet UpdateStoredCoversheet(int coversheetId, string name = null, string newPdfLocation = null);
        StoredCoversheet GetStoredCoversheetById(int id);
        void DeleteCoversheetById(int id);
    }
}
