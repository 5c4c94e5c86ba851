/*
 * Holds UI text for device names and the settings page as public static strings. Most values are
 * read once from the translation resources when each nested class is initialized, so a later
 * change of resource culture does not update them. The fields are not readonly, so other code can
 * reassign them.
 */
namespace SELDETO.PCL.Forms.Common
{
    public static class Language
    {
        public static class DeviceType
        {
            /// <summary>
            /// These two names are fixed literals, unlike the other entries, which come from
            /// localized resources.
            /// </summary>
            public static string LittleAnne = "Little Anne";
            public static string LittleJunior = "Little Junior";
            public static string ResusciAnne = SELDETOTranslation.AppResources.Localization.ResusciAnne;
            public static string ResusciJunior = SELDETOTranslation.AppResources.Localization.ResusciJunior;
        }

        public static class SettingsPage
        {
            public static string Title = SELDETOTranslation.AppResources.Localization.Settings;
            public static string PreVentsTitle = SELDETOTranslation.AppResources.Localization.JuniorSELDETO;
            public static string PreVentsName = SELDETOTranslation.AppResources.Localization.FiveInitialBreaths;
            public static string compressionsName = SELDETOTranslation.AppResources.Localization.CompressionsPerCycle;
            public static string PreVentsExplanation = SELDETOTranslation.AppResources.Localization.TurningOnFiveInitialBreaths;
            public static string CompressionsExplanation = SELDETOTranslation.AppResources.Localization.SwitchingBetween30And15;
            public static string ResusciTitle = SELDETOTranslation.AppResources.Localization.ResusciSELDETO;
            public static string AudioToggleName = SELDETOTranslation.AppResources.Localization.ToggleAudio;
            public static string AudioVolumeExplanation  = SELDETOTranslation.AppResources.Localization.AudioOptionsAffects;
        }
    }
}
