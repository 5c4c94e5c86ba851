/*
 * Renders the shared VideoPlayer with an Android VideoView centered in a RelativeLayout. Play,
 * pause and stop requests from the element are passed straight on to the VideoView. UpdateStatus
 * requests pull state back: the status comes from the isPrepared flag and IsPlaying, and the
 * position from CurrentPosition, written through SetValueFromRenderer. Changes to the
 * transport-controls, source and position properties map onto a MediaController, a new URI or
 * path, and SeekTo. isPrepared is cleared whenever a source is set and raised by the Prepared
 * callback, which also reports the duration.
 */
using System;
using System.ComponentModel;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDETO.PCL.Forms.Common.ViewComponents.FormsVideoLibrary;
using MediaController = Android.Widget.MediaController;
using VideoView = Android.Widget.VideoView;
using RelativeLayout = Android.Widget.RelativeLayout;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(VideoPlayer), typeof(SELDETO.Droid.Common.Views.FormsVideoPlayer.VideoPlayerRenderer))]
namespace SELDETO.Droid.Common.Views.FormsVideoPlayer
{
    public class VideoPlayerRenderer : ViewRenderer<VideoPlayer, RelativeLayout>
    {
        private VideoView videoView;
        private MediaController mediaController;
        private bool isPrepared;

        public VideoPlayerRenderer(Context context) : base (context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<VideoPlayer> args)
        {
            base.OnElementChanged(args);

            // The native views are created only once, while Control is still null. Each new
            // element then reapplies the controls and source and takes over the four event
            // subscriptions, which the old element gives up below.
            if (args.NewElement != null)
            {
                if (Control == null)
                {
                    videoView = new VideoView(Context);

                    // Center VideoView inside RelativeLayout:
                    RelativeLayout relativeLayout = new RelativeLayout(Context);
                    relativeLayout.AddView(videoView);

                    RelativeLayout.LayoutParams layoutparams = new RelativeLayout.LayoutParams(
                         ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    layoutparams.AddRule(LayoutRules.CenterInParent);

                    videoView.LayoutParameters = layoutparams;

                    videoView.Prepared += OnVideoViewPrepared;
                    videoView.Completion += VideoView_Completion;
                    
                    SetNativeControl(relativeLayout);
                }
                SetAreTransportControlsEnabled();
                SetSource();

                args.NewElement.UpdateStatus += OnUpdateStatus;
                args.NewElement.PlayRequested += OnPlayRequested;
                args.NewElement.PauseRequested += OnPauseRequested;
                args.NewElement.StopRequested += OnStopRequested;
            }

            if (args.OldElement != null)
            {
                args.OldElement.UpdateStatus -= OnUpdateStatus;
                args.OldElement.PlayRequested -= OnPlayRequested;
                args.OldElement.PauseRequested -= OnPauseRequested;
                args.OldElement.StopRequested -= OnStopRequested;
            }
        }

        /// <summary>
        /// When Loop is set, starts the VideoView again as soon as it completes. Otherwise playback
        /// stays ended.
        /// </summary>
        private void VideoView_Completion(object sender, EventArgs e)
        {
            if(Element.Loop)
            {
                videoView.Start();
            }
        }

        /// <summary>
        /// Unhooks Prepared and all four element events before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Control != null && videoView != null)
            {
                videoView.Prepared -= OnVideoViewPrepared;
            }
            if (Element != null)
            {
                Element.UpdateStatus -= OnUpdateStatus;
                Element.PlayRequested -= OnPlayRequested;
                Element.PauseRequested -= OnPauseRequested;
                Element.StopRequested -= OnStopRequested;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Marks the video ready for OnUpdateStatus and reports its length. VideoView.Duration is
        /// in milliseconds, so 90000 becomes 1:30.
        /// </summary>
        void OnVideoViewPrepared(object sender, EventArgs args)
        {
            isPrepared = true;

            ((IVideoPlayerController)Element).Duration = TimeSpan.FromMilliseconds(videoView.Duration);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(sender, args);

            if (args.PropertyName == VideoPlayer.AreTransportControlsEnabledProperty.PropertyName)
            {
                SetAreTransportControlsEnabled();
            }
            else if (args.PropertyName == VideoPlayer.SourceProperty.PropertyName)
            {
                SetSource();
            }
            else if (args.PropertyName == VideoPlayer.PositionProperty.PropertyName)
            {
                // Seeks only when the element's position is more than one second away from the
                // player's. The position reports written by OnUpdateStatus also arrive here, and
                // they match the player closely, so they cause no seek. For example, with the
                // player at 10400 ms an element value of 10000 does nothing, while 30000 seeks.
                if (Math.Abs(videoView.CurrentPosition - Element.Position.TotalMilliseconds) > 1000)
                {
                    videoView.SeekTo((int)Element.Position.TotalMilliseconds);
                }
            }
        }

        /// <summary>
        /// A new MediaController is created each time controls are enabled. Disabling detaches the
        /// controller from the VideoView and the controller's player, then drops the reference.
        /// </summary>
        void SetAreTransportControlsEnabled()
        {
            if(Element.AreTransportControlsEnabled)
            {
                mediaController = new MediaController(Context);
                mediaController.SetMediaPlayer(videoView);
                videoView.SetMediaController(mediaController);
            }
            else
            {
                videoView.SetMediaController(null);

                if (mediaController != null)
                {
                    mediaController.SetMediaPlayer(null);
                    mediaController = null;
                }
            }
        }

        /// <summary>
        /// Chooses how to load the source by its type: a URI or a file path goes straight to the
        /// VideoView. A resource path is reduced to its lowercase file name without extension and
        /// addressed as a raw resource of this app's package, so Videos/Intro.MP4 loads the raw
        /// resource intro. A blank string sets nothing, and AutoPlay then does not start playback.
        /// </summary>
        void SetSource()
        {
            // Cleared first, so the status reads NotReady until Prepared fires for the new source.
            isPrepared = false;

            bool hasSetSource = false;

            if (Element.Source is UriVideoSource)
            {
                string uri = (Element.Source as UriVideoSource).Uri;

                if (!String.IsNullOrWhiteSpace(uri))
                {
                    // EXPERIMENTAL:
                    // IMPORTANT: For this to work with streaming mp4s, I had to modify the online mp4 file. I moved the "moov atom" to the beginning of the file.
                    videoView.SetVideoURI(Android.Net.Uri.Parse(uri));
                    hasSetSource = true;
                }
            }
            else if (Element.Source is FileVideoSource)
            {
                string filename = (Element.Source as FileVideoSource).File;

                if (!String.IsNullOrWhiteSpace(filename))
                {
                    videoView.SetVideoPath(filename);
                    hasSetSource = true;
                }
            }
            else if (Element.Source is ResourceVideoSource)
            {
                string package = Context.PackageName;
                string path = (Element.Source as ResourceVideoSource).Path;

                if (!String.IsNullOrWhiteSpace(path))
                {
                    string filename = System.IO.Path.GetFileNameWithoutExtension(path).ToLowerInvariant();
                    string uri = "android.resource://" + package + "/raw/" + filename;

                    videoView.SetVideoURI(Android.Net.Uri.Parse(uri));
                    hasSetSource = true;
                }
            }

            if(hasSetSource && Element.AutoPlay)
            {
                videoView.Start();
            }
        }

        /// <summary>
        /// The status stays NotReady until Prepared has fired. After that IsPlaying chooses between
        /// Playing and Paused, so a stopped or finished video reports Paused.
        /// </summary>
        void OnUpdateStatus(object sender, EventArgs args)
        {
            VideoStatus status = VideoStatus.NotReady;

            if (isPrepared)
            {
                status = videoView.IsPlaying ? VideoStatus.Playing : VideoStatus.Paused;
            }
            ((IVideoPlayerController)Element).Status = status;
            TimeSpan position = TimeSpan.FromMilliseconds(videoView.CurrentPosition);
            ((IElementController)Element).SetValueFromRenderer(VideoPlayer.PositionProperty, position);
        }

        void OnPlayRequested(object sender, EventArgs args)
        {
            videoView.Start();
        }

        void OnPauseRequested(object sender, EventArgs args)
        {
            videoView.Pause();
        }

        void OnStopRequested(object sender, EventArgs args)
        {
            videoView.StopPlayback();
        }
    }
}
