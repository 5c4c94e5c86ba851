/*
 * Builds the application's starting settings. Each call returns a new ApplicationSettings with a
 * fixed file name, one session setting for compressions-only and one for thirty-two, and AHA as
 * the organization.
 */
using SELDETO.PCL.Models;
using SELDETO.Guidelines;

namespace SELDETO.PCL.Helpers
{
    public static class SettingsHelper
    {
        public static ApplicationSettings GenerateDefaultSettings()
        {
            var result = new ApplicationSettings
            {
                Filename = "applicationsettings",
                CompressionsOnlySettings = new SessionSetting
                {
                    SessionType = SessionType.CompressionsOnly,
                },
                ThirtyTwoSettings = new SessionSetting
                {
                    SessionType = SessionType.ThirtyTwo,
                },
                Organization = Organization.AHA,
            };

            return result;
        }
    }
}
