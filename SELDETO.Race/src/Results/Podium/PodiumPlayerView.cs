/*
 * Shows a celebratory animation of player images for one podium place, built in code inside a
 * Grid. SetPlayers stores the players. StartAnimation reduces them to their distinct image names
 * and picks one of three variants: a single spinning image, two images swinging past each other,
 * or six images flying up in a staggered burst. The chosen variant runs after a short delay on the
 * main thread, adds its Image children to the grid and commits Xamarin.Forms animations owned by
 * this view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.Accessibility;
using Xamarin.Forms;

namespace SELDETO.Race.Results.Podium
{
    public class PodiumPlayerView : Grid
    {
        /// <summary>
        /// Players for this place as given to SetPlayers; StartAnimation does nothing while this is
        /// null.
        /// </summary>
        private IList<RacePlayer> _players;
        /// <summary>
        /// Guard so the animation starts at most once per view.
        /// </summary>
        private bool _animating = false;

        public void SetPlayers(IList<RacePlayer> players)
        {
            _players = players;
        }

        public void StartAnimation()
        {
            // The flag is set below and nothing in this class clears it, so later calls return
            // here.
            if (_animating)
            {
                return;
            }
            
            if (_players == null)
            {
                return;
            }

            _animating = true;

            // Tied players that map to the same image name count once, so two players with one
            // shared image take the single-image variant.
            var imageNames = _players.Select(RaceColors.GetImageName).Distinct().ToList();
            
            if (!imageNames.Any())
                return;

            // After Distinct, every name equals the first only when exactly one distinct name
            // remains.
            if (imageNames.All(x => x.Equals(imageNames.First())))
            {
                // Single player winner / second place / third place
                DelayedStart(() => StartOnePlayerAnimation(imageNames.First()));
                return;
            }

            if (imageNames.Count == 2)
            {
                // Two player winners / second place / third place
                DelayedStart(() => StartTwoPlayersAnimation(imageNames[0], imageNames[1]));
                return;
            }

            // Many
            DelayedStart(() => StartMultiplePlayersAnimation(imageNames));
        }

        /// <summary>
        /// This method delays start 200ms
        /// This will trigger XF layout update and animations will play properly on layout (and translation) properties
        /// </summary>
        /// <param name="animation"></param>
        private static void DelayedStart(Action animation)
        {
            // The wait runs off the UI thread, and the callback is marshalled back because the
            // variants add children and set view properties; a null action does nothing.
            Task.Run(async () =>
            {
                await Task.Delay(200);
                Device.BeginInvokeOnMainThread(() => animation?.Invoke());
            });
        }

        private void StartOnePlayerAnimation(string imageName)
        {
            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = imageName
            };
            AutomationProperties.SetIsInAccessibleTree(image, false);

            Children.Add(image);

            // Rotation runs from 950 degrees down to 0 over 6000 ms, with a frame every 16 ms and
            // no easing, so the image ends upright.
            var animation = new Animation((x) =>
            {
                image.Rotation = x;
            }, 950, 0);
            
            animation.Commit(this, "animations", length:6000, easing:null, rate:16);
        }

        private void StartTwoPlayersAnimation(string imageNameA, string imageNameB)
        {
            var imageA = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = imageNameA,
                Scale = 0.8
            };
            AutomationProperties.SetIsInAccessibleTree(imageA, false);
            
            var imageB = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = imageNameB,
                Scale = 0.8
            };
            AutomationProperties.SetIsInAccessibleTree(imageB, false);
            
            Children.Add(imageA);
            Children.Add(imageB);

            // Width is read only after the delay, so it reflects the laid-out grid; the two images
            // start one full width off opposite sides.
            double offset = Width;

            imageA.TranslationX = -offset;
            imageB.TranslationX = offset;

            // Each step starts the next from its finished callback, so image A makes six
            // one-second moves (right, left, right, left, right, left) while image B mirrors it in
            // parallel.
            LeftToRight(imageA, offset, () =>
            {
                RightToLeft(imageA, offset, () =>
                {
                    LeftToRight(imageA, offset, () =>
                    {
                        RightToLeft(imageA, offset, () =>
                        {
                            LeftToRight(imageA, offset, () =>
                            {
                                RightToLeft(imageA, offset);
                            });
                        });
                    });
                });
            });

            RightToLeft(imageB, offset, () => 
            {
                LeftToRight(imageB, offset, () =>
                {
                    RightToLeft(imageB, offset, () =>
                    {
                        LeftToRight(imageB, offset, () =>
                        {
                            RightToLeft(imageB, offset, () =>
                            {
                                LeftToRight(imageB, offset);
                            });
                        });
                    });
                });
            });
        }

        /// <summary>
        /// Moves the image to +offset with CubicInOut over one second while its scale rises by 0.2
        /// and returns; start values are read when the method runs, so a chained step starts where
        /// the previous one ended, e.g. scale 0.8 to 1.0 and back to 0.8.
        /// </summary>
        private void LeftToRight(Image image, double offset, Action next = null)
        {
            var animation = new Animation();

            animation.Add(0.0, 1.0, new Animation(x =>
            {
                image.TranslationX = x;
            }, image.TranslationX, offset, Easing.CubicInOut));
            animation.Add(0, 0.5, new Animation(x =>
            {
                image.Scale = x;
            }, image.Scale, image.Scale + 0.2));
            animation.Add(0.5, 1.0, new Animation(x =>
            {
                image.Scale = x;
            }, image.Scale + 0.2, image.Scale));

            animation.Commit(this, nameof(LeftToRight), length: 1000, rate: 16, easing: null, 
                finished: (d, b) => next?.Invoke());
        }
        
        private void RightToLeft(Image image, double offset, Action next = null)
        {
            // Moving the image to the back of the grid's children draws the leftward-moving image
            // behind the other one.
            LowerChild(image);

            var animation = new Animation();
            // Leftward moves stop at half the offset, and the scale dips by 0.2 instead, e.g. 0.8
            // to 0.6 and back to 0.8.
            animation.Add(0.0, 1.0, new Animation(x =>
            {
                image.TranslationX = x;
            }, image.TranslationX, -offset / 2, Easing.CubicInOut));
            animation.Add(0, 0.5, new Animation(x =>
            {
                image.Scale = x;
            }, image.Scale, image.Scale - 0.2));
            animation.Add(0.5, 1.0, new Animation(x =>
            {
                image.Scale = x;
            }, image.Scale - 0.2, image.Scale));
            animation.Commit(this, nameof(RightToLeft), length: 1000, rate: 16, easing: null, 
                finished: (d, b) => next?.Invoke());
        }

        private void StartMultiplePlayersAnimation(IList<string> imageNames)
        {
            // Six images are always shown, whatever the number of names; with three names the
            // indices 0 to 5 use names 0, 1, 2, 0, 1, 2.
            const int playerCount = 6;

            var animation = new Animation();

            for (var i = 0; i < playerCount; i++)
            {
                // Cycle through images of players that won / took second / took third
                var imageName = imageNames[i % imageNames.Count];

                // Each image starts invisible at scale 0, bottom-aligned and 15 units below its
                // slot.
                var image = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End,
                    Scale = 0,
                    Source = imageName,
                    TranslationY = 15
                };
                AutomationProperties.SetIsInAccessibleTree(image, false);

                // Stagger animations start times
                double startTime = i * 0.16;
                // Start times are fractions of the 6000 ms parent animation, so images start every
                // 960 ms; i = 5 starts at 0.8.
                if (startTime < 0) startTime = 0;

                // Animations last 1.2 of the 6 seconds
                double endTime = startTime + 1.2 / 6;
                // Each image's slot spans 0.2 of the parent, i.e. 1.2 s; for i = 5 it ends at
                // exactly 1.0.
                if (endTime > 1) endTime = 1;

                // Alternate animation direction
                int xShift = 80;
                var rotation = 600;
                // Even indices drift 80 units left with negative rotation, and odd ones drift
                // right with positive rotation, so neighbours fan out in opposite directions.
                if (i % 2 == 0)
                {
                    xShift = -xShift;
                    rotation = -rotation;
                }

                var innerAnimation = new Animation();
                // Inside its slot, the image grows to full size during the first 40 % with a
                // CubicOut ease.
                innerAnimation.Add(0, 0.4, new Animation(x =>
                {
                    image.Scale = x;
                }, image.Scale, 1, Easing.CubicOut));
                // Over the whole slot, the image rises 100 units, from 15 to -85.
                innerAnimation.Add(0, 1.0, new Animation(x =>
                {
                    image.TranslationY = x;
                }, image.TranslationY, image.TranslationY - 100));
                innerAnimation.Add(0, 1, new Animation(x =>
                {
                    image.TranslationX = x;
                }, image.TranslationX, image.TranslationX + xShift, Easing.CubicIn));
                innerAnimation.Add(0, 1.0, new Animation(x =>
                {
                    image.Rotation = x;
                }, image.Rotation, image.Rotation + rotation));
                // The image fades from opaque to transparent in the last 10 % of its slot.
                innerAnimation.Add(0.9, 1.0, new Animation(x =>
                {
                    image.Opacity = x;
                }, 1, 0));

                // The child timeline is nested into the parent window between startTime and
                // endTime.
                animation.Add(startTime, endTime, innerAnimation);

                Children.Add(image);
            }

            // A single commit drives all six images, each within its own window.
            animation.Commit(this, "animations", length:6000, easing:null, rate:16);
        }
    }
}
