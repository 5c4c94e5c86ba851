/*
 * Declares the connection states and a shared constant, MaxConnections, fixed at six.
 */
namespace Zalrevel.PCL.Common
{
    public enum ConnectionState
    {
        CONNECTED,
        NOT_CONNECTED,
        LOCKED,
        DISCONNECTED_LIVE_BUT_SHOWING,
        CONNECTING
    }

    public static class ConnectionStateHelper
    {
        public const int MaxConnections = 6;
    }
}
