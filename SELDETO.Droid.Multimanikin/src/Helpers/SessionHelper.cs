/*
 * Drives the same scoring retrieval as an event-driven chain on a BLE adapter, and also serves
 * battery-level reads. The adapter constructor subscribes OnCharacteristicRead to the adapter's
 * read-completion event. RetrieveScoring starts the chain by reading the scoring characteristic;
 * each completed read then decodes its payload and starts the next read, until the
 * episode-duration step raises ScoringRecieved with base.ScoreDetail. Battery results go out
 * through BatteryLevelRecieved, and CleanUp removes the subscription again.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using static Zalrevel.PCL.Bluetooth.BLE.BleConstants;
using System;

namespace SELDETO.Droid.Multimanikin.Helpers
{
    public class SessionHelper : SessionHelperBase
    {
        IAdapter _adapter;

        /// <summary>
        /// Initialized with an empty delegate, so the event always has at least one handler and can
        /// be raised with no subscribers.
        /// </summary>
        public override event EventHandler<SELDETO.PCL.Models.Statistics> ScoringRecieved = delegate { };

        public override event EventHandler<BatteryLevel> BatteryLevelRecieved = delegate { };

        /// <summary>
        /// This constructor attaches no read-completion handler and leaves _adapter null, so
        /// CleanUp has nothing to remove.
        /// </summary>
        public SessionHelper() : base()
        {
            Initialize();
        }

        public SessionHelper(IAdapter adapter) : base()
        {
            Initialize();
            _adapter = adapter;
            // This subscription is what lets the chain advance from one read to the next; CleanUp
            // removes it.
            _adapter.CharacteristicReadCompleted += OnCharacteristicRead;
        }

        /// <summary>
        /// Starts the reading process for scoring, advanced to minitormode scoring when charachteristic data is completely retrieved.
        /// </summary>
        public override void RetrieveScoring(IAdapter adapter)
        {
            // Only starts the first read. The decoded result arrives later through
            // OnCharacteristicRead, which advances the chain step by step.
            Scoring.StartRead();
        }

        /// <summary>
        /// Starts the battery level retrival process, battery level sent as event
        /// </summary>
        public override void ReadBatteryLevel(IAdapter adapter)
        {
            BatteryLevel.StartRead();
        }

        /// <summary>
        /// Dispatches on the characteristic ID. The chain runs scoring, general compression, depth,
        /// rate, general ventilation, ventilation volume, then episode duration. A completed
        /// hand-position read continues with the rate read, and a completed pre-ventilation read
        /// also raises ScoringRecieved.
        /// </summary>
        protected void OnCharacteristicRead(object sender, CharacteristicReadEventArgs e)
        {
            var characteristicId = e.Characteristic.ID;

            //  BATTERY LEVEL
            // ---------------
            if (characteristicId.Equals(Characteristic.BatteryService.BatteryLevel))
            {
                // The if governs only the raising call. The return below runs either way, so a
                // battery read never falls through to the scoring checks.
                if (null != BatteryLevelRecieved)

                    //  DATA READY
                    BatteryLevelRecieved(sender, ByteParser.BatteryService.GetBatteryStatus(e.Device, e.Characteristic.Value)); /* USE CASE FOR EVENT STYLE */

                return;
            }

            //  SCORING
            //  -------
            if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.Scoring))
            {
                // Each scoring step decodes its payload before starting the next read, so the next
                // completion finds the earlier fields already set.
                SetScoring(e.Characteristic.Value);

                GeneralCompressionStatistics.StartRead();
            }

            //  SCORE - general compression statistics
            //  ------------------------------------------
            else if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.CompressionStatistics.General))
            {
                SetCompressionGeneralStatistics(e.Characteristic.Value);

                DepthCompressionStatistics.StartRead();
            }


            //  SCORE - compression depth statistics
            //  ---------------------------------------
            else if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.CompressionStatistics.Depth))
            {
                SetCompressionDepthStatistics(e.Characteristic.Value);

                RateCompressionStatistics.StartRead();
            }

            //  SCORE - hand position statistics
            //  ---------------------------------------
            else if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.CompressionStatistics.HandPosition))
            {
                SetCompressionHandPositionStatistics(e.Characteristic.Value);

                RateCompressionStatistics.StartRead();
            }

            //  SCORE - rate compression statistics
            //  -------------------------------------
            else if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.CompressionStatistics.Rate))
            {
                SetCompressionRateStatistics(e.Characteristic.Value);

                GeneralVentilationStatistics.StartRead();
            }

            //  SCORE - general ventilation statistics
            //  --------------------------------------
            else if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.VentilationStatistics.General))
            {
                SetGeneralVentilationStatistics(e.Characteristic.Value);

                VentilationVolumeStatistics.StartRead();
            }

            //  SCORE - ventilation volume statistics
            //  -------------------------------------
            else if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.VentilationStatistics.Volume))
            {
                SetVentilationVolumeStatistics(e.Characteristic.Value);

                EpisodeDuration.StartRead();
            }

            //  SCORE - episode duration
            //  ------------------------
            else if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.EpisodeDuration))
            {
                SetEpisodeDuration(e.Characteristic.Value);

                // Episode duration is the last link the chain starts, so this is where ScoreDetail
                // is passed on. The sender is the adapter event's sender, not this helper.
                if (null != ScoringRecieved)
                {
                    //  DATA READY
                    ScoringRecieved(sender, base.ScoreDetail); /* USE CASE FOR EVENT STYLE */
                }
            }

            //  SCORE - pre ventilation statistics
            //  ----------------------------------
            else if (characteristicId.Equals(SeldetoConstants.Characteristic.SessionService.VentilationStatistics.PreVentilationStatistics))
            {
                // A pre-ventilation completion also raises ScoringRecieved with the same
                // ScoreDetail, after adding only the pre-ventilation count.
                SetPreVentilationStatistics(e.Characteristic.Value);

                if (null != ScoringRecieved)
                {
                    //  DATA READY
                    ScoringRecieved(sender, base.ScoreDetail); /* USE CASE FOR EVENT STYLE */
                }
            }
        }

        /// <summary>
        /// Detaches from the adapter so it stops calling this instance. A second call removes
        /// nothing further, because removing a handler that is not attached has no effect.
        /// </summary>
        public override void CleanUp()
        {
            if (_adapter != null)
            {
                _adapter.CharacteristicReadCompleted -= OnCharacteristicRead;
            }
        }
    }
}
