/*
 * Reads the device's guidelines service and builds a Guidelines object from its characteristics.
 * LoadCharacteristics fetches the service once, then reads each characteristic through the
 * inherited GetCharacteristicData, passing each type's Default instance and receiving a value of
 * that same type. The reads are awaited one after another, so each finishes before the next starts
 * and the total time grows with the number of characteristics. GetCharacteristic exposes that
 * single read for one characteristic, and SetGuideline writes a guideline number to the
 * enumeration characteristic.
 */
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines.Compression;
using SELDETO.Guidelines.Ventilation;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines
{
    public class GuidelinesProvider : BaseCharacteristicsProvider, ICharacteristicsProvider<global::SELDETO.Guidelines.Guidelines>
    {
        public async Task<global::SELDETO.Guidelines.Guidelines> LoadCharacteristics(IDevice device)
        {
            var service = await device.GetServiceAsync(SeldetoConstants.Service.Guidelines);

            // Any exception from a read propagates out of this method, so no Guidelines object is
            // built and later characteristics are not read.
            var descriptionTask = await GetCharacteristicData(service, GuidelinesDescription.Default);
            var status = await GetCharacteristicData(service, GuidelinesStatus.Default);
            var available = await GetCharacteristicData(service, GuidelinesAvailable.Default);
            var compressionCountBaseGuideline = await GetCharacteristicData(service, CompressionCountBaseGuideline.Default);
            var compressionCycleGuideline = await GetCharacteristicData(service, CompressionCycleGuideline.Default);
            var compressionDepthGuideline = await GetCharacteristicData(service, CompressionDepthGuideline.Default);
            var compressionDetection = await GetCharacteristicData(service, CompressionDetection.Default);
            var compressionInactivityGuideline = await GetCharacteristicData(service, CompressionInactivityGuideline.Default);
            var compressionRateLimits = await GetCharacteristicData(service, CompressionRateLimits.Default);
            var compressionReleaseGuideline = await GetCharacteristicData(service, CompressionReleaseGuideline.Default);
            var handPositionGuideline = await GetCharacteristicData(service, HandPositionGuideline.Default);
            var ventilationCountGuideline = await GetCharacteristicData(service, VentilationCountGuideline.Default);
            var ventilationCyclesGuideline = await GetCharacteristicData(service, VentilationCyclesGuideline.Default);
            var ventilationDetection = await GetCharacteristicData(service, VentilationDetection.Default);
            var ventilationInactivityGuideline = await GetCharacteristicData(service, VentilationInactivityGuideline.Default);
            var ventilationInflationTimeGuideline = await GetCharacteristicData(service, VentilationInflationTimeGuideline.Default);
            var ventilationRateGuideline = await GetCharacteristicData(service, VentilationRateGuideline.Default);
            var ventilationVolumeGuideline = await GetCharacteristicData(service, VentilationVolumeGuideline.Default);
            var preVentilationGuideline = await GetCharacteristicData(service, PreVentilationGuideline.Default);

            // Arguments follow the Guidelines constructor's parameter order, starting with the
            // three header characteristics.
            return new global::SELDETO.Guidelines.Guidelines(descriptionTask, status, available, compressionCountBaseGuideline, compressionCycleGuideline, compressionDepthGuideline, compressionDetection, compressionInactivityGuideline, compressionRateLimits, compressionReleaseGuideline, handPositionGuideline, ventilationCountGuideline, ventilationCyclesGuideline, ventilationDetection, ventilationInactivityGuideline, ventilationInflationTimeGuideline, ventilationRateGuideline, ventilationVolumeGuideline, preVentilationGuideline);
        }

        private static async Task SetGuideline(IService service, ushort guidelineToSet)
        {
            var characteristic = await service.GetCharacteristicAsync(SeldetoConstants.Characteristic.GuidelinesService.Enumeration);
            // Writes the guideline number as a single unsigned 8-bit value at offset 0 of the
            // enumeration characteristic.
            await characteristic.WriteAsync(guidelineToSet, BleConstants.GattFormat.Uint8, 0);
        }

        /// <summary>
        /// Generic entry point for reading one characteristic; T is inferred from the default
        /// instance, so the caller gets the concrete type back without a cast.
        /// </summary>
        public async Task<T> GetCharacteristic<T>(IService service, T defaultCharacteristic) where T : BaseCharacteristic
        {
            return await GetCharacteristicData(service, defaultCharacteristic);
        }
    }
}
