/*
 * Pairs a sensor's identification with its resting value for logging. It emits one entry keyed by
 * the sensor id.
 */
using System.Collections.Generic;
using SELDETO.Logging;

namespace SELDETO.GenericSensor
{
  public class GenericSensor : ILoggable
    {

        public Identification Identification { get; }
        public CurrentRawRestingValue CurrentRawRestingValue { get; }

        public GenericSensor(Identification identification, CurrentRawRestingValue currentRawRestingValue)
        {
            Identification = identification;
            CurrentRawRestingValue = currentRawRestingValue;
        }

        public IEnumerable<KeyValuePair<string, string>> GetDataToLog()
        {
            // For Id 3 and a value of 1200, this yields ("CurrentRawRestingValue-3", "1200"). Both
            // constructor arguments must be non-null here.
            return new []{new KeyValuePair<string, string>("CurrentRawRestingValue-" + Identification.Id, CurrentRawRestingValue.CurrentValue.ToString())};
        }
    }
}
