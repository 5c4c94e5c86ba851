/*
 * Sets the Use5PreVents setting once, from where the device is. If the setting has already been
 * set, nothing happens. Otherwise a location lookup runs in the background and its country code
 * decides the value. The table is used only as a membership test on country codes; its values are
 * never read.
 */
using System.Collections.Generic;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Forms.Common.Settings;

namespace SELDETO.Droid.Common
{
    public static class ContinentResolver
    {
        /// <summary>
        /// Keys are two-letter upper-case country codes compared case-sensitively with the default
        /// comparer, so a lower-case code would not match.
        /// </summary>
        private static readonly Dictionary<string, string> EuropeanCountries = new Dictionary<string, string>()
        {
            { "AD", "EU" },
            { "AL", "EU" },
            { "AT", "EU" },
            { "AX", "EU" },
            { "BA", "EU" },
            { "BE", "EU" },
            { "BG", "EU" },
            { "BY", "EU" },
            { "CH", "EU" },
            { "CS", "EU" },
            { "CY", "EU" },
            { "CZ", "EU" },
            { "DE", "EU" },
            { "DK", "EU" },
            { "EE", "EU" },
            { "ES", "EU" },
            { "FI", "EU" },
            { "FO", "EU" },
            { "FR", "EU" },
            { "GB", "EU" },
            { "GG", "EU" },
            { "GI", "EU" },
            { "GR", "EU" },
            { "HR", "EU" },
            { "HU", "EU" },
            { "IE", "EU" },
            { "IM", "EU" },
            { "IS", "EU" },
            { "IT", "EU" },
            { "JE", "EU" },
            { "LI", "EU" },
            { "LT", "EU" },
            { "LU", "EU" },
            { "LV", "EU" },
            { "MC", "EU" },
            { "MD", "EU" },
            { "ME", "EU" },
            { "MK", "EU" },
            { "MT", "EU" },
            { "NL", "EU" },
            { "NO", "EU" },
            { "PL", "EU" },
            { "PT", "EU" },
            { "RO", "EU" },
            { "RS", "EU" },
            { "RU", "EU" },
            { "SE", "EU" },
            { "SI", "EU" },
            { "SJ", "EU" },
            { "SK", "EU" },
            { "SM", "EU" },
            { "UA", "EU" },
            { "VA", "EU" },
            { "XK", "EU" }
        };

        /// <summary>
        /// Returns at once; the setting is written later, on whatever thread runs the continuation.
        /// Example: a location with CountryCode "DE" sets Use5PreVents to true, "US" sets it to
        /// false, and an empty or null code leaves the setting untouched.
        /// </summary>
        public static void InitPreventsSettingFromLocation()
        {
            if (Settings.Use5PreVentsHasBeenSet)
            {
                return;
            }

            LocationProvider.GetLocationAsync().ContinueWith((locationTask) =>
            {
                // GetLocationAsync reports failed lookups as a Location with no country code. This
                // check is what keeps a failed lookup from writing false.
                if (string.IsNullOrEmpty(locationTask?.Result?.CountryCode))
                {
                    return;
                }

                Settings.Use5PreVents = EuropeanCountries.ContainsKey(locationTask.Result.CountryCode);
            });
        }
    }
}
