/*
 * Holds point deductions from a compression score, one per category, as bindable properties whose
 * setters raise a change notification. GetReductionList pairs eight of them with a
 * HintOfImprovement key in a new dictionary, which Statistics joins with ventilation deductions to
 * choose a hint. GetReductionSortedList orders the same entries largest first.
 */
using System.Collections.Generic;
using System.Linq;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.Models
{
    public class CompressionScoreReduction : NotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// All deductions start at zero, which GetHintOfImprovement treats as no deduction since it
        /// keeps only positive values.
        /// </summary>
        private int _compressionCyclesScoreReduction;
        private int _depthScoreReduction;
        private int _tooLowRateScoreReduction;
        private int _tooHighRateScoreReduction;
        private int _incompleteReleaseScoreReduction;
        private int _wrongHandPositionScoreReduction;
        private int _deepDepthScoreReduction;
        private int _strokeLengthScoreReduction;
        /// <summary>
        /// Backing field for FlowFractionScoreReduction; the property, its notification name and
        /// the FlowFraction dictionary entry all use it.
        /// </summary>
        private int _flowFractionScoreReductionScoreReduction;
        private int _ventilationCyclesScoreReduction;

        public int CompressionCyclesScoreReduction
        {
            get
            {
                return _compressionCyclesScoreReduction;
            }

            set
            {
                _compressionCyclesScoreReduction = value;
                OnPropertyChanged("CompressionCyclesScoreReduction");
            }
        }
        public int DepthScoreReduction
        {
            get
            {
                return _depthScoreReduction;
            }

            set
            {
                _depthScoreReduction = value;
                OnPropertyChanged("DepthScoreReduction");
            }
        }
        public int TooLowRateScoreReduction
        {
            get
            {
                return _tooLowRateScoreReduction;
            }

            set
            {
                _tooLowRateScoreReduction = value;
                OnPropertyChanged("TooLowRateScoreReduction");
            }
        }
        public int TooHighRateScoreReduction
        {
            get
            {
                return _tooHighRateScoreReduction;
            }

            set
            {
                _tooHighRateScoreReduction = value;
                OnPropertyChanged("TooHighRateScoreReduction");
            }
        }

        public int IncompleteReleaseScoreReduction
        {
            get
            {
                return _incompleteReleaseScoreReduction;
            }

            set
            {
                _incompleteReleaseScoreReduction = value;
                OnPropertyChanged("IncompleteReleaseScoreReduction");
            }
        }
        public int WrongHandPositionScoreReduction
        {
            get
            {
                return _wrongHandPositionScoreReduction;
            }

            set
            {
                _wrongHandPositionScoreReduction = value;
                OnPropertyChanged("WrongHandPositionScoreReduction");
            }
        }
        public int DeepDepthScoreReduction
        {
            get
            {
                return _deepDepthScoreReduction;
            }

            set
            {
                _deepDepthScoreReduction = value;
                OnPropertyChanged("DeepDepthScoreReduction");
            }
        }
        /// <summary>
        /// Not included in GetReductionList, so a stroke length deduction never shows up in hints
        /// chosen from that list.
        /// </summary>
        public int StrokeLengthScoreReduction
        {
            get
            {
                return _strokeLengthScoreReduction;
            }

            set
            {
                _strokeLengthScoreReduction = value;
                OnPropertyChanged("StrokeLengthScoreReduction");
            }
        }

        public int FlowFractionScoreReduction
        {
            get
            {
                return _flowFractionScoreReductionScoreReduction;
            }

            set
            {
                _flowFractionScoreReductionScoreReduction = value;
                OnPropertyChanged("FlowFractionScoreReduction");
            }
        }

        /// <summary>
        /// Also left out of GetReductionList; Statistics gets ventilation hints from
        /// VentilationScoreReduction instead.
        /// </summary>
        public int VentilationCyclesScoreReduction
        {
            get
            {
                return _ventilationCyclesScoreReduction;
            }

            set
            {
                _ventilationCyclesScoreReduction = value;
                OnPropertyChanged("VentilationCyclesScoreReduction");
            }
        }

        /// <summary>
        /// Sorts the dictionary entries by deduction, largest first, zero entries included.
        /// Example: depth 10, too-low rate 5 and the rest 0 give CompressDeeper 10, TooLowRate 5,
        /// then the six zeros. OrderByDescending is stable, so tied entries keep the dictionary's
        /// enumeration order.
        /// </summary>
        public IOrderedEnumerable<KeyValuePair<HintOfImprovement, int>> GetReductionSortedList()
        {
            return GetReductionList().OrderByDescending(entry => entry.Value);
        }

        /// <summary>
        /// Builds a new dictionary from the backing fields on each call, so editing the result does
        /// not change this object. Each hint key appears once; listing a key twice in the
        /// initializer would throw ArgumentException when the method runs.
        /// </summary>
        public Dictionary<HintOfImprovement, int> GetReductionList()
        {
            return new Dictionary<HintOfImprovement, int>()
            {
                {HintOfImprovement.CompressDeeper, _depthScoreReduction},
                {HintOfImprovement.CompressionTooDeep, _deepDepthScoreReduction},
                {HintOfImprovement.CompressionCycles, _compressionCyclesScoreReduction},
                {HintOfImprovement.FlowFraction, _flowFractionScoreReductionScoreReduction},
                {HintOfImprovement.IncompleteRelease, _incompleteReleaseScoreReduction},
                {HintOfImprovement.TooHighRate, _tooHighRateScoreReduction},
                {HintOfImprovement.TooLowRate, _tooLowRateScoreReduction},
                {HintOfImprovement.WrongHandPosition, _wrongHandPositionScoreReduction}
            };
        }
        #endregion
    }
}
