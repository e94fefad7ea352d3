/*
 * Edits one stored surgical description, either a new one or an existing one loaded by id.
 * ForDescriptionId holds the mode: null means inserting and a value means editing. Save writes
 * Title and Description through the descriptions service and then records the saved id.
 */
using System;
using QuasaNor.Client.Services;
using QuasaNor.Client.Domain;

namespace QuasaNor.Client.ViewModels
{
	public class SurgicalDescriptionViewModel : Models.ViewModelBase
	{
		private string _title;
		private string _description;
		private int? _forDescriptionId;
		private IStoredSurgicalDescriptionsService _descriptions;

		public SurgicalDescriptionViewModel(IStoredSurgicalDescriptionsService descriptions)
		{
			_descriptions = descriptions;
		}

		public string Title
		{
			get { return _title; }
			set 
			{
				if (_title == value) return;
				_title = value;
				RaisePropertyChanged();
			}
		}

		public string Description
		{
			get { return _description; }
			set
			{
				if (_description == value) return;
				_description = value;
				RaisePropertyChanged();
			}
		}

		public int? ForDescriptionId
		{
			get { return _forDescriptionId; }
			// IsEditing and IsInserting are derived from this value, so their changes are
			// announced here as well.
			private set 
			{
			    _forDescriptionId = value;
				RaisePropertyChanged();
				RaisePropertyChanged("IsEditing");
				RaisePropertyChanged("IsInserting");
			}
		}

		public bool IsEditing { get { return ForDescriptionId.HasValue; } }

		public bool IsInserting { get { return !ForDescriptionId.HasValue; } }

		public void LoadForNew()
		{
			ForDescriptionId = null;
			Title = null;
			Description = null;
		}

		public void LoadFor(int surgicalDescriptionId)
		{
			var description = _descriptions.GetDescriptionById(surgicalDescriptionId);
			// An unknown id throws before any field changes, so the form keeps its previous
			// contents.
			if (description == null)
				throw new InvalidOperationException("The description id given was not valid.");

			ForDescriptionId = description.Id;
			Title = description.Title;
			Description = description.Description;
		}

		/// <summary>
		/// Returns translated error text when Description is null or empty, and null on success.
		/// Title may be empty.
		/// </summary>
		public string Save()
		{
			if (string.IsNullOrEmpty(Description))
			{
				return "YouMustProvideADescription".Translate();
			}

			var description = IsInserting
				                  ? new StoredSurgicalDescription()
				                  : new StoredSurgicalDescription()
				                  {
					                  Id = ForDescriptionId.Value
				                  };

			description.Title = Title;
			description.Description = Description;

			_descriptions.InsertOrUpdate(description);
			// Copies back the saved record's id. If the service set one on insert, the form
			// switches to editing and later saves update that record.
			ForDescriptionId = description.Id;

			return null;
		}

		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Title = null;
			Description = null;
			ForDescriptionId = null;
			_descriptions = null;
		}
	}
}
