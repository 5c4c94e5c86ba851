/*
 * Maps a locale string to the raw resource id of a localized feedback video. Only the exact
 * strings zh-CN, ja, fr and ko get their own video, and any other value falls back to the default
 * video.
 */
namespace SELDETO.Droid.Multimanikin
{
    public static class FeedBackVideoHelper
    {
        /// <summary>
        /// Holds the id chosen by the last GetVideoLocale call, and each call overwrites it.
        /// </summary>
        public static int video;
        public static int GetVideoLocale(string locale)
        {
            switch (locale)
            {
                case "zh-CN":
                    video = Resource.Raw.FeedbackVideoZhcn;
                    break;

                case "ja":
                    video = Resource.Raw.FeedbackVideoJa;
                    break;

                case "fr":
                    video = Resource.Raw.FeedbackVideoFr;
                    break;

                case "ko":
                    video = Resource.Raw.FeedbackVideoKo;
                    break;

                default:
                    video = Resource.Raw.FeedbackVideo;
                    break;
            }

            return video;
        }
    }
}
