/*
 * Shows a portrait help screen with two rows that open the bundled quickstart guide and user
 * manual PDFs in another app. Each tap first copies the PDF out of the app's assets into the
 * ApplicationData folder, only when it is not already there. It then hands ACTION_VIEW a content
 * URI under the MelvaNor.Android.MelvaNorContentProvider authority, with the file path after it.
 * OnCreate hooks the rows, OnDestroy unhooks and disposes them, and the up arrow finishes the
 * activity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.IO;
using Environment = System.Environment;
using Android.Support.V7.App;

namespace MelvaNor.Android.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MelvaNorHelpMaterial", Icon = "@drawable/helpandroidwhite")]
    public class HelpActivity : AppCompatActivity
    {
        private LinearLayout _quickstartGuideLinearLayout;
        private LinearLayout _usermanualLinearLayout;

        protected override void OnCreate(Bundle bundle)
        {
            // Sets the recent-apps title, icon and color; the API exists only from level 21.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new ActivityManager.TaskDescription(
                    GetString(Resource.String.app_help),
                    BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_launcher_whitemini),
                    Resources.GetColor(Resource.Color.primaryDark)));
            }

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.HelpLayout);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = GetString(Resource.String.app_help);

            _quickstartGuideLinearLayout = FindViewById<LinearLayout>(Resource.Id.QuickstartGuideLinearLayout);
            _usermanualLinearLayout = FindViewById<LinearLayout>(Resource.Id.UserManualLinearLayout);

            _quickstartGuideLinearLayout.Click += ViewQuickstart;
            _usermanualLinearLayout.Click += ViewUserManual;
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();

            _quickstartGuideLinearLayout.Click -= ViewQuickstart;
            _usermanualLinearLayout.Click -= ViewUserManual;

            _quickstartGuideLinearLayout.Dispose();
            _usermanualLinearLayout.Dispose();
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

        private void ViewUserManual(object sender, System.EventArgs e)
        {
            var filename = CopyFileFromAssetsToFilesIfNeeded("manual.pdf");
            // The full path returned by the copy is appended directly after the authority and its
            // slash, so the path part of the URI holds the absolute file path.
            var uri = global::Android.Net.Uri.Parse("content://MelvaNor.Android.MelvaNorContentProvider/" + filename);
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, "application/pdf");

            try
            {
                StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                // Shown when no installed app accepts application/pdf.
                Toast.MakeText(this, GetString(Resource.String.no_pdf_viewers), ToastLength.Long).Show();
            }
        }

        private void ViewQuickstart(object sender, System.EventArgs e)
        {
            // Same steps as ViewUserManual, for quickstart.pdf.
            var filename = CopyFileFromAssetsToFilesIfNeeded("quickstart.pdf");
            var uri = global::Android.Net.Uri.Parse("content://MelvaNor.Android.MelvaNorContentProvider/" + filename);
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, "application/pdf");
            try
            {
                StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(this, GetString(Resource.String.no_pdf_viewers), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Returns the ApplicationData folder, a slash and the file name, for example that folder
        /// followed by "/manual.pdf". The asset is copied only while that file is missing, so later
        /// taps reuse the existing file as it stands.
        /// </summary>
        private string CopyFileFromAssetsToFilesIfNeeded(string filename)
        {
            // Environment here is System.Environment, through the using alias, not the Android
            // class of the same name.
            var fullFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/" + filename;

            if (!System.IO.File.Exists(fullFilePath))
            {
                // The copy goes to a part file that takes the final name only once complete, so a
                // failed copy is made again next time.
                var outputStream = new FileStream(fullFilePath + ".part", FileMode.Create);
                // Reads the file of the same name from the assets packaged in the app.
                var inputStream = Assets.Open(filename);
                inputStream.CopyTo(outputStream);
                outputStream.Close();
                inputStream.Close();
                // The rename happens only after both streams are closed, so the final name appears
                // only for a fully written file.
                System.IO.File.Move(fullFilePath + ".part", fullFilePath);
            }

            return fullFilePath;
        }
    }
}
