// Stand-in for the Android host: the part a host program drives. It keeps the activity stack and runs
// the lifecycle, shows dialogs over their activity, and lets the host read the current screen (views with
// their id names and shown state, or the Forms page) and act on it: tap, type, pick a list row, back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class HostScreen
    {
        internal const int Created = 1, Started = 2, Resumed = 3, Paused = 2, Stopped = 1, Destroyed = 0;
        static readonly List<Activity> stack = new List<Activity>();
        internal static readonly List<Dialog> DialogList = new List<Dialog>();
        internal static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> Receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        static string dataFolder, resourcesFolder, packageName;
        static Assembly appAssembly;

        /// <summary>The app's data folder: env SELDETO_DATA, else a folder in the temp dir.</summary>
        public static string DataFolder
        {
            get => dataFolder ?? (dataFolder = Directory.CreateDirectory(System.Environment.GetEnvironmentVariable("SELDETO_DATA") is string d && d.Length > 0 ? d : Path.Combine(Path.GetTempPath(), "seldeto-data")).FullName);
            set => dataFolder = value;
        }

        /// <summary>The app assembly, whose Resource classes and views the host uses: by default that of the Application.</summary>
        public static Assembly AppAssembly { get => appAssembly ?? Application.Context?.GetType().Assembly; set => appAssembly = value; }

        /// <summary>The app's Resources folder: beside the program, else SELDETO.Droid.Multimanikin/Resources above it.</summary>
        public static string ResourcesFolder
        {
            get
            {
                if (resourcesFolder != null) return resourcesFolder;
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    foreach (var candidate in new[] { Path.Combine(dir.FullName, "Resources"), Path.Combine(dir.FullName, "SELDETO.Droid.Multimanikin", "Resources") })
                        if (Directory.Exists(Path.Combine(candidate, "values")) || Directory.Exists(Path.Combine(candidate, "layout")))
                            return resourcesFolder = candidate;
                return null;
            }
            set => resourcesFolder = value;
        }

        public static string PackageName { get => packageName ?? AppAssembly?.GetName().Name.ToLowerInvariant() ?? "app"; set => packageName = value; }

        public static Activity CurrentActivity => stack.LastOrDefault(a => !a.IsFinishing) ?? stack.LastOrDefault();
        /// <summary>The fragments the current activity holds, their children after each, the dialog ones too.</summary>
        public static IReadOnlyList<AndroidX.Fragment.App.Fragment> Fragments
            => (CurrentActivity as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager.Added.ToList() ?? new List<AndroidX.Fragment.App.Fragment>();
        /// <summary>Intents for other apps or system screens (web pages, Bluetooth settings...): the host only records them.</summary>
        public static List<Intent> SystemIntents { get; } = new List<Intent>();
        /// <summary>The dialogs shown over the current activity, the top one last.</summary>
        public static IReadOnlyList<Dialog> Dialogs => DialogList.Where(d => d.Owner == CurrentActivity).ToList();
        /// <summary>The Forms page the current activity shows, if it is a Forms activity.</summary>
        public static Xamarin.Forms.Page CurrentFormsPage => (CurrentActivity as Xamarin.Forms.Platform.Android.FormsApplicationActivity)?.FormsApplication?.MainPage;

        /// <summary>Runs the UI thread's due messages until none is left.</summary>
        public static void RunUntilIdle() => Looper.MainLooper.RunUntilIdle();
        /// <summary>Lets the given time pass on the UI thread, running what falls due.</summary>
        public static void Wait(int milliseconds) => Looper.MainLooper.Run(milliseconds);

        /// <summary>Starts the app's process anew on the calling thread (its UI thread): creates the [Application] class
        /// through its (IntPtr, JniHandleOwnership) constructor and runs OnCreate.</summary>
        public static Application CreateApplication(System.Type applicationType)
        {
            // The previous process's activities end first, so that nothing of theirs stays subscribed in this one.
            foreach (var activity in Enumerable.Reverse(stack.ToList())) Move(activity, Destroyed);
            Looper.PrepareMainLooper().Clear();
            Xamarin.Forms.Forms.NewProcess();
            stack.Clear();
            DialogList.Clear();
            Receivers.Clear();
            SystemIntents.Clear();
            Application.LifecycleCallbacks.Clear();
            Application.Forget();
            appAssembly = appAssembly ?? applicationType.Assembly;
            var app = (Application)Activator.CreateInstance(applicationType, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
            app.OnCreate();
            return app;
        }

        /// <summary>Starts the launcher activity, as tapping the app's icon does.</summary>
        public static void Launch(System.Type activityType) => StartActivity(Application.Context, new Intent(Application.Context, activityType), -1);

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.Component?.Type == null)
            {
                SystemIntents.Add(intent);
                return;
            }
            Looper.MainLooper.Enqueue(() => Start(from as Activity, intent, requestCode), 0);
        }

        static void Start(Activity from, Intent intent, int requestCode)
        {
            var type = intent.Component.Type;
            var activity = (Activity)(type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null)?.Invoke(null)
                ?? Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null));
            activity.Intent = intent;
            if (requestCode >= 0) { activity.ResultTo = from; activity.RequestCode = requestCode; }
            var previous = stack.ToList();
            foreach (var p in previous.Where(p => p.State == Resumed)) Move(p, Paused);
            stack.Add(activity);
            Move(activity, Resumed);
            var clear = (intent.Flags & ActivityFlags.ClearTask) != 0;
            foreach (var p in previous)
            {
                if (clear || p.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    p.IsFinishing = true;
                    Move(p, Destroyed);
                    stack.Remove(p);
                    DialogList.RemoveAll(d => d.Owner == p);
                }
                else Move(p, Stopped);
            }
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing) return;
            activity.IsFinishing = true;
            Looper.MainLooper.Enqueue(() =>
            {
                var wasTop = stack.LastOrDefault() == activity;
                if (activity.State == Resumed) Move(activity, Paused);
                stack.Remove(activity);
                DialogList.RemoveAll(d => d.Owner == activity);
                var below = stack.LastOrDefault();
                if (wasTop && below != null)
                {
                    if (activity.ResultTo == below) below.RequestCode = activity.RequestCode;
                    if (below.State < Started) Move(below, Started);
                    if (activity.ResultTo == below) below.PerformActivityResult();
                    Move(below, Resumed);
                }
                Move(activity, Destroyed);
            }, 0);
        }

        // Steps an activity through its lifecycle to the given state; its fragments follow.
        static void Move(Activity a, int target)
        {
            while (a.State < target)
            {
                switch (a.State)
                {
                    case Destroyed: a.State = Created; a.PerformCreate(); break;
                    case Created: a.State = Started; a.PerformStart(); break;
                    case Started: a.State = Resumed; a.PerformResume(); break;
                }
                a.DispatchState(a.State);
                if (a.State == Resumed) a.InvalidateOptionsMenu();
            }
            while (a.State > target)
            {
                switch (a.State)
                {
                    case Resumed: a.State = Paused; a.DispatchState(a.State); a.PerformPause(); break;
                    case Started: a.State = Stopped; a.DispatchState(a.State); a.PerformStop(); break;
                    case Created: a.State = Destroyed; a.DispatchState(a.State); a.PerformDestroy(); break;
                }
            }
        }

        internal static void SendBroadcast(Intent intent)
        {
            foreach (var (receiver, filter, context) in Receivers.ToList())
                if (filter.HasAction(intent.Action))
                    Looper.MainLooper.Enqueue(() => receiver.OnReceive(context, intent), 0);
        }

        /// <summary>The Back key: cancels the top dialog if it may be cancelled, else goes to the activity.</summary>
        public static void Back()
        {
            var dialog = Dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (dialog.Cancelable) dialog.Cancel();
                return;
            }
            CurrentActivity?.OnBackPressed();
        }

        /// <summary>The current activity's options menu items that show (the toolbar's actions).</summary>
        public static IReadOnlyList<IMenuItem> MenuItems
        {
            get
            {
                var menu = CurrentActivity?.OptionsMenu;
                return menu == null ? new List<IMenuItem>() : Enumerable.Range(0, menu.Size()).Select(menu.GetItem).Where(i => i.IsVisible).ToList();
            }
        }

        /// <summary>Choosing a menu item: the activity, then its fragments, handle it.</summary>
        public static bool SelectMenuItem(IMenuItem item) => item.IsEnabled && CurrentActivity.PerformOptionsItemSelected(item);

        /// <summary>The view trees of the current screen: the activity's content, then each dialog over it.</summary>
        public static IReadOnlyList<View> Windows
            => new[] { CurrentActivity?.ContentView }.Concat(Dialogs.Select(d => d.ContentView)).Where(v => v != null).ToList();

        /// <summary>The views a person sees in a tree: visible ones whose parents are visible, in order; a closed drawer hides its menu.</summary>
        public static IEnumerable<View> Shown(View root)
        {
            if (root == null || root.Visibility != ViewStates.Visible) yield break;
            yield return root;
            if (root is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                {
                    var child = g.GetChildAt(i);
                    if (g is AndroidX.DrawerLayout.Widget.DrawerLayout d && child == d.Drawer && !d.IsDrawerOpen(0)) continue;
                    foreach (var v in Shown(child))
                        yield return v;
                }
        }

        /// <summary>The name of the view's id in the app's Resource.Id, or null.</summary>
        public static string IdName(View view) => view.Id == View.NoId ? null : view.Context.Resources.IdName(view.Id);

        /// <summary>What a view shows: its text, checked state, progress, image, and whether it is disabled.</summary>
        public static string State(View view)
        {
            var parts = new List<string>();
            if (view is TextView t && t.Text.Length > 0) parts.Add("\"" + t.Text + "\"");
            else if (!(view is TextView) && view.ContentDescription != null) parts.Add("\"" + view.ContentDescription + "\"");
            else if (view is TextView h && !string.IsNullOrEmpty(h.Hint)) parts.Add("hint \"" + h.Hint + "\"");
            if (view is CompoundButton c) parts.Add(c.Checked ? "on" : "off");
            if (view is ProgressBar p) parts.Add(p.Indeterminate ? "busy" : p.Progress + "/" + p.Max);
            if (view is NumberPicker n) parts.Add(n.GetDisplayedValues() != null && n.Value - n.MinValue < n.GetDisplayedValues().Length ? n.GetDisplayedValues()[n.Value - n.MinValue] : n.Value.ToString());
            if (view is ImageView i && i.Drawable != null) parts.Add("image " + i.Drawable + (i.Drawable.Tint is Android.Graphics.Color c2 ? " tinted " + c2 : ""));
            if (!view.Enabled) parts.Add("disabled");
            return string.Join(", ", parts);
        }

        /// <summary>The shown view whose id name is the given one, else the one whose text is (case aside); the top window first.</summary>
        public static View Find(string idNameOrText)
        {
            foreach (var root in Windows.Reverse())
            {
                var shown = Shown(root).ToList();
                var v = shown.FirstOrDefault(x => IdName(x) == idNameOrText)
                    ?? shown.FirstOrDefault(x => string.Equals((x as TextView)?.Text.Trim() ?? x.ContentDescription, idNameOrText, StringComparison.OrdinalIgnoreCase));
                if (v != null) return v;
            }
            return null;
        }

        /// <summary>A tap: the view, or the nearest parent that takes taps, performs its click.</summary>
        public static bool Tap(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
                if (v.HasClickHandler || v is CompoundButton || v.Clickable)
                    return v.PerformClick();
            return false;
        }

        /// <summary>A long press: the view, or the nearest parent that takes long presses, performs its long click.</summary>
        public static bool Hold(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
                if (v.HasLongClickHandler)
                    return v.PerformLongClick();
            return false;
        }

        /// <summary>Typing into a text field, then the keyboard's Done: its text becomes the given text, with the text-change events.</summary>
        public static void TypeText(View view, string text)
        {
            if (!(view is EditText edit)) throw new InvalidOperationException("Not a text field: " + IdName(view));
            edit.RequestFocus();
            edit.Text = text;
            edit.OnEditorAction(Android.Views.InputMethods.ImeAction.Done);
        }

        /// <summary>Picking row <paramref name="row"/> (from 0): a spinner's item, a number picker's value, a seek bar's
        /// position, or a tap on a list's row.</summary>
        public static bool Pick(View list, int row)
        {
            switch (list)
            {
                case Spinner s: s.SetSelection(row); return true;
                case NumberPicker n: n.Value = n.MinValue + row; return true;
                case SeekBar b: b.Progress = row; return true;
                case AdapterView a: return row < a.ChildCount && (a.PerformItemClick(row) || Tap(a.GetChildAt(row)));
                case ViewGroup g: return row < g.ChildCount && Tap(g.GetChildAt(row));
                default: return false;
            }
        }
    }
}
