/*
 * Main menu shown after launch. Each row starts another activity, and the connect row asks
 * SplashViewModel to reconnect to the last device. A successful connection stores the session in
 * MelvaNorApplication.ConnectionSession and opens StartPageActivity. OnResume clears that shared
 * session and refreshes the view model each time the menu comes back to the front. The view
 * model's IsLoading property drives a single ProgressDialog through PropertyChanged, and failures
 * from either connect callback become an alert, with three known error keys mapped to localized
 * text.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using QuasaNor.Api.Requests.Core.General;
using QuasaNor.Client;
using QuasaNor.Client.ViewModels;
using Noodle;
using Java.Net;
using System;
using System.ComponentModel;

namespace MelvaNor.Android.Activities
{
    [Activity(Label = "MelvaNor", Theme = "@style/Theme.Melvanor.Splash", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        private SplashViewModel _viewModel;

        private LinearLayout _connectToLastDeviceLinearLayout;
        private LinearLayout _connectToAnotherDeviceLinearLayout;
        private LinearLayout _casesLinearLayout;
        private LinearLayout _settingsLinearLayout;
        private LinearLayout _helpLinearLayout;
        private LinearLayout _feedbackLinearLayout;
        /// <summary>
        /// Created once in OnCreate and reused for every connection attempt; OnPropertyChanged
        /// shows and hides it.
        /// </summary>
        private ProgressDialog _progressDialog;

        #region Activity Methods

        protected override void OnCreate(Bundle bundle)
        {
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new ActivityManager.TaskDescription("MelvaNor", BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_melvanor), Color.ParseColor("#4c4d4f")));
            }

            base.OnCreate(bundle);

            _viewModel = EngineContext.Resolve<SplashViewModel>();
            _viewModel.PropertyChanged += OnPropertyChanged;

            SetContentView(Resource.Layout.splash);

            _connectToLastDeviceLinearLayout = FindViewById<LinearLayout>(Resource.Id.connect_linearlayout);
            _connectToLastDeviceLinearLayout.Click += OnConnectToLastDeviceClicked;

            _connectToAnotherDeviceLinearLayout = FindViewById<LinearLayout>(Resource.Id.select_other_device_linearlayout);
            _connectToAnotherDeviceLinearLayout.Click += OnSelectOtherDeviceClicked;

            _casesLinearLayout = FindViewById<LinearLayout>(Resource.Id.local_cases_linearlayout);
            _casesLinearLayout.Click += OnLocalCasesClicked;

            _settingsLinearLayout = FindViewById<LinearLayout>(Resource.Id.settings_linearlayout);
            _settingsLinearLayout.Click += OnSettingsClicked;

            _helpLinearLayout = FindViewById<LinearLayout>(Resource.Id.help_linearlayout);
            _helpLinearLayout.Click += OnHelpClicked;

            _feedbackLinearLayout = FindViewById<LinearLayout>(Resource.Id.feedback_linearlayout);
            _feedbackLinearLayout.Click += OnFeedbackClicked;

            _progressDialog = new ProgressDialog(this);
            _progressDialog.SetMessage(GetString(Resource.String.connecting));

            // An activity that starts this one can pass a connection error in the
            // "RequestExceptionMessage" extra. It is shown as an alert whose OK button only closes
            // it.
            if (Intent.HasExtra("RequestExceptionMessage"))
            {
                var builder = new AlertDialog.Builder(this);

                builder.SetPositiveButton(GetString(Resource.String.button_okay), (sender, args) => { });
                builder.SetMessage(Intent.GetStringExtra("RequestExceptionMessage"));
                builder.SetTitle(Resource.String.connection_error_title);
                builder.Show();

                // Removing the extra from the activity's Intent keeps later reads of Intent from
                // showing the same error again.
                Intent.RemoveExtra("RequestExceptionMessage");
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // With the shared session cleared, StartPageActivity finishes at once if it is
            // launched again, so a new successful connection is needed first. Refresh then updates
            // the view model's state for the redisplayed menu.
            MelvaNorApplication.ConnectionSession = null;

            _viewModel.Refresh();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _viewModel.PropertyChanged -= OnPropertyChanged;
            _connectToLastDeviceLinearLayout.Click -= OnConnectToLastDeviceClicked;
            _connectToAnotherDeviceLinearLayout.Click -= OnSelectOtherDeviceClicked;
            _casesLinearLayout.Click -= OnLocalCasesClicked;
            _settingsLinearLayout.Click -= OnSettingsClicked;
            _helpLinearLayout.Click -= OnHelpClicked;
            _feedbackLinearLayout.Click -= OnFeedbackClicked;

            _viewModel.Dispose();
            _connectToLastDeviceLinearLayout.Dispose();
            _connectToAnotherDeviceLinearLayout.Dispose();
            _casesLinearLayout.Dispose();
            _settingsLinearLayout.Dispose();
            _helpLinearLayout.Dispose();
            _feedbackLinearLayout.Dispose();

            if (_progressDialog != null)
            {
                _progressDialog.Dismiss();
                _progressDialog.Dispose();
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsLoading":
                    // Only "IsLoading" is handled, and other property names pass through with no
                    // effect. The dialog is shown exactly while the view model reports loading.
                    if (_viewModel.IsLoading)
                    {
                        _progressDialog.Show();
                    }
                    else
                    {
                        _progressDialog.Dismiss();
                    }
                    break;
            }
        }

        #endregion

        private void OnConnectToLastDeviceClicked(object sender, EventArgs eventArgs)
        {
            // ConnectToLastDevice takes two callbacks. The first receives the authenticate
            // response and the session, and the second receives an exception. Both build the same
            // kind of error alert.
            _viewModel.ConnectToLastDevice(delegate(AuthenticateResponse response, ConnectionSession connectionSession)
            {
                try
                {
                    // Failures inside the first callback are raised as exceptions so the catch
                    // below can turn them into an alert. An unsuccessful response uses its
                    // ErrorMessage as the exception text, and that text may be one of the keys
                    // matched in the switch.
                    if (!response.IsSuccessful)
                        throw new Exception(response.ErrorMessage);
                    
                    if (connectionSession == null)
                        throw new Exception("Unable to create session.");

                    // The session is stored before StartActivity because StartPageActivity reads
                    // it in OnCreate and finishes at once when it is null.
                    MelvaNorApplication.ConnectionSession = connectionSession;

                    StartActivity(typeof(StartPageActivity));
                }
                catch (Exception ex)
                {
                    // IsFinishing keeps a dialog from being built for an activity that is closing,
                    // for example when the callback returns after the user has left. In that case
                    // the error is dropped without a message.
                    if (!IsFinishing)
                    {
                        var exceptionAlertDialog = new AlertDialog.Builder(this);
                        exceptionAlertDialog.SetTitle(Resource.String.connection_error_title);

                        // The error text is matched as a key, and three known keys become
                        // localized messages. For example, "YouHaveNotConnectedToAnyDeviceYet"
                        // shows the youhaventconnected string.
                        switch (ex.Message)
                        {
                            case "YouHaveNotConnectedToAnyDeviceYet":
                                exceptionAlertDialog.SetMessage(GetString(Resource.String.youhaventconnected));
                                break;
                            case "YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount":
                                exceptionAlertDialog.SetMessage(GetString(Resource.String.defaultpassword));
                                break;
                            case "TheDeviceDoesntHaveTheRequiredServicesRunning":
                                exceptionAlertDialog.SetMessage(GetString(Resource.String.servicenotfound));
                                break;
                            default:
                                // Any other error shows the generic could-not-connect message when
                                // its inner exception is a Java ConnectException, and its own text
                                // otherwise. The exceptions thrown in the try above carry no inner
                                // exception, so they show their message text.
                                if (ex.InnerException is ConnectException)
                                {
                                    exceptionAlertDialog.SetMessage(GetString(Resource.String.could_not_connect_to_last_device));
                                }
                                else
                                {
                                    exceptionAlertDialog.SetMessage(ex.Message);
                                }
                                break;
                        }

                        exceptionAlertDialog.SetPositiveButton(Resource.String.button_okay, (s, e) => { });
                        exceptionAlertDialog.Create().Show();
                    }
                }
            },
                exception =>
                {
                    // Same mapping as the catch block above, applied here to exceptions handed to
                    // the second callback.
                    if (!IsFinishing)
                    {
                        var exceptionAlertDialog = new AlertDialog.Builder(this);
                        exceptionAlertDialog.SetTitle(Resource.String.connection_error_title);

                        switch (exception.Message)
                        {
                            case "YouHaveNotConnectedToAnyDeviceYet":
                                exceptionAlertDialog.SetMessage(GetString(Resource.String.youhaventconnected));
                                break;
                            case "YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount":
                                exceptionAlertDialog.SetMessage(GetString(Resource.String.defaultpassword));
                                break;
                            case "TheDeviceDoesntHaveTheRequiredServicesRunning":
                                exceptionAlertDialog.SetMessage(GetString(Resource.String.servicenotfound));
                                break;
                            default:
                                if (exception.InnerException is ConnectException)
                                {
                                    exceptionAlertDialog.SetMessage(GetString(Resource.String.could_not_connect_to_last_device));
                                }
                                else
                                {
                                    exceptionAlertDialog.SetMessage(exception.Message);
                                }
                                break;
                        }

                        exceptionAlertDialog.SetPositiveButton(Resource.String.button_okay, (s, e) => { });
                        exceptionAlertDialog.Create().Show();
                    }
                });
        }

        private void OnSelectOtherDeviceClicked(object sender, EventArgs e)
        {
            StartActivity(typeof(ConnectToDeviceActivity));
        }

        private void OnLocalCasesClicked(object sender, EventArgs e)
        {
            // Opens ReviewActivity without the "UseConnectionSession" extra that StartPageActivity
            // passes for the same screen.
            StartActivity(typeof(Review.ReviewActivity));
        }

        private void OnSettingsClicked(object sender, EventArgs e)
        {
            StartActivity(typeof(SettingsActivity));
        }

        private void OnHelpClicked(object sender, EventArgs e)
        {
            StartActivity(typeof(HelpActivity));
        }

        private void OnFeedbackClicked(object sender, EventArgs e)
        {
            StartActivity(typeof(FeedbackActivity));
        }
    }
}
