/*
 * Holds shared values for the manikin list: connection limits, the connection and overlay state
 * enums, and the section header text chosen for a connection state.
 */
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;

namespace SELDETO.Droid.Multimanikin
{
    public static class Theme
    {
          public static int MaxConnections = 6;
          public static int MaxConnectionsHuaweiLite = 3;

        public enum ConnectionState
        {
            CONNECTED,
            NOT_CONNECTED,
            LOCKED,
            DISCONNECTED_LIVE_BUT_SHOWING
        }

        public enum OverlayState
        {
            CONNECTING,
            DISCONNECTING,
            UPDATING
        }

        /// <summary>
        /// Only CONNECTED gets the connected header; every other state, LOCKED included, is listed
        /// under available manikins.
        /// </summary>
        public static string GetSectionHeaderFromConnectionState(ConnectionState connectionState)
        {
            switch (connectionState)
            {
                case ConnectionState.CONNECTED:
                    return ("Connected manikins");
                default:
                    return ("Available manikins");
            }
        }
    }
}
