/*
 * Shows one case as three tabs: stills, videos and case info. The IsCurrentCase extra picks the
 * theme, the toolbar icon and the task description. The CaseName, Case, CaseId and
 * UseConnectionSession extras go to the title and to the pager adapter, which creates each tab's
 * fragment. The stills and videos tab titles show their fragment's item count, so UpdateViewPager
 * can be called after a fragment loads to rebuild the tabs from those titles.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using QuasaNor.Api.Domain;
using Newtonsoft.Json;
using System;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace MelvaNor.Android.Activities.Cases
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class CaseActivity : AppCompatActivity
    {
        ViewPager _viewPager;
        TabLayout _tabs;

        protected override void OnCreate(Bundle bundle)
        {
            // The theme is set before base.OnCreate so it applies to the window being created.
            SetTheme(Intent.GetBooleanExtra("IsCurrentCase", false) ? Resource.Style.ThemeReverseCase : Resource.Style.ThemeNormalCase);

            // TaskDescription exists only from API 21. It gives the recents entry the case name,
            // an icon and a colour matching the case state.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTaskDescription(new global::Android.App.ActivityManager.TaskDescription(Intent.GetStringExtra("CaseName"), BitmapFactory.DecodeResource(Resources, Intent.GetBooleanExtra("IsCurrentCase", false) ? Resource.Drawable.caseActiveToolbarIcon : Resource.Drawable.caseInactiveToolbarIcon), Intent.GetBooleanExtra("IsCurrentCase", false) ? Color.ParseColor("#1aa79e") : Color.ParseColor("#0183c1")));
            }

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.CaseLayout);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            Title = Intent.GetStringExtra("CaseName");
            SupportActionBar.SetIcon(Intent.GetBooleanExtra("IsCurrentCase", false) ? Resource.Drawable.caseActiveToolbarIcon : Resource.Drawable.caseInactiveToolbarIcon);

            _viewPager = FindViewById<ViewPager>(Resource.Id.pager);
            // A limit of 3 covers both other tabs, so no tab's fragment view is torn down while
            // switching.
            _viewPager.OffscreenPageLimit = 3;
            _viewPager.Adapter = new CaseFragmentPagerAdapter(SupportFragmentManager, Intent.GetStringExtra("Case"), Intent.GetStringExtra("CaseId"), Intent.GetBooleanExtra("UseConnectionSession", false), Intent.GetBooleanExtra("IsCurrentCase", false), this);
            _tabs = FindViewById<TabLayout>(Resource.Id.tabLayout);
            UpdateViewPager();
        }

        public void UpdateViewPager()
        {
            // SetupWithViewPager recreates the tabs and reads each page title again, which is how
            // the counts get refreshed.
            _tabs.SetupWithViewPager(_viewPager);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _viewPager.Dispose();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The Up button simply closes this activity.
                case global::Android.Resource.Id.Home:
                    Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Keeps references to the stills and videos fragments so their tab titles can read the
        /// item counts.
        /// </summary>
        class CaseFragmentPagerAdapter : FragmentPagerAdapter
        {
            readonly string _caseJsonString;
            readonly string _caseId;
            readonly bool _useConnectionSession;
            readonly bool _isCurrentCase;
            readonly global::Android.Content.Context _context;
            CaseMediaItemsFragment _stillsFragment;
            CaseMediaItemsFragment _videosFragment;

            public CaseFragmentPagerAdapter(FragmentManager fm, string caseJsonString, string caseId, bool useConnectionSession, bool isCurrentCase, global::Android.Content.Context context) : base(fm)
            {
                _caseJsonString = caseJsonString;
                _caseId = caseId;
                _useConnectionSession = useConnectionSession;
                _isCurrentCase = isCurrentCase;
                _context = context;
            }

            /// <summary>
            /// Example: a stills fragment holding 12 items gives the localized stills string
            /// followed by " (12)". The count is 0 until that fragment exists and has its list.
            /// </summary>
            public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
            {
                switch (position)
                {
                    case 0:
                        var stillCount = 0;
                        if (_stillsFragment != null && _stillsFragment.MediaItems != null)
                        {
                            stillCount = _stillsFragment.MediaItems.Count;
                        }
                        var stillsText = _context.GetString(Resource.String.stills) + string.Format(" ({0})", stillCount);
                        return new Java.Lang.String(stillsText);

                    case 1:
                        var videoCount = 0;
                        if (_videosFragment != null && _videosFragment.MediaItems != null)
                        {
                            videoCount = _videosFragment.MediaItems.Count;
                        }
                        var videosText = _context.GetString(Resource.String.videos) + string.Format(" ({0})", videoCount);
                        return new Java.Lang.String(videosText);

                    case 2:
                        return new Java.Lang.String(_context.GetString(Resource.String.info));
                }

                // A position outside 0 to 2 gets no title.
                return null;
            }

            public override int Count
            {
                get { return 3; }
            }

            public override Fragment GetItem(int position)
            {
                switch (position)
                {
                    case 0:
                        if (_stillsFragment == null)
                            _stillsFragment = CaseMediaItemsFragment.NewInstance(_caseJsonString, Util.SerializeToJsonString(MediaTypeEnumDTO.Image), _useConnectionSession, _isCurrentCase);
                        return _stillsFragment;

                    case 1:
                        if (_videosFragment == null)
                            _videosFragment = CaseMediaItemsFragment.NewInstance(_caseJsonString, Util.SerializeToJsonString(MediaTypeEnumDTO.Video), _useConnectionSession, _isCurrentCase);
                        return _videosFragment;

                    case 2:
                        // The info fragment is not cached, because its title needs no data from
                        // it.
                        return CaseInfoFragment.NewInstance(_caseId, _useConnectionSession);
                }

                return null;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // A fragment the fragment manager restored comes back here without GetItem.
                var fragment = base.InstantiateItem(container, position);
                // Capturing restored fragments here keeps the tab counts working after the
                // activity is recreated.
                if (position == 0)
                    _stillsFragment = (CaseMediaItemsFragment)fragment;
                if (position == 1)
                    _videosFragment = (CaseMediaItemsFragment)fragment;
                return fragment;
            }
        }
    }
}
