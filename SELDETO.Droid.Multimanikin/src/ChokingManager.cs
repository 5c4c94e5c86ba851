/*
 * Opens the choking screen only when at least one connected device reports manufacturer data
 * flagged as IsLittleBaby. Otherwise it leaves the screen unchanged and returns false.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using SELDETO.Droid.Multimanikin.FormsActivities;

namespace SELDETO.Droid.Multimanikin
{
    public class ChokingManager
    {
        private readonly Activity _activity;

        public ChokingManager(Activity activity)
        {
            _activity = activity;
        }

        public bool RunChoking(List<DeviceCollection> deviceCollections)
        {
            // The null-conditional check skips devices whose Device or ManufacturerData is
            // missing. An empty list, or one holding only disconnected or other manikins, returns
            // false without starting anything.
            if (!deviceCollections.Any(x => x.ConnectionState == Theme.ConnectionState.CONNECTED && x.Device?.ManufacturerData != null && x.Device.ManufacturerData.IsLittleBaby))
                return false;

            _activity.StartActivity(new Intent(_activity, typeof(ChokingActivity)));
            return true;
        }
    }
}
