/*
 * A row of segments, one per item, of which one is selected. Each platform's renderer draws it and
 * sets SelectedIndex when the user picks a segment.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Settings
{
    /// <summary>
    /// Keeps only state; no drawing or touch handling happens here.
    /// </summary>
    public class CustomSegmentedControl : View
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(CustomSegmentedControl), Color.Default);

        public static readonly BindableProperty FontProperty =
            BindableProperty.Create(nameof(Font), typeof(Font), typeof(CustomSegmentedControl), Font.Default);

        /// <summary>
        /// A plain field rather than a bindable property, so SelectedIndex cannot be a binding
        /// target; it starts at 0.
        /// </summary>
        private int _selectedIndex;

        public event EventHandler SelectedIndexChanged;

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Font Font
        {
            get => (Font)GetValue(FontProperty);
            set => SetValue(FontProperty, value);
        }

        /// <summary>
        /// A List without change notification, fixed instance, so fill it before the renderer reads
        /// it.
        /// </summary>
        public IList<string> Items { get; } = new List<string>();

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                // Setting the current index again raises nothing, so re-picking the selected
                // segment fires no event.
                if (_selectedIndex == value)
                    return;

                _selectedIndex = value;
                // Raised after the field changes, so handlers read the new SelectedIndex.
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
