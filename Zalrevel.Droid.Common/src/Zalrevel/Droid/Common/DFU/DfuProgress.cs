/*
 * Holds one progress snapshot of a device's DFU run: percent done, current and average speed, and
 * which part out of how many is being sent.
 */
namespace Zalrevel.Droid.Common.Dfu
{
    internal class DfuProgress
    {
        public string DeviceAddress { get; set; }

        public int PartsTotal { get; set; }

        public int CurrentPart { get; set; }

        public float AvgSpeed { get; set; }

        public float Speed { get; set; }

        public int Percent { get; set; }

        public DfuProgress(string deviceAddress, int percent, float speed, float avgSpeed, int currentPart, int partsTotal)
        {
            DeviceAddress = deviceAddress;
            Percent = percent;
            Speed = speed;
            AvgSpeed = avgSpeed;
            CurrentPart = currentPart;
            PartsTotal = partsTotal;
        }

        public override string ToString()
        {
            // For example, Percent 42, CurrentPart 1 and PartsTotal 2 give "42 % completed(1/2)".
            return Percent + " % completed(" + CurrentPart + "/" + PartsTotal + ")";
        }
    }
}
