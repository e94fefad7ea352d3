/*
 * Shows a portrait settings screen with the app's version and one checkbox that mirrors
 * StripPatientData on a SettingsViewModel resolved from the container. The binding runs both ways.
 * A tap on the checkbox or on the row around it writes the checked state into the view model, and
 * a PropertyChanged for StripPatientData writes the view model's value back into the checkbox.
 * OnDestroy unsubscribes from the view model and the views, then disposes all of them.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using QuasaNor.Client.ViewModels;
using Noodle;
using System;
using System.ComponentModel;
using Android.Support.V7.App;

namespace MelvaNor.Android.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MelvaNorSettingsMaterial", Icon = "@drawable/settingsandroidwhite")]
    public class SettingsActivity : AppCompatActivity
    {
        /// <summary>
        /// Holds the StripPatientData setting; it is resolved in OnCreate and disposed in
        /// OnDestroy.
        /// </summary>
        private SettingsViewModel _viewModel;
        private CheckBox _ignorePatientDataCheckBox;
        private LinearLayout _ignorePatientDataLinearLayout;
        private TextView _versionTextView;

        protected override void OnCreate(Bundle bundle)
        {
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new ActivityManager.TaskDescription(
                    GetString(Resource.String.app_settings),
                    BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_launcher_lastmini),
                    Resources.GetColor(Resource.Color.primaryDark)));
            }

            base.OnCreate(bundle);

            // The view model comes from the Noodle container and is subscribed to before the
            // checkbox exists. A change fired in between would reach a null checkbox.
            _viewModel = EngineContext.Resolve<SettingsViewModel>();
            _viewModel.PropertyChanged += OnPropertyChanged;

            SetContentView(Resource.Layout.SettingsLayout);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = GetString(Resource.String.app_settings);

            _versionTextView = FindViewById<TextView>(Resource.Id.VersionTextView);
            try
            {
                // Builds the text from VersionName, the app_version string and VersionCode. For
                // example, VersionName "1.4", an app_version string of "Version" and VersionCode
                // 27 give "1.4(Version 27)". Any exception is written to the console, and the text
                // stays as the layout set it.
                _versionTextView.Text = PackageManager.GetPackageInfo(PackageName, 0).VersionName + "(" + GetString(Resource.String.app_version) + " " + PackageManager.GetPackageInfo(PackageName, 0).VersionCode + ")";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            _ignorePatientDataCheckBox = FindViewById<CheckBox>(Resource.Id.IgnorePatientDataCheckBox);
            // The checkbox takes its first state from the view model before the click handler is
            // attached.
            _ignorePatientDataCheckBox.Checked = _viewModel.StripPatientData;
            _ignorePatientDataCheckBox.Click += OnStripPatientData;

            _ignorePatientDataLinearLayout = FindViewById<LinearLayout>(Resource.Id.IgnorePatientDataLinearLayout);
            _ignorePatientDataLinearLayout.Click += OnStripPatientDataLinearLayoutClicked;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The handlers are removed before the view model and views are disposed.
            _viewModel.PropertyChanged -= OnPropertyChanged;
            _ignorePatientDataCheckBox.Click -= OnStripPatientData;
            _ignorePatientDataLinearLayout.Click -= OnStripPatientDataLinearLayoutClicked;

            _viewModel.Dispose();
            _versionTextView.Dispose();
            _ignorePatientDataCheckBox.Dispose();
            _ignorePatientDataLinearLayout.Dispose();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the StripPatientData property is acted on, and every other property name is
            // ignored.
            switch (e.PropertyName)
            {
                case "StripPatientData":
                    _ignorePatientDataCheckBox.Checked = _viewModel.StripPatientData;
                    break;
            }
        }

        private void OnStripPatientData(object sender, EventArgs e)
        {
            // A CheckBox toggles itself before raising Click, so Checked already holds the new
            // state.
            _viewModel.StripPatientData = _ignorePatientDataCheckBox.Checked;
        }

        private void OnStripPatientDataLinearLayoutClicked(object sender, EventArgs e)
        {
            // A tap on the row toggles the checkbox by hand first, then stores the resulting state
            // in the view model.
            _ignorePatientDataCheckBox.Toggle();
            _viewModel.StripPatientData = _ignorePatientDataCheckBox.Checked;
        }
    }
}
