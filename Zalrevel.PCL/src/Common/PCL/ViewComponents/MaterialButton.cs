/*
 * A button built from an outer frame, with no padding or shadow, that holds an inner frame drawing
 * the colored, rounded background around a centered label. A tap on the inner frame raises Clicked
 * and then runs Command when it can execute. Style properties write straight through to the child
 * views. The enabled state swaps between the active and inactive color pairs, whether it is set
 * through SetEnabled or IsEnabled.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Zalrevel.Common.PCL.ViewComponents
{
    public class MaterialButton : Frame
    {
        double _buttonFontSize;
        float _innerCornerRadius;
        Color _buttonColor = Color.Black;
        Color _inactiveButtonColor = Color.White;
        Color _inactiveTextColor = Color.Gray;
        Color _buttonTextColor = Color.White;
        /// <summary>
        /// Kept equal to the inner frame padding of 10 set in Init, so the InnerPadding getter
        /// reports the real value.
        /// </summary>
        Thickness _innerPadding = 10;

        public Frame InnerContainer { get; set; }
        public Label ButtonTextLabel { get; set; }
        /// <summary>
        /// Setters here write straight to ButtonTextLabel or InnerContainer, which the constructor
        /// creates, so each change shows at once.
        /// </summary>
        public double ButtonFontSize
        {
            set
            {
                _buttonFontSize = value;
                ButtonTextLabel.FontSize = value;
            }
            get => _buttonFontSize;
        }
        public float InnerCornerRadius
        {
            set
            {
                _innerCornerRadius = value;
                InnerContainer.CornerRadius = value;
            }
            get => _innerCornerRadius;
        }

        /// <summary>
        /// The empty-string default lets the getter call ToString before any value is set; the
        /// change callback copies each new value to the label.
        /// </summary>
        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create("ButtonText", typeof(string), typeof(MaterialButton),
            string.Empty, BindingMode.OneWay, null, TitleTextPropertyChanged);
        public string ButtonText
        {
            get => GetValue(ButtonTextProperty)?.ToString();
            set => SetValue(ButtonTextProperty, value);
        }
        static void TitleTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MaterialButton)bindable).ButtonTextLabel.Text = newValue?.ToString();
        }

        public Color ButtonColor
        {
            set
            {
                _buttonColor = value;
                InnerContainer.BackgroundColor = value;
            }
            get => _buttonColor;
        }

        /// <summary>
        /// Only stored; the new color appears the next time the button is restyled for its enabled
        /// state.
        /// </summary>
        public Color InactiveButtonColor
        {
            set => _inactiveButtonColor = value;
            get => _inactiveButtonColor;
        }

        public Color InactiveTextColor
        {
            set => _inactiveTextColor = value;
            get => _inactiveTextColor;
        }

        public Color ButtonTextColor
        {
            set
            {
                _buttonTextColor = value;
                ButtonTextLabel.TextColor = value;
            }
            get => _buttonTextColor;
        }

        public Thickness InnerPadding
        {
            set
            {
                _innerPadding = value;
                InnerContainer.Padding = value;
            }
            get => _innerPadding;
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(MaterialButton), null, BindingMode.TwoWay);

        public ICommand Command
        {
            set => SetValue(CommandProperty, value);
            get => (ICommand)GetValue(CommandProperty);
        }

        public event EventHandler Clicked = delegate { };

        public MaterialButton()
        {
            Init();
        }

        void Init()
        {
            MinimumWidthRequest = 80;
            MinimumHeightRequest = 40;
            Padding = 0;
            HasShadow = false;

            InnerContainer = new Frame { HasShadow = false, Padding = 10, BackgroundColor = _buttonColor };

            ButtonTextLabel = new Label
            {
                BackgroundColor = Color.Transparent,
                TextColor = _buttonTextColor,
                FontSize = _buttonFontSize,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ButtonText
            };

            var clicker = new TapGestureRecognizer();
            clicker.Tapped += Clicker_Tapped;
            InnerContainer.GestureRecognizers.Add(clicker);

            InnerContainer.Content = ButtonTextLabel;

            Content = InnerContainer;
        }

        private void Clicker_Tapped(object sender, EventArgs e)
        {
            // The sender and event args from the gesture are passed to Clicked handlers unchanged.
            Clicked?.Invoke(sender, e);
            // Command runs with a null parameter, and only when CanExecute(null) allows it;
            // Clicked handlers have already run either way.
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(null);
            }
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Catches IsEnabled changes from any source, bindings included, so the colors always
            // match the enabled state.
            if (propertyName == nameof(IsEnabled))
            {
                ChangeButtonStyleBasedOnEnableDisable(IsEnabled);
            }
        }

        public void SetEnabled(bool enabled)
        {
            // Restyling before the assignment covers the case where IsEnabled already equals
            // enabled and no change notification fires; otherwise the override restyles a second
            // time.
            ChangeButtonStyleBasedOnEnableDisable(enabled);
            IsEnabled = enabled;
        }

        private void ChangeButtonStyleBasedOnEnableDisable(bool enabled)
        {
            // When disabled, the inactive pair is used, so the defaults turn a black background
            // with white text into white with gray text.
            InnerContainer.BackgroundColor = enabled ? _buttonColor : _inactiveButtonColor;
            ButtonTextLabel.TextColor = enabled ? _buttonTextColor : _inactiveTextColor;
        }
    }
}
