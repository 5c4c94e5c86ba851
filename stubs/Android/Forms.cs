// Stand-in for the Android host: Xamarin.Forms.Platform.Android. Forms.Init installs the platform
// services the Xamarin.Forms core needs on the host (main-thread dispatch and timers on the host's UI
// thread, named sizes, the system resources); a Forms activity shows its Application's MainPage.
// Nothing is rendered: the renderer classes are there for the app's renderers to derive from.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static bool initialized;

        // The flags turn on Forms features that the core here has without them.
        public static void SetFlags(params string[] flagNames) { }

        public static void Init(Context activity, Bundle bundle)
        {
            if (initialized) return;
            initialized = true;
            Device.PlatformServices = new AndroidPlatformServices();
            // The idiom is always Phone, unlike Xamarin.Forms on Android, which picks Tablet for
            // large screens.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new HostDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        // A new process of the app gets a new animation ticker: the old one's ticks went with the old process's messages.
        internal static void NewProcess()
        {
            if (initialized) Ticker.SetDefault(new LooperTicker());
        }

        // The screen: the host's display metrics, in dp for Forms.
        sealed class HostDeviceInfo : DeviceInfo
        {
            static global::Android.Util.DisplayMetrics Metrics => global::Android.Content.Res.Resources.System.DisplayMetrics;
            public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);
            public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / ScalingFactor, Metrics.HeightPixels / ScalingFactor);
            public override double ScalingFactor => (int)Metrics.DensityDpi / 160.0;
        }

        sealed class ResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// The dictionary is empty, unlike Xamarin.Forms, which supplies the Device.Styles text
            /// styles such as TitleStyle and BodyStyle.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always Light, unlike Xamarin.Forms, which follows the system's night mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => new Handler(Looper.MainLooper).Post(action);
            public Ticker CreateTicker() => new LooperTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input)
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return string.Concat(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            // Android's text sizes in sp.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("No network in the host stand-in");
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("Isolated storage is not part of the host stand-in");
            /// <summary>
            /// The intent is only recorded in HostScreen.SystemIntents, unlike Xamarin.Forms, which
            /// starts a view activity for the URI.
            /// </summary>
            public void OpenUriAction(Uri uri) => HostScreen.SystemIntents.Add(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())));
            public void QuitApplication() => HostScreen.CurrentActivity?.Finish();
            /// <summary>
            /// Every view measures as zero by zero, unlike Xamarin.Forms, which measures the native
            /// view that renders it.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                var handler = new Handler(Looper.MainLooper);
                void Tick() { if (callback()) handler.PostDelayed(Tick, (long)interval.TotalMilliseconds); }
                handler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
            }
        }

        // Forms animations tick every 16 ms on the UI thread while they run.
        sealed class LooperTicker : Ticker
        {
            bool enabled;
            protected override void EnableTimer()
            {
                enabled = true;
                var handler = new Handler(Looper.MainLooper);
                void Tick() { if (!enabled) return; SendSignals(); handler.PostDelayed(Tick, 16); }
                handler.PostDelayed(Tick, 16);
            }
            protected override void DisableTimer() => enabled = false;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    // Shows a Forms Application: its MainPage is the activity's screen; Back goes to the page first. As the
    // platform does, the page shown (or pushed) appears and the one it replaces (or pops) disappears.
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        Page shown;

        public FormsApplicationActivity() { }
        protected FormsApplicationActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public global::Xamarin.Forms.Application FormsApplication { get; private set; }

        protected void LoadApplication(global::Xamarin.Forms.Application application)
        {
            FormsApplication = application ?? throw new ArgumentNullException(nameof(application));
            global::Xamarin.Forms.Application.Current = application;
            application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(application.MainPage)) Show(application.MainPage); };
            Show(application.MainPage);
        }

        void Show(Page page)
        {
            if (page == shown) return;
            shown?.SendDisappearing();
            shown = page;
            LayOut(page);
            page?.SendAppearing();
            if (page is NavigationPage nav)
            {
                nav.Pushed += (s, e) => { nav.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault()?.SendDisappearing(); LayOut(nav); e.Page.SendAppearing(); };
                nav.Popped += (s, e) => { e.Page.SendDisappearing(); nav.CurrentPage?.SendAppearing(); };
            }
        }

        // As a platform that draws does: the page and all it holds (also what is added later) are laid out at the screen's size.
        void LayOut(Page page)
        {
            if (page == null) return;
            void Enable(Element e)
            {
                if (e is VisualElement v) v.IsPlatformEnabled = true;
                foreach (var child in ((IElementController)e).LogicalChildren.ToList()) Enable(child);
            }
            Enable(page);
            page.DescendantAdded -= OnDescendantAdded;
            page.DescendantAdded += OnDescendantAdded;
            page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
        }

        static void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is VisualElement v) v.IsPlatformEnabled = true;
        }

        internal override void DispatchState(int state)
        {
            if (state == 0) shown?.SendDisappearing();
        }

        public override void OnBackPressed()
        {
            if (FormsApplication?.MainPage?.SendBackButtonPressed() == true) return;
            base.OnBackPressed();
        }
    }

    // A Forms page shown inside a native screen: its fragment's view holds the page.
    public static class PageExtensions
    {
        public static AndroidX.Fragment.App.Fragment CreateSupportFragment(this ContentPage view, Context context) => new EmbeddedFragment(view);

        sealed class EmbeddedFragment : AndroidX.Fragment.App.Fragment
        {
            readonly ContentPage page;
            public EmbeddedFragment(ContentPage page) { this.page = page; }
            public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState) => new EmbeddedPageView(Activity, page);
            public override void OnResume() => page.SendAppearing();
            public override void OnPause() => page.SendDisappearing();
        }
    }

    /// <summary>The native view that shows an embedded Forms page.</summary>
    public sealed class EmbeddedPageView : global::Android.Widget.FrameLayout
    {
        internal EmbeddedPageView(Context context, Page page) : base(context) { Page = page; }
        public Page Page { get; }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Widget.FrameLayout where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        // Nothing renders Forms elements on the host, so no element is ever set.
        public TElement Element { get; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            AddView(control);
        }
    }

    public class ScrollViewRenderer : VisualElementRenderer<ScrollView>
    {
        public ScrollViewRenderer(Context context) : base(context) { }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
            => new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }
}
