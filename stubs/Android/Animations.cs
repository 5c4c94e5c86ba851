// Stand-in for the Android host: view animations (Android.Views.Animations) and animators (Android.Animation).
// Nothing moves: an animation started on a view, after its offset and duration on the UI thread's clock,
// leaves its end value (alpha, if it fills after) and raises AnimationEnd; an infinite one never ends.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Views.Animations
{
    public enum Dimension { RelativeToSelf = 1 }

    public interface IInterpolator : Android.Runtime.IJavaObject { }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }

    public class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;
        int run;

        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public bool FillAfter { get; set; }
        public int RepeatCount { get; set; }
        public IInterpolator Interpolator { get; set; }

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        public void SetInterpolator(Context context, int resID) => Interpolator = new LinearInterpolator();
        internal void Cancel() => run++;

        internal virtual void Run(View view)
        {
            var current = ++run;
            if (RepeatCount == Infinite)
                return;
            new Handler(Looper.MainLooper).PostDelayed(() =>
            {
                if (current != run) return;
                if (FillAfter) Finish(view);
                AnimationEnd?.Invoke(this, new AnimationEndEventArgs());
            }, StartOffset + Duration * (RepeatCount + 1));
        }

        internal virtual void Finish(View view) { }

        public class AnimationEndEventArgs : EventArgs { }
    }

    public class AlphaAnimation : Animation
    {
        readonly float to;
        public AlphaAnimation(float fromAlpha, float toAlpha) { to = toAlpha; }
        internal override void Finish(View view) => view.Alpha = to;
    }

    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees) { }
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { }
    }

    public class AnimationSet : Animation
    {
        readonly List<Animation> animations = new List<Animation>();
        public AnimationSet(bool shareInterpolator) { }
        public void AddAnimation(Animation a) => animations.Add(a);
        internal override void Finish(View view) { foreach (var a in animations) a.Finish(view); }
    }

    public static class AnimationUtils
    {
        // An animation resource of the app, by id only; its XML is not read.
        public static Animation LoadAnimation(Context context, int id) { context.Resources.NameOf(id); return new Animation { Duration = 300, FillAfter = true }; }
    }
}

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object { }

    // An animator resource of the app, by id only; its XML is not read, so starting it changes nothing.
    public sealed class AnimatorSet : Animator
    {
        public void SetTarget(Java.Lang.Object target) { }
        public void Start() { }
    }

    public static class AnimatorInflater
    {
        public static Animator LoadAnimator(Context context, int id) { context.Resources.NameOf(id); return new AnimatorSet(); }
    }
}
