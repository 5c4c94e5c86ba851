/*
 * Builds a confetti burst inside a Grid. The constructor adds 100 shapes above the grid's top
 * edge: every fifth one is a star image near the horizontal centre, and the others are randomly
 * chosen boxes. Emit then moves each tagged child to a random x just past the bottom, rotating it
 * and fading it out over two seconds. The bottom target is fixed when the object is built, but the
 * random picks read the grid's size each time. So the grid must already be laid out.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SELDETO.Race.Droid
{
	public class Confetti
	{
		readonly Random _random;
		readonly List<Color> _allowedColors = new List<Color>();
		/// <summary>
		/// Twenty units below the grid's height, so shapes end up past the bottom edge.
		/// </summary>
		readonly double _bottomPoint;
		const int ShapeCount = 100;
		readonly Grid _grid;

		public Confetti (Grid grid)
		{
			_random = new Random();
			_allowedColors.Add (Color.FromHex ("#E57200"));
			_allowedColors.Add (Color.FromHex ("#FFEC00"));
			_allowedColors.Add (Color.FromHex ("#FF2EAF"));
			_allowedColors.Add (Color.FromHex ("#00A949"));
			_allowedColors.Add (Color.FromHex ("#1995E1"));
			_allowedColors.Add (Color.FromHex ("#F9001E"));
			_bottomPoint = grid.Height + 20;
			_grid = grid;
			AddShapes ();
		}

		// Default case is a Square
		void AddShapes()
		{
			for (var i = 0; i < ShapeCount; i++) {
				View item;
				// i values 0, 5, …, 95 pass this test, so 20 of the 100 shapes are stars.
				if (i % 5 == 0) {
					item = GetImage();
				} else {
					// Next(1, 4) returns 1, 2 or 3, so the default branch handles 3, and circles,
					// rectangles and squares are equally likely.
					switch (_random.Next (1, 4)) {
					case 1:
						item = GetCircle ();
						break;
					case 2:
						item = GetRect ();
						break;
					default:
						item = GetSquare ();
						break;
					}
				}

				_grid.Children.Add (item);
			}
		}

		public async Task Emit ()
		{
			foreach (var child in _grid.Children) {
				// Only children tagged by the shape builders are animated; other grid children
				// keep their place.
				if (child.ClassId != "ConfettiElement")
					continue;
				child.StyleId = "Animating";
				Animate (child, GetRandomX (), _bottomPoint, 0d);
				// Yields between elements, so the animations start one after another instead of
				// all in the same instant.
				await Task.Delay (1);
			}
		}

		void Animate (VisualElement element, double x, double y, double fadeValue = 1d)
		{
			// None of the three animations is awaited, so they run in parallel for 2000 ms.
			element.TranslateTo (x, y, 2000);
			element.RotateTo (GetRandomAngle (), 2000);
			element.FadeTo (fadeValue, 2000,  Easing.CubicIn);
		}
		
		View GetImage()
		{
			var shape = new Image 
			{
				Source = "star.png",
				HeightRequest = 15,
				WidthRequest = 15,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				TranslationY = GetRandomY(),
				TranslationX = GetCentralRandomX(),
				ClassId = "ConfettiElement"
			};

			return shape;
		}

		View GetCircle()
		{
			// The corner radius is ShapeCount (100), far beyond the 10-unit size; that large
			// radius is the only thing that sets circles apart from squares.
			return GetView(10, 10, ShapeCount);
		}

		View GetSquare()
		{
			return GetView(10, 10, 0);
		}

		View GetRect()
		{
			return GetView(5, 15, 0);
		}

		View GetView(double height, double width, int cornerRadius)
		{
			var shape = new BoxView 
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				TranslationY = GetRandomY(),
				TranslationX = GetRandomX(),
				BackgroundColor = GetRandomColor(),
				HeightRequest = height,
				WidthRequest = width,
				Scale = GetRandomScale(),
				CornerRadius = cornerRadius,
				ClassId = "ConfettiElement"
			};

			return shape;
		}

		double GetRandomAngle()
		{
			// Next's upper bound is exclusive, which gives whole degrees from -720 to 719.
			return _random.Next(-720, 720);
		}

		double GetRandomX()
		{
			return RandomDouble(0, _grid.Width);
		}

		double GetRandomY()
		{
			var gridHeight = -_grid.Height;
			// For a grid 600 high, the start falls between -620 and -15, above the top edge.
			return RandomDouble(gridHeight - 20, -15);
		}

		Color GetRandomColor()
		{
			return _allowedColors[_random.Next(_allowedColors.Count)];
		}

		double GetRandomScale()
		{
			return RandomDouble(0.75, 1.5);
		}

		double GetCentralRandomX()
		{
			// A 20-unit band around the centre. For a width of 400, x falls between 190 and 210.
			return RandomDouble(_grid.Width / 2 - (10), _grid.Width / 2 + 10);
		}

		double RandomDouble(double min, double max)
		{
			// Maps NextDouble's [0, 1) onto [min, max). For example, 0.5 in the scale range
			// 0.75–1.5 gives 1.125.
			return _random.NextDouble() * (max - min) + min;
		}
	}
}
