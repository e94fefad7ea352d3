using System;
using Noodle.Engine;

namespace QuasaNor.Client.USB
{
    /// <summary>
    /// Started with the app, it hands each chunk found by the USB copy watcher to the processor.
    /// </summary>
    public interface IUSBChunkThread : IStartupTask, IDisposable
    {
    }
}
