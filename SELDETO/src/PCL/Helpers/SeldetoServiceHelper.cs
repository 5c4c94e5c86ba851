/*
 * Discovers the GATT services of a connected BLE device, collects a fixed set of characteristics
 * from each into one list, stores that list on the device and returns it. Each service is fetched
 * in its own try/catch, so one failure does not stop the rest. A failure is recorded as a name
 * appended to an error string plus the latest exception, and some services also mark the failure
 * as vital. A device information failure throws at once; otherwise any vital failure throws at the
 * end unless the device reports bootloader mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.BLE;
using Zalrevel.PCL.BLE.Authentication;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.Helpers
{
    /// <summary>
    /// Holds no state; every call builds its own helper and accumulators, so separate calls do not
    /// share data.
    /// </summary>
    public class SeldetoServiceHelper : ISeldetoServiceHelper
    {
        /// <summary>
        ///     Finds the and add services and characteristics asynchronous.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns></returns>
        /// <exception cref="ZalrevelException">There was a problem getting device information service</exception>
        public async Task<List<ICharacteristic>> FindAndAddServicesAndCharacteristicsAsync(IDevice device)
        {
            // Logs the start of discovery, tagged with the device ID, so it can be paired with the
            // finish entry logged after the characteristics are stored.
            Log.Info(
                "seldeto_device.discover_services_and_characteristics.initiated",
                new Dictionary<string, string>
                    {
                        {"device_id", device.ID.ToString()},
                    },
                "FindAndAddServicesAndCharacteristicsAsync");

            // One helper is used for every lookup below; each FindAndAddCharacteristics call takes
            // a service and a list of characteristic UUIDs and returns a sequence that is appended
            // to the result.
            var serviceHelper = new ServiceHelper();

            try
            {
                // An empty string means nothing failed; each failing block appends its service
                // name followed by a space, and the check near the end tests for emptiness.
                var errorString = "";
                // Set only by the blocks whose loss should stop the method; the module
                // information, DFU supplemental, guideline, serial number and DFU blocks leave it
                // unchanged.
                var vitalException = false;
                // Each catch overwrites this, so only the most recent failure survives as the
                // inner exception, whether or not that failure was vital.
                Exception lastException = null;
                // Filled service by service in the order below; this same list is later assigned
                // to the device and returned.
                var characteristics = new List<ICharacteristic>();

                //Compression service
                try
                {
                    var compressionService = await device.GetServiceAsync(SeldetoConstants.Service.Compression);
                    characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(
                        compressionService,
                        new List<Guid>
                        {
                            SeldetoConstants.Characteristic.CompressionService.CompressionWave,
                            SeldetoConstants.Characteristic.CompressionService.CompressionCompleteEvent,
                            SeldetoConstants.Characteristic.CompressionService.CompressionInactivityTime
                        }));
                }
                catch (Exception ex)
                {
                    // Records the failure and marks it vital, then carries on with the next
                    // service instead of rethrowing.
                    lastException = ex;
                    errorString += "CompressionService ";
                    vitalException = true;
                }

                //Session service
                try
                {
                    // Requests the session control, statistics, scoring and protocol
                    // characteristics together in one call on the session service.
                    var sessionService = await device.GetServiceAsync(SeldetoConstants.Service.Session);
                    characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(
                            sessionService,
                            new List<Guid>
                            {
                                SeldetoConstants.Characteristic.SessionService.SessionControl,
                                SeldetoConstants.Characteristic.SessionService.CompressionStatistics.General,
                                SeldetoConstants.Characteristic.SessionService.CompressionStatistics.Depth,
                                SeldetoConstants.Characteristic.SessionService.CompressionStatistics.HandPosition,
                                SeldetoConstants.Characteristic.SessionService.CompressionStatistics.Rate,
                                SeldetoConstants.Characteristic.SessionService.EpisodeDuration,
                                SeldetoConstants.Characteristic.SessionService.CPRProtocol,
                                SeldetoConstants.Characteristic.SessionService.Scoring,
                                SeldetoConstants.Characteristic.SessionService.VentilationStatistics.General,
                                SeldetoConstants.Characteristic.SessionService.VentilationStatistics.Volume,
                                SeldetoConstants.Characteristic.SessionService.VentilationStatistics.PreVentilationStatistics,
                                SeldetoConstants.Characteristic.SessionService.MovingAverageScoring
                            }));
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    errorString += "Session Service ";
                    vitalException = true;
                }

                //Feedback service
                try
                {
                    var feedbackService = await device.GetServiceAsync(SeldetoConstants.Service.Feedback);
                    characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(
                            feedbackService,
                            new List<Guid>
                            {
                                SeldetoConstants.Characteristic.FeedbackService.Feedback
                            }));
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    errorString += "Feedback Service ";
                    vitalException = true;
                }


                //Battery service
                try
                {
                    // The battery service and its level characteristic come from the shared BLE
                    // constants, not the device-specific ones, and a failure here is still vital.
                    var batteryService = await device.GetServiceAsync(BleConstants.Service.Battery);
                    characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(
                            batteryService,
                            new List<Guid>
                            {
                                BleConstants.Characteristic.BatteryService.BatteryLevel
                            }));
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    errorString += "Battery Service ";
                    vitalException = true;
                }


                //device information service
                //This should not throw any errors
                IService deviceInformation;
                try
                {
                    // Unlike the other services, a failure here is thrown at once, and the outer
                    // ZalrevelException catch rethrows it unchanged with code QP704061. Because
                    // this catch always throws, deviceInformation is definitely assigned when it
                    // is used again in the vital-error block below.
                    deviceInformation = await device.GetServiceAsync(BleConstants.Service.DeviceInformation);
                    var firmwareRevisonString = await serviceHelper.FindAndAddCharacteristics(
                        deviceInformation,
                        new List<Guid>
                        {
                            BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString,
                            BleConstants.Characteristic.DeviceInformation.SoftwareRevisionString,
                            BleConstants.Characteristic.DeviceInformation.SerialNumberString
                        });
                    // Despite its name, the variable holds whatever was found for all three
                    // requested characteristics: firmware revision, software revision and serial
                    // number.
                    characteristics.AddRange(firmwareRevisonString);
                }
                catch (Exception ex)
                {
                    throw new ZalrevelException("There was a problem getting device information service with firmware information", ex, "QP704061");
                }


                //Authentication service
                try
                {
                    // Authentication UUIDs come from the authentication library's constants; a
                    // failure here is vital.
                    var authService = await device.GetServiceAsync(Constants.Service.Authentication);
                    characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(authService,
                            new List<Guid>
                            {
                                Constants.Characteristic.AuthenticationService.Authenticate,
                                Constants.Characteristic.AuthenticationService.Status
                            }));
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    errorString += "Authentication Service ";
                    vitalException = true;
                }

                //moduleInformationService
                try
                {
                    // GetServicesAsync may return several instances sharing one UUID, and each
                    // instance adds its own module description characteristic, so the result can
                    // hold several characteristics with the same UUID. Zero instances simply skip
                    // the loop without recording an error.
                    var moduleInformationServices = await device.GetServicesAsync(SeldetoConstants.Service.ModuleInformation);
                    Log.Debug("Found {0} ModuleInformationService(s)", moduleInformationServices.Count());
                    foreach (var moduleInformationService in moduleInformationServices)
                    {
                        Log.Debug("Loading Characteristics for moduleInformationService " + moduleInformationService.Name);
                        characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(
                                moduleInformationService,
                                new List<Guid>
                                {
                                    SeldetoConstants.Characteristic.ModuleInformationService.ModuleDescription
                                }));
                    }
                }
                catch (Exception ex)
                {
                    //This is not a vital error, because this service is not available in Firmware version 2.1.6.x and earlier
                    lastException = ex;
                    // The name is still appended, so this non-vital failure appears in the message
                    // if a vital failure also occurs.
                    errorString += "ModuleInformation Service ";
                }

                //DFUSupplementalService
                try
                {
                    // Same per-instance pattern as the module information block, adding control
                    // response and DFU control for every DFU supplemental service found.
                    var dfuSupplementalServices = await device.GetServicesAsync(SeldetoConstants.Service.DfuSupplemental);
                    Log.Debug("Found {0} dfuSupplementalService(s)", dfuSupplementalServices.Count());
                    foreach (var dfuSupplementalService in dfuSupplementalServices)
                    {
                        Log.Debug("Loading Characteristics for dfuSupplementalService " + dfuSupplementalService.Name);
                        characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(
                                dfuSupplementalService,
                                new List<Guid>
                                {
                                    SeldetoConstants.Characteristic.DfuSupplementalService.ControlResponse,
                                    SeldetoConstants.Characteristic.DfuSupplementalService.DfuControl,
                                }));
                    }
                }
                catch (Exception ex)
                {
                    //This is not a vital error, because this service is not available in 2.2.2 firmware and later
                    lastException = ex;
                    errorString += "dfuSupplemental Service ";
                }

                //Ventilation service “New firmware"
                IService ventilationService;
                try
                {
                    // Tries the newer characteristic first; if the helper returns nothing for it,
                    // the same service is queried again for the older characteristic. For example,
                    // a device that exposes only the older one gets a Count of 0 here and falls
                    // through to the else branch.
                    ventilationService = await device.GetServiceAsync(SeldetoConstants.Service.Ventilation);
                    var newFirmwareCharacteristics =
                        await serviceHelper.FindAndAddCharacteristics(
                            ventilationService,
                            new List<Guid>
                            {
                                SeldetoConstants.Characteristic.VentilationService.VentilationCompleteEvent1Ml
                            });

                    // Count() enumerates the returned sequence; only a non-empty result skips the
                    // fallback lookup.
                    if (newFirmwareCharacteristics.Count() > 0)
                    {
                        characteristics.AddRange(newFirmwareCharacteristics);
                    }
                    else
                    {
                        //Ventilation service "Old firmware"
                        characteristics.AddRange(
                            await serviceHelper.FindAndAddCharacteristics(
                                ventilationService,
                                new List<Guid>
                                {
                                    SeldetoConstants.Characteristic.VentilationService.VentilationCompleteEvent
                                }));
                    }
                }
                catch (Exception ex)
                {
                    // A failure in either lookup, including the fallback, is vital.
                    lastException = ex;
                    errorString += "Ventilation Service ";
                    vitalException = true;
                }

                //Zalrevel Device Service
                try
                {
                    // The ventilationService variable is reused to hold the device service; the
                    // device name and device disconnect characteristics are then requested in two
                    // separate calls on it.
                    ventilationService = await device.GetServiceAsync(SeldetoConstants.Service.ZalrevelDevice);

                    //"Device name" characteristic
                    characteristics.AddRange(
                        await serviceHelper.FindAndAddCharacteristics(
                            ventilationService,
                            new List<Guid>
                            {
                                SeldetoConstants.Characteristic.ZalrevelDeviceService.DeviceName
                            }));

                    //"Device Disconnect" characteristic
                    characteristics.AddRange(
                        await serviceHelper.FindAndAddCharacteristics(
                            ventilationService,
                            new List<Guid>
                            {
                                SeldetoConstants.Characteristic.ZalrevelDeviceService.DeviceDisconnect
                            }));
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    errorString += "Zalrevel Device Service";
                    vitalException = true;
                }

                //SELDETO Guideline service
                try
                {
                    // Guideline failures are recorded but not marked vital, so a device without
                    // this service can still finish discovery.
                    var guidelineservicewithguids = await device.GetServiceAsync(SeldetoConstants.Service.Guidelines);
                    characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(
                            guidelineservicewithguids,
                            new List<Guid>
                            {
                                SeldetoConstants.Characteristic.GuidelinesService.Enumeration,
                                SeldetoConstants.Characteristic.GuidelinesService.PreVentilationGuideline,
                                SeldetoConstants.Characteristic.GuidelinesService.Activation,
                                SeldetoConstants.Characteristic.GuidelinesService.CompressionCount,
                                SeldetoConstants.Characteristic.GuidelinesService.VentilationCount,
                                SeldetoConstants.Characteristic.GuidelinesService.CompressionInactivity
                            }));
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    errorString += "Zalrevel Guideline Service ";
                }


                // Runs only after a vital failure and requests the serial number again from the
                // device information service found earlier. Since that characteristic was already
                // requested above, the list may end up holding it twice; a failure here is not
                // vital.
                if (vitalException)
                {
                    //for logging purposes, might in future allow for new updates
                    try
                    {
                        var serialnumber = await serviceHelper.FindAndAddCharacteristics(
                        deviceInformation,
                        new List<Guid>
                        {
                            BleConstants.Characteristic.DeviceInformation.SerialNumberString,
                        });
                        characteristics.AddRange(serialnumber);
                    }
                    catch (Exception ex)
                    {
                        lastException = ex;
                        errorString += "Serial Number ";
                    }

                }

                //DFU service
                try
                {
                    // The DFU service block runs after the vital check, so it is attempted in
                    // every case; its failure is never vital.
                    var dfu = await device.GetServiceAsync(Constants.Service.Dfu);
                    characteristics.AddRange(await serviceHelper.FindAndAddCharacteristics(
                            dfu,
                            new List<Guid>
                            {
                                Constants.Characteristic.DfuService.DfuPoint
                            }));
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    errorString += "DFU Service ";
                }

                // Nothing is thrown for non-vital failures; their names only appear in the message
                // when a vital failure is also present.
                if (!errorString.Equals(""))
                {
                    var message = "There was a problem getting some service. Error with:" + errorString;

                    // A device in bootloader mode tolerates even vital failures and returns the
                    // partial list. Example: if only the compression and battery services fail on
                    // a normal device, the message ends "Error with:CompressionService Battery
                    // Service . The error is vital" and code QP7051 is thrown.
                    if (vitalException && !device.isBootloaderMode)
                    {
                        message += ". The error is vital";
                        throw new ZalrevelException(message, lastException, "QP7051");
                    }
                }
                // Reached only on the non-throwing path, so after any throw the device's
                // Characteristics property is left as it was.
                device.Characteristics = characteristics;
                // The null-conditional guards the count against a null Characteristics value when
                // building the log entry.
                Log.Info(
                "seldeto_device.discover_services_and_characteristics.finished",
                new Dictionary<string, string>
                    {
                        {"device_id", device.ID.ToString()},
                        {"characteristic_count", device.Characteristics?.Count().ToString()},
                    },
                "FindAndAddServicesAndCharacteristicsAsync");

                // The returned list is the same instance now held by device.Characteristics.
                return characteristics;
            }
            catch (ZalrevelException)
            {
                // Rethrows the QP704061 and QP7051 exceptions unchanged so their codes reach the
                // caller rather than being wrapped again.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception in the outer try, such as one from a log call or from
                // reading device.ID, is wrapped with a generic message and code.
                throw new ZalrevelException("There was a problem getting some service", ex, "QP7040615172");
            }
        }

    }
}
