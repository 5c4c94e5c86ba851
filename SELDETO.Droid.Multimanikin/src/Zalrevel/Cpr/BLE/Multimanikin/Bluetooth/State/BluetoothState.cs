/*
 * Names the states a Bluetooth adapter can be reported in.
 */
namespace Zalrevel.Cpr.BLE.Multimanikin.Bluetooth.State
{
    public enum BluetoothState
    {
        /// <summary>
        /// Value zero, so an unset BluetoothState reads as On, not Unknown.
        /// </summary>
        On,
        Off,
        Resetting,
        Unauthorized,
        Unsupported,
        Unknown
    }
}
