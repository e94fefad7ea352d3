// The stand-in's own driver, with no Android counterpart: it does Android's part for an installed app
// (start it, run its main looper) and the user's part (tap, type, pick, choose, answer, back), and
// describes the screen as text. For the example host and the tests; call it on one thread, which
// becomes the app's main (UI) thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    public static class AndroidHost
    {
        private static readonly Dictionary<string, ContentProvider> Providers = new Dictionary<string, ContentProvider>(StringComparer.OrdinalIgnoreCase);
        private static int _toastsSeen;
        private static int _intentsSeen;
        private static readonly Dictionary<View, string> _addresses = new Dictionary<View, string>();

        public static Application Application { get; private set; }

        /// <summary>
        /// How long the looper must stay quiet before an action returns (Pump): a user's pace by
        /// default.
        /// </summary>
        public static int QuietMs { get; set; } = 300;

        public static Activity CurrentActivity
        {
            get { return ActivityThread.CurrentActivity; }
        }

        public static IReadOnlyList<Activity> Activities
        {
            get { return ActivityThread.Stack.ToList(); }
        }

        /// <summary>
        /// The dialogs showing, the top one last.
        /// </summary>
        public static IReadOnlyList<Dialog> Dialogs
        {
            get { return ActivityThread.Dialogs.ToList(); }
        }

        public static Dialog CurrentDialog
        {
            get { return ActivityThread.Dialogs.LastOrDefault(); }
        }

        public static IReadOnlyList<string> Toasts
        {
            get { return ActivityThread.ShownToasts.ToList(); }
        }

        /// <summary>
        /// The implicit intents (and print jobs) the app handed to other apps, oldest first.
        /// </summary>
        public static IReadOnlyList<Intent> LeftIntents
        {
            get { return ActivityThread.LeftIntents.ToList(); }
        }

        /// <summary>
        /// MIME types (or actions, for intents without a type) that no app on the phone takes:
        /// starting such an intent throws ActivityNotFoundException, as on Android.
        /// </summary>
        public static ISet<string> NoAppFor
        {
            get { return ActivityThread.NoAppFor; }
        }

        /// <summary>
        /// Starts the app as Android does: the calling thread becomes the main thread; the app's
        /// folders (Personal, ApplicationData, temp) are made when missing;
        /// content providers are made, then its [Application] class (OnCreate), then its
        /// MainLauncher activity is started; the looper then runs until idle. The caller has pointed
        /// HOME, XDG_CONFIG_HOME and TMPDIR at the app's data folder. appAssembly defaults to the
        /// assembly marked [assembly: ResourceDesigner(IsApplication = true)].
        /// </summary>
        public static void Start(Assembly appAssembly = null)
        {
            Looper.PrepareMainLooper();
            foreach (var folder in new[] { System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolder.ApplicationData })
                System.Environment.GetFolderPath(folder, System.Environment.SpecialFolderOption.Create);
            Directory.CreateDirectory(Path.GetTempPath());
            appAssembly = appAssembly ?? AppFiles.AppAssembly ?? throw new InvalidOperationException("No app assembly: none holds an [Application] class");
            var types = appAssembly.GetTypes();
            var applicationType = types.FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
            var withHandle = applicationType.GetConstructor(new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) });
            Application = (Application)(withHandle != null ? withHandle.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }) : Activator.CreateInstance(applicationType));
            Android.App.Application.Context = Application;
            foreach (var type in types.Where(t => t.GetCustomAttribute<ContentProviderAttribute>() != null))
            {
                var provider = (ContentProvider)Activator.CreateInstance(type);
                provider.OnCreate();
                foreach (var authority in type.GetCustomAttribute<ContentProviderAttribute>().Authorities)
                    Providers[authority] = provider;
            }
            Application.OnCreate();
            var launcher = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher != null)
                Application.StartActivity(new Intent(Application, launcher).SetFlags(ActivityFlags.NewTask));
            Pump();
        }

        /// <summary>
        /// Runs the main looper until it is idle: nothing ran for QuietMs, nothing is due within
        /// QuietMs and no background work (HTTP requests, image loads) is under way; or maxMs have
        /// passed.
        /// </summary>
        public static void Pump(int maxMs = 30000)
        {
            var quietMs = QuietMs;
            var looper = Looper.MainLooper;
            var start = Looper.Now;
            var lastRan = Looper.Now;
            while (Looper.Now - start < maxMs)
            {
                if (looper.RunOne(50))
                {
                    lastRan = Looper.Now;
                    continue;
                }
                var next = looper.NextDueIn();
                if (Looper.Now - lastRan >= quietMs && (next < 0 || next > quietMs) && BackgroundWork.Pending == 0)
                    return;
            }
        }

        /// <summary>
        /// Runs the main looper for a while, whatever comes, and then what fell due meanwhile (a
        /// message that a slow one held back still runs before the next touch, as on a phone).
        /// </summary>
        public static void RunFor(int ms)
        {
            var end = Looper.Now + ms;
            while (Looper.Now < end)
                Looper.MainLooper.RunOne((int)Math.Max(1, Math.Min(50, end - Looper.Now)));
            while (Looper.MainLooper.RunOne(0))
            {
            }
        }

        /// <summary>
        /// A view of the current activity by its id name ("name", or "name#2" for the third such view
        /// on screen), else a view without id by its kind ("EditText#0", as Describe names it), else
        /// by the text it shows. Views on screen (and the shown page of a pager) come
        /// first.
        /// </summary>
        public static View FindView(string name)
        {
            var index = 0;
            var idName = name;
            var hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
                idName = name.Substring(0, hash);
            var root = CurrentActivity?.ContentRoot;
            if (root == null)
                return null;
            var onScreen = OnScreen(root).ToList();
            var all = root.SelfAndDescendants().ToList();
            return onScreen.Where(v => IdName(v) == idName).Skip(index).FirstOrDefault()
                ?? all.Where(v => IdName(v) == idName).Skip(index).FirstOrDefault()
                ?? onScreen.Where(v => IdName(v) == null && v.GetType().Name == idName).Skip(index).FirstOrDefault()
                ?? onScreen.OfType<TextView>().Where(v => string.Equals(v.Text, name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        private static View Require(string name)
        {
            var view = FindView(name);
            if (view == null)
                throw new ArgumentException("No view '" + name + "' on " + CurrentActivity?.GetType().Name);
            return view;
        }

        public static void Tap(string name)
        {
            Tap(Require(name));
        }

        /// <summary>
        /// A finger down and up on the view: the touch goes to the view, then up its parents until
        /// one takes it; a row of a list is picked by its list.
        /// </summary>
        public static void Tap(View view)
        {
            if (!view.IsShown)
                throw new InvalidOperationException("The view is not shown");
            Touch(view, false);
            Pump();
        }

        public static void DoubleTap(string name)
        {
            var view = Require(name);
            Touch(view, false);
            Touch(view, false);
            Pump();
        }

        public static void LongPress(string name)
        {
            var view = Require(name);
            if (!view.IsShown)
                throw new InvalidOperationException("The view is not shown");
            Touch(view, true);
            Pump();
        }

        /// <summary>
        /// Ends the app as Android ends its process's part: every activity is destroyed, the shown
        /// state is dropped, and the main looper is let go (Start may be called again).
        /// </summary>
        public static void Stop()
        {
            foreach (var activity in ActivityThread.Stack.AsEnumerable().Reverse().ToList())
            {
                activity.IsFinishing = true;
                ActivityThread.Stack.Remove(activity);
                ActivityThread.Retire(activity);
            }
            ActivityThread.Dialogs.Clear();
            ActivityThread.ShownToasts.Clear();
            ActivityThread.LeftIntents.Clear();
            ActivityThread.NoAppFor.Clear();
            _toastsSeen = _intentsSeen = 0;
            Providers.Clear();
            Looper.QuitMainLooper();
            Android.App.Application.Context = new Application();
            Application = null;
        }

        private static void Touch(View view, bool longPress)
        {
            View consumer = null;
            for (var target = view; target != null && consumer == null; target = target.Parent)
            {
                if (target.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, Looper.Now)))
                    consumer = target;
                else if (target.Parent is AdapterView list && !(list is Spinner))
                {
                    var position = list.IndexOfChild(target);
                    if (longPress && list is AbsListView absList)
                        absList.PerformItemLongPress(position);
                    else if (!longPress)
                        list.PerformItemClick(target, position, list.RawAdapter != null && position < list.RawAdapter.Count ? list.RawAdapter.GetItemId(position) : -1);
                    return;
                }
            }
            if (consumer == null)
                return;
            var handled = false;
            if (longPress)
            {
                RunFor(GestureDetector.LongPressTimeout + 50);
                for (var target = view; target != null; target = target.Parent)
                {
                    if (target.LongClickable)
                    {
                        handled = target.PerformLongClick();
                        break;
                    }
                }
            }
            consumer.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, Looper.Now) { LongPressHandled = handled || longPress });
        }

        /// <summary>
        /// Types the text at the end of a field, one key at a time.
        /// </summary>
        public static void Type(string name, string text)
        {
            var field = Require(name) as TextView ?? throw new ArgumentException(name + " is no text field");
            field.RequestFocus();
            foreach (var c in text)
                field.Text = field.Text + c;
            Pump();
        }

        public static void Clear(string name)
        {
            var field = Require(name) as TextView ?? throw new ArgumentException(name + " is no text field");
            field.Text = "";
            Pump();
        }

        /// <summary>
        /// Taps a check box or switch when its state differs.
        /// </summary>
        public static void Check(string name, bool value)
        {
            var box = Require(name) as CompoundButton ?? throw new ArgumentException(name + " is no check box");
            if (box.Checked != value)
                Tap(box);
        }

        /// <summary>
        /// Taps a row of a list or grid, or picks an entry of a spinner.
        /// </summary>
        public static void PickRow(string listName, int position)
        {
            var list = Require(listName) as AdapterView ?? throw new ArgumentException(listName + " is no list");
            if (list is Spinner spinner)
            {
                spinner.SetSelection(position);
                Pump();
                return;
            }
            var row = list.RowAt(position) ?? throw new ArgumentException("No row " + position);
            Tap(row);
        }

        /// <summary>
        /// Long-presses a row (in a multi-choice list this starts the selection with that row).
        /// </summary>
        public static void LongPressRow(string listName, int position)
        {
            var list = Require(listName) as AdapterView ?? throw new ArgumentException(listName + " is no list");
            var row = list.RowAt(position) ?? throw new ArgumentException("No row " + position);
            Touch(row, true);
            Pump();
        }

        /// <summary>
        /// Chooses an item of the action mode when one is open, else of the options menu, by id name
        /// or title; "up" (or "home") is the action bar's up button.
        /// </summary>
        public static void ChooseMenuItem(string name)
        {
            var activity = CurrentActivity ?? throw new InvalidOperationException("No activity");
            if (name == "up" || name == "home")
            {
                activity.PerformOptionsItemSelected(new Android.Views.MenuItem { ItemId = global::Android.Resource.Id.Home, IdName = "home" });
                Pump();
                return;
            }
            var mode = activity.CurrentActionMode;
            if (mode != null)
            {
                var modeItem = FindItem((Android.Views.Menu)mode.Menu, name);
                if (modeItem != null)
                {
                    mode.ItemClicked(modeItem);
                    Pump();
                    return;
                }
            }
            var item = activity.OptionsMenuShown ? FindItem(activity.OptionsMenu, name) : null;
            if (item == null)
                throw new ArgumentException("No menu item '" + name + "'");
            activity.PerformOptionsItemSelected(item);
            Pump();
        }

        private static Android.Views.MenuItem FindItem(Android.Views.Menu menu, string name)
        {
            return menu.Items.FirstOrDefault(i => i.IsVisible && i.IsEnabled && (i.IdName == name || i.TitleFormatted == name));
        }

        /// <summary>
        /// Types a query into the options menu's search box (OnQueryTextChange), and submits it.
        /// </summary>
        public static void Search(string query, bool submit = true)
        {
            var search = CurrentActivity?.OptionsMenu.Items.Select(i => i.ActionView).OfType<Android.Support.V7.Widget.SearchView>().FirstOrDefault()
                ?? throw new InvalidOperationException("No search box in the menu");
            search.SetQuery(query, submit);
            Pump();
        }

        /// <summary>
        /// Presses a button of the top dialog: "positive", "negative", "neutral", or the button's text.
        /// </summary>
        public static void AnswerDialog(string button)
        {
            var dialog = CurrentDialog as AlertDialog ?? throw new InvalidOperationException("No dialog with buttons");
            var which = button == "positive" ? AlertDialog.ButtonPositive : button == "negative" ? AlertDialog.ButtonNegative : button == "neutral" ? AlertDialog.ButtonNeutral
                : dialog.Buttons.Where(b => b.Value.Key == button).Select(b => b.Key).DefaultIfEmpty(0).First();
            if (!dialog.Buttons.ContainsKey(which))
                throw new ArgumentException("No button '" + button + "'");
            dialog.Click(which);
            Pump();
        }

        /// <summary>
        /// Sets the date of the open date picker and presses its OK button.
        /// </summary>
        public static void PickDate(DateTime date)
        {
            var picker = CurrentDialog as DatePickerDialog ?? throw new InvalidOperationException("No date picker open");
            picker.UpdateDate(date.Year, date.Month - 1, date.Day);
            picker.Click(AlertDialog.ButtonPositive);
            Pump();
        }

        /// <summary>
        /// The back key: cancels a cancelable dialog, else ends the action mode, else goes to the
        /// activity (which by default finishes).
        /// </summary>
        public static void Back()
        {
            var dialog = CurrentDialog;
            if (dialog != null)
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
            }
            else
                CurrentActivity?.PerformBack();
            Pump();
        }

        /// <summary>
        /// Shows a page of a pager (as a swipe does), by the pager's id name or the first pager shown.
        /// </summary>
        public static void SwipeTo(int position, string pagerName = null)
        {
            var pager = (pagerName == null ? OnScreen(CurrentActivity.ContentRoot).OfType<ViewPager>().FirstOrDefault() : Require(pagerName) as ViewPager)
                ?? throw new InvalidOperationException("No pager");
            pager.SetCurrentItem(position, true);
            Pump();
        }

        /// <summary>
        /// The bytes an app receiving the URI would read: a content:// URI through the app's provider,
        /// a file:// URI from the file.
        /// </summary>
        public static byte[] ReadContent(Android.Net.Uri uri)
        {
            ContentProvider provider;
            if (uri.Scheme == "content" && Providers.TryGetValue(uri.Authority ?? "", out provider))
            {
                using (var stream = provider.OpenFile(uri, "r").OpenInputStream())
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }
            if (uri.Scheme == "file")
                return File.ReadAllBytes(uri.Path);
            throw new InvalidOperationException("No app here reads " + uri);
        }

        /// <summary>
        /// The views of the screen, the page shown of each pager only.
        /// </summary>
        private static IEnumerable<View> OnScreen(View view)
        {
            if (view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            var children = view is ViewPager pager ? new[] { pager.CurrentPageView }.Where(v => v != null) : (view as ViewGroup)?.Children.ToList() ?? Enumerable.Empty<View>();
            foreach (var child in children)
            {
                foreach (var shown in OnScreen(child))
                    yield return shown;
            }
        }

        private static string IdName(View view)
        {
            return view.IdName ?? (view.Id == 0 ? null : AppFiles.Name("id", view.Id));
        }

        /// <summary>
        /// The screen as text: the activity and its title, its views (id name, kind, text, checked,
        /// shown), list rows, the menu or action mode, the dialogs, and the toasts and intents that
        /// came since the last description.
        /// </summary>
        public static string Describe()
        {
            var text = new StringBuilder();
            var activity = CurrentActivity;
            _addresses.Clear();
            if (activity != null)
            {
                foreach (var kind in OnScreen(activity.ContentRoot).Where(v => IdName(v) == null).GroupBy(v => v.GetType().Name))
                {
                    var n = 0;
                    foreach (var view in kind)
                        _addresses[view] = kind.Key + "#" + n++;
                }
            }
            if (activity == null)
                text.AppendLine("(no activity: the app is closed)");
            else
            {
                var bar = activity.BarOfThisActivity;
                text.AppendLine("== " + activity.GetType().Name + " \"" + activity.Title + "\"" + (bar.Subtitle != null ? " - " + bar.Subtitle : "") + (bar.HomeAsUp ? " [up]" : "") + (bar.IsShowing ? "" : " (bar hidden)"));
                foreach (var child in activity.ContentRoot.Children)
                    DescribeView(text, child, 1);
                var mode = activity.CurrentActionMode;
                if (mode != null)
                    text.AppendLine("action mode \"" + mode.Title + "\": " + DescribeMenu((Android.Views.Menu)mode.Menu));
                else if (activity.OptionsMenuShown && activity.OptionsMenu.Items.Any(i => i.IsVisible))
                    text.AppendLine("menu: " + DescribeMenu(activity.OptionsMenu));
            }
            foreach (var dialog in ActivityThread.Dialogs)
                text.AppendLine(DescribeDialog(dialog));
            foreach (var toast in ActivityThread.ShownToasts.Skip(_toastsSeen))
                text.AppendLine("toast: \"" + toast + "\"");
            _toastsSeen = ActivityThread.ShownToasts.Count;
            foreach (var intent in ActivityThread.LeftIntents.Skip(_intentsSeen))
                text.AppendLine("left the app: " + DescribeIntent(intent));
            _intentsSeen = ActivityThread.LeftIntents.Count;
            return text.ToString();
        }

        private static string DescribeMenu(Android.Views.Menu menu)
        {
            return string.Join(" | ", menu.Items.Where(i => i.IsVisible).Select(i => "[" + i.IdName + "] \"" + i.TitleFormatted + "\"" + (i.ActionView is Android.Support.V7.Widget.SearchView ? " (search box)" : "") + (i.IsEnabled ? "" : " (disabled)")));
        }

        private static string DescribeDialog(Dialog dialog)
        {
            var alert = dialog as AlertDialog;
            var text = new StringBuilder("dialog: " + dialog.GetType().Name);
            if (dialog.Title != null)
                text.Append(" \"" + dialog.Title + "\"");
            if (alert?.Message != null)
                text.Append(" - \"" + alert.Message + "\"");
            if (dialog is DatePickerDialog picker)
                text.Append(" date " + picker.DatePicker.DateTime.ToString("yyyy-MM-dd"));
            if (alert != null)
            {
                foreach (var button in alert.Buttons.OrderBy(b => -b.Key))
                    text.Append(" [" + (button.Key == AlertDialog.ButtonPositive ? "positive" : button.Key == AlertDialog.ButtonNegative ? "negative" : "neutral") + "] \"" + button.Value.Key + "\"");
            }
            return text.ToString();
        }

        private static string DescribeIntent(Intent intent)
        {
            var text = new StringBuilder(intent.ToString());
            var target = intent.Action == Intent.ActionChooser ? intent.GetParcelableExtra(Intent.ExtraIntent) as Intent : intent;
            var uris = new List<Android.Net.Uri>();
            if (target?.Data != null)
                uris.Add(target.Data);
            uris.AddRange(target?.GetParcelableArrayListExtra(Intent.ExtraStream)?.OfType<Android.Net.Uri>() ?? Enumerable.Empty<Android.Net.Uri>());
            foreach (var uri in uris.Where(u => u.Scheme == "content" || u.Scheme == "file"))
            {
                try
                {
                    text.Append("; " + uri + ": " + ReadContent(uri).Length + " bytes read");
                }
                catch (Exception ex)
                {
                    text.Append("; " + uri + ": unreadable (" + ex.Message + ")");
                }
            }
            return text.ToString();
        }

        private static void DescribeView(StringBuilder text, View view, int depth)
        {
            var indent = new string(' ', depth * 2);
            var idName = IdName(view);
            if (view.Visibility != ViewStates.Visible)
            {
                if (idName != null)
                    text.AppendLine(indent + idName + ": " + view.GetType().Name + " (" + view.Visibility.ToString().ToLowerInvariant() + ")");
                return;
            }
            var state = State(view);
            var own = idName != null || state.Length > 0 || view is AdapterView || view is ViewPager || view is TabLayout;
            if (own)
                text.AppendLine(indent + (idName ?? (_addresses.TryGetValue(view, out var address) ? address : "-")) + ": " + view.GetType().Name + state);
            var childDepth = own ? depth + 1 : depth;
            switch (view)
            {
                case TabLayout tabs:
                    text.AppendLine(indent + "  tabs: " + string.Join(" | ", Enumerable.Range(0, tabs.TabCount).Select(i => tabs.GetTabAt(i)).Select(t => "\"" + t.Text + "\"" + (t.IsSelected ? "*" : ""))));
                    return;
                case ViewPager pager:
                    if (pager.CurrentPageView != null)
                        DescribeView(text, pager.CurrentPageView, childDepth);
                    return;
                case Spinner spinner:
                    var options = spinner.RawAdapter == null ? new List<string>() : Enumerable.Range(0, spinner.RawAdapter.Count).Select(i => Summary(((ISpinnerAdapter)spinner.RawAdapter).GetDropDownView(i, null, spinner))).ToList();
                    text.AppendLine(indent + "  options: " + string.Join(" | ", options.Select((o, i) => "#" + i + " " + o + (i == spinner.SelectedItemPosition ? "*" : ""))));
                    return;
                case AdapterView list:
                    var abs = list as AbsListView;
                    for (var i = 0; i < list.ChildCount; i++)
                    {
                        var row = list.GetChildAt(i);
                        if (row.Visibility != ViewStates.Visible)
                            continue;
                        var isRow = list.RawAdapter != null && i < list.RawAdapter.Count;
                        var mark = isRow && abs?.ChoiceMode == ChoiceMode.MultipleModal && abs.ChoiceActionMode != null ? (abs.IsItemChecked(i) ? "[x] " : "[ ] ") : "";
                        text.AppendLine(indent + "  " + (isRow ? "#" + i : "footer") + " " + mark + Summary(row));
                    }
                    return;
                case ViewGroup group:
                    foreach (var child in group.Children.ToList())
                        DescribeView(text, child, childDepth);
                    return;
            }
        }

        private static string State(View view)
        {
            var text = new StringBuilder();
            if (view is TextView textView)
            {
                if (textView.Text.Length > 0 || textView is EditText || textView.HasClickHandler)
                    text.Append(" \"" + textView.Text + "\"");
                if (textView.Text.Length == 0 && textView is EditText && textView.Hint != null)
                    text.Append(" (hint \"" + textView.Hint + "\")");
            }
            if (view is CompoundButton box)
                text.Append(box.Checked ? " checked" : " unchecked");
            if (view is ImageView image && image.Drawable != null)
                text.Append(" image=" + image.Drawable);
            if (view is ProgressBar progress && !progress.Indeterminate && progress.Progress > 0)
                text.Append(" " + progress.Progress + "%");
            if (!view.Enabled)
                text.Append(" (disabled)");
            if (view.IsFocused)
                text.Append(" (focused)");
            return text.ToString();
        }

        /// <summary>
        /// A row in one line: the texts, checks, images and marked indicators it shows.
        /// </summary>
        private static string Summary(View row)
        {
            var parts = OnScreen(row).Select(v => v is ViewGroup ? "" : (State(v).Trim() is var s && s.Length > 0 ? s : (IdName(v) != null && v.GetType() == typeof(View) ? IdName(v) : ""))).Where(s => s.Length > 0);
            return string.Join(" | ", parts);
        }
    }

    /// <summary>
    /// Counts work under way on other threads whose result comes back to the main looper (the
    /// stand-ins' HTTP requests and image loads), so that Pump waits for it.
    /// </summary>
    public static class BackgroundWork
    {
        private static int _pending;

        public static int Pending
        {
            get { return System.Threading.Volatile.Read(ref _pending); }
        }

        public static IDisposable Begin()
        {
            System.Threading.Interlocked.Increment(ref _pending);
            return new End();
        }

        private sealed class End : IDisposable
        {
            private int _done;

            public void Dispose()
            {
                if (System.Threading.Interlocked.Exchange(ref _done, 1) == 0)
                    System.Threading.Interlocked.Decrement(ref _pending);
            }
        }
    }
}
