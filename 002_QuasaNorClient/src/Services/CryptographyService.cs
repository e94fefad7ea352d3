using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QuasaNor.Client.Services
{
    /// <summary>
    /// AES with a random key that is made on first use and kept in the app's own files, so text
    /// encrypted before a restart decrypts after it. The cipher text is Base64 of the IV followed
    /// by the encrypted bytes, so it fits a TEXT column.
    /// </summary>
    public class CryptographyService : ICryptographyService
    {
        private readonly object _keyLock = new object();
        private byte[] _key;

        private static String KeyPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "medxmobile.key"); }
        }

        public string EncryptText(string plainText)
        {
            if (string.IsNullOrEmpty(plainText)) { return plainText; }

            using (var aes = Aes.Create())
            {
                aes.Key = GetKey();
                var plainBytes = Encoding.UTF8.GetBytes(plainText);
                var cipherBytes = aes.EncryptCbc(plainBytes, aes.IV);
                var result = new byte[aes.IV.Length + cipherBytes.Length];
                aes.IV.CopyTo(result, 0);
                cipherBytes.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string DecryptText(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText)) { return cipherText; }

            var data = Convert.FromBase64String(cipherText);
            using (var aes = Aes.Create())
            {
                aes.Key = GetKey();
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                var plainBytes = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
                return Encoding.UTF8.GetString(plainBytes);
            }
        }

        private byte[] GetKey()
        {
            lock (_keyLock)
            {
                if (_key != null) { return _key; }

                if (File.Exists(KeyPath))
                {
                    _key = File.ReadAllBytes(KeyPath);
                }
                else
                {
                    _key = RandomNumberGenerator.GetBytes(32);
                    File.WriteAllBytes(KeyPath, _key);
                }

                return _key;
            }
        }
    }
}
