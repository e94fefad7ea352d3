/*
 * Home screen for a connected device, shown only while MelvaNorApplication.ConnectionSession is
 * set; without a session OnCreate finishes immediately. It resolves a StartPageViewModel connected
 * to that session, titles the screen with the device's display name, and wires the fixed current
 * case, review and worklist entries. The other grid cells are filled according to the endpoints
 * the session reports. The handler placed in each cell is kept in a field so OnDestroy can detach
 * exactly what was attached. Closing a case goes through a confirmation popup and reports one of
 * three outcomes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client;
using QuasaNor.Client.Models;
using Noodle;
using System;
using System.Linq;

namespace MelvaNor.Android.Activities
{
    [Activity(Icon = "@drawable/connectandroidwhite", Theme = "@style/Theme.MelvaNorConnectedMaterial", ScreenOrientation = ScreenOrientation.Portrait)]
    public class StartPageActivity : AppCompatActivity
    {
        private StartPageViewModel _viewModel;

        private TextView _currentCaseTextView;
        private TextView _reviewTextView;
        private TextView _worklistTextView;
        private TextView _secondRowColumnOneTextView;
        private TextView _secondRowColumnTwoTextView;
        private TextView _secondRowColumnThreeTextView;
        private TextView _thirdRowColumnOneTextView;
        /// <summary>
        /// Each handler field holds whichever method OnCreate attached to its cell, or stays null
        /// when the cell is hidden. OnDestroy unsubscribes through these fields because the choice
        /// depends on the device's endpoints.
        /// </summary>
        private EventHandler _secondRowColumnOneHandler;
        private EventHandler _secondRowColumnTwoHandler;
        private EventHandler _secondRowColumnThreeHandler;
        private EventHandler _thirdRowColumnOneHandler;

        #region Activity Methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Returning before SetContentView leaves every view field null, which is why OnDestroy
            // checks each one before use.
            if (MelvaNorApplication.ConnectionSession == null)
            {
                Finish();
                return;
            }

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _viewModel = EngineContext.Resolve<StartPageViewModel>();
            _viewModel.ConnectClientTo(MelvaNorApplication.ConnectionSession);
            
            // The device's GetDisplayName supplies the action-bar title and, on API 21 and later,
            // the recent-apps label.
            Title = MelvaNorApplication.ConnectionSession.Device.GetDisplayName();

            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new ActivityManager.TaskDescription(MelvaNorApplication.ConnectionSession.Device.GetDisplayName(), BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_review_black), Resources.GetColor(Resource.Color.melvanor_connected_actionbar)));
            }

            SetContentView(Resource.Layout.start_page);

            _currentCaseTextView = FindViewById<TextView>(Resource.Id.current_case_textview);
            _currentCaseTextView.Click += CurrentCaseSelected;

            _reviewTextView = FindViewById<TextView>(Resource.Id.review_textview);
            _reviewTextView.Click += ReviewSelected;

            _worklistTextView = FindViewById<TextView>(Resource.Id.worklist_textview);
            _worklistTextView.Click += WorklistSelected;

            _secondRowColumnOneTextView = FindViewById<TextView>(Resource.Id.second_row_one_textview);
            _secondRowColumnTwoTextView = FindViewById<TextView>(Resource.Id.second_row_two_textview);
            _secondRowColumnThreeTextView = FindViewById<TextView>(Resource.Id.second_row_three_textview);
            _thirdRowColumnOneTextView = FindViewById<TextView>(Resource.Id.third_row_one_textview);

            // The cell layout depends on two flags. isEvo is set when any endpoint is named "evo",
            // and isClosable is also set when an endpoint named "core" reports version 1.3.0 or
            // later.
            var isEvo = false;
            var isClosable = false;
            if (MelvaNorApplication.ConnectionSession.ServiceInfo.Endpoints.Any(endpoint => endpoint.Name == "evo"))
            {
                isEvo = true;
                var coreServiceInfo = MelvaNorApplication.ConnectionSession.ServiceInfo.Endpoints.FirstOrDefault(endpoint => endpoint.Name == "core");
                // Versions compare component by component, so "1.3.0" and "1.10.2" pass and
                // "1.2.9" does not. A two-part "1.3" counts as below 1.3.0 because its missing
                // build number compares lower. A missing core endpoint leaves isClosable false,
                // and a version string Version.Parse cannot read throws inside OnCreate.
                isClosable = coreServiceInfo != null && Version.Parse(coreServiceInfo.Version) >= new Version(1, 3, 0);
            }

            // With both flags, the second row holds keyboard, info and close case, and the third
            // row holds disconnect. With isEvo alone, the second row holds keyboard, info and
            // disconnect, and the third row is hidden. Otherwise only info and disconnect are
            // shown, and the last two cells are hidden.
            if (isEvo)
            {
                _secondRowColumnOneTextView.Text = Resources.GetString(Resource.String.keyboard);
                _secondRowColumnOneTextView.SetCompoundDrawablesWithIntrinsicBounds(null, GetDrawable(Resource.Drawable.ic_keyboard_black), null, null);
                _secondRowColumnOneHandler = KeypadSelected;
                _secondRowColumnOneTextView.Click += _secondRowColumnOneHandler;
                _secondRowColumnTwoTextView.Text = Resources.GetString(Resource.String.info);
                _secondRowColumnTwoTextView.SetCompoundDrawablesWithIntrinsicBounds(null, GetDrawable(Resource.Drawable.ic_info_black), null, null);
                _secondRowColumnTwoHandler = InfoSelected;
                _secondRowColumnTwoTextView.Click += _secondRowColumnTwoHandler;

                if (isClosable)
                {
                    _secondRowColumnThreeTextView.Text = Resources.GetString(Resource.String.close_case);
                    _secondRowColumnThreeTextView.SetCompoundDrawablesWithIntrinsicBounds(null, GetDrawable(Resource.Drawable.ic_closecase_black), null, null);
                    _secondRowColumnThreeHandler = CloseCaseSelected;
                    _secondRowColumnThreeTextView.Click += _secondRowColumnThreeHandler;

                    _thirdRowColumnOneTextView.Text = Resources.GetString(Resource.String.disconnect);
                    _thirdRowColumnOneTextView.SetCompoundDrawablesWithIntrinsicBounds(null, GetDrawable(Resource.Drawable.ic_disconnect_black), null, null);
                    _thirdRowColumnOneHandler = DisconnectSelected;
                    _thirdRowColumnOneTextView.Click += _thirdRowColumnOneHandler;
                }
                else
                {
                    _secondRowColumnThreeTextView.Text = Resources.GetString(Resource.String.disconnect);
                    _secondRowColumnThreeTextView.SetCompoundDrawablesWithIntrinsicBounds(null, GetDrawable(Resource.Drawable.ic_disconnect_black), null, null);
                    _secondRowColumnThreeHandler = DisconnectSelected;
                    _secondRowColumnThreeTextView.Click += _secondRowColumnThreeHandler;
                    // Invisible rather than gone, so the hidden cell keeps its space and the other
                    // cells stay where the layout places them.
                    _thirdRowColumnOneTextView.Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                _secondRowColumnOneTextView.Text = Resources.GetString(Resource.String.info);
                _secondRowColumnOneTextView.SetCompoundDrawablesWithIntrinsicBounds(null, GetDrawable(Resource.Drawable.ic_info_black), null, null);
                _secondRowColumnOneHandler = InfoSelected;
                _secondRowColumnOneTextView.Click += _secondRowColumnOneHandler;
                _secondRowColumnTwoTextView.Text = Resources.GetString(Resource.String.disconnect);
                _secondRowColumnTwoTextView.SetCompoundDrawablesWithIntrinsicBounds(null, GetDrawable(Resource.Drawable.ic_disconnect_black), null, null);
                _secondRowColumnTwoHandler = DisconnectSelected;
                _secondRowColumnTwoTextView.Click += _secondRowColumnTwoHandler;
                _secondRowColumnThreeTextView.Visibility = ViewStates.Invisible;
                _thirdRowColumnOneTextView.Visibility = ViewStates.Invisible;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // These checks matter when OnCreate returned early for a missing session, because then
            // no view was looked up.
            if (_currentCaseTextView != null)
            {
                _currentCaseTextView.Click -= CurrentCaseSelected;
                _currentCaseTextView.Dispose();
            }

            if (_reviewTextView != null)
            {
                _reviewTextView.Click -= ReviewSelected;
                _reviewTextView.Dispose();
            }

            if (_worklistTextView != null)
            {
                _worklistTextView.Click -= WorklistSelected;
                _worklistTextView.Dispose();
            }

            if (_secondRowColumnOneTextView != null)
            {
                // The stored delegate is removed rather than a fixed method, because this cell
                // holds KeypadSelected or InfoSelected depending on the layout chosen in OnCreate.
                _secondRowColumnOneTextView.Click -= _secondRowColumnOneHandler;
                _secondRowColumnOneTextView.Dispose();
            }

            if (_secondRowColumnTwoTextView != null)
            {
                _secondRowColumnTwoTextView.Click -= _secondRowColumnTwoHandler;
                _secondRowColumnTwoTextView.Dispose();
            }

            if (_secondRowColumnThreeTextView != null)
            {
                _secondRowColumnThreeTextView.Click -= _secondRowColumnThreeHandler;
                _secondRowColumnThreeTextView.Dispose();
            }

            if (_thirdRowColumnOneTextView != null)
            {
                _thirdRowColumnOneTextView.Click -= _thirdRowColumnOneHandler;
                _thirdRowColumnOneTextView.Dispose();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Home is the up arrow enabled in OnCreate. Finishing returns to whichever screen
                // started this one, and returning true marks the item handled.
                case global::Android.Resource.Id.Home:
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion

        private void CurrentCaseSelected(object sender, EventArgs e)
        {
            StartActivity(typeof(Cases.CurrentCaseActivity));
        }

        private void ReviewSelected(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(Review.ReviewActivity));
            // The "UseConnectionSession" extra set to true separates this launch from the splash
            // menu's local cases entry, which opens the same ReviewActivity without it.
            intent.PutExtra("UseConnectionSession", true);
            StartActivity(intent);
        }

        private void WorklistSelected(object sender, EventArgs e)
        {
            StartActivity(typeof(Worklist.WorklistActivity));
        }

        /// <summary>
        /// Attached only when the session reports an "evo" endpoint.
        /// </summary>
        private void KeypadSelected(object sender, EventArgs e)
        {
            StartActivity(typeof(Evo.EvoKeyboardActivity));
        }

        /// <summary>
        /// Reached from the second row's first or second cell, depending on whether the session
        /// reports an "evo" endpoint.
        /// </summary>
        private void InfoSelected(object sender, EventArgs e)
        {
            StartActivity(typeof(DeviceInfoActivity));
        }

        private void DisconnectSelected(object sender, EventArgs e)
        {
            // Disconnecting just closes this screen; the splash menu clears the session when it
            // shows again.
            Finish();
        }

        private void CloseCaseSelected(object sender, EventArgs eventArgs)
        {
            // Asks for confirmation with OK and Cancel labels. The first callback requests the
            // close, and the second does nothing.
            Util.ShowPopup(GetString(Resource.String.close_case_status_title), "", this, GetString(Resource.String.button_okay), GetString(Resource.String.button_cancel), () =>
            {
                _viewModel.CloseCase(response =>
                {
                    // An unsuccessful response shows its ErrorMessage under the failure title. A
                    // successful one with WasCaseClosed shows the success message. A successful
                    // one where the case stayed open shows the failed-status message.
                    if (!response.IsSuccessful)
                    {
                        Util.ShowPopup(GetString(Resource.String.tranfer_failed_title), response.ErrorMessage, this);
                    }
                    else if (response.WasCaseClosed)
                    {
                        Util.ShowPopup(GetString(Resource.String.transfer_successful_title), GetString(Resource.String.caseclosed_successstatus_message), this);
                    }
                    else
                    {
                        Util.ShowPopup(GetString(Resource.String.tranfer_failed_title), GetString(Resource.String.caseclosed_failedstatus_message), this);
                    }
                });
            }, () => { });
        }
    }
}
