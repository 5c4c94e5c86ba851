/*
 * Holds the lifetime runtime counters: minutes run on batteries, minutes run on the adapter, and
 * the number of power-ons. Default has all counters at 0 and serves only as the template for the
 * characteristics provider. Deserialize builds a parsed instance from the characteristic's bytes.
 * The data is read-only, so Serialize throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Zalrevel.Common.PCL;
using SELDETO.Logging;
using SELDETO.PCL.Common;

namespace SELDETO.LifetimeData
{
    public class RunTimeStatistics : BaseCharacteristic, ILoggable
    {
        public static readonly RunTimeStatistics Default = new RunTimeStatistics();

        private RunTimeStatistics()
        {
        }

        /// <summary>
        /// Expects at least 12 bytes: three unsigned 32-bit values at offsets 0, 4 and 8, in the
        /// order batteries minutes, adapter minutes, power-on count.
        /// </summary>
        private RunTimeStatistics(byte[] bytes)
        {
            RuntimeBatteriesMinutes = ByteParserHelper.GetU32(bytes, 0);
            RuntimeAdapterMinutes = ByteParserHelper.GetU32(bytes, 4);
            PowerOnCounter = ByteParserHelper.GetU32(bytes, 8);
        }

        public uint RuntimeBatteriesMinutes { get; }

        public uint RuntimeAdapterMinutes { get; }

        public uint PowerOnCounter { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.LifetimeDataService.RunTimeStatistics;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new RunTimeStatistics(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<KeyValuePair<string, string>> GetDataToLog()
        {
            return new[]
            {
                new KeyValuePair<string, string>("RuntimeBatteriesMinutes", RuntimeBatteriesMinutes.ToString()),
                new KeyValuePair<string, string>("RuntimeAdapterMinutes", RuntimeAdapterMinutes.ToString()),
                new KeyValuePair<string, string>("PowerOnCounter", PowerOnCounter.ToString()),
            };
        }
    }
}
