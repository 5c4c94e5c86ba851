/*
 * Works out the DFU mode of a BLE device. It first checks cheap signals: null, the advertised
 * operating mode, and the device name. Only a connected device goes on to a read of the response
 * and control characteristics of the DFU supplemental service. Any exception, missing
 * characteristic or unmatched case gives Unknown.
 */
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO.DFU
{
    public static class DfuStateAsserter
    {

        public static async Task<DfuOperationMode> DfuModeActive(IDevice device)
        {
            if (device == null) return DfuOperationMode.Unknown;
            // Either the manufacturer data's operating mode or the exact name "DfuTarg" is enough
            // to classify the device as DfuTarget.
            if (device?.ManufacturerData?.OperatingMode == ManufacturerData.DfuTargetOperatingMode || "DfuTarg".Equals(device.Name))
                return DfuOperationMode.DfuTarget;

            if (SOFTDFU_DEVICE_NAME.Equals(device.Name)) return DfuOperationMode.SoftDfu;

            // Only this check lowercases the name first, so it matches any casing of
            // MAIN_CPU_NULLED. The other name checks are case-sensitive.
            if (MAIN_CPU_NULLED.Equals(device.Name?.ToLower()))
                return DfuOperationMode.NordicLimbo;

            // The device's entry is looked up by ID in the adapter's connected devices. A missing
            // entry yields a null state, which never equals Connected, so the result is Unknown.
            if ((int)DeviceState.Connected != (int?)(device.Adapter.ConnectedDevices.FirstOrDefault(x => device.ID.Equals(x.Key))
                    .Value?.State))
                return DfuOperationMode.Unknown;
            try {
                var controlResponse = device.Services.FirstOrDefault(x => SeldetoConstants.Service.DfuSupplemental.Equals(x.ID))
                    ?.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.DfuSupplementalService.ControlResponse));

                var control = device.Services.FirstOrDefault(x => SeldetoConstants.Service.DfuSupplemental.Equals(x.ID))
                    ?.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.DfuSupplementalService.DfuControl));

                if(controlResponse == null || control == null) {
                    Log.Info("dfu_state_asserter.no_characteristics", new System.Collections.Generic.Dictionary<string, string>(){
                        { "reponse_characteristic_is_null", (controlResponse == null).ToString() },
                        { "control_characteristic_is_null", (control == null).ToString() }
                    });
                    return DfuOperationMode.Unknown;
                }

                Log.Debug("Reading dfu reponse and control");
                var reponseValue = await controlResponse.StartReadAsync();
                var controlValue = await control.StartReadAsync();

                // Only the first byte of each value is tested. A response of 1 together with a
                // control of 1, or a response of 0, gives Unknown. Otherwise the limbo scanner
                // decides between SoftDfu and the fall-through Unknown.
                if ((reponseValue.Characteristic.Value[0].Equals(OP_SUCCESS) && controlValue.Characteristic.Value[0].Equals(EXIT_DFU_COMMAND)) || reponseValue.Characteristic.Value[0].Equals(RESERVED)) {
                    return DfuOperationMode.Unknown;
                }

                else if (await ManikinLimboScanner.IsInLimbo(device))
                    return DfuOperationMode.SoftDfu;
            }
            catch (System.NotImplementedException) {
                Log.Debug("Ran before IDevice is serialized");
                return DfuOperationMode.Unknown;
            }
            catch (System.Exception e) {
                Log.Error("Unable to read DFU Mode", e, "UDF11_1");
                return DfuOperationMode.Unknown;
            }
            return DfuOperationMode.Unknown;
        }
        /// <summary>
        /// OP_SUCCESS and EXIT_DFU_COMMAND share the value 1, but they are compared against
        /// different characteristics.
        /// </summary>
        private static byte RESERVED = 0;
        private static byte EXIT_DFU_COMMAND = 1;
        private static byte OP_SUCCESS = 1; 
        static string SOFTDFU_DEVICE_NAME = "zalrevel_dfu_target";
        static readonly string MAIN_CPU_NULLED = "resusci ?";
    }
}
