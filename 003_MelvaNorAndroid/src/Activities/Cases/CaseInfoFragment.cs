/*
 * Shows a case's patient fields read-only. The data comes through a CaseInfoViewModel resolved
 * again for each view. OnCreateView wires the view model's events, connects it to the shared
 * connection session when asked, and sets the case id. OnResume then starts loading once per view.
 * A progress dialog follows the IsLoading property, and each FieldsUpdated event reloads the
 * fields through the base class.
 */
using Android.App;
using Android.OS;
using Android.Views;
using QuasaNor.Client.ViewModels;
using MelvaNor.Android.Fragments;
using Noodle;
using System;
using System.ComponentModel;

namespace MelvaNor.Android.Activities.Cases
{
    public class CaseInfoFragment : BasePatientFieldsFragment
    {
        CaseInfoViewModel _viewModel;
        ProgressDialog _progressDialog;
        bool _wasLoaded;

        public static CaseInfoFragment NewInstance(string caseId, bool useConnectionSession)
        {
            var infoFragment = new CaseInfoFragment();
            var bundle = new Bundle();
            bundle.PutString("CaseId", caseId);
            bundle.PutBoolean("UseConnectionSession", useConnectionSession);
            infoFragment.Arguments = bundle;

            return infoFragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _viewModel = EngineContext.Resolve<CaseInfoViewModel>();
            // A recreated view gets a new view model, which OnResume must initialize again.
            _wasLoaded = false;
            // Subscribed here, before OnResume calls Initialize, so the first field update and
            // loading change are not missed.
            _viewModel.FieldsUpdated += OnFieldsUpdated;
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;

            // Connects only when the caller asked for the session and one exists. Otherwise the
            // view model is left as resolved.
            if (Arguments.GetBoolean("UseConnectionSession", false) && MelvaNorApplication.ConnectionSession != null)
            {
                _viewModel.ConnectClientTo(MelvaNorApplication.ConnectionSession);
            }

            _viewModel.ForCase(Arguments.GetString("CaseId"));

            _progressDialog = new ProgressDialog(Activity);
            _progressDialog.SetMessage(GetString(Resource.String.loading));

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Stops the load from running again each time the fragment resumes, for example on
            // returning from another screen.
            if (_wasLoaded)
                return;

            _wasLoaded = true;
            _viewModel.Initialize();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Handlers are removed before the view model is disposed, so no event reaches this
            // destroyed fragment.
            _viewModel.FieldsUpdated -= OnFieldsUpdated;
            _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            _viewModel.Dispose();

            if (_progressDialog != null)
            {
                _progressDialog.Dismiss();
                _progressDialog.Dispose();
            }
        }

        void OnFieldsUpdated(object sender, EventArgs e)
        {
            // The mode is set before LoadFields so the fields are built read-only.
            Mode = PatientFieldMode.ReadOnly;
            LoadFields(_viewModel.PatientFields);
        }

        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only IsLoading is handled. The dialog is shown while loading and dismissed when
                // loading ends.
                case "IsLoading":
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
    }
}
