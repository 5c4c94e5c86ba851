/*
 * Bindable record of one compression's measured values: end time, depth, peak time, mean rate,
 * start-to-end and start-to-peak times, and an incomplete-release flag. Each setter stores the
 * value and then raises a change notification named after the property, even when the value is
 * unchanged, so listeners may see repeated updates.
 */
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Newtonsoft.Json;

namespace SELDETO.PCL.Models
{
    public class CompressionEvent : NotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Backing fields start at zero or false, so an event that was never filled in reads as all
        /// zeros.
        /// </summary>
        private int _endTime;
        private int _compDepth;
        private int _compPeakTime;
        private int _compMeanRate;
        private bool _compIncompleteReleaseDetected;
        private int _startToEndTime;
        private int _startToPeakTime;

        /// <summary>
        /// Notification names are literal strings that must match the property names; renaming a
        /// property without its string leaves listeners on the new name without updates.
        /// </summary>
        public int EndTime
        {
            get
            {
                return _endTime;
            }

            set
            {
                _endTime = value;
                OnPropertyChanged("EndTime");
            }
        }
        public int StartToEndTime
        {
            get
            {
                return _startToEndTime;
            }

            set
            {
                _startToEndTime = value;
                OnPropertyChanged("StartToEndTime");
            }
        }

        public int StartToPeakTime
        {
            get
            {
                return _startToPeakTime;
            }

            set
            {
                _startToPeakTime = value;
                OnPropertyChanged("StartToPeakTime");
            }
        }
        public int CompDepth
        {
            get
            {
                return _compDepth;
            }

            set
            {
                _compDepth = value;
                OnPropertyChanged("CompDepth");
            }
        }
        public int CompPeakTime
        {
            get
            {
                return _compPeakTime;
            }

            set
            {
                _compPeakTime = value;
                OnPropertyChanged("CompPeakTime");
            }
        }
        public int CompMeanRate
        {
            get
            {
                return _compMeanRate;
            }

            set
            {
                _compMeanRate = value;
                OnPropertyChanged("CompMeanRate");
            }
        }

        /// <summary>
        /// The only flag here; it stays false until a value is set.
        /// </summary>
        public bool CompIncompleteReleaseDetected
        {
            get
            {
                return _compIncompleteReleaseDetected;
            }

            set
            {
                _compIncompleteReleaseDetected = value;
                OnPropertyChanged("CompIncompleteReleaseDetected");
            }
        }

        #endregion
    }
}
