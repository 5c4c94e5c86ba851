/*
 * Holds the display and status data for one Bluetooth LE device in a list, wrapping an IDevice.
 * Identity, display name, numeric sort value and section heading are worked out from the wrapped
 * device and the fields set on this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Lang;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;
using SELDETO.Sessions;
using SELDETOTranslation.AppResources;
using Exception = System.Exception;

namespace SELDETO.Droid.Multimanikin
{
    public class DeviceCollection : Java.Lang.Object
    {
        public IDevice Device { get; set; }
        public string DeviceName { get; set; }
        public string FirmwareVersion { get; set; }
        public string SerialNumber { get; set; }
        public bool NewFirmwareUpgradeAvailable { get; set; }
        public bool LowBattery { get; set; }

        public List<ICharacteristic> Characteristics { get; set; }
        public bool BluetoothHandled { get; set; } 

        /// <summary>
        /// Null when the device or its characteristic list is null, which keeps "unknown" apart
        /// from false; otherwise true only when a moving-average-scoring characteristic is present.
        /// </summary>
        public bool? SupportsRaceMode => Device?.Characteristics == null
            ? default(bool?)
            : Device.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.MovingAverageScoring)) != null;
        public MovingAverageScoringModeEnum CurrentRaceMode { get; set; }

        public int DeviceNameAsInt
        {
            get
            {
                int result;
                // An empty or non-numeric name yields 999999; for example, "12" gives 12 and "A1"
                // gives 999999.
                return (!int.TryParse(DeviceName, out result) ? 999999 : result);
            }
        }

        private Guid _id;

        public Guid ID
        {
            get
            {
                // A set ID overrides the device's ID, and setting Guid.Empty falls back to
                // Device.ID.
                if (_id != Guid.Empty)
                    return _id;

                return Device.ID;
            }
            set => _id = value;
        }

        public string DisplayName
        {
            get
            {
                // Device must be non-null here. With manufacturer data, a numeric name is
                // reparsed, so "03" shows as the type name followed by " 3".
                if (Device.ManufacturerData == null)
                    return DeviceName;
                if (string.IsNullOrEmpty(DeviceName))
                    return BleConstants.GetNameFromType(Device.ManufacturerData.DeviceType);

                int deviceNumber = 0;
                if (int.TryParse(DeviceName, out deviceNumber))
                {
                    return BleConstants.GetNameFromType(Device.ManufacturerData.DeviceType) + " " + deviceNumber;
                }

                return DeviceName;
            }
        }


        public int Position { get; set; }
        /// <summary>
        /// The empty default handler lets the event be raised without a null check.
        /// </summary>
        public event EventHandler<DeviceCollection> TimerElapsed = (a, b) => { };

        public static string GetSectionHeaderFromConnectionState(Theme.ConnectionState connectionState)
        {
            return (connectionState == Theme.ConnectionState.CONNECTED)
                ? Localization.ConnectedManikins
                : Localization.AvailableManikins;
        }

        /// <summary>
        /// Recomputed on each read: only CONNECTED gives the connected heading.
        /// </summary>
        public string SubHeading => GetSectionHeaderFromConnectionState(ConnectionState);

        public Theme.ConnectionState ConnectionState { get; set; }
    }
}
