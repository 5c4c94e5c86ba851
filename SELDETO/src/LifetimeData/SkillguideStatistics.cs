/*
 * Holds the Skillguide's lifetime runtime in minutes and its button press count. Default has both
 * values at 0 and is only a template for the characteristics provider. Deserialize parses the
 * bytes read into a new instance, and Serialize throws NotSupportedException because the data is
 * read-only.
 */
using System;
using System.Collections.Generic;
using Zalrevel.Common.PCL;
using SELDETO.Logging;
using SELDETO.PCL.Common;

namespace SELDETO.LifetimeData
{
    public class SkillguideStatistics : BaseCharacteristic, ILoggable
    {
        public static readonly SkillguideStatistics Default = new SkillguideStatistics();

        private SkillguideStatistics()
        {
        }

        /// <summary>
        /// Expects at least 8 bytes: two unsigned 32-bit values at offsets 0 and 4.
        /// </summary>
        private SkillguideStatistics(byte[] bytes)
        {
            RuntimeMinutes = ByteParserHelper.GetU32(bytes, 0);
            ButtonPressCounter = ByteParserHelper.GetU32(bytes, 4);
        }

        public uint RuntimeMinutes { get; }

        public uint ButtonPressCounter { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.LifetimeDataService.SkillGuideStatistics;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new SkillguideStatistics(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Keys carry a "Skillguide." prefix so they stay apart from the manikin's own runtime keys
        /// in the merged log.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetDataToLog()
        {
            return new[]
            {
                new KeyValuePair<string, string>("Skillguide.RuntimeMinutes", RuntimeMinutes.ToString()),
                new KeyValuePair<string, string>("Skillguide.ButtonPressCounter", ButtonPressCounter.ToString()),
            };
        }
    }
}
