/*
 * A pair of string-to-string methods that encrypt and decrypt text.
 */
namespace QuasaNor.Client.Services
{
    public interface ICryptographyService
    {
        string DecryptText(string cipherText);
        string EncryptText(string plainText);
    }
}
