// Stand-in for the Android host: AndroidX.Fragment.App. A committed transaction runs on the UI thread
// (before a FindFragmentById or an Immediate pop), adds, replaces or removes fragments in their container,
// and steps each fragment's lifecycle with its activity's; a dialog fragment shows its dialog while started.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        internal int State;
        internal FragmentManager Manager;
        internal FragmentManager Children;
        internal FragmentActivity HostActivity;
        internal bool Removing;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity => HostActivity;
        public View View { get; private set; }
        public Bundle Arguments { get; set; }
        internal string Tag { get; set; }
        internal int Id { get; set; }
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ChildFragmentManager => Children ?? (Children = new FragmentManager(HostActivity, this));
        public bool IsVisible => Manager != null && !Removing && View != null && View.Visibility == ViewStates.Visible && State >= Started;
        bool hasOptionsMenu;
        public bool HasOptionsMenu
        {
            get => hasOptionsMenu;
            set { hasOptionsMenu = value; if (State >= Created) HostActivity?.InvalidateOptionsMenu(); }
        }
        /// <summary>
        /// With no host activity this throws a NullReferenceException, while AndroidX throws
        /// IllegalStateException for a fragment not attached to a context.
        /// </summary>
        public Resources Resources => HostActivity.Resources;
        public void StartActivity(Intent intent) => HostActivity.StartActivity(intent);

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        internal const int Initial = 0, Created = 1, ViewCreated = 2, Started = 3, Resumed = 4;

        // Steps the fragment to the given state, as its manager's host allows.
        internal void MoveTo(int target)
        {
            while (State < target)
            {
                switch (State)
                {
                    case Initial:
                        State = Created;
                        // OnCreate, like every lifecycle callback in this stub, gets a null Bundle
                        // because no saved state is kept, while AndroidX passes the saved state
                        // when a fragment is recreated.
                        OnCreate(null);
                        break;
                    case Created:
                        State = ViewCreated;
                        CreateView();
                        OnActivityCreated(null);
                        break;
                    case ViewCreated:
                        State = Started;
                        Shown();
                        break;
                    case Started:
                        State = Resumed;
                        OnResume();
                        break;
                }
                Children?.Dispatch(State);
            }
            while (State > target)
            {
                switch (State)
                {
                    case Resumed: State = Started; Children?.Dispatch(State); OnPause(); break;
                    case Started: State = ViewCreated; Children?.Dispatch(State); break;
                    case ViewCreated:
                        State = Created;
                        Children?.Dispatch(State);
                        OnDestroyView();
                        (View?.Parent as ViewGroup)?.RemoveView(View);
                        ViewDestroyed();
                        View = null;
                        break;
                    case Created: State = Initial; Children?.Dispatch(State); OnDestroy(); break;
                }
            }
        }

        internal virtual void CreateView()
        {
            var container = Id == 0 ? null : Manager.Container(Id);
            View = OnCreateView(LayoutInflater.From(HostActivity), container, null);
            if (View == null) return;
            if (container != null) container.AddView(View);
            OnViewCreated(View, null);
        }

        internal virtual void Shown() { }
        internal virtual void ViewDestroyed() { }
    }

    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<(string name, List<(char op, Fragment fragment)> ops)> backStack = new List<(string, List<(char, Fragment)>)>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        internal readonly FragmentActivity Host;
        internal readonly Fragment Parent;

        internal FragmentManager(FragmentActivity host, Fragment parent) { Host = host; Parent = parent; }

        int HostState => Parent?.State ?? ActivityState(Host.State);
        static int ActivityState(int activityState) => activityState == 3 ? Fragment.Resumed : activityState == 2 ? Fragment.Started : activityState == 1 ? Fragment.ViewCreated : Fragment.Initial;

        public int BackStackEntryCount => backStack.Count;
        internal IEnumerable<Fragment> Added => added.SelectMany(f => new[] { f }.Concat(f.Children?.Added ?? Enumerable.Empty<Fragment>()));
        public event EventHandler BackStackChanged;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) { Execute(); return added.LastOrDefault(f => f.Id == id) ?? added.LastOrDefault(f => f.View?.Id == id); }

        public void PopBackStack(string name, int flags) => Looper.MainLooper.Enqueue(() => Pop(name, flags), 0);
        public bool PopBackStackImmediate() { Execute(); return Pop(null, 0); }

        internal ViewGroup Container(int id) => (Parent != null ? Parent.View?.FindViewById(id) : Host.FindViewById(id)) as ViewGroup
            ?? throw new InvalidOperationException("No view found for id 0x" + id.ToString("x") + " for the fragment");

        internal void Schedule(FragmentTransaction t)
        {
            pending.Add(t);
            Looper.MainLooper.Enqueue(() => Execute(), 0);
        }

        internal bool Execute()
        {
            var any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var t = pending[0];
                pending.RemoveAt(0);
                Run(t);
            }
            return any;
        }

        internal void Run(FragmentTransaction t)
        {
            var done = new List<(char op, Fragment fragment)>();
            foreach (var (op, containerId, fragment, tag) in t.Ops)
            {
                if (op == 'r')
                    foreach (var old in added.Where(f => f.Id == containerId).ToList())
                    {
                        Remove(old);
                        done.Add(('-', old));
                    }
                if (op == '-') { Remove(fragment); done.Add(('-', fragment)); }
                else { fragment.Tag = tag ?? fragment.Tag; fragment.Id = containerId; Add(fragment); done.Add(('+', fragment)); }
            }
            if (t.BackStackName != null || t.AddedToBackStack)
            {
                backStack.Add((t.BackStackName, done));
                BackStackChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        void Add(Fragment fragment)
        {
            added.Add(fragment);
            fragment.Manager = this;
            fragment.HostActivity = Host;
            fragment.Removing = false;
            fragment.MoveTo(HostState);
        }

        internal void Remove(Fragment fragment)
        {
            if (!added.Remove(fragment)) return;
            fragment.Removing = true;
            fragment.MoveTo(Fragment.Initial);
            fragment.Manager = null;
            if (fragment.HasOptionsMenu) Host?.InvalidateOptionsMenu();
        }

        bool Pop(string name, int flags)
        {
            if (backStack.Count == 0) return false;
            var index = name == null ? backStack.Count - 1 : backStack.FindLastIndex(b => b.name == name);
            if (index < 0) return false;
            if (name != null && (flags & PopBackStackInclusive) == 0) index++;
            if (name == null && (flags & PopBackStackInclusive) != 0) index = 0;
            while (backStack.Count > index)
            {
                var entry = backStack[backStack.Count - 1];
                backStack.RemoveAt(backStack.Count - 1);
                foreach (var (op, fragment) in Enumerable.Reverse(entry.ops))
                    if (op == '+') Remove(fragment); else Add(fragment);
            }
            BackStackChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        internal void Dispatch(int state)
        {
            foreach (var f in added.ToList()) f.MoveTo(state);
        }

        internal void DispatchCreateOptionsMenu(IMenu menu)
        {
            foreach (var f in added.Where(f => f.HasOptionsMenu && f.State >= Fragment.Created).ToList())
            {
                f.OnCreateOptionsMenu(menu, Host.MenuInflater);
                f.Children?.DispatchCreateOptionsMenu(menu);
            }
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item)
            => added.Where(f => f.HasOptionsMenu && f.State >= Fragment.Created).ToList().Any(f => f.OnOptionsItemSelected(item) || (f.Children?.DispatchOptionsItemSelected(item) ?? false));
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitNone = 0;
        public const int TransitFragmentFade = 4099;

        readonly FragmentManager manager;
        internal readonly List<(char op, int containerId, Fragment fragment, string tag)> Ops = new List<(char, int, Fragment, string)>();
        internal string BackStackName;
        internal bool AddedToBackStack;
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { Ops.Add(('+', containerViewId, fragment, tag)); return this; }
        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { Ops.Add(('r', containerViewId, fragment, null)); return this; }
        internal FragmentTransaction Remove(Fragment fragment) { Ops.Add(('-', 0, fragment, null)); return this; }
        public FragmentTransaction AddToBackStack(string name) { AddedToBackStack = true; BackStackName = name; return this; }
        /// <summary>
        /// The transit argument is ignored here, so no animation is chosen, while AndroidX uses it
        /// to pick the animation played as fragments enter and leave.
        /// </summary>
        public FragmentTransaction SetTransition(int transit) => this;

        public int Commit()
        {
            if (committed) throw new InvalidOperationException("commit already called");
            committed = true;
            manager.Schedule(this);
            // This stub always returns 0, while AndroidX returns the back stack entry's identifier
            // after AddToBackStack and a negative number otherwise.
            return 0;
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager => fragments ?? (fragments = new FragmentManager(this, null));

        internal override void DispatchState(int state) => fragments?.Dispatch(state == 3 ? Fragment.Resumed : state == 2 ? Fragment.Started : state == 1 ? Fragment.ViewCreated : Fragment.Initial);

        internal override void DispatchCreateOptionsMenu(IMenu menu) => fragments?.DispatchCreateOptionsMenu(menu);
        internal override bool DispatchOptionsItemSelected(IMenuItem item) => fragments?.DispatchOptionsItemSelected(item) ?? false;

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.PopBackStackImmediate()) return;
            base.OnBackPressed();
        }
    }

    public class DialogFragment : Fragment
    {
        bool dismissed;

        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;

        public virtual void OnDismiss(IDialogInterface dialog) { if (!dismissed) Dismiss(); }

        public int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();

        public void Dismiss()
        {
            if (dismissed) return;
            dismissed = true;
            Dialog?.Dismiss();
            if (Manager != null) Manager.BeginTransaction().Remove(this).Commit();
        }

        internal override void CreateView()
        {
            dismissed = false;
            // This stub always builds a plain Dialog, while AndroidX builds it through the
            // overridable onCreateDialog.
            Dialog = new Dialog(Activity);
            Dialog.SetCancelable(Cancelable);
            Dialog.DismissEvent += (s, e) => OnDismiss(Dialog);
            base.CreateView();
            if (View != null) Dialog.SetContentView(View);
        }

        internal override void Shown() => Dialog?.Show();

        internal override void ViewDestroyed()
        {
            if (Dialog == null) return;
            dismissed = true;
            Dialog.Dismiss();
            Dialog = null;
        }
    }
}
