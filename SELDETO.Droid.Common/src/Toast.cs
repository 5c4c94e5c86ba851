/*
 * Shows a caller-supplied layout as a timed in-app toast. Show fills the layout's direct text and
 * image children, makes it visible and starts a one-shot timer. When the timer fires, or Cancel is
 * called, the layout is hidden on the UI thread and ExitToast is raised. The lock and the running
 * flag let only one expiry per shown toast hide it and raise the event, and a new Show replaces
 * any pending timer.
 */
using System;
using System.Timers;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Timer = System.Timers.Timer;

namespace SELDETO.Droid.Common
{
    public class Toast
    {
        public event EventHandler ExitToast;
        public void Show(Activity activity, ViewGroup toastLayout, int seconds, Drawable image, string text, Color background, Color foreground, bool isTablet)
        {
            _activity = activity;
            _toastLayout = toastLayout;

            ImageView imageView = null;

            TextView textView = null;

            // Only direct children whose exact runtime type is TextView or ImageView are used, so
            // subclasses are skipped. If several match, the last one wins.
            for (var i = 0; i < toastLayout.ChildCount; i++)
            {
                var view = toastLayout.GetChildAt(i);

                if (view.GetType() == typeof(TextView))
                {
                    textView = view as TextView;
                }
                else if (view.GetType() == typeof(ImageView))
                {
                    imageView = view as ImageView;
                }
            }

            toastLayout.SetBackgroundColor(background);
            if (imageView != null && image != null)
            {
                imageView.SetImageDrawable(image);
            }
            // A null text leaves the text view's current content, color and size unchanged.
            // Tablets get 16 dip text and other devices 12 dip.
            if (textView != null && text != null)
            {
                textView.SetTextColor(foreground);
                textView.SetText(text, TextView.BufferType.Normal);
                if (isTablet)
                {
                    textView.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
                }
                else
                {
                    textView.SetTextSize(Android.Util.ComplexUnitType.Dip, 12);
                }
            }
            toastLayout.Visibility = ViewStates.Visible;

            // The old timer's handler is removed before it is disposed, so a late tick from it
            // cannot hide the new toast.
            lock (_timerLock)
            {
                if (_timer != null)
                {
                    _timer.Elapsed -= TimerExpired;
                    _timer.Dispose();
                }

                _isTimerRunning = true;

                // AutoReset false makes Elapsed fire once. Interval is in milliseconds, so seconds
                // = 3 gives 3000. Seconds of 0 or less gives an interval that the timer rejects
                // with an exception.
                _timer = new Timer
                {
                    AutoReset = false,
                    Interval = seconds * 1000
                };

                _timer.Elapsed += TimerExpired;

                _timer.Start();
            }
        }

        private readonly object _timerLock = new object();

        /// <summary>
        /// Timer ticks arrive on a thread-pool thread, hence RunOnUiThread for the view change.
        /// ExitToast is raised on the calling thread, not the UI thread. The sender check accepts
        /// only the current timer or a direct call from Cancel, and _isTimerRunning turns later
        /// calls into no-ops.
        /// </summary>
        private void TimerExpired(object sender, ElapsedEventArgs e)
        {
            lock (_timerLock)
            {
                if (_isTimerRunning && (sender == this || sender == _timer))
                {
                    _timer.Dispose();

                    _activity.RunOnUiThread(() => _toastLayout.Visibility = ViewStates.Gone);

                    ExitToast?.Invoke(this, new EventArgs());

                    _isTimerRunning = false;
                }
            }
        }

        /// <summary>
        /// Show must have run first, because _timer is null before that. Stopping the timer first
        /// keeps it from ticking, and passing this as the sender gets past the sender check in
        /// TimerExpired.
        /// </summary>
        public void Cancel()
        {
            _timer.Stop();
            TimerExpired(this, null);
        }

        private Activity _activity;

        private ViewGroup _toastLayout;

        private Timer _timer;

        private bool _isTimerRunning;
    }
}
