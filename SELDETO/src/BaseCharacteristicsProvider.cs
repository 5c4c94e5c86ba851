/*
 * Reads one BLE characteristic from a service and turns its bytes into a typed value, falling back
 * to a caller-supplied default whenever anything fails. The default does double duty: its GUID
 * picks which characteristic to read, and its Deserialize builds the result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO
{
    public abstract class BaseCharacteristicsProvider
    {

        protected static async Task<T> GetCharacteristicData<T>(IService service, T defaultCharacteristic)
            where T : BaseCharacteristic
        {
            try
            {
                if (service is null)
                {
                    return defaultCharacteristic;
                }

                var characteristic = await service.GetCharacteristicAsync(defaultCharacteristic.CharacteristicGuid);

                if (characteristic is null)
                {
                    return defaultCharacteristic;
                }

                var response = await characteristic.StartReadAsync();
                // A missing response or any status other than Success is logged at info level and
                // yields the default rather than throwing.
                if (response is null || response.Status != BleConstants.GattCallbackStatus.Success)
                {
                    Log.Info("Characteristic_Read_Error", new Dictionary<string, string> {
                        { "Type", typeof(T).ToString() },{ "Error", $"could not be read, returning null..." }
                    }, nameof(GetCharacteristicData));

                    return defaultCharacteristic;
                }

                var obj = defaultCharacteristic.Deserialize(response.Characteristic.Value);
                // If Deserialize returns a different subtype, this cast throws, and the catch
                // below returns the default instead.
                return (T)obj;
            }
            catch (System.Exception ex)
            {
                Log.Error($"Failed to read characteristic for :{typeof(T)}", ex, "CHRR01");
                return defaultCharacteristic;
            }
        }
    }
}
