using QuasaNor.Client.FileSystem;

namespace QuasaNor.Client.USB
{
    /// <summary>
    /// Watches the USB copy location for chunk description files.
    /// </summary>
    public interface IUSBCopyFileSystemWatcher : IFileSystemWatcher
    {
    }
}
