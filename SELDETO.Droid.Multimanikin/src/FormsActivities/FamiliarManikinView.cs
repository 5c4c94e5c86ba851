/*
 * Xamarin.Forms page shown before a race. It lists each connected race-capable manikin as a
 * coloured icon with its name in a three-column grid, and an icon bounces when its manikin reports
 * a compression wave deeper than 5. On appearing it subscribes again to the adapter's disconnect
 * event and rebuilds the players. Each player gets a session helper that starts updates and
 * auto-starts a session, and a callback helper that raises wave events. A help icon swaps the grid
 * for race tips, and leaving detaches the disconnect handler and stops the players' helpers.
 */
using Android.App;
using Android.Content.Res;
using Android.OS;
using Zalrevel.Droid.BLE;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;
using SELDETO.PCL.Extensions;
using SELDETO.PCL.Helpers;
using SELDETO.Race;
using SELDETOTranslation.AppResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Adapter = SELDETO.Droid.Bluetooth.LE.Adapter;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    public class FamiliarManikinView : ContentPage
    {
        /// <summary>
        /// True while the help grid is on screen and false while the player grid is. The help
        /// icon's tap handler flips it.
        /// </summary>
        bool ambulance = false;
        StackLayout belowiew;
        Label topText;
        AndroidApplication _mainActivity;
        Grid _grid;
        /// <summary>
        /// Rebuilt on each OnAppearing and released through Dispose when the page disappears.
        /// </summary>
        Players _players;

        public Func<RacePlayer, bool> AddPlayer { get; set; }

        public FamiliarManikinView(AndroidApplication androidApplication)
        {
            BackgroundColor = Color.FromHex("#384456");
            _mainActivity = androidApplication;
            // The content is built before the disconnect subscription, so _grid already exists
            // when ArrangePlayerUI is reached.
            Content = GetContentLayout();
            ((BaseAdapter)Adapter.Current).DeviceDisconnected += DeviceDisconnected;
        }

        /// <summary>
        /// Removes the manikin from the application's list first, so the count check sees only the
        /// devices left. When none remain, an alert is shown, then the players are disposed and the
        /// app goes home. The player's icon is removed in every case, on the main thread because
        /// that step updates views.
        /// </summary>
        void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            _mainActivity.RemoveDisconnectedManikin(e.Device.ID);
            if (_mainActivity.ConnectedDeviceCollections.Count < 1)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", Localization.AllManikinsDisconnected, Localization.Ok);
                    Dispose();
                    _mainActivity.GoToHome();
                });
            }
            Device.BeginInvokeOnMainThread(async () =>
            {
                DeviceDisconnected(e.Device.ID.ToString());
            });
        }

        /// <summary>
        /// Drops the player by its ID string and redraws the grid, so the remaining icons close the
        /// gap.
        /// </summary>
        void DeviceDisconnected(string deviceId)
        {
            _players.Remove(deviceId, true);
            ArrangePlayerUI();
        }

        /// <summary>
        /// Places icons left to right in columns 1 to 3 and wraps to the next row after column 3.
        /// Columns 0 and 4 are the narrow outer columns from GetContentGrid. For example, five
        /// players land at (1,0), (2,0), (3,0), (1,1) and (2,1).
        /// </summary>
        void ArrangePlayerUI()
        {
            int column = 1;
            int row = 0;
            _grid.Children.Clear();
            foreach (var item in _players.players)
            {
                _grid.Children.Add(item.stackLayout, column, row);
                if (column == 3)
                {
                    column = 1;
                    row = row + 1;
                }
                else
                {
                    column = column + 1;
                }
            }
        }

        /// <summary>
        /// Only devices with SupportsRaceMode set are used, sorted by manufacturer device name, so
        /// the grid order follows the device names.
        /// </summary>
        async Task AccessConnectedDevice()
        {
            var connectedDevices = new List<DeviceCollection>();
            connectedDevices.AddRange(
                _mainActivity.DeviceCollectionList().Where(x => x.SupportsRaceMode == true)
                .OrderBy(x => x.Device.ManufacturerData.DeviceName)
                .ToList()
                );
            // A new Players set replaces the previous one on every appearance. OnDisappearing
            // disposes the earlier set.
            _players = new Players();

            foreach (var device in connectedDevices)
            {
                var racePlayer = new RacePlayer(
                    device.Device.ID.ToString(),
                    device.Device.ManufacturerData.DeviceName,
                    device.Device.DisplayName,
                    device.Device.ManufacturerData.GetShortName());

                _players.Add(racePlayer.DeviceId, racePlayer);
            }
            int column = 1;
            int row = 0;
            _grid.Children.Clear();
            // Every player's view is in the grid before the first manikin is set up.
            var configurations = new List<Func<Task>>();
            // Setup work is collected as delegates here and awaited one by one after the loop.
            // Devices are therefore configured in sequence, only after every icon is already in
            // the grid.
            foreach (var player in _players.players)
            {
                var raceplayer = player.racePlayer;
                var stackview = GetStackView();

                var ambulanceImage = new Image();
                ambulanceImage.Source = RaceColors.GetImageName(raceplayer);

                stackview.Children.Add(ambulanceImage);
                stackview.Children.Add(GetLabelView(raceplayer.Name));
                player.stackLayout = stackview;

                _grid.Children.Add(stackview, column, row);
                if (column == 3)
                {
                    column = 1;
                    row = row + 1;
                }
                else
                {
                    column = column + 1;
                }
                // The lambda captures this iteration's raceplayer, ambulanceImage and player,
                // which are declared inside the loop, so each delegate configures its own device.
                configurations.Add(() => ConfigureDevicesForAnimation(raceplayer, ambulanceImage, player));
            }
            foreach (var configure in configurations)
            {
                await configure();
            }
        }

        /// <summary>
        /// Finds the connected device from the player's ID, which must parse as a Guid. If starting
        /// updates or auto-starting the session fails, the error is only written to the console, so
        /// the wave callback is attached even when the session did not start.
        /// </summary>
        async Task ConfigureDevicesForAnimation(RacePlayer raceplayer, Image ambulanceImage, Player player)
        {
            var guid = Guid.Parse(raceplayer.DeviceId);
            var device = _mainActivity.ConnectedDeviceFromID(guid);

            SessionHelper sessionHelper = new SessionHelper();
            // Stored on the player before any await, so the player's Dispose can stop and clean it
            // up even if a later step throws.
            player.sessionHelper = sessionHelper;
            sessionHelper.InitializeCharacteristics(device.Characteristics);
            // set Manikin to run data
            try
            {
                await sessionHelper.SessionControl.StartUpdatesAsync();
                await sessionHelper.CompressionWave.StartUpdatesAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine($"{e.Message}");
            }
            try
            {
                var seldeToDevice = new SeldetoDevice(device.Device);
                // The session type comes from the application's current SessionEvent and is
                // converted for this device by GetDeviceSessionType.
                await sessionHelper.AutoStartAsync(seldeToDevice.GetDeviceSessionType(_mainActivity.SessionEvent.SessionType), device.Device.ManufacturerData.DeviceType);

            }
            catch (Exception e)
            {
                Console.WriteLine($"{e.Message}");
            }
            var emitter = new DroidCharacteristicEventEmitter(device.Device, Adapter.Current);
            SeldetoCallbackHelper callbackHelper = new SeldetoCallbackHelper(emitter, device.Device);
            callbackHelper.CompressionWaveUpdated += (s, e) =>
            {
                // Only waves deeper than 5 trigger a bounce. DoAnimation is started without being
                // awaited, so a new wave can start another bounce while one is still running.
                var depth = ByteParser.CompressionWave.GetWaveDepth(e.Characteristic.Value);
                if (depth > 5)
                {
                    DoAnimation(ambulanceImage);
                }
            };
            player.callbackHelper = callbackHelper;
        }


        /// <summary>
        /// Scales the icon up to 1.5 and back to 1, 250 ms each way, for a 500 ms bounce. A null
        /// image is ignored.
        /// </summary>
        async Task DoAnimation(Image player)
        {
            if (player == null)
            {
                return;
            }
            await player.ScaleTo(1.5, 250, Easing.BounceOut);
            await player.ScaleTo(1, 250, Easing.BounceOut);
        }

        /// <summary>
        /// Builds the whole page once. It creates a help grid of six tip cards in rows 0 and 2
        /// across columns 1 to 3, the empty player grid, a scrolling area with the title, and a
        /// bottom bar with the home, help and race buttons, all layered over a full-size background
        /// image.
        /// </summary>
        AbsoluteLayout GetContentLayout()
        {
            var helpGrid = GetContentGrid();
            helpGrid.Margin = new Thickness(30, 0, 0, 30);

            var stack0 = GetStackView();
            stack0.Children.Add(GetImageView("rate.png"));
            var label0 = GetLabelView(Localization.Rate);
            label0.FontAttributes = FontAttributes.Bold;
            stack0.Children.Add(label0);
            stack0.Children.Add(GetLabelView(Localization.AimForACompression));
            helpGrid.Children.Add(stack0, 1, 0);

            var stack1 = GetStackView();
            stack1.Children.Add(GetImageView("release.png"));

            var label1 = GetLabelView(Localization.Release);
            label1.FontAttributes = FontAttributes.Bold;
            stack1.Children.Add(label1);

            stack1.Children.Add(GetLabelView(Localization.EnsureReleaseCompletely));
            helpGrid.Children.Add(stack1, 2, 0);

            var stack2 = GetStackView();
            stack2.Children.Add(GetImageView("rescue_breaths.png"));
            var label2 = GetLabelView(Localization.RescueBreaths);
            label2.FontAttributes = FontAttributes.Bold;

            stack2.Children.Add(label2);
            stack2.Children.Add(GetLabelView(Localization.VentilationLimit));

            helpGrid.Children.Add(stack2, 3, 0);

            var stack3 = GetStackView();
            stack3.Children.Add(GetImageView("depth.png"));
            var label3 = GetLabelView(Localization.Depth);
            label3.FontAttributes = FontAttributes.Bold;
            stack3.Children.Add(label3);
            stack3.Children.Add(GetLabelView(Localization.Compressatleast50mm));
            helpGrid.Children.Add(stack3, 1, 2);

            var stack4 = GetStackView();
            stack4.Children.Add(GetImageView("hands_on.png"));

            var label4 = GetLabelView(Localization.HandsOnTime);
            label4.FontAttributes = FontAttributes.Bold;
            stack4.Children.Add(label4);
            stack4.Children.Add(GetLabelView(Localization.MinimizeInterruptions));
            helpGrid.Children.Add(stack4, 2, 2);

            var stack5 = GetStackView();
            stack5.Children.Add(GetImageView("protocol.png"));
            var label5 = GetLabelView($"30:2 {Localization.Protocol}");
            label5.FontAttributes = FontAttributes.Bold;
            stack5.Children.Add(label5);
            stack5.Children.Add(GetLabelView(Localization.GiveTwoRescueBreaths));
            helpGrid.Children.Add(stack5, 3, 2);

            // _grid starts empty here and is filled by AccessConnectedDevice when the page
            // appears.
            _grid = GetContentGrid();

            StackLayout all = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
            };

            StackLayout contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
            };

            Xamarin.Forms.Button btn = new Xamarin.Forms.Button
            {
                Text = $" {Localization.LetsRace} ",
                BackgroundColor = Color.FromHex("#48a195"),
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Xamarin.Forms.Button)),
                Margin = new Thickness(0, 0, 20, 10),
                CornerRadius = 20,
                Padding = new Thickness(20, 10, 20, 10),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            // The disconnect handler is removed before the race tip page is pushed, so this page
            // no longer handles disconnects. The current player list is passed to the new page.
            btn.Clicked += (sender, e) =>
            {
                DetachCallBacks();
                Navigation.PushAsync(new RaceTip(_mainActivity,_players.GetRacePlayerList()));
               
            };

            var question = new TapGestureRecognizer();
            var home = new TapGestureRecognizer();
            Image help = GetImageView("info_icon.png");
            help.HeightRequest = 40;
            help.WidthRequest = 40;
            help.Margin = new Thickness(10, 0, 0, 4);
            help.GestureRecognizers.Add(question);
            // Swaps the player grid and the help grid in the content stack and changes the icon
            // and title to match.
            question.Tapped += (s, e) =>
            {
                var image = s as Image;
                if (ambulance)
                {
                    image.Source = "info_icon.png";
                    topText.Text = Localization.FamiliarWithColor;
                    contentStack.Children.Remove(helpGrid);
                    contentStack.Children.Add(_grid);
                    ambulance = false;
                }
                else
                {
                    image.Source = "ambulance_icon.png";
                    topText.Text = Localization.HowToRace;
                    contentStack.Children.Remove(_grid);
                    contentStack.Children.Add(helpGrid);
                    ambulance = true;
                }
            };


            Image homeImageView = GetImageView("race_home.png");
            homeImageView.HeightRequest = 40;
            homeImageView.WidthRequest = 40;
            homeImageView.Margin = new Thickness(20, 0, 0, 4);
            homeImageView.GestureRecognizers.Add(home);
            // Detaches the disconnect handler before asking the application to go home.
            home.Tapped += (s, e) =>
            {
                DetachCallBacks();
                _mainActivity.GoToHome();
            };


            topText = GetLabelView(Localization.FamiliarWithColor);
            topText.Margin = new Thickness(0, 20, 0, 20);
            topText.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));


            belowiew = GetStackView();
            belowiew.Orientation = StackOrientation.Horizontal;
            belowiew.Children.Add(homeImageView);
            belowiew.Children.Add(help);
            belowiew.Children.Add(btn);
            belowiew.BackgroundColor = Color.FromHex("#364254");
            belowiew.HorizontalOptions = LayoutOptions.Fill;
            belowiew.VerticalOptions = LayoutOptions.EndAndExpand;

            contentStack.Children.Add(topText);
            contentStack.Children.Add(_grid);


            var scrollView = new ScrollView()
            {
                Content = contentStack
            };
            all.Children.Add(scrollView);
            all.Children.Add(belowiew);

            AbsoluteLayout absoluteLayout = new AbsoluteLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#364254"),
            };

            var backGroundImage = new Image
            {
                Source = "HypnotizeBackground.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Proportional bounds (0,0,1,1) with all flags make the background and the content
            // each fill the whole absolute layout. The content draws on top because it is added
            // second.
            AbsoluteLayout.SetLayoutBounds(backGroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backGroundImage, AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(backGroundImage);

            AbsoluteLayout.SetLayoutBounds(all, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(all, AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(all);

            return absoluteLayout;
        }
        /// <summary>
        /// Five star-sized columns in the ratio 12.5:25:25:25:12.5 give each middle column a
        /// quarter of the width, with outer margins of an eighth each. The four rows alternate 30
        /// and 20 star heights, so content in rows 0 and 2 gets the taller rows.
        /// </summary>
        Grid GetContentGrid()
        {
            var grid = new Grid()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 6,
                Padding = new Thickness(0, 0, 0, 0),
            };
            grid.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(30, GridUnitType.Star),
                });
            grid.RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = new GridLength(20, GridUnitType.Star),
                });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(20, GridUnitType.Star) });

            grid.ColumnDefinitions.Add(
                new ColumnDefinition()
                {
                    Width = new GridLength(12.5, GridUnitType.Star),
                });
            grid.ColumnDefinitions.Add(
                new ColumnDefinition()
                {
                    Width = new GridLength(25, GridUnitType.Star),

                });
            grid.ColumnDefinitions.Add(
                new ColumnDefinition()
                {
                    Width = new GridLength(25, GridUnitType.Star),
                });
            grid.ColumnDefinitions.Add(
                new ColumnDefinition()
                {
                    Width = new GridLength(25, GridUnitType.Star),
                });
            grid.ColumnDefinitions.Add(
                new ColumnDefinition()
                {
                    Width = new GridLength(12.5, GridUnitType.Star),
                });
            return grid;
        }
        StackLayout GetStackView()
        {
            var stack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
            };
            return stack;
        }
        Label GetLabelView(string text)
        {
            var label = new Label()
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            return label;
        }
        Image GetImageView(string imgSource)
        {
            var image = new Image
            {
                Source = imgSource,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 10, 10, 0),

            };
            return image;
        }
        /// <summary>
        /// Removing a handler that is not attached does nothing, so this can be called more than
        /// once.
        /// </summary>
        void DetachCallBacks()
        {
            ((BaseAdapter)Adapter.Current).DeviceDisconnected -= DeviceDisconnected;
        }
        /// <summary>
        /// Detaches first, so that repeated appearances and the subscription made in the
        /// constructor do not leave duplicate handlers. It then attaches again and rebuilds the
        /// players.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            DetachCallBacks();
            ((BaseAdapter)Adapter.Current).DeviceDisconnected += DeviceDisconnected;
            await AccessConnectedDevice();
        }
        /// <summary>
        /// Stops each player's session and callback helpers when the page leaves the screen.
        /// OnAppearing rebuilds them if the page returns.
        /// </summary>
        protected override void OnDisappearing()
        {
            DetachCallBacks();
            Dispose();
            base.OnDisappearing();
        }
        private void Dispose()
        {
            _players.Dispose();
        }
    }
    /// <summary>
    /// Per-manikin state for this page: its grid cell, its race player data and the two helpers
    /// that keep the device streaming.
    /// </summary>
    public class Player
    {
        public string deviceId { get; set; }
        public StackLayout stackLayout { get; set; }
        public SessionHelperBase sessionHelper { get; set; }
        public SeldetoCallbackHelper callbackHelper { get; set; }
        public RacePlayer racePlayer { get; set; }
        /// <summary>
        /// The null-conditional calls allow disposing a player whose configuration never ran. The
        /// session is stopped before it is cleaned up.
        /// </summary>
        public void Dispose()
        {
            sessionHelper?.Stop();
            sessionHelper?.CleanUp();
            callbackHelper?.Dispose();
        }
    }
}
