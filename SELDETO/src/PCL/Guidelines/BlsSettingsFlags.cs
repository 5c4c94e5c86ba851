using System;

namespace SELDETO.PCL.Guidelines
{
    /// <summary>
    /// Bls setting flags
    /// </summary>
    [Flags]
    public enum BlsSettingsFlags
    {
        None = 0,

        /// <summary>
        /// Aha:1, Erc:0
        /// Setting this flag in AhaSettings will cause import and export of Aha settings to also use Erc settings.
        /// </summary>
        HandPositionScoring = 1,
        /// <summary>
        /// Aha:1, Erc:0
        /// Setting this flag in AhaSettings will cause import and export of Aha settings to also use Erc settings.
        /// </summary>
        InflationTimeScoring = 2,
        /// <summary>
        /// Aha:1, Erc:0
        /// Setting this flag in AhaSettings will cause import and export of Aha settings to also use Erc settings.
        /// </summary>
        VentilationVolumeShallowScoring = 4,

        /// <summary>
        /// Pre-ventilation bits 
        /// </summary>
        PreVentilation1 = 16,
        PreVentilation2 = 32,

        NoPreventilations = 0,
        AllowPreventilations = PreVentilation1,
        ScoreOnlyOnNumber = PreVentilation2,
        AllowPreventilationsButIgnore = PreVentilation1 + PreVentilation2
    }
}
