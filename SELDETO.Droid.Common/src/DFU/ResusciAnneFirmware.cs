/*
 * Declares the bundled firmware images as shared DroidSeldetoFirmware instances, each built from
 * an Android raw resource ID and a matching name string. Static readonly fields are created once,
 * when the class is initialized, and are then reused by every caller.
 */
namespace SELDETO.Droid.Common.DFU
{
    public static class ResusciAnneFirmware
    {
        public static readonly DroidSeldetoFirmware Main = new DroidSeldetoFirmware(Resource.Raw.fw_resusci_family_main_1_3_0_79, "fw_resusci_family_main_1_3_0_79");
        public static readonly DroidSeldetoFirmware Power = new DroidSeldetoFirmware(Resource.Raw.fw_can_app_28_resuscipower_1_0_0_22, "fw_can_app_28_resuscipower_1_0_0_22");
        public static readonly DroidSeldetoFirmware AED = new DroidSeldetoFirmware(Resource.Raw.fw_can_app_4_aedlink_1_1_0_19, "fw_can_app_4_aedlink_1_1_0_19");
        public static readonly DroidSeldetoFirmware RA = new DroidSeldetoFirmware(Resource.Raw.fw_can_app_23_cprrainterface_1_0_0_13, "fw_can_app_23_cprrainterface_1_0_0_13");
        public static readonly DroidSeldetoFirmware BLE = new DroidSeldetoFirmware(Resource.Raw.fw_resusci_family_ble_1_4_0_86, "fw_resusci_family_ble_1_4_0_86");
    }
}
