/*
 * Holds the accepted compression depth range in millimetres plus two flags, and converts them to
 * and from a four-byte payload. The lower and upper limits sit at offsets 0 and 1, then the
 * too-deep penalty flag and the relative-depth flag at offsets 2 and 3. Deserialize replaces an
 * unset payload with the shared Default. WriteCompressionDeptGuideline builds a fresh instance
 * with the default flags, applies the caller's limits, serializes it and turns the asynchronous
 * characteristic write into a task that carries the GATT status.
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
    /// Use this type to set the upper and lower limits for accepted compression depths.
    /// Defaults are lower: 50, upper: 80.
    /// </summary>
    public class CompressionDepthGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="CompressionDepthGuideline"/>.
        /// </summary>
        public static readonly CompressionDepthGuideline Default = new CompressionDepthGuideline();

        /// <summary>
        /// The defaults are limits of 50 to 80 mm, no score penalty for too-deep compressions, and
        /// absolute rather than relative depth.
        /// </summary>
        private CompressionDepthGuideline()
        {
            CompressionDepthLimitsMm = GetDefaultCompressionDepthLimitsMm();
            DisableScorePenaltyOnTooDeep = true;
            UseRelativeDepth = false;
        }

        private CompressionDepthGuideline(byte[] bytes)
        {
            // The array needs at least four bytes. Bytes 2 and 3 are read as booleans directly by
            // index rather than through an offset helper.
            CompressionDepthLimitsMm = new Limits(ByteParserHelper.GetU8(bytes, 0), ByteParserHelper.GetU8(bytes, 1));
            DisableScorePenaltyOnTooDeep = ByteParserHelper.GetBool(bytes[2]);
            UseRelativeDepth = ByteParserHelper.GetBool(bytes[3]);
        }

        /// <summary>
        /// Returns the <see cref="Limits"/> for compression depth.
        /// </summary>
        public Limits CompressionDepthLimitsMm { get; private set; }

        /// <summary>
        /// When <c>true</c> too deep compression in individual cycles will not have an effect on the cycle score.
        /// </summary>
        public bool DisableScorePenaltyOnTooDeep { get; }

        /// <summary>
        /// When <c>true</c> depth is measured relative to resting level.
        /// </summary>
        public bool UseRelativeDepth { get; }        

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.CompressionDepth;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new CompressionDepthGuideline(bytes);
            // Only an upper limit of zero selects Default. A zero lower limit with a non-zero
            // upper limit is kept as parsed.
            return guideline.CompressionDepthLimitsMm.Upper <= 0 ? Default : guideline;
        }
        
        /// <summary>
        /// Each limit and flag becomes one byte. The limits must fit 0 to 255 or Convert.ToByte
        /// throws OverflowException, and each flag becomes 1 for true and 0 for false, so the
        /// defaults give 50, 80, 1, 0.
        /// </summary>
        public override byte[] Serialize() => new byte[] { Convert.ToByte(
            Convert.ToByte(CompressionDepthLimitsMm.Lower)),
            Convert.ToByte(Convert.ToByte(CompressionDepthLimitsMm.Upper)),
            Convert.ToByte(Convert.ToByte(DisableScorePenaltyOnTooDeep)),
            Convert.ToByte(Convert.ToByte(UseRelativeDepth)) };

        private static Limits GetDefaultCompressionDepthLimitsMm()
        {
            return new Limits(50, 80);
        }

        /// <summary>
        /// Wrapper method to write <see cref="CompressionDepthGuideline"/>.
        /// </summary>
         public static System.Threading.Tasks.Task<BleConstants.GattCallbackStatus> WriteCompressionDeptGuideline(SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper,  Limits CompressionDepthLimitsMm)
        {
            if (CompressionDepthLimitsMm == null)
            {
                CompressionDepthLimitsMm = GetDefaultCompressionDepthLimitsMm();
            }
            var tcs = new System.Threading.Tasks.TaskCompletionSource<BleConstants.GattCallbackStatus>();

            // Both flags are get-only and set by this constructor, so a write through this helper
            // always sends the penalty flag as true and relative depth as false.
            var guideline = new CompressionDepthGuideline();
            guideline.CompressionDepthLimitsMm = CompressionDepthLimitsMm;

            guidelinesCharacteristicsHelper.WriteCharacteristic(SeldetoConstants.Characteristic.GuidelinesService.CompressionDepth, guideline.Serialize()).ContinueWith(writeEvents =>
            {
                if (writeEvents.IsFaulted)
                {
                    tcs.SetException(writeEvents.Exception.InnerExceptions);
                    return;
                }
                if (writeEvents.IsCanceled)
                {
                    tcs.SetCanceled();
                    return;
                }
                tcs.SetResult(writeEvents.Result.Status);
                // Logging runs only after a successful write, by which point the returned task
                // already has its result.
                Log.Debug("Writing compression dept guideline status {0}", writeEvents.Result.Status, nameof(WriteCompressionDeptGuideline));
            });
            return tcs.Task;
        }
    }
}
