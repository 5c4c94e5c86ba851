/*
 * Collects the four lifetime statistics characteristics into one loggable object.
 * LifetimeDataProvider looks up the lifetime data service and returns null when the device lacks
 * it. It then reads each characteristic in turn, passing each type's Default as the template the
 * base provider deserializes the bytes into. GetDataToLog joins each part's key/value pairs in a
 * fixed order: CPR, battery, runtime, Skillguide.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Logging;
using SELDETO.PCL.Common;

namespace SELDETO.LifetimeData
{
    public class LifetimeData : ILoggable
    {
        public LifetimeData(CprStatistics cprStatistics,
            DisposableBatteryStatistics disposableBatteryStatistics,
            RunTimeStatistics runTimeStatistics,
            SkillguideStatistics skillguideStatistics)
        {
            CprStatistics = cprStatistics;
            DisposableBatteryStatistics = disposableBatteryStatistics;
            RunTimeStatistics = runTimeStatistics;
            SkillguideStatistics = skillguideStatistics;
        }

        public CprStatistics CprStatistics { get; }
        public DisposableBatteryStatistics DisposableBatteryStatistics { get; }
        public RunTimeStatistics RunTimeStatistics { get; }
        public SkillguideStatistics SkillguideStatistics { get; }

        /// <summary>
        /// All nine keys across the four parts are distinct, so LifetimeLogger can add them to a
        /// dictionary without a duplicate-key exception. A null part passed to the constructor
        /// would throw here.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetDataToLog()
        {
            return CprStatistics.GetDataToLog()
                .Concat(DisposableBatteryStatistics.GetDataToLog())
                .Concat(RunTimeStatistics.GetDataToLog())
                .Concat(SkillguideStatistics.GetDataToLog());
        }
    }

    public class LifetimeDataProvider : BaseCharacteristicsProvider
    {
        public static async Task<LifetimeData> GetDeviceLifetimeData(IDevice device)
        {
            var service = await device.GetServiceAsync(SeldetoConstants.Service.LifetimeData);

            // A missing service gives null rather than a partly filled object, and LifetimeLogger
            // treats that null as nothing to log.
            if (service == null) return null;

            // The reads are awaited one after another on the same service.
            var cprStatistics = await GetCharacteristicData(service, CprStatistics.Default);

            var disposableBatteryStatistics =
                await GetCharacteristicData(service, DisposableBatteryStatistics.Default);

            var runtimeStatistics = await GetCharacteristicData(service, RunTimeStatistics.Default);
            var skillGuideStatistics = await GetCharacteristicData(service, SkillguideStatistics.Default);
            return new LifetimeData(cprStatistics, disposableBatteryStatistics, runtimeStatistics,
                skillGuideStatistics);
        }
    }
}
