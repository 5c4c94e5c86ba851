/*
 * Binds a device's Bluetooth LE characteristics to named properties, sends session commands
 * through the session-control characteristic, and decodes byte payloads into one shared Statistics
 * object. Call Initialize to create ScoreDetail and InitializeCharacteristics to bind the
 * properties before using any command or setter. Until then those members are null and calls on
 * them throw NullReferenceException. The async start methods build a three-byte command, then
 * write a one-byte CPR protocol value when the device offers that characteristic, then write the
 * command itself. Each Set method parses one payload through ByteParser into part of ScoreDetail.
 * CleanUp stops updates on the bound characteristics it lists.
 */
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Newtonsoft.Json;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using static Zalrevel.PCL.Bluetooth.BLE.BleConstants;
using static SELDETO.PCL.Common.Commands;
using static SELDETO.PCL.Common.SeldetoConstants.Characteristic;

namespace SELDETO.PCL.Helpers
{
    /// <summary>
    /// Most members are non-virtual; CleanUp, RetrieveScoring, RetrieveScoringAsync,
    /// ReadBatteryLevel and both events are virtual so a derived type can replace them.
    /// </summary>
    public class SessionHelperBase : ISessionHelper
    {
        /// <summary>
        /// Every Set and Add method writes into this object. It is null until Initialize runs, and
        /// each later Initialize call replaces it, which drops everything parsed so far.
        /// </summary>
        public Statistics ScoreDetail;
        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check even with no
        /// subscribers.
        /// </summary>
        public virtual event EventHandler<Statistics> ScoringRecieved = delegate { };

        /// <summary>
        /// All of these are filled by InitializeCharacteristics. HandPositionCompressionStatistics,
        /// PreVentilationStatistics and CPRProtocol are found with FirstOrDefault and stay null
        /// when the device lacks them. Code that uses them has to check for null, as CleanUp and
        /// SetCPRProtocolAsync do.
        /// </summary>
        public ICharacteristic SessionControl { get; set; }
        public ICharacteristic CompressionWave { get; set; }
        public ICharacteristic CompressionCompleteEvent { get; set; }
        public ICharacteristic VentilationCompleteEvent { get; set; }
        public ICharacteristic CompressionInactivityTime { get; set; }
        public ICharacteristic Feedback { get; set; }
        public ICharacteristic Scoring { get; set; }
        public ICharacteristic EpisodeDuration { get; set; }
        public ICharacteristic GeneralCompressionStatistics { get; set; }
        public ICharacteristic RateCompressionStatistics { get; set; }
        public ICharacteristic HandPositionCompressionStatistics { get; set; }
        public ICharacteristic DepthCompressionStatistics { get; set; }
        public ICharacteristic GeneralVentilationStatistics { get; set; }
        public ICharacteristic VentilationVolumeStatistics { get; set; }
        public ICharacteristic PreVentilationStatistics { get; set; }
        public ICharacteristic BatteryLevel { get; set; }
        public ICharacteristic CPRProtocol { get; set; }

        /// <summary>
        /// Also starts with an empty delegate, for the same reason as ScoringRecieved.
        /// </summary>
        public virtual event EventHandler<BatteryLevel> BatteryLevelRecieved = delegate { };



        /// <summary>
        /// Must run before any Set method or AddCompressionEvent, since those dereference
        /// ScoreDetail without checking it.
        /// </summary>
        public void Initialize()
        {
            ScoreDetail = new Statistics();
        }

        /// <summary>
        /// Binds each property to the characteristic whose ID equals a known constant. First throws
        /// InvalidOperationException when nothing matches. Most lookups wrap that in a
        /// ZalrevelException with a distinct code, so the code shows which lookup failed. Lookups
        /// run in order and stop at the first failure, which leaves every later property
        /// unassigned.
        /// </summary>
        public void InitializeCharacteristics(IEnumerable<ICharacteristic> characteristics)
        {
            // Not wrapped, so a missing session-control characteristic surfaces as the raw
            // InvalidOperationException rather than a ZalrevelException.
            SessionControl = characteristics.First(x => x.ID.Equals(SessionService.SessionControl));

            try
            {
                Scoring = characteristics.First(x => x.ID.Equals(SessionService.Scoring));
            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP6");
            }

            // These three lookups are unwrapped too, so a missing general, depth or rate
            // statistics characteristic throws InvalidOperationException directly.
            GeneralCompressionStatistics = characteristics.First(x => x.ID.Equals(SessionService.CompressionStatistics.General));
            DepthCompressionStatistics = characteristics.First(x => x.ID.Equals(SessionService.CompressionStatistics.Depth));
            RateCompressionStatistics = characteristics.First(x => x.ID.Equals(SessionService.CompressionStatistics.Rate));

            // Optional: FirstOrDefault yields null instead of throwing, so a device without
            // hand-position statistics still initializes.
            HandPositionCompressionStatistics = characteristics.FirstOrDefault(x => x.ID.Equals(SessionService.CompressionStatistics.HandPosition));

            try
            {
                EpisodeDuration = characteristics.First(x => x.ID.Equals(SessionService.EpisodeDuration));
            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP6120");
            }

            try
            {
                CompressionWave = characteristics.First(x => x.ID.Equals(CompressionService.CompressionWave));

            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP61202");
            }

            try
            {
                CompressionCompleteEvent = characteristics.First(x => x.ID.Equals(CompressionService.CompressionCompleteEvent));

            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP612021");
            }

            try
            {
                CompressionInactivityTime = characteristics.First(x => x.ID.Equals(CompressionService.CompressionInactivityTime));

            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP61202153");
            }

            try
            {
                Feedback = characteristics.First(x => x.ID.Equals(FeedbackService.Feedback));

            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP612021533");
            }

            try
            {

                // The ID constant comes from the shared BLE library rather than the session
                // constants. A missing battery characteristic fails initialization with its own
                // code.
                BatteryLevel = characteristics.First(x => x.ID.Equals(BleConstants.Characteristic.BatteryService.BatteryLevel));

            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP612021534");
            }


            try
            {

                // Prefers the 1Ml variant. Only when that is absent does the plain event become
                // required, so the block throws only when neither is present. Example: a list
                // holding just the plain event ends with VentilationCompleteEvent bound to that
                // one.
                VentilationCompleteEvent = characteristics.FirstOrDefault(x => x.ID.Equals(VentilationService.VentilationCompleteEvent1Ml));

                if (VentilationCompleteEvent == null)
                {
                    VentilationCompleteEvent = characteristics.First(x => x.ID.Equals(VentilationService.VentilationCompleteEvent));
                }
            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP6120215");
            }

            try
            {
                GeneralVentilationStatistics = characteristics.First(x => x.ID.Equals(SessionService.VentilationStatistics.General));

            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP61");
            }

            try
            {
                VentilationVolumeStatistics = characteristics.First(x => x.ID.Equals(SessionService.VentilationStatistics.Volume));

            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP612");
            }

            try
            {
                // FirstOrDefault does not throw on no match, so this catch runs only if
                // enumerating the list or comparing an ID throws. A missing characteristic just
                // leaves the property null.
                PreVentilationStatistics = characteristics.FirstOrDefault(x => x.ID.Equals(SessionService.VentilationStatistics.PreVentilationStatistics));

            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP123612");
            }

            try
            {
                // Optional as well; when CPRProtocol stays null, SetCPRProtocolAsync skips its
                // write entirely.
                CPRProtocol = characteristics.FirstOrDefault(x => x.ID.Equals(SessionService.CPRProtocol));
            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem initializing characteristics", ex, "QP1236121");
            }
        }



        /// <summary>
        /// Stops updates on eight characteristics and skips any that are null, so it does not throw
        /// after a partial InitializeCharacteristics. Scoring, EpisodeDuration, CPRProtocol and the
        /// statistics characteristics other than PreVentilationStatistics are left untouched.
        /// </summary>
        public virtual void CleanUp()
        {
            if (SessionControl != null) { SessionControl.StopUpdates(); }
            if (CompressionWave != null) { CompressionWave.StopUpdates(); }
            if (VentilationCompleteEvent != null) { VentilationCompleteEvent.StopUpdates(); }
            if (CompressionCompleteEvent != null) { CompressionCompleteEvent.StopUpdates(); }
            if (CompressionInactivityTime != null) { CompressionInactivityTime.StopUpdates(); }
            if (Feedback != null) { Feedback.StopUpdates(); }
            if (BatteryLevel != null) { BatteryLevel.StopUpdates(); }
            if (PreVentilationStatistics != null) { PreVentilationStatistics.StopUpdates(); }
        }



        /// <summary>
        /// First builds the command bytes, then awaits the CPR protocol write, then writes the
        /// command and returns its WriteEventArgs. Because of this order the protocol write
        /// completes before the command write begins. A failure while building the bytes is wrapped
        /// in ZalrevelException. Failures in either write propagate unwrapped.
        /// </summary>
        public async Task<WriteEventArgs> AutoStartAsync(SessionType sessionType, DeviceType deviceType)
        {
            // ConfigureSession fills this buffer: byte 0 is the command, byte 1 the compression
            // count and byte 2 the ventilation count.
            var autoStart = new byte[3];

            try
            {
                ConfigureSession(sessionType, autoStart, Commands.SessionControl.Autostart);
            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a autostarting async", ex, "QP703");
            }

            await SetCPRProtocolAsync(sessionType, deviceType);

            return await SessionControl.WriteAsync(autoStart);
        }

        /// <summary>
        /// Same order as AutoStartAsync but sends the Start command. Example: ThirtyTwo produces
        /// the bytes {Start, 30, 2}, written after the protocol byte 1.
        /// </summary>
        public async Task<WriteEventArgs> StartAsync(SessionType sessionType, DeviceType deviceType)
        {
            var startCommand = new byte[3];

            try
            {
                ConfigureSession(sessionType, startCommand, Commands.SessionControl.Start);
            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a autostarting async", ex, "QP703");
            }

            await SetCPRProtocolAsync(sessionType, deviceType);

            return await SessionControl.WriteAsync(startCommand);
        }

        /// <summary>
        /// Writes one byte chosen from the session type and device type, and does nothing when the
        /// device has no CPRProtocol characteristic. The checks run top to bottom, so
        /// CompressionsOnly and Choking pick their value whatever the device is.
        /// </summary>
        private async Task SetCPRProtocolAsync(SessionType sessionType, DeviceType deviceType)
        {
            if (CPRProtocol != null)
            {
                var protocol = new byte[1];

                if (sessionType == SessionType.CompressionsOnly)
                {
                    protocol[0] = 3;
                }
                else if (sessionType == SessionType.Choking)
                {
                    protocol[0] = 6;
                }
                else if ((deviceType == DeviceType.DEFIBRILLATOR_HS2) && (sessionType == SessionType.FifteenTwo))
                {
                    protocol[0] = 2;
                }
                else
                {
                    protocol[0] = 1;
                }

                await CPRProtocol.WriteAsync(protocol);
            }
        }

        /// <summary>
        /// Fills data in place, so data must hold at least three bytes. A session type not listed
        /// in the switch keeps both counts at 0, the same as Choking. Convert.ToByte throws
        /// OverflowException above 255, so 255 for CompressionsOnly is the largest count that fits.
        /// </summary>
        private static void ConfigureSession(SessionType sessionType, byte[] data, SessionControl sessionControl)
        {
            int compressions = 0;
            int ventilations = 0;
            switch (sessionType)
            {
                case SessionType.CompressionsOnly:
                    compressions = 255;
                    ventilations = 0;
                    break;
                case SessionType.ThirtyTwo:
                    compressions = 30;
                    ventilations = 2;
                    break;
                case SessionType.FifteenTwo:
                    compressions = 15;
                    ventilations = 2;
                    break;
                case SessionType.Choking:
                    compressions = 0;
                    ventilations = 0;
                    break;
            }
            // Example: CompressionsOnly with Autostart yields {Autostart, 255, 0}, and Choking
            // with Start yields {Start, 0, 0}.
            data[0] = Convert.ToByte(sessionControl);
            data[1] = Convert.ToByte(compressions);
            data[2] = Convert.ToByte(ventilations);
        }

        /// <summary>
        /// Builds the same three-byte layout as AutoStartAsync but writes no CPR protocol byte and
        /// uses the synchronous Write. Choking is not listed, so it gets 0 and 0 by default,
        /// matching ConfigureSession.
        /// </summary>
        public void AutoStart(SessionType sessionType)
        {
            int compressions = 0;
            int ventilations = 0;
            switch (sessionType)
            {
                case SessionType.CompressionsOnly:
                    compressions = 255;
                    ventilations = 0;
                    break;
                case SessionType.ThirtyTwo:
                    compressions = 30;
                    ventilations = 2;
                    break;
                case SessionType.FifteenTwo:
                    compressions = 15;
                    ventilations = 2;
                    break;
            }

            byte[] data =
                {
                    Convert.ToByte(Commands.SessionControl.Autostart),
                    Convert.ToByte(compressions),
                    Convert.ToByte(ventilations)
                };

            // Removing the handler before adding it keeps exactly one subscription, however many
            // times AutoStart is called.
            SessionControl.CharacteristicWriteCompleted -= SessionControlCharacteristicsWriteCompleted;
            SessionControl.CharacteristicWriteCompleted += SessionControlCharacteristicsWriteCompleted;

            SessionControl.Write(data);
        }

        private void SessionControlCharacteristicsWriteCompleted(object sender, WriteEventArgs args)
        {
        }

        /// <summary>
        /// Sends the Stop command as a single byte and completes when that write does. Unlike the
        /// start methods it returns no WriteEventArgs.
        /// </summary>
        public async Task StopAsync()
        {
            await SessionControl.WriteAsync(new[] { Convert.ToByte(Commands.SessionControl.Stop) });
        }

        /// <summary>
        /// Stop, Abort and Config each write one command byte through the Write overload that takes
        /// a GattFormat, here Uint8.
        /// </summary>
        public void Stop()
        {
            SessionControl.Write((byte)Commands.SessionControl.Stop, GattFormat.Uint8, 0);
        }

        public void Abort()
        {
            SessionControl.Write((byte)Commands.SessionControl.Abort, GattFormat.Uint8, 0);
        }

        public void Config()
        {
            SessionControl.Write((byte)Commands.SessionControl.Config, GattFormat.Uint8, 0);
        }

        /// <summary>
        /// The base version throws NotImplementedException, so only an overriding derived type can
        /// serve this call.
        /// </summary>
        public virtual void RetrieveScoring(IAdapter adapter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Requires Initialize first. The compression score and its reductions are parsed on every
        /// call. The ventilation score and its reductions are parsed only when the payload itself
        /// reports ThirtyTwo, not based on the type given to the start methods. For any other type
        /// those fields keep whatever they held before.
        /// </summary>
        public void SetScoring(byte[] recievedScoring)
        {
            SessionType sessionType = ByteParser.Scoring.GetSessionType(recievedScoring);
            ScoreDetail.TotalScore = ByteParser.Scoring.GetTotalScore(recievedScoring);
            ScoreDetail.CompressionScore = ByteParser.Scoring.Compressions.GetScore(recievedScoring);

            #region Compression Scoring
            ScoreDetail.CompressionScoreReduction.FlowFractionScoreReduction = ByteParser.Scoring.Compressions.GetFlowFractionScoreReduction(recievedScoring);
            ScoreDetail.CompressionScoreReduction.IncompleteReleaseScoreReduction = ByteParser.Scoring.Compressions.GetIncompleteReleaseScoreReduction(recievedScoring);
            ScoreDetail.CompressionScoreReduction.DepthScoreReduction = ByteParser.Scoring.Compressions.GetDepthScoreReduction(recievedScoring);
            ScoreDetail.CompressionScoreReduction.DeepDepthScoreReduction = ByteParser.Scoring.Compressions.GetDeepDepthScoreReduction(recievedScoring);
            ScoreDetail.CompressionScoreReduction.StrokeLengthScoreReduction = ByteParser.Scoring.Compressions.GetStrokeLengthScoreReduction(recievedScoring);
            ScoreDetail.CompressionScoreReduction.TooLowRateScoreReduction = ByteParser.Scoring.Compressions.GetTooLowRateScoreReduction(recievedScoring);
            ScoreDetail.CompressionScoreReduction.TooHighRateScoreReduction = ByteParser.Scoring.Compressions.GetTooHighRateScoreReduction(recievedScoring);
            ScoreDetail.CompressionScoreReduction.WrongHandPositionScoreReduction = ByteParser.Scoring.Compressions.GetWrongHandPositionScoreReduction(recievedScoring);
            ScoreDetail.CompressionScoreReduction.CompressionCyclesScoreReduction = ByteParser.Scoring.Compressions.GetCyclesScoreReduction(recievedScoring);
            #endregion

            // Example: a FifteenTwo payload skips this block even though that session has two
            // ventilations per cycle, so VentilationScore stays unchanged.
            if (sessionType == SessionType.ThirtyTwo)
            {
                ScoreDetail.VentilationScore = ByteParser.Scoring.Ventilations.GetScore(recievedScoring);

                #region Ventilation Scoring
                ScoreDetail.VentilationScoreReduction.VentilationTooLittleVolumeScoreReduction = ByteParser.Scoring.Ventilations.GetTooLittleVolumeScoreReduction(recievedScoring);
                ScoreDetail.VentilationScoreReduction.VentilationTooMuchVolumeScoreReduction = ByteParser.Scoring.Ventilations.GetTooMuchVolumeScoreReduction(recievedScoring);
                ScoreDetail.VentilationScoreReduction.VentilationRateTooSlowScoreReduction = ByteParser.Scoring.Ventilations.GetRateTooSlowScoreReduction(recievedScoring);
                ScoreDetail.VentilationScoreReduction.VentilationCyclesScoreReduction = ByteParser.Scoring.Ventilations.GetVentCyclesScoreReduction(recievedScoring);
                ScoreDetail.VentilationScoreReduction.PreVentsTooFewScoreReduction = ByteParser.Scoring.Ventilations.GetPreVentsTooFewScoreReduction(recievedScoring);
                ScoreDetail.VentilationScoreReduction.PreVentsTooManyScoreReduction = ByteParser.Scoring.Ventilations.GetPreVentsTooManyScoreReduction(recievedScoring);
                #endregion
            }
        }

        public void SetCompressionGeneralStatistics(byte[] recievedStatistics)
        {
            // Replaces CompressionStatistics with a new object, so this must run before the
            // hand-position, depth and rate setters. Calling it after them discards the values
            // they wrote.
            ScoreDetail.CompressionStatistics = new StatisticsDetail();
            ScoreDetail.CompressionStatistics.NumberOfCompressions = ByteParser.Statistics.GeneralCompression.GetNumberOfCompressions(recievedStatistics);
            ScoreDetail.CompressionStatistics.NumberOfCompressionCycles = ByteParser.Statistics.GeneralCompression.GetNumberofCompressionCycles(recievedStatistics);
            ScoreDetail.CompressionStatistics.AverageNumberOfCompressionsPerCycle = ByteParser.Statistics.GeneralCompression.GetAverageNumberOfCompressionsPerCycle(recievedStatistics);
            ScoreDetail.CompressionStatistics.MinimumCompressionsInCycle = ByteParser.Statistics.GeneralCompression.GetMinNumberOfCompressionsPerformedInACycle(recievedStatistics);
            ScoreDetail.CompressionStatistics.MaximumCompressionsInACycle = ByteParser.Statistics.GeneralCompression.GetMaxNumberOfCompressionsPerformedInACycle(recievedStatistics);
            ScoreDetail.CompressionStatistics.NumberofCompressionInactivityPeriods = ByteParser.Statistics.GeneralCompression.GetNumberOfInactivityPeriods(recievedStatistics);
            ScoreDetail.CompressionStatistics.NumberofCompressionsWithNoErrors = ByteParser.Statistics.GeneralCompression.GetNumberofCompressionsWithNoErrors(recievedStatistics);
            ScoreDetail.CompressionStatistics.HandsOnTime = ByteParser.Statistics.GeneralCompression.GetHandsOnTime(recievedStatistics);
            ScoreDetail.CompressionStatistics.PercentHandsOnTime = ByteParser.Statistics.GeneralCompression.GetPercentHandsOnTime(recievedStatistics);
        }

        /// <summary>
        /// Adds one field to the CompressionStatistics object created by
        /// SetCompressionGeneralStatistics. The depth and rate setters below work the same way.
        /// </summary>
        public void SetCompressionHandPositionStatistics(byte[] recievedStatistics)
        {
            ScoreDetail.CompressionStatistics.PercentCompressionsWithCorrectHandPosition = ByteParser.Statistics.HandsPosition.GetPercentCompressionsWithCorrectHandPosition(recievedStatistics);
        }

        public void SetCompressionDepthStatistics(byte[] recievedStatistics)
        {
            ScoreDetail.CompressionStatistics.AverageCompressionDepth = ByteParser.Statistics.Depth.GetAverageCompressionDepth(recievedStatistics);
            ScoreDetail.CompressionStatistics.StandardDeviationCompressionDepth = ByteParser.Statistics.Depth.GetStandardDeviationCompressionDepth(recievedStatistics);
            ScoreDetail.CompressionStatistics.PercentAdequateDepth = ByteParser.Statistics.Depth.GetPercentAdequateDepth(recievedStatistics);
            ScoreDetail.CompressionStatistics.PercentTooShallowDepth = ByteParser.Statistics.Depth.GetPercentTooShallowDepth(recievedStatistics);
            ScoreDetail.CompressionStatistics.PercentTooDeepDepth = ByteParser.Statistics.Depth.GetPercentTooDeepDepth(recievedStatistics);
            ScoreDetail.CompressionStatistics.PercentCompressionsWithCompleteRelease = ByteParser.Statistics.Depth.GetPercentCompressionsWithCompleteRelease(recievedStatistics);
        }

        public void SetCompressionRateStatistics(byte[] recievedStatistics)
        {
            ScoreDetail.CompressionStatistics.AverageCompressionRate = ByteParser.Statistics.Rate.GetAverageCompressionRate(recievedStatistics);
            ScoreDetail.CompressionStatistics.StandardDeviationCompressionRate = ByteParser.Statistics.Rate.GetStandardDeviationCompressionRate(recievedStatistics);
            ScoreDetail.CompressionStatistics.PercentAdequateRate = ByteParser.Statistics.Rate.GetPercentAdequateRate(recievedStatistics);
            ScoreDetail.CompressionStatistics.PercentCompressionsTooSlow = ByteParser.Statistics.Rate.GetPercentCompressionsTooSlowRate(recievedStatistics);
            ScoreDetail.CompressionStatistics.PercentCompressionsTooFast = ByteParser.Statistics.Rate.GetPercentCompressionsTooFastRate(recievedStatistics);
        }

        /// <summary>
        /// Unlike the general compression setter, the ventilation setters write into the existing
        /// VentilationStatistics object instead of creating one. None of them clears another's
        /// fields, so they can run in any order.
        /// </summary>
        public void SetGeneralVentilationStatistics(byte[] recievedStatistics)
        {
            ScoreDetail.VentilationStatistics.NumberOfVentilations = ByteParser.Statistics.GeneralVentilation.GetNumberOfVentilations(recievedStatistics);
            ScoreDetail.VentilationStatistics.NumberOfVentilationCycles = ByteParser.Statistics.GeneralVentilation.GetNumberOfVentilationCycles(recievedStatistics);
            ScoreDetail.VentilationStatistics.AverageNumberOfVentilationsPerCycle = ByteParser.Statistics.GeneralVentilation.GetAverageNumberVentilationsPerCycle(recievedStatistics);
            ScoreDetail.VentilationStatistics.MinNumberOfVentilationsInACycle = ByteParser.Statistics.GeneralVentilation.GetMinNumberVentilationsInACycle(recievedStatistics);
            ScoreDetail.VentilationStatistics.MaxNumberOfVentilationsInACycle = ByteParser.Statistics.GeneralVentilation.GetMaxNumberOfVentilationsInACycle(recievedStatistics);
        }

        public void SetVentilationVolumeStatistics(byte[] recievedStatistics)
        {
            ScoreDetail.VentilationStatistics.AverageVolume = ByteParser.Statistics.VentilationVolume.GetAverageVolume(recievedStatistics);
            // If the parsed deviation has a fraction, the cast to int truncates it toward zero.
            // Example: 12.7 is stored as 12.
            ScoreDetail.VentilationStatistics.StandardDeviationOnVolume = (int)ByteParser.Statistics.VentilationVolume.GetStandardDeviationOnVolume(recievedStatistics);
            ScoreDetail.VentilationStatistics.PercentageAdequateVolume = ByteParser.Statistics.VentilationVolume.GetPercentAdequateVolume(recievedStatistics);
            ScoreDetail.VentilationStatistics.PercentageTooLowVolume = ByteParser.Statistics.VentilationVolume.GetPercentTooLowVolume(recievedStatistics);
            ScoreDetail.VentilationStatistics.PercentageTooHighVolume = ByteParser.Statistics.VentilationVolume.GetPercentTooHighVolume(recievedStatistics);
        }

        /// <summary>
        /// Sets the session's total time from the episode-duration payload.
        /// </summary>
        public void SetEpisodeDuration(byte[] episodeDuration)
        {
            ScoreDetail.TotalTime = ByteParser.EpisodeDuration.Duration(episodeDuration);
        }

        public void SetPreVentilationStatistics(byte[] preVentilationStatistics)
        {
            // Only the pre-ventilation count is taken from this payload.
            ScoreDetail.VentilationStatistics.NumberOfPreVentilations = ByteParser.Statistics.PreVentilations.NumberOfPreVentilations(preVentilationStatistics);
        }

        /// <summary>
        /// Appends without checking for duplicates, so adding the same event twice stores it twice.
        /// </summary>
        public void AddCompressionEvent(CompressionEvent ce)
        {
            ScoreDetail.CompressionEvents.Add(ce);
        }

        /// <summary>
        /// The base version does nothing; a derived type can override it to read the battery level.
        /// </summary>
        public virtual void ReadBatteryLevel(IAdapter adapter)
        {
            
        }

        /// <summary>
        /// The base version throws NotImplementedException, as RetrieveScoring does.
        /// </summary>
        public virtual Task<Statistics> RetrieveScoringAsync(IAdapter adapter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the session-control characteristic, takes its first byte as an unsigned value and
        /// maps that number to SessionControl. The byte is turned into a numeric string first, and
        /// Enum.Parse accepts numeric strings. A byte with no named member therefore comes back as
        /// that numeric SessionControl value rather than failing as an unknown name.
        /// </summary>
        public async Task<SessionControl> ReadCurrentSessionStateAsync() {
            var result =  await SessionControl.StartReadAsync();
            var value = result.Characteristic.Value;
            // Example: a first byte of 3 becomes the string "3", which Enum.Parse turns into the
            // SessionControl value 3.
            var score = Zalrevel.Common.PCL.ByteParserHelper.GetU8(value, 0);
            var enumString = score.ToString();
            var enumValue = (SessionControl) Enum.Parse(typeof(SessionControl), enumString);

            return enumValue;
        }
    }
}
