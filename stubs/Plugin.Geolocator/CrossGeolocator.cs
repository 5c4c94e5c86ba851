// Stand-in for the Xam.Plugin.Geolocator package (not served): the geolocator itself. The host has no
// location provider, so geolocation is enabled but unavailable, and asking for a position fails as it does
// on a device without one.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new HostGeolocator();

        sealed class HostGeolocator : IGeolocator
        {
            public bool IsGeolocationEnabled => true;
            public bool IsGeolocationAvailable => false;
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null) => throw new GeolocationException("No location provider on this host");
            public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position) => Task.FromResult<IEnumerable<Address>>(new List<Address>());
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
