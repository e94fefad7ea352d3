/*
 * Shows details of the connected device and lets the user turn automatic still downloads on or
 * off. OnCreate resolves a DeviceInfoViewModel and initializes it for
 * MelvaNorApplication.ConnectionSession. It then copies the view model's display name, IP address,
 * username and flag into views once, and inflates one row per endpoint. The checkbox and its
 * surrounding row both write the checkbox state back to the view model. OnDestroy detaches those
 * handlers before disposing the view model and the views.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using QuasaNor.Client.ViewModels;
using Noodle;
using System;

namespace MelvaNor.Android.Activities
{
    [Activity(Icon = "@drawable/selectotherrecorderandroidwhite", Theme = "@style/Theme.MelvaNorDeviceMaterial", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeviceInfoActivity : AppCompatActivity
    {
        private DeviceInfoViewModel _viewModel;

        private TextView _displayNameTextView;
        private TextView _ipAddressTextView;
        private TextView _usernameTextView;
        private CheckBox _autoDownloadStillsCheckBox;
        private LinearLayout _autoDownloadStillsLinearLayout;

        private LinearLayout _deviceInfoLinearLayout;

        #region Activity Methods

        protected override void OnCreate(Bundle bundle)
        {
            // SetTaskDescription exists only from API level 21, so older devices skip it. It sets
            // the label, icon and color this task shows in the recent-apps list.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new ActivityManager.TaskDescription(GetString(Resource.String.device_info), BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_recorderduo_black), Resources.GetColor(Resource.Color.melvanor_device_actionbar)));
            }

            base.OnCreate(bundle);

            _viewModel = EngineContext.Resolve<DeviceInfoViewModel>();
            // The view model is initialized before any property is read below. Values are copied
            // into the views once, so later changes in the view model do not appear in them.
            _viewModel.InitializeFor(MelvaNorApplication.ConnectionSession);

            SetContentView(Resource.Layout.device_info);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = GetString(Resource.String.device_info);

            _displayNameTextView = FindViewById<TextView>(Resource.Id.display_name_textview);
            _displayNameTextView.Text = _viewModel.DisplayName;

            _ipAddressTextView = FindViewById<TextView>(Resource.Id.ip_address_textview);
            _ipAddressTextView.Text = _viewModel.IPAddress;

            _usernameTextView = FindViewById<TextView>(Resource.Id.username_textview);
            _usernameTextView.Text = _viewModel.Username;

            _autoDownloadStillsCheckBox = FindViewById<CheckBox>(Resource.Id.auto_download_stills_checkbox);
            _autoDownloadStillsCheckBox.Checked = _viewModel.AutoDownloadStills;

            _autoDownloadStillsLinearLayout = FindViewById<LinearLayout>(Resource.Id.auto_download_stills_linearlayout);
            // The whole row and the box each get a handler, so tapping anywhere on the row changes
            // the setting.
            _autoDownloadStillsLinearLayout.Click += OnAutoDownloadStillsLayoutClicked;
            _autoDownloadStillsCheckBox.Click += OnAutoDownloadStillsClicked;

            _deviceInfoLinearLayout = FindViewById<LinearLayout>(Resource.Id.device_info_linearlayout);

            foreach (var endpoint in _viewModel.Endpoints)
            {
                // Inflating with the parent but attachToRoot false gives the row the container's
                // layout parameters without adding it. AddView then appends it, so rows appear in
                // the order Endpoints yields them.
                var endpointView = LayoutInflater.Inflate(Resource.Layout.device_info_endpoint, _deviceInfoLinearLayout, false);
                endpointView.FindViewById<TextView>(Resource.Id.title_textview).Text = endpoint.DisplayName;
                endpointView.FindViewById<TextView>(Resource.Id.version_textview).Text = endpoint.Version;
                _deviceInfoLinearLayout.AddView(endpointView);
            }
        }

        protected override void OnDestroy()
        {
            _autoDownloadStillsCheckBox.Click -= OnAutoDownloadStillsClicked;
            _autoDownloadStillsLinearLayout.Click -= OnAutoDownloadStillsLayoutClicked;

            _viewModel.Dispose();
            _displayNameTextView.Dispose();
            _ipAddressTextView.Dispose();
            _usernameTextView.Dispose();
            _autoDownloadStillsCheckBox.Dispose();
            _autoDownloadStillsLinearLayout.Dispose();
            _deviceInfoLinearLayout.Dispose();

            base.OnDestroy();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the id the up arrow sends, and OnCreate enables that arrow. Finishing
            // returns to the previous screen, and returning true marks the item handled.
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion

        private void OnAutoDownloadStillsLayoutClicked(object sender, EventArgs e)
        {
            // A click on the row does not reach the checkbox, so the handler flips the box itself
            // and then stores the new state. For example, an unchecked box becomes checked and
            // AutoDownloadStills becomes true.
            _autoDownloadStillsCheckBox.Toggle();
            _viewModel.AutoDownloadStills = _autoDownloadStillsCheckBox.Checked;
        }

        private void OnAutoDownloadStillsClicked(object sender, EventArgs e)
        {
            // Android toggles a CheckBox before its click handlers run, so Checked already holds
            // the new value here.
            _viewModel.AutoDownloadStills = _autoDownloadStillsCheckBox.Checked;
        }
    }
}
