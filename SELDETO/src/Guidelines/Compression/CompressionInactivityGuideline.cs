/*
 * Holds three minimum flow-time percentages and four escalating inactivity feedback timeouts, and
 * maps them one byte each, in that order, onto a seven-byte payload. Deserialize parses the
 * payload and falls back to the shared Default when it looks unset.
 * WriteCompressionInactivityGuideline overwrites only the single-rescuer percentage, on either a
 * given instance or a fresh one. It then serializes all seven values and returns a task that
 * completes with the GATT status of the characteristic write.
 */
using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Guidelines;
using SELDETO.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Compression
{
    /// <summary>
    /// The defaults are flow-time percentages of 70, 80 and 100 for single-rescuer, two-rescuer and
    /// compressions-only CPR, and timeouts of 3, 10, 20 and 30 seconds for feedback levels 0 to 3.
    /// Unlike the other guidelines here, Default is a non-readonly static field, so it can be
    /// replaced.
    /// </summary>
    public class CompressionInactivityGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="CompressionInactivityGuideline"/>.
        /// </summary>
        public static CompressionInactivityGuideline Default = new CompressionInactivityGuideline();


        private CompressionInactivityGuideline()
        {
            // default values
            MinimumAcceptedFlowtimePercentageForSingleRescuerCPR = 70;
            MinimumAcceptedFlowtimePercentageForTwoRescuerCPR = 80;
            MinimumAcceptedFlowtimePercentageForCompressionsOnly = 100;

            FBLevel0TimeoutWarningSeconds = 3;
            FBLevel1TimeoutMinorAlertSeconds = 10;
            FBLevel2TimeoutModerateAlertSeconds = 20;
            FBLevel3TimeoutHighAlertSeconds = 30;
        }

        /// <summary>
        /// Every field is one byte at offsets 0 to 6, so the array needs at least seven bytes and
        /// each value ranges from 0 to 255.
        /// </summary>
        private CompressionInactivityGuideline(byte[] bytes)
        {
            MinimumAcceptedFlowtimePercentageForSingleRescuerCPR = ByteParserHelper.GetU8(bytes, 0);
            MinimumAcceptedFlowtimePercentageForTwoRescuerCPR = ByteParserHelper.GetU8(bytes, 1);
            MinimumAcceptedFlowtimePercentageForCompressionsOnly = ByteParserHelper.GetU8(bytes, 2);

            FBLevel0TimeoutWarningSeconds = ByteParserHelper.GetU8(bytes, 3);
            FBLevel1TimeoutMinorAlertSeconds = ByteParserHelper.GetU8(bytes, 4);
            FBLevel2TimeoutModerateAlertSeconds = ByteParserHelper.GetU8(bytes, 5);
            FBLevel3TimeoutHighAlertSeconds = ByteParserHelper.GetU8(bytes, 6);
        }

        public int MinimumAcceptedFlowtimePercentageForSingleRescuerCPR { get; set; }
        public int MinimumAcceptedFlowtimePercentageForTwoRescuerCPR { get; set; }
        public int MinimumAcceptedFlowtimePercentageForCompressionsOnly { get; set; }
       
        public int FBLevel0TimeoutWarningSeconds { get; set; }
        public int FBLevel1TimeoutMinorAlertSeconds { get; set; }
        public int FBLevel2TimeoutModerateAlertSeconds { get; set; }
        public int FBLevel3TimeoutHighAlertSeconds { get; set; }
        

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.CompressionInactivity;

        ///<inheritdoc cref="BaseCharacteristic.Deserialize(byte[])"/>
        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new CompressionInactivityGuideline(bytes);
            // Only the level-1 minor-alert timeout decides whether the payload counts as unset. A
            // zero there returns Default even if the other six bytes hold values.
            return guideline.FBLevel1TimeoutMinorAlertSeconds <= 0 ? Default : guideline;
        }
        ///<inheritdoc cref="BaseCharacteristic.Serialize"/>
        public override byte[] Serialize()
        {
            // All seven values are plain ints with public setters, so Convert.ToByte throws
            // OverflowException if any of them is below 0 or above 255.
            return new byte[7] { Convert.ToByte(MinimumAcceptedFlowtimePercentageForSingleRescuerCPR),
                        Convert.ToByte(MinimumAcceptedFlowtimePercentageForTwoRescuerCPR),
                        Convert.ToByte(MinimumAcceptedFlowtimePercentageForCompressionsOnly),
                        Convert.ToByte(FBLevel0TimeoutWarningSeconds),
                        Convert.ToByte(FBLevel1TimeoutMinorAlertSeconds),
                        Convert.ToByte(FBLevel2TimeoutModerateAlertSeconds),
                        Convert.ToByte(FBLevel3TimeoutHighAlertSeconds)};
        }

        /// <summary>
        /// Helper method to write <see cref="CompressionInactivityGuideline"/> guideline.
        /// </summary>
        /// <param name="guidelinesCharacteristicsHelper">Interface method to write characteristics from the <see cref="BaseCharacteristic"/>.</param>
        /// <param name="guideline">Returns the guideline used in compression inactivity command.</param>
        /// <param name="cprFlowTimePercentage">Returns the values used to indicate minimum accepted time required when 
        /// the AED prompts to begin CPR without shocking. Min value is 70 and Max value is 100.</param>                                            
        /// <returns >Gatt status of <see cref="WriteCompressionInactivityGuideline(SELDETO.Helpers.SeldetoCharacteristicsHelper, CompressionInactivityGuideline, int)"/></returns>
        public static System.Threading.Tasks.Task<BleConstants.GattCallbackStatus> WriteCompressionInactivityGuideline(SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper, CompressionInactivityGuideline guideline, int cprFlowTimePercentage)
        {
            var tcs = new System.Threading.Tasks.TaskCompletionSource<BleConstants.GattCallbackStatus>();
            if (guideline == null)
            {
                // A null guideline starts from the constructor defaults, so the other six bytes
                // sent are 80, 100, 3, 10, 20 and 30.
                guideline = new CompressionInactivityGuideline();
            }

            // The percentage is applied as given, and the caller's instance is changed in place. A
            // negative value wraps through the ushort cast to a number above 255, so Serialize
            // then throws OverflowException from this method before any write starts, instead of
            // faulting the returned task. For example, 75 on a null guideline sends 75, 80, 100,
            // 3, 10, 20, 30.
            guideline.MinimumAcceptedFlowtimePercentageForSingleRescuerCPR = (ushort)cprFlowTimePercentage;
            // A fault sets the inner exceptions on the returned task, a cancellation cancels it,
            // and success sets the status from the write result.
            guidelinesCharacteristicsHelper.WriteCharacteristic(SeldetoConstants.Characteristic.GuidelinesService.CompressionInactivity, guideline.Serialize()).ContinueWith(writeEvents =>
            {
                if (writeEvents.IsFaulted)
                    tcs.SetException(writeEvents.Exception.InnerExceptions);
                else if (writeEvents.IsCanceled)
                    tcs.SetCanceled();
                else
                    tcs.SetResult(writeEvents.Result.Status);
            });
            return tcs.Task;
        }
    }
}
