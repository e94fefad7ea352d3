// Stand-in for Android.Views (View, ViewGroup, LayoutInflater, menus, action modes, touch and
// gestures) and Android.Views.InputMethods, which no registry serves here. Views are an in-memory
// tree; LayoutInflater builds it from the app's Resources/layout/*.axml files in the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    /// <summary>
    /// Imitates the Android view layer as a plain in-memory tree of views that hold their parent,
    /// children, flags and tags. LayoutInflater finds a layout XML file through AppFiles, picks
    /// each element's view class by reflection and hands the element's attributes to that class's
    /// constructor. A touch goes to a view's listener first and then to its own OnTouchEvent.
    /// GestureDetector times taps and long presses with delayed callbacks posted to a main-looper
    /// Handler. Menus and action modes are filled from menu XML files.
    /// </summary>
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80
    }

    public class View : Java.Lang.Object
    {
        private readonly Dictionary<int, Java.Lang.Object> _keyedTags = new Dictionary<int, Java.Lang.Object>();
        private EventHandler _click;
        private EventHandler<LongClickEventArgs> _longClick;
        private IOnTouchListener _touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            // Only id, visibility, enabled and clickable are read from the layout. Padding,
            // background and the other attributes Android's View reads from XML keep their
            // defaults, and defStyleAttr is ignored.
            var set = attrs as LayoutAttributes;
            if (set == null)
                return;
            IdName = set.IdName;
            Id = set.Id;
            Visibility = set.Visibility ?? ViewStates.Visible;
            Enabled = set.GetBoolean("enabled", true);
            Clickable = set.GetBoolean("clickable", false);
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public Context Context { get; private set; }

        public virtual int Id { get; set; }

        /// <summary>
        /// The id's name as the layout wrote it.
        /// </summary>
        internal string IdName { get; set; }

        public ViewGroup Parent { get; internal set; }

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public bool IsFocused { get; private set; }

        public bool DuplicateParentStateEnabled { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public Android.Graphics.Drawables.Drawable Background { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public event EventHandler Click
        {
            add { _click += value; Clickable = true; }
            remove { _click -= value; }
        }

        public event EventHandler<LongClickEventArgs> LongClick
        {
            add { _longClick += value; LongClickable = true; }
            remove { _longClick -= value; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public void SetOnTouchListener(IOnTouchListener listener)
        {
            _touchListener = listener;
        }

        public void SetTag(int key, Java.Lang.Object tag)
        {
            // Any int is accepted as a key here; Android throws IllegalArgumentException unless
            // the key is an application resource id.
            _keyedTags[key] = tag;
        }

        public Java.Lang.Object GetTag(int key)
        {
            Java.Lang.Object tag;
            return _keyedTags.TryGetValue(key, out tag) ? tag : null;
        }

        internal bool HasClickHandler
        {
            get { return _click != null; }
        }

        public virtual bool PerformClick()
        {
            if (_click == null)
                return false;
            _click(this, EventArgs.Empty);
            return true;
        }

        public bool PerformLongClick()
        {
            if (_longClick == null)
                return false;
            var args = new LongClickEventArgs(true);
            _longClick(this, args);
            return args.Handled;
        }

        /// <summary>
        /// The touch listener first, then the view's own handling; true when the event was consumed.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (_touchListener != null && Enabled && _touchListener.OnTouch(this, e))
                return true;
            return OnTouchEvent(e);
        }

        /// <summary>
        /// As Android: a disabled clickable view swallows touches; an enabled one clicks on release
        /// unless a long click took the gesture.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            var clickable = Clickable || LongClickable;
            if (!Enabled || !clickable)
                return clickable;
            // This stub never raises a long click from touches and only skips the click when
            // LongPressHandled is set. Android instead starts its own long-press timer on a down
            // and may call PerformLongClick.
            if (e.Action == MotionEventActions.Up && !e.LongPressHandled && Clickable)
                PerformClick();
            return true;
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return id == Id ? this : null;
        }

        public void SetBackgroundResource(int resid)
        {
            Background = resid == 0 ? null : Context.Resources.GetDrawable(resid);
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public bool RequestFocus()
        {
            // Any view is focused and true returned, with no focusable or visibility check as
            // Android makes. Focus is cleared on every other view in the same tree.
            var root = this;
            while (root.Parent != null)
                root = root.Parent;
            foreach (var view in root.SelfAndDescendants())
                view.IsFocused = false;
            IsFocused = true;
            return true;
        }

        public virtual void ClearFocus()
        {
            IsFocused = false;
        }

        /// <summary>
        /// This view, then its subtree depth first.
        /// </summary>
        internal virtual IEnumerable<View> SelfAndDescendants()
        {
            yield return this;
        }

        /// <summary>
        /// True when this view and all its parents are visible.
        /// </summary>
        internal bool IsShown
        {
            get
            {
                // A parentless view counts as shown when it is visible; Android's isShown gives
                // false for a view not attached to a window.
                for (var view = this; view != null; view = view.Parent)
                {
                    if (view.Visibility != ViewStates.Visible)
                        return false;
                }
                return true;
            }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public int ChildCount
        {
            get { return _children.Count; }
        }

        internal IReadOnlyList<View> Children
        {
            get { return _children; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return _children.IndexOf(child);
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.Parent = this;
            // An index past the end appends the child here. Android throws
            // IndexOutOfBoundsException for an index beyond the child count and appends only for a
            // negative index.
            if (index < 0 || index > _children.Count)
                _children.Add(child);
            else
                _children.Insert(index, child);
        }

        public void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child, -1);
        }

        public void AddView(View child, int index, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child, index);
        }

        public virtual void RemoveView(View view)
        {
            if (_children.Remove(view))
                view.Parent = null;
        }

        public void RemoveViews(int start, int count)
        {
            foreach (var child in _children.Skip(start).Take(count).ToList())
                RemoveView(child);
        }

        public virtual void RemoveAllViews()
        {
            RemoveViews(0, _children.Count);
        }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id)
                return this;
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal override IEnumerable<View> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in _children.ToList())
            {
                foreach (var view in child.SelfAndDescendants())
                    yield return view;
            }
        }

        /// <summary>
        /// ViewGroup does not override DispatchTouchEvent here, so a touch given to a group reaches
        /// only its own listener and OnTouchEvent, never its children, and this method is never
        /// consulted. Android's ViewGroup routes touches to the child under the pointer.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int TopMargin { get; set; }

            public int BottomMargin { get; set; }
        }
    }

    /// <summary>
    /// The attributes of one element of a layout file, as the view constructors read them.
    /// </summary>
    internal sealed class LayoutAttributes : Java.Lang.Object, IAttributeSet
    {
        private readonly XElement _element;

        public LayoutAttributes(XElement element)
        {
            _element = element;
            var id = Get("id");
            if (id != null)
            {
                IdName = id.Substring(id.IndexOf('/') + 1);
                Id = AppFiles.Identifier("id", IdName);
            }
        }

        public string IdName { get; private set; }

        public int Id { get; private set; }

        public int AttributeCount
        {
            get { return _element.Attributes().Count(); }
        }

        public string GetAttributeName(int index)
        {
            return _element.Attributes().ElementAt(index).Name.LocalName;
        }

        public string GetAttributeValue(string namespaceUri, string name)
        {
            return _element.Attribute(XName.Get(name, namespaceUri ?? ""))?.Value;
        }

        /// <summary>
        /// An attribute by local name, whatever its namespace.
        /// </summary>
        public string Get(string name)
        {
            return _element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
        }

        public bool GetBoolean(string name, bool defaultValue)
        {
            var value = Get(name);
            return value == null ? defaultValue : value == "true";
        }

        /// <summary>
        /// The text of an attribute: a @string/ reference resolved, or the literal.
        /// </summary>
        public string GetText(string name)
        {
            return ResolveText(Get(name));
        }

        public ViewStates? Visibility
        {
            get
            {
                switch (Get("visibility"))
                {
                    case "invisible":
                        return ViewStates.Invisible;
                    case "gone":
                        return ViewStates.Gone;
                    case "visible":
                        return ViewStates.Visible;
                    default:
                        return null;
                }
            }
        }

        public static string ResolveText(string value)
        {
            if (value == null || !value.StartsWith("@") || !value.Contains("string/"))
                return value;
            var name = value.Substring(value.IndexOf('/') + 1);
            string text;
            return AppFiles.Strings.TryGetValue(name, out text) ? text : value;
        }
    }

    /// <summary>
    /// Builds views from the app's layout files: an element names a view class (a plain Android
    /// class name, or a full dotted .NET type name, matched case-insensitively).
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        public static LayoutInflater FromContext(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // No LayoutParameters are made from layout_width or layout_height, and a root with
            // attachToRoot false is ignored. Android uses that root to build the returned view's
            // layout params.
            var view = Build(LoadLayout(resource).Root, root, attachToRoot);
            if (root != null && attachToRoot)
            {
                if (view != root)
                    root.AddView(view);
                return root;
            }
            return view;
        }

        internal static XDocument LoadLayout(int resource)
        {
            var name = AppFiles.Name("layout", resource);
            if (name == null)
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            var file = AppFiles.FindFile("layout", name, ".axml", ".xml");
            if (file == null)
                throw new Android.Content.Res.Resources.NotFoundException("Layout file for " + name);
            return XDocument.Load(file);
        }

        private View Build(XElement element, ViewGroup root, bool attachToRoot)
        {
            if (element.Name.LocalName == "merge")
            {
                foreach (var child in element.Elements())
                    root.AddView(Build(child, root, false));
                return root;
            }
            if (element.Name.LocalName == "include")
            {
                // Only the included layout's name is read. The include element's own id and
                // visibility, which Android applies to the included root, are ignored.
                var layout = element.Attribute("layout")?.Value;
                return Build(LoadLayout(AppFiles.Identifier("layout", layout.Substring(layout.IndexOf('/') + 1))).Root, root, false);
            }
            var view = CreateView(element.Name.LocalName, new LayoutAttributes(element));
            var group = view as ViewGroup;
            foreach (var child in element.Elements())
            {
                if (group != null)
                    group.AddView(Build(child, group, false));
            }
            return view;
        }

        private View CreateView(string name, LayoutAttributes attrs)
        {
            Type type;
            lock (Types)
            {
                if (!Types.TryGetValue(name, out type))
                {
                    type = name.Contains('.')
                        ? AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes).FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
                        : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => typeof(View).Assembly.GetType(ns + name)).FirstOrDefault(t => t != null);
                    if (type == null || !typeof(View).IsAssignableFrom(type))
                        throw new Android.Views.InflateException("Binary XML file: Error inflating class " + name);
                    Types[name] = type;
                }
            }
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttrs != null)
                return (View)Invoke(withAttrs, Context, attrs);
            var view = (View)Invoke(type.GetConstructor(new[] { typeof(Context) }), Context);
            view.IdName = attrs.IdName;
            view.Id = attrs.Id;
            return view;
        }

        private static object Invoke(ConstructorInfo constructor, params object[] args)
        {
            try
            {
                return constructor.Invoke(args);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }

        string TitleFormatted { get; }

        bool IsVisible { get; }

        bool IsEnabled { get; }

        View ActionView { get; }

        IMenuItem SetVisible(bool visible);

        IMenuItem SetEnabled(bool enabled);

        IMenuItem SetIcon(int iconRes);

        IMenuItem SetTitle(string title);
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem FindItem(int id);

        IMenuItem GetItem(int index);

        int Size();

        IMenuItem Add(int groupId, int itemId, int order, string title);

        void Clear();

        void Close();
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }

        public string IdName { get; set; }

        public string TitleFormatted { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsEnabled { get; set; } = true;

        public int Icon { get; set; }

        public View ActionView { get; set; }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetIcon(int iconRes)
        {
            Icon = iconRes;
            return this;
        }

        public IMenuItem SetTitle(string title)
        {
            TitleFormatted = title;
            return this;
        }
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        public readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem FindItem(int id)
        {
            return Items.FirstOrDefault(i => i.ItemId == id);
        }

        public IMenuItem GetItem(int index)
        {
            return Items[index];
        }

        public int Size()
        {
            return Items.Count;
        }

        /// <summary>
        /// groupId and order are ignored, so items stay in insertion order; Android sorts menu
        /// items by their order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem { ItemId = itemId, TitleFormatted = title };
            Items.Add(item);
            return item;
        }

        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Empty here; Android closes the menu if it is open.
        /// </summary>
        public void Close()
        {
        }
    }

    /// <summary>
    /// Fills a menu from the app's Resources/menu/*.xml: each item's id, title, visibility and
    /// action view class.
    /// </summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context _context;

        public MenuInflater(Context context)
        {
            _context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            var name = AppFiles.Name("menu", menuRes);
            var file = name == null ? null : AppFiles.FindFile("menu", name, ".xml");
            if (file == null)
                throw new Android.Content.Res.Resources.NotFoundException("Menu resource ID #0x" + menuRes.ToString("x"));
            var items = ((Menu)menu).Items;
            foreach (var element in XDocument.Load(file).Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var attrs = new LayoutAttributes(element);
                var item = new MenuItem
                {
                    ItemId = attrs.Id,
                    IdName = attrs.IdName,
                    TitleFormatted = attrs.GetText("title"),
                    IsVisible = attrs.GetBoolean("visible", true) && element.Parent.Attributes().All(a => a.Name.LocalName != "visible" || a.Value != "false"),
                    IsEnabled = attrs.GetBoolean("enabled", true)
                };
                var actionViewClass = attrs.Get("actionViewClass");
                if (actionViewClass != null)
                {
                    var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(actionViewClass, false, true)).FirstOrDefault(t => t != null);
                    if (type != null)
                        item.ActionView = (View)Activator.CreateInstance(type, _context);
                }
                items.Add(item);
            }
        }
    }

    /// <summary>
    /// A contextual action bar: its title, its menu, and the callback that fills and answers it.
    /// </summary>
    public class ActionMode : Java.Lang.Object
    {
        private readonly ICallback _callback;
        private readonly Action<ActionMode> _finished;

        internal ActionMode(Context context, ICallback callback, Action<ActionMode> finished)
        {
            _callback = callback;
            _finished = finished;
            MenuInflater = new MenuInflater(context);
        }

        public interface ICallback : Android.Runtime.IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);

            bool OnCreateActionMode(ActionMode mode, IMenu menu);

            void OnDestroyActionMode(ActionMode mode);

            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public IMenu Menu { get; } = new Menu();

        public MenuInflater MenuInflater { get; private set; }

        internal bool IsFinished { get; private set; }

        internal bool Start()
        {
            if (!_callback.OnCreateActionMode(this, Menu))
                return false;
            _callback.OnPrepareActionMode(this, Menu);
            return true;
        }

        internal bool ItemClicked(IMenuItem item)
        {
            return _callback.OnActionItemClicked(this, item);
        }

        public void Invalidate()
        {
            if (!IsFinished)
                _callback.OnPrepareActionMode(this, Menu);
        }

        public void Finish()
        {
            if (IsFinished)
                return;
            IsFinished = true;
            _callback.OnDestroyActionMode(this);
            _finished(this);
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    public class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action, long eventTime)
        {
            Action = action;
            EventTime = eventTime;
        }

        public MotionEventActions Action { get; private set; }

        public long EventTime { get; private set; }

        /// <summary>
        /// Set on a release that ends a long press which a long click already handled.
        /// </summary>
        internal bool LongPressHandled { get; set; }
    }

    /// <summary>
    /// Tells taps, double taps and long presses apart by time, with the timeouts Android uses
    /// (a single tap is confirmed 300 ms after it, a long press is 500 ms).
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        internal const int DoubleTapTimeout = 300;
        internal const int LongPressTimeout = 500;
        private readonly IOnGestureListener _listener;
        private readonly Android.OS.Handler _handler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
        private readonly Action _tap;
        private readonly Action _longPress;
        private MotionEvent _currentDown;
        private bool _tapPending;
        private bool _stillDown;
        private bool _deferConfirmSingleTap;
        private bool _inLongPress;
        private bool _isDoubleTapping;

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            _listener = listener;
            _tap = () =>
            {
                _tapPending = false;
                if (_stillDown)
                    _deferConfirmSingleTap = true;
                else
                    (_listener as IOnDoubleTapListener)?.OnSingleTapConfirmed(_currentDown);
            };
            _longPress = () =>
            {
                _handler.RemoveCallbacks(_tap);
                _tapPending = false;
                _deferConfirmSingleTap = false;
                _inLongPress = true;
                _listener.OnLongPress(_currentDown);
            };
        }

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);

            void OnLongPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener : Android.Runtime.IJavaObject
        {
            bool OnDoubleTap(MotionEvent e);

            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e)
            {
                return false;
            }

            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnSingleTapUp(MotionEvent e)
            {
                return false;
            }

            public virtual bool OnDoubleTap(MotionEvent e)
            {
                return false;
            }

            public virtual bool OnSingleTapConfirmed(MotionEvent e)
            {
                return false;
            }
        }

        /// <summary>
        /// Only Down and Up are handled. The moves, cancels, touch slop, scrolls and flings that
        /// Android's GestureDetector handles are ignored, so moving the finger does not drop a
        /// pending tap or long press.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            var handled = false;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    var hadTapMessage = _tapPending;
                    _handler.RemoveCallbacks(_tap);
                    _tapPending = false;
                    if (hadTapMessage && _currentDown != null && e.EventTime - _currentDown.EventTime <= DoubleTapTimeout && _listener is IOnDoubleTapListener doubleTap)
                    {
                        _isDoubleTapping = true;
                        handled |= doubleTap.OnDoubleTap(_currentDown);
                    }
                    else
                    {
                        _handler.PostDelayed(_tap, DoubleTapTimeout);
                        _tapPending = true;
                    }
                    _currentDown = e;
                    _stillDown = true;
                    _inLongPress = false;
                    _deferConfirmSingleTap = false;
                    _handler.RemoveCallbacks(_longPress);
                    _handler.PostDelayed(_longPress, LongPressTimeout);
                    handled |= _listener.OnDown(e);
                    break;
                case MotionEventActions.Up:
                    _stillDown = false;
                    _handler.RemoveCallbacks(_longPress);
                    if (_isDoubleTapping)
                        _isDoubleTapping = false;
                    else if (_inLongPress)
                    {
                        _handler.RemoveCallbacks(_tap);
                        _tapPending = false;
                        _inLongPress = false;
                    }
                    else
                    {
                        handled = _listener.OnSingleTapUp(e);
                        if (_deferConfirmSingleTap)
                            (_listener as IOnDoubleTapListener)?.OnSingleTapConfirmed(e);
                    }
                    _deferConfirmSingleTap = false;
                    break;
            }
            return handled;
        }
    }

    public class Display : Java.Lang.Object
    {
        public void GetSize(Android.Graphics.Point outSize)
        {
            var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            outSize.X = metrics.WidthPixels;
            outSize.Y = metrics.HeightPixels;
        }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags
    {
        Implicit = 1
    }

    /// <summary>
    /// There is no soft keyboard: the host types into the focused field itself.
    /// </summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            // The flags are ignored, and the result is RequestFocus's, which is always true here.
            // Android's showSoftInput does not move focus and returns whether the request reached
            // the input method.
            return view.RequestFocus();
        }
    }
}
