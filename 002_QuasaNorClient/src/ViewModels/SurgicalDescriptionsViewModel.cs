/*
 * Keeps an in-memory list of all stored surgical descriptions and tells listeners on the UI thread
 * when it changes. Load refills the list from the service. A delete removes the record from the
 * store first and then from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuasaNor.Client.Services;
using QuasaNor.Client.Domain;

namespace QuasaNor.Client.ViewModels
{
	public class SurgicalDescriptionsViewModel : Models.ViewModelBase
	{
		private IStoredSurgicalDescriptionsService _storedSurgicalDescriptionsService;
		private List<StoredSurgicalDescription> _descriptions = new List<StoredSurgicalDescription>();

		public SurgicalDescriptionsViewModel(IStoredSurgicalDescriptionsService storedSurgicalDescriptionsService)
		{
			_storedSurgicalDescriptionsService = storedSurgicalDescriptionsService;
		}

		/// <summary>
		/// Returns the same list instance, which Load and deletes change in place. It is null after
		/// Dispose.
		/// </summary>
		public List<StoredSurgicalDescription> Descriptions
		{
			get { return _descriptions; }
		}

		/// <summary>
		/// Starts as an empty handler; Dispose sets it to null, so a raise queued before then
		/// checks for null.
		/// </summary>
		public event EventHandler DescriptionsUpdated = (e, o) => { };

		public void Load()
		{
			_descriptions.Clear();
			_descriptions.AddRange(_storedSurgicalDescriptionsService.GetAllDescriptions());

			App.RunOnUIThread(() =>
			{
				DescriptionsUpdated?.Invoke(this, EventArgs.Empty);
			});
		}

		public void DeleteSurgicalDescription(int surgicalDescriptionId)
		{
			// The store delete is issued even when the id is not in the loaded list. The event is
			// raised only when a listed entry was removed.
			_storedSurgicalDescriptionsService.DeleteDescriptionById(surgicalDescriptionId);
			var description = _descriptions.SingleOrDefault(x => x.Id == surgicalDescriptionId);
			if (description != null)
			{
				_descriptions.Remove(description);
				App.RunOnUIThread(() =>
				{
					DescriptionsUpdated?.Invoke(this, EventArgs.Empty);
				});
			}
		}

		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (_descriptions != null)
			{
				_descriptions.Clear();
				_descriptions = null;
			}

			DescriptionsUpdated = null;
			_storedSurgicalDescriptionsService = null;
		}
	}
}
