/*
 * Holds the Bluetooth LE scan mode, which starts as Balanced.
 */
using Android.Bluetooth.LE;

namespace SELDETO.Droid.Bluetooth.LE
{
    public class AdapterConfig
    {
         public static ScanMode ScanMode { get; set; } = ScanMode.Balanced;
    }
}
