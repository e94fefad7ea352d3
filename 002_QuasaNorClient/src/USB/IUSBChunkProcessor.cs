/*
 * Processes a chunk text file and returns a bool, with a MediaItemCreated event.
 */
using System;
using QuasaNor.Client.Domain;

namespace QuasaNor.Client.USB
{
    public interface IUSBChunkProcessor
    {
        event EventHandler MediaItemCreated;
        bool Process(string chunkTextFile);
    }
}
