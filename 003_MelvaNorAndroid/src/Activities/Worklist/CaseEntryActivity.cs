/*
 * Shows a single case in an editable patient-fields form, either blank for a new case or loaded by
 * id, and saves it through a view model. The activity reads "Title", "LoadForNew" and "CaseId"
 * from its intent and passes them to the nested fragment as arguments. The fragment connects the
 * view model to the application's connection session, loads data on each resume, and rebuilds the
 * form whenever the view model raises FieldsChanged. When the "core" endpoint version is below
 * 2.0.0 it also adds a performing-physician spinner, whose first entry means no physician, so
 * spinner positions are physician indexes plus one. A successful save-and-start returns Result.Ok
 * with "Should_Finish" so the calling worklist closes too.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using MelvaNor.Android.Fragments;
using QuasaNor.Api.Domain;
using QuasaNor.Client.ViewModels;
using Noodle;
using QuasaNor.Api.Requests.Core.Cases;
using System.Linq;

using Version = System.Version;
using Android.App;
using Android.Content;
using Android.Content.PM;
using QuasaNor.Api.Network;

namespace MelvaNor.Android.Activities.Worklist
{
    [Activity(Icon = "@drawable/worklistandroidstartwhite", Theme = "@style/Theme.MelvaNorWorklistMaterial", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CaseEntryActivity : AppCompatActivity
    {
        private CaseEntryFragment _caseEntryFragment;

        protected override void OnCreate(Bundle bundle)
        {
            // Task descriptions exist only from API level 21, so older devices keep the default
            // recents entry.
            if ((int) Build.VERSION.SdkInt >= 21)
            {
                this.SetTaskDescription(
                    new ActivityManager.TaskDescription(Intent.GetStringExtra("Title"),
                    BitmapFactory.DecodeResource(Resources, Resource.Drawable.worklistandroidstartwhite),
                    Resources.GetColor(Resource.Color.global)));
            }

            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = Intent.GetStringExtra("Title");

            SetContentView(Resource.Layout.CaseEntry);

            // "LoadForNew" takes precedence; when it is absent or false the fragment is built for
            // the "CaseId" extra, which may be null.
            _caseEntryFragment = Intent.GetBooleanExtra("LoadForNew", false) ?
                CaseEntryFragment.NewInstance(true) :
                CaseEntryFragment.NewInstance(Intent.GetStringExtra("CaseId"));

            SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.content_frame, _caseEntryFragment).Commit();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The fragment is disposed after the base teardown has run, so it has already gone
            // through its own OnDestroy.
            _caseEntryFragment.Dispose();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            // The action-bar up arrow closes this screen without saving and sets no result.
            if (id == global::Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Form fragment whose loading, saving and physician list all go through a
        /// CaseEntryViewModel; the Bundle arguments let the mode survive the fragment being
        /// re-created.
        /// </summary>
        private class CaseEntryFragment : BasePatientFieldsFragment
        {
            private CaseEntryViewModel _viewModel;
            private ProgressDialog _progressDialog;
            private Spinner _performingPhysicianSpinner;

            public static CaseEntryFragment NewInstance(bool loadForNew)
            {
                var bundle = new Bundle();
                bundle.PutBoolean("LoadForNew", loadForNew);

                return new CaseEntryFragment { Arguments = bundle };
            }

            public static CaseEntryFragment NewInstance(string caseId)
            {
                var bundle = new Bundle();
                bundle.PutString("CaseId", caseId);

                return new CaseEntryFragment { Arguments = bundle };
            }

            public override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);

                // The view model is resolved and wired before any view exists, because
                // OnCreateView, OnResume and the menu all read it.
                _viewModel = EngineContext.Resolve<CaseEntryViewModel>();
                _viewModel.ConnectClientTo(MelvaNorApplication.ConnectionSession);
                _viewModel.FieldsChanged += OnFieldsChanged;
                _viewModel.PropertyChanged += OnPropertyChanged;

                _progressDialog = new ProgressDialog(Activity);
                _progressDialog.SetCancelable(false);
                _progressDialog.SetMessage(GetString(Resource.String.LoadingMessage));

                SkipSections = 1;
                // Without this flag Android does not call the fragment's OnCreateOptionsMenu, so
                // the save buttons would not appear.
                HasOptionsMenu = true;

                // The physician list is only followed for cores below 2.0.0, matching the spinner
                // that OnCreateView adds under the same version test.
                if (Version.Parse(_viewModel.CoreClient.ConnectionSession.ServiceInfo.Endpoints
                    .First(x => x.Name == "core").Version) < new Version(2, 0, 0))
                {
                    _viewModel.PhysiciansChanged += OnAvailablePhysiciansChanged;
                }
            }

            public override View OnCreateView(LayoutInflater inflater,
                ViewGroup container, Bundle savedInstanceState)
            {
                var rootView = base.OnCreateView(inflater, container,
                    savedInstanceState);

                if (Version.Parse(_viewModel.CoreClient.ConnectionSession.ServiceInfo.Endpoints
                    .First(x => x.Name == "core").Version) < new Version(2, 0, 0))
                {
                    RootLinearLayout.AddView(BuildPhysicianSelectorSection());
                }

                return rootView;
            }

            public override void OnResume()
            {
                base.OnResume();

                // Loading runs on every resume, not just the first, so returning to this screen
                // reloads the case or blank form.
                if (Arguments.GetBoolean("LoadForNew"))
                {
                    LoadForNew();
                }
                else
                {
                    LoadFor(Arguments.GetString("CaseId"));
                }
            }

            public override void OnDestroy()
            {
                base.OnDestroy();

                _viewModel.FieldsChanged -= OnFieldsChanged;
                // Removing a handler that was never attached is a no-op in C#, so this is harmless
                // on cores of 2.0.0 or later.
                _viewModel.PhysiciansChanged -= OnAvailablePhysiciansChanged;
                _viewModel.PropertyChanged -= OnPropertyChanged;
                _viewModel.Dispose();

                // Dismiss comes first so a dialog still showing from an unfinished load is closed
                // before it is disposed.
                if (_progressDialog != null)
                {
                    _progressDialog.Dismiss();
                    _progressDialog.Dispose();
                }
            }

            public override void OnCreateOptionsMenu(IMenu menu, MenuInflater menuInflater)
            {
                menuInflater.Inflate(Resource.Menu.case_entry, menu);

                var showStartButton = false;

                // Save-and-start is offered only when the session lists an "evo" endpoint and a
                // "core" endpoint at version 1.3.0 or later; for example core "1.2.9" hides it and
                // "1.3.0" shows it.
                if (_viewModel.CoreClient.ConnectionSession.ServiceInfo.Endpoints.Any(endpoint => endpoint.Name == "evo"))
                {
                    var coreEndpoint = MelvaNorApplication.ConnectionSession.ServiceInfo.Endpoints
                        .FirstOrDefault(endpoint => endpoint.Name == "core");

                    showStartButton = coreEndpoint != null && Version.Parse(coreEndpoint.Version) >= new Version(1, 3, 0);
                }

                menu.FindItem(Resource.Id.save_and_start).SetVisible(showStartButton);

                base.OnCreateOptionsMenu(menu, menuInflater);
            }

            public override bool OnOptionsItemSelected(IMenuItem item)
            {
                switch (item.ItemId)
                {
                    case Resource.Id.save:
                        Save();

                        return true;

                    case Resource.Id.save_and_start:
                        SaveAndStart();

                        return true;
                }

                return base.OnOptionsItemSelected(item);
            }

            private void LoadForNew()
            {
                _viewModel.LoadForNew();
            }

            private void LoadFor(string caseId)
            {
                _viewModel.LoadFor(caseId);
            }

            private void Save()
            {
                // On failure the error is shown and the screen stays open with the user's edits;
                // on success it closes without setting a result, so the worklist stays open.
                _viewModel.Save(response =>
                {
                    if (!response.IsSuccessful)
                    {
                        Util.ShowPopup(GetString(Resource.String.ErrorTitle), response.ErrorMessage, Activity);
                        return;
                    }
                    
                    Activity.Finish();
                });
            }

            private void SaveAndStart()
            {
                _viewModel.SaveAndStart(response =>
                {
                    if (!response.IsSuccessful)
                    {
                        Util.ShowPopup(GetString(Resource.String.ErrorTitle), response.ErrorMessage, Activity);
                        return;
                    }

                    // This extra tells WorklistActivity.OnActivityResult to finish as well.
                    var intent = new Intent();
                    intent.PutExtra("Should_Finish", true);
                    Activity.SetResult(Result.Ok, intent);
                    Activity.Finish();
                });
            }

            /// <summary>
            /// Raised by the view model after a load; it sets the form mode and then rebuilds every
            /// field from EditableFields.
            /// </summary>
            private void OnFieldsChanged(object sender, EventArgs e)
            {
                // An IsEditing view model (an existing case) gives Update mode, a new case Insert.
                Mode = _viewModel.IsEditing ? PatientFieldMode.Update : PatientFieldMode.Insert;

                LoadFields(_viewModel.EditableFields);
            }

            private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "PerformingPhysicianId":

                        // The spinner exists only on cores below 2.0.0, so the null check skips
                        // this on newer ones.
                        _performingPhysicianSpinner?.SetSelection(GetPhysicianSelectedIndex());

                        break;
                    case "IsLoading":

                        // The dialog is not cancelable, so while IsLoading is true the user cannot
                        // interact with the form.
                        if (_viewModel.IsLoading)
                        {
                            _progressDialog?.Show();
                        }
                        else
                        {
                            _progressDialog?.Dismiss();
                        }

                        break;
                }
            }

            /// <summary>
            /// Builds a labelled spinner row sized in dp and converted to pixels with the screen
            /// density, e.g. 48dp becomes 96px at density 2.
            /// </summary>
            private View BuildPhysicianSelectorSection()
            {
                var rootLayout = (LinearLayout)LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.PhysicianSpinner, null, false);
                rootLayout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { BottomMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, Resources.DisplayMetrics) };

                var textView = rootLayout.FindViewById<TextView>(Resource.Id.text);
                textView.Text = GetString(Resource.String.PerformingPhysician);

                var fieldHeightInPx = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 48, Resources.DisplayMetrics);

                _performingPhysicianSpinner = (Spinner)LayoutInflater.FromContext(Activity)
                    .Inflate(Resource.Layout.Spinner, rootLayout, false);

                _performingPhysicianSpinner.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, fieldHeightInPx) { Gravity = GravityFlags.CenterVertical };
                // Each selection, including the one triggered by SetSelection in code, writes the
                // chosen id back to the view model.
                _performingPhysicianSpinner.ItemSelected += (sender, args) =>
                {
                    OnPhysicianChanged();
                };

                // Fills the spinner right away so it shows the physicians already known and the
                // current choice before any PhysiciansChanged event.
                OnAvailablePhysiciansChanged(this, EventArgs.Empty);
                
                rootLayout.AddView(_performingPhysicianSpinner);

                return rootLayout;
            }

            /// <summary>
            /// Maps the view model's physician id to a spinner position: with physicians [A, B, C]
            /// and id B, IndexOf gives 1 and the result is 2; an empty id or one not in the list
            /// gives 0, the no-change entry.
            /// </summary>
            private int GetPhysicianSelectedIndex()
            {
                if (string.IsNullOrEmpty(_viewModel.PerformingPhysicianId))
                {
                    return 0;
                }
                
                var physician = _viewModel.AvailablePhysicians.SingleOrDefault(x => x.Id == _viewModel.PerformingPhysicianId);
                if (physician == null)
                {
                    return 0;
                }

                return _viewModel.AvailablePhysicians.IndexOf(physician) + 1;
            }

            private void OnPhysicianChanged()
            {
                var selectedIndex = _performingPhysicianSpinner.SelectedItemPosition;

                // Inverse of GetPhysicianSelectedIndex: position 0 clears the id to null and
                // position 2 picks AvailablePhysicians[1].
                _viewModel.SetPerformingPhysicianId(selectedIndex == 0 ? null : _viewModel.AvailablePhysicians[selectedIndex - 1].Id);
            }

            private void OnAvailablePhysiciansChanged(object sender, EventArgs e)
            {
                // One slot more than the physician count, because slot 0 holds the no-change text;
                // an empty list still gives a one-entry spinner.
                var physiciansList = new string[_viewModel.AvailablePhysicians.Count + 1];
                physiciansList[0] = GetString(Resource.String.NoChangeText);

                var i = 1;
                foreach (var physician in _viewModel.AvailablePhysicians)
                {
                    physiciansList[i] = physician.FullName;

                    i++;
                }

                var adapter = new ArrayAdapter(Activity, global::Android.Resource.Layout.SimpleSpinnerItem, physiciansList);
                adapter.SetDropDownViewResource(global::Android.Resource.Layout
                    .SimpleSpinnerDropDownItem);

                _performingPhysicianSpinner.Adapter = adapter;

                // A new adapter resets the selection, so it is set again from the view model's
                // current id.
                _performingPhysicianSpinner.SetSelection(GetPhysicianSelectedIndex());
            }
        }
    }
}
