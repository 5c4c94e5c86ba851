/*
 * Describes a connected manikin. It holds identity, firmware and lifetime usage counters copied as
 * strings from a settings dictionary, plus a computed new_firmware_available flag.
 * LoadDictionaryData copies the fields first and then runs IsNewFirmwareAvailable, which reads the
 * FirmwareVersion and type flags just set, so that order matters. The three type flags are
 * excluded from the JSON and only pick which latest version to compare against.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class ManikinConnectedEventDataManikinInfo: EventHubEventBase
    {
        [JsonProperty(PropertyName = "manikin_connect_id")]
        public string ManikinConntectId { get; set; }

        [JsonProperty(PropertyName = "manikin_serial_number")]
        public string ManikinSerialNumber { get; set; }

        [JsonProperty(PropertyName = "new_firmware_available")]
        public string NewFirmwareAvailable { get; set; }

        [JsonProperty(PropertyName = "firmware_version")]
        public string FirmwareVersion { get; set; }

        [JsonProperty(PropertyName = "lifetime_compressions_performed")]
        public string LifetimeCompressionsPerformed { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_ventilations_performed")]
        public string LifetimeVentilationsPerformed { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_battery_change_counter")]
        public string LifetimeBatteryChangeCounter { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_critical_battery_level_counter")]
        public string LifetimeCriticalBatteryLevelCounter { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_runtime_battery_minutes")]
        public string LifetimeRuntimeBatteryMinutes { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_power_on_counter")]
        public string LifetimePowerOnCounter { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_skillguide_button_press_counter")]
        public string LifetimeSkillguideButtonPressCounter { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_skillguide_runtime_minutes")]
        public string LifetimeSkillguideRuntimeMinutes { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_current_raw_resting_value_2")]
        public string LifetimeCurrentRawRestingValue2 { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_current_raw_resting_value_8")]
        public string Lifetime_currentRawRestingValue8 { get; set; }
        
        [JsonProperty(PropertyName = "lifetime_support15_compression_mode")]
        public string LifetimeSupport15CompressionMode { get; set; }
        
        [JsonProperty(PropertyName = "manikin_name")]
        public string ManikinName { get; set; }
        
        /// <summary>
        /// Read with Convert.ToBoolean, so only null, "true" or "false" in any letter case are
        /// accepted. Any other text throws FormatException during the firmware check.
        /// </summary>
        [JsonIgnore]
        public string IsLittleJunior { get; set; }

        [JsonIgnore]
        public string IsLittleAnne { get; set; }

        [JsonIgnore]
        public string IsResusci { get; set; }

        /// <summary>
        /// Dictionary keys differ from the JSON names: CompressionsCounter feeds
        /// lifetime_compressions_performed, and the dotted Skillguide.* keys feed the skillguide
        /// fields. ManikinConntectId is not assigned here. Absent keys keep their previous values.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            TrySetValue(input, "SerialNumber", nameof(ManikinSerialNumber));
            TrySetValue(input, "FirmwareVersion", nameof(FirmwareVersion));
            TrySetValue(input, "CompressionsCounter", nameof(LifetimeCompressionsPerformed));
            TrySetValue(input, "VentilationsCounter", nameof(LifetimeVentilationsPerformed));
            TrySetValue(input, "BatteryChangeCounter", nameof(LifetimeBatteryChangeCounter));
            TrySetValue(input, "CriticalBatteryLevelCounter", nameof(LifetimeCriticalBatteryLevelCounter));
            TrySetValue(input, "RuntimeBatteriesMinutes", nameof(LifetimeRuntimeBatteryMinutes));
            TrySetValue(input, "PowerOnCounter", nameof(LifetimePowerOnCounter));
            TrySetValue(input, "Skillguide.ButtonPressCounter", nameof(LifetimeSkillguideButtonPressCounter));
            TrySetValue(input, "Skillguide.RuntimeMinutes", nameof(LifetimeSkillguideRuntimeMinutes));
            TrySetValue(input, "CurrentRawRestingValue-2", nameof(LifetimeCurrentRawRestingValue2));
            TrySetValue(input, "CurrentRawRestingValue-8", nameof(Lifetime_currentRawRestingValue8));
            TrySetValue(input, "IsLittleJunior", nameof(IsLittleJunior));
            TrySetValue(input, "IsLittleAnne", nameof(IsLittleAnne));
            TrySetValue(input, "IsResusci", nameof(IsResusci));
            TrySetValue(input, "Name", nameof(ManikinName));
            // Runs after the copies above because it depends on FirmwareVersion and the Is* flags.
            // bool.ToString yields "True" or "False".
            NewFirmwareAvailable = IsNewFirmwareAvailable(input).ToString();
        }

        /// <summary>
        /// Returns true only when the device firmware is older than the latest version for its
        /// manikin type. All three latest-version keys must be present and FirmwareVersion must be
        /// non-null; otherwise the result is false.
        /// </summary>
        private bool IsNewFirmwareAvailable(IDictionary<string, string> input)
        {
            if (!input.TryGetValue("little_junior_firmware_version", out string littleJuniorVersion))
            {
                return false;
            }
            
            if (!input.TryGetValue("little_anne_firmware_version", out string littleAnneVersion))
            {
                return false;
            }
            
            if (!input.TryGetValue("resusci_firmware_version", out string reserciVersion))
            {
                return false;
            }
            
            if (FirmwareVersion == null)
            {
                return false;
            }

            string[] deviceFirmwareVersion = FirmwareVersion.Split('.');
            string[] jsonVersion = null;

            // The checks run in order, so if several flags are true the last one wins: IsResusci
            // over IsLittleAnne over IsLittleJunior. If none is true, jsonVersion stays null and
            // the result is false.
            if (Convert.ToBoolean(IsLittleJunior))
            {
                jsonVersion = input["little_junior_firmware_version"].Split('.');
            }
            
            if (Convert.ToBoolean(IsLittleAnne))
            {
                jsonVersion = input["little_anne_firmware_version"].Split('.');
            }
            
            if (Convert.ToBoolean(IsResusci))
            {
                jsonVersion = input["resusci_firmware_version"].Split('.');
            }

            if (jsonVersion == null)
            {
                return false;
            }

            // Compares dot-separated segments as integers from the left, and the first unequal
            // segment decides. Device 1.2.3 against 1.10.0 ties at segment 0, then 2 < 10 returns
            // true. Device 2.0 against 1.9 returns false at once. Comparison stops at the shorter
            // version, so 1.2 against 1.2.1 counts as equal. A non-numeric segment makes int.Parse
            // throw.
            for (var i = 0; i < deviceFirmwareVersion.Length && i < jsonVersion.Length; i++)
            {
                if (int.Parse(deviceFirmwareVersion[i]) < int.Parse(jsonVersion[i]))
                {
                    return true;
                }

                if (int.Parse(deviceFirmwareVersion[i]) > int.Parse(jsonVersion[i]))
                {
                    return false;
                }
            }

            // Reached when every compared segment is equal.
            return false;
        }
        
    }
}
