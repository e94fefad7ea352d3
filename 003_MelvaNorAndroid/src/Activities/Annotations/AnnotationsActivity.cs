/*
 * Keeps the screen in portrait, turns on the action bar's up arrow in OnCreate, and closes the
 * activity when that arrow is pressed. Every other menu item goes to the base class.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace MelvaNor.Android.Activities.Annotations
{
    [Activity(
      Icon = "@drawable/annotationsandroidwhite",
      ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MelvanorMaterial")]
    public class AnnotationsActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    {
                        // Finish pops this activity, so the user lands back on whatever activity
                        // started it.
                        Finish();
                        return true;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
