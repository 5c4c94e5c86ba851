/*
 * Reports whether Xamarin.Essentials sees full Internet access. Constrained, local-only or unknown
 * access counts as no connection, and an exception during the check is logged and also gives
 * false.
 */
using System;
using System.Collections.Generic;
using Zalrevel.PCL.Common.Helpers;
using Xamarin.Essentials;

namespace Zalrevel.PCL.Common
{
    public static class NetworkConnection
    {
        public static bool CheckInternetConnectivity()
        {
            try
            {
                return Connectivity.NetworkAccess == NetworkAccess.Internet;
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    { "ErrorId", "UNEXP00116" },
                    { "Details", "Error in check connectivity" }
                };
                Log.ErrorLogAppCenter(ex, properties);
                return false;
            }
        }
    }
}
