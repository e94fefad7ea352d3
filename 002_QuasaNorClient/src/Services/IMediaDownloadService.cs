/*
 * A queued media download contract: callers queue a media item together with its case, stored
 * device and service info, then Start and Stop processing and follow it through error, start,
 * completion and per-item progress events. Stop takes a flag for requeuing the current task, and
 * items are checked or cancelled by media item id string.
 */
using Noodle;
using System;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Network;
using QuasaNor.Client.Domain;
using QuasaNor.Api;

namespace QuasaNor.Client.Services
{
    public delegate void DownloadProgressChanged(MediaItemDTO mediaItem, int progress);
    public interface IMediaDownloadService : IDisposable
    {

        event EventHandler DownloadError;
        event EventHandler DownloadStarting;
        event EventHandler DownloadCompleted;
        event DownloadProgressChanged DownloadProgressChanged;
        void QueueDownload(CaseDTO caseItem, MediaItemDTO mediaItem, StoredDevice storedDevice, ServiceInfo serviceInfo);
        void Start();
        void Stop(bool requeueCurrentTask = true);
        bool IsRunning { get; }
        int Queued { get; }
        bool IsQueued(string mediaItemId);
        void CancelDownload(string mediaItemId);
    }
}
