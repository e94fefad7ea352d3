/*
 * Carries the case, media item and stored media item of a finished media download to event
 * handlers. Only Case can be reassigned publicly after construction.
 */
using System;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Domain;

namespace QuasaNor.Client.Services
{
	public class MediaDownloadCompletedEventArgs : EventArgs
	{
		public MediaDownloadCompletedEventArgs (CaseDTO caseItem, MediaItemDTO mediaItem, StoredMediaItem storedMediaItem)
		{
			Case = caseItem;
			MediaItem = mediaItem;
			StoredMediaItem = storedMediaItem;
		}

		public CaseDTO Case { get; set; }

		public MediaItemDTO MediaItem { get; protected set; }

		public StoredMediaItem StoredMediaItem { get; protected set; }
	}
}
