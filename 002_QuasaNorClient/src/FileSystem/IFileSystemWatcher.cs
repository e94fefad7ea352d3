/*
 * A disposable watcher whose Changed event reports the change type, the target path and the source
 * path.
 */
using System;

namespace QuasaNor.Client.FileSystem
{
    public delegate void FileSystemChangedDelegate(FileSystemChangeTypeEnum changeType, string target, string from);

    public interface IFileSystemWatcher : IDisposable
    {
        event FileSystemChangedDelegate Changed;
    }
}
