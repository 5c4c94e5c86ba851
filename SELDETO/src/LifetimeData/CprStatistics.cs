/*
 * Holds the lifetime compression and ventilation counters read from the device. Default is built
 * with the empty constructor, so both counters are 0, and it serves as the template handed to the
 * characteristics provider. Deserialize then builds a new parsed instance from the bytes read. The
 * type is read-only, so Serialize throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Zalrevel.Common.PCL;
using SELDETO.Logging;
using SELDETO.PCL.Common;

namespace SELDETO.LifetimeData
{
    public class CprStatistics : BaseCharacteristic, ILoggable
    {
        public static readonly CprStatistics Default = new CprStatistics();

        private CprStatistics()
        {
        }

        /// <summary>
        /// Expects at least 8 bytes: two unsigned 32-bit counters at offsets 0 and 4, decoded by
        /// ByteParserHelper.
        /// </summary>
        private CprStatistics(byte[] bytes)
        {
            CompressionsCounter = ByteParserHelper.GetU32(bytes, 0);
            VentilationsCounter = ByteParserHelper.GetU32(bytes, 4);
        }

        public uint CompressionsCounter { get; }
        public uint VentilationsCounter { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.LifetimeDataService.CprStatistics;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new CprStatistics(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// These keys do not clash with the other lifetime statistics, so they can be merged into
        /// one dictionary.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetDataToLog()
        {
            return new[]
            {
                new KeyValuePair<string, string>("CompressionsCounter", CompressionsCounter.ToString()),
                new KeyValuePair<string, string>("VentilationsCounter", VentilationsCounter.ToString())
            };
        }
    }
}
