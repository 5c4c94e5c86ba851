// Stand-in for the Android host: Android.Views. A view is a plain object that keeps its state (id,
// visibility, enabled, tag, listeners, children); nothing is measured or drawn. LayoutInflater reads the
// app's layout XML and creates the named classes with their ids.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent : IJavaObject { }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Context @base, int themeResId) : base(@base) { }
        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        Context context;

        public View(Context context) { this.context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { Apply(attrs); }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context => context ?? Application.Context;
        public int Id { get; set; } = NoId;
        public ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public float Alpha { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        /// <summary>
        /// Android's getX adds the laid-out left edge to the translation, but nothing is laid out
        /// here, so this gives the translation alone.
        /// </summary>
        public float GetX() => TranslationX;
        /// <summary>
        /// Android sets the translation to y minus the laid-out top edge; with no layout, the
        /// translation takes y itself.
        /// </summary>
        public void SetY(float y) => TranslationY = y;
        /// <summary>Nothing is laid out: a view is as high as its layout says in pixels, else 0.</summary>
        public int Height => LayoutParameters?.Height > 0 ? LayoutParameters.Height : 0;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public IViewParent Parent { get; internal set; }
        Android.Views.Animations.Animation animation;
        public string ContentDescription { get; set; }
        public Resources Resources => Context.Resources;
        public Android.Views.InputMethods.IBinder WindowToken { get; } = new WindowTokenBinder();
        sealed class WindowTokenBinder : Java.Lang.Object, Android.Views.InputMethods.IBinder { }
        internal IAttributeSet Attributes { get; private set; }

        void Apply(IAttributeSet attrs)
        {
            Attributes = attrs;
            if (attrs == null) return;
            var vis = attrs.GetAttributeValue(LayoutInflater.AndroidNs, "visibility");
            Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (attrs.GetAttributeValue(LayoutInflater.AndroidNs, "enabled") == "false") Enabled = false;
            Clickable = attrs.GetAttributeValue(LayoutInflater.AndroidNs, "clickable") == "true" || Clickable;
        }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        internal bool HasClickHandler => Click != null;

        /// <summary>A tap: what Android calls performClick.</summary>
        public virtual bool PerformClick()
        {
            if (!Enabled) return false;
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>A long press: what Android calls performLongClick.</summary>
        public bool PerformLongClick()
        {
            if (!Enabled || LongClick == null) return false;
            LongClick(this, new LongClickEventArgs());
            return true;
        }
        internal bool HasLongClickHandler => LongClick != null;

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>
        /// Here FocusChange is raised with true and true is returned on every call, while Android
        /// returns false for a view that cannot take focus and tells listeners only when focus
        /// actually moves.
        /// </summary>
        public bool RequestFocus() { FocusChange?.Invoke(this, new FocusChangeEventArgs(true)); return true; }

        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);
        public View FindViewById(int id) => FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Context.Resources.GetDrawable(resid);
        /// <summary>
        /// The padding is dropped, while Android keeps it and applies it at layout.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom) { }
        public void Invalidate() { }

        public void StartAnimation(Android.Views.Animations.Animation animation) { this.animation = animation; animation?.Run(this); }
        public void ClearAnimation() { animation?.Cancel(); animation = null; }
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public interface IOnClickListener : IJavaObject { void OnClick(View v); }

        public class LongClickEventArgs : EventArgs { }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Count;
        public DescendantFocusability DescendantFocusability { get; set; }
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child)
        {
            // A child that already has a parent is moved here, where Android throws
            // IllegalStateException until it is removed from the old parent.
            if (child.Parent is ViewGroup old) old.RemoveView(child);
            children.Add(child);
            child.Parent = this;
        }
        public void RemoveView(View view) { if (children.Remove(view)) view.Parent = null; }
        public void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in children.ToList())
            {
                var v = c.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// The margins are dropped, while Android stores them in the params' margin fields.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }

    public enum DescendantFocusability { BlockDescendants = 393216 }

    // Nothing is touched on the host: the app's touch handlers only need the type.
    public sealed class MotionEvent : Java.Lang.Object { MotionEvent() { } }

    public enum WindowFeatures { NoTitle = 1 }

    // An activity's or dialog's window: nothing is drawn, so its background and features change nothing.
    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        /// <summary>
        /// This returns true for any feature and never throws, even after content is set, when
        /// Android throws.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
        public void SetBackgroundDrawable(Drawable drawable) { }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public int WindowAnimations { get; set; }
    }

    [Flags]
    public enum GravityFlags { Start = 8388611 }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
    }

    // The contextual action bar: the app only keeps a field of this type.
    public abstract class ActionMode : Java.Lang.Object { }

    public interface IMenu : IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    // The options menu of an activity: items by id, each with its visibility, as the host shows them.
    public sealed class Menu : Java.Lang.Object, IMenu
    {
        readonly List<MenuItem> items = new List<MenuItem>();
        public int Size() => items.Count;
        public IMenuItem GetItem(int index) => items[index];
        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
        /// <summary>
        /// The group and order are ignored, so items stay in the order they were added rather than
        /// sorted by order as on Android.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new MenuItem(itemId, title); items.Add(i); return i; }

        internal sealed class MenuItem : Java.Lang.Object, IMenuItem
        {
            public MenuItem(int id, string title) { ItemId = id; TitleFormatted = title; }
            public int ItemId { get; }
            public string TitleFormatted { get; }
            public bool IsVisible { get; private set; } = true;
            public bool IsEnabled { get; private set; } = true;
            public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
            public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        }
    }

    // Reads res/menu/<name>.xml: each <item android:id="@+id/x" android:title="..."/>.
    public class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu)
        {
            var res = Application.Context.Resources;
            // Items nested in groups or submenus are all added flat to this one menu, and only id,
            // title and visible are read; Android builds groups and submenus and reads the other
            // item attributes too.
            foreach (var e in XDocument.Load(res.LayoutFile(menuRes)).Root.Descendants("item"))
            {
                var id = res.IdOf("id", LayoutInflater.IdName((string)e.Attribute(LayoutInflater.Android + "id")));
                var item = menu.Add(0, id, 0, res.Resolve((string)e.Attribute(LayoutInflater.Android + "title")));
                if ((string)e.Attribute(LayoutInflater.Android + "visible") == "false") item.SetVisible(false);
            }
        }
    }

    // Starts on its own, as on Android: the properties take their end values when the duration is up.
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly List<Action> changes = new List<Action>();
        long duration = 300;
        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
            // Unlike Android, nothing moves in steps: every queued property jumps to its end value
            // once the duration is up.
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
                new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(() => { foreach (var c in changes) c(); }, duration));
        }
        public ViewPropertyAnimator Alpha(float value) { changes.Add(() => view.Alpha = value); return this; }
        public ViewPropertyAnimator TranslationX(float value) { changes.Add(() => view.TranslationX = value); return this; }
        public ViewPropertyAnimator SetDuration(long value) { duration = value; return this; }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        internal const string AndroidNs = "http://schemas.android.com/apk/res/android";
        internal static readonly XNamespace Android = AndroidNs;
        static Dictionary<string, Type> viewTypes;
        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);
        public LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var file = context.Resources.LayoutFile(resource);
            var top = XDocument.Load(file).Root;
            if (top.Name.LocalName == "merge")
            {
                // Android throws InflateException for a merge root unless a root is given and
                // attached; here the children go to a null root and null comes back.
                foreach (var e in top.Elements()) Create(e, root);
                return root;
            }
            var view = Create(top, attachToRoot ? root : null);
            return attachToRoot && root != null ? root : view;
        }

        // Makes the view an element names, with its children; adds it to the parent.
        View Create(XElement e, ViewGroup parent)
        {
            if (e.Name.LocalName == "include")
            {
                // Android applies the include's own layout width and height over the included
                // root; here only its id is applied.
                var layout = context.Resources.IdOf("layout", ((string)e.Attribute("layout")).Split('/').Last());
                var included = Inflate(layout, parent, false);
                var includeId = (string)e.Attribute(Android + "id");
                if (includeId != null) included.Id = context.Resources.IdOf("id", IdName(includeId));
                parent?.AddView(included);
                return included;
            }
            var attrs = new AttributeSet(e);
            var type = ViewType(e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName);
            var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null)
                ?? throw new InvalidOperationException(type.FullName + " has no (Context, IAttributeSet) constructor for " + e.Name.LocalName);
            View view;
            try { view = (View)ctor.Invoke(new object[] { context, attrs }); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
            var id = (string)e.Attribute(Android + "id");
            if (id != null) view.Id = context.Resources.IdOf("id", IdName(id));
            var w = (string)e.Attribute(Android + "layout_width");
            var h = (string)e.Attribute(Android + "layout_height");
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(Size(w), Size(h));
            if (view is ViewGroup group)
                foreach (var child in e.Elements()) Create(child, group);
            (view as Android.Widget.AdapterView)?.Populate();
            parent?.AddView(view);
            return view;
        }

        /// <summary>
        /// The unit is cut off without density scaling, so "48dp" gives 48 pixels, where Android
        /// converts dp and sp by the screen density.
        /// </summary>
        static int Size(string value) => value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
            : value == null || value == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
            : (int)float.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.CultureInfo.InvariantCulture);

        internal static string IdName(string id) => id?.Substring(id.IndexOf('/') + 1);

        // "TextView" is android.widget's; "androidx.cardview.widget.CardView" or an app view are matched by full name, case aside.
        static Type ViewType(string name)
        {
            if (viewTypes == null)
            {
                var map = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (var asm in new[] { typeof(View).Assembly, HostScreen.AppAssembly }.Where(a => a != null).Distinct())
                    foreach (var t in asm.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
                        map[t.FullName.Replace('+', '.')] = t;
                viewTypes = map;
            }
            if (!name.Contains('.'))
                name = (viewTypes.ContainsKey("Android.Widget." + name) ? "Android.Widget." : "Android.Views.") + name;
            return viewTypes.TryGetValue(name, out var type) ? type : throw new InvalidOperationException("No view class " + name);
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XElement element;
            public AttributeSet(XElement element) { this.element = element; }
                public string GetAttributeValue(string namespaceUri, string name)
                => (string)element.Attribute(XName.Get(name, namespaceUri ?? "")) ?? (namespaceUri == null ? element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value : null);
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Done = 6 }

    public enum HideSoftInputFlags { None = 0 }

    // There is no soft keyboard on the host.
    public sealed class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
    }

    public interface IBinder : IJavaObject { }
}
