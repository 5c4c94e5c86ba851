using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Compression
{
    /// <summary>
    /// Use this type to set compression detection.
    /// Defaults are minimum depth: 10, minimum force: 0
    /// </summary>
    public class CompressionDetection : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="CompressionDetection"/>.
        /// </summary>
        public static readonly CompressionDetection Default = new CompressionDetection(10, 0);

        private CompressionDetection(ushort minimumDepthForCompressionDetectionMm, ushort minimumForceForCompressionDetectionKg)
        {
            MinimumDepthForCompressionDetectionMm = minimumDepthForCompressionDetectionMm;
            MinimumForceForCompressionDetectionKg = minimumForceForCompressionDetectionKg;
        }

        private CompressionDetection(byte[] bytes)
        {
            MinimumDepthForCompressionDetectionMm = ByteParserHelper.GetU8(bytes, 0);
            MinimumForceForCompressionDetectionKg = ByteParserHelper.GetU8(bytes, 1);
        }

        /// <summary>
        /// Returns minimum depth for compression detection.
        /// </summary>
        public ushort MinimumDepthForCompressionDetectionMm { get; }
        /// <summary>
        /// Returns minimum force for compression detection.
        /// </summary>
        public ushort MinimumForceForCompressionDetectionKg { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.CompressionDetection;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new CompressionDetection(bytes);
            return guideline.MinimumDepthForCompressionDetectionMm <= 0 ? Default : guideline;
        }
    }
}
