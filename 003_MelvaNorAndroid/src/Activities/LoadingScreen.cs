/*
 * Launcher entry point that sets the recent-apps task description on API 21 and later, starts
 * SplashActivity and finishes at once. Because it finishes, Back from the splash menu does not
 * return here.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;

namespace MelvaNor.Android.Activities 
{
    [Activity(MainLauncher = true, Theme = "@style/Theme.Melvanor.Loading", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoadingScreen : Activity 
    {
        protected override void OnCreate(Bundle bundle) 
        {
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new ActivityManager.TaskDescription("MelvaNor", BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_melvanor), Color.ParseColor("#4c4d4f")));
            }

            base.OnCreate(bundle);
            
            StartActivity(typeof(SplashActivity));
            Finish();
        }
    }
}
