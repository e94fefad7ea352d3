/*
 * Carries the media item and its case to DownloadStarting listeners; the protected setters keep
 * outside code from changing them.
 */
namespace QuasaNor.Client.Services
{
    using System;
    using QuasaNor.Api.Domain;

    public class MediaDownloadStartingEventArgs : EventArgs
    {
        public MediaDownloadStartingEventArgs(MediaItemDTO mediaItem, CaseDTO caseItem)
        {
            MediaItem = mediaItem;
            Case = caseItem;
        }

        public MediaItemDTO MediaItem { get; protected set; }

        public CaseDTO Case { get; protected set; }
    }
}
