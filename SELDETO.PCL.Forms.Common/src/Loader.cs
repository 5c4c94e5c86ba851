/*
 * Shows a loading overlay on a page by wrapping its current content in a new grid. The grid also
 * holds a semi-transparent layer with a running spinner. Hide undoes this by putting the wrapper's
 * first child back as the page content. A static set shared by all pages records the ids of
 * wrapper grids, so Show does nothing on an already wrapped page and Hide only unwraps grids
 * created here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELDETO.PCL.Forms.Common;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common
{
    class Loader
    {
        static readonly HashSet<Guid> _gridIds = new HashSet<Guid>();

        public static void Show(ContentPage page)
        {
            var prevContent = page.Content;
            // Assumes page.Content is not null; a wrapper grid already present means the overlay
            // is showing.
            if (_gridIds.Contains(prevContent.Id))
                return;

            var grid = new Grid();
            _gridIds.Add(grid.Id);
            // The original content is added first so that Hide can get it back with
            // Children.First(). The overlay, added later, draws on top of it.
            grid.Children.Add(prevContent);

            var loadingGrid = new Grid
            {
                BackgroundColor = StyleGuide.Colors.OverlayBlack,
                Padding = 50,
                RowDefinitions = {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                }
            };

            var loader = new ActivityIndicator
            {
                IsEnabled = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsRunning = true
            };

            // Row 1 is the Auto row between two star rows, so the spinner sits vertically centred.
            loadingGrid.Children.Add(loader, 0, 1);
            grid.Children.Add(loadingGrid);

            page.Content = grid;
        }

        public static void Hide(ContentPage page)
        {
            var content = page.Content;
            // Remove returns false for content that is not a tracked wrapper, and such content is
            // left in place.
            if (_gridIds.Remove(content.Id))
                page.Content = ((Grid)content).Children.First();
        }
    }
}
