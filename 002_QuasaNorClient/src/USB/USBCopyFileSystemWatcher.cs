/*
 * Narrows the polling watcher to the USB copy folder and to created files ending in .txt in any
 * letter case. It holds each event until the file can be opened exclusively, which keeps a
 * description that is still being written from reaching the handler.
 */
using QuasaNor.Client.FileSystem;
using System;
using System.IO;
using System.Threading;

namespace QuasaNor.Client.USB
{
    public class USBCopyFileSystemWatcher : AndroidFileSystemWatcher, IUSBCopyFileSystemWatcher
    {
        private String _usbCopyLocation;

        public USBCopyFileSystemWatcher(IFileSystem fileSystem) : base(fileSystem.USBCopyLocation, false) { _usbCopyLocation = fileSystem.USBCopyLocation; 
            if (!_usbCopyLocation.EndsWith(Path.DirectorySeparatorChar.ToString())) { _usbCopyLocation += Path.DirectorySeparatorChar; }
        }

        protected override void RaiseChangedEvent(FileSystemChangeTypeEnum changeType, String target, String from)
        {
            if (changeType != FileSystemChangeTypeEnum.Created) { return; }

            if (target.EndsWith(Path.DirectorySeparatorChar.ToString())) { return; }

            if (String.IsNullOrEmpty(Path.GetExtension(target))) { return; }

            if (Path.GetExtension(target).ToLower() != ".txt") { return; }

            var file = new FileInfo(target);
            // Checks again every 100 ms. The event is raised only after an exclusive open
            // succeeds.
            while (IsFileLocked(file)) { Thread.Sleep(100); }

            base.RaiseChangedEvent(changeType, target, from);
        }

        private Boolean IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // FileNotFoundException derives from IOException, so its catch must come first.
                // Otherwise a vanished file would count as locked and the wait loop would never
                // end.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (FileNotFoundException)
            {
                // A file gone since the poll found it is held by nobody.
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return false;
        }
    }
}
