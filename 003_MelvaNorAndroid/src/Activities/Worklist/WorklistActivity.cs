/*
 * Lists the cases held by a WorklistViewModel and routes each user action to it or to
 * CaseEntryActivity. The view model is re-initialized on every resume, and changes to its Cases
 * collection are passed to the list adapter on the UI thread. Tapping a row opens the case by id;
 * the add button opens a blank one, both with the same request code. Long-press starts a
 * multi-select action mode whose delete button deletes every checked case. A successful
 * save-and-start in the case screen, reported through "Should_Finish", closes this activity too.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using MelvaNor.Android.Adapters;
using QuasaNor.Api.Domain;
using QuasaNor.Client;
using QuasaNor.Client.ViewModels;
using Noodle;

using Version = System.Version;
using Android.App;
using Android.Content;
using Android.Content.PM;
using ListView = Android.Widget.ListView;

namespace MelvaNor.Android.Activities.Worklist
{
    [Activity(Icon = "@drawable/worklistandroidstartwhite", Theme = "@style/Theme.MelvaNorWorklistMaterial", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WorklistActivity : AppCompatActivity, AbsListView.IMultiChoiceModeListener, global::Android.Views.ActionMode.ICallback, AdapterView.IOnItemClickListener
    {
        /// <summary>
        /// Request code shared by both ways of opening CaseEntryActivity, checked again in
        /// OnActivityResult.
        /// </summary>
        public const int CaseEntryRequest = 5;

        private WorklistViewModel _viewModel;
        private ProgressDialog _progressDialog;
        private ListView _casesListView;
        private CasesAdapter _casesAdapter;
        private TextView _emptyTextView;

        protected override void OnCreate(Bundle bundle)
        {
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(
                    new ActivityManager.TaskDescription(GetString(Resource.String.WorklistTitle),
                    BitmapFactory.DecodeResource(Resources, Resource.Drawable.worklistandroidstartwhite),
                    Resources.GetColor(Resource.Color.global)));
            }

            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = GetString(Resource.String.WorklistTitle);

            _viewModel = EngineContext.Resolve<WorklistViewModel>();
            _viewModel.ConnectClientTo(MelvaNorApplication.ConnectionSession);
            _viewModel.PropertyChanged += OnPropertyChanged;
            // Cases is observed directly so the adapter refreshes whenever the view model adds or
            // removes entries.
            _viewModel.Cases.CollectionChanged += HandleCasesUpdated;

            SetContentView(Resource.Layout.Worklist);

            _casesListView = FindViewById<ListView>(Resource.Id.cases_list);
            _emptyTextView = FindViewById<TextView>(Resource.Id.emptyListTextView);
            _emptyTextView.Text = Resources.GetString(Resource.String.NoPatientsText);
            _casesListView.EmptyView = _emptyTextView;
            // MultipleModal makes a long-press start the action mode handled by the
            // IMultiChoiceModeListener methods below.
            _casesListView.ChoiceMode = global::Android.Widget.ChoiceMode.MultipleModal;
            _casesListView.SetMultiChoiceModeListener(this);
            _casesListView.OnItemClickListener = this;

            _casesAdapter = new CasesAdapter(this, _viewModel.Cases);
            _casesListView.Adapter = _casesAdapter;

            _progressDialog = new ProgressDialog(this);
            _progressDialog.SetCancelable(false);
            _progressDialog.SetMessage(GetString(Resource.String.LoadingMessage));
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Initialize runs on each resume, so the list is loaded again after returning from the
            // case screen.
            _viewModel.Initialize();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _viewModel.PropertyChanged -= OnPropertyChanged;
            _viewModel.Cases.CollectionChanged -= HandleCasesUpdated;
            _viewModel.Dispose();
            _casesAdapter.Dispose();
            _casesListView.Dispose();
            _progressDialog.Dispose();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.worklist, menu);

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            switch (id)
            {
                case Resource.Id.select_all:

                    // select_all checks position -1 instead of individual rows;
                    // OnItemCheckedStateChanged takes this into account when counting.
                    _casesListView.SetItemChecked(-1, true);

                    return true;
                
                case global::Android.Resource.Id.Home:

                    Finish();

                    return true;

                case Resource.Id.add_button:

                    OnAdd();

                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void HandleCasesUpdated(object sender, EventArgs e)
        {
            // CollectionChanged may arrive off the UI thread, and the adapter has to be notified
            // on it.
            App.RunOnUIThreadAsync(() =>
            {
                _casesAdapter.NotifyDataSetChanged();
            });
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsLoading":

                    // The dialog is created at the end of OnCreate, so an IsLoading change raised
                    // before that point is skipped.
                    if (_progressDialog != null)
                    {
                        if (_viewModel.IsLoading)
                        {
                            _progressDialog.Show();
                        }
                        else
                        {
                            _progressDialog.Dismiss();
                        }
                    }

                    break;
            }
        }

        private void OnAdd()
        {
            var intent = new Intent(this, typeof (CaseEntryActivity));
            intent.PutExtra("LoadForNew", true);
            intent.PutExtra("Title", GetString(Resource.String.NewPatientTitle));
            StartActivityForResult(intent, CaseEntryRequest);
        }

        public bool OnActionItemClicked(global::Android.Views.ActionMode mode, IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Resource.Id.delete_button)
            {
                // The checked positions are read before mode.Finish, which ends the selection.
                DeleteCases(_casesListView.CheckedItemPositions);
                mode.Finish();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Ids are collected first and deleted afterwards, because each deletion can shift Cases
        /// indexes; for example with rows 0 and 2 checked, the ids of Cases[0] and Cases[2] are
        /// both taken before either is deleted.
        /// </summary>
        private void DeleteCases(SparseBooleanArray checkedItems)
        {
            var selected = new ArrayList();
            for (var i = 0; i < _casesListView.Count; i++)
            {
                if (checkedItems.Get(i))
                {
                    selected.Add(_viewModel.Cases[i].Id);
                }
            }

            foreach (string id in selected)
            {
                _viewModel.Delete(id);
            }
        }

        public bool OnCreateActionMode(global::Android.Views.ActionMode mode, IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.worklist_selection, menu);

            return true;
        }

        public void OnDestroyActionMode(global::Android.Views.ActionMode mode)
        {
        }

        public bool OnPrepareActionMode(global::Android.Views.ActionMode mode, IMenu menu)
        {
            // Returning false tells Android the action menu needs no update.
            return false;
        }

        public void OnItemCheckedStateChanged(global::Android.Views.ActionMode mode, int position, long id, bool @checked)
        {
            // When position -1 is checked, one is taken off CheckedItemCount for the title; for
            // example -1 plus three rows checked gives "3".
            if (_casesListView.IsItemChecked(-1))
            {
                mode.Title = "" + (_casesListView.CheckedItemCount - 1);
            }
            else
            {
                mode.Title = "" + _casesListView.CheckedItemCount;
            }
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            var selectedCase = _viewModel.Cases[position];

            var intent = new Intent(this, typeof (CaseEntryActivity));
            intent.PutExtra("CaseId", selectedCase.Id);
            intent.PutExtra("Title", GetString(Resource.String.PatientDetailsTitle));
            StartActivityForResult(intent, CaseEntryRequest);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == CaseEntryRequest && resultCode == Result.Ok)
            {
                // Only a Result.Ok carrying "Should_Finish" closes the worklist; a plain Save sets
                // no result, so the list stays open.
                if (data.GetBooleanExtra("Should_Finish", false))
                {
                    Finish();
                }
            }
            else
            {
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }
    }
}
