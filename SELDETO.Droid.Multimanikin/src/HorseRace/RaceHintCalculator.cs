/*
 * Keeps, per device ID, every compression deduction and, for ThirtyTwo and FifteenTwo sessions,
 * every ventilation deduction passed to AddScoreForHint. When asked, it averages each deduction
 * field over the stored entries and returns the hint with the leading deduction. One shared
 * instance holds both maps, and ClearStoredScore has to run first because it is the only place the
 * maps are created. GetHint sends compression-only sessions to a compression-only average and
 * every other session type to a path that weighs the top compression entry against the top
 * ventilation entry. Hand position is averaged only when the connected BLE device reports the
 * HRStandalone type.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;

namespace SELDETO.Droid.Multimanikin.HorseRace
{
    /// <summary>
    /// A single shared instance is reached through Instance, and the private constructor keeps
    /// callers from building their own.
    /// </summary>
    public sealed class RaceHintCalculator : IRaceHintCalculator
    {
        static readonly object padlock = new object();
        public static RaceHintCalculator Instance
        {
            get
            {
                // The instance is created on first access and then reused, so its maps persist
                // between races until ClearStoredScore replaces them.
                if (instance == null)
                {
                    instance = new RaceHintCalculator();
                }

                return instance;
            }
        }

        static RaceHintCalculator instance = null;

        /// <summary>
        /// Keyed by device ID string, each list grows by one entry per AddScoreForHint call and is
        /// averaged when a hint is requested.
        /// </summary>
        private IDictionary<string, List<CompressionScoreReduction>> _scoreReductionsPerDevice;
        /// <summary>
        /// This map is filled only for ThirtyTwo and FifteenTwo sessions, so in a
        /// compression-only race a device has no entry here.
        /// </summary>
        private IDictionary<string, List<VentilationScoreReduction>> _ventilationScoreReductionsPerDevice;

        private RaceHintCalculator()
        {

        }

        /// <summary>
        /// The compression deduction is appended for every session type, and the first call for a
        /// device creates its list.
        /// </summary>
        public void AddScoreForHint(string deviceId, CompressionScoreReduction compressionScoreReduction,
            VentilationScoreReduction ventilationScoreReduction, SessionType sessionType)
        {
            if (_scoreReductionsPerDevice.TryGetValue(deviceId, out var list))
            {
                list.Add(compressionScoreReduction);
            }
            else
            {
                _scoreReductionsPerDevice.Add(deviceId, new List<CompressionScoreReduction>
                {
                    compressionScoreReduction
                });
            }

            // For any other session type the ventilation argument is not stored.
            if (sessionType == SessionType.ThirtyTwo || sessionType == SessionType.FifteenTwo)
            {
                if (_ventilationScoreReductionsPerDevice.TryGetValue(deviceId, out var ventilationList))
                {
                    ventilationList.Add(ventilationScoreReduction);
                }
                else
                {
                    _ventilationScoreReductionsPerDevice.Add(deviceId, new List<VentilationScoreReduction>
                    {
                        ventilationScoreReduction
                    });
                }
            }
        }

        /// <summary>
        /// Any exception from the lookups below yields None instead, such as a device ID that is
        /// not a GUID or a device that is no longer connected.
        /// </summary>
        public HintOfImprovement GetHint(string deviceId, SessionType sessionType)
        {
            try
            {
                // Every session type other than CompressionsOnly takes the combined CPR path.
                if (sessionType == SessionType.CompressionsOnly)
                {
                    return GetCompressionOnlyHint(deviceId);
                }
                else
                {
                    return GetCPRHint(deviceId);
                }
            }
            catch (Exception e)
            {
                return HintOfImprovement.UnKnown;
            }
        }

        private HintOfImprovement GetCompressionOnlyHint(string deviceId)
        {
            // A device with no stored compression entries gets None.
            if (_scoreReductionsPerDevice.TryGetValue(deviceId, out var list))
            {
                var avgScoreReduction = new CompressionScoreReduction();
                // Each field is the mean over all stored entries; for example, three entries of 6,
                // 3 and 0 give 3.
                avgScoreReduction.CompressionCyclesScoreReduction = list.Sum(r => r.CompressionCyclesScoreReduction) / list.Count;
                avgScoreReduction.DeepDepthScoreReduction = list.Sum(r => r.DeepDepthScoreReduction) / list.Count;
                avgScoreReduction.DepthScoreReduction = list.Sum(r => r.DepthScoreReduction) / list.Count;
                avgScoreReduction.FlowFractionScoreReduction = list.Sum(r => r.FlowFractionScoreReduction) / list.Count;
                avgScoreReduction.IncompleteReleaseScoreReduction = list.Sum(r => r.IncompleteReleaseScoreReduction) / list.Count;
                avgScoreReduction.StrokeLengthScoreReduction = list.Sum(r => r.StrokeLengthScoreReduction) / list.Count;
                avgScoreReduction.TooHighRateScoreReduction = list.Sum(r => r.TooHighRateScoreReduction) / list.Count;
                avgScoreReduction.TooLowRateScoreReduction = list.Sum(r => r.TooLowRateScoreReduction) / list.Count;
                avgScoreReduction.VentilationCyclesScoreReduction = list.Sum(r => r.VentilationCyclesScoreReduction) / list.Count;
                // The ID is parsed as a GUID and matched against the adapter's connected devices;
                // First throws if the device is not connected, and GetHint turns that into None.
                if (Adapter.Current.ConnectedDevices.First(a => a.Key == Guid.Parse(deviceId)).Value.ManufacturerData.DeviceType == BleConstants.DeviceType.HRStandalone)
                {
                    avgScoreReduction.WrongHandPositionScoreReduction = list.Sum(r => r.WrongHandPositionScoreReduction) / list.Count;
                }
                else
                {
                    // Zeroing hand position means it adds no weight to the ranking for devices
                    // other than HRStandalone.
                    avgScoreReduction.WrongHandPositionScoreReduction = 0;
                }

                // If the sorted list is empty, FirstOrDefault gives a default pair, so the key is
                // the enum's default value.
                var hint = avgScoreReduction.GetReductionSortedList().FirstOrDefault();
                return hint.Key;
            }

            return HintOfImprovement.UnKnown;
        }

        private HintOfImprovement GetCPRHint(string deviceId)
        {
            // This stays null when the device has no compression entries, and the selection at the
            // end relies on that.
            IOrderedEnumerable<KeyValuePair<HintOfImprovement, int>> compHint = null;

            if (_scoreReductionsPerDevice.TryGetValue(deviceId, out var list))
            {
                var avgScoreReduction = new CompressionScoreReduction();
                avgScoreReduction.CompressionCyclesScoreReduction = list.Sum(r => r.CompressionCyclesScoreReduction) / list.Count;
                avgScoreReduction.DeepDepthScoreReduction = list.Sum(r => r.DeepDepthScoreReduction) / list.Count;
                avgScoreReduction.DepthScoreReduction = list.Sum(r => r.DepthScoreReduction) / list.Count;
                avgScoreReduction.FlowFractionScoreReduction = list.Sum(r => r.FlowFractionScoreReduction) / list.Count;
                avgScoreReduction.IncompleteReleaseScoreReduction = list.Sum(r => r.IncompleteReleaseScoreReduction) / list.Count;
                avgScoreReduction.StrokeLengthScoreReduction = list.Sum(r => r.StrokeLengthScoreReduction) / list.Count;
                avgScoreReduction.TooHighRateScoreReduction = list.Sum(r => r.TooHighRateScoreReduction) / list.Count;
                avgScoreReduction.TooLowRateScoreReduction = list.Sum(r => r.TooLowRateScoreReduction) / list.Count;
                avgScoreReduction.VentilationCyclesScoreReduction = list.Sum(r => r.VentilationCyclesScoreReduction) / list.Count;
                // This uses the same connection lookup and hand-position rule as the
                // compression-only path.
                if (Adapter.Current.ConnectedDevices.First(a => a.Key == Guid.Parse(deviceId)).Value.ManufacturerData.DeviceType == BleConstants.DeviceType.HRStandalone)
                {
                    avgScoreReduction.WrongHandPositionScoreReduction = list.Sum(r => r.WrongHandPositionScoreReduction) / list.Count;
                }
                else
                {
                    avgScoreReduction.WrongHandPositionScoreReduction = 0;
                }

                var hint = avgScoreReduction.GetReductionSortedList();
                compHint = hint;
            }

            // This stays null when the device has no ventilation entries, for example when only
            // compression-only scores were stored for it.
            IOrderedEnumerable<KeyValuePair<HintOfImprovement, int>> hintVents = null;
            if (_ventilationScoreReductionsPerDevice.TryGetValue(deviceId, out var listVent))
            {
                var avgScoreReduction = new VentilationScoreReduction();
                avgScoreReduction.VentilationCyclesScoreReduction = listVent.Sum(r => r.VentilationCyclesScoreReduction) / listVent.Count;
                avgScoreReduction.VentilationPauseScoreReduction = listVent.Sum(r => r.VentilationPauseScoreReduction) / listVent.Count;
                avgScoreReduction.VentilationRateTooSlowScoreReduction = listVent.Sum(r => r.VentilationRateTooSlowScoreReduction) / listVent.Count;
                avgScoreReduction.VentilationTooLittleVolumeScoreReduction = listVent.Sum(r => r.VentilationTooLittleVolumeScoreReduction) / listVent.Count;
                avgScoreReduction.VentilationTooMuchVolumeScoreReduction = listVent.Sum(r => r.VentilationTooMuchVolumeScoreReduction) / listVent.Count;
                avgScoreReduction.PreVentsTooFewScoreReduction = listVent.Sum(r => r.PreVentsTooFewScoreReduction) / listVent.Count;
                avgScoreReduction.PreVentsTooManyScoreReduction = listVent.Sum(r => r.PreVentsTooManyScoreReduction) / listVent.Count;
                hintVents = avgScoreReduction.GetReductionSortedList();
                if (Adapter.Current.ConnectedDevices.First(a => a.Key == Guid.Parse(deviceId)).Value.ManufacturerData.DeviceType == BleConstants.DeviceType.HRStandalone)
                {
                    avgScoreReduction.WrongHandPositionScoreReduction = listVent.Sum(r => r.WrongHandPositionScoreReduction) / listVent.Count;
                }
                else
                {
                    avgScoreReduction.WrongHandPositionScoreReduction = 0;
                }
            }

            // With no ventilation data the compression hint wins outright. If compression data is
            // also missing, compHint is null, the call throws and GetHint returns None.
            if (hintVents == null)
            {
                return compHint.First().Key;
            }
            else if (compHint == null)
            {
                return hintVents.First().Key;
            }
            else
            {
                // Ties go to ventilation because the comparison is strict: a top compression value
                // of 5 against a ventilation value of 5 returns the ventilation hint, while 6
                // against 5 returns the compression hint.
                if ((compHint.First().Value > hintVents.First().Value))
                {
                    return compHint.First().Key;
                }

                return hintVents.First().Key;
            }
        }

        /// <summary>
        /// This must run before the first AddScoreForHint or GetHint, since both maps start out
        /// null. Later calls drop every device's stored deductions.
        /// </summary>
        public void ClearStoredScore()
        {
            _scoreReductionsPerDevice = new ConcurrentDictionary<string, List<CompressionScoreReduction>>();
            _ventilationScoreReductionsPerDevice = new ConcurrentDictionary<string, List<VentilationScoreReduction>>();
        }
    }
}
