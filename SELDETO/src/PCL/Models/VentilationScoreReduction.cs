/*
 * Holds per-category score reductions for a session and ranks the ventilation-related ones by
 * size. Each setter stores its value and raises OnPropertyChanged with the property's name.
 * GetReductionList builds a new hint-to-reduction dictionary from the backing fields on every
 * call. GetReductionSortedList orders that snapshot from the largest reduction to the smallest.
 */
using System.Collections.Generic;
using System.Linq;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.Models
{

    public class VentilationScoreReduction : NotifyPropertyChanged
    {
        private int _ventilationTooLittleVolumeScoreReduction;
        public int VentilationTooLittleVolumeScoreReduction
        {
            get { return _ventilationTooLittleVolumeScoreReduction; }
            // The notification fires even when the new value equals the old one. No range check is
            // made, so a negative reduction is stored as given.
            set
            {
                _ventilationTooLittleVolumeScoreReduction = value;
                OnPropertyChanged(nameof(VentilationTooLittleVolumeScoreReduction));
            }
        }

        private int _ventilationTooMuchVolumeScoreReduction;
        public int VentilationTooMuchVolumeScoreReduction
        {
            get { return _ventilationTooMuchVolumeScoreReduction; }
            set
            {
                _ventilationTooMuchVolumeScoreReduction = value;
                OnPropertyChanged(nameof(VentilationTooMuchVolumeScoreReduction));
            }
        }

        private int _ventilationRateTooSlowScoreReduction;
        public int VentilationRateTooSlowScoreReduction
        {
            get { return _ventilationRateTooSlowScoreReduction; }
            set
            {
                _ventilationRateTooSlowScoreReduction = value;
                OnPropertyChanged(nameof(VentilationRateTooSlowScoreReduction));
            }
        }

        private int _ventilationPauseScoreReduction;
        public int VentilationPauseScoreReduction
        {
            get { return _ventilationPauseScoreReduction; }
            set
            {
                _ventilationPauseScoreReduction = value;
                OnPropertyChanged(nameof(VentilationPauseScoreReduction));
            }
        }

        private int _ventilationCyclesScoreReduction;
        public int VentilationCyclesScoreReduction
        {
            get { return _ventilationCyclesScoreReduction; }
            set
            {
                _ventilationCyclesScoreReduction = value;
                OnPropertyChanged(nameof(VentilationCyclesScoreReduction));
            }
        }

        private int _preVentsTooFewScoreReduction;
        public int PreVentsTooFewScoreReduction
        {
            get { return _preVentsTooFewScoreReduction; }
            set
            {
                _preVentsTooFewScoreReduction = value;
                OnPropertyChanged(nameof(PreVentsTooFewScoreReduction));
            }
        }

        private int _preVentsTooManyScoreReduction;
        public int PreVentsTooManyScoreReduction
        {
            get { return _preVentsTooManyScoreReduction; }
            set
            {
                _preVentsTooManyScoreReduction = value;
                OnPropertyChanged(nameof(PreVentsTooManyScoreReduction));
            }
        }


        private int _wrongHandPositionScoreReduction;
        public int WrongHandPositionScoreReduction
        {
            get { return _wrongHandPositionScoreReduction; }
            set
            {
                _wrongHandPositionScoreReduction = value;
                OnPropertyChanged(nameof(WrongHandPositionScoreReduction));
            }
        }

        /// <summary>
        /// The dictionary is built when this method is called, so later property changes do not
        /// alter the returned sequence. Sorting is lazy and stable, so equal reductions keep their
        /// dictionary order. For example, cycles 4, volume 5, too few 0 and too many 2 give
        /// VentilationVolume, VentilationCycles, PreVentsTooManyScoreReduction,
        /// PreVentsTooFewScoreReduction.
        /// </summary>
        public IOrderedEnumerable<KeyValuePair<HintOfImprovement, int>> GetReductionSortedList()
        {
            return GetReductionList().OrderByDescending(entry => entry.Value);
        }

        /// <summary>
        /// Only four hints appear here. The too-slow rate, pause and wrong-hand-position reductions
        /// are stored and notified but never ranked.
        /// </summary>
        public Dictionary<HintOfImprovement, int> GetReductionList()
        {
            return new Dictionary<HintOfImprovement, int>
            {
                {HintOfImprovement.VentilationCycles, _ventilationCyclesScoreReduction},
                {HintOfImprovement.VentilationVolume, _ventilationTooMuchVolumeScoreReduction + _ventilationTooLittleVolumeScoreReduction},
                {HintOfImprovement.PreVentsTooFewScoreReduction, _preVentsTooFewScoreReduction},
                {HintOfImprovement.PreVentsTooManyScoreReduction, _preVentsTooManyScoreReduction},

            };
        }
    }
}
