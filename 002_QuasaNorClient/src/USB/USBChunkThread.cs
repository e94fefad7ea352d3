/*
 * Connects the USB copy watcher to the chunk processor. Once Execute subscribes, each chunk file
 * the watcher reports is passed to Process on the watcher's polling thread.
 */
using System;

namespace QuasaNor.Client.USB
{
    public class USBChunkThread : IUSBChunkThread
    {
        private readonly IUSBChunkProcessor _usbChunkProcessor;
        private readonly IUSBCopyFileSystemWatcher _usbCopyFileSystemWatcher;

        public USBChunkThread(IUSBChunkProcessor usbChunkProcessor, IUSBCopyFileSystemWatcher usbCopyFileSystemWatcher)
        {
            _usbChunkProcessor = usbChunkProcessor;
            _usbCopyFileSystemWatcher = usbCopyFileSystemWatcher;
        }

        public void Execute()
        {
            _usbCopyFileSystemWatcher.Changed += USBCopyDirectoryChanged;
        }

        public Int32 Order { get { return Internal.StartupTaskOrders.Common; } }

        public void Dispose()
        {
            _usbCopyFileSystemWatcher.Changed -= USBCopyDirectoryChanged;
            // Disposing the watcher stops its polling loop, so this object owns the watcher's
            // lifetime.
            _usbCopyFileSystemWatcher.Dispose();
        }

        private void USBCopyDirectoryChanged(FileSystem.FileSystemChangeTypeEnum changeType, string target, string from)
        {
            _usbChunkProcessor.Process(target);
        }
    }
}
