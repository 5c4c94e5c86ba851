/*
 * Turns BLE traffic from one device into typed events, choosing the event by the characteristic's
 * GUID. CharacteristicChanged and OnCharacteristicRead first stamp the stored _device onto the
 * incoming args. They then either forward those args or build parsed args through ByteParser for
 * battery level, firmware revision, serial number and authentication status. Write and descriptor
 * completions are forwarded by CharacteristicWriteCompleted and DescriptorWriteCompleted. _device
 * should be set before callbacks arrive, because it is attached to all successful args. When
 * parsing or a handler throws, the error is logged and the same event is raised again with an
 * Error message instead of a value.
 */
using System;
using SELDETO.PCL.Common;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.BLE.Authentication;

namespace SELDETO.PCL.Helpers
{
    /// <summary>
    /// Each event starts out holding an empty handler, so inside this class it is never null. As a
    /// result, the null checks and ?. calls below always raise the event, and the ByteParser
    /// parsing runs even when nobody has subscribed.
    /// </summary>
    public class SeldetoCallbackHelperBase
    {
        #region Event Handling (SeldetoCallbackHelper)
        // Horse Race
        public event EventHandler<CharacteristicReadEventArgs> HorseRaceScore = (a, b) => { };

        // Compression Wave
        public event EventHandler<CharacteristicReadEventArgs> CompressionWaveUpdated = (a, b) => { };

        // Dfu Point
        public event EventHandler<CharacteristicReadEventArgs> DfuPointCompleted = (a, b) => { };

        // Compression Completed
        public event EventHandler<CharacteristicReadEventArgs> CompressionCompletedEventUpdated = (a, b) => { };

        // Compression Inactivity Time
        public event EventHandler<CharacteristicReadEventArgs> CompressionInactivityTimeUpdated = (a, b) => { };

        // Ventilation Completed
        public event EventHandler<CharacteristicReadEventArgs> VentilationCompletedEventUpdated = (a, b) => { };

        // Feedback
        public event EventHandler<CharacteristicReadEventArgs> FeedbackRecieved = (a, b) => { };

        // Session Control Updated
        public event EventHandler<CharacteristicReadEventArgs> SessionControlUpdated = (a, b) => { };

        // Compression Completed - Write
        public event EventHandler<WriteEventArgs> CompressionCompletedEventWriteCompleted = (a, b) => { };

        // Session Control - Write
        public event EventHandler<WriteEventArgs> SessionControlWriteCompleted = (a, b) => { };

        // Authentication Updated - Write
        public event EventHandler<WriteEventArgs> AuthenticationWriteCompleted = (a, b) => { };

        // Battery Level
        public event EventHandler<BatteryLevelReadEventArgs> BatteryLevelUpdated = (a, b) => { };

        // Firmware Revision
        public event EventHandler<FirmwareRevisionUpdatedEventArgs> FirmwareRevisionStringUpdated = (a, b) => { };

        // Serial Number
        public event EventHandler<SerialNumberUpdatedEventArgs> SerialNumberStringUpdated = (a, b) => { };

        // Authentication Updated
        public event EventHandler<Zalrevel.PCL.BLE.Authentication.AuthenticationReadEventArgs> AuthenticationUpdated = (a, b) => { };

        // Descriptor Write Completed - Write
        public event EventHandler<WriteEventArgs> OnDescriptorWriteCompleted = (a, b) => { };

        /// <summary>
        /// The device these callbacks belong to; it is copied onto incoming and outgoing args so
        /// that handlers know the source. Until it is assigned it is null, and the args will carry
        /// null.
        /// </summary>
        internal IDevice _device;
        /// <summary>
        /// Dispatches a notified characteristic through an else-if chain on its GUID, so only the
        /// first matching branch fires. A GUID that matches no branch is ignored without any log
        /// entry. Ventilation uses a predicate instead of equality, so it can match whatever set of
        /// GUIDs that helper accepts.
        /// </summary>
        public void CharacteristicChanged(object sender, CharacteristicReadEventArgs e)
        {
            // The GUID is needed for dispatch, so a change without a characteristic raises
            // nothing.
            if (e.Characteristic == null)
            {
                return;
            }

            Guid guid = e.Characteristic.ID;

            // This writes into the caller's args object itself. Handlers that receive the
            // forwarded args, and any code still holding them, will see this helper's device.
            e.Device = _device;

            // -------------------------
            // STANDARD BLE FUNCTIONALITY
            // -------------------------

            // Battery Level
            if (guid == BleConstants.Characteristic.BatteryService.BatteryLevel)
            {
                GenerateBatteryLevelCallback(sender, e);
            }

            // -------------------------
            // Seldeto SPECIFIC FUNCTIONALITY
            // -------------------------

            // Compression Wave
            else if (guid == SeldetoConstants.Characteristic.CompressionService.CompressionWave)
            {
                CompressionWaveUpdated?.Invoke(sender, e);
            }

            // Compression Completed Event - Read currently for verification
            else if (guid == SeldetoConstants.Characteristic.CompressionService.CompressionCompleteEvent)
            {
                CompressionCompletedEventUpdated?.Invoke(sender, e);
            }

            // Ventilation Completed Event - Read currently for verification
            else if (SeldetoConstants.Characteristic.VentilationService.IsVentilationCompleteEvent(guid))
            {
                VentilationCompletedEventUpdated?.Invoke(sender, e);
            }

            // Compression Inactivity Time (Read when Updated) - Read currently for verification
            else if (guid == SeldetoConstants.Characteristic.CompressionService.CompressionInactivityTime)
            {
                CompressionInactivityTimeUpdated?.Invoke(sender, e);
            }

            // Session Control
            else if (guid == SeldetoConstants.Characteristic.SessionService.SessionControl)
            {
                SessionControlUpdated?.Invoke(sender, e);
            }

            // Feedback
            else if (guid == SeldetoConstants.Characteristic.FeedbackService.Feedback)
            {
                FeedbackRecieved?.Invoke(sender, e);
            }

            // Firmware Revision
            else if (guid == BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString)
            {
                GenerateFirmwareRevisionCallback(sender, e);
            }

            // Serial Number
            else if (guid == BleConstants.Characteristic.DeviceInformation.SerialNumberString)
            {
                GenerateSerialNumberCallback(sender, e);
            }

            else if (guid == Constants.Characteristic.DfuService.DfuPoint)
            {
                DfuPointCompleted?.Invoke(sender, e);
            }

            // Authentication Updated
            //  Only update if watched
            else if (guid == Constants.Characteristic.AuthenticationService.Status)
            {
                // Because the event always holds at least the empty handler, this check always
                // passes and the status bytes are always parsed.
                if (AuthenticationUpdated != null)
                {
                    try
                    {
                        // Unlike the forwarded cases, subscribers get a new args object. It
                        // carries the parsed AuthenticationStatus and also keeps the original
                        // characteristic and GATT status.
                        AuthenticationUpdated(sender,
                            new AuthenticationReadEventArgs
                            {
                                Characteristic = e.Characteristic,
                                Status = e.Status,
                                AuthenticationStatus = ByteParser.AuthenticationService.GetAuthenticationStatus(e.Characteristic.Value),
                                Device = _device
                            });
                    }
                    catch (Exception ex)
                    {
                        // Reached when either the parser or a subscriber throws. A subscriber that
                        // throws can therefore be called a second time with failure args for the
                        // same notification.
                        Log.Error("AuthenticationUpdated failed.", ex, "AuthenticationUpdated01");
                        // The failure args replace the status with Failure and carry the exception
                        // message, with no AuthenticationStatus. If a handler throws again here,
                        // the exception escapes CharacteristicChanged.
                        AuthenticationUpdated(sender,
                            new AuthenticationReadEventArgs
                            {
                                Characteristic = e.Characteristic,
                                Error = ex.Message,
                                Status = BleConstants.GattCallbackStatus.Failure,
                                Device = _device
                            });
                    }
                }
            }
            // Horse Race
            else if (guid == SeldetoConstants.Characteristic.SessionService.Scoring)
            {
                HorseRaceScore?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Uses separate if statements instead of else-if, so a GUID equal to more than one of
        /// these constants would raise every matching event. Unmatched GUIDs are only logged.
        /// </summary>
        public void CharacteristicWriteCompleted(object sender, WriteEventArgs e)
        {
            if (e.Characteristic == null)
            {
                return;
            }

            Guid guid = e.Characteristic.ID;

            // The device is stamped before the log line and before dispatch, so it is present on
            // the args even for writes that match no event.
            e.Device = _device;

            // Logged for every completed write that has a characteristic, whether or not it
            // matches an event below.
            Log.Debug($"Characteristic write completed: {guid.ToString()}", "CharacteristicWriteCompleted");

            // Session Control
            if (guid == SeldetoConstants.Characteristic.SessionService.SessionControl)
            {
                SessionControlWriteCompleted?.Invoke(sender, e);
            }

            //Compression Completed Event - Write Completed
            if (guid == SeldetoConstants.Characteristic.CompressionService.CompressionCompleteEvent)
            {
                CompressionCompletedEventWriteCompleted?.Invoke(sender, e);
            }

            // Authentication Updated
            if (guid == Constants.Characteristic.AuthenticationService.Authenticate)
            {
                AuthenticationWriteCompleted?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Read results are routed only for the three standard characteristics: battery, firmware
        /// revision and serial number. Reads of Seldeto-specific characteristics raise nothing
        /// here; those events come only through CharacteristicChanged.
        /// </summary>
        protected void OnCharacteristicRead(object sender, CharacteristicReadEventArgs e)
        {
            if (e.Characteristic == null)
            {
                return;
            }

            Guid guid = e.Characteristic.ID;

            // GenerateBatteryLevelCallback passes e.Device to the battery parser, so this must be
            // set before that call.
            e.Device = _device;

            // Battery Level
            if (guid == BleConstants.Characteristic.BatteryService.BatteryLevel)
            {
                GenerateBatteryLevelCallback(sender, e);
            }

            // Firmware Revision
            else if (guid == BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString)
            {
                GenerateFirmwareRevisionCallback(sender, e);
            }

            // Serial Number
            else if (guid == BleConstants.Characteristic.DeviceInformation.SerialNumberString)
            {
                GenerateSerialNumberCallback(sender, e);
            }
        }

        /// <summary>
        /// Raises the event with this helper as sender, not the original sender. The battery
        /// callback, by contrast, passes the original sender through.
        /// </summary>
        private void GenerateFirmwareRevisionCallback(object sender, CharacteristicReadEventArgs e)
        {
            if (FirmwareRevisionStringUpdated != null)
            {
                try
                {
                    // The characteristic's raw bytes are turned into a string by ByteParser. The
                    // same code path serves both read and notify sources.
                    FirmwareRevisionStringUpdated(this,
                        new FirmwareRevisionUpdatedEventArgs
                        {
                            FirmwareRevisionString = ByteParser.DeviceInformationService.GetFirmwareRevisionString(e.Characteristic.Value),
                            Device = _device
                        });
                }
                catch (Exception ex)
                {
                    Log.Error("FirmwareRevisionStringUpdated failed.", ex, "FirmwareRevisionStringUpdated01");
                    // The error args set neither Device nor FirmwareRevisionString. Handlers must
                    // check Error before they use the value, and cannot learn the device from
                    // these args.
                    FirmwareRevisionStringUpdated(this, new FirmwareRevisionUpdatedEventArgs { Error = ex.Message });
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as the firmware callback: parse, raise with this helper as
        /// sender, and on an exception log and raise again with only Error set.
        /// </summary>
        private void GenerateSerialNumberCallback(object sender, CharacteristicReadEventArgs e)
        {
            if (SerialNumberStringUpdated != null)
            {
                try
                {
                    SerialNumberStringUpdated(this,
                        new SerialNumberUpdatedEventArgs
                        {
                            SerialNumberString = ByteParser.DeviceInformationService.GetSerialNumberString(e.Characteristic.Value),
                            Device = _device
                        });
                }
                catch (Exception ex)
                {
                    Log.Error("SerialNumberStringUpdated failed.", ex, "SerialNumberStringUpdated01");
                    // As in the firmware case, the failure args carry no Device.
                    SerialNumberStringUpdated(this, new SerialNumberUpdatedEventArgs { Error = ex.Message });
                }
            }
        }

        /// <summary>
        /// Here the try also encloses the null check. The parser receives e.Device, which both
        /// callers set to _device just beforehand, together with the raw value.
        /// </summary>
        private void GenerateBatteryLevelCallback(object sender, CharacteristicReadEventArgs e)
        {
            try
            {
                if (BatteryLevelUpdated != null)
                {
                    // Keeps the incoming GATT status so that subscribers can tell a successful
                    // read from a failed one even when parsing succeeds.
                    var returnArgs = new BatteryLevelReadEventArgs
                    {
                        Status = e.Status,
                        BatteryLevel = ByteParser.BatteryService.GetBatteryStatus(e.Device, e.Characteristic.Value),
                        Device = _device
                    };

                    BatteryLevelUpdated(sender, returnArgs);
                }
            }
            catch (Exception ex)
            {
                Log.Error("BatteryLevelUpdated failed.", ex, "BatteryLevelUpdated01");
                // Failure args carry only Error, leaving Status, BatteryLevel and Device unset. A
                // handler that throws on the first call will be invoked again here.
                BatteryLevelUpdated?.Invoke(sender, new BatteryLevelReadEventArgs { Error = ex.Message });
            }
        }

        /// <summary>
        /// Forwards the args unchanged. Unlike the characteristic paths, there is no null check and
        /// no Device stamping.
        /// </summary>
        public void DescriptorWriteCompleted(object sender, WriteEventArgs e)
        {
            OnDescriptorWriteCompleted?.Invoke(sender, e);
        }
        #endregion
    }
}
