/*
 * Builds the settings screen in code: switches for five initial breaths and audio, and a 15/30
 * segment for compressions per cycle, each written straight to Settings and logged as the user
 * changes it. A hidden debug section appears either when Settings.DebugMode is already on or after
 * seven taps on the first title label. Values typed into the debug section are applied only when
 * the toolbar back button is pressed, just before the exit event is raised.
 */
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.PCL.DFU.Firmware;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Settings
{
    public class SettingsPage : ContentPage
    {
        private readonly Label _preVentsNameLabel;
        private Label _compressionsNameLabel;
        private readonly Button _exceptionButton;
        private CustomSegmentedControl compressionSwitch;
        /// <summary>
        /// Counts taps on the breath title for the life of this page; it is never reset, and only
        /// the seventh tap enables debug mode.
        /// </summary>
        private int _numberOfTimesTappedBreathLabel;
        public event EventHandler ExitPage;
        private StackLayout _debuglayout;
        private Picker _firmwareDebugDropdown;

        /// <summary>
        /// May be null when no implementation is registered with DependencyService, in which case
        /// the firmware picker gets an empty list.
        /// </summary>
        private ISeldetoFirmwareResolver _seldetoFirmwareResolver;
        private Entry _txtCorrelationId;
        private Entry _txtManikinNameConnectionFilter;

        public SettingsPage()
        {
            Log.Info("Page: Settings");
            _seldetoFirmwareResolver = DependencyService.Get<ISeldetoFirmwareResolver>();

            if (!Settings.Use5PreVentsHasBeenSet) // If the setting has never been set, initialize it with its default
            {
                // Writes the getter's value back through the setter, so whatever default the
                // getter returns is stored the same way as a user choice; dropping this line looks
                // harmless but skips that write.
                Settings.Use5PreVents = Settings.Use5PreVents;
            }

            // The built-in navigation bar is hidden because the page draws its own FakeToolbar.
            NavigationPage.SetHasNavigationBar(this, false);

            var layout = new StackLayout { BackgroundColor = StyleGuide.Colors.Background };
            var toolBar = new FakeToolbar(Language.SettingsPage.Title, false);
            toolBar.BackClick += FakeToolbar_BackClick;
            layout.Children.Add(toolBar);

            var settingsLayout = new StackLayout { Margin = new Thickness(20) };
            var breathLbl = new Label
            {
                Text = Language.SettingsPage.PreVentsTitle,
                TextColor = StyleGuide.Colors.Text
            };
            breathLbl.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    _numberOfTimesTappedBreathLabel++;
                    // Uses equality, not >=, so the alert and log fire only once; taps after the
                    // seventh just raise the counter. The handler reads _debuglayout at tap time,
                    // after the constructor has assigned it further down.
                    if (_numberOfTimesTappedBreathLabel == 7)
                    {
                        Log.Info("settings_debug.activated");
                        Settings.DebugMode = true;
                        _debuglayout.IsVisible = true;
                        DisplayAlert("Debug mode", "You are now in debug mode", "OK");
                    }
                })
            });
            settingsLayout.Children.Add(breathLbl);

            var preVentsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };

            _preVentsNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = Language.SettingsPage.PreVentsName,
                TextColor = GetToggleTextColor(Settings.Use5PreVents),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center
            };
            preVentsLayout.Children.Add(_preVentsNameLabel);
            var preVentsSwitch = new Switch
            {
                IsToggled = Settings.Use5PreVents,
                HorizontalOptions = LayoutOptions.End
            };
            // Subscribed after IsToggled is set from Settings, so the initial value does not cause
            // a write or a log entry.
            preVentsSwitch.Toggled += PreVentsSwitchOnToggled;
            preVentsLayout.Children.Add(preVentsSwitch);

            var compressionsSettingsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            addCompressionFieldsToLayout(compressionsSettingsLayout);



            _exceptionButton = new Button
            {
                Text = "Throw test exception for app center",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                TextColor = StyleGuide.Colors.Text,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                BorderWidth = 1

            };
            _exceptionButton.Clicked += (sender, args) => { Log.GenerateTestCrash(); };
            _firmwareDebugDropdown = new Picker
            {
                Title = "Forced Firmware Version",
                ItemsSource = _seldetoFirmwareResolver == null ? new List<SELDETO.DFU.Firmware.ISeldetoFirmware>() : _seldetoFirmwareResolver.GetFirmwares().ToList(),
                AutomationId = "ForcedFirmwarePicker"
            };
            _firmwareDebugDropdown.SelectedIndexChanged += (sender, args) =>
            {
                // Selecting a firmware only logs here; the choice takes effect when the back
                // button is pressed.
                Log.Debug(args.ToString());
                Log.Debug(_firmwareDebugDropdown.Title);
            };
            _txtCorrelationId = new Entry() { AutomationId = "txtCorrelationId", Placeholder = "Correlation Id", ClassId= "txtCorrelationId" };
            _txtManikinNameConnectionFilter = new Entry() { AutomationId = "txtManikinFilter", Placeholder = "Manikin Filter" };

           // getCompressionFrame only wraps a layout in a flat white frame; this first frame holds
           // the pre-vents row, and the compressions row is framed separately below.
           var compressionsFrame = getCompressionFrame(preVentsLayout);
            var audioFrame = setUpAudioButtonFrame();
            settingsLayout.Children.Add(compressionsFrame);
            var preVentsExplanationLabel = new Label
            {
                Text = Language.SettingsPage.PreVentsExplanation,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = StyleGuide.Colors.Footer
            };
            var compressionsExplanationLabel = new Label
            {
                Text = Language.SettingsPage.CompressionsExplanation,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = StyleGuide.Colors.Footer
            };
            // Order on screen: breath title, pre-vents frame, its explanation, compressions frame,
            // its explanation.
            settingsLayout.Children.Add(preVentsExplanationLabel);
            settingsLayout.Children.Add(getCompressionFrame(compressionsSettingsLayout));
            settingsLayout.Children.Add(compressionsExplanationLabel);

            layout.Children.Add(settingsLayout);

            // Starts visible only if debug mode was already on when the page was created;
            // otherwise the tap handler reveals it.
            _debuglayout = new StackLayout
            {
                IsVisible = Settings.DebugMode,
                Children =
                {
                    _exceptionButton,
                    new StackLayout()
                    {
                    Children = {
                        new Label()
                        {
                            Text = "Force Firmware Update"
                        },
                        _firmwareDebugDropdown,_txtCorrelationId,_txtManikinNameConnectionFilter},
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    }
                }
            };

            var audioLayout = new StackLayout
            {
                Margin = new Thickness(20),
                Children =
                {
                    new Label
                    {
                        Text = Language.SettingsPage.ResusciTitle
                        ,TextColor = StyleGuide.Colors.Text
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            audioFrame
                        }
                    },
                     new Label
                    {
                        Text = Language.SettingsPage.AudioVolumeExplanation,
                        FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        TextColor = StyleGuide.Colors.Footer
                    },
                    _debuglayout
                }
            };
            layout.Children.Add(audioLayout);

            // The whole page scrolls as one, including the toolbar.
            Content = new ScrollView { Content = layout };
        }

        /// <summary>
        /// Always shows the compressions label in the active colour, because neither option is an
        /// off state. Index 0 is 15 and index 1 is 30. The initial index comes from
        /// Use15Compressions and is set before the change handler is attached, so building the page
        /// does not write the setting back.
        /// </summary>
        protected void addCompressionFieldsToLayout(StackLayout compressionsSettingsLayout)
        {
            _compressionsNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = Language.SettingsPage.compressionsName,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = GetToggleTextColor(true),
                VerticalTextAlignment = TextAlignment.Center
            };
            compressionsSettingsLayout.Children.Add(_compressionsNameLabel);
            compressionSwitch = new CustomSegmentedControl()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.FromRgb(53, 68, 88),
                WidthRequest = 90,
                HeightRequest = 30
            };
            compressionSwitch.Items.Add("15");
            compressionSwitch.Items.Add("30");
            compressionSwitch.SelectedIndex = Settings.Use15Compressions ? 0 : 1;
            compressionSwitch.SelectedIndexChanged += CompressionsSegmentOnValueChanged;
            compressionsSettingsLayout.Children.Add(compressionSwitch);
        }

        /// <summary>
        /// Used by every row: enabled rows get the normal text colour and disabled rows the
        /// inactive colour.
        /// </summary>
        private static Xamarin.Forms.Color GetToggleTextColor(bool enabled)
        {
            return enabled ? StyleGuide.Colors.Text : StyleGuide.Colors.InactiveText;
        }

        /// <summary>
        /// Applies the debug inputs before leaving. A non-blank correlation id becomes a custom
        /// logging property, and a chosen firmware or a non-blank manikin name is appended to its
        /// Settings collection and logged. Blank fields change nothing, and nothing here removes
        /// earlier entries. ExitPage is raised last, whatever the debug fields hold.
        /// </summary>
        private void FakeToolbar_BackClick(object sender, EventArgs e)
        {
            Log.Info("Action - Settings - Clicked back button on Toolbar");
            if (!string.IsNullOrWhiteSpace(_txtCorrelationId.Text))
            {
                Log.SetCustomProperty("correlation_Id", _txtCorrelationId.Text);
            }
            if(_firmwareDebugDropdown.SelectedItem != null)
            {
                Settings.ForcedFirmwareUpdate.Add(_firmwareDebugDropdown.SelectedItem as SELDETO.DFU.Firmware.ISeldetoFirmware);
                Log.Info("settings_debug.forced_firmware_chosen", new Dictionary<string, string>() { { "firmware", Settings.ForcedFirmwareUpdate?.ToString() } });
            }
            if(!string.IsNullOrWhiteSpace(_txtManikinNameConnectionFilter.Text))
            {
                Settings.ManikinConnectionFilter.Add(_txtManikinNameConnectionFilter.Text);
                // The log joins every stored filter name with commas, not only the one just added.
                Log.Info("settings_debug.manikin_filter_chosen", new Dictionary<string, string>() { { "manikin_names", string.Join(",",Settings.ManikinConnectionFilter) } });
            }
            ExitPage?.Invoke(sender, e);
        }

        private Frame getCompressionFrame(StackLayout compressionsSettingsLayout)
        {
            return new Frame
            {
                BackgroundColor = Color.White,
                Content = compressionsSettingsLayout,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 0,
                HasShadow = false
            };
        }

        /// <summary>
        /// Builds the audio row the same way as the pre-vents row; the toggle handler is a lambda
        /// so it can capture audioLabel and recolour it without needing a field.
        /// </summary>
        private Frame setUpAudioButtonFrame()
        {
            var audioLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            var audioLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = Language.SettingsPage.AudioToggleName,
                TextColor = GetToggleTextColor(Settings.EnableAudio),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center
            };
            audioLayout.Children.Add(audioLabel);
            var audioSwitch = new Switch
            {
                IsToggled = Settings.EnableAudio,
                HorizontalOptions = LayoutOptions.End
            };
            // Attached after IsToggled is initialised, so only user changes are stored and logged.
            audioSwitch.Toggled += (sender, toggledEventArgs) =>
            {
                Log.Info("Action - Settings - Toggled ventilation audio switch", new Dictionary<string, string> { { "Switch_Value", toggledEventArgs.Value.ToString() } });
                Settings.EnableAudio = toggledEventArgs.Value;
                audioLabel.TextColor = GetToggleTextColor(toggledEventArgs.Value);
            };
            audioLayout.Children.Add(audioSwitch);

            return new Frame
            {
                BackgroundColor = Color.White,
                Content = audioLayout,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 0,
                HasShadow = false
            };
        }

        /// <summary>
        /// Logs the change to both the app log and the event hub before storing it, then recolours
        /// the label to match the new state.
        /// </summary>
        private void PreVentsSwitchOnToggled(object sender, ToggledEventArgs toggledEventArgs)
        {
            Log.Info("Action - Settings - Toggled pre ventilation switch", new Dictionary<string, string> { { "Switch_Value", toggledEventArgs.Value.ToString() } });

            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Settings Page", "Five initial breath ", "Click", toggledEventArgs.Value.ToString()));

            Settings.Use5PreVents = toggledEventArgs.Value;
            _preVentsNameLabel.TextColor = GetToggleTextColor(toggledEventArgs.Value);
        }

        private void CompressionsSegmentOnValueChanged(object sender, EventArgs toggledEventArgs)
        {
            // Convert.ToBoolean maps index 0 to false and any other index to true, and the
            // negation turns index 0 into true. Example: selecting "30" (index 1) stores
            // Use15Compressions = false.
            Settings.Use15Compressions = !Convert.ToBoolean(compressionSwitch.SelectedIndex);

            // The logged value is read back from Settings after the write, so it reflects what was
            // stored.
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Settings Page", "New_Compressions_Value ", "Click", Settings.Use15Compressions ? "15" : "30"));
            Log.Info("Action - Settings - Toggled compressions per cycle", new Dictionary<string, string> { { "New_Compressions_Value", Settings.Use15Compressions ? "15" : "30" } });
        }
    }
}
