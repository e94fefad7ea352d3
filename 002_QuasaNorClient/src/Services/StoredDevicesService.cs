/*
 * Stores devices in the SQLite store, keeping each password encrypted in the table and in plain
 * text in memory. Writes encrypt the caller's object, pass it to IDatabaseService, then decrypt it
 * again, so the same object can be used afterwards. Reads decrypt unless asked not to. Insertion
 * also requires a non-empty IP address that no stored device already has.
 */
using System.Collections.Generic;
using System.Linq;
using QuasaNor.Client.Data;
using QuasaNor.Client.Domain;
using Noodle;
using SQLite;

namespace QuasaNor.Client.Services
{
    public class StoredDevicesService : IStoredDevicesService
    {
        private readonly IDatabaseService _databaseService;
        private readonly ICryptographyService _cryptographyService;

        public StoredDevicesService(IDatabaseService databaseService, ICryptographyService cryptographyService)
        {
            _cryptographyService = cryptographyService;
            _databaseService = databaseService;
        }
        
        public void InsertDevice(StoredDevice device)
        {
            if (device == null) throw new System.ArgumentNullException(nameof(device));
            // Only insertion checks for an empty IP address; UpdateDevice does not.
            if (string.IsNullOrEmpty(device.IPAddress)) throw new System.InvalidOperationException("You must specific an IP address");
            // IP uniqueness uses exact string comparison against the stored value.
            if (GetDeviceByIpAddress(device.IPAddress) != null) throw new System.InvalidOperationException("The IP address already exists");

            // The object is encrypted in place so the row stores cipher text; if the insert
            // throws, the decrypt below is skipped and the caller's object keeps the cipher text.
            EncryptDevicePassword(device);
            _databaseService.RunLockedActionOnConnection(connection => {
                connection.Insert(device);
            });
            DecryptDevicePassword(device);
        }

        public void DeleteDevice(int deviceId)
        {
            _databaseService.RunLockedActionOnConnection(connection =>
            {
                connection.Delete(deviceId, typeof(StoredDevice));
            });
        }

        public void UpdateDevice(StoredDevice device)
        {
            // The password is encrypted in place before the write and decrypted after, so the
            // passed object must hold plain text; an object read with decryptPassword false would
            // be encrypted twice.
            EncryptDevicePassword(device);

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                connection.Update(device);
            });

            DecryptDevicePassword(device);
        }

        public void InsertOrUpdate(StoredDevice device)
        {
            // An Id above zero selects update, and zero or a negative Id selects insert; a null
            // device throws NullReferenceException here.
            if (device.Id > 0)
            {
                UpdateDevice(device);
            }
            else
            {
                InsertDevice(device);
            }
        }
        
        public void MarkDeviceAsAccessed(int storedDeviceId)
        {
            // The device is loaded with decryption so that UpdateDevice re-encrypts plain text
            // rather than cipher text.
            var device = GetDeviceById(storedDeviceId);
            if (device != null)
            {
                device.LastAccessedOn = CommonHelper.CurrentTime();
                UpdateDevice(device);
            }
        }

        public List<StoredDevice> GetAllDevices(bool decryptPassword = true)
        {
            List<StoredDevice> devices = null;

            _databaseService.RunLockedActionOnConnection(connection =>
            {
                devices = connection.Table<StoredDevice>().ToList();
                // With decryptPassword false, the objects keep the stored cipher text.
                if (decryptPassword)
                {
                    foreach (var device in devices)
                    {
                        DecryptDevicePassword(device);
                    }
                }
            });

            return devices;
        }

        public StoredDevice GetDeviceById(int deviceId, bool decryptPassword = true)
        {
            StoredDevice device = null;

            this._databaseService.RunLockedActionOnConnection(connection =>
            {
                // Null when no device has this id, and decryption is then skipped.
                device = connection.Table<StoredDevice>().Where(x => x.Id == deviceId).FirstOrDefault();
                if (device == null) return;
                if (decryptPassword) DecryptDevicePassword(device);
            });

            return device;
        }

        public StoredDevice GetDeviceByIpAddress(string ipAddress, bool decryptPassword = true)
        {
            StoredDevice device = null;
            this._databaseService.RunLockedActionOnConnection(connection =>
            {
                // Matches the IP string exactly and gives null when none matches.
                device = connection.Table<StoredDevice>().Where(x => x.IPAddress == ipAddress).FirstOrDefault();
                if (device == null) return;
                if (decryptPassword) DecryptDevicePassword(device);
            });

            return device;
        }

        private void DecryptDevicePassword(StoredDevice device)
        {
            // Null devices, and passwords that IsNullOrEmpty reports as empty, are left untouched,
            // so an empty password is stored as it is.
            if (device == null || device.Password.IsNullOrEmpty()) return;
            device.Password = _cryptographyService.DecryptText(device.Password);
        }

        private void EncryptDevicePassword(StoredDevice device)
        {
            if (device == null || device.Password.IsNullOrEmpty()) return;
            device.Password = _cryptographyService.EncryptText(device.Password);
        }
    }
}
