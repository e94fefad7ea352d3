/*
 * Shows a grid of thumbnails for the media items a subclass supplies, and passes taps back to the
 * subclass through MediaItemSelected with the tapped item and its position. OnCreateView builds
 * the grid, the nested adapter and the progress dialog, and the other members depend on it having
 * run. The adapter binds each cell from a MediaItemModel and subscribes to the model's
 * PropertyChanged, so later changes to IsWorking, PercentageDownloaded or IsStored update only the
 * cell on screen without a full rebind. Thumbnails are loaded with Picasso, either from a URL or
 * from a local file.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using QuasaNor.Client;
using QuasaNor.Client.Models;
using JavaObject = Java.Lang.Object;
using FragmentV4 = Android.Support.V4.App.Fragment;

namespace MelvaNor.Android.Fragments
{
	public abstract class BaseMediaItemsGridViewFragment : FragmentV4, AdapterView.IOnItemClickListener
	{
		public GridView GridView;
		private ProgressDialog _progressDialog;
		private ImageAdapter _imageAdapter;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_grid_media_items, container, false);

			GridView = view.FindViewById<GridView>(Resource.Id.gridView);
			GridView.EmptyView = view.FindViewById<TextView>(Resource.Id.gridViewEmpty);

			GridView.OnItemClickListener = this;
			// Cells are sized from the screen width: four 8dp margins are subtracted and the rest
			// is split over three columns. On a 1080 px screen at density 3, the margin is 24 px,
			// the width is (1080 - 96) / 3 = 328 and the height is round(328 * 0.7) = 230.
			var size = new Point();
			Activity.WindowManager.DefaultDisplay.GetSize(size);
			var gridSpacingMargin = (int)TypedValue.ApplyDimension(
				ComplexUnitType.Dip, 8, Resources.DisplayMetrics);
			var thumbnailWidth = (size.X - gridSpacingMargin * 4) / 3;
			var thumbnailHeight = (int) (Math.Round(thumbnailWidth * 0.7));

			// The adapter keeps the list instance returned here, and ReloadData only refreshes
			// views, so changes must be made to that same list. Arguments is read directly, so the
			// fragment must be given an arguments bundle. The constructor takes height before
			// width.
			_imageAdapter = new ImageAdapter(MediaItems, inflater, GridView, Arguments.GetBoolean("IsCurrentCase", false), thumbnailHeight, thumbnailWidth);
			GridView.Adapter = _imageAdapter;

			_progressDialog = new ProgressDialog(Activity);
			_progressDialog.SetMessage(GetString(Resource.String.string_loading_media));

			return view;
		}

		public override void OnDestroy()
		{
			// Disposing the adapter also shuts down its Picasso instance through the adapter's
			// Dispose override.
			_imageAdapter.Dispose();
			GridView.Dispose();

			if (_progressDialog != null)
			{
				_progressDialog.Dismiss();
				_progressDialog.Dispose();
			}

			base.OnDestroy();
		}

		public void ShowLoadingIndicator()
		{
			_progressDialog?.Show();
		}

		public void HideLoadingIndicator()
		{
			_progressDialog?.Dismiss();
		}

		public void ReloadData()
		{
			// The refresh goes through App.RunOnUIThreadAsync because Android requires adapter
			// change notifications on the UI thread.
			App.RunOnUIThreadAsync(() =>
			{
				_imageAdapter?.NotifyDataSetChanged();
			});
		}

		public void OnItemClick(AdapterView parent, View view, int position, long id)
		{
			// Grid positions match list indexes, since GetItemId returns the position unchanged.
			var model = _imageAdapter.GetMediaItemModel(position);

			MediaItemSelected(model, position);
		}

		public abstract void MediaItemSelected(MediaItemModel mediaItem, int position);

		public abstract List<MediaItemModel> MediaItems { get; }
		public bool AllLocalMode { get; set; }

		private class ImageAdapter : BaseAdapter
		{
			private readonly List<MediaItemModel> _mediaItems;
			private readonly LayoutInflater _layoutInflater;
			private readonly GridView _gridView;
			private readonly bool _isCurrentCase;
			private readonly int _width;
			private readonly int _height;

			public ImageAdapter(List<MediaItemModel> mediaItems, LayoutInflater layoutInflater, GridView gridView, bool isCurrentCase, int height, int width)
			{
				_gridView = gridView;
				_mediaItems = mediaItems;
				_layoutInflater = layoutInflater;
				_isCurrentCase = isCurrentCase;
				_width = width;
				_height = height;

				Picasso = new Picasso.Builder(gridView.Context)
					.Downloader(new OkHttpDownloader(gridView.Context)).Build();
			}

			private Picasso Picasso { get; }

			protected override void Dispose(bool disposing)
			{
				Picasso.Shutdown();
				base.Dispose(disposing);
			}

			public override int Count
			{
				get { return _mediaItems.Count; }
			}

			/// <summary>
			/// Items are read through GetMediaItemModel instead of this Java-typed accessor.
			/// </summary>
			public override JavaObject GetItem(int position)
			{
				return null;
			}

			public MediaItemModel GetMediaItemModel(int position)
			{
				return _mediaItems[position];
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			/// <summary>
			/// A recycled convertView keeps its size, so only newly inflated cells get the computed
			/// layout parameters. Every indicator is hidden and progress is reset before the item's
			/// own state is applied, so nothing carries over from the item the view showed before.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				View view;
				ImageView imageView;
				if (convertView == null)
				{
					view = _layoutInflater.Inflate(Resource.Layout.item_grid_media_item, null, false);
					view.LayoutParameters = new AbsListView.LayoutParams(_width, _height);
					imageView = view.FindViewById<ImageView>(Resource.Id.item_image);
				}
				else
				{
					view = convertView;
					imageView = view.FindViewById<ImageView>(Resource.Id.item_image);
				}

				var loadingDataIndicatorView = view.FindViewById(Resource.Id.item_loading_indicator);
				loadingDataIndicatorView.Visibility = ViewStates.Gone;
				loadingDataIndicatorView.SetBackgroundResource(_isCurrentCase
					? Resource.Drawable.circle_loading_indicator_current
					: Resource.Drawable.circle_loading_indicator);

				var annotationTextView = view.FindViewById<TextView>(Resource.Id.item_annotation_text);
				annotationTextView.Visibility = ViewStates.Gone;

				var progressBar = view.FindViewById<ProgressBar>(Resource.Id.download_progress);
				progressBar.Visibility = ViewStates.Gone;
				progressBar.Progress = 0;

				var mediaItem = _mediaItems[position];
				// The handler is removed first, so an item bound again keeps a single one.
				mediaItem.PropertyChanged -= OnPropertyChanged;
				mediaItem.PropertyChanged += OnPropertyChanged;

				progressBar.Visibility = mediaItem.IsWorking ? ViewStates.Visible : ViewStates.Gone;
				if (progressBar.Visibility == ViewStates.Visible)
				{
					progressBar.Progress = mediaItem.PercentageDownloaded;
				}

				UpdateDownloadedIndicator(mediaItem, loadingDataIndicatorView);
				SetAnnotationText(mediaItem, annotationTextView);

				loadingDataIndicatorView.Visibility = mediaItem.IsStored ? ViewStates.Visible : ViewStates.Gone;

				// Any path starting with "http" is loaded as a URL, and anything else is treated
				// as a local file path.
				if (mediaItem.ThumbnailUrl.IsRemoteFile())
				{
					Picasso.Load(mediaItem.ThumbnailUrl)
						.Placeholder(Resource.Drawable.greyed_item_placeholder)
						.Resize(_width, _height)
						.CenterCrop()
						.Into(imageView);
				}
				else
				{
					using (Java.IO.File imageFile = new Java.IO.File(mediaItem.ThumbnailUrl))
					{
						Picasso.Load(imageFile)
						.Placeholder(Resource.Drawable.greyed_item_placeholder)
						.Resize(_width, _height)
						.CenterCrop()
						.Into(imageView);
					}
				}
				imageView.SetTag(2131361831, mediaItem.ThumbnailUrl);

				return view;
			}

			/// <summary>
			/// The cell is found from the item's list index minus the first visible position. For
			/// example, item 10 with position 6 first on screen is child 4. An item no longer in
			/// the list, or one scrolled off screen (GetChildAt gives null), is ignored. Other
			/// property names fall through the switch unchanged.
			/// </summary>
			private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				var mediaItem = sender as MediaItemModel;

				if (!_mediaItems.Contains(mediaItem))
					return;

				var position = _mediaItems.IndexOf(mediaItem);
				var view = _gridView.GetChildAt(position - _gridView.FirstVisiblePosition);

				if (view == null)
					return;

				var progressBar = view.FindViewById<ProgressBar>(Resource.Id.download_progress);
				var loadingDataIndicatorView = view.FindViewById(Resource.Id.item_loading_indicator);
				var annotationTextView = view.FindViewById<TextView>(Resource.Id.item_annotation_text);

				switch (e.PropertyName)
				{
					case nameof(mediaItem.IsWorking):
						IsWorkingChanged(mediaItem, progressBar);
						break;
					case nameof(mediaItem.PercentageDownloaded):
						ProgressChanged(mediaItem, progressBar);
						break;
					case nameof(mediaItem.IsStored):
						IsStoredChanged(mediaItem, loadingDataIndicatorView, annotationTextView);
						break;
				}
			}

			private static void IsWorkingChanged(MediaItemModel model, ProgressBar progressBar)
			{
				progressBar.Visibility = model.IsWorking ? ViewStates.Visible : ViewStates.Gone;
			}

			/// <summary>
			/// A change to IsStored affects both the annotation text and the stored indicator.
			/// </summary>
			private void IsStoredChanged(MediaItemModel model, View downloadedIndicatorView, TextView annotationTextView)
			{
				SetAnnotationText(model, annotationTextView);
				UpdateDownloadedIndicator(model, downloadedIndicatorView);
			}

			private void UpdateDownloadedIndicator(MediaItemModel model, View downloadedIndicatorView)
			{
				downloadedIndicatorView.Visibility = model.IsStored ? ViewStates.Visible : ViewStates.Gone;
			}

			/// <summary>
			/// Empty or null annotation text hides the view and clears it, so a recycled cell does
			/// not keep older text.
			/// </summary>
			private void SetAnnotationText(MediaItemModel model, TextView annotationTextView)
			{
				if (string.IsNullOrEmpty(model.AnnotationText))
				{
					annotationTextView.Visibility = ViewStates.Gone;
					annotationTextView.Text = string.Empty;
					return;
				}

				annotationTextView.Text = model.AnnotationText;
				annotationTextView.Visibility = ViewStates.Visible;
			}

			/// <summary>
			/// A value of -1 hides the bar. Any other value shows it and sets the progress.
			/// </summary>
			private static void ProgressChanged(MediaItemModel model, ProgressBar progressBar)
			{
				if (model.PercentageDownloaded == -1)
				{
					progressBar.Visibility = ViewStates.Gone;
					return;
				}

				progressBar.Visibility = ViewStates.Visible;
				progressBar.Progress = model.PercentageDownloaded;
			}
		}
	}
}
