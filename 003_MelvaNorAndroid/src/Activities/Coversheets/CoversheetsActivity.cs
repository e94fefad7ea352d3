/*
 * Portrait activity that resolves a CoversheetsViewModel from EngineContext when it is created and
 * disposes it when it is destroyed. It sets no layout, so the view model's lifetime is all it
 * manages.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using QuasaNor.Client.ViewModels;
using Noodle;

namespace MelvaNor.Android.Activities.Coversheets
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]        
    public class CoversheetsActivity : Activity
    {
        private CoversheetsViewModel _viewModel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            _viewModel = EngineContext.Resolve<CoversheetsViewModel>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _viewModel.Dispose();
        }

    }
}
