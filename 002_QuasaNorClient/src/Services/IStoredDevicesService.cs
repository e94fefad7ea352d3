/*
 * Stored device access: insert, update, insert-or-update, delete and marking as accessed, plus
 * lookups of all devices, by id or by IP address. Each lookup takes a decryptPassword flag that
 * defaults to true.
 */
using QuasaNor.Client.Domain;
using System.Collections.Generic;
using QuasaNor.Client.Data;
using SQLite;

namespace QuasaNor.Client.Services
{
    public interface IStoredDevicesService
    {
        void InsertDevice(StoredDevice device);
        void DeleteDevice(int deviceId);
        void UpdateDevice(StoredDevice device);
        void InsertOrUpdate(StoredDevice device);
        void MarkDeviceAsAccessed(int storedDeviceId);
        List<StoredDevice> GetAllDevices(bool decryptPassword = true);
        StoredDevice GetDeviceById(int deviceId, bool decryptPassword = true);
        StoredDevice GetDeviceByIpAddress(string ipAddress, bool decryptPassword = true);
    }
}
