/*
 * Raises the shared PodiumScrollView's UserScrolledEvent whenever the native scroll view gets a
 * touch, then passes the touch on for normal scrolling.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using SELDETO.Race;
using SELDETO.Race.Droid;
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(PodiumScrollView), typeof(PodiumScrollViewRenderer))]

namespace SELDETO.Race.Droid
{
	public class PodiumScrollViewRenderer : ScrollViewRenderer
	{
		public PodiumScrollViewRenderer(Context context) : base(context)
		{

		}

		public override bool OnTouchEvent(MotionEvent ev)
		{
			// With no attached element there is no one to notify. Any touch fires the event, not
			// only a drag, and the sender is this renderer, not the element.
			if (Element == null) return base.OnTouchEvent(ev);
			((PodiumScrollView) Element).UserScrolledEvent?.Invoke(this, new EventArgs());

			return base.OnTouchEvent(ev);
		}
	}
}
