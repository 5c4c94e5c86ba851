// Stand-in for the Android host: the AndroidX libraries the app uses (AppCompat activity, action bar and
// toolbar, drawer layout and its toggle, card and recycler views, ContextCompat). The toolbar's navigation
// button is a view of its own, so the host can tap it; the drawer's menu is shown only while it is open.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar { get; private set; }

        // As AppCompat does: the toolbar becomes the action bar, and its navigation button selects the Home item.
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
            toolbar?.SetNavigationOnClickListener(new NavigationHome(this));
        }

        sealed class NavigationHome : Java.Lang.Object, View.IOnClickListener
        {
            readonly Activity activity;
            public NavigationHome(Activity activity) { this.activity = activity; }
            public void OnClick(View v) => activity.PerformOptionsItemSelected(new Menu().Add(0, Android.Resource.Id.Home, 0, null));
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly AndroidX.AppCompat.Widget.Toolbar toolbar;
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { this.toolbar = toolbar; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => toolbar.NavigationButton.Visibility = showHomeAsUp ? ViewStates.Visible : ViewStates.Gone;
        public void SetHomeButtonEnabled(bool enabled) => toolbar.NavigationButton.Enabled = enabled;
        /// <summary>
        /// Ignored in this stub; AppCompat's ActionBar shows or hides the title.
        /// </summary>
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetHomeAsUpIndicator(Drawable indicator) => toolbar.NavigationButton.SetImageDrawable(indicator);
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context) { }
    }

    public static class AppCompatDelegate
    {
        public static bool CompatVectorFromResourcesEnabled { get; set; }
    }

    // Toggles the drawer from the toolbar's navigation button or the Home item while its indicator is on.
    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        readonly AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout;

        public ActionBarDrawerToggle(Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.drawerLayout = drawerLayout;
            if (toolbar == null) return;
            toolbar.NavigationButton.Visibility = ViewStates.Visible;
            toolbar.NavigationButton.ContentDescription = activity.GetString(openDrawerContentDescRes);
            toolbar.SetNavigationOnClickListener(new Navigation(this));
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        public void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnDrawerOpened(View drawerView) { }
        public virtual void OnDrawerClosed(View drawerView) { }
        public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled) return false;
            Toggle();
            return true;
        }

        void Toggle()
        {
            if (drawerLayout == null) return;
            if (drawerLayout.IsDrawerOpen((int)GravityFlags.Start)) drawerLayout.CloseDrawers();
            else drawerLayout.OpenDrawer((int)GravityFlags.Start);
        }

        sealed class Navigation : Java.Lang.Object, View.IOnClickListener
        {
            readonly ActionBarDrawerToggle toggle;
            public Navigation(ActionBarDrawerToggle toggle) { this.toggle = toggle; }
            public void OnClick(View v)
            {
                if (toggle.DrawerIndicatorEnabled) toggle.Toggle();
            }
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        View.IOnClickListener navigationListener;

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            NavigationButton = new ImageButton(context) { Visibility = ViewStates.Gone };
            NavigationButton.Click += (s, e) => navigationListener?.OnClick(NavigationButton);
            AddView(NavigationButton);
        }

        /// <summary>The navigation (home, drawer) button at the toolbar's start.</summary>
        internal ImageButton NavigationButton { get; }
        public void SetNavigationOnClickListener(View.IOnClickListener listener) => navigationListener = listener;
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0, LockModeLockedClosed = 1, LockModeLockedOpen = 2;
        IDrawerListener listener;
        bool open;
        int lockMode;

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>The drawer: the child laid out at the start, or any but the first.</summary>
        internal View Drawer
        {
            get
            {
                for (int i = 0; i < ChildCount; i++)
                    if (GetChildAt(i).Attributes?.GetAttributeValue(LayoutInflater.AndroidNs, "layout_gravity") is string g && (g.Contains("start") || g.Contains("left")))
                        return GetChildAt(i);
                return ChildCount > 1 ? GetChildAt(1) : null;
            }
        }

        /// <summary>
        /// The gravity is ignored in this stub and one flag covers every edge; DrawerLayout checks
        /// the drawer at the given gravity.
        /// </summary>
        internal bool IsDrawerOpen(int drawerGravity) => open;

        internal void OpenDrawer(int gravity)
        {
            // In this stub this refuses while locked closed; on Android a lock only stops the
            // user, and OpenDrawer still opens the drawer. Here it also opens at once and tells
            // the listener straight away, with no slide.
            if (open || lockMode == LockModeLockedClosed) return;
            open = true;
            listener?.OnDrawerOpened(Drawer);
        }

        public void CloseDrawers()
        {
            if (!open) return;
            open = false;
            listener?.OnDrawerClosed(Drawer);
        }

        public void SetDrawerListener(IDrawerListener listener) => this.listener = listener;
        /// <summary>
        /// In this stub LockModeLockedOpen only stores the mode; DrawerLayout opens the drawer when
        /// it is locked open.
        /// </summary>
        public void SetDrawerLockMode(int lockMode) { this.lockMode = lockMode; if (lockMode == LockModeLockedClosed) CloseDrawers(); }

        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerOpened(View drawerView);
            void OnDrawerClosed(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
        }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    // Its rows are all the adapter's items, bound in the UI thread's next layout pass after the adapter is set, as on Android.
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Ignored in this stub, so a GridLayoutManager's spans change nothing; rows are simply
        /// added as children in order.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) { }

        public void SetAdapter(Adapter adapter)
        {
            RemoveAllViews();
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                for (int i = 0; adapter != null && i < adapter.ItemCount; i++)
                {
                    // In this stub the view type is always 0 and a holder is made for every item
                    // at once; RecyclerView asks GetItemViewType, and creates and binds only the
                    // rows it lays out, reusing holders.
                    var holder = adapter.OnCreateViewHolder(this, 0);
                    holder.LayoutPosition = i;
                    adapter.OnBindViewHolder(holder, i);
                    AddView(holder.ItemView);
                }
            });
        }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
            public int LayoutPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object { }
    }

    public class GridLayoutManager : RecyclerView.LayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) { }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }
}
