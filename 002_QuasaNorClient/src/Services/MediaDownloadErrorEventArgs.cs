/*
 * Carries the exception raised while downloading a media item, with that item and its case, to
 * event handlers. All three are read-only outside subclasses.
 */
using System;
using QuasaNor.Api.Domain;
using QuasaNor.Client.Domain;

namespace QuasaNor.Client.Services
{
	public class MediaDownloadErrorEventArgs : EventArgs
	{
		public MediaDownloadErrorEventArgs (Exception exception, MediaItemDTO mediaItem, CaseDTO caseItem)
		{
			Exception = exception;
			MediaItem = mediaItem;
			Case = caseItem;
		}

		public Exception Exception { get; protected set; }

		public MediaItemDTO MediaItem { get; protected set; }

		public CaseDTO Case { get; protected set; }
	}
}
