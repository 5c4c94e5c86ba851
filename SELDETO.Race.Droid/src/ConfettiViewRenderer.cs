/*
 * Gives the shared confetti view an Animate callback that builds a Confetti burst in the view's
 * parent and starts it.
 */
using Android.Content;
using Android.Runtime;
using SELDETO.Race;
using SELDETO.Race.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ConfettiFormsView), typeof(ConfettiViewRenderer))]

namespace SELDETO.Race.Droid
{
	public class ConfettiViewRenderer : VisualElementRenderer<ConfettiFormsView>
	{
		public ConfettiViewRenderer(Context context) : base(context)
		{
		}

		bool _added;


		protected override void OnElementChanged(ElementChangedEventArgs<ConfettiFormsView> e)
		{
			base.OnElementChanged(e);
			var newView = e.NewElement;
			if (newView == null) return;
			// The flag makes sure the callback is assigned once per renderer.
			if (_added) return;
			_added = true;
			// Each call adds a fresh set of shapes to the parent. The parent must be a Grid, or
			// the cast throws.
			newView.Animate = () => {
				var confetti = new Confetti((Grid)newView.Parent);
				confetti.Emit();
			};
		}
	}
}
