/*
 * The user's settings, kept in the app's settings store so they last from one start to the next.
 * The debug choices (forced firmware, manikin name filter) last while the app runs.
 */
using System.Collections.Generic;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using SELDETO.DFU.Firmware;

namespace SELDETO.PCL.Forms.Common.Settings
{
    /// <summary>
    /// Every flag is stored as the string "True" or "False", so a key that was never written falls
    /// back to the default passed to Get.
    /// </summary>
    public static class Settings
    {
        private const string Use5PreVentsKey = "use_5_pre_vents";
        private const string Use15CompressionsKey = "use_15_compressions";
        private const string EnableAudioKey = "enable_audio";
        private const string DebugModeKey = "debug_mode";
        private const string UseMultipleConnectionScreenKey = "use_multiple_connection_screen";
        private const string CountrySpecificFirmwareChangeKey = "country_specific_firmware_change";

        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Tells a never-stored value from a stored false, which the Use5PreVents getter cannot,
        /// since it returns false for both.
        /// </summary>
        public static bool Use5PreVentsHasBeenSet => AppSettings.GetValueOrDefault(Use5PreVentsKey, null) != null;

        public static bool Use5PreVents
        {
            get => Get(Use5PreVentsKey, false);
            set => Set(Use5PreVentsKey, value);
        }

        public static bool Use15Compressions
        {
            get => Get(Use15CompressionsKey, false);
            set => Set(Use15CompressionsKey, value);
        }

        public static bool EnableAudio
        {
            // Audio, the multiple connection screen and country-specific firmware change default
            // to on until the user turns them off.
            get => Get(EnableAudioKey, true);
            set => Set(EnableAudioKey, value);
        }

        public static bool DebugMode
        {
            get => Get(DebugModeKey, false);
            set => Set(DebugModeKey, value);
        }

        public static bool UseMultipleConnectionScreen
        {
            get => Get(UseMultipleConnectionScreenKey, true);
            set => Set(UseMultipleConnectionScreenKey, value);
        }

        public static bool CountrySpecificFirmwareChange
        {
            get => Get(CountrySpecificFirmwareChangeKey, true);
            set => Set(CountrySpecificFirmwareChangeKey, value);
        }

        /// <summary>
        /// Only the lists themselves are fixed; callers add and remove items directly, and every
        /// caller shares the same instance.
        /// </summary>
        public static IList<ISeldetoFirmware> ForcedFirmwareUpdate { get; } = new List<ISeldetoFirmware>();

        public static IList<string> ManikinConnectionFilter { get; } = new List<string>();

        /// <summary>
        /// A missing key gives null and text that is not a boolean fails TryParse; both return
        /// defaultValue. Example: stored "True" gives true, stored "yes" gives defaultValue.
        /// </summary>
        private static bool Get(string key, bool defaultValue)
        {
            return bool.TryParse(AppSettings.GetValueOrDefault(key, null), out var value) ? value : defaultValue;
        }

        private static void Set(string key, bool value)
        {
            // bool.ToString writes "True" or "False", which TryParse in Get reads back.
            AppSettings.AddOrUpdateValue(key, value.ToString());
        }
    }
}
