/*
 * Shows a list of media items as full-screen swipeable pages, one fragment per item, with a
 * toolbar subtitle giving the position and an optional annotation caption. LoadFor must be called
 * after OnCreate, since it needs the view pager found there; it stores the list, clamps the start
 * index, attaches the adapter and refreshes the toolbar and caption. Each page fragment reaches
 * back into its host activity for the shared Picasso instance, for PlayVideo on a video tap and
 * for the caption flag it flips when a photo is tapped. ReloadData redraws every page after the
 * contents of MediaItems have changed.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ImageViews.Photo;
using Java.IO;
using QuasaNor.Api.Domain;
using QuasaNor.Client;
using QuasaNor.Client.Models;
using MelvaNor.Android.CustomViews;
using Newtonsoft.Json;
using Noodle;
using Square.Picasso;
using System;
using System.Collections.Generic;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace MelvaNor.Android.Activities.Cases
{
    [Activity(Theme = "@style/Theme.Melvanor.MediaMaterial")]
    public class BaseMediaItemSliderActivity : AppCompatActivity, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// ReloadData sets this back to true once a reload has run.
        /// </summary>
        public bool CanDelete = true;
        /// <summary>
        /// Cleared while a photo tap has hidden the action bar, so UpdateChromeForCurrentMediaItem
        /// keeps the caption hidden as well.
        /// </summary>
        bool _canShowAnnotationTextView = true;
        /// <summary>
        /// Start page after LoadFor has clamped the requested index into the list's range.
        /// </summary>
        int _defaultSelectedIndex;
        HackyViewPager _viewPager;
        TextView _currentMediaItemAnnotationTextView;
        MediaItemFragmentPagerAdapter _adapter;
        Toolbar _toolbar;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SliderLayout);
            _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(_toolbar);
            _viewPager = FindViewById<HackyViewPager>(Resource.Id.viewPager);
            // The activity is its own page-change listener, so OnPageSelected can refresh the
            // subtitle and caption.
            _viewPager.SetOnPageChangeListener(this);
            _currentMediaItemAnnotationTextView = FindViewById<TextView>(Resource.Id.currentMediaItemAnnotationTextView);
            // Each activity builds one Picasso instance. All its page fragments share it through
            // GetPicasso, and OnDestroy shuts it down.
            var builder = new Picasso.Builder(this);
            builder.Downloader(new OkHttpDownloader(Custom.UnsafeOkHttpClient.GetUnsafeOkHttpClient()));
            Picasso = builder.Build();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null checks cover an activity that closed before LoadFor created the adapter.
            _adapter?.Dispose();
            _viewPager?.Dispose();
            _currentMediaItemAnnotationTextView?.Dispose();
            Picasso?.Shutdown();
        }

        public Picasso Picasso { get; private set; }

        public List<MediaItemModel> MediaItems { get; private set; }

        /// <summary>
        /// Indexes MediaItems by the pager's current page. It throws if LoadFor has not yet set
        /// MediaItems, or if the page is past the end of a list that has shrunk.
        /// </summary>
        public MediaItemModel CurrentMediaItem
        {
            get { return MediaItems[_viewPager.CurrentItem]; }
        }

        /// <summary>
        /// An empty list closes the activity instead of showing an empty pager. A null list throws.
        /// </summary>
        public void LoadFor(int selectedIndex, List<MediaItemModel> mediaItems)
        {
            if (mediaItems == null)
                throw new ArgumentNullException(nameof(mediaItems));

            if (mediaItems.Count == 0)
            {
                Finish();
                return;
            }

            MediaItems = mediaItems;

            // Clamps the start index into the list. With 5 items, -2 becomes 0, 9 becomes 4 and 3
            // stays 3.
            if (selectedIndex < 0)
                _defaultSelectedIndex = 0;
            else if (selectedIndex > MediaItems.Count - 1)
                _defaultSelectedIndex = MediaItems.Count - 1;
            else
                _defaultSelectedIndex = selectedIndex;

            // The adapter keeps this same list reference, so items later added to or removed from
            // MediaItems appear once NotifyDataSetChanged runs.
            _adapter = new MediaItemFragmentPagerAdapter(SupportFragmentManager, this, MediaItems);
            _viewPager.Adapter = _adapter;
            // Passing false jumps straight to the start page, with no scroll animation.
            _viewPager.SetCurrentItem(_defaultSelectedIndex, false);

            // Sets the subtitle and caption for the start page without waiting for a page-change
            // callback.
            UpdateChromeForCurrentMediaItem(_defaultSelectedIndex);
        }

        /// <summary>
        /// The work runs through App.RunOnUIThread. The adapter returns PositionNone for every
        /// page, so NotifyDataSetChanged rebuilds all pages from the current list and leaves no
        /// stale fragments.
        /// </summary>
        public void ReloadData()
        {
            App.RunOnUIThread(() =>
            {
                _adapter?.NotifyDataSetChanged();

                // A null list means LoadFor never ran, so only CanDelete is reset. A list emptied
                // by removals closes the activity.
                if (MediaItems != null)
                {
                    if (MediaItems.Count > 0)
                    {
                        // Reads the pager's page after the refresh, so the subtitle count reflects
                        // the new list size.
                        UpdateChromeForCurrentMediaItem(_viewPager.CurrentItem);
                    }
                    else
                    {
                        Finish();
                    }
                }

                CanDelete = true;
            });
        }

        /// <summary>
        /// Hook called when a video page is tapped. It does nothing here, and CurrentMediaItem
        /// identifies the item shown.
        /// </summary>
        public virtual void PlayVideo()
        {

        }

        public void OnPageScrollStateChanged(int state)
        {

        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
            UpdateChromeForCurrentMediaItem(position);
        }

        /// <summary>
        /// Runs on load, reload, each page change and each photo tap. Invalidating the options menu
        /// lets menu items be rebuilt for the item now shown.
        /// </summary>
        void UpdateChromeForCurrentMediaItem(int position)
        {
            InvalidateOptionsMenu();

            // Example: page index 2 in a list of 5 gives the subtitle "3", then the localized "of"
            // string, then "5".
            SupportActionBar.Subtitle = (position + 1) + " " + GetString(Resource.String.of) + " " + MediaItems.Count;

            if (_currentMediaItemAnnotationTextView == null)
                return;

            // The caption reads the pager's current page rather than position. It is shown only
            // when the item has annotation text and the toolbar is not hidden.
            if (CurrentMediaItem != null && !CurrentMediaItem.AnnotationText.IsNullOrEmpty() && _canShowAnnotationTextView)
            {
                _currentMediaItemAnnotationTextView.Text = CurrentMediaItem.AnnotationText;
                _currentMediaItemAnnotationTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                _currentMediaItemAnnotationTextView.Text = string.Empty;
                _currentMediaItemAnnotationTextView.Visibility = ViewStates.Gone;
            }
        }       

        /// <summary>
        /// Builds one page fragment per item, straight from the shared list.
        /// </summary>
        class MediaItemFragmentPagerAdapter : FragmentStatePagerAdapter
        {
            readonly List<MediaItemModel> _mediaItems;
            readonly int _screenWidth;
            readonly int _screenHeight;

            public MediaItemFragmentPagerAdapter(FragmentManager fm, Context context, List<MediaItemModel> mediaItems) : base(fm)
            {
                _mediaItems = mediaItems;
                // Screen size in pixels, taken from the host activity's display. If context is not
                // that activity, both values stay 0.
                var size = new Point();
                var baseActivity = context as BaseMediaItemSliderActivity;
                if (baseActivity != null)
                    baseActivity.WindowManager.DefaultDisplay.GetSize(size);
                _screenWidth = size.X;
                _screenHeight = size.Y;
            }

            public override Fragment GetItem(int position)
            {
                // Image items load their full file. Video items show only their thumbnail, and
                // playback is left to PlayVideo.
                return MediaItemFragment.NewInstance(_mediaItems[position].MediaItem.MediaType == MediaTypeEnumDTO.Image ? _mediaItems[position].FileUrl : _mediaItems[position].ThumbnailUrl, _screenWidth, _screenHeight, _mediaItems[position].MediaItem.MediaType, _mediaItems[position].MediaItem.Id);
            }

            public override int GetItemPosition(Java.Lang.Object @object)
            {
                // Reports every page as gone, so each NotifyDataSetChanged recreates the visible
                // pages through GetItem.
                return PositionNone;
            }

            public override int Count
            {
                get { return _mediaItems.Count; }
            }
        }

        /// <summary>
        /// Renders a single media item. Image items get a zoomable photo view, and other types get
        /// a thumbnail that starts playback on tap.
        /// </summary>
        class MediaItemFragment : Fragment
        {
            MediaTypeEnumDTO _mediaTypeEnum;
            string _imageUrl;
            string _mediaItemId;
            int _screenHeight;
            int _screenWidth;
            View _view;
            PhotoView _photoView;

            /// <summary>
            /// Values travel in Arguments so OnCreate can read them back when the system recreates
            /// the fragment. The media type is stored as a JSON string and parsed in OnCreate.
            /// </summary>
            public static MediaItemFragment NewInstance(string imageUrl, int screenWidth, int screenHeight, MediaTypeEnumDTO mediaType, string mediaItemId)
            {
                var bundle = new Bundle();
                bundle.PutString("ImageUrl", imageUrl);
                bundle.PutInt("ScreenWidth", screenWidth);
                bundle.PutInt("ScreenHeight", screenHeight);
                bundle.PutString("MediaTypeEnum", Util.SerializeToJsonString(mediaType));
                bundle.PutString("MediaItemId", mediaItemId);

                return new MediaItemFragment { Arguments = bundle };
            }

            public override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);

                _mediaTypeEnum = Util.DeserializeJsonStringToObject<MediaTypeEnumDTO>(Arguments.GetString("MediaTypeEnum"));
                _imageUrl = Arguments.GetString("ImageUrl");
                _mediaItemId = Arguments.GetString("MediaItemId");
                _screenHeight = Arguments.GetInt("ScreenHeight");
                _screenWidth = Arguments.GetInt("ScreenWidth");
            }

            /// <summary>
            /// A photo tap toggles full screen. Hiding the action bar also hides the caption, and
            /// showing the bar restores both. The hard casts require the host to be a
            /// BaseMediaItemSliderActivity.
            /// </summary>
            void ToggleDecorVisibility(object sender, EventArgs e)
            {
                var parentActivity = (AppCompatActivity)Activity;
                if (parentActivity.SupportActionBar.IsShowing)
                {
                    parentActivity.SupportActionBar.Hide();
                    var sliderActivity = (BaseMediaItemSliderActivity)Activity;
                    sliderActivity._canShowAnnotationTextView = false;
                    sliderActivity.UpdateChromeForCurrentMediaItem(sliderActivity._viewPager.CurrentItem);
                }
                else
                {
                    var sliderActivity = (BaseMediaItemSliderActivity)Activity;
                    parentActivity.SupportActionBar.Show();
                    sliderActivity._canShowAnnotationTextView = true;
                    sliderActivity.UpdateChromeForCurrentMediaItem(sliderActivity._viewPager.CurrentItem);
                }
            }

            Picasso GetPicasso()
            {
                return ((BaseMediaItemSliderActivity)Activity).Picasso;
            }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // Image items get a PhotoView built in code. Every other media type inflates the
                // video layout.
                if (_mediaTypeEnum == MediaTypeEnumDTO.Image)
                {
                    _photoView = new PhotoView(Activity);
                    // Remote paths load by URL. Any other string is opened as a local file path.
                    if (_imageUrl.IsRemoteFile())
                    {
                        // Resize with CenterInside scales the picture to fit within the screen
                        // while keeping its aspect ratio.
                        GetPicasso()
                       .Load(_imageUrl)
                       .Resize(_screenWidth, _screenHeight)
                       .CenterInside()
                       .Into(_photoView);
                    }
                    else
                    {
                        // The using block disposes only the Java File wrapper, after the load
                        // request has taken it.
                        using (var file = new File(_imageUrl))
                        {
                            GetPicasso()
                               .Load(file)
                               .Resize(_screenWidth, _screenHeight)
                               .CenterInside()
                               .Into(_photoView);
                        }
                    }
                    // Tags the view with the item id so code holding only the view can find the
                    // item.
                    _photoView.SetTag(Resource.Id.mediaItemId, _mediaItemId);
                    _photoView.PhotoTap += ToggleDecorVisibility;
                    return _photoView;
                }

                _view = inflater.Inflate(Resource.Layout.VideoItem, container, false);
                // A tap anywhere on a video page calls PlayVideo on the host.
                _view.Click += OnPlayVideoClicked;
                
                var imageView = _view.FindViewById<ImageView>(Resource.Id.imageView);

                if (_imageUrl.IsRemoteFile())
                {
                    GetPicasso()
                   .Load(_imageUrl)
                   .Resize(_screenWidth, _screenHeight)
                   .CenterInside()
                   .Into(imageView);
                }
                else
                {
                    using (var file = new File(_imageUrl))
                    {
                        GetPicasso()
                           .Load(file)
                           .Resize(_screenWidth, _screenHeight)
                           .CenterInside()
                           .Into(imageView);
                    }
                }

                _view.SetTag(Resource.Id.mediaItemId, _mediaItemId);

                return _view;
            }

            /// <summary>
            /// The soft cast means that on any other host activity the tap does nothing.
            /// </summary>
            void OnPlayVideoClicked(object sender, System.EventArgs e)
            {
                var baseMediaActivity = Activity as BaseMediaItemSliderActivity;    

                if (baseMediaActivity != null)
                {
                    baseMediaActivity.PlayVideo();
                }
            }

            /// <summary>
            /// Releases the bitmap and unhooks the handler of whichever view this fragment built;
            /// only one of _view and _photoView is set.
            /// </summary>
            public override void OnDestroy()
            {
                if (_view != null)
                {
                    var imageView = _view.FindViewById<ImageView>(Resource.Id.imageView);
                    var drawable = imageView.Drawable as BitmapDrawable;
                    if (drawable != null)
                    {
                        drawable.Bitmap?.Dispose();
                        drawable.Dispose();
                    }
                    imageView.Dispose();
                    _view.Click -= OnPlayVideoClicked;
                    _view.Dispose();
                }

                if (_photoView != null)
                {
                    var drawable = _photoView.Drawable as BitmapDrawable;
                    if (drawable != null)
                    {
                        drawable.Bitmap?.Dispose();
                        drawable.Dispose();
                    }
                    _photoView.PhotoTap -= ToggleDecorVisibility;
                    _photoView.Dispose();
                }
                
                GC.Collect(0);
                base.OnDestroy();
            }            
        }
    }
}
