/*
 * Gets the device location through Xamarin.Essentials, using the cached last-known fix and
 * requesting a medium-accuracy fix only when none is cached. Any exception, such as denied
 * permission, yields null. GetUserCountryCode passes that location to GeoCodingService and returns
 * an empty string when there is no location.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SELDETO.PCL.Services
{
    public static class LocationService
    {

        public static async Task<Location> GetLocation()
        {
            try
            {

                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(
                        new GeolocationRequest(GeolocationAccuracy.Medium));
                }
                return location;      
            }
            catch (Exception)
            {
                return null;
            }
          
        }

        public static async Task<string> GetUserCountryCode()
        {

            var location = await GetLocation();
            return location != null ? GeoCodingService.GetCountryCodeByCoordinates(location.Latitude, location.Longitude) : "";
        }
    }
}
