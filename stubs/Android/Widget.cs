// Stand-in for Android.Widget, which no registry serves here: text, buttons and
// images keep their state in memory; list views build their rows from their adapter on the main
// looper (as Android's layout pass does) and run multi-choice selection with its action mode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string _text = "";

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var set = attrs as LayoutAttributes;
            if (set != null)
            {
                _text = set.GetText("text") ?? "";
                Hint = set.GetText("hint");
            }
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        /// <summary>
        /// Setting the text, even to the same value, tells the text watchers (TextChanged).
        /// </summary>
        public virtual string Text
        {
            get { return _text; }
            set
            {
                var old = _text;
                _text = value ?? "";
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(_text, 0, old.Length, _text.Length));
            }
        }

        public string Hint { get; set; }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public GravityFlags Gravity { get; set; }

        public Android.Text.InputTypes InputType { get; set; }

        public Color TextColor { get; private set; }

        public float TextSize { get; private set; }

        public Typeface Typeface { get; private set; }

        public bool SingleLine { get; private set; }

        internal Android.Graphics.Drawables.Drawable[] CompoundDrawables { get; private set; } = new Android.Graphics.Drawables.Drawable[4];

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSize = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// The style argument is ignored in this stub and tf is stored as given, unlike Android,
        /// which derives a bold or italic typeface from tf when it lacks the requested style.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf;
        }

        public void SetSingleLine(bool singleLine)
        {
            SingleLine = singleLine;
        }

        /// <summary>
        /// This stub only stores the four drawables, unlike Android, which also sets each non-null
        /// drawable's bounds to its intrinsic width and height.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom)
        {
            CompoundDrawables = new[] { left, top, right, bottom };
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Clickable = true;
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }

        /// <summary>
        /// This stub only checks the range and keeps no cursor, unlike Android, which moves the
        /// cursor to the index; an out-of-range index here throws System.IndexOutOfRangeException,
        /// not Java's IndexOutOfBoundsException.
        /// </summary>
        public void SetSelection(int index)
        {
            if (index < 0 || index > Text.Length)
                throw new IndexOutOfRangeException("setSelection " + index + " is out of bounds");
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _checked = (attrs as LayoutAttributes)?.GetBoolean("checked", false) ?? false;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; private set; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// Tells CheckedChange only when the state changes.
        /// </summary>
        public virtual bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public void Toggle()
        {
            Checked = !Checked;
        }

        /// <summary>
        /// As Android: the state is toggled before the click handlers run.
        /// </summary>
        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // This stub always returns true, unlike Android's CompoundButton, which returns
            // whether a click listener was called.
            return true;
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var src = (attrs as LayoutAttributes)?.Get("src");
            if (src != null && src.StartsWith("@drawable/"))
                Drawable = context.Resources.GetDrawable(AppFiles.Identifier("drawable", src.Substring(10)));
        }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
            Drawable = drawable;
        }

        public void SetImageResource(int resId)
        {
            Drawable = resId == 0 ? null : Context.Resources.GetDrawable(resId);
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// This stub stores any value as given, unlike Android, which clamps the progress into the
        /// bar's range up to Max.
        /// </summary>
        public int Progress { get; set; }

        public int Max { get; set; } = 100;

        public bool Indeterminate { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; }
        }
    }

    /// <summary>
    /// This stub defines only Long, unlike Android, whose toast lengths also include Short, with
    /// value 0.
    /// </summary>
    public enum ToastLength
    {
        Long = 1
    }

    /// <summary>
    /// A shown toast is kept for the host to print.
    /// </summary>
    public class Toast : Java.Lang.Object
    {
        private Toast(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        /// <summary>
        /// The context and duration are ignored, and no toast is ever drawn, unlike Android; Show
        /// only appends the text to ActivityThread.ShownToasts.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Android.App.ActivityThread.ShownToasts.Add(Text);
        }
    }

    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }

        bool HasStableIds { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);

        void RegisterDataSetObserver(Android.Database.DataSetObserver observer);

        void UnregisterDataSetObserver(Android.Database.DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        private readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        public abstract int Count { get; }

        public virtual bool HasStableIds
        {
            get { return false; }
        }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        public void RegisterDataSetObserver(Android.Database.DataSetObserver observer)
        {
            _observers.Add(observer);
        }

        public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer)
        {
            _observers.Remove(observer);
        }

        public void NotifyDataSetChanged()
        {
            foreach (var observer in _observers.ToList())
                observer.OnChanged();
        }
    }

    /// <summary>
    /// Shows each item's text in a TextView (id android:id/text1).
    /// </summary>
    public class ArrayAdapter : BaseAdapter
    {
        private readonly Context _context;
        private readonly List<object> _items;

        /// <summary>
        /// The resource id is ignored in this stub, which builds each row as a plain TextView in
        /// GetView, unlike Android, which inflates the given layout for every row.
        /// </summary>
        public ArrayAdapter(Context context, int resource, IList objects)
        {
            _context = context;
            _items = objects.Cast<object>().ToList();
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// This body is empty, so drop-down rows come from GetView, unlike Android, which inflates
        /// the given layout for them.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
        }

        public override Java.Lang.Object GetItem(int position)
        {
            var item = _items[position];
            return item as Java.Lang.Object ?? new Java.Lang.String(item?.ToString());
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var textView = convertView as TextView ?? new TextView(_context) { Id = global::Android.Resource.Id.Text1 };
            textView.Text = _items[position]?.ToString();
            return textView;
        }
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
        MultipleModal = 3
    }

    /// <summary>
    /// A view whose children come from an adapter. Rows are (re)built in a layout pass posted to the
    /// main looper when the adapter is set or tells of a change, as on Android.
    /// </summary>
    public abstract class AdapterView : ViewGroup
    {
        private IAdapter _adapter;
        private readonly Observer _observer;
        private bool _layoutPosted;
        private View _emptyView;
        private int _selectedPosition = -1;
        private int _reportedSelection = -1;

        protected AdapterView(Context context) : base(context)
        {
            _observer = new Observer(this);
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _observer = new Observer(this);
        }

        public interface IOnItemClickListener : Android.Runtime.IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }

            public View View { get; private set; }

            public int Position { get; private set; }

            public long Id { get; private set; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public IOnItemClickListener OnItemClickListener { get; set; }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal IAdapter RawAdapter
        {
            get { return _adapter; }
            set
            {
                _adapter?.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _adapter?.RegisterDataSetObserver(_observer);
                _selectedPosition = _adapter != null && _adapter.Count > 0 && this is Spinner ? 0 : -1;
                _reportedSelection = -1;
                RemoveAllViews();
                PostLayout();
            }
        }

        public View EmptyView
        {
            get { return _emptyView; }
            set
            {
                _emptyView = value;
                UpdateEmptyStatus();
            }
        }

        public virtual int Count
        {
            get { return _adapter?.Count ?? 0; }
        }

        public int FirstVisiblePosition
        {
            // This stub fixes the value at 0 because Layout makes a child for every adapter row,
            // unlike Android, where it follows the scroll position and only visible rows get
            // views.
            get { return 0; }
        }

        public int SelectedItemPosition
        {
            get { return _selectedPosition; }
        }

        public Java.Lang.Object SelectedItem
        {
            get { return _selectedPosition >= 0 && _selectedPosition < Count ? _adapter.GetItem(_selectedPosition) : null; }
        }

        public virtual void SetSelection(int position)
        {
            _selectedPosition = position;
            PostLayout();
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (OnItemClickListener == null)
                return false;
            OnItemClickListener.OnItemClick(this, view, position, id);
            return true;
        }

        /// <summary>
        /// The view showing an adapter position (rows are children in position order).
        /// </summary>
        internal View RowAt(int position)
        {
            return GetChildAt(position - FirstVisiblePosition);
        }

        private void PostLayout()
        {
            if (_layoutPosted)
                return;
            _layoutPosted = true;
            Android.App.ActivityThread.Post(Layout);
        }

        /// <summary>
        /// The layout pass: rows from the adapter (the old row at a position handed back to GetView to
        /// reuse), the empty view, then the selection notice.
        /// </summary>
        internal void Layout()
        {
            _layoutPosted = false;
            if (Handle == IntPtr.Zero)
                return;
            var old = Children.ToList();
            var extra = ExtraViews;
            foreach (var child in old)
                RemoveView(child);
            var count = _adapter?.Count ?? 0;
            if (this is Spinner)
            {
                if (_selectedPosition >= count)
                    _selectedPosition = count - 1;
                if (_selectedPosition >= 0)
                    AddView(_adapter.GetView(_selectedPosition, old.FirstOrDefault(), this));
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    var convert = i < old.Count && !extra.Contains(old[i]) ? old[i] : null;
                    AddView(_adapter.GetView(i, convert, this));
                }
                foreach (var view in extra)
                    AddView(view);
            }
            UpdateEmptyStatus();
            if (_selectedPosition != _reportedSelection && this is Spinner)
            {
                _reportedSelection = _selectedPosition;
                if (_selectedPosition >= 0)
                    ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), _selectedPosition, _adapter.GetItemId(_selectedPosition)));
            }
        }

        /// <summary>
        /// Views shown after the adapter's rows (a list's footers).
        /// </summary>
        internal virtual List<View> ExtraViews
        {
            get { return new List<View>(); }
        }

        private void UpdateEmptyStatus()
        {
            if (_emptyView == null)
                return;
            var empty = _adapter == null || _adapter.Count == 0;
            _emptyView.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;
            Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
        }

        private sealed class Observer : Android.Database.DataSetObserver
        {
            private readonly AdapterView _view;

            public Observer(AdapterView view)
            {
                _view = view;
            }

            public override void OnChanged()
            {
                _view.PostLayout();
            }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        private readonly SparseBooleanArray _checkStates = new SparseBooleanArray();
        private MultiChoiceModeWrapper _multiChoiceModeCallback;
        private ActionMode _choiceActionMode;

        protected AbsListView(Context context) : base(context)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IMultiChoiceModeListener : ActionMode.ICallback
        {
            void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked);
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }

        public ChoiceMode ChoiceMode { get; set; }

        public int CheckedItemCount { get; private set; }

        /// <summary>
        /// The live check states, as Android returns them.
        /// </summary>
        public SparseBooleanArray CheckedItemPositions
        {
            get { return ChoiceMode == ChoiceMode.None ? null : _checkStates; }
        }

        internal ActionMode ChoiceActionMode
        {
            get { return _choiceActionMode; }
        }

        public void SetMultiChoiceModeListener(IMultiChoiceModeListener listener)
        {
            _multiChoiceModeCallback = new MultiChoiceModeWrapper(this, listener);
        }

        public bool IsItemChecked(int position)
        {
            return ChoiceMode != ChoiceMode.None && _checkStates.Get(position);
        }

        internal void ClearChoices()
        {
            _checkStates.Clear();
            CheckedItemCount = 0;
        }

        /// <summary>
        /// As Android: in MultipleModal, checking any position (also -1) while no action mode runs
        /// starts the action mode first; the listener hears of every change, and the mode ends once
        /// nothing is checked.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.None)
                return;
            if (value && ChoiceMode == ChoiceMode.MultipleModal && _choiceActionMode == null)
            {
                if (_multiChoiceModeCallback == null)
                    throw new Java.Lang.IllegalStateException("AbsListView: attempted to start selection mode for CHOICE_MODE_MULTIPLE_MODAL but no choice mode callback was supplied. Call setMultiChoiceModeListener to set a callback.");
                _choiceActionMode = StartActionMode(_multiChoiceModeCallback);
            }
            if (ChoiceMode == ChoiceMode.Multiple || ChoiceMode == ChoiceMode.MultipleModal)
            {
                var oldValue = _checkStates.Get(position);
                _checkStates.Put(position, value);
                if (oldValue != value)
                    CheckedItemCount += value ? 1 : -1;
                if (_choiceActionMode != null)
                    _multiChoiceModeCallback.OnItemCheckedStateChanged(_choiceActionMode, position, RawAdapter?.GetItemId(position) ?? position, value);
            }
            else
            {
                ClearChoices();
                if (value)
                {
                    _checkStates.Put(position, true);
                    CheckedItemCount = 1;
                }
            }
        }

        /// <summary>
        /// In an action mode a tap toggles the row instead of clicking it.
        /// </summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (ChoiceMode == ChoiceMode.MultipleModal && _choiceActionMode != null)
            {
                SetItemChecked(position, !_checkStates.Get(position));
                return true;
            }
            if (ChoiceMode == ChoiceMode.Single)
                SetItemChecked(position, true);
            else if (ChoiceMode == ChoiceMode.Multiple)
                SetItemChecked(position, !_checkStates.Get(position));
            return base.PerformItemClick(view, position, id);
        }

        /// <summary>
        /// A long press on a row: in MultipleModal it starts the action mode with that row checked.
        /// </summary>
        internal bool PerformItemLongPress(int position)
        {
            if (ChoiceMode != ChoiceMode.MultipleModal)
                return false;
            if (_choiceActionMode == null && (_choiceActionMode = StartActionMode(_multiChoiceModeCallback)) != null)
                SetItemChecked(position, true);
            return true;
        }

        private ActionMode StartActionMode(ActionMode.ICallback callback)
        {
            var activity = Context as Android.App.Activity ?? Android.App.ActivityThread.CurrentActivity;
            return activity?.StartActionMode(callback);
        }

        private sealed class MultiChoiceModeWrapper : Java.Lang.Object, IMultiChoiceModeListener
        {
            private readonly AbsListView _list;
            private readonly IMultiChoiceModeListener _wrapped;

            public MultiChoiceModeWrapper(AbsListView list, IMultiChoiceModeListener wrapped)
            {
                _list = list;
                _wrapped = wrapped;
            }

            public bool OnCreateActionMode(ActionMode mode, IMenu menu)
            {
                return _wrapped.OnCreateActionMode(mode, menu);
            }

            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                return _wrapped.OnPrepareActionMode(mode, menu);
            }

            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                return _wrapped.OnActionItemClicked(mode, item);
            }

            public void OnDestroyActionMode(ActionMode mode)
            {
                _wrapped.OnDestroyActionMode(mode);
                _list._choiceActionMode = null;
                _list.ClearChoices();
            }

            public void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked)
            {
                _wrapped.OnItemCheckedStateChanged(mode, position, id, @checked);
                if (_list.CheckedItemCount == 0)
                    mode.Finish();
            }
        }
    }

    public class ListView : AbsListView
    {
        private readonly List<View> _footers = new List<View>();

        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter
        {
            get { return (IListAdapter)RawAdapter; }
            set { RawAdapter = value; }
        }

        /// <summary>
        /// The adapter's rows and the footers.
        /// </summary>
        public override int Count
        {
            get { return base.Count + _footers.Count; }
        }

        internal override List<View> ExtraViews
        {
            get { return _footers.ToList(); }
        }

        public void AddFooterView(View v)
        {
            if (_footers.Contains(v))
                return;
            _footers.Add(v);
            if (RawAdapter != null)
                Layout();
        }

        public bool RemoveFooterView(View v)
        {
            if (!_footers.Remove(v))
                return false;
            RemoveView(v);
            return true;
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }

        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter
        {
            get { return (IListAdapter)RawAdapter; }
            set { RawAdapter = value; }
        }

    }

    /// <summary>
    /// Shows the selected item; picking another tells ItemSelected in the next layout pass.
    /// </summary>
    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get { return (ISpinnerAdapter)RawAdapter; }
            set { RawAdapter = value; }
        }

        public override bool PerformItemClick(View view, int position, long id)
        {
            SetSelection(position);
            return true;
        }
    }
}

namespace Android.Widget
{
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
        }

        public DateTime DateTime { get; internal set; }
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }
    }
}
