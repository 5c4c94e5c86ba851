// Stand-in for the Android host: Android.App (Application, Activity, dialogs, services, attributes).
// An activity runs its lifecycle when HostScreen starts or finishes it; its content is the view tree its
// layout makes; a dialog is shown over its owner activity until it is dismissed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    public class Application : ContextWrapper
    {
        static Context context;

        public Application() { context = context ?? this; }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { context = context ?? this; }

        /// <summary>The application's context: the first Application made since the host started the process.</summary>
        public static Context Context => context;
        internal static void Forget() => context = null;
        public virtual void OnCreate() { }

        internal static readonly List<IActivityLifecycleCallbacks> LifecycleCallbacks = new List<IActivityLifecycleCallbacks>();
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => LifecycleCallbacks.Add(callback);

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public class Activity : Android.Views.ContextThemeWrapper
    {
        internal readonly FrameLayout Decor;
        internal int State;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        Menu menu;

        public Activity() { Decor = new FrameLayout(this) { Id = Android.Resource.Id.Content }; }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Decor = new FrameLayout(this) { Id = Android.Resource.Id.Content }; }

        public Intent Intent { get; set; }
        public Application Application => (Application)Application.Context;
        public bool IsFinishing { get; internal set; }
        public Window Window { get; } = new Window();
        public IWindowManager WindowManager { get; } = new WindowManagerImpl();
        /// <summary>
        /// In this stub this gives the full type name, namespace included; Android strips the app's
        /// package name from the class name.
        /// </summary>
        public string LocalClassName => GetType().FullName;
        public virtual MenuInflater MenuInflater => new MenuInflater();
        /// <summary>The options menu: its fragments' items, made when the activity resumes.</summary>
        internal IMenu OptionsMenu => menu;

        // As on Android, the base methods tell the application's lifecycle callbacks.
        protected virtual void OnCreate(Bundle savedInstanceState) => Each(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Each(c => c.OnActivityStarted(this));
        protected virtual void OnResume() => Each(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Each(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Each(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Each(c => c.OnActivityDestroyed(this));
        static void Each(Action<Application.IActivityLifecycleCallbacks> call) { foreach (var c in Application.LifecycleCallbacks.ToList()) call(c); }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// In this stub the saved state is always null, as if each activity were made fresh;
        /// Android passes the Bundle saved before a recreation.
        /// </summary>
        internal void PerformCreate() => OnCreate(null);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformActivityResult() => OnActivityResult(RequestCode, Result.Canceled, null);
        internal virtual void DispatchState(int state) { }

        // As on Android, the menu is rebuilt on the UI thread after the current message.
        public void InvalidateOptionsMenu() => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
        {
            var m = new Menu();
            DispatchCreateOptionsMenu(m);
            OnPrepareOptionsMenu(m);
            menu = m;
        });

        internal virtual void DispatchCreateOptionsMenu(IMenu menu) { }
        internal virtual bool DispatchOptionsItemSelected(IMenuItem item) => false;
        /// <summary>A menu item chosen: the activity first, then its fragments, as Android does.</summary>
        internal bool PerformOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item) || DispatchOptionsItemSelected(item);

        public virtual void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Decor, true);
        }

        public virtual void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            Decor.AddView(view);
        }

        /// <summary>What the activity shows: the view its SetContentView gave.</summary>
        internal View ContentView => Decor.GetChildAt(0);

        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);
        internal View FindViewById(int id) => Decor.FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action();
            else Looper.MainLooper.Enqueue(action, 0);
        }

        public virtual void Finish() => HostScreen.Finish(this);
        // No activity of the app sets a result: the caller hears Canceled.
        public void StartActivityForResult(Intent intent, int requestCode) => HostScreen.StartActivity(this, intent, requestCode);
        /// <summary>
        /// Ignored in this stub; Android plays the given animations when switching between
        /// activities.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
    }

    public interface IWindowManager : IJavaObject { Display DefaultDisplay { get; } }

    sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager { public Display DefaultDisplay { get; } = new Display(); }

    // The screen: a phone of 1080x1920 pixels at 320 dpi, as Resources.DisplayMetrics says.
    public sealed class Display : Java.Lang.Object
    {
        /// <summary>
        /// In this stub only DensityDpi, WidthPixels and HeightPixels are copied; Android also
        /// fills Density, ScaledDensity, Xdpi and Ydpi.
        /// </summary>
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            var m = Resources.Instance.DisplayMetrics;
            outMetrics.DensityDpi = m.DensityDpi; outMetrics.WidthPixels = m.WidthPixels; outMetrics.HeightPixels = m.HeightPixels;
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        readonly FrameLayout content;

        public Dialog(Context context) { Context = context; content = new FrameLayout(context); }

        internal Context Context { get; }
        public Window Window { get; } = new Window();
        internal bool IsShowing { get; private set; }
        internal bool Cancelable { get; private set; } = true;
        /// <summary>What the dialog shows.</summary>
        internal View ContentView => content.GetChildAt(0);
        internal Activity Owner { get; private set; }

        public event EventHandler DismissEvent;

        public void SetContentView(View view) { content.RemoveAllViews(); content.AddView(view); }
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// Ignored in this stub; on Android a true value cancels the dialog when the user touches
        /// outside its window.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            Owner = Context as Activity ?? HostScreen.CurrentActivity;
            HostScreen.DialogList.Add(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            HostScreen.DialogList.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// In this stub this only dismisses; Android's Cancel also raises the dialog's cancel
        /// listener before dismissing it.
        /// </summary>
        public void Cancel() => Dismiss();
    }

    // An alert: title, message, the builder's own view and its buttons as views, so the host can show and tap them.
    public class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            View view;
            bool cancelable = true;
            readonly List<(string text, EventHandler<DialogClickEventArgs> handler, int which)> buttons = new List<(string, EventHandler<DialogClickEventArgs>, int)>();

            public Builder(Context context) { this.context = context; }

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add((text, handler, -1)); return this; }

            public AlertDialog Show()
            {
                var dialog = new AlertDialog(context);
                dialog.SetCancelable(cancelable);
                var layout = new LinearLayout(context);
                if (title != null) layout.AddView(new TextView(context) { Text = title });
                if (message != null) layout.AddView(new TextView(context) { Text = message });
                foreach (var (text, handler, which) in buttons)
                {
                    var button = new Button(context) { Text = text };
                    button.Click += (s, e) => { handler?.Invoke(dialog, new DialogClickEventArgs(which)); dialog.Dismiss(); };
                    layout.AddView(button);
                }
                dialog.SetContentView(layout);
                dialog.Show();
                return dialog;
            }
        }
    }

    public abstract class Service : ContextWrapper
    {
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public abstract class IntentService : Service
    {
        protected IntentService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected abstract void OnHandleIntent(Intent intent);
    }
}
