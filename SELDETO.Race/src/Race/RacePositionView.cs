/*
 * Shows a player's position number in a coloured circle and keeps the circle's grid cell square.
 */
using System;
using Xamarin.Forms;

namespace SELDETO.Race.Race
{
    public partial class RacePositionView : ContentView
    {
        /// <summary>
        /// Exists only for the designer; at run time it throws.
        /// </summary>
        public RacePositionView() : this(1, Color.Red)
        {
            if (!DesignMode.IsDesignModeEnabled)
                throw new InvalidOperationException("This constructor should only be used in design mode");
        }

        public RacePositionView(int position, Color color)
        {
            InitializeComponent();

            UpdatePosition(position);
            Circle.BackgroundColor = color;
        }

        public void UpdatePosition(int position)
        {
            Position.Text = $"{position}";
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Layout can run before the named elements exist, so sizing waits for them.
            if (Column == null ||
                Row == null ||
                Circle == null)
            {
                return;
            }

            // Sizes below 20 count as not yet laid out.
            if (Circle.Width < 20 ||
                Circle.Height < 20)
            {
                return;
            }

            // Uses the smaller side for both the column and the row, so a 40 by 30 circle gives a
            // 30 by 30 cell.
            var size = Circle.Width < Circle.Height ? Circle.Width : Circle.Height;
            Column.Width = new GridLength(size);
            Row.Height = new GridLength(size);
        }
    }
}
