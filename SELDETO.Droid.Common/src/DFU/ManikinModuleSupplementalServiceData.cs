/*
 * Holds fixed four-byte values that FirmwareUpgradeManager writes to the DfuControl
 * characteristic, one per module name, before starting a module DFU.
 */
namespace SELDETO.Droid.Common.DFU
{
    public static class ManikinModuleSupplementalServiceData
    {
        public static readonly byte[] Main = { 0x00, 0x80, 0x03, 0x01 };
        public static readonly byte[] Power = { 0x00, 0x02, 0x02, 0x01 };
        public static readonly byte[] AED = { 0x00, 0x0A, 0x02, 0x01 };
        public static readonly byte[] RA = { 0x00, 0x0B, 0x02, 0x01 };
        public static readonly byte[] CPR = { 0x00, 0x0B, 0x02, 0x01 };
    }
}
