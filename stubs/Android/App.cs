// Stand-in for Android.App, which no registry serves here: the Application, activities with their
// stack and lifecycle (run on the main looper, as Android's activity thread does), options menus
// and action modes, dialogs kept as shown state, and implicit intents leaving the app.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }

        public string Theme { get; set; }

        public string Icon { get; set; }

        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public string Theme { get; set; }

        public string Icon { get; set; }

        public string Name { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Value { get; set; }

        public string Resource { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1
    }

    public class Application : Context
    {
        public Application()
        {
        }

        public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// The running application's context.
        /// </summary>
        public static Context Context { get; set; } = new Application();

        public virtual void OnCreate()
        {
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public class TaskDescription : Java.Lang.Object
        {
            public TaskDescription(string label, Android.Graphics.Bitmap icon, int colorPrimary)
            {
                Label = label;
                Icon = icon;
                PrimaryColor = colorPrimary;
            }

            public string Label { get; private set; }

            public Android.Graphics.Bitmap Icon { get; private set; }

            public int PrimaryColor { get; private set; }
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        public bool IsShowing { get; internal set; } = true;

        public string Title { get; set; }

        public string Subtitle { get; set; }

        internal bool HomeAsUp { get; private set; }

        internal int Icon { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            HomeAsUp = showHomeAsUp;
        }

        /// <summary>
        /// This stub ignores the argument, unlike Android, where it shows or hides the home element
        /// of the action bar.
        /// </summary>
        public void SetDisplayShowHomeEnabled(bool showHome)
        {
        }

        public void SetIcon(int resId)
        {
            Icon = resId;
        }

        public void Show()
        {
            IsShowing = true;
        }

        public void Hide()
        {
            IsShowing = false;
        }
    }

    public class SearchableInfo : Java.Lang.Object
    {
        internal ComponentName SearchActivity { get; set; }
    }

    public class SearchManager : Java.Lang.Object
    {
        /// <summary>
        /// This stub always returns an info, unlike Android, which returns null for an activity
        /// that has no searchable configuration.
        /// </summary>
        public SearchableInfo GetSearchableInfo(ComponentName componentName)
        {
            return new SearchableInfo { SearchActivity = componentName };
        }
    }

    public class Activity : Context
    {
        private string _title;
        private ActionBar _actionBar;
        private bool _menuPosted;
        private Intent _resultData;

        public Activity()
        {
        }

        internal enum States
        {
            Initialized,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        internal States State { get; private set; }

        internal FrameLayout ContentRoot { get; private set; }

        internal Menu OptionsMenu { get; private set; }

        internal bool OptionsMenuShown { get; private set; }

        internal ActionMode CurrentActionMode { get; private set; }

        internal Activity Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        internal Result ResultCode { get; private set; }

        internal ActivityManager.TaskDescription TaskDescription { get; private set; }

        internal int ThemeResId { get; private set; }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; internal set; }

        public string Title
        {
            get { return _title ?? GetType().GetCustomAttributes(typeof(ActivityAttribute), true).Cast<ActivityAttribute>().FirstOrDefault()?.Label; }
            set { _title = value; }
        }

        public ActionBar ActionBar
        {
            get { return BarOfThisActivity; }
        }

        internal virtual ActionBar BarOfThisActivity
        {
            get { return _actionBar ?? (_actionBar = new ActionBar()); }
        }

        public LayoutInflater LayoutInflater
        {
            get { return new LayoutInflater(this); }
        }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        public IWindowManager WindowManager
        {
            get { return (IWindowManager)GetSystemService(WindowService); }
        }

        public ComponentName ComponentName
        {
            get { return new ComponentName(this, GetType()); }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>
        /// This stub only records the id, while Android applies the theme to the views inflated
        /// after the call.
        /// </summary>
        public void SetTheme(int resid)
        {
            ThemeResId = resid;
        }

        public void SetTaskDescription(ActivityManager.TaskDescription taskDescription)
        {
            TaskDescription = taskDescription;
        }

        public void SetContentView(int layoutResID)
        {
            ContentRoot.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, ContentRoot, true);
        }

        public void SetContentView(View view)
        {
            ContentRoot.RemoveAllViews();
            ContentRoot.AddView(view);
        }

        public View FindViewById(int id)
        {
            return ContentRoot.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return ContentRoot.FindViewById<T>(id);
        }

        public override void StartActivity(Intent intent)
        {
            ActivityThread.StartActivity(this, intent, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityThread.StartActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            _resultData = data;
        }

        /// <summary>
        /// Marks the activity finishing at once; it leaves the stack on the main looper.
        /// </summary>
        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            ActivityThread.Post(() => ActivityThread.CompleteFinish(this));
        }

        /// <summary>
        /// The options menu is built again (OnCreateOptionsMenu) on the main looper.
        /// </summary>
        public void InvalidateOptionsMenu()
        {
            if (_menuPosted)
                return;
            _menuPosted = true;
            ActivityThread.Post(RebuildOptionsMenu);
        }

        public ActionMode StartActionMode(ActionMode.ICallback callback)
        {
            CurrentActionMode?.Finish();
            var mode = new ActionMode(this, callback, finished =>
            {
                if (CurrentActionMode == finished)
                    CurrentActionMode = null;
            });
            if (!mode.Start())
                return null;
            CurrentActionMode = mode;
            return mode;
        }

        /// <summary>
        /// Permissions the manifest asks for are granted (as at install time); the answer comes on
        /// the main looper.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => PackageManager.CheckPermission(p, PackageName)).ToArray();
            ActivityThread.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            ContentRoot = new FrameLayout(this) { Id = global::Android.Resource.Id.Content };
            OptionsMenu = new Menu();
            OnCreate(savedInstanceState);
            State = States.Created;
            DispatchFragments(States.Created);
        }

        /// <summary>
        /// Android calls the activity's onStart here. This stub has no such hook, so only the
        /// fragments and the state move.
        /// </summary>
        internal void PerformStart()
        {
            DispatchFragments(States.Started);
            State = States.Started;
        }

        internal void PerformResume()
        {
            OnResume();
            State = States.Resumed;
            DispatchFragments(States.Resumed);
            InvalidateOptionsMenu();
        }

        internal void PerformPause()
        {
            DispatchFragments(States.Paused);
            OnPause();
            State = States.Paused;
        }

        /// <summary>
        /// As with start, Android would call onStop here, but this stub only dispatches to
        /// fragments and sets the state.
        /// </summary>
        internal void PerformStop()
        {
            DispatchFragments(States.Stopped);
            State = States.Stopped;
        }

        internal void PerformDestroy()
        {
            CurrentActionMode?.Finish();
            DispatchFragments(States.Destroyed);
            OnDestroy();
            State = States.Destroyed;
        }

        internal void DeliverResult()
        {
            if (Caller != null && RequestCode >= 0 && Caller.State != States.Destroyed)
                Caller.OnActivityResult(RequestCode, ResultCode, _resultData);
        }

        /// <summary>
        /// Fragments follow the activity's state (the support library's FragmentActivity does this).
        /// </summary>
        internal virtual void DispatchFragments(States state)
        {
        }

        internal virtual void CreateFragmentMenus(IMenu menu, MenuInflater inflater)
        {
        }

        internal virtual bool FragmentsOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        internal void RebuildOptionsMenu()
        {
            _menuPosted = false;
            if (State == States.Destroyed || State == States.Initialized)
                return;
            OptionsMenu.Clear();
            OptionsMenuShown = OnCreateOptionsMenu(OptionsMenu);
            CreateFragmentMenus(OptionsMenu, MenuInflater);
        }

        /// <summary>
        /// A chosen menu item goes to the activity, then to the fragments that have menus.
        /// </summary>
        internal bool PerformOptionsItemSelected(IMenuItem item)
        {
            return OnOptionsItemSelected(item) || FragmentsOptionsItemSelected(item);
        }

        internal void PerformBack()
        {
            if (CurrentActionMode != null)
                CurrentActionMode.Finish();
            else
                OnBackPressed();
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private IDialogInterfaceOnDismissListener _dismissListener;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        public bool IsShowing { get; internal set; }

        internal bool Cancelable { get; private set; } = true;

        internal string Title { get; set; }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
        {
            _dismissListener = listener;
        }

        public virtual void Show()
        {
            ActivityThread.OnMain(() =>
            {
                if (IsShowing)
                    return;
                IsShowing = true;
                ActivityThread.Dialogs.Add(this);
            });
        }

        /// <summary>
        /// As Android: dismissing a dialog that is not showing does nothing.
        /// </summary>
        public void Dismiss()
        {
            ActivityThread.OnMain(() =>
            {
                if (!IsShowing)
                    return;
                IsShowing = false;
                ActivityThread.Dialogs.Remove(this);
                _dismissListener?.OnDismiss(this);
            });
        }

        /// <summary>
        /// Android's cancel notifies a cancel listener before dismissing. This stub has no cancel
        /// listener and only dismisses.
        /// </summary>
        public void Cancel()
        {
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        internal readonly Dictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons = new Dictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;

        protected AlertDialog(Context context) : base(context)
        {
        }

        internal string Message { get; set; }

        public void SetMessage(string message)
        {
            Message = message;
        }

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Buttons[which] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
        }

        /// <summary>
        /// A button's handler runs, then the dialog is dismissed.
        /// </summary>
        internal virtual void Click(int which)
        {
            Buttons[which].Value?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetTitle(int titleId)
            {
                return SetTitle(_dialog.Context.GetString(titleId));
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetMessage(int messageId)
            {
                return SetMessage(_dialog.Context.GetString(messageId));
            }

            public Builder SetCancelable(bool cancelable)
            {
                _dialog.SetCancelable(cancelable);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.SetButton(ButtonPositive, text, handler);
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(_dialog.Context.GetString(textId), handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.SetButton(ButtonNegative, text, handler);
                return this;
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetNegativeButton(_dialog.Context.GetString(textId), handler);
            }

            /// <summary>
            /// Every call returns the same dialog, and Show shows that same one. Android's Builder
            /// instead builds a new AlertDialog on each create() or show().
            /// </summary>
            public AlertDialog Create()
            {
                return _dialog;
            }

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Opens on a date (month counted from 0, as Android does); its OK button reports the picked date.
    /// </summary>
    public class DatePickerDialog : AlertDialog
    {
        private readonly EventHandler<DateSetEventArgs> _callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            _callBack = callBack;
            DatePicker = new DatePicker(context) { DateTime = new DateTime(year, monthOfYear + 1, dayOfMonth) };
            SetButton(ButtonPositive, context.GetString(global::Android.Resource.String.Ok), (sender, e) =>
                _callBack?.Invoke(this, new DateSetEventArgs(DatePicker, DatePicker.DateTime.Year, DatePicker.DateTime.Month - 1, DatePicker.DateTime.Day)));
            SetButton(ButtonNegative, context.GetString(global::Android.Resource.String.Cancel), null);
        }

        public DatePicker DatePicker { get; private set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            DatePicker.DateTime = new DateTime(year, month + 1, dayOfMonth);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                View = view;
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public DatePicker View { get; private set; }

            public int Year { get; private set; }

            public int MonthOfYear { get; private set; }

            public int DayOfMonth { get; private set; }

            public DateTime Date
            {
                get { return new DateTime(Year, MonthOfYear + 1, DayOfMonth); }
            }
        }
    }

    /// <summary>
    /// Android's side of the app: the activity stack, the dialogs and toasts shown, and the intents
    /// that left the app (there are no other apps here to take them).
    /// </summary>
    internal static class ActivityThread
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<Dialog> Dialogs = new List<Dialog>();
        internal static readonly List<string> ShownToasts = new List<string>();
        internal static readonly List<Intent> LeftIntents = new List<Intent>();
        internal static readonly HashSet<string> NoAppFor = new HashSet<string>();

        internal static Activity CurrentActivity
        {
            get { return Stack.LastOrDefault(); }
        }

        /// <summary>
        /// Runs the action on the main looper later; at once when there is no main looper.
        /// </summary>
        internal static void Post(Action action)
        {
            if (Looper.MainLooper == null)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }

        /// <summary>
        /// Runs the action now when on the main thread (or with no main looper), else posts it.
        /// </summary>
        internal static void OnMain(Action action)
        {
            if (Looper.MainLooper == null || Looper.MyLooper() == Looper.MainLooper)
                action();
            else
                Post(action);
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                // This stub treats an implicit intent as handled and records it unless its type,
                // or else its action, is listed in NoAppFor. Android throws
                // ActivityNotFoundException whenever no installed activity resolves the intent.
                if (NoAppFor.Contains(intent.Type ?? intent.Action))
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                OnMain(() => LeftIntents.Add(intent));
                return;
            }
            Post(() => Launch(from as Activity, intent, requestCode));
        }

        private static void Launch(Activity caller, Intent intent, int requestCode)
        {
            if ((intent.Flags & (ActivityFlags.ClearTask | ActivityFlags.NewTask)) == (ActivityFlags.ClearTask | ActivityFlags.NewTask))
            {
                foreach (var old in Stack.AsEnumerable().Reverse().ToList())
                {
                    old.IsFinishing = true;
                    Stack.Remove(old);
                    Retire(old);
                }
            }
            var previous = CurrentActivity;
            if (previous != null && previous.State == Activity.States.Resumed)
                previous.PerformPause();
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            activity.RequestCode = requestCode;
            activity.Caller = requestCode >= 0 ? caller : null;
            Stack.Add(activity);
            activity.PerformCreate(null);
            if (activity.IsFinishing)
            {
                Stack.Remove(activity);
                activity.PerformDestroy();
                DropDialogsOf(activity);
                ResumeTop();
                return;
            }
            activity.PerformStart();
            activity.PerformResume();
            if (previous != null && Stack.Contains(previous) && previous.State != Activity.States.Stopped)
                previous.PerformStop();
        }

        internal static void CompleteFinish(Activity activity)
        {
            if (!Stack.Contains(activity))
                return;
            var wasTop = activity == CurrentActivity;
            if (activity.State == Activity.States.Resumed)
                activity.PerformPause();
            Stack.Remove(activity);
            if (wasTop)
            {
                activity.DeliverResult();
                ResumeTop();
            }
            Retire(activity);
        }

        private static void ResumeTop()
        {
            var top = CurrentActivity;
            if (top == null || top.State == Activity.States.Resumed)
                return;
            if (top.State == Activity.States.Stopped)
                top.PerformStart();
            top.PerformResume();
        }

        internal static void Retire(Activity activity)
        {
            if (activity.State == Activity.States.Resumed)
                activity.PerformPause();
            if (activity.State == Activity.States.Paused)
                activity.PerformStop();
            if (activity.State != Activity.States.Destroyed)
                activity.PerformDestroy();
            DropDialogsOf(activity);
        }

        /// <summary>
        /// A dialog still showing when its activity is destroyed goes with its window (Android logs
        /// the leak).
        /// </summary>
        private static void DropDialogsOf(Activity activity)
        {
            foreach (var dialog in Dialogs.Where(d => d.Context == activity).ToList())
            {
                dialog.IsShowing = false;
                Dialogs.Remove(dialog);
            }
        }
    }
}
