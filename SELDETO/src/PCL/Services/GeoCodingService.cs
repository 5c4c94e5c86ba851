/*
 * Maps coordinates to a country code using Wibci.CountryReverseGeocode, returning the matched
 * country's Id, or an empty string when no country contains the point.
 */
using Wibci.CountryReverseGeocode;
using Wibci.CountryReverseGeocode.Models;

namespace SELDETO.PCL.Services
{
    public static class GeoCodingService
    {
        public static string GetCountryCodeByCoordinates(double latitude, double longitude)
        {
            // A new geocoding service is built on every call.
            var svc = new CountryReverseGeocodeService();
            var findCountryCodeEntry = new Wibci.CountryReverseGeocode.Models.GeoLocation {Latitude = latitude, Longitude = longitude};
            var foundCountryCode = svc.FindCountry(findCountryCodeEntry);
			if (foundCountryCode == null)
            {
                return string.Empty;
            }
            return foundCountryCode.Id;
        }
    }
}
