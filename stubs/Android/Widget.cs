// Stand-in for the Android host: Android.Widget. Widgets keep their state (text, checked, progress,
// images, adapters); list views make their rows from their adapter, so a screen shows them and a row can be picked.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            text = context.Resources.Resolve(attrs?.GetAttributeValue(LayoutInflater.AndroidNs, "text")) ?? "";
            Hint = context.Resources.Resolve(attrs?.GetAttributeValue(LayoutInflater.AndroidNs, "hint"));
        }

        public virtual string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text));
            }
        }
        /// <summary>
        /// The text is rebuilt as a plain spannable, so any spans set through this property are
        /// lost.
        /// </summary>
        public ISpanned TextFormatted { get => new SpannableString(Text); set => Text = value?.ToString(); }
        public string Hint { get; set; }
        public Typeface Typeface { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string value, BufferType type) => Text = value;
        // Text is shown without its colour.
        public void SetTextColor(Color color) { }
        public void SetTextColor(Android.Content.Res.ColorStateList colors) { }
        public float TextSize { get; set; } = 14;
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
        public void SetMaxLines(int maxLines) { }
        /// <summary>
        /// Android's setWidth fixes the text view's min and max width; here the layout params are
        /// replaced by plain ones, dropping any margin params set earlier.
        /// </summary>
        public void SetWidth(int pixels) => LayoutParameters = new ViewGroup.LayoutParams(pixels, LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent);
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        // The keyboard's action key (Done) after typing.
        internal void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode) => EditorAction?.Invoke(this, new EditorActionEventArgs(actionCode));

        public enum BufferType { Normal = 0 }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(Android.Views.InputMethods.ImeAction actionId) { ActionId = actionId; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
        }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1 }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = attrs?.GetAttributeValue(LayoutInflater.AndroidNs, "clickable") != "false"; }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;
        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            isChecked = attrs?.GetAttributeValue(LayoutInflater.AndroidNs, "checked") == "true";
        }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        // A tap toggles it, then its click handlers run.
        public override bool PerformClick()
        {
            if (!Enabled) return false;
            Checked = !Checked;
            // True comes back even when no click handler ran, where Android returns whether a
            // listener handled the click.
            base.PerformClick();
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public string TextOn { get; set; }
        public string TextOff { get; set; }
        public override string Text { get => Checked ? TextOn ?? base.Text : TextOff ?? base.Text; set => base.Text = value; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs?.GetAttributeValue(LayoutInflater.AndroidNs, "src") is string src) Drawable = new ResourceDrawable(src.Substring(src.IndexOf('/') + 1));
        }

        public Drawable Drawable { get; private set; }
        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : Context.Resources.GetDrawable(resId);
        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        int progress;
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // A max that is not a plain integer, such as a resource reference, fails to parse and
            // makes Max 0; Android resolves the reference.
            int.TryParse(attrs?.GetAttributeValue(LayoutInflater.AndroidNs, "max") ?? "100", out var max);
            Max = max;
            Indeterminate = attrs?.GetAttributeValue(LayoutInflater.AndroidNs, "indeterminate") == "true";
        }

        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        public virtual int Progress { get => progress; set => progress = System.Math.Max(0, System.Math.Min(Max, value)); }
        public Android.Content.Res.ColorStateList IndeterminateTintList { get; set; }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public override int Progress
        {
            get => base.Progress;
            // ProgressChanged is raised on each set, even when the value stays the same, while
            // Android tells its listener only of a change.
            set { base.Progress = value; ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(base.Progress)); }
        }
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(int progress) { Progress = progress; }
            public int Progress { get; }
        }
    }

    public class NumberPicker : LinearLayout
    {
        int value;
        string[] displayed;
        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public bool WrapSelectorWheel { get; set; }
        public string[] GetDisplayedValues() => displayed;
        public void SetDisplayedValues(string[] values) => displayed = values;
        public int Value
        {
            get => value;
            set
            {
                var old = this.value;
                // Android's Value setter wraps the value when WrapSelectorWheel is on and never
                // calls the value-change listener; here the value is always clamped and
                // ValueChanged is raised on each change.
                this.value = System.Math.Max(MinValue, System.Math.Min(MaxValue, value));
                if (old != this.value) ValueChanged?.Invoke(this, new ValueChangeEventArgs(this.value));
            }
        }
        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(int newVal) { NewVal = newVal; }
            public int NewVal { get; }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// The weight is dropped, so weighted children are not shared out as on Android.
            /// </summary>
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public void AddRule(LayoutRules verb) { }
        }
    }

    public enum LayoutRules { CenterInParent = 13 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    // Nothing plays: a video started stays at its start.
    public class VideoView : View, MediaController.IMediaPlayerControl
    {
        public VideoView(Context context) : base(context) { }
        public Android.Net.Uri VideoUri { get; private set; }
        public bool IsPlaying { get; private set; }
        public int CurrentPosition { get; private set; }
        public int Duration => 0;
        public void SetVideoURI(Android.Net.Uri uri) => VideoUri = uri;
        public void SetVideoPath(string path) => VideoUri = Android.Net.Uri.Parse(path);
        public void SetMediaController(MediaController controller) { }
        public void Start() => IsPlaying = true;
        public void Pause() => IsPlaying = false;
        public void StopPlayback() => IsPlaying = false;
        public void SeekTo(int msec) => CurrentPosition = msec;
        /// <summary>
        /// Nothing here raises Completion or Prepared.
        /// </summary>
        public event EventHandler Completion;
        public event EventHandler Prepared;
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
        public void SetMediaPlayer(IMediaPlayerControl player) { }
        public interface IMediaPlayerControl : IJavaObject { }
    }

    // Its rows are the adapter's views, made anew on each change of the data.
    public abstract class AdapterView : ViewGroup
    {
        readonly List<View> headers = new List<View>();
        IAdapter adapter;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal IAdapter RawAdapter
        {
            get => adapter;
            set
            {
                (adapter as BaseAdapter)?.Observers.Remove(this);
                adapter = value;
                (adapter as BaseAdapter)?.Observers.Add(this);
                Populate();
            }
        }

        public void AddHeaderView(View v) { headers.Add(v); Populate(); }

        internal void Populate()
        {
            // Every row is made anew with no recycled view, and not only the visible ones as on
            // Android.
            RemoveAllViews();
            foreach (var h in headers) AddView(h);
            if (adapter == null) return;
            for (int i = 0; i < adapter.Count; i++)
                AddView(adapter.GetView(i, null, this));
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>
        /// ItemSelected is raised at once and on every call, even for the same position, while
        /// Android tells its listener later and only of a change.
        /// </summary>
        public void SetSelection(int position) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));

        /// <summary>A tap on row <paramref name="position"/> (headers count as rows, as on Android).</summary>
        internal bool PerformItemClick(int position)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(position));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(int position) : base(position) { }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => RawAdapter = value; }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ISpinnerAdapter Adapter { get => (ISpinnerAdapter)RawAdapter; set => RawAdapter = value; }
    }

    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal readonly List<AdapterView> Observers = new List<AdapterView>();
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual void NotifyDataSetChanged() { foreach (var o in Observers.ToList()) o.Populate(); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }
}
