/*
 * A one-byte guideline flag that controls whether compression hand position is scored. The
 * constructor reads the flag from the first byte and Serialize writes it back as 0 or 1.
 * WriteHandPositionGuideline builds a flag, writes it through the characteristics helper and turns
 * the write result into a Task of the GATT status.
 */
using System;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Compression
{
    public class HandPositionGuideline : BaseCharacteristic
    {
        public bool ScoreOnHandPosition { get; set; }

        public HandPositionGuideline(byte[] data)
        {
            // A null or empty buffer falls back to the default byte 0, which means false.
            if (data == null || data.Length == 0)
            {
                data = DefaultValues;
            }

            // Convert.ToBoolean treats any nonzero byte as true. A stored 2 therefore reads as
            // true and serializes back as 1.
            ScoreOnHandPosition = Convert.ToBoolean(data[0]);
        }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.CompressionHandPosition;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new HandPositionGuideline(bytes);
        }

        /// <summary>
        /// This field must stay above Default, because static initializers run in textual order.
        /// Otherwise Default's constructor would see a null array and index into it.
        /// </summary>
        static readonly byte[] DefaultValues = new[] { Convert.ToByte(0) };
        public static readonly HandPositionGuideline Default = new HandPositionGuideline(DefaultValues);

        public override byte[] Serialize()
        {
            return new[] { Convert.ToByte(Convert.ToByte(ScoreOnHandPosition)) };
        }

        public static Task<BleConstants.GattCallbackStatus> WriteHandPositionGuideline(SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper, bool enableHandPositionGuideline)
        {
            var tcs = new TaskCompletionSource<BleConstants.GattCallbackStatus>();
            HandPositionGuideline HandPositionGuideline = new HandPositionGuideline(DefaultValues);
            HandPositionGuideline.ScoreOnHandPosition = enableHandPositionGuideline;
            // The continuation passes the write outcome on to tcs. A fault forwards the inner
            // exceptions, a cancellation cancels the task, and success completes it with the GATT
            // status.
            guidelinesCharacteristicsHelper.WriteCharacteristic(SeldetoConstants.Characteristic.GuidelinesService.CompressionHandPosition, HandPositionGuideline.Serialize()).ContinueWith(writeEvents =>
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
                // The result is set before logging, so awaiting callers can resume without waiting
                // for the log call.
                tcs.SetResult(writeEvents.Result.Status);
                Log.Debug("Writing handposition guideline status {0}", writeEvents.Result.Status);
            });
            return tcs.Task;
        }
    }
}
