using System;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Guidelines;
using SELDETO.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Ventilation
{
    public class PreVentilationGuideline : BaseCharacteristic
    { 
        public PreVentilationGuideline(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                data = DefaultValues;
            }
            PreVents = Convert.ToInt32(data[0]);
            MinimumVentilations = Convert.ToInt32(data[1]);
            MaximumVentilations = Convert.ToInt32(data[2]);
        }

        private static readonly byte[] DefaultValues = new byte[3] { Convert.ToByte(1), Convert.ToByte(5),
                    Convert.ToByte(5) };
       
        public static readonly PreVentilationGuideline Default = new PreVentilationGuideline(DefaultValues);

        /// <summary>
        /// Enabling or disabling pre ventilation.
        /// </summary>
        public int PreVents { get; set; }
        /// <summary>
        /// Indicates minimum number of pre ventilation needed
        /// </summary>
        public int MinimumVentilations { get; set; }
        /// <summary>
        /// Indicated maximum number of pre ventilation given
        /// </summary>
        public int MaximumVentilations { get; set; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.PreVentilationGuideline;

        public override BaseCharacteristic Deserialize(byte[] bytes) => new PreVentilationGuideline(bytes);

        public override byte[] Serialize() => new byte[3] { Convert.ToByte(PreVents), Convert.ToByte(MinimumVentilations),
                        Convert.ToByte(MaximumVentilations) };

        /// <summary>
        /// Helper method to write <see cref="PreVentilationGuideline"/> to the device.
        /// </summary>
        /// <param name="guidelinesCharacteristicsHelper"> Interface method to write characteristics from the <see cref="BaseCharacteristic"/>.</param>
        /// <param name="guideline">Returns the guidelines used in the ventilation data.</param>
        /// <param name="enablePreVents">If is <c><see langword="true"/></c> initial ventilation will be enabled,
        /// otherwise if is <c><see langword="false"/></c> initial ventilation will be disabled.</param>
        /// <returns>Gatt status of <see cref="WritePreventilationGuideline(SELDETO.Helpers.SeldetoCharacteristicsHelper, PreVentilationGuideline, bool)"/></returns>
        public static Task<BleConstants.GattCallbackStatus> WritePreventilationGuideline(SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper, PreVentilationGuideline guideline, bool enablePreVents)
        {
            var tcs = new TaskCompletionSource<BleConstants.GattCallbackStatus>();
            if (guideline == null)
            {
                guideline = new PreVentilationGuideline(DefaultValues);
            }
            guideline.PreVents = enablePreVents == true ? 1 : 0;

            // If enabling but number not set, default needed
            if (guideline.PreVents > 0)
            {
                if (guideline.MaximumVentilations == 0 || guideline.MinimumVentilations == 0)
                {
                    guideline = new PreVentilationGuideline(DefaultValues);
                }
            }

            guidelinesCharacteristicsHelper.WriteCharacteristic(SeldetoConstants.Characteristic.GuidelinesService.PreVentilationGuideline, guideline.Serialize())
                .ContinueWith(writeEvents =>
                {
                    if (writeEvents.IsFaulted)
                        tcs.TrySetException(writeEvents.Exception.InnerExceptions);
                    else if (writeEvents.IsCanceled)
                        tcs.TrySetCanceled();
                    else
                        tcs.SetResult(writeEvents.Result.Status);
                });
            return tcs.Task;
        }
    }
}
