/*
 * Exposes the client's folder locations, a per-device folder by id, relative path conversion and a
 * settable logo location.
 */
namespace QuasaNor.Client.FileSystem
{
    public interface IFileSystem
    {
        string TemporaryLocation { get; }
        string MediaLocation { get; }
        string USBCopyLocation { get; }
        string FolderForDevice(int deviceId);
        string CoversheetFolder { get; }
        string ConvertPathToRelative(string path);
        string LogoLocation { get; set; }
    }
}
