// Stand-in for the Android support libraries (Android.Support.V4.App/View/Content/Print,
// Android.Support.V7.App/Widget, Android.Support.Design.Widget), which no registry serves here:
// fragments follow their activity's lifecycle; a ViewPager creates and attaches the current page
// and its neighbours (OffscreenPageLimit) from its adapter; TabLayout shows the page titles.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;
        private bool _hasOptionsMenu;
        private bool _menuVisible = true;

        internal int State { get; private set; }

        internal ViewGroup ContainerView { get; set; }

        internal bool Detached { get; set; }

        public FragmentActivity Activity { get; internal set; }

        public Context Context
        {
            get { return Activity; }
        }

        public FragmentManager FragmentManager { get; internal set; }

        public Bundle Arguments { get; set; }

        public Android.Views.View View { get; private set; }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        internal bool IsAdded
        {
            get { return Activity != null && FragmentManager != null && FragmentManager.Added.Contains(this); }
        }

        internal bool UserVisibleHint { get; set; } = true;

        public Android.Content.Res.Resources Resources
        {
            get
            {
                if (Activity == null)
                    throw new Java.Lang.IllegalStateException("Fragment " + GetType().Name + " not attached to Activity");
                return Activity.Resources;
            }
        }

        public bool HasOptionsMenu
        {
            get { return _hasOptionsMenu; }
            set
            {
                if (_hasOptionsMenu == value)
                    return;
                _hasOptionsMenu = value;
                if (IsAdded)
                    Activity.InvalidateOptionsMenu();
            }
        }

        internal bool MenuVisible
        {
            get { return _menuVisible; }
        }

        public void SetMenuVisibility(bool menuVisible)
        {
            if (_menuVisible == menuVisible)
                return;
            _menuVisible = menuVisible;
            if (_hasOptionsMenu && IsAdded)
                Activity.InvalidateOptionsMenu();
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void StartActivity(Intent intent)
        {
            // With no activity attached, this fails here with a NullReferenceException, not with
            // Android's IllegalStateException.
            Activity.StartActivity(intent);
        }

        /// <summary>
        /// As the activity's request, but the answer comes to this fragment.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // No dialog is shown here: each permission's present grant state becomes the answer,
            // posted to the main looper, whereas Android asks the user for any permission not yet
            // granted.
            var results = permissions.Select(p => Activity.PackageManager.CheckPermission(p, Activity.PackageName)).ToArray();
            ActivityThread.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        /// <summary>
        /// Brings the fragment up or down to a state, calling its lifecycle methods in Android's order.
        /// </summary>
        internal void MoveTo(int target)
        {
            while (State < target)
            {
                switch (State)
                {
                    case Initializing:
                        // Saved state is always null here, and Android's OnAttach,
                        // OnActivityCreated, OnStart, OnStop, OnDestroyView and OnDetach steps
                        // have no callbacks in this stub.
                        OnCreate(null);
                        break;
                    case Created:
                        View = OnCreateView(Activity.LayoutInflater, ContainerView, null);
                        if (View != null && ContainerView != null && View.Parent == null)
                            ContainerView.AddView(View);
                        break;
                    case ActivityCreated:
                        break;
                    case Started:
                        OnResume();
                        break;
                }
                State++;
            }
            while (State > target)
            {
                switch (State)
                {
                    case Resumed:
                        OnPause();
                        break;
                    case Started:
                        break;
                    case ActivityCreated:
                        View?.Parent?.RemoveView(View);
                        View = null;
                        break;
                    case Created:
                        OnDestroy();
                        Activity = null;
                        break;
                }
                State--;
            }
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly List<Fragment> Added = new List<Fragment>();
        private readonly List<Action> _pending = new List<Action>();
        private bool _executePosted;

        internal FragmentManager(FragmentActivity activity)
        {
            Activity = activity;
        }

        internal FragmentActivity Activity { get; private set; }

        internal int CurState { get; private set; }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return Added.LastOrDefault(f => f.Tag == tag);
        }

        public bool ExecutePendingTransactions()
        {
            _executePosted = false;
            var any = _pending.Count > 0;
            while (_pending.Count > 0)
            {
                var action = _pending[0];
                _pending.RemoveAt(0);
                action();
            }
            return any;
        }

        internal void Enqueue(IEnumerable<Action> operations)
        {
            _pending.AddRange(operations);
            if (_executePosted)
                return;
            _executePosted = true;
            ActivityThread.Post(() => ExecutePendingTransactions());
        }

        internal void AddFragment(Fragment fragment, int containerId, ViewGroup container, string tag)
        {
            fragment.FragmentManager = this;
            fragment.Activity = Activity;
            fragment.Id = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            // A container id with no matching view leaves the fragment without a container, so its
            // view is never attached; Android throws an IllegalArgumentException for an id with no
            // view.
            fragment.ContainerView = container ?? (containerId == 0 ? null : Activity.FindViewById<ViewGroup>(containerId));
            fragment.Detached = false;
            // Adding a fragment that is already added puts it in the list twice here; Android
            // throws an IllegalStateException instead.
            Added.Add(fragment);
            if (fragment.HasOptionsMenu)
                Activity.InvalidateOptionsMenu();
            fragment.MoveTo(CurState);
        }

        internal void RemoveFragment(Fragment fragment)
        {
            Added.Remove(fragment);
            fragment.MoveTo(Fragment.Initializing);
            if (fragment.HasOptionsMenu)
                Activity.InvalidateOptionsMenu();
        }

        internal void DetachFragment(Fragment fragment)
        {
            fragment.Detached = true;
            fragment.MoveTo(Math.Min(CurState, Fragment.Created));
        }

        internal void AttachFragment(Fragment fragment)
        {
            fragment.Detached = false;
            fragment.MoveTo(CurState);
        }

        internal void DispatchState(int state)
        {
            CurState = state;
            foreach (var fragment in Added.ToList())
                fragment.MoveTo(fragment.Detached ? Math.Min(state, Fragment.Created) : state);
        }

        /// <summary>
        /// The fragments whose menus show: added, attached, with HasOptionsMenu and menu visibility.
        /// </summary>
        internal IEnumerable<Fragment> MenuFragments
        {
            get { return Added.Where(f => !f.Detached && f.HasOptionsMenu && f.MenuVisible).ToList(); }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<Action> _operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return Add(containerViewId, fragment, null);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() => _manager.AddFragment(fragment, containerViewId, null, tag));
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            return Replace(containerViewId, fragment, null);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() =>
            {
                foreach (var old in _manager.Added.Where(f => f.Id == containerViewId).ToList())
                    _manager.RemoveFragment(old);
                _manager.AddFragment(fragment, containerViewId, null, tag);
            });
            return this;
        }

        /// <summary>
        /// The transaction runs on the main looper, as Android schedules it.
        /// </summary>
        public int Commit()
        {
            _manager.Enqueue(_operations);
            // Commit always returns 0 and may be called again. Android returns a negative id when
            // the transaction is not on the back stack, and throws if it is committed twice.
            return 0;
        }

    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _fragmentManager;

        public FragmentManager SupportFragmentManager
        {
            get { return _fragmentManager ?? (_fragmentManager = new FragmentManager(this)); }
        }

        internal override void DispatchFragments(States state)
        {
            var manager = SupportFragmentManager;
            switch (state)
            {
                case States.Created:
                    manager.DispatchState(Fragment.Created);
                    break;
                case States.Started:
                    manager.ExecutePendingTransactions();
                    manager.DispatchState(Fragment.ActivityCreated);
                    manager.DispatchState(Fragment.Started);
                    break;
                case States.Resumed:
                    manager.ExecutePendingTransactions();
                    manager.DispatchState(Fragment.Resumed);
                    break;
                case States.Paused:
                    manager.DispatchState(Fragment.Started);
                    break;
                case States.Stopped:
                    manager.DispatchState(Fragment.ActivityCreated);
                    break;
                case States.Destroyed:
                    manager.DispatchState(Fragment.Initializing);
                    break;
            }
        }

        internal override void CreateFragmentMenus(IMenu menu, MenuInflater inflater)
        {
            foreach (var fragment in SupportFragmentManager.MenuFragments)
            {
                fragment.OnCreateOptionsMenu(menu, inflater);
            }
        }

        internal override bool FragmentsOptionsItemSelected(IMenuItem item)
        {
            return SupportFragmentManager.MenuFragments.Any(f => f.OnOptionsItemSelected(item));
        }
    }

    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager _fragmentManager;
        private Fragment _currentPrimaryItem;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            _fragmentManager = fm;
        }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// A page's fragment is made once (GetItem) and kept by name; leaving the range only detaches it.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var name = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = _fragmentManager.FindFragmentByTag(name);
            if (fragment != null)
                _fragmentManager.AttachFragment(fragment);
            else
            {
                fragment = GetItem(position);
                _fragmentManager.AddFragment(fragment, container.Id, container, name);
            }
            if (fragment != _currentPrimaryItem)
            {
                fragment.SetMenuVisibility(false);
                fragment.UserVisibleHint = false;
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _fragmentManager.DetachFragment((Fragment)@object);
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _currentPrimaryItem = SetPrimary(_currentPrimaryItem, (Fragment)@object);
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object)
        {
            return ((Fragment)@object).View == view;
        }

        internal static Fragment SetPrimary(Fragment current, Fragment fragment)
        {
            if (fragment == current)
                return current;
            if (current != null)
            {
                current.SetMenuVisibility(false);
                current.UserVisibleHint = false;
            }
            if (fragment != null)
            {
                fragment.SetMenuVisibility(true);
                fragment.UserVisibleHint = true;
            }
            return fragment;
        }
    }

    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager _fragmentManager;
        private Fragment _currentPrimaryItem;

        protected FragmentStatePagerAdapter(FragmentManager fm)
        {
            _fragmentManager = fm;
        }

        public abstract Fragment GetItem(int position);

        /// <summary>
        /// A page's fragment is made (GetItem) each time the page comes into range, and removed when
        /// it leaves.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            fragment.SetMenuVisibility(false);
            fragment.UserVisibleHint = false;
            _fragmentManager.AddFragment(fragment, container.Id, container, null);
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (_currentPrimaryItem == @object)
                _currentPrimaryItem = null;
            // Nothing of the fragment's state is saved when its page leaves. Android's
            // FragmentStatePagerAdapter saves that state and gives it back when the page is made
            // again.
            _fragmentManager.RemoveFragment((Fragment)@object);
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _currentPrimaryItem = FragmentPagerAdapter.SetPrimary(_currentPrimaryItem, (Fragment)@object);
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object)
        {
            return ((Fragment)@object).View == view;
        }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal event Action Changed;

        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // Android throws an UnsupportedOperationException here; this stub throws .NET's
            // NotSupportedException.
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual int GetItemPosition(Java.Lang.Object @object)
        {
            return PositionUnchanged;
        }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }

        internal string GetPageTitle(int position)
        {
            return GetPageTitleFormatted(position)?.ToString();
        }

        public void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }

    public class ViewPager : ViewGroup
    {
        private readonly Dictionary<int, Java.Lang.Object> _items = new Dictionary<int, Java.Lang.Object>();
        private readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        private PagerAdapter _adapter;
        private int _curItem;
        private bool _populated;
        private bool _populatePosted;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrollStateChanged(int state);

            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; private set; }
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        internal event Action AdapterChanged;

        /// <summary>
        /// Populate treats values below 1 as 1, as Android's setter does, but this property keeps
        /// and returns the value as it was set.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        /// <summary>
        /// Setting an adapter drops the old pages and goes to page 0; the pages are made in the
        /// layout pass on the main looper.
        /// </summary>
        public PagerAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                if (_adapter != null)
                {
                    _adapter.Changed -= DataSetChanged;
                    foreach (var item in _items)
                        _adapter.DestroyItem(this, item.Key, item.Value);
                    _items.Clear();
                }
                _adapter = value;
                _curItem = 0;
                _populated = false;
                if (_adapter != null)
                {
                    _adapter.Changed += DataSetChanged;
                    PostPopulate();
                }
                AdapterChanged?.Invoke();
            }
        }

        public int CurrentItem
        {
            get { return _curItem; }
            set { SetCurrentItem(value, false); }
        }

        public void SetOnPageChangeListener(IOnPageChangeListener listener)
        {
            _listeners.Clear();
            if (listener != null)
                _listeners.Add(listener);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count <= 0)
                return;
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            var changed = item != _curItem;
            _curItem = item;
            if (changed)
            {
                // Only OnPageSelected is ever called here; OnPageScrolled and
                // OnPageScrollStateChanged never are. smoothScroll is ignored, so a change is
                // instant, whereas Android also reports the scroll.
                foreach (var listener in _listeners.ToList())
                    listener.OnPageSelected(item);
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            }
            if (_populated)
                Populate();
            else
                PostPopulate();
        }

        /// <summary>
        /// The view of the page shown now.
        /// </summary>
        internal Android.Views.View CurrentPageView
        {
            get
            {
                Java.Lang.Object item;
                if (_adapter == null || !_items.TryGetValue(_curItem, out item))
                    return null;
                return Children.FirstOrDefault(child => _adapter.IsViewFromObject(child, item));
            }
        }

        private void PostPopulate()
        {
            if (_populatePosted)
                return;
            _populatePosted = true;
            Android.App.ActivityThread.Post(() =>
            {
                _populatePosted = false;
                if (Handle != IntPtr.Zero && _adapter != null)
                    Populate();
            });
        }

        /// <summary>
        /// Makes the pages within OffscreenPageLimit of the current one, drops the others, and marks
        /// the current one primary.
        /// </summary>
        internal void Populate()
        {
            _populated = true;
            var count = _adapter.Count;
            var first = Math.Max(0, _curItem - Math.Max(1, OffscreenPageLimit));
            var last = Math.Min(count - 1, _curItem + Math.Max(1, OffscreenPageLimit));
            foreach (var item in _items.Where(i => i.Key < first || i.Key > last).ToList())
            {
                _adapter.DestroyItem(this, item.Key, item.Value);
                _items.Remove(item.Key);
            }
            for (var position = first; position <= last; position++)
            {
                if (!_items.ContainsKey(position))
                    _items[position] = _adapter.InstantiateItem(this, position);
            }
            if (_items.ContainsKey(_curItem))
                _adapter.SetPrimaryItem(this, _curItem, _items[_curItem]);
        }

        private void DataSetChanged()
        {
            var moved = new Dictionary<int, Java.Lang.Object>();
            // Pages keep their objects at their new positions, but the current position is only
            // clamped to the new count. Android's ViewPager moves the current position along with
            // its page.
            foreach (var item in _items)
            {
                var position = _adapter.GetItemPosition(item.Value);
                if (position == PagerAdapter.PositionUnchanged)
                    moved[item.Key] = item.Value;
                else if (position == PagerAdapter.PositionNone)
                    _adapter.DestroyItem(this, item.Key, item.Value);
                else
                    moved[position] = item.Value;
            }
            _items.Clear();
            foreach (var item in moved)
                _items[item.Key] = item.Value;
            if (_adapter.Count > 0)
                _curItem = Math.Min(_curItem, _adapter.Count - 1);
            if (_adapter.Count > 0)
                Populate();
        }
    }

    public static class MenuItemCompat
    {
        public static Android.Views.View GetActionView(IMenuItem item)
        {
            return item.ActionView;
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return context.PackageManager.CheckPermission(permission, context.PackageName);
        }
    }
}

namespace Android.Support.V4.Print
{
    /// <summary>
    /// There is no print service here: a print job leaves the app like an implicit intent (action
    /// PrintHelper.ActionPrint, the image's URI as data), for the host to show.
    /// </summary>
    public class PrintHelper : Java.Lang.Object
    {
        public const int ScaleModeFill = 2;
        public const int ScaleModeFit = 1;
        public const string ActionPrint = "android.print.PRINT_BITMAP";
        private readonly Context _context;

        public PrintHelper(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// PrintBitmap ignores the scale mode: the print intent carries only the URI and the job
        /// name.
        /// </summary>
        public int ScaleMode { get; set; } = ScaleModeFill;

        public void PrintBitmap(string jobName, Android.Net.Uri imageFile)
        {
            var job = new Intent(ActionPrint, imageFile);
            job.PutExtra(Intent.ExtraTitle, jobName);
            _context.StartActivity(job);
        }
    }
}

namespace Android.Support.V7.App
{
    public class ActionBar : Android.App.ActionBar
    {
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        private ActionBar _supportActionBar;

        public ActionBar SupportActionBar
        {
            // The bar is never null here, even before SetSupportActionBar; on Android it is null
            // while the activity's theme gives no action bar.
            get { return _supportActionBar ?? (_supportActionBar = new ActionBar()); }
        }

        internal Android.Support.V7.Widget.Toolbar Toolbar { get; private set; }

        internal override Android.App.ActionBar BarOfThisActivity
        {
            get { return SupportActionBar; }
        }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            Toolbar = toolbar;
            _supportActionBar = new ActionBar();
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>
    /// The query box of a menu item; the host types into it.
    /// </summary>
    public class SearchView : LinearLayout
    {
        private IOnQueryTextListener _listener;

        public SearchView(Context context) : base(context)
        {
        }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnQueryTextListener : Android.Runtime.IJavaObject
        {
            bool OnQueryTextChange(string newText);

            bool OnQueryTextSubmit(string query);
        }

        public string QueryHint { get; set; }

        public string Query { get; private set; } = "";

        internal Android.App.SearchableInfo SearchableInfo { get; private set; }

        public void SetSearchableInfo(Android.App.SearchableInfo searchable)
        {
            SearchableInfo = searchable;
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener)
        {
            _listener = listener;
        }

        public void SetQuery(string query, bool submit)
        {
            Query = query ?? "";
            // OnQueryTextChange runs even when the query is the same as before; Android's
            // SearchView calls it only when the text differs.
            _listener?.OnQueryTextChange(Query);
            // Submitting calls OnQueryTextSubmit even for an empty query and ignores its answer.
            // Android's SearchView submits only a non-blank query, and starts the search itself
            // when the listener returns false.
            if (submit)
                _listener?.OnQueryTextSubmit(Query);
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>
    /// One tab per page of the pager, titled by the pager adapter's page titles; tapping a tab shows
    /// its page.
    /// </summary>
    public class TabLayout : FrameLayout
    {
        private readonly List<Tab> _tabs = new List<Tab>();
        private Android.Support.V4.View.ViewPager _viewPager;
        private Android.Support.V4.View.PagerAdapter _adapter;

        public TabLayout(Context context) : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public class Tab : Java.Lang.Object
        {
            internal TabLayout Parent { get; set; }

            public string Text { get; internal set; }

            public int Position { get; internal set; }

            public bool IsSelected
            {
                get { return Parent.SelectedTabPosition == Position; }
            }

            public void Select()
            {
                Parent._viewPager?.SetCurrentItem(Position, true);
            }
        }

        internal int TabCount
        {
            get { return _tabs.Count; }
        }

        public int SelectedTabPosition
        {
            // The selection comes from the pager's CurrentItem, so a pager with no pages gives 0
            // here, where Android gives -1 when no tab is selected.
            get { return _viewPager?.CurrentItem ?? -1; }
        }

        internal Tab GetTabAt(int index)
        {
            return index >= 0 && index < _tabs.Count ? _tabs[index] : null;
        }

        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager)
        {
            if (_viewPager != null)
                _viewPager.AdapterChanged -= OnAdapterChanged;
            _viewPager = viewPager;
            if (_viewPager != null)
                _viewPager.AdapterChanged += OnAdapterChanged;
            OnAdapterChanged();
        }

        private void OnAdapterChanged()
        {
            if (_adapter != null)
                _adapter.Changed -= PopulateFromPagerAdapter;
            _adapter = _viewPager?.Adapter;
            if (_adapter != null)
                _adapter.Changed += PopulateFromPagerAdapter;
            PopulateFromPagerAdapter();
        }

        private void PopulateFromPagerAdapter()
        {
            _tabs.Clear();
            RemoveAllViews();
            if (_adapter == null)
                return;
            var strip = new LinearLayout(Context);
            for (var i = 0; i < _adapter.Count; i++)
            {
                var tab = new Tab { Parent = this, Text = _adapter.GetPageTitle(i), Position = i };
                _tabs.Add(tab);
                var tabView = new TextView(Context) { Text = tab.Text };
                tabView.Click += (sender, e) => tab.Select();
                strip.AddView(tabView);
            }
            AddView(strip);
        }
    }
}
