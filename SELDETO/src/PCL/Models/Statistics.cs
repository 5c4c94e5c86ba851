/*
 * Collects a session's scoring: overall and per-part scores, compression and ventilation details,
 * per-category deductions and compression events, with setters that raise change notifications.
 * ScoreRating buckets TotalScore by three thresholds. GetHintOfImprovement picks the category with
 * the largest positive deduction across the compression and ventilation deduction lists.
 * SetTotalTime derives a time in milliseconds from a seconds count and the session length.
 */
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SELDETO.PCL.Models
{
    public class Statistics : NotifyPropertyChanged
    {
        /// <summary>
        /// Creates every sub-object so the count properties and GetReductionList work on a new
        /// instance; setting one of them to null later makes those members throw
        /// NullReferenceException.
        /// </summary>
        public Statistics()
        {
            _compressionScoreReduction = new CompressionScoreReduction();
            _ventilationStatistics = new StatisticsDetail();
            _compressionStatistics = new StatisticsDetail();
            _ventilationScoreReduction = new VentilationScoreReduction();
            _compressionEvents = new List<CompressionEvent>();
        }

        #region Properties
        /// <summary>
        /// Read through the detail objects on each access; they raise no notification of their own,
        /// even when a detail object is replaced.
        /// </summary>
        public int TotalNumberOfVentilations { get { return _ventilationStatistics.NumberOfVentilations; } }
        public int TotalNumberOfCompilations { get { return _compressionStatistics.NumberOfCompressions; } }

        private int _meanNoFlowTime;
        private int _totalScore;
        private int _totalTime;
        private int _compressionScore;
        private int _ventilationScore;
        private StatisticsDetail _compressionStatistics;
        private StatisticsDetail _ventilationStatistics;
        private CompressionScoreReduction _compressionScoreReduction;
        private VentilationScoreReduction _ventilationScoreReduction;
        private List<CompressionEvent> _compressionEvents;



        public int MeanNoFlowTime
        {
            get
            {
                return _meanNoFlowTime;
            }

            set
            {
                _meanNoFlowTime = value;
                OnPropertyChanged("MeanNoFlowTime");
            }
        }
        public int TotalTime
        {
            get
            {
                return _totalTime;

            }

            set
            {
                _totalTime = value;
                OnPropertyChanged("TotalTime");
            }
        }
        public int TotalScore
        {
            get
            {
                return _totalScore;
            }

            set
            {
                _totalScore = value;
                OnPropertyChanged("TotalScore");
            }
        }
        public int CompressionScore
        {
            get
            {
                return _compressionScore;
            }

            set
            {
                _compressionScore = value;
                OnPropertyChanged("CompressionScore");
            }
        }
        public int VentilationScore
        {
            get
            {
                return _ventilationScore;
            }

            set
            {
                _ventilationScore = value;
                OnPropertyChanged("VentilationScore");
            }
        }

        public StatisticsDetail CompressionStatistics
        {
            get
            {
                return _compressionStatistics;
            }

            set
            {
                _compressionStatistics = value;
                OnPropertyChanged("CompressionStatistics");
            }
        }
        public StatisticsDetail VentilationStatistics
        {
            get
            {
                return _ventilationStatistics;
            }

            set
            {
                _ventilationStatistics = value;
                OnPropertyChanged("VentilationStatistics");
            }
        }
        public CompressionScoreReduction CompressionScoreReduction
        {
            get
            {
                return _compressionScoreReduction;
            }

            set
            {
                _compressionScoreReduction = value;
                OnPropertyChanged("CompressionScoreReduction");
            }
        }

        public VentilationScoreReduction VentilationScoreReduction
        {
            get
            {
                return _ventilationScoreReduction;
            }

            set
            {
                _ventilationScoreReduction = value;
                OnPropertyChanged("VentilationScoreReduction");
            }
        }

        public List<CompressionEvent> CompressionEvents
        {
            get
            {
                return _compressionEvents;
            }

            set
            {
                _compressionEvents = value;
                OnPropertyChanged("CompressionEvents");
            }
        }

        /// <summary>
        /// Below TotalScoreLow gives Low, below TotalScoreMedium gives Medium, up to and including
        /// TotalScoreHigh gives High, and any score above TotalScoreHigh also gives Low. The checks
        /// rely on the thresholds rising in that order.
        /// </summary>
        public SELDETO.PCL.Common.ScoreRating ScoreRating
        {
            get
            {
                if (_totalScore < SeldetoConstants.Scoring.TotalScoreLow)
                {
                    return ScoreRating.Low;
                }
                else if (_totalScore < SeldetoConstants.Scoring.TotalScoreMedium)
                {
                    return ScoreRating.Medium;
                }
                else if (_totalScore <= SeldetoConstants.Scoring.TotalScoreHigh)
                {
                    return ScoreRating.High;
                }
                else
                {
                    return ScoreRating.Low;
                }
            }
        }

        /// <summary>
        /// Float totals set separately from the int scores; nothing here keeps them in step, and
        /// their setters raise no notification.
        /// </summary>
        public float TotalVentilationScore { get; set; }

        public float TotalScoreFloat { get; set; }

        /// <summary>
        /// A TotalScore of exactly 100 returns Good before deductions are read. Otherwise the
        /// largest positive deduction wins, and zero or negative ones are ignored; with none left
        /// it returns UnKnown. OrderByDescending is stable, so on a tie the entry enumerated first
        /// wins, and compression entries come before ventilation ones. Example: CompressDeeper 8
        /// and a ventilation deduction of 8 give CompressDeeper.
        /// </summary>
        public HintOfImprovement GetHintOfImprovement()
        {
            try
            {
                if (TotalScore == 100)
                {
                    return HintOfImprovement.Good;
                }
                // The query is lazy, so Count and First each run it over the deductions again.
                var orderedHint = GetReductionList().Where(hint => hint.Value > 0).OrderByDescending(hint => hint.Value);
                if (orderedHint.Count() > 0)
                {
                    return orderedHint.First().Key;
                }
                else
                {
                    return HintOfImprovement.UnKnown;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returned as a sequence, not a dictionary, so a hint present in both lists appears twice
        /// rather than throwing.
        /// </summary>
        public IEnumerable<KeyValuePair<HintOfImprovement, int>> GetReductionList()
        {
            var compressionReduction = _compressionScoreReduction.GetReductionList();
            var ventilationReduction = _ventilationScoreReduction.GetReductionList();
            return compressionReduction.Concat(ventilationReduction);
        }

        /// <summary>
        /// Writes the field directly, so no TotalTime notification is raised. The Length value is
        /// used as minutes.
        /// </summary>
        public void SetTotalTime(int secondsRemainingOfSession, Length length)
        {
            TimeSpan sessionTime = new TimeSpan(0, 0, secondsRemainingOfSession);

            var sesionTimeMilliseconds = sessionTime.TotalMilliseconds;
            if (length == Length.Infinity)
            {
                // With no fixed length the seconds argument is used as the time itself: 45 gives
                // 45000 ms.
                _totalTime = (int)Math.Round(sesionTimeMilliseconds);
            }
            else
            {
                TimeSpan lengthOfSession = new TimeSpan(0, (int)length, 0);
                var sesionLengthMilliseconds = lengthOfSession.TotalMilliseconds;
                // Otherwise the time is the length minus the seconds given: length value 2 and 30
                // seconds give 120000 - 30000 = 90000 ms.
                _totalTime = (int)Math.Round(sesionLengthMilliseconds - sesionTimeMilliseconds);

            }
        }

        #endregion
    }
}
