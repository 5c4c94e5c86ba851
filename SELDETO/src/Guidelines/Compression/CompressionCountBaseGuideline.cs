/*
 * Holds the three compression-count settings of one guideline characteristic and converts them to
 * and from a four-byte payload: two single-byte counts at offsets 0 and 1, then a 16-bit count at
 * offsets 2 and 3. Parsing goes through the private byte constructor, reached either from
 * Deserialize or from CreateFromCharacteristicBytes, and the latter swaps in the shared Default
 * when the last count reads as zero. WriteCompressionCountGuideline fills an instance from one
 * count, serializes it and turns the asynchronous characteristic write into a task that carries
 * the GATT status.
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
    /// Use this type to set the number of compressions in a compression cycle.
    /// </summary>
    public class CompressionCountBaseGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="CompressionCountBaseGuideline"/>.
        /// </summary>
        public static readonly CompressionCountBaseGuideline Default = new CompressionCountBaseGuideline();

        /// <summary>
        /// Parameterless construction sets all three counts to 30, and both Default and the null
        /// fallback in WriteCompressionCountGuideline start from these values.
        /// </summary>
        private CompressionCountBaseGuideline()
        {
            NumberOfCompressionsPerCycleForSingleRescuerCPR = 30;
            NumberOfCompressionsPerCycleForTwoRescuerCPR = 30;
            MinimumNumberOfCompressionsPerCycleForCompressionsOnly = 30;
        }

        /// <summary>
        /// Each field comes from a fixed offset, so the array needs at least four bytes. The first
        /// two counts are read as single bytes, which keeps them within 0 to 255.
        /// </summary>
        private CompressionCountBaseGuideline(byte[] bytes)
        {
            NumberOfCompressionsPerCycleForSingleRescuerCPR = ByteParserHelper.GetU8(bytes, 0);
            NumberOfCompressionsPerCycleForTwoRescuerCPR = ByteParserHelper.GetU8(bytes, 1);
            MinimumNumberOfCompressionsPerCycleForCompressionsOnly = ByteParserHelper.GetU16(bytes, 2);
        }

        public ushort NumberOfCompressionsPerCycleForSingleRescuerCPR { get; set; }
        public ushort NumberOfCompressionsPerCycleForTwoRescuerCPR { get; set; }
        public ushort MinimumNumberOfCompressionsPerCycleForCompressionsOnly { get; set; }

        /// <summary>
        /// A zero compressions-only count at offsets 2 and 3 is treated as an unset characteristic,
        /// so the shared Default is returned instead of the parsed values. The other two counts are
        /// not checked.
        /// </summary>
        public CompressionCountBaseGuideline CreateFromCharacteristicBytes(byte[] bytes)
        {
            var guideline = new CompressionCountBaseGuideline(bytes);
            return guideline.MinimumNumberOfCompressionsPerCycleForCompressionsOnly <= 0 ? Default : guideline;
        }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.CompressionCount;

        /// <summary>
        /// Unlike CreateFromCharacteristicBytes, this returns the parsed instance as it is, zero
        /// counts included.
        /// </summary>
        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new CompressionCountBaseGuideline(bytes);
        }

        /// <summary>
        /// Convert.ToByte throws OverflowException if either of the first two counts is above 255.
        /// The last count is split into the two bytes that BitConverter gives, low byte first on a
        /// little-endian platform, so 15 per cycle yields 15, 15, 15, 0.
        /// </summary>
        public override byte[] Serialize()
        {
            return new byte[4] {  Convert.ToByte(NumberOfCompressionsPerCycleForSingleRescuerCPR),
                        Convert.ToByte(NumberOfCompressionsPerCycleForTwoRescuerCPR),
                        BitConverter.GetBytes(MinimumNumberOfCompressionsPerCycleForCompressionsOnly)[0],
                        BitConverter.GetBytes(MinimumNumberOfCompressionsPerCycleForCompressionsOnly)[1] };
        }

        /// <summary>
        /// Helper method to write <see cref="CompressionCountBaseGuideline"/> to the device.
        /// </summary>
        /// <param name="guidelinesCharacteristicsHelper">Interface method to write characteristics from the <see cref="BaseCharacteristic"/>.</param>
        /// <param name="guideline">Returns the guidelines used in the compression count data.</param>
        /// <param name="compressionCountsPerCycle">Returns the values used to set the compression count.</param>
        /// <returns>Gatt status of <see cref="WriteCompressionCountGuideline(SELDETO.Helpers.SeldetoCharacteristicsHelper, CompressionCountBaseGuideline, int)"/></returns>
        public static System.Threading.Tasks.Task<BleConstants.GattCallbackStatus> WriteCompressionCountGuideline(SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper, CompressionCountBaseGuideline guideline, int compressionCountsPerCycle)
        {
            var tcs = new System.Threading.Tasks.TaskCompletionSource<BleConstants.GattCallbackStatus>();
            if (guideline == null)
            {
                guideline = new CompressionCountBaseGuideline();
            }

            // Only 30 and 15 are accepted. Any other count writes Default instead, and because
            // Default's properties are settable, it is sent with whatever values it currently
            // holds.
            if (compressionCountsPerCycle != 30 && compressionCountsPerCycle != 15)
            {
                guideline = Default;
            }
            else
            {
                // The caller's instance is changed in place, so after the call the same object
                // reflects the counts that were written.
                guideline.NumberOfCompressionsPerCycleForSingleRescuerCPR = (ushort)compressionCountsPerCycle;
                guideline.NumberOfCompressionsPerCycleForTwoRescuerCPR = (ushort)compressionCountsPerCycle;
                guideline.MinimumNumberOfCompressionsPerCycleForCompressionsOnly = (ushort)compressionCountsPerCycle;
            }
            // The write's outcome is passed on to the returned task: a fault sets its inner
            // exceptions, a cancellation cancels the task, and success sets the status from the
            // write result.
            guidelinesCharacteristicsHelper.WriteCharacteristic(SeldetoConstants.Characteristic.GuidelinesService.CompressionCount, guideline.Serialize()).ContinueWith(writeEvents =>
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
