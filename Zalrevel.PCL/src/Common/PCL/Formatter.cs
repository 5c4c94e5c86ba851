/*
 * Turns seconds into clock text and percentage values into strings, with 255 shown as a dash
 * instead of a percentage.
 */
using System;

namespace Zalrevel.Common.PCL
{
    public static class Formatter
    {
        const double ONE_HOUR_IN_SECONDS = (60 * 60);

        public static string FormatSecondsToMinutesAndSeconds(double seconds)
        {
            // Rounded to whole seconds first: 75.4 gives 01:15, while 3725 reaches the hour branch
            // and gives 01:02:05.
            var timeSpan = TimeSpan.FromSeconds(Math.Round(seconds));
            if (timeSpan.TotalSeconds >= ONE_HOUR_IN_SECONDS)
                return timeSpan.ToString(@"hh\:mm\:ss");
            return timeSpan.ToString(@"mm\:ss");
        }

        public static string ConvertValueToPercentString(int value)
        {
            if (value != 255)
                return string.Format("{0}{1}", value, "%");
            return "-";
        }

        public static string ConvertValueToPercentString(float value)
        {
            if (value != 255)
                return string.Format("{0}{1}", value, "%");
            return "-";
        }
    }
}
