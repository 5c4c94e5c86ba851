/*
 * Configures the session helper, then asks the device's session manager to switch its
 * moving-average scoring mode. CurrentRaceMode is updated only when the GATT status is Success, so
 * a failed write leaves it unchanged.
 */
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Droid.Multimanikin;
using SELDETO.PCL.Helpers;
using SELDETO.Sessions;

namespace SELDETO.Multimanikin
{
    public static class DeviceRaceModeToggler
    {
        public static async Task ChangeRaceModeDevice(DeviceCollection deviceCollection, MovingAverageScoringModeEnum mode, ISessionHelper sessionHelper)
        {
            sessionHelper.Config();
            var status = await new SessionsManager(deviceCollection.Device).ChangeMovingAverageScoringMode(mode);
            if (status == BleConstants.GattCallbackStatus.Success)
                deviceCollection.CurrentRaceMode = mode;
        }
    }
}
