// Stand-in for the Wibci.CountryReverseGeocode package (not served): a plain stand-in that holds no country
// borders, so no coordinate is found in a country (FindCountry answers null, which its caller treats as unknown).
// Only the members the code calls.
using Wibci.CountryReverseGeocode.Models;

namespace Wibci.CountryReverseGeocode.Models
{
    public class GeoLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationInfo
    {
        public string Id { get; set; }
    }
}

namespace Wibci.CountryReverseGeocode
{
    public class CountryReverseGeocodeService
    {
        public LocationInfo FindCountry(GeoLocation location)
        {
            return null;
        }
    }
}
