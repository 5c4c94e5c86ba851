/*
 * Plain container for a geographic position plus address details. The two-argument constructor
 * copies coordinates from a Geolocator Position and place names from an Address.
 */
using Plugin.Geolocator.Abstractions;

namespace SELDETO.PCL.GeoLocation
{
    public class Location
    {
        public Location()
        {
        }

        /// <summary>
        /// Both arguments must be non-null. Country takes the address's CountryName, and the other
        /// fields copy properties with matching names.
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
}
