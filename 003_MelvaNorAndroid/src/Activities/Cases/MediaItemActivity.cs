/*
 * Shows the media items of one case, with the case, media type, start position and title read from
 * the intent extras. OnCreate resolves a MediaItemsViewModel, may connect it to the app-wide
 * connection session, decides whether remote video can be streamed, and subscribes to
 * MediaItemsUpdated. OnResume initializes the view model once, hands its items to the base class's
 * LoadFor on the UI thread, and calls ReloadData on every resume and every update event. Menu
 * actions work on CurrentMediaItem. Email and save-to-gallery first check storage permissions;
 * when these are missing they request them and rerun from OnRequestPermissionsResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Java.IO;
using QuasaNor.Api.Domain;
using QuasaNor.Client;
using QuasaNor.Client.Models;
using QuasaNor.Client.ViewModels;
using Noodle;
using File = Java.IO.File;
using Path = System.IO.Path;
using Uri = Android.Net.Uri;

namespace MelvaNor.Android.Activities.Cases
{
    [Activity(Theme = "@style/Theme.Melvanor.MediaMaterial",
      ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MediaItemActivity : BaseMediaItemSliderActivity
    {
        /// <summary>
        /// Owned by this activity: resolved in OnCreate and disposed in OnDestroy.
        /// </summary>
        private MediaItemsViewModel _viewModel;
        /// <summary>
        /// Filters the case's items in ForCase and picks the MIME type in OpenIn.
        /// </summary>
        private MediaTypeEnumDTO _mediaTypeEnum;
        private bool _canPlayRemoteVideo;
        /// <summary>
        /// Makes Initialize run once per instance. Orientation and screen-size changes are declared
        /// as handled, so rotation does not recreate the activity or reset this flag.
        /// </summary>
        private bool _isLoaded;

        #region Lifecycle

        protected override void OnCreate(Bundle bundle)
        {
            // SetTaskDescription exists from API 21 onward. It labels the recents entry with the
            // case name, the launcher icon and a dark color.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(
                    new ActivityManager.TaskDescription(Intent.GetStringExtra("CaseName"),
                        BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_launcher),
                        Color.ParseColor("#202020")));
            }

            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = Intent.GetStringExtra("CaseName");
            SupportActionBar.SetDisplayShowHomeEnabled(false);

            _viewModel = EngineContext.Resolve<MediaItemsViewModel>();
            // Without the extra, or without a session, the view model keeps its default client and
            // _canPlayRemoteVideo stays false.
            if (Intent.GetBooleanExtra("UseConnectionSession", false) && MelvaNorApplication.ConnectionSession != null)
            {
                _viewModel.ConnectClientTo(MelvaNorApplication.ConnectionSession);
                var serviceInfo = _viewModel.CoreClient.ConnectionSession.ServiceInfo;
                _canPlayRemoteVideo = serviceInfo.HasService("core") && Version.Parse(
                    serviceInfo.Endpoints.Single(x => x.Name == "core").Version) >=
                    Version.Parse("1.2.0.0");
            }
            // Intent extras carry the media type and case as JSON strings, deserialized here.
            _mediaTypeEnum = Util.DeserializeJsonStringToObject<MediaTypeEnumDTO>(Intent.GetStringExtra("MediaItemTypeEnum"));

            _viewModel.ForCase(Util.DeserializeJsonStringToObject<CaseDTO>(Intent.GetStringExtra("Case")), _mediaTypeEnum);
            _viewModel.MediaItemsUpdated += OnMediaItemsUpdated;
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (!_isLoaded)
            {
                _isLoaded = true;
                // Initialize may return null. In that case the items are loaded straight away and
                // CheckForNewItems is set to false.
                var task = _viewModel.Initialize();
                if (task != null)
                {
                    // Only a task that finished without fault or cancellation loads items. On
                    // failure _isLoaded stays true, so later resumes do not try again.
                    task.ContinueWith(r =>
                    {
                        if (!r.IsFaulted && !r.IsCanceled && r.IsCompleted)
                        {

                            // LoadFor changes views, so it is posted to the UI thread rather than
                            // run inside the continuation.
                            App.RunOnUIThreadAsync(() =>
                            {
                                // A missing Position extra defaults to 0, the first item.
                                LoadFor(Intent.GetIntExtra("Position", 0), _viewModel.MediaItems);
                            });

                            _viewModel.CheckForNewItems = true;
                        }
                    });
                }
                else
                {
                    App.RunOnUIThreadAsync(() =>
                    {
                        LoadFor(Intent.GetIntExtra("Position", 0), _viewModel.MediaItems);
                    });

                    _viewModel.CheckForNewItems = false;
                }
            }
            // Runs on every resume, including the first one, possibly before Initialize has
            // completed.
            ReloadData();
        }

        protected override void OnDestroy()
        {
            // Unsubscribing before Dispose stops the view model from calling back into a destroyed
            // activity.
            _viewModel.MediaItemsUpdated -= OnMediaItemsUpdated;
            _viewModel.Dispose();

            base.OnDestroy();
        }

        #endregion

        #region Events

        /// <summary>
        /// The request codes match those passed by EmailMediaItems and DownloadToGallery. Only the
        /// first result is checked, and an empty array (a cancelled request) does nothing.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            switch (requestCode)
            {
                case Util.PERMISSIONS_REQUEST_EMAIL:  // Email
                    {
                        if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                        {
                            EmailMediaItems();
                        }
                        break;
                    }
                case Util.PERMISSIONS_REQUEST_GALLERY:  // Download
                    {
                        if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                        {
                            DownloadToGallery();
                        }

                        break;
                    }
            }
        }

        #endregion

        #region Callbacks

        private void EmailMediaItems()
        {
            // Both read and write storage are required. If either is missing, both are requested
            // and nothing else happens now; the action resumes from OnRequestPermissionsResult,
            // which calls this method again and so checks again.
            if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted ||
                ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                RequestPermissions(Util.PermissionsExternal, Util.PERMISSIONS_REQUEST_EMAIL);
            }
            else
            {
                // The Util helper takes a list, so the current item is wrapped in a one-element
                // list.
                var mediaItems = new List<MediaItemModel>
                {
                    CurrentMediaItem
                };
                Util.EmailMediaItems(mediaItems, this);
            }
        }

        private void DownloadToGallery()
        {
            if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted ||
                ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                RequestPermissions(Util.PermissionsExternal, Util.PERMISSIONS_REQUEST_GALLERY);
            }
            else
            {
                // The directory is named after the current item's Case under the public Pictures
                // folder, and the using block disposes the Java File wrapper. The unique album
                // name is derived from this path.
                using (var photoDirectory = new File(
                        global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures),
                        CurrentMediaItem.Case.ToString()))
                {
                    var albumName = Util.CreateUniqueAlbumName(photoDirectory.Path, 0);
                    Util.DownloadToGallery(CurrentMediaItem, albumName, this);
                }
            }
        }

        #endregion

        #region Menu

        /// <summary>
        /// Handled ids return true. Anything else falls through to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_print:
                    {
                        Util.Print(this, CurrentMediaItem);
                        return true;
                    }
                case Resource.Id.action_save_gallery:
                    {
                        DownloadToGallery();
                        return true;
                    }
                case Resource.Id.action_download:
                    {
                        Download(CurrentMediaItem);
                        return true;
                    }
                case Resource.Id.action_email:
                    {
                        EmailMediaItems();
                        return true;
                    }
                case Resource.Id.action_openin:
                    {
                        OpenIn(CurrentMediaItem);
                        return true;
                    }
                case Resource.Id.action_delete:
                    {
                        var mediaItems = new List<MediaItemModel>
                        {
                            CurrentMediaItem
                        };
                        DeleteMediaItems(mediaItems);
                        return true;
                    }
                case global::Android.Resource.Id.Home:
                    {
                        Finish();
                        return true;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Until items and a current item exist, nothing is inflated and the menu stays empty
            // until it is invalidated, for example by OnPropertyChanged.
            if (MediaItems == null || CurrentMediaItem == null)
            {
                return true;
            }

            MenuInflater.Inflate(Resource.Menu.case_menu, menu);

            menu.FindItem(Resource.Id.action_delete).SetVisible(true);
            // Email, print and save-to-gallery apply only to stored images. Print also needs API
            // 19 or later.
            menu.FindItem(Resource.Id.action_email).SetVisible(CurrentMediaItem.IsStored && CurrentMediaItem.MediaItem.MediaType == MediaTypeEnumDTO.Image);
            menu.FindItem(Resource.Id.action_print).SetVisible(CurrentMediaItem.IsStored && CurrentMediaItem.MediaItem.MediaType == MediaTypeEnumDTO.Image && (int)Build.VERSION.SdkInt >= 19);
            menu.FindItem(Resource.Id.action_save_gallery).SetVisible(CurrentMediaItem.IsStored && CurrentMediaItem.MediaItem.MediaType == MediaTypeEnumDTO.Image);
            menu.FindItem(Resource.Id.action_openin).SetVisible(CurrentMediaItem.MediaItem.MediaType != MediaTypeEnumDTO.Video || _canPlayRemoteVideo || CurrentMediaItem.IsStored);
            // Download is offered only while the core client is available and the item has no
            // local copy.
            menu.FindItem(Resource.Id.action_download).SetVisible(_viewModel.CoreClient.IsAvailable && !CurrentMediaItem.IsStored);
            return true;
        }

        #endregion

        #region Video

        public override void PlayVideo()
        {
            var mediaItem = CurrentMediaItem;
            if (mediaItem == null)
            {
                return;
            }

            var intent = new Intent(Intent.ActionView);
            var isRemote = Util.IsRemoteFile(mediaItem.FileUrl);
            // Remote videos stream only when the server supports it; otherwise a toast asks for a
            // server upgrade and nothing starts.
            if (isRemote)
            {
                if (_canPlayRemoteVideo)
                {
                    // The stream URL is FileUrl plus "/file" plus the converted file's extension.
                    // For example, a converted path ending in ".mp4" gives "<FileUrl>/file.mp4".
                    intent.SetDataAndType(Uri.Parse(mediaItem.FileUrl + "/file" + Path.GetExtension(mediaItem.MediaItem.ConvertedFilePath)), "video/*");
                    StartActivity(intent);
                }
                else
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.video_server_request), ToastLength.Long).Show();
                    return;
                }
            }
            else
            {
                // Local files are passed to the viewer as a content URI under the app's provider
                // authority, not as a raw path.
                intent.SetDataAndType(Uri.Parse("content://MelvaNor.Android.MelvaNorContentProvider/" + mediaItem.FileUrl), "video/*");
                StartActivity(intent);
            }
        }

        #endregion
        #region Update

        private void OnMediaItemsUpdated(object sender, EventArgs e)
        {
            ReloadData();
        }

        #endregion
        #region UI

        private void DeleteMediaItems(List<MediaItemModel> mediaItems)
        {
            // CanDelete comes from the base class. Clearing it means a second tap while the first
            // delete is pending does nothing.
            if (!CanDelete)
            {
                return;
            }
            CanDelete = false;

            // When the core client is unavailable, only local copies are removed, and no dialog is
            // shown.
            if (!_viewModel.CoreClient.IsAvailable)
            {
                _viewModel.DeleteMediaItemsLocally(mediaItems);
                return;
            }

            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(GetString(Resource.String.delete_mediaitems));
            builder.SetPositiveButton(GetString(Resource.String.removelocal), (sender, e) =>
            {
                _viewModel.DeleteMediaItemsLocally(mediaItems);
            });
            // The negative button calls the view model's DeleteMediaItems, not the local-only
            // variant used by the positive button.
            builder.SetNegativeButton(GetString(Resource.String.delete), (sender, e) =>
            {
                _viewModel.DeleteMediaItems(mediaItems);
            });
            builder.Create().Show();
        }

        private void OpenIn(MediaItemModel mediaItem)
        {
            var intent = new Intent(Intent.ActionView);
            // The MIME type follows the activity's _mediaTypeEnum, not the item's own MediaType. A
            // chooser is always shown.
            intent.SetDataAndType(!Util.IsRemoteFile(mediaItem.FileUrl) ? Uri.Parse("content://MelvaNor.Android.MelvaNorContentProvider/" + mediaItem.FileUrl) : Uri.Parse(mediaItem.FileUrl),
                _mediaTypeEnum == MediaTypeEnumDTO.Video ? "video/*" : "image/*");
            StartActivity(Intent.CreateChooser(intent, GetString(Resource.String.open_in)));
        }

        /// <summary>
        /// Listens to a single item while it downloads. Once IsWorking turns false with
        /// PercentageDownloaded equal to -1, it unsubscribes and rebuilds the menu so entries that
        /// depend on IsStored update.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var mediaItem = sender as MediaItemModel;
            if (mediaItem == null)
            {
                return;
            }
            switch (e.PropertyName)
            {
                case "IsWorking":
                    {
                        if (mediaItem.PercentageDownloaded == -1 &&
                            !mediaItem.IsWorking)
                        {
                            mediaItem.PropertyChanged -= OnPropertyChanged;
                            InvalidateOptionsMenu();
                        }
                        break;
                    }
            }
        }

        private void Download(MediaItemModel mediaItem)
        {
            // The subscription is added before the dialog appears, whichever button is later
            // pressed, and it is removed only by OnPropertyChanged.
            mediaItem.PropertyChanged += OnPropertyChanged;

            var builder = new AlertDialog.Builder(this);
            builder.SetTitle(GetString(Resource.String.download_mediaitem));
            builder.SetPositiveButton(Resource.String.action_download, (sender, e) =>
            {
                var mediaItems = new List<MediaItemModel>
                {
                    mediaItem
                };
                // StartDownloads and CancelDownloads both take a list, so the single item is
                // wrapped in a list for each.
                Util.StartDownloads(mediaItems);
            });
            builder.SetNegativeButton(GetString(Resource.String.action_cancel), (sender, e) =>
            {
                var mediaItems = new List<MediaItemModel>
                {
                    mediaItem
                };
                Util.CancelDownloads(mediaItems);
            });
            builder.Create().Show();
        }

        #endregion
    }
}
