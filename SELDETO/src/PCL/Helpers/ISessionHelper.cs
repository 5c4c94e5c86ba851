/*
 * Declares session control over a device's BLE characteristics: InitializeCharacteristics receives
 * a characteristic set, and the properties each hold one characteristic for a role such as
 * SessionControl, Scoring or BatteryLevel. Some operations come in a void form and an awaitable
 * form. The void RetrieveScoring and ReadBatteryLevel return nothing, so within this interface
 * their results can reach callers only through the ScoringRecieved and BatteryLevelRecieved
 * events.
 */
using System;
using System.Collections.Generic;

using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Models;
using System.Threading.Tasks;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.Helpers
{
	public interface ISessionHelper
	{
        event EventHandler<Statistics> ScoringRecieved;
        event EventHandler<BleConstants.BatteryLevel> BatteryLevelRecieved;

        ICharacteristic SessionControl { get; set; }

        ICharacteristic CompressionWave { get; set; }
        ICharacteristic CompressionCompleteEvent { get; set; }
        ICharacteristic CompressionInactivityTime { get; set; }
        ICharacteristic VentilationCompleteEvent { get; set; }
        ICharacteristic Feedback { get; set; }

        ICharacteristic Scoring { get; set; }

        ICharacteristic EpisodeDuration { get; set; }

        ICharacteristic GeneralCompressionStatistics { get; set; }
        ICharacteristic RateCompressionStatistics { get; set; }
        ICharacteristic DepthCompressionStatistics { get; set; }
        ICharacteristic HandPositionCompressionStatistics { get; set; }


		ICharacteristic BatteryLevel { get; set; }

		void InitializeCharacteristics(IEnumerable<ICharacteristic> characteristics);

		void CleanUp();

        void AutoStart(SessionType sessionType);

        /// <summary>
        /// Unlike AutoStart, the awaitable start forms also take the device type and return the
        /// write result.
        /// </summary>
        Task<WriteEventArgs> AutoStartAsync(SessionType sessionType,
            BleConstants.DeviceType deviceType);

        Task<WriteEventArgs> StartAsync(SessionType sessionType, 
            BleConstants.DeviceType deviceType);

        void Stop();

        void Abort();

        void Config();

        Task<Statistics> RetrieveScoringAsync(IAdapter adapter);
        void RetrieveScoring(IAdapter adapter);
        void ReadBatteryLevel(IAdapter adapter);

        /// <summary>
        /// Reports the current state as a SessionControl command value, for example Start or Pause.
        /// </summary>
        Task<Commands.SessionControl> ReadCurrentSessionStateAsync();

        void AddCompressionEvent(CompressionEvent ce);
    }
}
