/*
 * Reads the session service's two scoring settings from a device and pairs them in a Session. Each
 * setting is fetched with its Default as the template, and the generic argument fixes the result
 * type. The service lookup result is passed on without a null check, leaving any fallback to
 * GetCharacteristicData.
 */
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;

namespace SELDETO.Sessions
{
    public class Session
    {
        /// <summary>
        /// The parameter order, moving average first, is the reverse of the property order, so
        /// check call sites when adding arguments.
        /// </summary>
        public Session(MovingAverageScoringMode movingAverageScoringMode, ScoringMode scoringAvailable)
        {
            ScoringMode = scoringAvailable;
            MovingAverageScoringMode = movingAverageScoringMode;
        }

        public ScoringMode ScoringMode { get; }
        public MovingAverageScoringMode MovingAverageScoringMode { get; }
    }

    public class SessionProvider : BaseCharacteristicsProvider
    {
        public static async Task<Session> GetDeviceScoringOrDefault(IDevice device)
        {
            var service =
                await device.GetServiceAsync(SELDETO.PCL.Common.SeldetoConstants.Service.Session);
            var movingAverageScoringMode =
                await GetCharacteristicData<MovingAverageScoringMode>(service,
                    MovingAverageScoringMode.Default);
            var scoringAvailable = await GetCharacteristicData<ScoringMode>(service, ScoringMode.Default);

            return new Session(movingAverageScoringMode, scoringAvailable);
        }
    }
}
