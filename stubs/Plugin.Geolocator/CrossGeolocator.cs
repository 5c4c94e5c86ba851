// Stand-in for the Xam.Plugin.Geolocator package (not served): the geolocator itself. The host has no
// location provider: until the host says where the phone is (its `location` command: a position and the
// address the platform's geocoder gives for it), geolocation is enabled but unavailable, and asking for a
// position fails as it does on a device without one.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new HostGeolocator();

        /// <summary>Where the host says the phone is, and the address found for that position.</summary>
        public static void SetHostLocation(Position position, Address address)
        {
            HostGeolocator.Position = position;
            HostGeolocator.Address = address;
        }

        sealed class HostGeolocator : IGeolocator
        {
            internal static Position Position;
            internal static Address Address;
            public bool IsGeolocationEnabled => true;
            public bool IsGeolocationAvailable => Position != null;
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null) => Position == null ? throw new GeolocationException("No location provider on this host") : Task.FromResult(Position);
            public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position) => Task.FromResult<IEnumerable<Address>>(Address == null ? new List<Address>() : new List<Address> { Address });
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        bool IsGeolocationEnabled { get; }
        bool IsGeolocationAvailable { get; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
        Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position);
    }

    public class GeolocationException : Exception
    {
        public GeolocationException(string message) : base(message) { }
    }
}
