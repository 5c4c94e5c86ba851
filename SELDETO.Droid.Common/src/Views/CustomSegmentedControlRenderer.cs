/*
 * Renders the shared two-segment control as a horizontal LinearLayout holding two ToggleButtons of
 * equal width, for SelectedIndex 0 and 1. A tap writes SelectedIndex into the element and recolors
 * both buttons. A SelectedIndexChanged event from the element sets both Checked states and
 * recolors through UpdateTintColor. The selected button is tinted with the element's Color and
 * gets white text, the other is tinted white with black text, and the layout background also takes
 * the element's Color.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using SELDETO.PCL.Forms.Common.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ToggleButton = Android.Widget.ToggleButton;

[assembly: ExportRenderer(typeof(CustomSegmentedControl), typeof(SELDETO.Droid.Common.Views.CustomSegmentedControlRenderer))]

namespace SELDETO.Droid.Common.Views
{
    public class CustomSegmentedControlRenderer : ViewRenderer<CustomSegmentedControl, LinearLayout>
    {
        private ToggleButton _toggleButton30;
        private ToggleButton _toggleButton15;
        private LinearLayout _linearLayout;

        public CustomSegmentedControlRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The native layout is built and the click handlers are hooked only when there is no old
        /// element. Later element changes only move the SelectedIndexChanged subscription from the
        /// old element to the new one.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<CustomSegmentedControl> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                CreateSegmentedControl();
                _toggleButton30.Click += OnToggleButton30Clicked;
                _toggleButton15.Click += OnToggleButton15Clicked;
            }

            if (e.OldElement != null)
            {
                e.OldElement.SelectedIndexChanged -= HandleElementValueChanged;
            }
            if (e.NewElement != null)
            {
                e.NewElement.SelectedIndexChanged += HandleElementValueChanged;
            }

            UpdateSegments();
            // Index 0 checks the 15 button. Any non-zero index checks the 30 button, because
            // Convert.ToBoolean of an int is true for every non-zero value.
            _toggleButton15.Checked = !Convert.ToBoolean(Element.SelectedIndex);
            _toggleButton30.Checked = Convert.ToBoolean(Element.SelectedIndex);
            UpdateTintColor();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            //Hack: Fix for Android rotation layout not being updated
            var width = this.Element.WidthRequest;

            // Only color and font changes are handled here. Other property changes, including
            // Items, leave the button texts as they are.
            if (e.PropertyName == CustomSegmentedControl.ColorProperty.PropertyName)
            {
                UpdateTintColor();
            }

            if(e.PropertyName == CustomSegmentedControl.FontProperty.PropertyName)
            {
                UpdateFont();
            }
        }

        /// <summary>
        /// Writes index 1 to the element, then paints this button as selected and the other as
        /// unselected.
        /// </summary>
        private void OnToggleButton30Clicked(object sender, EventArgs e)
        {
            Element.SelectedIndex = 1;
            SetToggleButtonStateAppearance(_toggleButton30, true);
            SetToggleButtonStateAppearance(_toggleButton15, false);
        }

        private void OnToggleButton15Clicked(object sender, EventArgs e)
        {
            Element.SelectedIndex = 0;
            SetToggleButtonStateAppearance(_toggleButton15, true);
            SetToggleButtonStateAppearance(_toggleButton30, false);
        }

        private void HandleElementValueChanged(object sender, EventArgs e)
        {
            _toggleButton15.Checked = !Convert.ToBoolean(Element.SelectedIndex);
            _toggleButton30.Checked = Convert.ToBoolean(Element.SelectedIndex);
            UpdateTintColor();
        }

        /// <summary>
        /// SetColorFilter with SrcAtop tints the button's existing background drawable rather than
        /// replacing it. This keeps the drawable's shape while changing its color.
        /// </summary>
        private void SetToggleButtonStateAppearance(ToggleButton toggleButton, bool isSelected)
        {
            if (isSelected)
            {
                toggleButton.Background.SetColorFilter(Element.Color.ToAndroid(), Android.Graphics.PorterDuff.Mode.SrcAtop);
                toggleButton.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.White));
            }
            else
            {
                toggleButton.Background.SetColorFilter(Android.Graphics.Color.White, Android.Graphics.PorterDuff.Mode.SrcAtop);
                toggleButton.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Black));
            }
        }

        /// <summary>
        /// Detaches the button click handlers and the element's SelectedIndexChanged handler, so
        /// neither side keeps calling into a disposed renderer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _toggleButton15.Click -= OnToggleButton15Clicked;
                _toggleButton30.Click -= OnToggleButton30Clicked;
                Element.SelectedIndexChanged -= HandleElementValueChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each button gets weight 0.5, so the two share the layout width equally. The 15 button is
        /// added first and sits in the leading position.
        /// </summary>
        private void CreateSegmentedControl()
        {
            _toggleButton30 = new ToggleButton(Context);
            _toggleButton15 = new ToggleButton(Context);
            _linearLayout = new LinearLayout(Context) {Orientation = Orientation.Horizontal};
            _toggleButton15.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 0.5f);
            _toggleButton30.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 0.5f);
            _linearLayout.AddView(_toggleButton15);
            _linearLayout.AddView(_toggleButton30);


            SetNativeControl(_linearLayout);
        }

        /// <summary>
        /// Uses Items[0] and Items[1] for both the on and off text, so a label does not change with
        /// the checked state. Items needs at least two entries, or the indexer fails.
        /// </summary>
        private void UpdateSegments()
        {
            _toggleButton15.TextOn = Element.Items[0];
            _toggleButton15.TextOff = Element.Items[0];
            _toggleButton30.TextOn = Element.Items[1];
            _toggleButton30.TextOff = Element.Items[1];

            //Center text inside toggle button
            _toggleButton15.SetPadding(0, 0, 0, 0);
            _toggleButton30.SetPadding(0, 0, 0, 0);
        }

        /// <summary>
        /// Font.Default leaves the native text size untouched. Any other font sets only the size on
        /// both buttons; other font attributes are not applied.
        /// </summary>
        private void UpdateFont()
        {
            if (Element.Font == Font.Default)
            {
                return;
            }
            _toggleButton15.TextSize = (float)Element.Font.FontSize;
            _toggleButton30.TextSize = (float)Element.Font.FontSize;
        }

        /// <summary>
        /// Repaints both buttons from their current Checked values, so it must run after Checked is
        /// set. OnElementChanged and HandleElementValueChanged both call it in that order.
        /// </summary>
        private void UpdateTintColor()
        {
            _linearLayout.SetBackgroundColor(Element.Color.ToAndroid());
            SetToggleButtonStateAppearance(_toggleButton15, _toggleButton15.Checked);
            SetToggleButtonStateAppearance(_toggleButton30, _toggleButton30.Checked);
        }
    }
}
