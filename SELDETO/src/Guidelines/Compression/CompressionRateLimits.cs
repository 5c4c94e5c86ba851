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
    /// Use this type to set the upper and lower limits for accepted compression rates.
    /// </summary>
    public class CompressionRateLimits : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="CompressionRateLimits"/>.
        /// </summary>
        public static readonly CompressionRateLimits Default = new CompressionRateLimits(new Limits(100, 120));

        private CompressionRateLimits(Limits limits)
        {
            Limits = limits;
        }

        private CompressionRateLimits(byte[] bytes)
        {
            Limits = new Limits(ByteParserHelper.GetU8(bytes, 0), ByteParserHelper.GetU8(bytes, 1));
        }

        /// <summary>
        /// Returns the <see cref="Limits"/> of the compression rates.
        /// </summary>
        public Limits Limits { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.CompressionRate;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new CompressionRateLimits(bytes);
            return guideline.Limits.Upper <= 0 ? Default : guideline;
        }
    }
}
