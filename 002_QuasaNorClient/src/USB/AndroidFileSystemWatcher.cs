/*
 * Watches a directory by polling it every five seconds on a background task and raising Changed
 * with Created for each file found, skipping names ending in version.txt. Each pass reports all
 * files present, not only new ones, so a handler sees a file again on every pass until the file is
 * removed.
 */
using QuasaNor.Client.FileSystem;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace QuasaNor.Client.USB
{
    public class AndroidFileSystemWatcher : IFileSystemWatcher
    {
        private readonly String _directory;
        private Boolean _disposed;

        public AndroidFileSystemWatcher(String directory, Boolean includeSubDirectories)
        {
            if (String.IsNullOrEmpty(directory)) { throw new Exception("You must pass in a directory"); }
            if (!Directory.Exists(directory)) { throw new Exception("The directory provided must exist"); }

            _directory = directory;

            // Polling starts as soon as the object is built. Files already present are reported on
            // the first pass, possibly before any handler subscribes, and those reports are lost.
            Task.Factory.StartNew(MonitorFilesThread);
        }

        public event FileSystemChangedDelegate Changed;

        public void Dispose()
        {
            // Only sets the flag. The loop stops once its current sleep ends.
            _disposed = true;
        }

        private void MonitorFilesThread()
        {
            while (!_disposed)
            {
                try
                {
                    var currentFiles = Directory.GetFiles(_directory);
                    foreach (var file in currentFiles)
                    {
                        if (file.EndsWith("version.txt"))
                            continue;

                        RaiseChangedEvent(FileSystemChangeTypeEnum.Created, file, null);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("There was an issue detecting files in directory " + _directory + "...");
                    Console.WriteLine("Message: " + ex.Message);
                    Console.WriteLine("StackTrace: " + ex.StackTrace);
                }

                System.Threading.Thread.Sleep(5000);
            }
        }

        protected virtual void RaiseChangedEvent(FileSystemChangeTypeEnum changeType, String target, String from)
        {
            var changedEvent = Changed;
            if (changedEvent != null) { changedEvent(changeType, target, from); }
        }
    }
}
