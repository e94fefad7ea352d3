/*
 * Shows a portrait feedback screen whose six tappable rows each launch another app through an
 * Intent: the store listing, an email share chooser, a tweet page, a Facebook share, a support
 * email and the phone dialer. OnCreate sets the layout and then binds each row to its handler.
 * OnDestroy removes those same handlers before disposing the rows, so the two lists must stay in
 * step. The up arrow in the action bar closes the screen. Only the Facebook and phone handlers
 * wrap StartActivity in a catch.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.Support.V7.App;
using Android.Net;

namespace MelvaNor.Android.Activities
{
    /// <summary>
    /// The Activity attribute registers this screen in the Android manifest, locked to portrait,
    /// with its own theme and icon.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MelvaNorFeedbackMaterial", Icon = "@drawable/feedbackandroidwhite")]
    public class FeedbackActivity : AppCompatActivity
    {
        /// <summary>
        /// Appended after the feedback text in the email share, and used as the shared content for
        /// Facebook in both the app share and the web sharer fallback.
        /// </summary>
        private const string UrlToShare = "http://www.quasanor.example/melvanor";

        /// <summary>
        /// Row views found in OnCreate and kept as fields so that OnDestroy can unhook and dispose
        /// the same instances.
        /// </summary>
        private LinearLayout _rateInGooglePlayLinearLayout;
        private LinearLayout _shareByEmailLinearLayout;
        private LinearLayout _shareOnTwitterLinearLayout;
        private LinearLayout _shareOnFacebookLinearLayout;
        private LinearLayout _phoneLinearLayout;
        private LinearLayout _emailLinearLayout;

        protected override void OnCreate(Bundle bundle)
        {
            // Task descriptions set the title, icon and color shown in the recent-apps list, and
            // the API only exists from level 21, so older devices skip the call.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new ActivityManager.TaskDescription(
                    GetString(Resource.String.app_feedback),
                    BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_launcher_mini),
                    Resources.GetColor(Resource.Color.primary)));
            }

            base.OnCreate(bundle);

            // The layout must be set before any FindViewById, or the lookups below return null and
            // the Click hookups throw.
            SetContentView(Resource.Layout.FeedbackLayout);

            // Shows the up arrow, whose tap arrives in OnOptionsItemSelected as
            // Android.Resource.Id.Home.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = GetString(Resource.String.app_feedback);

            _rateInGooglePlayLinearLayout = FindViewById<LinearLayout>(Resource.Id.RateInGooglePlayLinearLayout);
            _rateInGooglePlayLinearLayout.Click += RateInGooglePlay;

            _shareByEmailLinearLayout = FindViewById<LinearLayout>(Resource.Id.ShareByEmailLinearLayout);
            _shareByEmailLinearLayout.Click += ShareByEmail;

            _shareOnTwitterLinearLayout = FindViewById<LinearLayout>(Resource.Id.ShareOnTwitterLinearLayout);
            _shareOnTwitterLinearLayout.Click += ShareOnTwitter;

            _shareOnFacebookLinearLayout = FindViewById<LinearLayout>(Resource.Id.ShareOnFacebookLinearLayout);
            _shareOnFacebookLinearLayout.Click += ShareOnFacebook;

            _emailLinearLayout = FindViewById<LinearLayout>(Resource.Id.EmailLinearLayout);
            _emailLinearLayout.Click += SendSupportEmail;

            _phoneLinearLayout = FindViewById<LinearLayout>(Resource.Id.PhoneLinearLayout);
            _phoneLinearLayout.Click += CallSupport;
        }

        /// <summary>
        /// Each handler removed here matches one added in OnCreate, so adding a row means changing
        /// both methods.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            _rateInGooglePlayLinearLayout.Click -= RateInGooglePlay;
            _shareByEmailLinearLayout.Click -= ShareByEmail;
            _shareOnTwitterLinearLayout.Click -= ShareOnTwitter;
            _shareOnFacebookLinearLayout.Click -= ShareOnFacebook;
            _emailLinearLayout.Click -= SendSupportEmail;
            _phoneLinearLayout.Click -= CallSupport;

            _rateInGooglePlayLinearLayout.Dispose();
            _shareByEmailLinearLayout.Dispose();
            _shareOnTwitterLinearLayout.Dispose();
            _shareOnFacebookLinearLayout.Dispose();
            _emailLinearLayout.Dispose();
            _phoneLinearLayout.Dispose();
        }

        /// <summary>
        /// The up arrow only finishes this activity, which returns to whatever launched it; every
        /// other item goes to the base class.
        /// </summary>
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

        /// <summary>
        /// Opens the store listing for package melvanor.android through a plain https address,
        /// which the store app or a browser can handle.
        /// </summary>
        private void RateInGooglePlay(object sender, EventArgs e)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetData(global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=melvanor.android"));
            StartActivity(intent);
        }

        private void ShareByEmail(object sender, EventArgs e)
        {
            // ACTION_SENDTO with a mailto URI and an empty address limits the chooser to email
            // apps and leaves the recipient to the user; the body is the feedback text, two
            // newlines, then UrlToShare.
            var intent = new Intent(Intent.ActionSendto, global::Android.Net.Uri.FromParts("mailto", "", null));
            intent.PutExtra(Intent.ExtraText, GetString(Resource.String.app_feedback_mail) + "\n\n" + UrlToShare);
            StartActivity(Intent.CreateChooser(intent, GetString(Resource.String.app_feedback_share_by)));
        }

        private void ShareOnTwitter(object sender, EventArgs e)
        {
            var intent = new Intent(Intent.ActionView);
            // The tweet text comes from a string resource and is appended to the query string as
            // it is, for a browser or the Twitter app to open.
            intent.SetData(global::Android.Net.Uri.Parse("http://www.twitter.com/intent/tweet?text=" + GetString(Resource.String.app_feedback_twitter)));
            StartActivity(intent);
        }

        private void ShareOnFacebook(object sender, EventArgs e)
        {
            // First tries to hand plain text straight to the installed Facebook app. It lists
            // every activity that accepts ACTION_SEND of text/plain and pins the intent to the
            // first whose lower-cased package name starts with the Facebook app's package id.
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, UrlToShare);

            var facebookAppFound = false;
            var matches = PackageManager.QueryIntentActivities(intent, 0);
            foreach (var resInfo in matches)
            {
                if (resInfo.ActivityInfo.PackageName.ToLower().StartsWith("com.facebook.katana"))
                {
                    intent.SetPackage(resInfo.ActivityInfo.PackageName);
                    facebookAppFound = true;
                    break;
                }
            }

            // With no matching package the send intent is replaced by a VIEW of the web sharer
            // page, with UrlToShare as its u parameter.
            if (!facebookAppFound)
            {
                intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://www.facebook.com/sharer/sharer.php?u=" + UrlToShare));
            }

            // A failed launch is only written to the console, and the user sees nothing.
            try
            {
                StartActivity(intent);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }

        private void SendSupportEmail(object sender, EventArgs e)
        {
            // The mailto URI already carries the support address, so only the subject is added;
            // the chooser title comes from a string resource.
            var intent = new Intent(Intent.ActionSendto, global::Android.Net.Uri.FromParts("mailto", "support@quasanor.example", null));
            intent.PutExtra(Intent.ExtraSubject, "MelvaNor Android Support");
            StartActivity(Intent.CreateChooser(intent, GetString(Resource.String.support_email)));
        }

        private void CallSupport(object sender, EventArgs e)
        {
            // ACTION_DIAL opens the dialer with the number filled in but does not place the call.
            // If no app handles it, a toast explains why nothing opened.
            try
            {
                var uri = global::Android.Net.Uri.Parse("tel:5555550100");
                var intent = new Intent(Intent.ActionDial, uri);
                StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(this, "No applications available to make a phone call", ToastLength.Long).Show();
            }
        }
    }
}
