/*
 * Looks up the device's position and address through the Geolocator plugin, and reads the SIM's
 * country. Errors inside the position and address lookup are logged rather than thrown.
 * GetLocationAsync returns a Location filled from both lookups when an address is found. It
 * returns one with coordinates but empty address fields when no address is found. It returns an
 * all-default Location when geolocation is off or unavailable, or when a lookup throws. Callers
 * tell these cases apart only by which fields are empty.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Telephony;
using Zalrevel.PCL.Common.Helpers;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace SELDETO.Droid.Common
{
    public static class LocationProvider
    {
        /// <summary>
        /// Plain data holder. The parameterless constructor leaves the coordinates at 0 and every
        /// string null.
        /// </summary>
        public class Location
        {
            public Location()
            {
            }

            /// <summary>
            /// Copies fields from both arguments, so neither may be null.
            /// </summary>
            public Location(Position position, Address address)
            {
                Latitude = position.Latitude;
                Longitude = position.Longitude;
                Country = address.CountryName;
                CountryCode = address.CountryCode;
                Locality = address.Locality;
                SubLocality = address.SubLocality;
                AdminArea = address.AdminArea;
                SubAdminArea = address.SubAdminArea;
            }

            public double Latitude { get; set; }

            public double Longitude { get; set; }
            
            public string Country { get; set; }

            public string CountryCode { get; set; }

            public string Locality { get; set; }

            public string SubLocality { get; set; }

            public string AdminArea { get; set; }

            public string SubAdminArea { get; set; }
        }

        public static async Task<Location> GetLocationAsync()
        {
            var locator = CrossGeolocator.Current;
            if (locator.IsGeolocationEnabled && locator.IsGeolocationAvailable)
                try
                {
                    // Waits at most 10 seconds for a fix. Because of ConfigureAwait(false), the
                    // rest of this method may continue on a thread-pool thread.
                    var position = await locator.GetPositionAsync(System.TimeSpan.FromSeconds(10)).ConfigureAwait(false);
                    if (position != null)
                    {
                        var addresses = await locator.GetAddressesForPositionAsync(position).ConfigureAwait(false);
                        // Only the first geocoded address is used.
                        var address = addresses?.FirstOrDefault();
                        if (address != null)
                            return new Location(position, address);
                    }

                    return new Location(position, new Address());
                }
                catch (GeolocationException ex)
                {
                    // Plugin geolocation errors are logged at info level; any other exception is
                    // logged as an error below.
                    Log.Info(ex.Message, null, nameof(GetLocationAsync));
                }
                catch (System.Exception e)
                {
                    Log.Error(nameof(GetLocationAsync), e, "CLPGLA0101");
                }

            return new Location();
        }

        /// <summary>
        /// Returns the SIM's country code in upper case, for example "de" becomes "DE", which is
        /// the key format of ContinentResolver's table. It returns null when there is no telephony
        /// manager or no code, and an empty string when reading throws.
        /// </summary>
        public static string CellularCountryCode()
        {
            try
            {
                using (var tel = Application.Context.GetSystemService(Application.TelephonyService) as TelephonyManager)
                {
                    Log.Debug($"Manager {tel}, country code: {tel?.SimCountryIso}", nameof(CellularCountryCode));
                    return tel?.SimCountryIso?.ToUpper();
                }
            }
            catch (System.Exception e)
            {
                Log.Error("Error to get country from cellular provider", e, "CLPGLA0212");
            }

            return string.Empty;
        }
    }
}
