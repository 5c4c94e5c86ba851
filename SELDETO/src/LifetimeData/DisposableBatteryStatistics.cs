/*
 * Holds two lifetime battery counters: how often batteries were changed and how often a critical
 * level was reached. Default has both counters at 0 and acts only as the template for the
 * characteristics provider. Deserialize turns the bytes read into a new instance. Writing is not
 * supported, so Serialize throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Zalrevel.Common.PCL;
using SELDETO.Logging;
using SELDETO.PCL.Common;

namespace SELDETO.LifetimeData
{
    public class DisposableBatteryStatistics : BaseCharacteristic, ILoggable
    {
        public static readonly DisposableBatteryStatistics Default = new DisposableBatteryStatistics();

        private DisposableBatteryStatistics()
        {
        }

        /// <summary>
        /// Expects at least 4 bytes: two unsigned 16-bit counters at offsets 0 and 2, so each
        /// counter ranges from 0 to 65535.
        /// </summary>
        private DisposableBatteryStatistics(byte[] bytes)
        {
            BatteryChangeCounter = ByteParserHelper.GetU16(bytes, 0);
            CriticalBatteryLevelCounter = ByteParserHelper.GetU16(bytes, 2);
        }

        public ushort BatteryChangeCounter { get; }

        public ushort CriticalBatteryLevelCounter { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.LifetimeDataService.DisposableBatteryStatistics;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new DisposableBatteryStatistics(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<KeyValuePair<string, string>> GetDataToLog()
        {
            return new[]
            {
                new KeyValuePair<string, string>("BatteryChangeCounter", BatteryChangeCounter.ToString()),
                new KeyValuePair<string, string>("CriticalBatteryLevelCounter", CriticalBatteryLevelCounter.ToString())
            };
        }
    }

}
