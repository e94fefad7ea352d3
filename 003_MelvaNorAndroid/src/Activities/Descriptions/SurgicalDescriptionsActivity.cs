/*
 * Portrait activity that shows the action bar's up arrow and closes itself when that arrow is
 * tapped.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using QuasaNor.Client;
using QuasaNor.Client.Services;
using QuasaNor.Client.ViewModels;

namespace MelvaNor.Android.Activities.Descriptions
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MelvanorMaterial", Icon = "@drawable/surgicaldescriptionsandroidwhite")]
    public class SurgicalDescriptionsActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // The up arrow reports the framework id android.R.id.home. Finish closes this activity
            // and returning true marks the item as handled. Any other item goes to the base class.
            if (id == global::Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected (item);
        }
    }
}
