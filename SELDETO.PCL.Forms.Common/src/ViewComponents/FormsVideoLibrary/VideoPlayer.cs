/*
 * A video view. Each platform's renderer plays the Source, reports Status, Duration and Position
 * back, and handles the play, pause and stop requests.
 */
using System;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.ViewComponents.FormsVideoLibrary
{
    /// <summary>
    /// Position is the only bindable state the renderer reports; Status and Duration are plain
    /// properties, so setting them notifies no binding.
    /// </summary>
    public class VideoPlayer : View, IVideoPlayerController
    {
        /// <summary>
        /// Defaults to null; the tutorial sets a UriVideoSource.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer), null);

        /// <summary>
        /// On by default, so platform playback controls show unless turned off.
        /// </summary>
        public static readonly BindableProperty AreTransportControlsEnabledProperty =
            BindableProperty.Create(nameof(AreTransportControlsEnabled), typeof(bool), typeof(VideoPlayer), true);

        /// <summary>
        /// Bindable with a zero default, so pages can bind to the playback position.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(VideoPlayer), TimeSpan.Zero);

        public event EventHandler UpdateStatus;
        public event EventHandler PlayRequested;
        public event EventHandler PauseRequested;
        public event EventHandler StopRequested;

        public VideoSource Source
        {
            get => (VideoSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AreTransportControlsEnabled
        {
            get => (bool)GetValue(AreTransportControlsEnabledProperty);
            set => SetValue(AreTransportControlsEnabledProperty, value);
        }

        public TimeSpan Position
        {
            get => (TimeSpan)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        /// <summary>
        /// Defaults to true, so a player given only a Source, like the tutorial's video slide, is
        /// set to start by itself.
        /// </summary>
        public bool AutoPlay { get; set; } = true;

        /// <summary>
        /// Defaults to false: the video plays once.
        /// </summary>
        public bool Loop { get; set; }

        public VideoStatus Status { get; set; }

        public TimeSpan Duration { get; set; }
    }
}
