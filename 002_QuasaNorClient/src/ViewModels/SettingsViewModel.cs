/*
 * Exposes the StripPatientData setting. It is read from the settings service at construction, with
 * false as the default, and written back each time it changes.
 */
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
	/// <summary>
	/// Tells the Android linker to keep all members of this class.
	/// </summary>
	[Android.Runtime.PreserveAttribute(AllMembers = true)]
    public class SettingsViewModel : Models.ViewModelBase
	{
		private readonly ISettingsService _settings;
		private bool _stripPatientData;

		public SettingsViewModel(ISettingsService settings)
		{
			_settings = settings;
			_stripPatientData = _settings.Get("StripPatientData", false);
		}

		public bool StripPatientData
		{
			get { return _stripPatientData; }
			set
			{
				if (value != _stripPatientData)
				{
					_stripPatientData = value;
					_settings.Set("StripPatientData", value);
					RaisePropertyChanged();
				}
			}
		}
	}
}
