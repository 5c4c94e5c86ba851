// Stand-in for the Xam.Plugin.Geolocator package (not served): the plain position and address data types.
// Only the members the code calls.
namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Address
    {
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
    }
}
