/*
 * Receives the DFU library's log events and writes each one as a single debug line with address,
 * level and message.
 */
namespace Zalrevel.Droid.Common.Dfu
{
    using PCL.Common.Helpers;
    using Xamarin.Dfu.Android;

    internal class DfuLogListener : Java.Lang.Object, IDfuLogListener
    {
        public void OnLogEvent(string deviceAddress, int level, string message)
        {
            Log.Debug($"DfuLogListener: addr={deviceAddress}, level={level}, msg={message}");
        }
    }
}
