/*
 * Android implementation that fills in the two members BaseClientDeviceInfo leaves abstract.
 */
namespace JsonEvents.CPREvents.ClientSpecificClass.DeviceInfo
{
    public class ClientDeviceInformation : BaseClientDeviceInfo
    {
        public override string GetMobileDeviceId()
        {
            // Reads Settings.Secure.AndroidId through the application context's content resolver.
            return Android.Provider.Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }

        public override string GetMobileDeviceArchitecture()
        {
            // Reports the ABI given by Android.OS.Build.CpuAbi.
            return Android.OS.Build.CpuAbi;
        }
    }
}
