/*
 * Shows the cases held by a ReviewViewModel in a list that supports search, paging through a
 * load-more footer, opening a case, and deleting several cases at once. OnCreate resolves the view
 * model, subscribes to its PropertyChanged and Cases events, and binds the adapter to that same
 * Cases collection, so list positions index straight into Cases. OnResume starts the first load.
 * After that, property changes drive the progress dialog, the footer and the error popups. Search
 * text goes to SearchFor, and the contextual action mode gathers the checked positions for
 * deletion. OnDestroy detaches the handlers and disposes the views and the view model.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using QuasaNor.Api.Domain;
using QuasaNor.Client;
using QuasaNor.Client.ViewModels;
using MelvaNor.Android.Activities.Cases;
using MelvaNor.Android.Adapters;
using Noodle;
using SearchView = Android.Support.V7.Widget.SearchView;
using QuasaNor.Client.Models;

namespace MelvaNor.Android.Activities.Review
{
	[Activity(Icon = "@drawable/casesandroidwhite", Theme = "@style/Theme.MelvaNorCasesMaterial", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	[MetaData("android.app.default_searchable", Value = ".ReviewActivity")]
	public class ReviewActivity : AppCompatActivity, SearchView.IOnQueryTextListener, AbsListView.IMultiChoiceModeListener, ActionMode.ICallback, AdapterView.IOnItemClickListener
	{
		ReviewViewModel _viewModel;
		ProgressDialog _progressDialog;

		ListView _casesListView;
		SearchView _searchView;
		CasesAdapter _casesAdapter;

		Button _loadMoreButton;
		TextView _emptyTextView;

		/// <summary>
		/// Set on the first OnResume so that Initialize runs only once per activity instance; later
		/// reloads go through the refresh menu item.
		/// </summary>
		bool _didInitialize;

		protected override void OnCreate(Bundle bundle)
		{
			// SetTaskDescription exists from API 21, so older devices skip setting the recents
			// title, icon and colour.
			if ((int) Build.VERSION.SdkInt >= 21)
			{
				SetTaskDescription(new ActivityManager.TaskDescription(GetString(Resource.String.review), 
					BitmapFactory.DecodeResource(Resources,Resource.Drawable.icon), 
					Color.ParseColor("#0183c1")));
			}

			base.OnCreate(bundle);
			SetContentView(Resource.Layout.ReviewActivity);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			Title = GetString(Resource.String.review);

			_viewModel = EngineContext.Resolve<ReviewViewModel>();

			// The caller must set the flag and a session must already exist; OnItemClick passes
			// the same flag on to CaseActivity.
			if (Intent.GetBooleanExtra("UseConnectionSession", false) && MelvaNorApplication.ConnectionSession != null)
			{
				_viewModel.ConnectClientTo(MelvaNorApplication.ConnectionSession);
			}

			_viewModel.PropertyChanged += OnPropertyChanged;
			_viewModel.Cases.CollectionChanged += HandleCasesUpdated;

			_casesListView = FindViewById<ListView>(Resource.Id.cases_list_view);
			_emptyTextView = FindViewById<TextView>(Resource.Id.empty_text_view);
			_casesListView.EmptyView = _emptyTextView;
			// MultipleModal starts an action mode on long press, which this class serves through
			// its ActionMode.ICallback and multi-choice methods.
			_casesListView.ChoiceMode = ChoiceMode.MultipleModal;
			_casesListView.SetMultiChoiceModeListener(this);
			_casesListView.OnItemClickListener = this;

			// Inflated without a parent so it can be added and removed as the list footer whenever
			// CanLoadMore changes.
			_loadMoreButton = (Button) LayoutInflater.Inflate(Resource.Layout.GenericFooter, null, false);
			_loadMoreButton.Click += OnLoadMoreClicked;

			// The adapter reads the view model's own Cases collection, which is why DeleteCases
			// and OnItemClick can index Cases by list position.
			_casesAdapter = new CasesAdapter(this, _viewModel.Cases);
			_casesListView.Adapter = _casesAdapter;

			_progressDialog = new ProgressDialog(this);
			// Not cancelable, so the user cannot dismiss it while IsLoading is true.
			_progressDialog.SetCancelable(false);
			_progressDialog.SetMessage(GetString(Resource.String.please_wait));
		}

		protected override void OnResume()
		{
			base.OnResume();

			if (_didInitialize)
			{
				return;
			}

			_didInitialize = true;
			_viewModel.Initialize();
		}

		protected override void OnDestroy()
		{
			// The handlers are detached before the views and view model are disposed, so later
			// events cannot reach disposed objects.
			_viewModel.PropertyChanged -= OnPropertyChanged;
			_viewModel.Cases.CollectionChanged -= HandleCasesUpdated;

			_loadMoreButton.Click -= OnLoadMoreClicked;

			_viewModel.Dispose();
			_casesListView.Dispose();
			_emptyTextView.Dispose();
			_casesAdapter.Dispose();
			_loadMoreButton.Dispose();

			if (_progressDialog != null)
			{
				_progressDialog.Dismiss();
				_progressDialog.Dispose();
			}

			_searchView.Dispose();

			base.OnDestroy();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.home, menu);

			var manager = (SearchManager) GetSystemService(SearchService);
			var searchItem = menu.FindItem(Resource.Id.menu_search);
			var searchView = MenuItemCompat.GetActionView(searchItem);

			// GetActionView returns a Java-bound view, so JavaCast is needed to reach the support
			// SearchView API.
			_searchView = searchView.JavaCast<SearchView>();
			_searchView.SetSearchableInfo(manager.GetSearchableInfo(ComponentName));
			_searchView.SetOnQueryTextListener(this);
			_searchView.QueryHint = Resources.GetString(Resource.String.search_hint);

			// The refresh item is made visible only when the core client is available; otherwise
			// it keeps the visibility set in the menu resource.
			if (_viewModel.CoreClient.IsAvailable)
			{
				menu.FindItem(Resource.Id.menu_refresh).SetVisible(true);
			}

			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case global::Android.Resource.Id.Home:
					Finish();
					return true;
				case Resource.Id.menu_refresh:
					_viewModel.Initialize();
					return true;
				case Resource.Id.menu_select_all:
					// Checks position -1; OnItemCheckedStateChanged treats that position as
					// checked and leaves it out of the count it shows.
					_casesListView.SetItemChecked(-1, true);
					return true;
				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		void OnLoadMoreClicked(object sender, EventArgs e)
		{
			_viewModel.LoadMore();
		}

		void HandleCasesUpdated(object sender, EventArgs e)
		{
			// The adapter is notified on the UI thread through App.RunOnUIThreadAsync, whichever
			// thread raised the collection change.
			App.RunOnUIThreadAsync(() =>
			{
				_casesAdapter.NotifyDataSetChanged();
			});
		}

		void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			App.RunOnUIThread(() =>
			{
				// Property names are matched as strings and must equal the names the view model
				// raises.
				switch (e.PropertyName)
				{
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

					case "CanLoadMore":
						if (!_viewModel.CanLoadMore)
						{
							_casesListView.RemoveFooterView(_loadMoreButton);
						}
						else
						{
							_casesListView.AddFooterView(_loadMoreButton);
						}
						break;
					case "DeleteErrorMessage":
						if (!string.IsNullOrEmpty(_viewModel.DeleteErrorMessage))
						{
							// The message is copied before the property is cleared, so the popup
							// still shows the text. If clearing raises PropertyChanged again, the
							// empty check makes that second pass do nothing.
							var errorMessage = _viewModel.DeleteErrorMessage;
							App.RunOnUIThread(() => Util.ShowPopup("Common.Error".Translate(), errorMessage, this));

							_viewModel.DeleteErrorMessage = string.Empty;
						}
						break;
				}
			});
		}

		public bool OnQueryTextChange(string newText)
		{
			// Runs a search on every text change and then refreshes the list.
			_viewModel.SearchFor(newText);
			_casesAdapter.NotifyDataSetChanged();
			return true;
		}

		public bool OnQueryTextSubmit(string query)
		{
			_viewModel.SearchFor(query);
			_casesAdapter.NotifyDataSetChanged();
			_searchView.ClearFocus();
			return true;
		}

		public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.menu_delete:
					if (_viewModel.CoreClient.IsAvailable)
					{
						// With the core client available, the user chooses between deleting
						// locally and remotely or locally only; either choice deletes the checked
						// cases and then ends the action mode.
						Util.ShowPopup(GetString(Resource.String.caption_confirm), "", this, GetString(Resource.String.delete_local_and_remote), GetString(Resource.String.delete_local_only), () =>
						{
							DeleteCases(_casesListView.CheckedItemPositions, true);
							mode.Finish();
						}, () =>
						{
							DeleteCases(_casesListView.CheckedItemPositions, false);
							mode.Finish();
						});
					}
					else
					{
						// Without the core client, only local deletion is done, and no
						// confirmation is asked.
						DeleteCases(_casesListView.CheckedItemPositions, false);
						mode.Finish();
					}
					return true;
			}

			return false;
		}

		void DeleteCases(SparseBooleanArray checkedItems, bool deleteLocallyAndRemotely)
		{
			// Ids are gathered before any deletion, so if deleting removes items from Cases, the
			// positions still being read cannot shift.
			var idList = new System.Collections.ArrayList();
			for (var i = 0; i < _casesListView.Count; i++)
			{
				if (checkedItems.Get(i))
				{
					idList.Add(_viewModel.Cases[i].Id);
				}
			}

			foreach (string caseId in idList)
			{
				if (deleteLocallyAndRemotely)
				{
					_viewModel.DeleteLocallyAndRemotely(caseId);
				}
				else
				{
					_viewModel.DeleteLocally(caseId);
				}
			}
		}

		public bool OnCreateActionMode(ActionMode mode, IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.review_contextual, menu);
			return true;
		}

		public void OnDestroyActionMode(ActionMode mode)
		{
		}

		public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
		{
			// Returning false tells the framework that the menu was not changed.
			return false;
		}

		public void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked)
		{
			if (_casesListView.IsItemChecked(-1))
			{
				// The title shows the number of checked rows, minus position -1 when the
				// select-all item has checked it.
				mode.Title = (_casesListView.CheckedItemCount - 1) + "";
			}
			else
			{
				mode.Title = _casesListView.CheckedItemCount + "";
			}
		}

		public void OnItemClick(AdapterView parent, View view, int position, long id)
		{
			// The position indexes Cases directly because the adapter is bound to that collection.
			var model = _viewModel.Cases[position];

			var intent = new Intent(this, typeof (CaseActivity));
			intent.PutExtra("CaseName", model.ToString());
			intent.PutExtra("CaseId", model.Id);
			// The whole case is passed as JSON along with its name and id, and the
			// connection-session flag is forwarded so CaseActivity receives the same choice.
			intent.PutExtra("Case", Util.SerializeToJsonString(model));
			intent.PutExtra("UseConnectionSession", Intent.GetBooleanExtra("UseConnectionSession", false));

			StartActivity(intent);
		}
	}
}
