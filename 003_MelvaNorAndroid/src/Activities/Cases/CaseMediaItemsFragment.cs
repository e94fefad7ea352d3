/*
 * Shows one case's media items of a single media type in a grid and runs bulk actions on a
 * multi-selection. OnCreate restores the case, type and session flag from the arguments written by
 * NewInstance, binds the view model and subscribes to its events; OnResume starts loading and
 * OnDestroy unsubscribes and disposes. Each action maps checked grid positions to the view model's
 * MediaItems list by the same index, so the grid order and that list must match.
 * OnPrepareActionMode recomputes which actions are shown whenever the checked set changes. Actions
 * that need storage permission are run again from OnRequestPermissionsResult once it is granted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Views;
using Android.OS;
using Android.Widget;
using QuasaNor.Client.Models;
using QuasaNor.Client.ViewModels;
using QuasaNor.Api.Domain;
using Noodle;
using Android;
using Android.Net;
using Newtonsoft.Json;
using Android.Content.PM;
using Android.App;
using Android.Support.V4.Content;
using System.Threading.Tasks;
using MelvaNor.Android.Activities;
using Android.Content;
using Android.Runtime;
using Android.Util;
using MelvaNor.Android.Fragments;
using QuasaNor.Client;

namespace MelvaNor.Android.Activities.Cases
{
  public class CaseMediaItemsFragment : BaseMediaItemsGridViewFragment, AbsListView.IMultiChoiceModeListener, ActionMode.ICallback
  {
    private MediaItemsViewModel _viewModel;
    private MediaTypeEnumDTO _mediaTypeEnum;
    private bool _isLoaded;
    /// <summary>
    /// Set only when a connection session is used; otherwise it stays false, which hides Open in
    /// for a single unstored video.
    /// </summary>
    private bool _canPlayRemoteVideo;

    /// <summary>
    /// Arguments are kept as JSON strings so MediaItemSelected can forward them unchanged to
    /// MediaItemActivity.
    /// </summary>
    public static CaseMediaItemsFragment NewInstance(string caseJsonString, string mediaItemTypeEnumJsonString, bool useConnectionSession, bool isCurrentCase)
    {
      CaseMediaItemsFragment fragment = new CaseMediaItemsFragment();
      Bundle bundle = new Bundle();

      bundle.PutString("Case", caseJsonString);
      bundle.PutString("MediaItemTypeEnum", mediaItemTypeEnumJsonString);
      bundle.PutBoolean("UseConnectionSession", useConnectionSession);
      bundle.PutBoolean("IsCurrentCase", isCurrentCase);
      fragment.Arguments = bundle;

      return fragment;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      _viewModel = EngineContext.Resolve<MediaItemsViewModel>();        
      // Without the flag, or with no application session, the view model is not connected here and
      // remote video stays disabled.
      if (Arguments.GetBoolean("UseConnectionSession") && 
          MelvaNorApplication.ConnectionSession != null)
      {
        _viewModel.ConnectClientTo(MelvaNorApplication.ConnectionSession);

        if (_viewModel.CoreClient.ConnectionSession.ServiceInfo.HasService("core"))
        {
          _canPlayRemoteVideo = Version.Parse(
            _viewModel.CoreClient.ConnectionSession.ServiceInfo.Endpoints.Single(x => x.Name == "core").Version) >= 
            Version.Parse ("1.2.0.0");
        }
        else
        {
          // A session without a core service stops fragment creation with an exception instead of
          // showing an empty grid.
          throw new Exception("Core service does not exist!");
        }
      }

      _mediaTypeEnum = 
        Util.DeserializeJsonStringToObject<MediaTypeEnumDTO>(Arguments.GetString("MediaItemTypeEnum"));

      _viewModel.ForCase (
        Util.DeserializeJsonStringToObject<CaseDTO>(Arguments.GetString("Case")),
        _mediaTypeEnum);

      // Subscribed once here and removed in OnDestroy, so the handlers live exactly as long as the
      // view model.
      _viewModel.MediaItemsUpdated += OnMediaItemsUpdated;
      _viewModel.PropertyChanged += HandlePropertyChanged;

      HasOptionsMenu = true;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      View view = base.OnCreateView(inflater, container, savedInstanceState);

      // MultipleModal starts an action mode when the user long-presses to select, and routes its
      // callbacks to this fragment.
      GridView.ChoiceMode = ChoiceMode.MultipleModal;
      GridView.SetMultiChoiceModeListener(this);
      return view;
    }

    public override void OnResume()
    {
      base.OnResume();
      // Set before Initialize so IsLoading changes raised during loading already reach the loading
      // indicator in HandlePropertyChanged.
      _isLoaded = true;
      Task task = _viewModel.Initialize();

      // If initialize completed successfully, check for new items.
      if (task != null)
      {
        task.ContinueWith(r =>
          {
            if (!r.IsFaulted && !r.IsCanceled && r.IsCompleted)
            {
              _viewModel.CheckForNewItems = true;
            }
          });
      }
    }

    public override void OnDestroy()
    {      
      // Handlers are detached before Dispose so late view model events cannot call into a
      // destroyed fragment.
      _viewModel.MediaItemsUpdated -= OnMediaItemsUpdated;
      _viewModel.PropertyChanged -= HandlePropertyChanged;      
      _viewModel.Dispose();
      base.OnDestroy();
    }

    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
      inflater.Inflate(Resource.Menu.itemsselectgridmenu, menu);
    }    

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      switch (item.ItemId)
      {
        case Resource.Id.itemsselectall: // Select all
          // OnItemCheckedStateChanged checks the -1 position set here and leaves it out of the
          // displayed count.
          GridView.SetItemChecked(-1, true);
          return true;
      }
      return false;
    }

    public override List<MediaItemModel> MediaItems
    {
      // Returns an empty list before OnCreate has resolved the view model, so the base grid can
      // read it early.
      get { return _viewModel != null ? _viewModel.MediaItems : new List<MediaItemModel>(); }
    }

    //===============================================================================
    // Define event handlers
    //===============================================================================
    private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Events raised before the first OnResume are ignored.
      if (!_isLoaded) return;

      switch (e.PropertyName)
      {
        case "IsLoading":
          if (_viewModel.IsLoading)
          {
            ShowLoadingIndicator();
          }
          else
          {
            HideLoadingIndicator();
          }
          break;
      }
    }
    //-------------------------------------------------------------------------------
    private void OnMediaItemsUpdated(object sender, EventArgs e)
    {
      // Refreshes this grid, then asks the hosting CaseActivity to refresh its pager. Activity is
      // null once the fragment is detached.
      ReloadData();

      // Update adapter in view pager
      CaseActivity activity = (CaseActivity)Activity;
      if (activity != null)
      {
        activity.UpdateViewPager();
      }
    }
    //-------------------------------------------------------------------------------


    //===============================================================================
    // MediaItemSelected()
    //===============================================================================
    public override void MediaItemSelected(MediaItemModel mediaItem, int position)
    {
      // Forwards the fragment's own argument strings so MediaItemActivity reopens the same case
      // and type at the tapped position. CaseName comes from the host activity's intent.
      Intent intent = new Intent(Activity, typeof(MediaItemActivity));
      intent.PutExtra("MediaItemTypeEnum", Arguments.GetString("MediaItemTypeEnum"));
      intent.PutExtra("Case", Arguments.GetString("Case"));
      intent.PutExtra("UseConnectionSession", Arguments.GetBoolean("UseConnectionSession"));
      intent.PutExtra("Position", position);
      intent.PutExtra ("CaseName", Activity.Intent.GetStringExtra ("CaseName"));
      this.StartActivity(intent);
    }

    private void DeleteMediaItems(SparseBooleanArray checkedItems)
    {
      var mediaItemsToDelete = new List<MediaItemModel>();
      // Reads indexes below GridView.Count from MediaItems, relying on the grid showing that list
      // in the same order.
      for (int i = 0; i < GridView.Count; i++)
      {
        if (checkedItems.Get(i))
        {          
          mediaItemsToDelete.Add (_viewModel.MediaItems[i]);
        }
      }
      // When the core client is unavailable, only local removal is possible, so it runs without a
      // prompt.
      if (!_viewModel.CoreClient.IsAvailable)
      {
        _viewModel.DeleteMediaItemsLocally(mediaItemsToDelete);
        return;
      }

      var alert = new AlertDialog.Builder(Activity);
      alert.SetTitle(GetString(Resource.String.deleteselectedconfirmation));
      // The positive button removes the items locally and the negative one calls the view model's
      // DeleteMediaItems. There is no separate cancel button.
      alert.SetPositiveButton(GetString(Resource.String.removelocal), (sender, e) =>
        {
          _viewModel.DeleteMediaItemsLocally(mediaItemsToDelete);
        });
      alert.SetNegativeButton(GetString(Resource.String.delete), (sender, e) =>
      {
        _viewModel.DeleteMediaItems(mediaItemsToDelete);
      });      
      alert.Create().Show();
    }

    public override void OnRequestPermissionsResult (int requestCode, string[] permissions, Permission[] grantResults)
    {
      switch (requestCode) 
      {
      case Util.PERMISSIONS_REQUEST_EMAIL:
        // Only the first grant result is checked. The selection is still in place because the
        // requesting action kept the action mode open, so it is reused and then cleared, including
        // the -1 entry.
        if (grantResults.Length > 0 && (grantResults[0] == Permission.Granted)) 
        {			    
          EmailMediaItems (GridView.CheckedItemPositions);
          GridView.SetItemChecked (-1, false);
          for (int i = 0; i < GridView.Count; i++) 
          {
            GridView.SetItemChecked (i, false);
          }
        }
        break;		
      case Util.PERMISSIONS_REQUEST_GALLERY: 				
        if (grantResults.Length > 0 && (grantResults[0] == Permission.Granted)) {
          DownloadMultipleToGallery (GridView.CheckedItemPositions);
          GridView.SetItemChecked (-1, false);
          for (int i = 0; i < GridView.Count; i++) 
          {
            GridView.SetItemChecked (i, false);
          }	        
        }
        break;		
      }
    }    

    private bool EmailMediaItems (SparseBooleanArray checkedItems)
    {	
      // Both storage permissions are required. If either is missing, permission is requested and
      // false is returned, so OnActionItemClicked keeps the action mode and selection open for the
      // rerun.
      if ((ContextCompat.CheckSelfPermission (Activity, "android.permission.READ_EXTERNAL_STORAGE") != Permission.Granted) ||
        (ContextCompat.CheckSelfPermission (Activity, "android.permission.WRITE_EXTERNAL_STORAGE") != Permission.Granted)) 
      {	      
        RequestPermissions (Util.PermissionsExternal, Util.PERMISSIONS_REQUEST_EMAIL);
        return false;
      }

      List<MediaItemModel> mediaItems = new List<MediaItemModel> ();
      for	(int i = 0; i < GridView.Count; i++) {
        if (checkedItems.Get (i))
        {	        
          mediaItems.Add (_viewModel.MediaItems [i]);
        }
      }	

      Util.EmailMediaItems (mediaItems, Activity);
      return true;
    }

    private bool DownloadMultipleToGallery (SparseBooleanArray checkedItems)
    {	      
      if ((ContextCompat.CheckSelfPermission (Activity, "android.permission.READ_EXTERNAL_STORAGE") != Permission.Granted) ||
        (ContextCompat.CheckSelfPermission (Activity, "android.permission.WRITE_EXTERNAL_STORAGE") != Permission.Granted)) 
      {	      
        RequestPermissions (Util.PermissionsExternal, Util.PERMISSIONS_REQUEST_GALLERY);
        return false;
      }

      List<MediaItemModel> mediaItems = new List<MediaItemModel> ();
      for	(int i = 0; i < GridView.Count; i++) 
      {	        
        if (checkedItems.Get (i))
        {	          
          mediaItems.Add (_viewModel.MediaItems [i]);
        }
      }	

      // Only images already stored on the device are copied; other selected items are dropped
      // without notice.
      List<MediaItemModel> photos = mediaItems.Where (mediaItem => 
        mediaItem.MediaItem.MediaType == MediaTypeEnumDTO.Image &&
        mediaItem.IsStored).ToList();

      // Returns true even when there is nothing to copy, which still closes the action mode.
      if (photos.Count == 0)
      {	        
        return true;
      }

      // The album folder sits under the public Pictures directory and is named from the first
      // selected item's case, which need not be one of the photos. CreateUniqueAlbumName receives
      // that path and a start value of 0.
      using (Java.IO.File storageDir =
        new Java.IO.File(
        global::Android.OS.Environment.GetExternalStoragePublicDirectory (
        global::Android.OS.Environment.DirectoryPictures), mediaItems[0].Case.ToString ()))
      {	        
        string albumName = Util.CreateUniqueAlbumName (storageDir.Path, 0);

        foreach (MediaItemModel mediaItem in photos)
        {	          
          Util.DownloadToGallery(mediaItem, albumName, Activity);
        }	      
      }

      return true;
    }

    private void OpenIn (SparseBooleanArray checkedItems)
    {	      
      // Takes the first checked item; the menu shows Open in only when exactly one item is
      // selected.
      MediaItemModel mediaItem = null;
      for	(int i = 0; i < GridView.Count; i++) 
      {	        
        if (checkedItems.Get (i))
        {	          
          mediaItem = _viewModel.MediaItems [i];
          break;
        }
      }	

      if (mediaItem == null)
      {	        
        return;
      }

      Intent intent = new Intent (Intent.ActionView);
      // Remote URLs are opened directly, while local paths are prefixed with the app's content
      // provider URI. The MIME type follows the fragment's media type, not the item's.
      intent.SetDataAndType (Util.IsRemoteFile(mediaItem.FileUrl) ? global::Android.Net.Uri.Parse(mediaItem.FileUrl) : 
        global::Android.Net.Uri.Parse("content://MelvaNor.Android.MelvaNorContentProvider/" + mediaItem.FileUrl), 
        _mediaTypeEnum == MediaTypeEnumDTO.Video ? "video/*" : "image/*");
      StartActivity (Intent.CreateChooser(intent, GetString(Resource.String.openin)));
    }

    private void Print (SparseBooleanArray checkedItems)
    {
      MediaItemModel mediaItem = null;
      // The loop has no break, so the last checked item is used. Under the single-selection menu
      // rule it is the only one.
      for	(int i = 0; i < GridView.Count; i++) 
      {	        
        if (checkedItems.Get (i))
        {	          
          mediaItem = _viewModel.MediaItems [i];
        }
      }	

      if (mediaItem == null)
      {	        
        return;
      }

      Util.Print(Activity, mediaItem);
    }

    private void Download(SparseBooleanArray checkedItems)
    {
      List<MediaItemModel> mediaItems = new List<MediaItemModel>();
      for	(int i = 0; i < GridView.Count; i++) 
      {	        
        if (checkedItems.Get (i))
        {	          
          mediaItems.Add (_viewModel.MediaItems [i]);
        }
      }	

      // With nothing selected, no dialog is shown.
      if (mediaItems.Count == 0)
        return;

      var alert = new AlertDialog.Builder(Activity);
      alert.SetTitle(GetString(Resource.String.downloadfilesqestion));
      // The positive button starts downloads for every selected item; the negative button calls
      // CancelDownloads for the same items instead of only dismissing the dialog.
      alert.SetPositiveButton(GetString(Resource.String.download), (sender, e) =>
        {
          Util.StartDownloads(mediaItems);
        });
      alert.SetNegativeButton(GetString(Resource.String.cancel), (sender, e) =>
        {
          Util.CancelDownloads(mediaItems);
        });      
      alert.Create().Show(); 
    }

    public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
    {
      switch (item.ItemId) 
      {
        case Resource.Id.itemsselectdelete:
          // Every action except e-mail and gallery download ends the action mode at once. Those
          // two end it only when they did not have to wait for permission.
          DeleteMediaItems(GridView.CheckedItemPositions);
          mode.Finish();
          return true;
        case Resource.Id.itemsselectemail:
          if (EmailMediaItems(GridView.CheckedItemPositions))
          {            
            mode.Finish();
          }
          return true;
        case Resource.Id.itemsselectdownloadphotos:
          if (DownloadMultipleToGallery(GridView.CheckedItemPositions))
          {            
            mode.Finish();
          }
          return true;
        case Resource.Id.itemsselectopenin:
          OpenIn(GridView.CheckedItemPositions);
          mode.Finish ();
          return true;
        case Resource.Id.itemsselectprint:
          Print(GridView.CheckedItemPositions);
          mode.Finish();
          return true;
        case Resource.Id.itemsselectdownload:
          Download(GridView.CheckedItemPositions);
          mode.Finish();
          return true;
        // Choose all and deselect all leave the action mode open so the user can keep working with
        // the selection.
        case Resource.Id.itemsselectchooseall:
          for (int i = 0; i < GridView.Count; i++) 
          {
            GridView.SetItemChecked(i, true);    		
          }
          return true;
        case Resource.Id.itemsselectdeselectall:
          for (int i = 0; i < GridView.Count; i++) 
          {
            GridView.SetItemChecked(i, false);    		
          }
          return true;
      }
      return false;
    }

    public bool OnCreateActionMode(ActionMode mode, IMenu menu)
    {
      Activity.MenuInflater.Inflate(Resource.Menu.itemsselectmenu, menu);
      return true;
    }

    public void OnDestroyActionMode(ActionMode mode)
    {
    }

    public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
    {
      // Rebuilt from the grid's checked positions each time the action mode is invalidated.
      List<MediaItemModel> selectedItems = new List<MediaItemModel>(); 
      for	(int i = 0; i < GridView.Count; i++) 
      {
        if (GridView.CheckedItemPositions.Get(i))
        {
          selectedItems.Add (_viewModel.MediaItems [i]);
        }
      }	

      // Each flag tests the selected items independently. For example, a stored video plus an
      // unstored photo sets both hasLocalItems and hasPhotos.
      bool hasLocalItems = selectedItems.Any(x => x.IsStored);
      bool hasPhotos = selectedItems.Any(x => x.MediaItem.MediaType == MediaTypeEnumDTO.Image);
      bool hasVideos = selectedItems.Any(x => x.MediaItem.MediaType == MediaTypeEnumDTO.Video);
      menu.FindItem (Resource.Id.itemsselectemail).SetVisible (hasLocalItems & hasPhotos);
      IMenuItem openIn = menu.FindItem (Resource.Id.itemsselectopenin);
      if ((selectedItems.Count == 1) && (!hasVideos || _canPlayRemoteVideo || hasLocalItems)) {
        if (hasPhotos)
          openIn.SetIcon (Resource.Drawable.photoicon);
        else if (hasVideos)
          openIn.SetIcon(Resource.Drawable.videoicon);

        if (hasVideos && !_canPlayRemoteVideo && !hasLocalItems)
          openIn.SetVisible(false);
        else
          openIn.SetVisible(true);
      }
      else
      {
        openIn.SetVisible(false);
      }
      // Printing needs API level 19 or later, where the Android print framework exists, plus a
      // single stored photo.
      menu.FindItem (Resource.Id.itemsselectprint).SetVisible ((int)global::Android.OS.Build.VERSION.SdkInt >= 19 && selectedItems.Count == 1 & hasLocalItems & hasPhotos);
      menu.FindItem (Resource.Id.itemsselectdownloadphotos).SetVisible (hasLocalItems & hasPhotos);
      // Download appears only when the server is reachable and at least one selected item is not
      // yet stored.
      menu.FindItem (Resource.Id.itemsselectdownload).SetVisible (_viewModel.CoreClient.IsAvailable & selectedItems.Count > 0 && selectedItems.Any(x => !x.IsStored));
      menu.FindItem (Resource.Id.itemsselectdelete).SetVisible (selectedItems.Count > 0);
      return true;
    }

    public void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool isChecked)
    {
      // The count drops by one when the -1 position is marked checked, as happens after the
      // select-all option.
      int selectCount = GridView.CheckedItemCount;
      if (GridView.IsItemChecked (-1)) 
      {
        selectCount -= 1;	    
      }		
      mode.Title = Convert.ToString(selectCount) ?? "";
      // Invalidate makes the system call OnPrepareActionMode again, so menu visibility follows the
      // new selection.
      mode.Menu.Close ();
      mode.Invalidate ();
    }
  }
}
