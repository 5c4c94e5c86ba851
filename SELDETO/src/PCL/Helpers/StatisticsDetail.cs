/*
 * Holds compression and ventilation summary statistics as bindable properties. Each public
 * property reads a private field, and its setter stores the value and raises a change notification
 * through the NotifyPropertyChanged base. Nothing here computes, validates or links values, so
 * whatever fills the object must keep its counts, averages and percentages consistent with each
 * other.
 */
using Zalrevel.Common.PCL;

namespace SELDETO.PCL.Helpers
{
    public class StatisticsDetail : NotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start at zero, so an object that nothing has filled reports zero for
        /// every statistic and has raised no notification.
        /// </summary>
        int _numberOfCompressions;
        int _numberOfCompressionCycles;
        int _numberofCompressionInactivityPeriods;
        int _numberofCompressionsWithNoErrors;
        int _handsOnTime;
        int _percentCompressionsWithCorrectHandPosition;
        int _percentHandsOnTime;
        int _averageCompressionDepth;
        int _averageCompressionRate;
        /// <summary>
        /// The two compression standard deviations are float, while the volume deviation is int and
        /// keeps whole values only.
        /// </summary>
        float _standardDeviationCompressionDepth;
        float _standardDeviationCompressionRate;
        int _percentAdequateDepth;
        int _percentAdequateRate;
        int _percentTooShallowDepth;
        int _percentTooDeepDepth;
        int _percentCompressionsWithCompleteRelease;
        int _percentCompressionsTooSlow;
        int _percentCompressionsTooFast;
        /// <summary>
        /// Several fields are named differently from the properties that expose them; this one
        /// backs AverageNumberOfCompressionsPerCycle, so search by field name as well when
        /// renaming.
        /// </summary>
        int _averageCompressionsPerCycle;
        int _minimumCompressionsInACycle;
        int _maximumCompressionsInACycle;
        int _numberOfVentilations;
        int _numberOfVentilationCycles;
        int _averageNumberOfVentilationsPerCycle;
        int _minNumberOfVentilationsInACycle;
        int _maxNumberOfVentilationsInACycle;
        int _averageVolume;
        int _standardDeviationVolume;
        int _percentageAdequateVolume;
        int _percentageTooLowVolume;
        int _percentageTooHighVolume;
        int _numberOfPreVentilations;

        #region Statistical Values

        public int NumberOfCompressions
        {
            get => _numberOfCompressions;

            // Each assignment raises the notification, even when the value is unchanged, so bound
            // listeners are told every time.
            set
            {
                _numberOfCompressions = value;
                // Listeners react only when this name matches the property exactly; nameof keeps
                // it in step when the property is renamed.
                OnPropertyChanged(nameof(NumberOfCompressions));
            }
        }

        public int NumberOfCompressionCycles
        {
            get => _numberOfCompressionCycles;

            set
            {
                _numberOfCompressionCycles = value;
                OnPropertyChanged(nameof(NumberOfCompressionCycles));
            }
        }

        /// <summary>
        /// No relation to NumberOfCompressions divided by NumberOfCompressionCycles is enforced,
        /// and as an int it holds whole averages only.
        /// </summary>
        public int AverageNumberOfCompressionsPerCycle
        {
            get => _averageCompressionsPerCycle;

            set
            {
                _averageCompressionsPerCycle = value;
                OnPropertyChanged(nameof(AverageNumberOfCompressionsPerCycle));
            }
        }

        /// <summary>
        /// The property name drops the "A" that its field _minimumCompressionsInACycle has, and no
        /// check keeps this value at or below MaximumCompressionsInACycle.
        /// </summary>
        public int MinimumCompressionsInCycle
        {
            get => _minimumCompressionsInACycle;

            set
            {
                _minimumCompressionsInACycle = value;
                OnPropertyChanged(nameof(MinimumCompressionsInCycle));
            }
        }

        public int MaximumCompressionsInACycle
        {
            get => _maximumCompressionsInACycle;

            set
            {
                _maximumCompressionsInACycle = value;
                OnPropertyChanged(nameof(MaximumCompressionsInACycle));
            }
        }

        public int NumberofCompressionInactivityPeriods
        {
            get => _numberofCompressionInactivityPeriods;

            set
            {
                _numberofCompressionInactivityPeriods = value;
                OnPropertyChanged(nameof(NumberofCompressionInactivityPeriods));
            }
        }

        public int NumberofCompressionsWithNoErrors
        {
            get => _numberofCompressionsWithNoErrors;

            set
            {
                _numberofCompressionsWithNoErrors = value;
                OnPropertyChanged(nameof(NumberofCompressionsWithNoErrors));
            }
        }

        /// <summary>
        /// HandsOnTime and PercentHandsOnTime are independent fields; setting one does not update
        /// the other.
        /// </summary>
        public int HandsOnTime
        {
            get => _handsOnTime;

            set
            {
                _handsOnTime = value;
                OnPropertyChanged(nameof(HandsOnTime));
            }
        }

        /// <summary>
        /// Percent properties are plain ints with no 0 to 100 clamp, so out-of-range values are
        /// stored and shown as given.
        /// </summary>
        public int PercentCompressionsWithCorrectHandPosition
        {
            get => _percentCompressionsWithCorrectHandPosition;

            set
            {
                _percentCompressionsWithCorrectHandPosition = value;
                OnPropertyChanged(nameof(PercentCompressionsWithCorrectHandPosition));
            }
        }

        public int PercentHandsOnTime
        {
            get => _percentHandsOnTime;

            set
            {
                _percentHandsOnTime = value;
                OnPropertyChanged(nameof(PercentHandsOnTime));
            }
        }

        public int AverageCompressionDepth
        {
            get => _averageCompressionDepth;
            set
            {
                _averageCompressionDepth = value;
                OnPropertyChanged(nameof(AverageCompressionDepth));
            }

        }

        /// <summary>
        /// Float, unlike the int averages, so fractional spreads are kept; listeners are notified
        /// the same way as for the int properties.
        /// </summary>
        public float StandardDeviationCompressionDepth
        {
            get => _standardDeviationCompressionDepth;

            set
            {
                _standardDeviationCompressionDepth = value;
                OnPropertyChanged(nameof(StandardDeviationCompressionDepth));
            }
        }

        /// <summary>
        /// PercentAdequateDepth, PercentTooShallowDepth and PercentTooDeepDepth are set separately,
        /// and nothing makes them sum to 100.
        /// </summary>
        public int PercentAdequateDepth
        {
            get => _percentAdequateDepth;

            set
            {
                _percentAdequateDepth = value;
                OnPropertyChanged(nameof(PercentAdequateDepth));
            }

        }

        public int PercentTooShallowDepth
        {
            get => _percentTooShallowDepth;

            set
            {
                _percentTooShallowDepth = value;
                OnPropertyChanged(nameof(PercentTooShallowDepth));
            }
        }

        public int PercentTooDeepDepth
        {
            get => _percentTooDeepDepth;

            set
            {
                _percentTooDeepDepth = value;
                OnPropertyChanged(nameof(PercentTooDeepDepth));
            }
        }

        public int PercentCompressionsWithCompleteRelease
        {
            get => _percentCompressionsWithCompleteRelease;

            set
            {
                _percentCompressionsWithCompleteRelease = value;
                OnPropertyChanged(nameof(PercentCompressionsWithCompleteRelease));
            }
        }

        /// <summary>
        /// Stored as int, so a caller with a fractional average must convert it; a plain cast
        /// truncates, so 109.8 becomes 109.
        /// </summary>
        public int AverageCompressionRate
        {
            get => _averageCompressionRate;

            set
            {
                _averageCompressionRate = value;
                OnPropertyChanged(nameof(AverageCompressionRate));
            }
        }

        public float StandardDeviationCompressionRate
        {
            get => _standardDeviationCompressionRate;

            set
            {
                _standardDeviationCompressionRate = value;
                OnPropertyChanged(nameof(StandardDeviationCompressionRate));
            }
        }

        /// <summary>
        /// As with depth, the adequate, too slow and too fast rate percentages are three unrelated
        /// fields.
        /// </summary>
        public int PercentAdequateRate
        {
            get => _percentAdequateRate;

            set
            {
                _percentAdequateRate = value;
                OnPropertyChanged(nameof(PercentAdequateRate));
            }
        }

        public int PercentCompressionsTooSlow
        {
            get => _percentCompressionsTooSlow;

            set
            {
                _percentCompressionsTooSlow = value;
                OnPropertyChanged(nameof(PercentCompressionsTooSlow));
            }
        }

        public int PercentCompressionsTooFast
        {
            get => _percentCompressionsTooFast;

            set
            {
                _percentCompressionsTooFast = value;
                OnPropertyChanged(nameof(PercentCompressionsTooFast));
            }
        }

        /// <summary>
        /// Ventilation counterparts of the compression count and cycle properties, with the same
        /// unchecked setters.
        /// </summary>
        public int NumberOfVentilations
        {
            get => _numberOfVentilations;

            set
            {
                _numberOfVentilations = value;
                OnPropertyChanged(nameof(NumberOfVentilations));
            }
        }

        public int NumberOfVentilationCycles
        {
            get => _numberOfVentilationCycles;

            set
            {
                _numberOfVentilationCycles = value;
                OnPropertyChanged(nameof(NumberOfVentilationCycles));
            }
        }

        public int AverageNumberOfVentilationsPerCycle
        {
            get => _averageNumberOfVentilationsPerCycle;

            set
            {
                _averageNumberOfVentilationsPerCycle = value;
                OnPropertyChanged(nameof(AverageNumberOfVentilationsPerCycle));
            }
        }

        /// <summary>
        /// The ventilation pair uses the Min and Max prefixes, unlike the compression pair named
        /// Minimum and Maximum, so bindings must spell each exactly.
        /// </summary>
        public int MinNumberOfVentilationsInACycle
        {
            get => _minNumberOfVentilationsInACycle;

            set
            {
                _minNumberOfVentilationsInACycle = value;
                OnPropertyChanged(nameof(MinNumberOfVentilationsInACycle));
            }
        }

        public int MaxNumberOfVentilationsInACycle
        {
            get => _maxNumberOfVentilationsInACycle;

            set
            {
                _maxNumberOfVentilationsInACycle = value;
                OnPropertyChanged(nameof(MaxNumberOfVentilationsInACycle));
            }

        }
        public int AverageVolume
        {
            get => _averageVolume;

            set
            {
                _averageVolume = value;
                OnPropertyChanged(nameof(AverageVolume));
            }
        }

        /// <summary>
        /// The volume percentages use the "Percentage" prefix where the compression ones use
        /// "Percent"; a binding with the wrong prefix receives no value.
        /// </summary>
        public int PercentageAdequateVolume
        {
            get => _percentageAdequateVolume;
            set
            {
                _percentageAdequateVolume = value;
                OnPropertyChanged(nameof(PercentageAdequateVolume));
            }
        }

        /// <summary>
        /// StandardDeviationOnVolume is backed by _standardDeviationVolume and is int, unlike the
        /// float compression deviations, so a deviation such as 12.6 must be converted before it is
        /// stored.
        /// </summary>
        public int StandardDeviationOnVolume
        {
            get => _standardDeviationVolume;
            set
            {
                _standardDeviationVolume = value;
                OnPropertyChanged(nameof(StandardDeviationOnVolume));
            }
        }

        public int PercentageTooLowVolume
        {
            get => _percentageTooLowVolume;
            set
            {
                _percentageTooLowVolume = value;
                OnPropertyChanged(nameof(PercentageTooLowVolume));
            }
        }

        public int PercentageTooHighVolume
        {
            get => _percentageTooHighVolume;
            set
            {
                _percentageTooHighVolume = value;
                OnPropertyChanged(nameof(PercentageTooHighVolume));
            }
        }

        /// <summary>
        /// NumberOfPreVentilations is tied to no other property here; it is set and notified on its
        /// own.
        /// </summary>
        public int NumberOfPreVentilations
        {
            get => _numberOfPreVentilations;
            set
            {
                _numberOfPreVentilations = value;
                OnPropertyChanged(nameof(NumberOfPreVentilations));
            }
        }
        #endregion

    }
}
