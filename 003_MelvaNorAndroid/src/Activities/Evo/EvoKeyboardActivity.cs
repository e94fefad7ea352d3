/*
 * Shows a remote keypad whose buttons send key events to a connected device through an
 * EvoViewModel resolved from EngineContext. Most keys are views from the evo layout with Click
 * handlers that check MelvaNorApplication.ConnectionSession and then call KeyClicked or KeyHeld
 * with a KeyType. The Enter key is built in code as a DoubleTapLinearLayout. Its GestureDetector,
 * fed through OnTouch, turns single taps, double taps and long presses into separate view-model
 * calls. Typed text comes from an edit box that holds one space between keystrokes, so each new
 * character can be picked out and sent with CharacterPressed. OnDestroy detaches each Click,
 * LongClick and TextChanged handler and then disposes the view model and the views.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using QuasaNor.Api.Requests.Evo;
using QuasaNor.Client;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;
using QuasaNor.Client.ViewModels;
using Noodle;
using Color = Android.Graphics.Color;
using KeyType = QuasaNor.Api.Requests.Evo.KeyPressedRequest.KeyTypeEnum;
using Object = Java.Lang.Object;

namespace MelvaNor.Android.Activities.Evo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MelvaNorEvoRemoteMaterial", Icon = "@drawable/keypadandroidstartwhite")]
    public class EvoKeyboardActivity : AppCompatActivity, View.IOnTouchListener
    {   
        /// <summary>
        /// Created in OnCreate, it receives every key command and is disposed in OnDestroy.
        /// </summary>
        private EvoViewModel _viewModel;
        private LinearLayout _captureLinearLayout;
        private LinearLayout _upLinearLayout;
        private LinearLayout _recordLinearLayout;
        private LinearLayout _leftLinearLayout;
        /// <summary>
        /// Maps gestures on one key to view-model calls for the KeyType fixed at construction. It
        /// checks the connection session itself because it does not go through the activity's
        /// CheckConnection.
        /// </summary>
        private class MyOnGestureListener : GestureDetector.SimpleOnGestureListener
        {
            private readonly EvoViewModel _viewModel;
            private readonly KeyType _keyType;

            public MyOnGestureListener(EvoViewModel viewModel, KeyType keyType)
            {
                _viewModel = viewModel;
                _keyType = keyType;
            }

            /// <summary>
            /// Returning true claims the down event, so the detector keeps tracking the gesture and
            /// can report a tap, double tap or long press afterwards.
            /// </summary>
            public override bool OnDown(MotionEvent e)
            {
                return true;
            }

            /// <summary>
            /// A double tap sends KeyDoubleClicked. Without a session it reports the
            /// PleaseConnectToConfirm message instead and still consumes the event.
            /// </summary>
            public override bool OnDoubleTap(MotionEvent e)
            {
                if (MelvaNorApplication.ConnectionSession != null)
                {
                    _viewModel.KeyDoubleClicked(_keyType);
                }
                else
                {
                    App.HandleDeviceConnectionException(new RequestException(Application.Context.GetString(Resource.String.PleaseConnectToConfirm)));
                }

                return true;
            }

            /// <summary>
            /// This fires only after the double-tap timeout passes with no second tap, so a double
            /// tap never also sends a single KeyClicked.
            /// </summary>
            public override bool OnSingleTapConfirmed(MotionEvent e)
            {
                if (MelvaNorApplication.ConnectionSession != null)
                {
                    _viewModel.KeyClicked(_keyType);
                }
                else
                {
                    App.HandleDeviceConnectionException(new RequestException(Application.Context.GetString(Resource.String.PleaseConnectToConfirm)));
                }

                return true;
            }

            public override void OnLongPress(MotionEvent e)
            {
                if (MelvaNorApplication.ConnectionSession != null)
                {
                    _viewModel.KeyHeld(_keyType);
                }
                else
                {
                    App.HandleDeviceConnectionException(new RequestException(Application.Context.GetString(Resource.String.PleaseConnectToConfirm)));
                }
            }
        }

        /// <summary>
        /// A LinearLayout that carries its own GestureDetector. The activity's OnTouch recognizes
        /// it by type and forwards its touch events to Detector.
        /// </summary>
        private class DoubleTapLinearLayout : LinearLayout
        {
            public readonly GestureDetector Detector;

            public DoubleTapLinearLayout(Context context, EvoViewModel model, KeyType keyType) : base(context)
            {
                Detector = new GestureDetector(context, new MyOnGestureListener(model, keyType));
            }
        }

        private LinearLayout _enterLinearLayout;
        private TextView _enterTextView;
        private LinearLayout _rightLinearLayout;
        private LinearLayout _toolbarLinearLayout;
        private LinearLayout _downLinearLayout;
        private LinearLayout _homeLinearLayout;
        private LinearLayout _powerLinearLayout;
        private LinearLayout _keypadLinearLayout;
        private LinearLayout _secondRowLinearLayout;
        /// <summary>
        /// This edit box only receives soft-keyboard input. Between keystrokes its text is kept at
        /// a single space.
        /// </summary>
        private EditText _hiddenEditText;

        protected override void OnCreate(Bundle bundle)
        {
            // SetTaskDescription exists only from API level 21, so older devices skip the custom
            // recent-apps title, icon and colour. The call is made before base.OnCreate.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new ActivityManager.TaskDescription(GetString(Resource.String.VirtualKeypad), BitmapFactory.DecodeResource(Resources, Resource.Drawable.keypadandroidstartwhitelarge), Resources.GetColor(Resource.Color.PrimaryHighlightDark)));
            }

            base.OnCreate(bundle);

            _viewModel = EngineContext.Resolve<EvoViewModel>();
            // The session may be null at this point. Every key path checks it again before
            // anything is sent.
            _viewModel.ConnectClientTo(MelvaNorApplication.ConnectionSession);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = GetString(Resource.String.VirtualKeypad);

            SetContentView(Resource.Layout.evo);

            _captureLinearLayout = FindViewById<LinearLayout>(Resource.Id.captureLinearLayout);
            _captureLinearLayout.Click += OnCaptureButtonClicked;

            _upLinearLayout = FindViewById<LinearLayout>(Resource.Id.upLinearLayout);
            _upLinearLayout.Click += OnUpButtonClicked;

            _recordLinearLayout = FindViewById<LinearLayout>(Resource.Id.recordLinearLayout);
            _recordLinearLayout.Click += OnRecordButtonClicked;

            _leftLinearLayout = FindViewById<LinearLayout>(Resource.Id.leftLinearLayout);
            _leftLinearLayout.Click += OnLeftButtonClicked;

            _secondRowLinearLayout = FindViewById<LinearLayout>(Resource.Id.secondRowLinearLayout);

            // Enter is created in code so that it can be a DoubleTapLinearLayout. A width of 0
            // with weight 1 lets it share the row width with its siblings by weight.
            _enterLinearLayout = new DoubleTapLinearLayout(this, _viewModel, KeyType.Enter)
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent){Weight = 1}
            };
            _enterLinearLayout.SetBackgroundResource(Resource.Drawable.evolongselector);
            _enterLinearLayout.SetGravity(GravityFlags.Center); //Expects gravity as param
            // The activity's OnTouch passes this view's touches to its Detector. Clickable lets
            // the view's own touch handling still run, because OnTouch returns false.
            _enterLinearLayout.SetOnTouchListener(this);
            _enterLinearLayout.Clickable = true;
            _enterLinearLayout.Click += OnEnterButtonClicked;

            _enterTextView = new TextView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
            };
            _enterTextView.SetTextColor(Color.ParseColor("#e26458"));
            _enterTextView.SetTextSize(ComplexUnitType.Sp, 20);
            _enterTextView.Text = GetString(Resource.String.Enter);

            _enterLinearLayout.AddView(_enterTextView);
            // Inserted at child index 1 of the second row, so it follows whatever the row's first
            // child is.
            _secondRowLinearLayout.AddView(_enterLinearLayout, 1);
            
            _rightLinearLayout = FindViewById<LinearLayout>(Resource.Id.rightLinearLayout);
            _rightLinearLayout.Click += OnRightButtonClicked;

            _toolbarLinearLayout = FindViewById<LinearLayout>(Resource.Id.toolbarLinearLayout);
            _toolbarLinearLayout.Click += OnToolbarButtonClicked;
            // The toolbar key sends KeyClicked on a tap and KeyHeld on a long press.
            _toolbarLinearLayout.LongClick += OnToolbarButtonLongClicked;

            _downLinearLayout = FindViewById<LinearLayout>(Resource.Id.downLinearLayout);
            _downLinearLayout.Click += OnDownButtonClicked;

            _homeLinearLayout = FindViewById<LinearLayout>(Resource.Id.homeLinearLayout);
            _homeLinearLayout.Click += OnHomeButtonClicked;

            _powerLinearLayout = FindViewById<LinearLayout>(Resource.Id.powerLinearLayout);
            _powerLinearLayout.Click += OnPowerButtonClicked;

            _keypadLinearLayout = FindViewById<LinearLayout>(Resource.Id.keypadLinearLayout);
            _keypadLinearLayout.Click += OnKeyboardButtonClicked;

            _hiddenEditText = FindViewById<EditText>(Resource.Id.evo_et_temp);
            // The text is a sentinel space with the cursor placed after it. A typed character
            // turns the text into " x", which HandleEditingChanged reads and then clears.
            _hiddenEditText.Text = " ";
            _hiddenEditText.SetSelection(_hiddenEditText.Text.Length);
            _hiddenEditText.TextChanged += HandleEditingChanged;
        }

        protected override void OnDestroy()
        {
            // Each handler added in OnCreate is removed before the view model and views are
            // disposed, so no later event reaches a disposed object.
            base.OnDestroy();
           
            _enterLinearLayout.Click -= OnEnterButtonClicked;

            _powerLinearLayout.Click -= OnPowerButtonClicked;
            _keypadLinearLayout.Click -= OnKeyboardButtonClicked;

            _hiddenEditText.TextChanged -= HandleEditingChanged;

            _captureLinearLayout.Click -= OnCaptureButtonClicked;

            _upLinearLayout.Click -= OnUpButtonClicked;

            _recordLinearLayout.Click -= OnRecordButtonClicked;

            _leftLinearLayout.Click -= OnLeftButtonClicked;

            _rightLinearLayout.Click -= OnRightButtonClicked;

            _toolbarLinearLayout.Click -= OnToolbarButtonClicked;
            _toolbarLinearLayout.LongClick -= OnToolbarButtonLongClicked;
                
            _downLinearLayout.Click -= OnDownButtonClicked;

            _homeLinearLayout.Click -= OnHomeButtonClicked;

            // Disposes the view model first, then the managed wrapper of each view held in a
            // field.
            _viewModel.Dispose();

            _captureLinearLayout.Dispose();
            _upLinearLayout.Dispose();
            _recordLinearLayout.Dispose();
            _leftLinearLayout.Dispose();
            _secondRowLinearLayout.Dispose();
            _enterLinearLayout.Dispose();
            _enterTextView.Dispose();
            _hiddenEditText.Dispose();
            _rightLinearLayout.Dispose();
            _toolbarLinearLayout.Dispose();
            _downLinearLayout.Dispose();
            _homeLinearLayout.Dispose();
            _powerLinearLayout.Dispose();
            _keypadLinearLayout.Dispose();
        }

        public override bool OnOptionsItemSelected (IMenuItem item)
        {
            int id = item.ItemId;
            if (id == global::Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected (item);
        }

        /// <summary>
        /// Shared guard for the button handlers. Without a session it reports
        /// PleaseConnectToConfirm through App.HandleDeviceConnectionException and returns false, so
        /// no key is sent.
        /// </summary>
        private bool CheckConnection()
        {
            if (MelvaNorApplication.ConnectionSession == null)
            {
                App.HandleDeviceConnectionException(new RequestException(GetString(Resource.String.PleaseConnectToConfirm)));
                return false;
            }
            return true;
        }

        public void OnCaptureButtonClicked(object sender, EventArgs e)
        {
            if(CheckConnection())
                _viewModel.KeyClicked(KeyType.StillCapture); 
        }

        public void OnUpButtonClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
                _viewModel.KeyClicked(KeyType.Up);
        }

        public void OnRecordButtonClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
                _viewModel.KeyClicked(KeyType.Record);
        }

        public void OnLeftButtonClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
                _viewModel.KeyClicked(KeyType.Left);
        }

        public void OnRightButtonClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
                _viewModel.KeyClicked(KeyType.Right);
        }

        public void OnDownButtonClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
                _viewModel.KeyClicked(KeyType.Down);
        }

        public void OnToolbarButtonLongClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
                _viewModel.KeyHeld(KeyType.Toolbar);
        }

        public void OnToolbarButtonClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
                _viewModel.KeyClicked(KeyType.Toolbar);
        }

        public void OnHomeButtonClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
                _viewModel.KeyClicked(KeyType.Home);
        }

        /// <summary>
        /// Has no connection check. It restores the sentinel, focuses the edit box and asks the
        /// input method service to show the soft keyboard for it. The connection is checked only
        /// when characters arrive.
        /// </summary>
        private void OnKeyboardButtonClicked(object sender, EventArgs e)
        {
            _hiddenEditText.Text = " ";
            _hiddenEditText.SetSelection(_hiddenEditText.Text.Length);
            _hiddenEditText.RequestFocus();

            var inputMethodManager = (InputMethodManager)GetSystemService(InputMethodService);
            inputMethodManager.ShowSoftInput(_hiddenEditText, 0);
        }

        /// <summary>
        /// The connection is checked when the confirmation popup opens. PowerDownDevice runs only
        /// from the confirm button, and Cancel does nothing.
        /// </summary>
        private void OnPowerButtonClicked(object sender, EventArgs e)
        {
            if (CheckConnection())
            {
                Util.ShowPopup(GetString(Resource.String.PowerOff), GetString(Resource.String.PowerOffConfirmation),
                    this, GetString(Resource.String.PowerOff),
                    GetString(Resource.String.Cancel), () =>
                    {
                        _viewModel.PowerDownDevice();
                    }, () => { });
            }
        }

        private void HandleEditingChanged(object sender, EventArgs e)
        {
            // Ignores the sentinel itself. This also covers the TextChanged raised by the reset
            // below, which would otherwise start another round of sending and resetting.
            if (_hiddenEditText.Text == " ")
            {
                return;
            }

            if (CheckConnection())
            {
                // With the cursor after the space, typing "a" gives " a". That has length 2, so
                // Substring(1, 1) sends "a". Any other content is sent whole, such as "" after a
                // backspace removes the space, or longer inserted text.
                _viewModel.CharacterPressed(_hiddenEditText.Text.Length == 2 ? _hiddenEditText.Text.Substring(1, 1) : _hiddenEditText.Text);
            }
            
            // The text is reset even when there is no session, so the field never builds up
            // characters.
            _hiddenEditText.Text = " ";
            _hiddenEditText.SetSelection(_hiddenEditText.Text.Length);
        }

        private void OnEnterButtonClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns false so the touch is not consumed and the view's own click and pressed-state
        /// handling still runs. Views that are not a DoubleTapLinearLayout give null from the
        /// as-cast and are skipped.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            var doubleTapLinearLayout = v as DoubleTapLinearLayout;
            doubleTapLinearLayout?.Detector.OnTouchEvent(e);
            return false;
        }
    }
}
