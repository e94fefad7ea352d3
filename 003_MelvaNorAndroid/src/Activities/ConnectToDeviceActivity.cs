/*
 * Runs the two-tab screen for adding a recorder: a list of discovered devices and a form for
 * connection details. The activity owns a ViewPager whose adapter holds one ScanForDevicesFragment
 * and one ConnectFragment. The fragments call back into the activity through LoadForDevice,
 * GoToConnectTab, ConnectForDevice and RefreshScanTab to move between tabs and hand over the
 * chosen device. DontClearFieldsOnPageSelected is shared state: code that fills the form and then
 * switches tabs sets it, so the next page change does not reset the form. A successful connect
 * stores the session on MelvaNorApplication, starts StartPageActivity and finishes this activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using QuasaNor.Api.Requests.Core.General;
using QuasaNor.Client;
using QuasaNor.Client.Models;
using QuasaNor.Client.ViewModels;
using Noodle;
using Square.Picasso;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.Design.Widget;
using Exception = System.Exception;

namespace MelvaNor.Android.Activities
{
	[Activity(
		Icon = "@drawable/selectotherrecorderandroidwhite",
		Theme = "@style/Theme.MelvaNorDeviceMaterial",
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class ConnectToDeviceActivity : AppCompatActivity
	{

		private ViewPager _viewPager;
		private ConnectToDeviceFragmentPagerAdapter _adapter;
		private TabLayout _tabs;

		protected override void OnCreate(Bundle bundle)
		{
			// SetTaskDescription exists only from API level 21, so older devices skip setting the
			// label, icon and colour shown for this task in the recents screen.
			if ((int) Build.VERSION.SdkInt >= 21)
			{
				this.SetTaskDescription(new ActivityManager.TaskDescription(this.GetString(Resource.String.AddTheRecorder), BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.newtabactivityicon), this.Resources.GetColor(Resource.Color.dark_blue)));
			}
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.Tabs);
			this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			this.Title = this.GetString(Resource.String.AddTheRecorder);
			_viewPager = this.FindViewById<ViewPager>(Resource.Id.Pager);
			// The handler reaches the connect fragment through _adapter, which is assigned a few
			// lines further down. Pages are only selected after the adapter is attached.
			_viewPager.PageSelected += OnPageSelected;
			_adapter = new ConnectToDeviceFragmentPagerAdapter(this.SupportFragmentManager, this);
			_viewPager.Adapter = _adapter;
			_tabs = this.FindViewById<TabLayout>(Resource.Id.SlidingTabs);
			// SetupWithViewPager builds one tab per adapter page and takes each tab's title from
			// GetPageTitleFormatted.
			_tabs.SetupWithViewPager(_viewPager);
		}

	    protected override void OnDestroy()
	    {
            base.OnDestroy();
            // Removes the subscription added in OnCreate before the pager and adapter it uses are
            // disposed.
            _viewPager.PageSelected -= OnPageSelected;
            _adapter.Dispose();
            _viewPager.Dispose();
            _tabs.Dispose();
        }

	    public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				// Home is the up arrow enabled in OnCreate. It closes this activity instead of
				// navigating to a parent.
				case global::Android.Resource.Id.Home:
					Finish();
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		public void GoToConnectTab()
		{
			// Page indices follow the adapter's GetItem: 0 is the scan list and 1 is the connect
			// form.
			_viewPager.SetCurrentItem(1, true);
		}

		public void GoToScanTab()
		{
			_viewPager.SetCurrentItem(0, true);
		}

		public void RefreshScanTab()
		{
			var scanPage = _adapter.GetScanForDevicesFragment();
			scanPage.Refresh();
		}

		public void LoadForDevice(DeviceModel device)
		{
			var connectPage = _adapter.GetConnectFragment();
			connectPage.LoadFor(device);
		}

		/// <summary>
		/// OnPageSelected reads this flag. When it is true, the next page change keeps the form
		/// contents and resets the flag to false. When it is false, the form is cleared for a new
		/// device.
		/// </summary>
		public bool DontClearFieldsOnPageSelected { get; set; }

		/// <summary>
		/// On an unsuccessful response or a null session, the flag is set and the form tab is
		/// shown, so the entered details stay for correction. On success the connect fragment has
		/// already finished this activity before the callback runs. The exception callback only
		/// switches tabs and relies on the flag already being set: OnItemClick sets it before
		/// calling here.
		/// </summary>
		public void ConnectForDevice()
		{
			var connectPage = _adapter.GetConnectFragment();
			connectPage.Connect((response, connectionSession) =>
			{
				if (connectionSession == null || !response.IsSuccessful)
				{
					DontClearFieldsOnPageSelected = true;
					GoToConnectTab();
				}
			}, exception =>
			{
				GoToConnectTab();
			});
		}

		/// <summary>
		/// Trace: tapping a device with no StoredDevice sets the flag, and GoToConnectTab raises
		/// this event. The flag is reset to false, and the fields loaded by LoadForDevice remain. A
		/// later swipe back to the scan tab finds false and calls LoadForNew, which clears the
		/// form.
		/// </summary>
		public void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs eventArgs)
		{
			if (!DontClearFieldsOnPageSelected)
			{
				var connectPage = _adapter.GetConnectFragment();
				connectPage.LoadForNew();
				return;
			}
			DontClearFieldsOnPageSelected = false;
		}

		class ConnectToDeviceFragmentPagerAdapter : FragmentPagerAdapter
		{
			/// <summary>
			/// The adapter creates both fragments once and GetItem returns these same objects; a
			/// fragment the fragment manager restored replaces its page's in InstantiateItem.
			/// GetConnectFragment and GetScanForDevicesFragment therefore reach the pages the pager
			/// shows.
			/// </summary>
			ScanForDevicesFragment _scanForDevicesFragment;
			ConnectFragment _connectFragment;
			readonly Context _context;

			/// <summary>
			/// Both fragments are created up front, so the activity's getters return a fragment
			/// even before the pager has instantiated any page.
			/// </summary>
			public ConnectToDeviceFragmentPagerAdapter(global::Android.Support.V4.App.FragmentManager fm, Context context) : base(fm)
			{
				_scanForDevicesFragment = new ScanForDevicesFragment();
				_connectFragment = new ConnectFragment();
				_context = context;
			}

			/// <summary>
			/// Positions other than 0 and 1 get no title.
			/// </summary>
			public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
			{
				switch (position)
				{
					case 0:
						return new Java.Lang.String(_context.GetString(Resource.String.AvailableRecorders));
					case 1:
						return new Java.Lang.String(_context.GetString(Resource.String.SpecifyARecorder));
				}
				return null;
			}

			public ConnectFragment GetConnectFragment()
			{
				return _connectFragment;
			}

			public ScanForDevicesFragment GetScanForDevicesFragment()
			{
				return _scanForDevicesFragment;
			}

			/// <summary>
			/// This count must match the positions handled in GetItem, GetPageTitleFormatted and
			/// InstantiateItem.
			/// </summary>
			public override int Count { get { return 2; } }

			public override global::Android.Support.V4.App.Fragment GetItem(int position)
			{
				switch (position)
				{
					case 0:
						return _scanForDevicesFragment;
					case 1:
						return _connectFragment;
				}
				return null;
			}

			/// <summary>
			/// Any position other than 0 is cast to ConnectFragment. That holds only while Count is
			/// 2.
			/// </summary>
			public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
			{
				var fragment = base.InstantiateItem(container, position);
				if (position == 0)
					_scanForDevicesFragment = (ScanForDevicesFragment)fragment;
				else
					_connectFragment = (ConnectFragment)fragment;
				return fragment;
			}
		}

		class ScanForDevicesFragment : global::Android.Support.V4.App.Fragment, IDialogInterfaceOnDismissListener, AdapterView.IOnItemClickListener
		{
			ScanForDevicesViewModel _viewModel;
			ProgressDialog _progressDialog;
			ListView _devicesListView;
			DevicesAdapter _devicesAdapter;
		
			public override void OnCreate(Bundle savedInstanceState)
			{
				base.OnCreate(savedInstanceState);
				// The view model's events drive the rest of the fragment: pinging events show and
				// hide the progress dialog, and collection changes redraw the list.
				_viewModel = EngineContext.Resolve<ScanForDevicesViewModel>();
				_viewModel.PingingStarted += HandlePingingStarted;
				_viewModel.PingingStopped += HandlePingingStopped;
				_viewModel.Devices.CollectionChanged += HandleDevicesUpdated;
				_progressDialog = new ProgressDialog(Activity);
				_progressDialog.SetMessage(GetString(Resource.String.SearchingForDevices));
				// Dismissing the dialog calls OnDismiss and stops pinging. This covers both the
				// user cancelling the search and HandlePingingStopped closing the dialog.
				_progressDialog.SetOnDismissListener(this);
				// Without this flag, OnCreateOptionsMenu is not called and the find and refresh
				// items never appear.
				HasOptionsMenu = true;
			}

			public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			{
				var view = inflater.Inflate(Resource.Layout.ScanForDevices, container, false);
				_devicesListView = view.FindViewById<ListView>(Resource.Id.DevicesListView);
				_devicesListView.EmptyView = view.FindViewById<TextView>(Resource.Id.EmptyTextView);
				_devicesListView.OnItemClickListener = this;
				// The adapter reads the view model's live collection rather than a copy. Count and
				// rows follow it directly, and HandleDevicesUpdated tells the list to redraw.
				_devicesAdapter = new DevicesAdapter(Activity, _viewModel.Devices);
				_devicesListView.Adapter = _devicesAdapter;
				return view;
			}

			public override void OnResume()
			{
				base.OnResume();
				// Runs on every resume, so the list is refreshed each time the screen comes back
				// to the front.
				_viewModel.Refresh();
			}

			public override void OnDestroy()
			{
				_viewModel.PingingStarted -= HandlePingingStarted;
				_viewModel.PingingStopped -= HandlePingingStopped;
				_viewModel.Devices.CollectionChanged -= HandleDevicesUpdated;
				_viewModel.Dispose();
				// The dialog is dismissed before disposal so it does not stay on screen with a
				// released handle.
				if (_progressDialog != null)
				{
					_progressDialog.Dismiss();
					_progressDialog.Dispose();
				}
			    _devicesAdapter.Dispose();
			    _devicesListView.Dispose();
				base.OnDestroy();
			}

			public override void OnCreateOptionsMenu(IMenu menu, MenuInflater menuInflater)
			{
				menuInflater.Inflate(Resource.Menu.ScanForDevicesMenu, menu);
				base.OnCreateOptionsMenu(menu, menuInflater);
			}

			public override bool OnOptionsItemSelected(IMenuItem item)
			{
				switch (item.ItemId)
				{
					case Resource.Id.find_device:
						// The progress dialog is shown by HandlePingingStarted when the view model
						// raises PingingStarted, not here.
						_viewModel.StartPinging();
						return true;
					case Resource.Id.refresh:
						_viewModel.RefreshAvailableService();
						return true;
					default:
						return base.OnOptionsItemSelected(item);
				}
			}

			public void Refresh()
			{
				_viewModel.Refresh();
			}

			void HandleDevicesUpdated(object sender, EventArgs e)
			{
				// The redraw is posted through App.RunOnUIThreadAsync before it touches the
				// adapter. The null-conditional covers a collection change that arrives before
				// OnCreateView has created the adapter.
				App.RunOnUIThreadAsync(() => { _devicesAdapter?.NotifyDataSetChanged(); });
			}

			void HandlePingingStopped(object sender, EventArgs e)
			{
				// Dismiss also fires OnDismiss, so StopPinging is called once more after pinging
				// has stopped.
				_progressDialog.Dismiss();
			}

			void HandlePingingStarted(object sender, EventArgs e)
			{
				_progressDialog.Show();
			}

			public void OnDismiss(IDialogInterface dialog)
			{
				_viewModel.StopPinging();
			}

			/// <summary>
			/// Pinging stops first so the search does not continue behind the form. A device with a
			/// StoredDevice connects at once; otherwise the form opens prefilled. The flag is set
			/// after LoadForDevice and before any tab change, so OnPageSelected keeps the loaded
			/// fields.
			/// </summary>
			public void OnItemClick(AdapterView parent, View view, int position, long id)
			{
				_viewModel.StopPinging();
				var connectionActivity = Activity as ConnectToDeviceActivity;
				if (connectionActivity == null)
					return;
				// The clicked position indexes the same collection the adapter draws from, so row
				// and device stay aligned.
				var device = _viewModel.Devices[position];
				connectionActivity.LoadForDevice(device);
				connectionActivity.DontClearFieldsOnPageSelected = true;
				if (device.StoredDevice == null)
				{
					connectionActivity.GoToConnectTab();
				}
				else
				{
					connectionActivity.ConnectForDevice();
				}
			}

			class DevicesAdapter : BaseAdapter
			{
				readonly LayoutInflater _layoutInflater;
				readonly System.Collections.ObjectModel.ObservableCollection<DeviceModel> _devices;
				readonly Context _context;

				public DevicesAdapter(Context context, System.Collections.ObjectModel.ObservableCollection<DeviceModel> devices)
				{
					_layoutInflater = LayoutInflater.FromContext(context);
					_devices = devices;
					_context = context;
				}

			    protected override void Dispose(bool disposing)
			    {
                    base.Dispose(disposing);
                    // Removes this adapter's handler from every device that is still in the
                    // collection.
                    if (_devices == null) return;
			        foreach (var device in _devices)
			        {
			            device.PropertyChanged -= DeviceOnPropertyChanged;
                    }

			    }

			    public override View GetView(int position, View convertView, ViewGroup parent)
				{
					ViewHolder viewHolder;
					// A new row is inflated and given a holder only when no recycled view is
					// offered. The info-icon click handler is attached once per row view. It reads
					// viewHolder.Position when clicked, so a recycled row reports the device it
					// currently shows.
					if (convertView == null)
					{
						convertView = _layoutInflater.Inflate(Resource.Layout.ScanForDevicesListItem, null);
						viewHolder = new ViewHolder
						{
							DeviceDisplayNameTextView = convertView.FindViewById<TextView>(Resource.Id.TextView1),
							DeviceStatusTextView = convertView.FindViewById<TextView>(Resource.Id.TextView2),
							DeviceInfoImageView = convertView.FindViewById<ImageView>(Resource.Id.ImageView1)
						};
						viewHolder.DeviceInfoImageView.Click += (sender, e) =>
						{
							DeviceInfoClicked(_devices[viewHolder.Position]);
						};
						convertView.SetTag(Resource.Id.ListItem, viewHolder);
					}
					else
					{
						viewHolder = (ViewHolder)convertView.GetTag(Resource.Id.ListItem);
					}
					// The position is updated on every bind, whether the row is new or recycled.
					viewHolder.Position = position;
					var device = _devices[position];
					// A redrawn row keeps a single subscription to its device; Dispose removes them.
					device.PropertyChanged -= DeviceOnPropertyChanged;
					device.PropertyChanged += DeviceOnPropertyChanged;
					viewHolder.DeviceDisplayNameTextView.Text = device.DisplayName;
					// The status text is chosen by the enum value's name. A status with any other
					// name leaves the text as it was.
					switch (device.Status.ToString())
					{
						case "Pending":
							viewHolder.DeviceStatusTextView.Text = _context.GetString(Resource.String.Checking);
							break;
						case "Online":
							viewHolder.DeviceStatusTextView.Text = _context.GetString(Resource.String.Available);
							break;
						case "Offline":
							viewHolder.DeviceStatusTextView.Text = _context.GetString(Resource.String.Unavailable);
							break;
					}
					// Online is drawn green and Offline red. Any other status, such as Pending, is
					// drawn black.
					switch (device.Status)
					{
						case DeviceOnlineStatus.Online:
							viewHolder.DeviceStatusTextView.SetTextColor(Color.Green);
							break;
						case DeviceOnlineStatus.Offline:
							viewHolder.DeviceStatusTextView.SetTextColor(Color.Red);
							break;
						default:
							viewHolder.DeviceStatusTextView.SetTextColor(Color.Black);
							break;
					}
					return convertView;
				}

			    void DeviceOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
			    {
			        // After the adapter's Java peer is released, Handle is IntPtr.Zero. Property
			        // changes arriving after that do not call NotifyDataSetChanged.
			        if (Handle != IntPtr.Zero)
			        {
			            NotifyDataSetChanged();
			        }
			    }

				void DeviceInfoClicked(DeviceModel device)
				{
					// The context is the fragment's Activity passed in OnCreateView, so the cast
					// holds inside this screen. The nested class can read the scan fragment's
					// private _viewModel through the activity's adapter.
					var connectionActivity = (ConnectToDeviceActivity) _context;
					var page = connectionActivity._adapter.GetScanForDevicesFragment();
					var viewModel = page?._viewModel;
					if (device == null || page == null || viewModel == null)
						return;
					viewModel.StopPinging();
					// The tab switches before the device is loaded, and the flag is not set.
					// OnPageSelected can therefore clear the form first, and LoadForDevice then
					// fills it. Reversing the two calls would leave the form empty.
					connectionActivity.GoToConnectTab();
					connectionActivity.LoadForDevice(device);
				}

				public override int Count { get { return _devices.Count; } }

				public override Java.Lang.Object GetItem(int position)
				{
					// No item objects are exposed: click handling reads _viewModel.Devices by
					// position instead.
					return null;
				}

				public override long GetItemId(int position)
				{
					return position;
				}
			}

			/// <summary>
			/// Derives from Java.Lang.Object so it can be stored with SetTag on a row view.
			/// </summary>
			class ViewHolder : Java.Lang.Object
			{
				public TextView DeviceDisplayNameTextView;
				public TextView DeviceStatusTextView;
				public ImageView DeviceInfoImageView;
				public int Position;
			}
		}

		class ConnectFragment : global::Android.Support.V4.App.Fragment
		{
			ConnectToDeviceViewModel _viewModel;
			EditText _ipAddressEditText;
			EditText _displayNameEditText;
			EditText _usernameEditText;
			EditText _passwordEditText;
			Switch _rememberPasswordSwitch;
			Button _connectButton;
			Button _forgetButton;


			public override void OnCreate(Bundle savedInstanceState)
			{
				base.OnCreate(savedInstanceState);
				_viewModel = EngineContext.Resolve<ConnectToDeviceViewModel>();
				_viewModel.PropertyChanged += OnViewModelPropertyChanged;
			}

			public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			{
				var view = inflater.Inflate(Resource.Layout.Connection, container, false);
				_ipAddressEditText = view.FindViewById<EditText>(Resource.Id.IPAddressEditText);
				_displayNameEditText = view.FindViewById<EditText>(Resource.Id.DisplayNameEditText);
				_usernameEditText = view.FindViewById<EditText>(Resource.Id.UsernameEditText);
				_passwordEditText = view.FindViewById<EditText>(Resource.Id.PasswordEditText);
				_rememberPasswordSwitch = view.FindViewById<Switch>(Resource.Id.RememberPasswordSwitch);
				_connectButton = view.FindViewById<Button>(Resource.Id.ConnectButton);
				_forgetButton = view.FindViewById<Button>(Resource.Id.ForgetButton);
				_ipAddressEditText.TextChanged += OnIpAddressTextChanged;
				_displayNameEditText.TextChanged += OnDisplayNameTextChanged;
				_usernameEditText.TextChanged += OnUsernameTextChanged;
				_passwordEditText.TextChanged += OnPasswordTextChanged;
				_rememberPasswordSwitch.CheckedChange += OnRememberPasswordChanged;
				_connectButton.Click += HandleConnectClicked;
				_forgetButton.Click += HandleForgetClicked;
				// These assignments fire the TextChanged handlers subscribed above. They write the
				// same values back into the view model, and OnViewModelPropertyChanged's equality
				// checks then stop any further writes.
				_ipAddressEditText.Text = _viewModel.IPAddress;
				_displayNameEditText.Text = _viewModel.DisplayName;
				_usernameEditText.Text = _viewModel.Username;
				_passwordEditText.Text = _viewModel.Password;
				_rememberPasswordSwitch.Checked = _viewModel.RememberPassword;
				_forgetButton.Visibility = _viewModel.IsEditing ? ViewStates.Visible : ViewStates.Gone;
				OnViewModelPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("OfflineMode"));
				return view;
			}

			public override void OnDestroy()
			{
				_viewModel.PropertyChanged -= OnViewModelPropertyChanged;
				_ipAddressEditText.TextChanged -= OnIpAddressTextChanged;
				_displayNameEditText.TextChanged -= OnDisplayNameTextChanged;
				_usernameEditText.TextChanged -= OnUsernameTextChanged;
				_passwordEditText.TextChanged -= OnPasswordTextChanged;
				_rememberPasswordSwitch.CheckedChange -= OnRememberPasswordChanged;
				_connectButton.Click -= HandleConnectClicked;
				_forgetButton.Click -= HandleForgetClicked;
				_viewModel.Dispose();
			    _ipAddressEditText.Dispose();
			    _displayNameEditText.Dispose();
			    _usernameEditText.Dispose();
			    _passwordEditText.Dispose();
			    _rememberPasswordSwitch.Dispose();
			    _connectButton.Dispose();
			    _forgetButton.Dispose();
				base.OnDestroy();
			}

			/// <summary>
			/// Each edit copies the widget's current value into the view model as it changes.
			/// </summary>
			void OnIpAddressTextChanged(object sender, EventArgs e)
			{
				_viewModel.IPAddress = _ipAddressEditText.Text;
			}

			void OnDisplayNameTextChanged(object sender, EventArgs e)
			{
				_viewModel.DisplayName = _displayNameEditText.Text;
			}

			void OnUsernameTextChanged(object sender, EventArgs e)
			{
				_viewModel.Username = _usernameEditText.Text;
			}

			void OnPasswordTextChanged(object sender, EventArgs e)
			{
				_viewModel.Password = _passwordEditText.Text;
			}

			void OnRememberPasswordChanged(object sender, EventArgs e)
			{
				_viewModel.RememberPassword = _rememberPasswordSwitch.Checked;
			}

			/// <summary>
			/// Mirrors view model changes into the widgets. A widget is written only when its value
			/// differs, which breaks the loop with the TextChanged handlers. The null checks cover
			/// property changes that arrive before OnCreateView has found the widgets.
			/// </summary>
			void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				switch (e.PropertyName)
				{
					case nameof(ConnectToDeviceViewModel.IPAddress):
						if (_ipAddressEditText != null && _ipAddressEditText.Text != _viewModel.IPAddress)
						{
							_ipAddressEditText.Text = _viewModel.IPAddress;
						}
						break;
					case nameof(ConnectToDeviceViewModel.DisplayName):
						if (_displayNameEditText != null && _displayNameEditText.Text != _viewModel.DisplayName)
						{
							_displayNameEditText.Text = _viewModel.DisplayName;
						}
						break;
					case nameof(ConnectToDeviceViewModel.Username):
						if (_usernameEditText != null && _usernameEditText.Text != _viewModel.Username)
						{
							_usernameEditText.Text = _viewModel.Username;
						}
						break;
					case nameof(ConnectToDeviceViewModel.Password):
						if (_passwordEditText != null && _passwordEditText.Text != _viewModel.Password)
						{
							_passwordEditText.Text = _viewModel.Password;
						}
						break;
					case nameof(ConnectToDeviceViewModel.RememberPassword):
						if (_rememberPasswordSwitch != null && _rememberPasswordSwitch.Checked != _viewModel.RememberPassword)
						{
							_rememberPasswordSwitch.Checked = _viewModel.RememberPassword;
						}
						break;
					case nameof(ConnectToDeviceViewModel.IsEditing):
						_forgetButton.Visibility = _viewModel.IsEditing ? ViewStates.Visible : ViewStates.Gone;
						break;
				}
			}

			/// <summary>
			/// After the stored device is forgotten, the scan list is refreshed and shown. The flag
			/// is false at this point, so the page change clears the form through LoadForNew.
			/// </summary>
			void HandleForgetClicked(object sender, EventArgs e)
			{
				_viewModel.Forget();
				var connectionActivity = Activity as ConnectToDeviceActivity;
				if (connectionActivity == null)
					return;
				connectionActivity.RefreshScanTab();
				connectionActivity.GoToScanTab();
			}

			void HandleConnectClicked(object sender, EventArgs e)
			{
				// The button path passes no handlers, so a failure only shows the popup.
				Connect(null, null);
			}

			public void LoadFor(DeviceModel deviceModel)
			{
				// The activity can call this before the fragment's OnCreate has resolved the view
				// model. In that case the call is skipped.
				_viewModel?.LoadFor(deviceModel);
			}

			/// <summary>
			/// The completion callback turns an unsuccessful response or a null session into an
			/// exception, so one catch block shows the popup. On success the session is stored on
			/// MelvaNorApplication, StartPageActivity starts and this activity finishes.
			/// completedHandler runs after the try/catch in every case, including success.
			/// </summary>
			public void Connect(Action<AuthenticateResponse, ConnectionSession> completedHandler, Action<Exception> exceptionHandler)
			{
				_viewModel.Connect((response, connectionSession) =>
				{
					try
					{
						if (!response.IsSuccessful)
						{
							throw new Exception(response.ErrorMessage);
						}
						if (connectionSession == null)
						{
							throw new InvalidOperationException("Unable to create a session.");
						}
						MelvaNorApplication.ConnectionSession = connectionSession;
						var intent = new Intent(Activity, typeof(StartPageActivity));
						StartActivity(intent);
						Activity.Finish();
					}
					catch (Exception exception)
					{
						// Once the activity is finishing or the fragment is detached, no popup is
						// shown.
						if (Activity != null && !Activity.IsFinishing)
						{
							string errorMessage;
							// Known message keys map to localized strings. For any other message,
							// an inner Java.Net.ConnectException shows the unreachable-device
							// text; otherwise the raw message is shown.
							switch (exception.Message)
							{
								case "TheDeviceDoesntHaveTheRequiredServicesRunning":
									errorMessage = GetString(Resource.String.TheDeviceDoesntHaveTheRequiredServicesRunning);
									break;
								case "YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount":
									errorMessage = GetString(Resource.String.YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount);
									break;
								case "TheUsernameAndPasswordAreRequired":
								// In this path the plain sentence form of the credentials message
								// gets the same localized text as its key.
								case "The username and password are required.":
									errorMessage = GetString(Resource.String.usernameandpasswordarerequired);
									break;
								default:
									errorMessage = (exception.InnerException is Java.Net.ConnectException) ? GetString(Resource.String.TheRequestedDeviceCouldntBeReached) : exception.Message;
									break;
							}
							Util.ShowPopup(GetString(Resource.String.ConnectFailed), errorMessage, Activity);
						}
					}
					completedHandler?.Invoke(response, connectionSession);
				}, exception =>
				{
					// exceptionHandler is invoked only inside this check, so callers are not
					// notified while the activity is finishing or detached.
					if (Activity != null && !Activity.IsFinishing)
					{
						string errorMessage;
						switch (exception.Message)
						{
							case "TheDeviceDoesntHaveTheRequiredServicesRunning":
								errorMessage = GetString(Resource.String.TheDeviceDoesntHaveTheRequiredServicesRunning);
								break;
							case "YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount":
								errorMessage = GetString(Resource.String.YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount);
								break;
							case "TheUsernameAndPasswordAreRequired":
								errorMessage = GetString(Resource.String.usernameandpasswordarerequired);
								break;
							default:
								errorMessage = exception.InnerException is Java.Net.ConnectException ? GetString(Resource.String.TheRequestedDeviceCouldntBeReached) : exception.Message;
								break;
						}
						Util.ShowPopup(GetString(Resource.String.ConnectFailed), errorMessage, Activity);
						exceptionHandler?.Invoke(exception);
					}
				});
			}

			public void LoadForNew()
			{
				// Null-conditional for the same reason as LoadFor: the page-change handler can
				// reach this fragment before its OnCreate has run.
				_viewModel?.LoadForNew();
			}
		}
	}
}
