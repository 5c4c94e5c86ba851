/*
 * Pushes CPR training settings to a Bluetooth LE manikin through its guidelines and feedback GATT
 * services. WriteSettingsToDeviceAsync branches on device type. Breath counters only have their
 * guidelines read back. LittleBaby devices get a single preventilation flag toggled. Every other
 * device gets an audio write followed by a shallow or deep guideline write, and then the status
 * characteristic is polled until the device reports the expected template. A deep write must first
 * select an AHA template through the enumeration characteristic, rewrite its description as
 * user-defined, write the individual settings and only then activate the template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Guidelines;
using SELDETO.Guidelines.Compression;
using SELDETO.Guidelines.Ventilation;
using SELDETO.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO
{
    /// <summary>
    /// Stateless helper: every method takes the device or its characteristics helper as arguments,
    /// so calls for different devices share nothing but the constants.
    /// </summary>
    public static class SettingsManager
    {
        private const int AudioVolumePercent = 0;
        /// <summary>
        /// Sent as the second byte of the audio volume payload in WriteFeedbackCharacteristic.
        /// </summary>
        private const int SilentUpdate = 1;


        /// <summary>
        /// Returns the guidelines that were written or read. It returns null when the device has no
        /// manufacturer data, when the status characteristic is missing, when the deep write finds
        /// no AHA template, or when any exception is thrown. A timed-out confirmation still returns
        /// the written guidelines, so only the log tells it apart from success.
        /// </summary>
        public static async Task<Guidelines.Guidelines> WriteSettingsToDeviceAsync(IDevice device,
            bool enablePreventilations, bool enableVentilationAudio, bool deepWrite = true,
            bool is15CompressionsSupported = false, bool enable15CompressionsPerCycle = false,
            bool isRaceMode = false)
        {
            Log.Info("settings_write.start", new Dictionary<string, string>
                {
                    {"device_Id", device.ID.ToString()},
                    {"deep_write", deepWrite.ToString()},
                    {"device_type", device.ManufacturerData?.DeviceType.ToString()},
                    {"enablePreventilations", enablePreventilations.ToString()},
                    {"enableAudio", enableVentilationAudio.ToString()}
                });
            // Each branch completes this source once and awaits it. The await returns at once, or
            // rethrows a set exception into the catch below, which turns it into a null result.
            var tcs = new TaskCompletionSource<Guidelines.Guidelines>();
            try
            {
                if (device == null)
                {
                    throw new ArgumentNullException(nameof(device));
                }
                Guidelines.Guidelines guidelines = null;
                // Without manufacturer data the device type cannot be checked, so the method
                // returns null before any GATT service is requested.
                if (device?.ManufacturerData == null)
                {
                    tcs.SetResult(null);
                    return await tcs.Task;
                }
                var guidelineService = await device.GetServiceAsync(SeldetoConstants.Service.Guidelines);
                // Looked up before the type branches but checked only after them, because the
                // BreathCounter and LittleBaby paths never poll the status.
                var statusCharacteristic =
                    guidelineService.Characteristics.FirstOrDefault(x =>
                        x.ID.Equals(SeldetoConstants.Characteristic.GuidelinesService.Status));
                Log.Debug("Starting settings for {0}. Device:" + device.Name, device.ManufacturerData.DeviceType);
                Log.Debug("fetched guidelineservice. Device:" + device.Name);
                var guidelinesCharacteristicsHelper = new SeldetoCharacteristicsHelper(guidelineService.Characteristics);

                if (device.ManufacturerData.DeviceType == BleConstants.DeviceType.BreathCounter)
                {
                    // Breath counters take no writes at all; their current guidelines are read and
                    // returned as they are.
                    var breathCounterGuidelineSettings = await new GuidelinesProvider().LoadCharacteristics(device);
                    Log.Info("settings_write.done");
                    tcs.SetResult(breathCounterGuidelineSettings);
                    return await tcs.Task;
                }

                if (device.ManufacturerData.DeviceType == BleConstants.DeviceType.LittleBaby)
                {
                    var guidelinesProvider = new GuidelinesProvider();
                    var babyGuidelines = await guidelinesProvider.LoadCharacteristics(device);
                    Log.Debug($"loaded baby guidelines");
                    
                    // LittleBaby settings are read into objects; GetCharacteristic gets the
                    // service and a default value to fall back on.
                    var bls = await guidelinesProvider
                        .GetCharacteristic<SELDETO.PCL.Guidelines.GuidelinesBlsDefaultSettings>(guidelineService,
                            SELDETO.PCL.Guidelines.GuidelinesBlsDefaultSettings.Default);
                    Log.Debug($"DEFAULT:0x{(uint)bls.DefaultSettingsFlags:X}  WRITABLE:0x{(uint)bls.WritableFlags:X}");
                    // The device must list the preventilation bit as writable. If it does not, the
                    // exception set here is rethrown by the await and caught below, so the caller
                    // receives null.
                    if ((bls.WritableFlags & SELDETO.PCL.Guidelines.BlsSettingsFlags.AllowPreventilationsButIgnore) !=
                        SELDETO.PCL.Guidelines.BlsSettingsFlags.AllowPreventilationsButIgnore)
                    {
                        tcs.SetException(new Exception("Preventilation bits are not writable on LB"));
                        return await tcs.Task;
                    }
                    var blsClient = await guidelinesProvider
                        .GetCharacteristic<SELDETO.PCL.Guidelines.GuidelinesBlsClientOverrideSettings>(guidelineService,
                            SELDETO.PCL.Guidelines.GuidelinesBlsClientOverrideSettings.Default);
                    Log.Debug($"OLD VAL:{(uint)blsClient.ClientOverrideSettingsFlags:X}");
                    // Only the AllowPreventilationsButIgnore bit is set or cleared; every other
                    // bit of the old override value is kept, so this read-modify-write needs the
                    // read above to succeed first.
                    blsClient.ClientOverrideSettingsFlags = (enablePreventilations ? (blsClient.ClientOverrideSettingsFlags | SELDETO.PCL.Guidelines.BlsSettingsFlags.AllowPreventilationsButIgnore)
                                                                                    : (blsClient.ClientOverrideSettingsFlags & (~SELDETO.PCL.Guidelines.BlsSettingsFlags.AllowPreventilationsButIgnore)));
                    var writeStatus = await guidelinesCharacteristicsHelper.WriteCharacteristic(SELDETO.PCL.Common.SeldetoConstants.Characteristic.GuidelinesService.BlsClientOverrideSettings, blsClient.Serialize());
                    // A non-success GATT status also ends as a caught exception and a null result.
                    if (writeStatus.Status != BleConstants.GattCallbackStatus.Success)
                    {
                        tcs.SetException(new Exception("Preventilation settings failed on LB"));
                        return await tcs.Task;
                    }
                    Log.Debug($"NEW VAL:{(uint)blsClient.ClientOverrideSettingsFlags:X}");

                    // The guidelines returned here were loaded before the override write, so they
                    // do not show the new flag.
                    tcs.SetResult(babyGuidelines);
                    return await tcs.Task;
                }
                
                if (statusCharacteristic == null)
                {
                    Log.Info("settings_write.fail.no_status_characteristic");
                    tcs.SetResult(null);
                    return await tcs.Task;
                }
                Log.Debug("fetched statusCharacteristic. Device:" + device.Name);
                await Task.Delay(20);
                Log.Info("settings_write.audio_write");
                // The audio write result is only logged inside WriteAudioSettings, so a failed
                // audio write does not stop the guideline write.
                await WriteAudioSettings(device, enableVentilationAudio);
                Log.Info("settings_write.audio_written");
                if (deepWrite == false)
                {
                    // The shallow path keeps the device's current template and does not check for
                    // a null result here; the null check inside the polling loop handles that
                    // case.
                    guidelines = await ShallowWrite(device, enablePreventilations, enable15CompressionsPerCycle, is15CompressionsSupported, isRaceMode,
                        guidelinesCharacteristicsHelper);
                    Log.Info("settings_write.done");
                }
                else
                {
                    guidelines = await DeepWrite(device, enablePreventilations, enable15CompressionsPerCycle,
                        is15CompressionsSupported, isRaceMode, guidelinesCharacteristicsHelper);
                    Log.Debug("deep is reportedly complete. TemplateId {0}. Device:" + device.Name,
                        guidelines?.Description.Number);
                    // Null means the device reported no available guidelines or none with the AHA
                    // organization.
                    if (guidelines == null)
                    {
                        Log.Info("settings_write.fail");
                        tcs.SetResult(guidelines);
                        return await tcs.Task;
                    }
                }

                // Polls the status up to 11 times. attempts is incremented after each unconfirmed
                // read, each read is followed by a 50 ms wait, and the loop breaks once attempts
                // exceeds 10, giving about 550 ms of waiting plus read time.
                var attempts = 0;
                while (true)
                {
                    if (statusCharacteristic == null)
                    {
                        throw new ArgumentNullException(nameof(statusCharacteristic));
                    }
                    var readValue = await statusCharacteristic.StartReadAsync();
                    // Takes the first byte as a two-digit hex string and parses it back below, so
                    // a first byte of 0x05 gives "05" and template id 5. An empty value gives an
                    // empty string that fails to parse, and the loop simply retries.
                    var hex = BitConverter.ToString(readValue.Characteristic.Value).Split('-')[0];
                    // BitArray numbers bits least significant first within each byte, byte by
                    // byte, so a Bit value of 8 would address the lowest bit of the second byte.
                    var bits = new BitArray(readValue.Characteristic.Value);
                    if (guidelines == null)
                    {
                        Log.Info("settings_write.fail");
                        tcs.SetResult(guidelines);
                        return await tcs.Task;
                    }

                    if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var templateId))
                    {
                        // Confirmation needs all three: the template number the device reports
                        // equals the one written, the push command is complete, and the
                        // guidelines-changed bit is set.
                        if (templateId.Equals(guidelines.Description.Number) &&
                            bits[(int) Bit.HasPushCommandBeenCompleted] && bits[(int) Bit.HasGuidelinesChanged])
                        {
                            Log.Info("settings_write.done");
                            tcs.TrySetResult(guidelines);
                            return await tcs.Task;
                        }
                    }

                    attempts++;
                    await Task.Delay(50);
                    if (attempts > 10)
                    {
                        break;
                    }
                }

                // After the last attempt the written guidelines are still returned, not null.
                Log.Info("settings_write.fail.timeout");
                tcs.SetResult(guidelines);
            }
            catch (Exception ex)
            {
                // Every failure in the try block ends here, including the exceptions set for
                // LittleBaby devices, and the caller sees null.
                Log.Error($"There was a problem writeing Settings To Device:" + device.Name, ex ,"STN70");
                return null;
            }
            return await tcs.Task;
        }

        /// <summary>
        /// Fetches the feedback service and delegates the write; the resulting status is only
        /// logged.
        /// </summary>
        private static async Task WriteAudioSettings(IDevice device, bool enableAudio)
        {
            var feedbackService = await device.GetServiceAsync(SeldetoConstants.Service.Feedback);
            var feedbackWriteStatus =
                await WriteFeedbackCharacteristic(device.ManufacturerData.IsResusciManikin, feedbackService,
                    enableAudio);
            Log.Debug("feedbackWriteStatus: {0}. Device:" + device.Name, feedbackWriteStatus);
        }

        /// <summary>
        /// Writes settings onto whichever template is already loaded, without enumerating templates
        /// or rewriting the description. The returned guidelines are the ones read before these
        /// writes.
        /// </summary>
        private static async Task<Guidelines.Guidelines> ShallowWrite(IDevice device, bool enablePreventilations, 
            bool enable15CompressionsPerCycle, bool is15CompressionsSupported, bool isRaceMode, SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper)
        {
            Log.Debug("Starting shallow write ");
            var guidelines = await new GuidelinesProvider().LoadCharacteristics(device);
            // Preventilation and compression settings are written only to Junior manikins and
            // ResusciBaby; other devices go straight to activation.
            if (device.ManufacturerData.IsJuniorManikin || device.ManufacturerData.IsResusciBaby)
            {
                var preVentWritestatus =
                    await PreVentilationGuideline.WritePreventilationGuideline(guidelinesCharacteristicsHelper,
                        guidelines?.PreVentilationGuideline, enablePreventilations);
                Log.Debug("shallow write preVentilationWriteStatus: {0}", preVentWritestatus);
                
                // When 15-compression cycles are supported, the cycle count is written before the
                // inactivity time, and both values depend on the same 15-or-30 choice.
                if (is15CompressionsSupported)
                {
                    var compressionCountWriteStatus =
                        await WriteCompressionCountCharacteristic(enable15CompressionsPerCycle,
                            guidelinesCharacteristicsHelper, guidelines);
                    Log.Debug("compressionCountWriteStatus: {0}. Device:" + device.Name, compressionCountWriteStatus);

                    var compressionInactivityWriteStatus = await WriteCompressionInactivityCharacteristic(isRaceMode, 
                            enable15CompressionsPerCycle, guidelinesCharacteristicsHelper, guidelines);

                    Log.Debug("compressionInactivityWriteStatus: {0}. Device:", device.Name,
                        compressionInactivityWriteStatus);
                }
            }

            // Reads the byte at the NumberOfAvailableGuidelines position of the Available
            // characteristic and uses it as the template number to activate. For example, a
            // reported count of 4 activates template 4.
            var reportedgGuidelineTemplate = Convert.ToInt32(
                (await guidelinesCharacteristicsHelper.GetCharacteristic(SeldetoConstants.Characteristic.GuidelinesService
                        .Available))
                .Characteristic.Value[(int) GuidelineAvailable.NumberOfAvailableGuidelines]);
            
            var activeGuidelineNumber = reportedgGuidelineTemplate;

            Log.Debug("Activating shallow write with number {0}", activeGuidelineNumber);
            // The activation status is only logged; a failure here does not change the returned
            // guidelines.
            var writeActivationStatus = await guidelinesCharacteristicsHelper.WriteCharacteristic(
                SeldetoConstants.Characteristic.GuidelinesService.Activation,
                new[] {
                    Convert.ToByte(reportedgGuidelineTemplate)
                });
            Log.Debug("Activating write status {0}", writeActivationStatus.Status);
            return guidelines;
        }

        /// <summary>
        /// Selects an AHA template, writes its description back as user-defined and then writes the
        /// enumeration, preventilation, compression, hand-position and ventilation-volume settings.
        /// Activation comes last, so the template is switched on only after its settings are
        /// written.
        /// </summary>
        private static async Task<Guidelines.Guidelines> DeepWrite(IDevice device, bool enablePreventilations, 
            bool enable15CompressionsPerCycle, bool is15CompressionsSupported, bool isRaceMode, SeldetoCharacteristicsHelper guidelineCharacteristicsHelper)
        {
            var guidelines = await EnumerateToTemplate(device, Organization.AHA, guidelineCharacteristicsHelper);
            if (guidelines == null)
            {
                Log.Info("settings_write.deepwrite_fail", new Dictionary<string, string>
                {
                    {"message", "Unable to get available guidelines in manikin. Device:" + device.Name}
                }, "DeepWrite");
                return null; // unable to get able guidelines
            }
            // Selects the template by the number set in OverrideDefaultValues. On Resusci manikins
            // this is the user-defined slot number; on other devices it is the number as read.
            var writeDeepStatus = await guidelineCharacteristicsHelper.WriteCharacteristic(
                SeldetoConstants.Characteristic.GuidelinesService.Enumeration,
                new[]
                {
                    Convert.ToByte(guidelines.Description.Number)
                });
            Log.Debug("Resetting guidelines to AHA  : {0}. Device:" + device.Name, writeDeepStatus);

            if (device.ManufacturerData.IsJuniorManikin || device.ManufacturerData.IsResusciBaby)
            {
                // Here guidelines is known to be non-null, so the preventilation guideline is
                // passed without a null-conditional, unlike in ShallowWrite.
                var preVentWritestatus =
                    await PreVentilationGuideline.WritePreventilationGuideline(guidelineCharacteristicsHelper, guidelines.PreVentilationGuideline, enablePreventilations);
                Log.Debug("preVentilationWriteStatus: {0}. Device:" + device.Name, preVentWritestatus);
                
                if (is15CompressionsSupported)
                {
                    var compressionCountWriteStatus =  
                        await WriteCompressionCountCharacteristic(enable15CompressionsPerCycle, 
                            guidelineCharacteristicsHelper, guidelines);
                    Log.Debug("compressionCountWriteStatus: {0}. Device:" + device.Name, compressionCountWriteStatus);

                    var compressionInactivityWriteStatus = await WriteCompressionInactivityCharacteristic(isRaceMode, 
                            enable15CompressionsPerCycle, guidelineCharacteristicsHelper, guidelines);
                    
                    Log.Debug("compressionInactivityWriteStatus: {0}. Device:",device.Name, compressionInactivityWriteStatus);
                }
            }


            // Hand-position scoring is switched off only for Resusci manikins that are not
            // ResusciBaby.
            if (device.ManufacturerData.IsResusciManikin)
            {
                //disable hand position scoring (but not for resusciBaby)
                if (!device.ManufacturerData.IsResusciBaby)
                {
                    var writeHandPositionStatus = await HandPositionGuideline.WriteHandPositionGuideline(guidelineCharacteristicsHelper, false);
                    Log.Debug("DisableHandPositionScoringWriteStatus: {0}. Device:" + device.Name,
                        writeHandPositionStatus);
                }
            }
            // Written on every deep path, whatever the device type, using the detection threshold
            // and the upper limit from the selected template.
            var writeVentilationVolumeStatus = await WriteVentilationVolume(guidelines.VentilationDetection,
                guidelines.VentilationVolumeGuideline, guidelineCharacteristicsHelper);

            Log.Debug("ventilationVolumeWriteStatus: {0}. Device:" + device.Name, writeVentilationVolumeStatus);

            var activeGuidelineNumber = guidelines.Description.Number;

            Log.Debug("Activating deep write with number _:{0} : {1}. Device:" + device.Name, activeGuidelineNumber,
                guidelines.Description.Number);
            var writeActivationStatus = await guidelineCharacteristicsHelper.WriteCharacteristic(
                SeldetoConstants.Characteristic.GuidelinesService.Activation,
                new[] {Convert.ToByte(guidelines.Description.Number)});
            // A null activation result throws, and the outer catch turns it into a null result
            // from WriteSettingsToDeviceAsync.
            if (writeActivationStatus == null)
            {
                throw new ArgumentNullException(nameof(writeActivationStatus),
                    "Unable to start _guidelines service transaction");
            }

            Log.Debug($"Activated Guideline: {writeActivationStatus.Status}. Device:" + device.Name);
            return guidelines;
        }

        private static async Task<BleConstants.GattCallbackStatus> WriteCompressionCountCharacteristic(bool enable15CompressionsPerCycle, 
            SeldetoCharacteristicsHelper guidelineCharacteristicsHelper, Guidelines.Guidelines guidelines)
        {
            // Picks the 15 or 30 compressions-per-cycle constant, which
            // CompressionCountBaseGuideline writes into the template's compression count
            // guideline.
            var compressionsPerCycle = enable15CompressionsPerCycle ? Constants.Guidelines.CompressionsPerCycle15 : Constants.Guidelines.CompressionsPerCycle30;
    
            return await CompressionCountBaseGuideline.WriteCompressionCountGuideline(
                guidelineCharacteristicsHelper, guidelines.CompressionCountBaseGuideline, compressionsPerCycle);
        }
        
        /// <summary>
        /// Chooses one of four flow-time constants: race or normal mode crossed with 15 or 30
        /// compressions per cycle. Race mode with 30 compressions, for example, uses
        /// RaceFlowTimeForSingleCPR30.
        /// </summary>
        public static async Task<BleConstants.GattCallbackStatus> WriteCompressionInactivityCharacteristic(bool isRaceMode,
            bool enable15CompressionsPerCycle, SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper, Guidelines.Guidelines guidelines)
        {
            var flowTimeForSingleCpr =
                isRaceMode ? (enable15CompressionsPerCycle ? Constants.Guidelines.RaceFlowTimeForSingleCPR15 :Constants.Guidelines.RaceFlowTimeForSingleCPR30 )
                    : (enable15CompressionsPerCycle ? Constants.Guidelines.FlowTimeForSingleCPR15 : Constants.Guidelines.FlowTimeForSingleCPR30);
            
            return await CompressionInactivityGuideline.WriteCompressionInactivityGuideline(
                guidelinesCharacteristicsHelper, guidelines.CompressionInactivityGuideline, flowTimeForSingleCpr);
        }
        
        private static async Task<BleConstants.GattCallbackStatus> WriteFeedbackCharacteristic(bool isResusciManikin,
            IService feedbackService, bool enableAudio)
        {
            // Only Resusci manikins get the audio write; every other device reports Success
            // without any GATT traffic.
            if (isResusciManikin == false)
            {
                return BleConstants.GattCallbackStatus.Success;
            }

            var fb = new SeldetoCharacteristicsHelper(feedbackService.Characteristics);
            // The two-byte payload is the volume percentage (99 when audio is on, 0 when off)
            // followed by the SilentUpdate flag.
            var feedbackWriteStatus = await fb
                .WriteCharacteristic(
                    SeldetoConstants.Characteristic.FeedbackService.FeedbackCharacteristics.LocalAlertsAudioVolume,
                    new[]
                    {
                        Convert.ToByte(enableAudio ? 99 : 0), // % volume
                        Convert.ToByte(SilentUpdate)
                    });
            return feedbackWriteStatus.Status;
        }

        private static async Task<BleConstants.GattCallbackStatus> WriteVentilationVolume(VentilationDetection guidelinesVentilationDetection, 
            VentilationVolumeGuideline guidelinesVentilationVolumeGuideline, SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper)
        {
            // The payload is the minimum detection volume bytes followed by the upper volume limit
            // bytes. BitConverter uses the machine's byte order, and each part's length follows
            // its property's type.
            byte[] bytes1 = BitConverter.GetBytes(guidelinesVentilationDetection.MinimumVolumeForVentilationDetectionMl);
            byte[] bytes2 = BitConverter.GetBytes(guidelinesVentilationVolumeGuideline.VentilationVolumeLimitsMl.Upper);
            byte[] array = bytes1.Concat(bytes2).ToArray();
            return (await guidelinesCharacteristicsHelper.WriteCharacteristic(SeldetoConstants
                .Characteristic.GuidelinesService.VentilationVolume, array)).Status;
        }
        
        /// <summary>
        /// Steps through the templates numbered 1 to the available count and returns the first
        /// whose organization matches, after its description has been rewritten on the device. It
        /// returns null when the count is zero or no template matches.
        /// </summary>
        private static async Task<Guidelines.Guidelines> EnumerateToTemplate(IDevice device, Organization desiredTemplateOrganization,
            SeldetoCharacteristicsHelper guidelinesCharacteristicsHelper)
        {
            var guidelines = await new GuidelinesProvider().LoadCharacteristics(device);
            if (guidelines.Available.AvailableGuidelineCount == 0)
            {
                return null; // no guidelines to iterate
            }
            // Both values are captured from the template that was active before enumeration, since
            // the loop below overwrites guidelines with each template it selects.
            var initialGuidelineTemplateIsUserDefined = guidelines.Description.IsUserDefined;

            // For a user-defined current template this is its own number; otherwise it is the
            // available count. For example, 3 available and a non-user-defined template give 3,
            // which OverrideDefaultValues turns into 4 on Resusci manikins.
            var statusCounter = guidelines.Description.IsUserDefined
                ? guidelines.Description.Number
                : guidelines.Available.AvailableGuidelineCount;

            Log.Debug("Discovered {0} Available Guidelines. Device:" + device.Name, guidelines.Available.AvailableGuidelineCount);
            var index = 1;
            // The bound is read from the most recently reloaded guidelines, so a changed count
            // reported by the device changes the number of iterations.
            while (index <= guidelines.Available.AvailableGuidelineCount)
            {
                await guidelinesCharacteristicsHelper.WriteCharacteristic(
                    SeldetoConstants.Characteristic.GuidelinesService.Enumeration,
                    new[]
                    {
                        Convert.ToByte(index)
                    });
                // Each selection is followed by a fixed 200 ms wait before the characteristics are
                // reloaded and the organization is compared.
                await Task.Delay(200);
                guidelines = await new GuidelinesProvider().LoadCharacteristics(device);
                if (guidelines.Description.Organization.Equals(desiredTemplateOrganization))
                {
                    guidelines.Description = OverrideDefaultValues(device.ManufacturerData.IsResusciManikin, 
                        guidelines.Description, statusCounter, initialGuidelineTemplateIsUserDefined);

                    // The description write status is only logged; the rewritten description is
                    // returned whether or not the write succeeded.
                    var writeDescriptionEvent =
                        await guidelinesCharacteristicsHelper.WriteCharacteristic(
                            SeldetoConstants.Characteristic.GuidelinesService.Description,
                            guidelines.Description.Serialize());
                    Log.Debug("descriptionWriteEvent: {0}. Device:" + device.Name, writeDescriptionEvent.Status);
                    return guidelines;
                }
                index++;
            }

            Log.Debug("Could not find any GuidelineDescription to match {0}. Device:" + device.Name,
                desiredTemplateOrganization);
            return null;
        }
        
        /// <summary>
        /// Changes and returns the same description object. On Resusci manikins the number becomes
        /// the available count plus one when the starting template was not user-defined, or that
        /// template's own number when it was. Other devices keep the number they reported.
        /// IsUserDefined is set to true in every case.
        /// </summary>
        private static GuidelinesDescription OverrideDefaultValues(bool isResusciManikin, GuidelinesDescription description, int avaliableGuidelines, bool isUserDefined)
        {
             if (isResusciManikin)
             {
                if (!isUserDefined) {
                    description.Number = avaliableGuidelines + 1;
                } else {
                    description.Number = avaliableGuidelines;
                }
             }
             description.IsUserDefined = true;
             return description;
        }
    }
}
